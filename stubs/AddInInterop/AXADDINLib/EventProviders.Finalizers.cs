// Stands in for the finalizers that a type-library import gives the event providers of the
// configuration add-in's interop library and that 001 lacks: each unadvises every sink still
// connected and releases the connection point. 001's Dispose methods run the same release.
using System;
using System.Runtime.InteropServices;

namespace AXADDINLib
{
    internal sealed partial class _DDeviceOnlineManagerEvent_EventProvider
    {
        ~_DDeviceOnlineManagerEvent_EventProvider()
        {
            ReleaseSinks();
        }

        private void ReleaseSinks()
        {
            lock (this)
            {
                try
                {
                    if (m_ConnectionPoint != null)
                    {
                        foreach (_DDeviceOnlineManagerEvent_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                        // Unlike the finalizer a type-library import generates, which keeps both
                        // fields after unadvising, this clears them, so a second call finds no
                        // connection point and returns at once.
                        m_aEventSinkHelpers = null;
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }

    internal sealed partial class _DnetDeviceEvents_EventProvider
    {
        ~_DnetDeviceEvents_EventProvider()
        {
            ReleaseSinks();
        }

        private void ReleaseSinks()
        {
            lock (this)
            {
                try
                {
                    if (m_ConnectionPoint != null)
                    {
                        foreach (_DnetDeviceEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                        m_aEventSinkHelpers = null;
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }

    internal sealed partial class _DReloadCatalogEvents_EventProvider
    {
        ~_DReloadCatalogEvents_EventProvider()
        {
            ReleaseSinks();
        }

        private void ReleaseSinks()
        {
            lock (this)
            {
                try
                {
                    if (m_ConnectionPoint != null)
                    {
                        foreach (_DReloadCatalogEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                        m_aEventSinkHelpers = null;
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
