/*
 * Declares managed views of COM interfaces and one creatable COM class so .NET code can call an
 * unmanaged component, plus two enums of fixed numeric codes. Every member is runtime-implemented:
 * the CLR builds a wrapper that forwards each call to the COM object, marshaling strings as BSTRs
 * and object values as VARIANTs. The GUIDs and member order must match the unmanaged side exactly,
 * and a mismatch shows up only at run time as a failed cast or a wrong call. Instances come from
 * creating NetConfig or from casting an existing COM object to one of these interfaces.
 */
namespace AXSYCONLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IUnknown-only interface with no IDispatch, so callers reach its four methods only by vtable
    /// slot in declaration order. Reordering them would route calls to the wrong native method.
    /// </summary>
    [ComImport, Guid("EEB2DAD7-2B26-4D07-8306-D3A1411D40A4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FOleAutomation)]
    public interface IDevODMGuiAccess
    {
        /// <summary>
        /// Each method returns void because the runtime maps the native HRESULT, so a failure code
        /// surfaces as a COMException. The out int holds a result only when no exception is thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetViewStatus([In, MarshalAs(UnmanagedType.BStr)] string bstrSystemtag, [In] int lGui, out int plViewState);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetViewStatus([In, MarshalAs(UnmanagedType.BStr)] string bstrSystemtag, [In] int lGui, [In] int lViewState);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetEditStatus([In, MarshalAs(UnmanagedType.BStr)] string bstrSystemtag, [In] int lGui, out int plEditState);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetEditStatus([In, MarshalAs(UnmanagedType.BStr)] string bstrSystemtag, [In] int lGui, [In] int lEditState);
    }

    /// <summary>
    /// DispIds 1 to 5 let late-bound callers find these methods by number, and the two bool results
    /// marshal as VARIANT_BOOL, the COM interop default.
    /// </summary>
    [ComImport, Guid("AC732D9A-4104-4526-ACDD-0AB3BA1DC8B6"), TypeLibType((short) 0x10c0)]
    public interface IDeviceCatalog
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Reload();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCatalog();
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetXmlSchemaPath();
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool IsCatalogAvailable();
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Cancel();
    }

    [ComImport, Guid("FFDC86FB-9E4A-49D2-84B3-CF7BF5487EFC"), TypeLibType((short) 0x10c0)]
    public interface INetConfigContainer
    {
        /// <summary>
        /// The instance arrives as a raw uint rather than an interface pointer, so the runtime does
        /// no reference counting or type checking on it.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetProjectInstance([In] uint pcNetConfig, [In] int fReload);
    }

    [ComImport, TypeLibType((short) 0x10c0), Guid("4E931E19-68C4-491E-AB77-652419C957DC")]
    public interface INetConfig
    {
        /// <summary>
        /// GetInstance likewise yields a raw uint, and the Init methods take raw uints.
        /// NetConfigClass repeats these same DispIds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        uint GetInstance();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitNetDevice([In] uint pcNetDev);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitNetProject([In] uint pcNetPrj);
    }

    [ComImport, TypeLibType((short) 0x1100), Guid("68BF8224-EA6E-4618-B399-CF812316D1DC")]
    public interface IProgressCallBack
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCancel([In, MarshalAs(UnmanagedType.BStr)] string strInvokeId);
    }

    [ComImport, Guid("A76253F2-1F53-4F25-9523-E5644CA190E6"), TypeLibType(TypeLibTypeFlags.FDual), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProperty
    {
        /// <summary>
        /// The object parameter and result marshal as VARIANT, so only values the runtime can
        /// convert to and from a VARIANT can pass through.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60010000)]
        void SetProperties([In, MarshalAs(UnmanagedType.Struct)] object vaProperties);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60010001)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperties();
    }

    [ComImport, Guid("018C56FD-0F06-4F86-845D-55D7256C6F3E"), TypeLibType((short) 0x10c0)]
    public interface ISdnPlugInManager
    {
        /// <summary>
        /// Returns a bare IUnknown as object. Casting it to a specific interface triggers
        /// QueryInterface and throws InvalidCastException if that interface is unsupported.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020000)]
        object GetPlugInManger();
    }

    /// <summary>
    /// Because of CoClass, writing new NetConfig() instantiates NetConfigClass, whose GUID serves
    /// as the CLSID for COM creation.
    /// </summary>
    [ComImport, CoClass(typeof(NetConfigClass)), Guid("990A2879-5EFE-4014-B8EA-73D72FA31DB6")]
    public interface NetConfig : INetConfig, IProperty
    {
    }

    /// <summary>
    /// ClassInterfaceType.None generates no extra class interface. The extern members satisfy
    /// INetConfig, NetConfig and IProperty through the wrapped object, so their DispIds and
    /// signatures must stay identical to those interfaces.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("990A2879-5EFE-4014-B8EA-73D72FA31DB6")]
    public class NetConfigClass : INetConfig, NetConfig, IProperty
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern uint GetInstance();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void InitNetDevice([In] uint pcNetDev);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void InitNetProject([In] uint pcNetPrj);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperties();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetProperties([In, MarshalAs(UnmanagedType.Struct)] object vaProperties);
    }

    /// <summary>
    /// Values are set explicitly and listed out of numeric order, so reordering or adding members
    /// leaves the integers unchanged. eLayoutChanged is 1000, apart from the 0 to 3 group.
    /// </summary>
    public enum UpdateAction
    {
        eDataSetChanged = 2,
        eDeviceAdded = 0,
        eDeviceDeleted = 1,
        eLayoutChanged = 0x3e8,
        eSymbolicNameChanged = 3
    }

    /// <summary>
    /// Codes run from 1000 to 1003, with eNoDetail at 8000. eController shares 1000 with
    /// UpdateAction.eLayoutChanged, so the two enums can't be told apart by number alone.
    /// </summary>
    public enum UpdateDevice
    {
        eAdapter = 0x3eb,
        eController = 0x3e8,
        eDevice = 0x3ea,
        eGateway = 0x3e9,
        eNoDetail = 0x1f40
    }
}
