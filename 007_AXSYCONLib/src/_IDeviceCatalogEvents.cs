/*
 * Declares a COM event interface whose single callback, OnProgress, receives lCurrentDtm,
 * bstrCurrentDtmProgId and lMaxDtms as input values. Without an InterfaceType attribute it
 * defaults to dual, matching TypeLibType 4160 (dual 0x40 plus dispatchable 0x1000).
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AXSYCONLib;

[ComImport]
[Guid("C669B432-B5B6-4CFB-AFCF-0EB12C99B7AF")]
[TypeLibType(4160)]
public interface _IDeviceCatalogEvents
{
    [DispId(1)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void OnProgress([In] int lCurrentDtm, [In][MarshalAs(UnmanagedType.BStr)] string bstrCurrentDtmProgId, [In] int lMaxDtms);
}
