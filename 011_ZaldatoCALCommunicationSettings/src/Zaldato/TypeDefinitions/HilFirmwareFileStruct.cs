/*
 * Sequential, Pack = 1 struct layouts that mirror binary firmware file headers byte for byte, so
 * marshaling can map raw header bytes straight onto these fields. The small blocks (boot header,
 * common headers, device info, module info) nest inside the larger headers: HIL_FILE_MIN_HEADER_V3
 * and HIL_FILE_NXF_HEADER_V3 start with the V1 boot header and the V3 common header, while
 * HIL_FILE_FIRMWARE_HEADER and HIL_FILE_MODULE_HEADER start with the default and the older common
 * header. Compiler warning 649 (field never assigned) is switched off around these types and
 * restored after them.
 */
using System.Runtime.InteropServices;

#pragma warning disable 649
namespace Zaldato.TypeDefinitions
{
  /// <summary>
  /// HIL_HW_IDENTIFY_INFO type definition
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HW_IDENTIFY
  {
    /// <summary>
    /// Marshaling treats ByValArray as inline storage of exactly SizeConst elements, here 4 ushorts
    /// or 8 bytes, and allocates a 4-element array when reading; a plain ushort[] would marshal as
    /// a pointer instead.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public ushort[] usHWOptions;
    /// <summary>
    /// Pack = 1 inserts no padding, so this byte at offset 8 pushes usDeviceClass to the unaligned
    /// offset 9; the struct is 19 bytes in total.
    /// </summary>
    public byte bHwCompatibility;
    public ushort usDeviceClass;
    public uint uiManufacturer;
    public ushort usProtocolClass;
    public ushort usCommunicationClass;
  }

