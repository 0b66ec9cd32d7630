/*
 * Catalog interface that sets a filter string and reads back the catalog and the XML schema path
 * as BSTR out parameters.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ComImport]
[Guid("4CAC809A-9DD0-4BD7-8100-17126DB1ED57")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation)]
public interface ICatalog
{
  /// <summary>
  /// The filter is sent as a BSTR, and a null string goes across as a null BSTR.
  /// </summary>
  [MethodImpl(MethodImplOptions.InternalCall)]
  void SetFilter([In, MarshalAs(UnmanagedType.BStr)] string strFilter);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void GetCatalog([MarshalAs(UnmanagedType.BStr)] out string pstrCatalog);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void GetXmlSchemaPath([MarshalAs(UnmanagedType.BStr)] out string pstrSchemaPath);
}
