// Stands in for the event pieces of the configuration add-in's interop library (AXADDINLib) that
// 001 lacks: the source interfaces _DDeviceOnlineManagerEvent and _DnetDeviceEvents (interface ids
// as 001's event providers ask their connection points for them; members as 001's sink helpers
// implement them; their DispIds are not in the tree), the _..._Event interfaces that route
// subscriptions to 001's event providers, and the handler delegates of 001's sink helpers.
using System.Runtime.InteropServices;

namespace AXADDINLib
{
    [ComImport]
    [Guid("0E0ADAB7-208A-46A7-A0A0-EC567E895AE1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DDeviceOnlineManagerEvent
    {
        /// <summary>
        /// Unlike the library's dispinterface, these members carry no DispId, so the runtime
        /// numbers them itself, and a call that the event source makes by its own dispatch id need
        /// not reach the matching member.
        /// </summary>
        void BeforeDTMConnect([MarshalAs(UnmanagedType.BStr)] string DeviceName, ref bool bStopOnline);
        void AfterDTMConnected([MarshalAs(UnmanagedType.BStr)] string DeviceName);
        void BeforeDTMDisconnect([MarshalAs(UnmanagedType.BStr)] string DeviceName, ref bool bStopOnline);
        void AfterDTMDisconnected([MarshalAs(UnmanagedType.BStr)] string DeviceName);
    }

    [ComImport]
    [Guid("A788BB77-2B12-4845-BD5D-068232B1FFC9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DnetDeviceEvents
    {
        void OnConfigurationUpdated([MarshalAs(UnmanagedType.BStr)] string bstrDeviceName, int lChannelMask, int lNodeID);
        void OnPrepareConfigurationUpdate([MarshalAs(UnmanagedType.BStr)] string bstrDeviceName, int lChannelMask, int lNodeID, ref bool pbCanCommit, [MarshalAs(UnmanagedType.BStr)] ref string pbstrErrorMsg);
    }

    [ComEventInterface(typeof(_DDeviceOnlineManagerEvent), typeof(_DDeviceOnlineManagerEvent_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DDeviceOnlineManagerEvent_Event
    {
        event _DDeviceOnlineManagerEvent_BeforeDTMConnectEventHandler BeforeDTMConnect;
        event _DDeviceOnlineManagerEvent_AfterDTMConnectedEventHandler AfterDTMConnected;
        event _DDeviceOnlineManagerEvent_BeforeDTMDisconnectEventHandler BeforeDTMDisconnect;
        event _DDeviceOnlineManagerEvent_AfterDTMDisconnectedEventHandler AfterDTMDisconnected;
    }

    [ComEventInterface(typeof(_DnetDeviceEvents), typeof(_DnetDeviceEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DnetDeviceEvents_Event
    {
        event _DnetDeviceEvents_OnConfigurationUpdatedEventHandler OnConfigurationUpdated;
        event _DnetDeviceEvents_OnPrepareConfigurationUpdateEventHandler OnPrepareConfigurationUpdate;
    }

    [ComEventInterface(typeof(_DReloadCatalogEvents), typeof(_DReloadCatalogEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DReloadCatalogEvents_Event
    {
        event _DReloadCatalogEvents_OnProgressEventHandler OnProgress;
    }

    [ComVisible(false)]
    public delegate void _DDeviceOnlineManagerEvent_BeforeDTMConnectEventHandler(string DeviceName, ref bool bStopOnline);
    [ComVisible(false)]
    public delegate void _DDeviceOnlineManagerEvent_AfterDTMConnectedEventHandler(string DeviceName);
    [ComVisible(false)]
    public delegate void _DDeviceOnlineManagerEvent_BeforeDTMDisconnectEventHandler(string DeviceName, ref bool bStopOnline);
    [ComVisible(false)]
    public delegate void _DDeviceOnlineManagerEvent_AfterDTMDisconnectedEventHandler(string DeviceName);
    [ComVisible(false)]
    public delegate void _DnetDeviceEvents_OnConfigurationUpdatedEventHandler(string bstrDeviceName, int lChannelMask, int lNodeID);
    [ComVisible(false)]
    public delegate void _DnetDeviceEvents_OnPrepareConfigurationUpdateEventHandler(string bstrDeviceName, int lChannelMask, int lNodeID, ref bool pbCanCommit, ref string pbstrErrorMsg);
    [ComVisible(false)]
    public delegate void _DReloadCatalogEvents_OnProgressEventHandler(int lCurrentDtm, string bstrCurrentDtmProgId, int lMaxDtms);
}
