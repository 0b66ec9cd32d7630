/*
 * Dual interface that stores and returns a communication root object, passed both ways as a plain
 * IUnknown pointer under DispIds 1600 and 1601.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace AXADDINLib;

[ComImport]
[Guid("7F797128-A3D7-4433-AFD3-24683C367218")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
public interface ICommunication
{
  [MethodImpl(MethodImplOptions.InternalCall)]
  [DispId(1600)]
  [return: MarshalAs(UnmanagedType.IUnknown)]
  object GetCommunicationRoot();

  [MethodImpl(MethodImplOptions.InternalCall)]
  [DispId(1601)]
  void SetCommunicationRoot([In, MarshalAs(UnmanagedType.IUnknown)] object piCommunication);
}
