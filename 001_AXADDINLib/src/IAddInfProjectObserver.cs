/*
 * Dual COM interface that passes four host objects to a project observer; declaration order sets
 * the vtable slots and DispIds 1 to 4 serve late-bound callers, so reordering or renumbering
 * breaks calls into the native object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ComImport]
[Guid("040FA768-65B2-4EBA-9C56-5EBDE1FD88D5")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
public interface IAddInfProjectObserver
{
  [MethodImpl(MethodImplOptions.InternalCall)]
  [DispId(1)]
  void SetConfigurator([In, MarshalAs(UnmanagedType.IDispatch)] object pConfigurator);

  [DispId(2)]
  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetSymbolEditor([In, MarshalAs(UnmanagedType.IDispatch)] object pSymbolEditor);

  [DispId(3)]
  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetApplication([In, MarshalAs(UnmanagedType.IDispatch)] object pApplication);

  [DispId(4)]
  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetProfinetConf([In, MarshalAs(UnmanagedType.IDispatch)] object pApplication);
}
