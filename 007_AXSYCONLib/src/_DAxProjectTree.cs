/*
 * Declares a hidden, dispatch-only COM interface that repeats seven members of _DAxNetworkView
 * with the same DispIds: 7, 9, 10, 11, 14, 15 and 16. Code that calls these through IDispatch
 * therefore sends identical IDs to either object. It has none of the tag-keyed members, and no
 * OnCompile, OnDownload, Save or IsDirty.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AXSYCONLib;

[ComImport]
[Guid("8F7EFBA8-1750-4120-9381-6A5BAE506C64")]
[TypeLibType(4112)]
[InterfaceType(2)]
public interface _DAxProjectTree
{
    /// <summary>
    /// AboutBox uses -552, the standard DISPID_ABOUTBOX. Listing it first changes nothing, since
    /// calls bind by DispId rather than by position.
    /// </summary>
    [DispId(-552)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void AboutBox();

    [DispId(7)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void SetInterface([In][MarshalAs(UnmanagedType.IDispatch)] object pAIF);

    [DispId(9)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    int OnBeforeClose();

    [DispId(10)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void OnAfterClose();

    [DispId(11)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void OnOpen([In][MarshalAs(UnmanagedType.BStr)] string strProjectName);

    [DispId(14)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void SetLanguage(int lLCID);

    [DispId(15)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void AdviseMenu([In][MarshalAs(UnmanagedType.IDispatch)] object pAIF);

    [DispId(16)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [PreserveSig]
    void UnAdviseMenu([In][MarshalAs(UnmanagedType.IDispatch)] object pAIF);
}
