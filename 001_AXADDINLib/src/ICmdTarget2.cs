/*
 * Extends ICmdTarget with commands addressed by plug-in and command strings that carry VARIANT
 * arrays in and out.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ComImport]
[Guid("AA1B6140-CF5D-4CD2-8ED8-EB5E2762C542")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation)]
public interface ICmdTarget2 : ICmdTarget
{
  /// <summary>
  /// The base members are redeclared with new so that this interface's vtable starts with the same
  /// two slots as ICmdTarget; dropping them would shift every later slot.
  /// </summary>
  [MethodImpl(MethodImplOptions.InternalCall)]
  new void Execute([In] int lCommandId);

  [MethodImpl(MethodImplOptions.InternalCall)]
  new void GetStatus([In] int lCommandId, out int plStatus);

  /// <summary>
  /// Arguments travel as a SAFEARRAY of VARIANT, so each element must be an automation-compatible
  /// value, and results come back the same way as an object array.
  /// </summary>
  [MethodImpl(MethodImplOptions.InternalCall)]
  void Execute(
    [In] [MarshalAs(UnmanagedType.BStr)] string bstrPlugInProgId,
    [In] [MarshalAs(UnmanagedType.BStr)] string bstrCommandId,
    [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[] pVariantIn,
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] out object[] ppVariantOut);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void GetStatus(
    [In] [MarshalAs(UnmanagedType.BStr)] string bstrPlugInProgId,
    [In] [MarshalAs(UnmanagedType.BStr)] string bstrCommandId,
    out int plStatus);
}
