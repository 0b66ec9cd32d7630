/*
 * Declares the managed interface for a creatable COM compile observer; writing new
 * CCompileObserver() builds a CCompileObserverClass instance.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[DefaultMember("SetConfigurator")]
[Guid("E4EA91B4-8B9D-4492-A672-4482D64CE581")]
[CoClass(typeof (CCompileObserverClass))]
[ComImport]
public interface CCompileObserver : IAddInfCompileObserver
{
}