  /// <summary>
  /// HIL_SDRAM_CTRL type definition
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct  SDRAMCtrl
  {
    /// <summary>
    /// A C# ulong is always 8 bytes, so two fields plus three reserved give 40 bytes.
    /// </summary>
    public ulong ulSdramGeneralCtrl;
    public ulong ulSdramTimingCtrl;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst = 3)]
    public ulong[] aulReserved;
  }

  /// <summary>
  /// HIL_DST_MEM_CTRL type definition
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct  DstMemCtrl
  {
    /// <summary>
    /// Five uints give a 20-byte block that is embedded inline in the boot header.
    /// </summary>
    public uint uiExtConfigCS0;
    public uint uiIoRegMode0;
    public uint uiIoRegMode1;
    public uint uiIfConf0;
    public uint uiIfConf1;
  }

  /// <summary>
  /// HIL_FILE_BOOT_HEADER_V1 type definition
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HIL_FILE_BOOT_HEADER_V1
  {
    /// <summary>
    /// Seven leading uints take 28 bytes, unDstMemCtrl fills offsets 28 to 47, and the last four
    /// uints end the header at 64 bytes, with uiBootHeaderChecksum at offset 60.
    /// </summary>
    public uint uiMagicCookie;
    public uint unSrcMemCtrl;
    public uint uiAppEntryPoint;
    public uint uiAppChecksum;
    public uint uiAppFileSize;
    public uint uiAppStartAddress;
    public uint uiSignature;
    public DstMemCtrl unDstMemCtrl;
    public uint uiMiscAsicCtrl;
    public uint uiSerialNumber;
    public uint uiSrcDeviceType;
    public uint uiBootHeaderChecksum;
  }; 
  
  /// <summary>
  /// HIL_FILE_COMMON_HEADER_V3 type definition
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HIL_FILE_COMMON_HEADER_V3
  {
    /// <summary>
    /// Offsets: four uints 0 to 15, two bytes and a ushort 16 to 19, MD5 20 to 35, tag list fields
    /// 36 to 47, reserved 48 to 59, uiHeaderCRC32 at 60, so 64 bytes.
    /// </summary>
    public uint uiHeaderVersion;
    public uint uiHeaderLength;
    public uint uiDataSize;
    public uint uiDataStartOffset;
    public byte bNumModuleInfos;
    public byte bReserved;
    public ushort usReserved;
    /// <summary>
    /// Four uints give 16 bytes, the length of an MD5 digest.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public uint[] auiMD5;
    public uint uiTagListSize;
    public uint uiTagListOffset;
    public uint uiTagListSizeMax;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] auiReserved;
    public uint uiHeaderCRC32;
  }

  /// <summary>
  /// HIL_FILE_MIN_HEADER_V3 type definition
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HIL_FILE_MIN_HEADER_V3
  {
    /// <summary>
    /// Field order matters: the 64-byte boot header comes first and the 64-byte V3 common header
    /// follows at offset 64, 128 bytes in all.
    /// </summary>
    public HIL_FILE_BOOT_HEADER_V1 tBootHeader;
    public HIL_FILE_COMMON_HEADER_V3 tCommonHeader;
  }

  /// <summary>
  /// HIL_FILE_DEFAULT_HEADER type definition
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HIL_FILE_DEFAULT_HEADER
  {
    /// <summary>
    /// One uint plus 15 reserved uints make this block 64 bytes, the same size as the V1 boot
    /// header.
    /// </summary>
    public uint uiMagCookie;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=15)]
    public uint[] tReserved;
  };

  /// <summary>
  /// HIL_FILE_COMMON_HEADER type definition
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HIL_FILE_COMMON_HEADER
  {
    /// <summary>
    /// Five uints (20), MD5 (16), six reserved uints (24) and uiChksum make 64 bytes.
    /// </summary>
    public uint uiHeaderVersion;
    public uint uiHeaderLength;
    public uint uiFileSize;
    public uint uiDataStartOffset;
    public uint uiReserved;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
    public uint[] auiMD5;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=6)]
    public uint[] auiReserved;
    public uint uiChksum;
  };
  
  /// <summary>
  /// HIL_FILE_DEVICE_INFO_V1 type definition
  /// </summary>
 [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HIL_FILE_DEVICE_INFO_V1
  {
    /// <summary>
    /// Fields sum to exactly 64 bytes; the byte pair bHwCompatibility and bChipType plus usReserved
    /// keep ausHwOptions at offset 12.
    /// </summary>
    public uint uiStructVersion;
    public ushort usManufacturer;
    public ushort usDeviceClass;
    public byte bHwCompatibility;
    public byte bChipType;
    public ushort usReserved;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
    public ushort[] ausHwOptions;
    public uint ulLicenseFlags1;
    public uint ulLicenseFlags2;
    public ushort usNetXLicenseID;
    public ushort usNetXLicenseFlags;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
    public ushort[] ausFwVersion;
    public uint uiFwNumber;
    public uint uiDeviceNumber;
    public uint uiSerialNumber;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=3)]
    public uint[] auiReserved;
  }

  /// <summary>
  /// HIL_FILE_MODULE_INFO_V1 type definition
  /// </summary>
 [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HIL_FILE_MODULE_INFO_V1
  {
    /// <summary>
    /// Each entry is 32 bytes: 12 bytes of scalars, two 4-ushort arrays (16) and 4 bytes of
    /// abHwAssignments.
    /// </summary>
    public uint uiStructVersion;
    public ushort usCommunicationClass;
    public ushort usProtocolClass;
    public uint uiDBVersion;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
    public ushort[] ausChannelSizes;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
    public ushort[] ausHwOptions;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[] abHwAssignments;
  }
  
  /// <summary>
  /// HIL_FILE_NXF_HEADER_V3 type definition
  /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HIL_FILE_NXF_HEADER_V3
  {
     public HIL_FILE_BOOT_HEADER_V1 tBootHeader;
     public HIL_FILE_COMMON_HEADER_V3 tCommonHeader;
     public HIL_FILE_DEVICE_INFO_V1 tDeviceInfo;
     /// <summary>
     /// Six inline module entries of 32 bytes each add 192 bytes, so the whole header is 64 + 64 +
     /// 64 + 192 = 384 bytes; the count field bNumModuleInfos is not used to size this array.
     /// </summary>
     [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
     public HIL_FILE_MODULE_INFO_V1[] tModuleInfo;
   }

  /// <summary>
  /// HIL_FILE_FIRMWARE_HEADER type definition
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HIL_FILE_FIRMWARE_HEADER
  {
    /// <summary>
    /// Default header (64) and common header (64) put usDeviceClass at offset 128; with no padding
    /// the full struct is 247 bytes.
    /// </summary>
    public HIL_FILE_DEFAULT_HEADER tDefaultHeader;
    public HIL_FILE_COMMON_HEADER tCommonHeader;
    public ushort usDeviceClass;
    public byte bHwCompatibility;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
    public ushort[] ausHwOptions;
    public uint uiLicenseFlags1;
    public uint uiLicenseFlags2;
    public ushort usNetXLicenseID;
    public ushort usNetXLicenseFlags;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=3)]
    public uint[] auiSwRevision;
    public uint uiSwNumber;
    public ushort usCommunicationClass;
    public ushort usProtocolClass;
    /// <summary>
    /// Fixed 64-byte inline buffer; the marshaler copies all 64 bytes and does not treat it as a
    /// string.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=64)]
    public byte[] abName;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=2)]
    public uint[] aulDBVersion;
    public uint ulSDN;
  };

  /// <summary>
  /// HIL_FILE_MODULE_HEADER type definition
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct HIL_FILE_MODULE_HEADER
  {
    /// <summary>
    /// Same field sequence and sizes as HIL_FILE_FIRMWARE_HEADER, 247 bytes, with only the last two
    /// field names spelled differently.
    /// </summary>
    public HIL_FILE_DEFAULT_HEADER tDefaultHeader;
    public HIL_FILE_COMMON_HEADER tCommonHeader;
    public ushort usDeviceClass;
    public byte bHwCompatibility;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
    public ushort[] ausHwOptions;
    public uint uiLicenseFlags1;
    public uint uiLicenseFlags2;
    public ushort usNetXLicenseID;
    public ushort usNetXLicenseFlags;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=3)]
    public uint[] auiSwRevision;
    public uint uiSwNumber;
    public ushort usCommunicationClass;
    public ushort usProtocolClass;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=64)]
    public byte[] abName;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=2)]
    public uint[] auiDBVersion;
    public uint uiSDN;
  };

}

#pragma warning restore 649
