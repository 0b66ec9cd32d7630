/*
 * Automation interface of the property observer with seven setters and no explicit DispIds;
 * managed calls go through vtable slots in declaration order, so moving a member shifts every slot
 * after it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ComImport]
[Guid("D9F9F87F-788E-4A8B-98D0-830834FC899C")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation)]
public interface ICalPropertyObserver
{
  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetConfigurator([In, MarshalAs(UnmanagedType.IDispatch)] object pConfigurator);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetSymbolEditor([In, MarshalAs(UnmanagedType.IDispatch)] object pSymbolEditor);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetApplication([In, MarshalAs(UnmanagedType.IDispatch)] object pApplication);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetProfinetConf([In, MarshalAs(UnmanagedType.IDispatch)] object pApplication);

  /// <summary>
  /// The int is passed by value with no managed validation, while the objects in the other setters
  /// travel as IDispatch pointers, a null being sent as a null pointer.
  /// </summary>
  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetLanguage([In] int lLanguage);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetNetProject([In, MarshalAs(UnmanagedType.IDispatch)] object pNetProject);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetGuidedConfig([In, MarshalAs(UnmanagedType.IDispatch)] object pGuidedConfig);
}
