/*
 * Through CoClass, new CPropertyObserver() creates a CPropertyObserverClass COM object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[Guid("1546DC6B-2A60-4A8E-A246-8CB3348D085F")]
[CoClass(typeof (CPropertyObserverClass))]
[ComImport]
public interface CPropertyObserver : ICalPropertyObserver
{
}
