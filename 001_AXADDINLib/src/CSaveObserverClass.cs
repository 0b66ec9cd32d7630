/*
 * Wraps the save observer COM class: its four setters match ICalSaveObserver and pass host objects
 * as IDispatch pointers, while GetStatus, which ICalSaveObserver lacks, queries the native object
 * with a state value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[Guid("04D43144-1D50-4396-AA26-863F5D063019")]
public class CSaveObserverClass : ICalSaveObserver, CSaveObserver, ISaveRequest
{
  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetConfigurator([In, MarshalAs(UnmanagedType.IDispatch)] object pConfigurator);

  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetSymbolEditor([In, MarshalAs(UnmanagedType.IDispatch)] object pSymbolEditor);

  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetApplication([In, MarshalAs(UnmanagedType.IDispatch)] object pApplication);

  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetProfinetConf([In, MarshalAs(UnmanagedType.IDispatch)] object pApplication);

  /// <summary>
  /// Passes the state as an int and returns the native int result as is, with no interpretation
  /// here.
  /// </summary>
  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern int GetStatus([In] int lState);
}
