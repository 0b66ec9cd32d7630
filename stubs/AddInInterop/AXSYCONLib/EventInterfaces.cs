// Stands in for the event pieces of the network view control's interop library (AXSYCONLib) that
// 007 lacks: the source interfaces _DAxProjectTreeEvents and _DDevOnlineManagerEvent (interface
// ids as 007's event providers ask their connection points for them; members as 007's sink helpers
// implement them; their DispIds are not in the tree), the _..._Event interfaces that route
// subscriptions to 007's event providers, and the handler delegates of 007's sink helpers.
using System.Runtime.InteropServices;

namespace AXSYCONLib
{
    [ComImport]
    [Guid("DAA18824-9E8D-4A46-BA1D-ED9FA4E17B2D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DAxProjectTreeEvents
    {
    }

    [ComImport]
    [Guid("0B7D3EE2-CB01-4A37-AE2C-551DA9D21A46")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DDevOnlineManagerEvent
    {
        void BeforeDTMConnect([MarshalAs(UnmanagedType.BStr)] string dtm, ref bool cancel);
        void AfterDTMConnected([MarshalAs(UnmanagedType.BStr)] string dtm);
        void BeforeDTMDisconnect([MarshalAs(UnmanagedType.BStr)] string dtm, ref bool cancel);
        void AfterDTMDisconnected([MarshalAs(UnmanagedType.BStr)] string dtm);
    }

    [ComEventInterface(typeof(_DAxNetworkViewEvents), typeof(_DAxNetworkViewEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DAxNetworkViewEvents_Event
    {
        event _DAxNetworkViewEvents_OnConfigurationUpdatedEventHandler OnConfigurationUpdated;
        event _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEventHandler OnPrepareConfigurationUpdate;
    }

    [ComEventInterface(typeof(_DAxProjectTreeEvents), typeof(_DAxProjectTreeEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DAxProjectTreeEvents_Event
    {
    }

    [ComEventInterface(typeof(_DDevOnlineManagerEvent), typeof(_DDevOnlineManagerEvent_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DDevOnlineManagerEvent_Event
    {
        event _DDevOnlineManagerEvent_BeforeDTMConnectEventHandler BeforeDTMConnect;
        event _DDevOnlineManagerEvent_AfterDTMConnectedEventHandler AfterDTMConnected;
        event _DDevOnlineManagerEvent_BeforeDTMDisconnectEventHandler BeforeDTMDisconnect;
        event _DDevOnlineManagerEvent_AfterDTMDisconnectedEventHandler AfterDTMDisconnected;
    }

    [ComEventInterface(typeof(_IDeviceCatalogEvents), typeof(_IDeviceCatalogEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IDeviceCatalogEvents_Event
    {
        event _IDeviceCatalogEvents_OnProgressEventHandler OnProgress;
    }

    [ComVisible(false)]
    public delegate void _DDevOnlineManagerEvent_BeforeDTMConnectEventHandler(string dtm, ref bool cancel);
    [ComVisible(false)]
    public delegate void _DDevOnlineManagerEvent_AfterDTMConnectedEventHandler(string dtm);
    [ComVisible(false)]
    public delegate void _DDevOnlineManagerEvent_BeforeDTMDisconnectEventHandler(string dtm, ref bool cancel);
    [ComVisible(false)]
    public delegate void _DDevOnlineManagerEvent_AfterDTMDisconnectedEventHandler(string dtm);
    [ComVisible(false)]
    public delegate void _IDeviceCatalogEvents_OnProgressEventHandler(int lCurrentDtm, string bstrCurrentDtmProgId, int lMaxDtms);
}
