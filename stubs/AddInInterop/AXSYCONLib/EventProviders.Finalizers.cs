// Stands in for the finalizers that a type-library import gives the event providers of the
// network view control's interop library and that 007 lacks: each unadvises every sink still
// connected and releases the connection point. 007's Dispose methods run the same release.
using System;
using System.Runtime.InteropServices;

namespace AXSYCONLib
{
    internal sealed partial class _DAxNetworkViewEvents_EventProvider
    {
        ~_DAxNetworkViewEvents_EventProvider()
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
                        foreach (_DAxNetworkViewEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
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

    internal sealed partial class _DAxProjectTreeEvents_EventProvider
    {
        ~_DAxProjectTreeEvents_EventProvider()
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
                        foreach (_DAxProjectTreeEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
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

    internal sealed partial class _DDevOnlineManagerEvent_EventProvider
    {
        ~_DDevOnlineManagerEvent_EventProvider()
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
                        foreach (_DDevOnlineManagerEvent_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                        // As in each provider of this stub, clearing both fields makes a repeated
                        // release do nothing, which the imported finalizer does not do.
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

    internal sealed partial class _IDeviceCatalogEvents_EventProvider
    {
        ~_IDeviceCatalogEvents_EventProvider()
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
                        foreach (_IDeviceCatalogEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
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
