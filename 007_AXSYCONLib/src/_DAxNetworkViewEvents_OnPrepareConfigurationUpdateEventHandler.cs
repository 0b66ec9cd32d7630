/*
 * This delegate mirrors OnPrepareConfigurationUpdate. Because vaSuccess and pbstrErrorResult are
 * ref, a handler's assignments reach whoever invoked it. ComVisible(false) keeps it out of COM.
 */
using System.Runtime.InteropServices;

namespace AXSYCONLib;

[ComVisible(false)]
public delegate void _DAxNetworkViewEvents_OnPrepareConfigurationUpdateEventHandler([In][MarshalAs(UnmanagedType.BStr)] string bstrSystemtag, [In][ComAliasName("AXSYCONLib.UpdateDevice")] UpdateDevice lDeviceKind, [In][ComAliasName("AXSYCONLib.UpdateAction")] UpdateAction lAction, [In] [Out] ref bool vaSuccess, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string pbstrErrorResult);
