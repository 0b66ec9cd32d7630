/*
 * Receives the events of the Ethernet device configuration object and forwards each one to a .NET
 * delegate. Each of the five event methods checks its matching delegate field and calls it with
 * the same arguments if it is set; otherwise the event is ignored. Handlers are attached by
 * assigning the public delegate fields, and the cookie field is kept alongside them.
 */
namespace EthernetDeviceConfigLib
{
    /// <summary>
    ///This class allows you to catch _IEthDevConfEvents events.
    ///</summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IEthDevConfEvents_SinkHelper : _IEthDevConfEvents
    {
        /// <summary>
        /// Each field holds the handler for one event; null, the initial value, means that event is
        /// dropped without effect.
        /// </summary>
        public _IEthDevConfEvents_KeyDownEventHandler m_KeyDownDelegate = null;
        public _IEthDevConfEvents_DeviceSelectedEventHandler m_DeviceSelectedDelegate = null;
        public _IEthDevConfEvents_ScanProgressEventHandler m_ScanProgressDelegate = null;
        public _IEthDevConfEvents_ConfigProgressEventHandler m_ConfigProgressDelegate = null;
        public _IEthDevConfEvents_ErrorEventHandler m_ErrorDelegate = null;
        /// <summary>
        ///This is used when unadvising the connection points.
        ///</summary>
        public int m_dwCookie = 0;
        /// <summary>
        /// Because a is passed by ref, a handler may overwrite the key code and the changed value
        /// returns to the caller of KeyDown.
        /// </summary>
        public void KeyDown(ref short a, short b)
        {
            if ((m_KeyDownDelegate != null))
            {
                m_KeyDownDelegate(ref a, b);
                return;
            }
        }
        
        public void DeviceSelected(int a)
        {
            if ((m_DeviceSelectedDelegate != null))
            {
                m_DeviceSelectedDelegate(a);
                return;
            }
        }
        
        public void ScanProgress(uint a)
        {
            if ((m_ScanProgressDelegate != null))
            {
                m_ScanProgressDelegate(a);
                return;
            }
        }
        
        public void ConfigProgress(uint a)
        {
            if ((m_ConfigProgressDelegate != null))
            {
                m_ConfigProgressDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// An exception thrown by the handler is not caught here, so it reaches whoever raised the
        /// event.
        /// </summary>
        public void Error(uint a)
        {
            if ((m_ErrorDelegate != null))
            {
                m_ErrorDelegate(a);
                return;
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can create a sink; it starts with no handlers
        /// and a cookie of zero.
        /// </summary>
        internal _IEthDevConfEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_KeyDownDelegate = null;
            m_DeviceSelectedDelegate = null;
            m_ScanProgressDelegate = null;
            m_ConfigProgressDelegate = null;
            m_ErrorDelegate = null;
        }
    }
}
