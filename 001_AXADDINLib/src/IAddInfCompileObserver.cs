/*
 * Dual COM interface, callable through its vtable or through IDispatch with DispIds 1 and 2;
 * method order fixes the vtable layout, so members must not be reordered.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ComImport]
[Guid("E1A3CC0A-D3FA-4C79-A4E2-D14DE38D8F62")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
public interface IAddInfCompileObserver
{
  [MethodImpl(MethodImplOptions.InternalCall)]
  [DispId(1)]
  void SetConfigurator([In, MarshalAs(UnmanagedType.IDispatch)] object pConfigurator);

  [MethodImpl(MethodImplOptions.InternalCall)]
  [DispId(2)]
  void SetSymbolEditor([In, MarshalAs(UnmanagedType.IDispatch)] object pSymbolEditor);
}
