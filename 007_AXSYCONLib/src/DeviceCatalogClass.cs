/*
 * Binds a creatable COM object that is not flagged as a control and returns catalog data as
 * strings. None of its members uses PreserveSig, so failure results become exceptions, and return
 * values are the component's retval outputs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AXSYCONLib
{
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("8C05DB91-BC98-4370-A7A6-62C068900B22")]
    [ComSourceInterfaces("AXSYCONLib._IDeviceCatalogEvents\0\0")]
    public partial class DeviceCatalogClass : IDeviceCatalog, DeviceCatalog, _IDeviceCatalogEvents_Event
    {
        /// <summary>
        /// The bool is converted from the component's retval by the marshaler.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Reload();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCatalog();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetXmlSchemaPath();

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsCatalogAvailable();

        /// <summary>
        /// Cancel produces no result. A failure result from the object surfaces as an exception.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
    }
}
