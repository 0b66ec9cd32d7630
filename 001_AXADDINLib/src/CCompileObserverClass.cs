/*
 * Binds the COM class registered under the same GUID as CCompileObserver, and the runtime forwards
 * each call to the native object through IAddInfCompileObserver.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ClassInterface(ClassInterfaceType.None)]
[ComImport]
[Guid("E4EA91B4-8B9D-4492-A672-4482D64CE581")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class CCompileObserverClass : IAddInfCompileObserver, CCompileObserver
{
  /// <summary>
  /// DispId 1 matches the interface slot, and the argument is handed over as an IDispatch pointer,
  /// so it must be COM-visible.
  /// </summary>
  [DispId(1)]
  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetConfigurator([In, MarshalAs(UnmanagedType.IDispatch)] object pConfigurator);

  [MethodImpl(MethodImplOptions.InternalCall)]
  [DispId(2)]
  public virtual extern void SetSymbolEditor([In, MarshalAs(UnmanagedType.IDispatch)] object pSymbolEditor);
}
