/*
 * Declares managed views of COM interfaces that an outside host implements, so .NET code can cast
 * a COM object to one of them and call it directly. Each interface is marked ComImport and has no
 * bodies: the runtime sends every call through COM, and strings travel as BSTRs. Interfaces marked
 * IUnknown-only or left dual bind calls by vtable slot, so the order of methods inside each
 * interface must match the COM definition exactly. Results come back either as return values or
 * through out parameters.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AXADDINLib
{
    /// <summary>
    /// Being IUnknown-only, this interface has no IDispatch entry, so late-bound script clients
    /// can't call it. Its four methods are reached strictly by vtable position.
    /// </summary>
    [Guid("C41AF618-2F08-40D3-BC1C-33E0F299DD5A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation)]
    public interface IDeviceODMGuiAccess
    {
        /// <summary>
        /// Each Get and Set pair is keyed by a system tag string plus a page value. ComAliasName
        /// only keeps the type-library typedef names and does not change marshaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("AXADDINLib.eViewStatus")]
        eViewStatus GetViewStatus([In, MarshalAs(UnmanagedType.BStr)] string bstrSystemTag, [In, ComAliasName("AXADDINLib.eOdmPage")] eOdmPage eGui);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetViewStatus([In, MarshalAs(UnmanagedType.BStr)] string bstrSystemTag, [In, ComAliasName("AXADDINLib.eOdmPage")] eOdmPage eGui, [In, ComAliasName("AXADDINLib.eViewStatus")] eViewStatus eViewState);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("AXADDINLib.eEditStatus")]
        eEditStatus GetEditStatus([In, MarshalAs(UnmanagedType.BStr)] string bstrSystemTag, [In, ComAliasName("AXADDINLib.eOdmPage")] eOdmPage eGui);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEditStatus([In, MarshalAs(UnmanagedType.BStr)] string bstrSystemTag, [In, ComAliasName("AXADDINLib.eOdmPage")] eOdmPage eGui, [In, ComAliasName("AXADDINLib.eEditStatus")] eEditStatus eEditState);
    }

    /// <summary>
    /// No InterfaceType attribute is given here, so the runtime treats the interface as dual.
    /// </summary>
    [Guid("56A3C6A2-E3EA-4517-9F37-BD2880C5062D")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface INetConfigAdmin
    {
        /// <summary>
        /// The result arrives as an IDispatch pointer, so callers must late-bind or cast it to a
        /// known interface to use it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetNetConfig();
    }

    [Guid("C075CFC3-3DCC-4F8E-A9E0-599162F11775")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface INotify
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdatedConfiguration([In, MarshalAs(UnmanagedType.BStr)] string bstrSystemTag, [In] int lDeviceKind, [In] int lAction);
        /// <summary>
        /// Success and error text come back through out parameters, so a rejected update can show
        /// up as pfSuccess false with a message rather than as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void PrepareUpdateConfiguration([In, MarshalAs(UnmanagedType.BStr)] string bstrSystemTag, [In] int lDeviceKind, [In] int lAction, out bool pfSuccess, [MarshalAs(UnmanagedType.BStr)] out string pbstrErrorResult);
    }

    [Guid("D9A2098A-823D-4CA5-95C7-3619662FEEC1")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface IProcessData
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetProcessDataInfoBySystemTag([In, MarshalAs(UnmanagedType.BStr)] string strSytemTag, [MarshalAs(UnmanagedType.BStr)] out string pbstrProcessDataInfo);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetProcessDataInfo([MarshalAs(UnmanagedType.BStr)] out string pbstrProcessDataInfo);
    }

    /// <summary>
    /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT, so SetProperties and
    /// GetProperties exchange VARIANT values.
    /// </summary>
    [Guid("A76253F2-1F53-4F25-9523-E5644CA190E6")]
    [TypeLibType(TypeLibTypeFlags.FDual)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IProperty
    {
        [DispId(0x60010000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetProperties([In, MarshalAs(UnmanagedType.Struct)] object vaProperties);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010001)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperties();
    }

    [Guid("BA912685-A78A-4E2C-B6A2-AF74FA8655E3")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [ComImport]
    public interface IReloadCatalog
    {
        /// <summary>
        /// These DispIds must match the COM definition so that calls through IDispatch reach the
        /// same members as vtable calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x4b1)]
        bool Reload();
        [DispId(0x4b2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string GetCatalogString();
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x4b3)]
        string GetSchemaPath();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x4b4)]
        bool IsCatalogAvailable();
        [DispId(0x4b5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Cancel();
    }

    [Guid("6E5B987A-AA8E-4A35-9285-09CAB76F9D26")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface ISaveRequest
    {
        /// <summary>
        /// Both the state argument and the result are raw int codes passed through without
        /// translation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetStatus([In] int lState);
    }

    [Guid("11D1A7BF-CFF4-4D2A-AF61-ABAAA7F40885")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface ISettings
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetWorkingMode(out int plWorkingMode);
        /// <summary>
        /// The outcome is reported through pvaSuccess rather than a return value, so callers must
        /// check it after each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetWorkingMode([In] int lWorkingMode, out bool pvaSuccess);
    }
}
