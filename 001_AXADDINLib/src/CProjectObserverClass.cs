/*
 * Runtime-callable wrapper for the project observer COM class, whose four setters pass host
 * objects to the native observer as IDispatch pointers under DispIds 1 to 4.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ClassInterface(ClassInterfaceType.None)]
[ComImport]
[Guid("DD7A8947-B3BB-4306-B977-7036D2FAFD7E")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class CProjectObserverClass : IAddInfProjectObserver, CProjectObserver
{
  [DispId(1)]
  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetConfigurator([In, MarshalAs(UnmanagedType.IDispatch)] object pConfigurator);

  [DispId(2)]
  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetSymbolEditor([In, MarshalAs(UnmanagedType.IDispatch)] object pSymbolEditor);

  [MethodImpl(MethodImplOptions.InternalCall)]
  [DispId(3)]
  public virtual extern void SetApplication([In, MarshalAs(UnmanagedType.IDispatch)] object pApplication);

  /// <summary>
  /// DispId 4 takes its object under the parameter name pApplication, the same name SetApplication
  /// uses, so only the dispatch id and slot tell the two apart.
  /// </summary>
  [DispId(4)]
  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetProfinetConf([In, MarshalAs(UnmanagedType.IDispatch)] object pApplication);
}
