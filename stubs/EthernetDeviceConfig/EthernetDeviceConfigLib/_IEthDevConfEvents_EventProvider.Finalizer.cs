// Stands in for the finalizer that a type-library import gives the event provider of the Ethernet
// device configuration control and that 008 lacks: it unadvises every sink still connected and
// releases the connection point. 008's Dispose runs the same release.
using System;
using System.Runtime.InteropServices;

namespace EthernetDeviceConfigLib
{
    sealed internal partial class _IEthDevConfEvents_EventProvider
    {
        ~_IEthDevConfEvents_EventProvider()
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
                        foreach (_IEthDevConfEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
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
