/*
 * Command target interface: Execute runs a command by numeric id, and GetStatus reports that
 * command's status through an out int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ComImport]
[Guid("CE40AE81-B874-4B69-B37E-3D83DABA9786")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation)]
public interface ICmdTarget
{
  [MethodImpl(MethodImplOptions.InternalCall)]
  void Execute([In] int lCommandId);

  [MethodImpl(MethodImplOptions.InternalCall)]
  void GetStatus([In] int lCommandId, out int plStatus);
}
