/*
 * This delegate's parameters mirror OnConfigurationUpdated exactly, so handlers can bind to that
 * event. ComVisible(false) keeps the delegate out of COM's view.
 */
using System.Runtime.InteropServices;

namespace AXSYCONLib;

[ComVisible(false)]
public delegate void _DAxNetworkViewEvents_OnConfigurationUpdatedEventHandler([In][MarshalAs(UnmanagedType.BStr)] string bstrSystemtag, [In][ComAliasName("AXSYCONLib.UpdateDevice")] UpdateDevice lDeviceKind, [In][ComAliasName("AXSYCONLib.UpdateAction")] UpdateAction lAction);
