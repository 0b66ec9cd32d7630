/*
 * Lets code write new CProjectObserver() to create the COM class CProjectObserverClass and reach
 * it through IAddInfProjectObserver.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[DefaultMember("SetConfigurator")]
[CoClass(typeof (CProjectObserverClass))]
[Guid("DD7A8947-B3BB-4306-B977-7036D2FAFD7E")]
[ComImport]
public interface CProjectObserver : IAddInfProjectObserver
{
}
