using System.Runtime.InteropServices;

namespace Zaldato.TypeDefinitions
{
  /// <summary>
  /// Data of the hardware identify confirmation (command 0x1EB9), 36 bytes. A class, because the
  /// presentation models fill an instance with Marshal.PtrToStructure(IntPtr, object).
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public class RCX_HW_IDENTIFY_CNF_DATA
  {
    public uint ulDeviceNumber;
    public uint ulSerialNumber;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public ushort[] ausHwOptions = new ushort[4];
    public ushort usDeviceClass;
    public byte bHwRevision;
    public byte bHwCompatibility;
    public uint ulBootType;
    public uint ulChipTyp;
    public uint ulChipStep;
    public uint ulRomcodeRevision;
  }

  /// <summary>
  /// Data of the channel information block confirmation (command 0x1E35): one 16-byte block.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public class RCX_READ_CHNL_INFO_BLOCK_CNF_DATA
  {
    public RCX_CHANNEL_INFO_BLOCK tChannelInfo;
  }

  /// <summary>
  /// The block read as the system channel or as a communication channel; both views start at byte 0.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = 16)]
  public struct RCX_CHANNEL_INFO_BLOCK
  {
    [FieldOffset(0)]
    public RCX_SYSTEM_CHANNEL_INFO tSystem;
    [FieldOffset(0)]
    public RCX_COMMUNICATION_CHANNEL_INFO tCom;
  }

  [StructLayout(LayoutKind.Explicit, Size = 16)]
  public struct RCX_SYSTEM_CHANNEL_INFO
  {
    [FieldOffset(0)]
    public byte bChannelType;
  }

  [StructLayout(LayoutKind.Explicit, Size = 16)]
  public struct RCX_COMMUNICATION_CHANNEL_INFO
  {
    [FieldOffset(0)]
    public byte bChannelType;
    [FieldOffset(8)]
    public ushort usCommunicationClass;
    [FieldOffset(10)]
    public ushort usProtocolClass;
  }
}
