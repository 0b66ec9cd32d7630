/*
 * Automation interface holding the four host-object setters of the save observer; slot order
 * follows declaration order, and since none uses PreserveSig, a failing HRESULT from any setter is
 * raised as an exception.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ComImport]
[Guid("B93D07E8-9B9E-423B-B843-A2C7BD961900")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation)]
public interface ICalSaveObserver
{
  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetConfigurator([In, MarshalAs(UnmanagedType.IDispatch)] object pConfigurator);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetSymbolEditor([In, MarshalAs(UnmanagedType.IDispatch)] object pSymbolEditor);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetApplication([In, MarshalAs(UnmanagedType.IDispatch)] object pApplication);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetProfinetConf([In, MarshalAs(UnmanagedType.IDispatch)] object pApplication);
}
