/*
 * Wraps the catalog reload COM class, which also raises events declared by _DReloadCatalogEvents;
 * callers reload, query availability, catalog text or schema path, or cancel.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ClassInterface(ClassInterfaceType.None)]
[ComImport]
[Guid("398C98AB-655B-4350-B301-534EB4270A6B")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ComSourceInterfaces("AXADDINLib._DReloadCatalogEvents\0\0")]
public partial class CReloadCatalogClass : IReloadCatalog, CReloadCatalog, _DReloadCatalogEvents_Event
{
  /// <summary>
  /// Returns the native result as a bool, and a failing HRESULT surfaces as an exception rather
  /// than as false.
  /// </summary>
  [DispId(1201)]
  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern bool Reload();

  /// <summary>
  /// The result is marshaled from a BSTR, so a null BSTR comes back as null.
  /// </summary>
  [MethodImpl(MethodImplOptions.InternalCall)]
  [DispId(1202)]
  [return: MarshalAs(UnmanagedType.BStr)]
  public virtual extern string GetCatalogString();

  [MethodImpl(MethodImplOptions.InternalCall)]
  [return: MarshalAs(UnmanagedType.BStr)]
  [DispId(1203)]
  public virtual extern string GetSchemaPath();

  [DispId(1204)]
  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern bool IsCatalogAvailable();

  [DispId(1205)]
  [MethodImpl(MethodImplOptions.InternalCall)]
  public virtual extern void Cancel();
}
