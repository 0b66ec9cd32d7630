/*
 * Wraps the property observer COM class, which a caller supplies with host objects through seven
 * setters, six taking IDispatch pointers and one a plain int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ClassInterface(ClassInterfaceType.None)]
[ComImport]
[Guid("1546DC6B-2A60-4A8E-A246-8CB3348D085F")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class CPropertyObserverClass : ICalPropertyObserver, CPropertyObserver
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
  /// The language value is passed as a 32-bit int by value, and nothing on the managed side checks
  /// its range, so any int reaches the native object as given.
  /// </summary>
  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetLanguage([In] int lLanguage);

  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetNetProject([In, MarshalAs(UnmanagedType.IDispatch)] object pNetProject);

  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void SetGuidedConfig([In, MarshalAs(UnmanagedType.IDispatch)] object pGuidedConfig);
}
