/*
 * Adapts three COM event interfaces to .NET delegates. Each event method forwards its arguments
 * unchanged to the matching delegate field, and does nothing when that field is null. Parameters
 * passed by ref let a handler write a flag or message back to the caller. The fields are public,
 * so outside code sets them; these classes only clear them, and zero the cookie, in their
 * constructors.
 */
using System.Runtime.InteropServices;

namespace AXADDINLib
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients see only the implemented event interface, not a
    /// generated class interface. FHidden marks the type as hidden in the type library.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _DDeviceOnlineManagerEvent_SinkHelper : _DDeviceOnlineManagerEvent
    {
        /// <summary>
        /// Each field holds a single delegate, so assigning a new value replaces any earlier
        /// handler rather than adding to it.
        /// </summary>
        public _DDeviceOnlineManagerEvent_BeforeDTMConnectEventHandler m_BeforeDTMConnectDelegate;
        
        public _DDeviceOnlineManagerEvent_AfterDTMConnectedEventHandler m_AfterDTMConnectedDelegate;
        
        public _DDeviceOnlineManagerEvent_BeforeDTMDisconnectEventHandler m_BeforeDTMDisconnectDelegate;
        
        public _DDeviceOnlineManagerEvent_AfterDTMDisconnectedEventHandler m_AfterDTMDisconnectedDelegate;
        
        /// <summary>
        /// Holds an integer cookie that starts at 0; nothing in this class reads it.
        /// </summary>
        public int m_dwCookie;
        
        internal _DDeviceOnlineManagerEvent_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_BeforeDTMConnectDelegate = null;
            this.m_AfterDTMConnectedDelegate = null;
            this.m_BeforeDTMDisconnectDelegate = null;
            this.m_AfterDTMDisconnectedDelegate = null;
        }
        
        /// <summary>
        /// bStopOnline is passed by ref, so a handler that sets it to true returns true to the
        /// event source. With no handler set, the value the source passed in is left as it was.
        /// </summary>
        public void BeforeDTMConnect(string DeviceName, ref bool bStopOnline)
        {
            if ((this.m_BeforeDTMConnectDelegate != null))
            {
                this.m_BeforeDTMConnectDelegate(DeviceName, ref bStopOnline);
            }
        }
        
        /// <summary>
        /// With no handler set, the notification is dropped without error.
        /// </summary>
        public void AfterDTMConnected(string DeviceName)
        {
            if ((this.m_AfterDTMConnectedDelegate != null))
            {
                this.m_AfterDTMConnectedDelegate(DeviceName);
            }
        }
        
        /// <summary>
        /// Behaves like BeforeDTMConnect: a handler can write to bStopOnline, and with no handler
        /// the source's own value is kept.
        /// </summary>
        public void BeforeDTMDisconnect(string DeviceName, ref bool bStopOnline)
        {
            if ((this.m_BeforeDTMDisconnectDelegate != null))
            {
                this.m_BeforeDTMDisconnectDelegate(DeviceName, ref bStopOnline);
            }
        }
        
        public void AfterDTMDisconnected(string DeviceName)
        {
            if ((this.m_AfterDTMDisconnectedDelegate != null))
            {
                this.m_AfterDTMDisconnectedDelegate(DeviceName);
            }
        }
    }
    
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DnetDeviceEvents_SinkHelper : _DnetDeviceEvents
    {
        public _DnetDeviceEvents_OnConfigurationUpdatedEventHandler m_OnConfigurationUpdatedDelegate;
        
        public _DnetDeviceEvents_OnPrepareConfigurationUpdateEventHandler m_OnPrepareConfigurationUpdateDelegate;
        
        public int m_dwCookie;
        
        internal _DnetDeviceEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnConfigurationUpdatedDelegate = null;
            this.m_OnPrepareConfigurationUpdateDelegate = null;
        }
        
        /// <summary>
        /// The device name, channel mask and node ID are forwarded exactly as received, with no
        /// range or null checks.
        /// </summary>
        public void OnConfigurationUpdated(string bstrDeviceName, int lChannelMask, int lNodeID)
        {
            if ((this.m_OnConfigurationUpdatedDelegate != null))
            {
                this.m_OnConfigurationUpdatedDelegate(bstrDeviceName, lChannelMask, lNodeID);
            }
        }
        
        /// <summary>
        /// Both pbCanCommit and pbstrErrorMsg go to the handler by ref. With no handler, the caller
        /// gets back whatever values it passed in.
        /// </summary>
        public void OnPrepareConfigurationUpdate(string bstrDeviceName, int lChannelMask, int lNodeID, ref bool pbCanCommit, ref string pbstrErrorMsg)
        {
            if ((this.m_OnPrepareConfigurationUpdateDelegate != null))
            {
                this.m_OnPrepareConfigurationUpdateDelegate(bstrDeviceName, lChannelMask, lNodeID, ref pbCanCommit, ref pbstrErrorMsg);
            }
        }
    }
    
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DReloadCatalogEvents_SinkHelper : _DReloadCatalogEvents
    {
        public _DReloadCatalogEvents_OnProgressEventHandler m_OnProgressDelegate;
        
        public int m_dwCookie;
        
        internal _DReloadCatalogEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnProgressDelegate = null;
        }
        
        /// <summary>
        /// nProgress is forwarded without any range check.
        /// </summary>
        public void OnProgress(int nProgress, string bstrMessage, int lParam)
        {
            if ((this.m_OnProgressDelegate != null))
            {
                this.m_OnProgressDelegate(nProgress, bstrMessage, lParam);
            }
        }
    }
}
