/*
 * Declares a COM event interface with two callbacks dispatched by DispId 1 and 2, each given a
 * system tag plus UpdateDevice and UpdateAction values. TypeLibType 4096 sets only the
 * dispatchable flag, so unlike _DAxNetworkView this interface is not hidden.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AXSYCONLib;

[ComImport]
[Guid("00124AA8-9974-442C-8021-A31A8C1C318C")]
[TypeLibType(4096)]
[InterfaceType(2)]
public interface _DAxNetworkViewEvents
{
    [DispId(1)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void OnConfigurationUpdated([In][MarshalAs(UnmanagedType.BStr)] string bstrSystemtag, [In][ComAliasName("AXSYCONLib.UpdateDevice")] UpdateDevice lDeviceKind, [In][ComAliasName("AXSYCONLib.UpdateAction")] UpdateAction lAction);

    /// <summary>
    /// vaSuccess and pbstrErrorResult are [In][Out] refs, so values a listener assigns travel back
    /// to the caller.
    /// </summary>
    [DispId(2)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void OnPrepareConfigurationUpdate([In][MarshalAs(UnmanagedType.BStr)] string bstrSystemtag, [In][ComAliasName("AXSYCONLib.UpdateDevice")] UpdateDevice lDeviceKind, [In][ComAliasName("AXSYCONLib.UpdateAction")] UpdateAction lAction, [In] [Out] ref bool vaSuccess, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string pbstrErrorResult);
}
