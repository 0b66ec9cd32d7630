/*
 * Creatable COM interface whose default member for late-bound calls is Reload; new
 * CReloadCatalog() yields a CReloadCatalogClass.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[DefaultMember("Reload")]
[Guid("398C98AB-655B-4350-B301-534EB4270A6B")]
[CoClass(typeof (CReloadCatalogClass))]
[ComImport]
public interface CReloadCatalog : IReloadCatalog
{
}
