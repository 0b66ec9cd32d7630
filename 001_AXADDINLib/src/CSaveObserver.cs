/*
 * COM interface joining ICalSaveObserver and ISaveRequest; new CSaveObserver() creates a
 * CSaveObserverClass.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[CoClass(typeof (CSaveObserverClass))]
[Guid("04D43144-1D50-4396-AA26-863F5D063019")]
[ComImport]
public interface CSaveObserver : ICalSaveObserver, ISaveRequest
{
}
