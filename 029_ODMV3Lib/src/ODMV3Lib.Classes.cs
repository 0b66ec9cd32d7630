// ----------------------------------------------------------------------------
// ODM communications library definition
// ----------------------------------------------------------------------------

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ODMV3Lib
{
// Declaration of structures


/// <summary>
/// Represents a timestamp.
/// </summary>

[StructLayout (LayoutKind.Sequential, Pack=4)]
public struct _FILETIME
{
	/// <summary>
	/// Low part of the timestamp.
	/// </summary>

	public uint dwLowDateTime;

	/// <summary>
	/// High part of the timestamp.
	/// </summary>

	public uint dwHighDateTime;
}


/// <summary>
/// Pack=8 with a single Int64 gives an 8-byte struct aligned on 8 bytes, which matches the size and
/// alignment of a native 64-bit integer. That lets it stand in for one inside other sequential
/// structs.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack=8)]
public struct _LARGE_INTEGER
{
	/// <summary>
	/// Signed, so any stored value at or above 2^63 reads back as negative. _ULARGE_INTEGER holds
	/// the unsigned form.
	/// </summary>
	public Int64  QuadPart;

}


/// <summary>
/// Unsigned counterpart of _LARGE_INTEGER, with the same 8-byte size and alignment. tagSTATSTG uses
/// it for cbSize, and that alignment decides where cbSize sits.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack=8)]
public struct _ULARGE_INTEGER
{
	/// <summary>
	/// Holds 0 to 2^64-1. An unchecked cast to Int64 turns any value above Int64.MaxValue negative.
	/// </summary>
	public UInt64  QuadPart;

}

/// <summary>
/// No underlying type is given, so the enum is a 4-byte int. That size is what keeps eDirection at
/// exactly 4 bytes inside tagODM_PACKET_HEADER.
/// </summary>
public enum tagDIRECTION
{
	/// <summary>
	/// Only two values are named. Casting any other int into a tagDIRECTION field keeps it
	/// unchanged, because C# enums do no range check.
	/// </summary>
	eODM_TO_DRIVER = 0,
	eDRIVER_TO_ODM = 1,
}


/// <summary>
/// Pack=4 together with the uint handles fixes the header at 48 bytes (eight 4-byte fields plus a
/// 16-byte Guid). Inserting, removing or reordering fields breaks the layout the unmanaged side
/// reads.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack=4)]
public struct tagODM_PACKET_HEADER
{
	/// <summary>
	/// First field, at offset 0. Each uint here is fixed at 4 bytes whatever the process bitness,
	/// unlike a pointer-sized handle.
	/// </summary>
	public uint hConnection;
	/// <summary>
	/// Occupies offsets 4 to 7 because tagDIRECTION is int-based. Giving the enum another
	/// underlying type would shift every later field and break the 48-byte layout.
	/// </summary>
	public tagDIRECTION eDirection;
	public uint dwOdmHandle;
	public uint dwUserHandle;
	/// <summary>
	/// Starts at offset 16, after four 4-byte fields. With Pack=4 no padding goes before it, and
	/// its 16 bytes end at offset 32.
	/// </summary>
	public System.Guid tType;
	/// <summary>
	/// Signed Int32 at offset 32, the same underlying type as ODM_MESSAGE_STATEtag, so a cast
	/// between them keeps every bit. The three uints after it fill offsets 36 to 47.
	/// </summary>
	public Int32 lState;
	public uint dwTimeout;
	public uint dwExpiration;
	public uint dwExtension;

}


/// <summary>
/// Sequential layout mirroring the COM STATSTG structure. Traced for a 64-bit process: pwcsName
/// 0-7, type 8, four padding bytes, cbSize 16, mtime 24, ctime 32, atime 40, grfMode 48,
/// grfLocksSupported 52, clsid 56, grfStateBits 72, reserved 76, for 80 bytes in all. In a 32-bit
/// process the pointer takes 4 bytes, cbSize still starts at 8, and the total is 72.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack=8)]
public struct tagSTATSTG
{
	/// <summary>
	/// LPWStr marshals the native wide-character pointer into a managed string when the struct is
	/// read back. A null pointer gives a null string.
	/// </summary>
	[MarshalAs (UnmanagedType.LPWStr)] public string pwcsName;
	public uint type;
	/// <summary>
	/// Its offset comes from _ULARGE_INTEGER's 8-byte alignment, so padding after the 4-byte type
	/// field is needed in both bitnesses.
	/// </summary>
	public _ULARGE_INTEGER cbSize;
	/// <summary>
	/// _FILETIME is declared with Pack=4, so each of these three fields is 8 bytes aligned on 4,
	/// and they sit back to back without padding.
	/// </summary>
	public _FILETIME mtime;
	public _FILETIME ctime;
	public _FILETIME atime;
	public uint grfMode;
	public uint grfLocksSupported;
	public System.Guid clsid;
	public uint grfStateBits;
	public uint reserved;

}


// Value constant declarations of modes

public enum ODM_MESSAGE_STATEtag
{
	/// <summary>
	/// Values are not contiguous: 0x7e9 is 2025, then 0x7ee to 0x7f5 run from 2030 to 2037. An
	/// Int32 state in the gap or outside the range has no name here, and Enum.IsDefined returns
	/// false for it.
	/// </summary>
	eODM_STATE_TIMEOUT = 0x7e9,
	eODM_STATE_DEVICEINRESET = 0x7ee,
	eODM_STATE_DOWNLOADINPROGRESS = 0x7ef,
	eODM_STATE_RETRYCOUNTEXCEEDED = 0x7f0,
	eODM_STATE_REJECTED = 0x7f1,
	eODM_STATE_TIMEOUT_AFTERSEND = 0x7f2,
	eODM_STATE_DEVICEINBOOSTART = 0x7f3,
	eODM_STATE_CANCELLED = 0x7f4,
	eODM_STATE_PACKETTYPE_UNSUPP = 0x7f5,
}

/// <summary>
/// The values 0, 1, 2 and 4 are powers of two, but the enum has no [Flags] attribute. A combined
/// value such as 3 therefore prints as a plain number and has to be tested with bitwise AND.
/// </summary>
public enum ODM_BOOTSTART_STATEtag
{
	eODM_BOOT_STATE_NONE = 0x00000000,
	eODM_BOOT_STATE_ACTIVE = 0x00000001,
	eODM_BOOT_STATE_DONE = 0x00000002,
	eODM_BOOT_STATE_UNKNOWN = 0x00000004,
}

/// <summary>
/// Values run from 1 to 6, then jump to 0x64 (100). All of them fit in UInt16, so casting to ushort
/// for the usMode parameters of Download and Upload loses nothing.
/// </summary>
public enum ODM_DEVICE_MODEtag
{
	eODM_DEVICE_MODE_FIRMWARE = 0x00000001,
	eODM_DEVICE_MODE_CONFIGURATION = 0x00000002,
	eODM_DEVICE_MODE_IMAGE = 0x00000003,
	eODM_DEVICE_MODE_NWID = 0x00000004,
	eODM_DEVICE_MODE_PDI_XML = 0x00000005,
	eODM_DEVICE_MODE_LIC = 0x00000006,
	eODM_DEVICE_MODE_COMPOUND_DOWNLOAD = 0x00000064,
}

/// <summary>
/// Bootstart takes a uint, so these int-based values need an explicit cast. For example,
/// (uint)ODM_BOOTSTARTCOMMANDStag.eODM_BOOTSTART_GET_STATE gives 2.
/// </summary>
public enum ODM_BOOTSTARTCOMMANDStag
{
	eODM_BOOTSTART_ACTIVATE = 0x00000001,
	eODM_BOOTSTART_GET_STATE = 0x00000002,
	eODM_BOOTSTART_CANCEL = 0x00000004,
}


// Declaration of unmanaged coclasses

[ComImport, System.Runtime.InteropServices.GuidAttribute ("A19429D0-10E3-449C-826E-187073EEB04A")]
[ClassInterfaceAttribute (ClassInterfaceType.None)]
[ComSourceInterfaces ("ODMV3Lib.IODMCallback\0\0")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class ODMClass : IODM, ODM, IODMCallback_Event, IODMDiag 
{

	/// <summary>
	/// extern with InternalCall and MethodCodeType.Runtime leaves the body to the runtime, which
	/// forwards each call to the COM object created from the class Guid. DispId 1 is the number
	/// used when this method is reached through IDispatch. The uint it returns has the same type
	/// that OpenDeviceConnection, UnregisterClient and SetLCID take as a client id.
	/// </summary>
	[DispId (0x00000001)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint RegisterClient ([In][MarshalAs (UnmanagedType.BStr)] string bstrClientName, [In] uint lcidLanguage);
	/// <summary>
	/// Returns a COM interface wrapped by the runtime as EnumBSTR. The wrapper releases the native
	/// object when it is collected or when Marshal.ReleaseComObject is called on it.
	/// </summary>
	[DispId (0x00000002)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.Interface)]
	public virtual extern EnumBSTR BrowseDrivers ();
	/// <summary>
	/// Both arguments and the result travel as BSTRs. The marshaller allocates BSTRs for the inputs
	/// and frees them after the call, and it copies the returned BSTR into a managed string before
	/// freeing it.
	/// </summary>
	[DispId (0x00000003)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.BStr)]
	public virtual extern string BrowseDevices ([In][MarshalAs(UnmanagedType.BStr)] string bstrCLSIDs, [In][MarshalAs(UnmanagedType.BStr)] string bstrBrowseInfo);
	/// <summary>
	/// The IODMCallback argument is passed as a COM interface. The object behind it must stay alive
	/// for as long as the native side may call it.
	/// </summary>
	[DispId (0x00000004)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint BrowseDevicesAsync ([In][MarshalAs(UnmanagedType.BStr)] string bstrCLSIDs, [In][MarshalAs(UnmanagedType.BStr)] string bstrBrowseInfo, [In][MarshalAs(UnmanagedType.Interface)] IODMCallback pICallback);
	[DispId (0x00000005)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void CancelAsyncBrowse ([In] uint dwBrowseHandle);
	/// <summary>
	/// ppIODMDevice is [Out] only, so nothing is passed in. On return it holds a runtime wrapper
	/// around the device connection, and its lifetime follows the same rules as the EnumBSTR result
	/// above.
	/// </summary>
	[DispId (0x00000006)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint OpenDeviceConnection ([In] uint dwClient, [In][MarshalAs (UnmanagedType.BStr)] string bstrDeviceID, [Out][MarshalAs (UnmanagedType.Interface)] out ODMDeviceConnection ppIODMDevice);
	[DispId (0x00000007)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void UnregisterClient ([In] uint dwClient);
	/// <summary>
	/// Takes its key as a GUID string in a BSTR rather than as a System.Guid.
	/// SetDriverConfiguration below uses the same form.
	/// </summary>
	[DispId (0x00000008)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.BStr)]
	public virtual extern string GetDriverConfiguration ([In][MarshalAs(UnmanagedType.BStr)] string bstrGUID);
	[DispId (0x00000009)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.BStr)]
	public virtual extern string SetDriverConfiguration ([In][MarshalAs(UnmanagedType.BStr)] string bstrGUID, [In][MarshalAs(UnmanagedType.BStr)] string bstrConfig);
	[DispId (0x0000000a)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.BStr)]
	public virtual extern string GetInformation ();
	[DispId (0x0000000b)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void SetLCID ([In] uint dwClientID, [In] uint lcidLang);
	/// <summary>
	/// Unlike the methods above, this one carries no DispId attribute, so no dispatch number is
	/// declared for it here.
	/// </summary>
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.Interface)]
	public virtual extern EnumQueues GetQueues ();
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint AdviseMessageMonitor ([In][MarshalAs(UnmanagedType.BStr)] string bstrDevice, [In][MarshalAs(UnmanagedType.Interface)] IODMMsgMonitorCallback pICallback);
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void UnadviseMessageMonitor ([In][MarshalAs(UnmanagedType.BStr)] string bstrDevice, [In] uint dwCookie);
}

/// <summary>
/// With ComImport and this Guid, `new ODMDeviceConnectionClass()` asks COM to create the object
/// with that class id. ComSourceInterfaces names IODMCallback, in a double-null-terminated list, as
/// the source interface behind IODMCallback_Event.
/// </summary>
[ComImport, System.Runtime.InteropServices.GuidAttribute ("81B9A713-846B-40F3-A81D-1AF9CBE83192")]
[ClassInterfaceAttribute (ClassInterfaceType.None)]
[ComSourceInterfaces ("ODMV3Lib.IODMCallback\0\0")]
public class ODMDeviceConnectionClass : IODMDeviceConnection, ODMDeviceConnection, IODMCallback_Event, IODMDeviceManagement, IODMQueueInfo
{
	/// <summary>
	/// Returns a uint, the same type that Unadvise takes as dwCookie.
	/// </summary>
	[DispId (0x00000001)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint Advise ([In][MarshalAs (UnmanagedType.Interface)] IODMCallback pICallback);
	[DispId (0x00000002)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void Unadvise ([In] uint dwCookie);
	[DispId (0x00000003)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void Lock ();
	[DispId (0x00000004)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void Unlock ();
	[DispId (0x00000005)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void RegisterAsServer ();
	[DispId (0x00000006)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void UnregisterAsServer ();
	[DispId (0x00000007)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint IsMessageAvailable ();
	[DispId (0x00000008)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint IsPacketAvailable ();
	[DispId (0x00000009)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint IsRawPacketAvailable ([In] System.Guid tPacketType);
	/// <summary>
	/// The callee fills eleven out parameters. The message body comes back typed as System.Array,
	/// so callers must cast it to the concrete array type before reading elements.
	/// </summary>
	[DispId (0x0000000a)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void GetMessage (out byte pbRX, out byte pbTX, out byte pbNR, out byte pbA, out byte pbF, out byte pbB, out byte pbE, out System.Array ppSAMessage, out uint pdwUserHandle, out Int32 plMsgState, out uint pdwMsgHandle);
	/// <summary>
	/// Nine uint header values come before the data array, followed by the user handle, the signed
	/// state and the packet handle, thirteen out parameters in all.
	/// </summary>
	[DispId (0x0000000b)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void GetPacket (out uint pdwDestination, out uint pdwSource, out uint pdwDestId, out uint pdwSourceId, out uint pdwID, out uint pdwState, out uint pdwCmd, out uint pdwExtension, out uint pdwRouting, out System.Array ppSAData, out uint pdwUserHandle, out Int32 plPacketState, out uint pdwPacketHandle);
	[DispId (0x0000000c)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void GetRawPacket ([In] System.Guid tPacketType, out System.Array ppSAData, out uint pdwUserHandle, out Int32 plPacketState, out uint pdwPacketHandle);
	/// <summary>
	/// ppSAData is a ref marked [In], so it is marshalled toward the callee only. pdwMsgHandle is
	/// [In][Out]: its value goes in, and the callee's value is copied back into the caller's
	/// variable.
	/// </summary>
	[DispId (0x0000000d)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void PutMessage ([In] byte bRX, [In] byte bTX, [In] byte bNR, [In] byte bA, [In] byte bF, [In] byte bB, [In] byte bE, [In] ref System.Array ppSAData, [In] uint ulTimeout, [In] uint dwUserHandle, [Out][In] ref uint pdwMsgHandle);
	[DispId (0x0000000e)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void PutPacket ([In] uint dwDestination, [In] uint dwSource, [In] uint dwDestinationId, [In] uint dwSourceId, [In] uint dwID, [In] uint dwState, [In] uint dwCmd, [In] uint dwExtension, [In] uint dwRouting, [In] ref System.Array ppSAData, [In] uint ulTimeout, [In] uint dwUserHandle, [Out][In] ref uint pdwPacketHandle);
	[DispId (0x0000000f)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void PutRawPacket ([In] System.Guid tPacketType, [In] ref System.Array ppSAData, [In] uint ulTimeout, [In] uint dwUserHandle, [Out][In] ref uint pdwPacketHandle);
	[DispId (0x00000010)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void CancelMessage ([In] uint dwHandle);
	[DispId (0x00000011)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void CancelPacket ([In] uint dwHandle);
	[DispId (0x00000012)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void CancelRawPacket ([In] uint dwHandle);
	/// <summary>
	/// Send fields and data come first, received fields are out parameters, and ulTimeout comes
	/// last. Arguments are bound by position, so the order and types must match the unmanaged
	/// signature exactly.
	/// </summary>
	[DispId (0x00000013)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void TransferMessage ([In] byte bSendRX, [In] byte bSendTX, [In] byte bSendNR, [In] byte bSendA, [In] byte bSendF, [In] byte bSendB, [In] byte bSendE, [In] ref System.Array ppSASendData, out byte pbRecvRX, out byte pbRecvTX, out byte pbRecvNR, out byte pbRecvA, out byte pbRecvF, out byte pbRecvB, out byte pbRecvE, out System.Array ppSARecvData, out Int32 plRecvState, [In] uint ulTimeout);
	[DispId (0x00000014)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void TransferPacket ([In] uint dwDestination, [In] uint dwSource, [In] uint dwDestId, [In] uint dwSourceId, [In] uint dwID, [In] uint dwState, [In] uint dwCmd, [In] uint dwExtension, [In] uint dwRouting, [In] ref System.Array ppSASendData, out uint pdwDestination, out uint pdwSource, out uint pdwDestId, out uint pdwSourceId, out uint pdwID, out uint pdwState, out uint pdwCmd, out uint pdwExtension, out uint pdwRouting, out System.Array ppSARecvData, out Int32 plRecvState, [In] uint ulTimeout);
	[DispId (0x00000015)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void TransferRawPacket ([In] System.Guid tPacketType, [In] ref System.Array ppSASendData, out System.Array ppSARecvData, out Int32 plRecvState, [In] uint ulTimeout);
	/// <summary>
	/// Offsets and the receive length are uints, so a negative int passed through an unchecked cast
	/// arrives as a large value.
	/// </summary>
	[DispId (0x00000016)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void IOExchange ([In] uint dwSendOffset, [In] ref System.Array ppSASendData, [In] uint dwRecvOffset, [In] uint dwRecvLen, out System.Array ppSARecvData, [In] uint dwTimeout);
	[DispId (0x00000017)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern System.Array IOGetSendData ([In] uint dwSendOffset, [In] uint dwSendSize);
	[DispId (0x00000018)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.BStr)]
	public virtual extern string QueryInformation ([In][MarshalAs(UnmanagedType.BStr)] string bstrRequest);
	[DispId (0x00000019)]
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.BStr)]
	public virtual extern string GetMessageState ([In] Int32 lState);
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void ResetDevice ([In] UInt16 usResetMode, [In] uint dwTimeout);
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern UInt16 GetHostState ();
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void SetHostState ([In] UInt16 usHostState, [In] uint dwTimeout);
	/// <summary>
	/// The Int32 result is marshalled as UnmanagedType.Error, an error-code type, and usMode is a
	/// UInt16 taken from values like ODM_DEVICE_MODEtag.
	/// </summary>
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.Error)]
	public virtual extern Int32 Download ([In] UInt16 usMode, [In][MarshalAs(UnmanagedType.Interface)] IStream pIDLData, [In][MarshalAs(UnmanagedType.Interface)] IODMCallback pICallback);
	/// <summary>
	/// ppIULData is [Out] only. The stream arrives as a runtime-wrapped interface that the caller
	/// reads after the call returns.
	/// </summary>
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.Error)]
	public virtual extern Int32 Upload ([In] UInt16 usMode, [Out][MarshalAs(UnmanagedType.Interface)] out IStream ppIULData, [In][MarshalAs(UnmanagedType.Interface)] IODMCallback pICallback);
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void SetSendQueueSize ([In] uint ulQueueSize);
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint GetSendQueueSize ();
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void WatchdogTrigger ([In] Int32 lState);
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint Bootstart ([In] uint ulCmd);
	/// <summary>
	/// Returns the task state typed as System.Array, to be cast before its elements are read.
	/// </summary>
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern System.Array GetTaskState ([In] uint dwNumber, [In] uint dwSize);
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.BStr)]
	public virtual extern string GetDriverCLSID ();
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.BStr)]
	public virtual extern string GetDeviceDescription ();
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	[return: MarshalAs (UnmanagedType.BStr)]
	public virtual extern string GetClientDescription ();
	/// <summary>
	/// All eight counters are out uints. GetProxyCounters and GetDeviceCounters have exactly the
	/// same parameter list, so one set of variables can be reused for all three calls.
	/// </summary>
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void GetConnectionCounters (out uint pulRecvTotal, out uint pulRecvFill, out uint pulRecvDiscard, out uint pulSendTotal, out uint pulSendFill, out uint pulSendDiscard, out uint pulTimeouts, out uint pulInService);
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void GetProxyCounters (out uint pulRecvTotal, out uint pulRecvFill, out uint pulRecvDiscard, out uint pulSendTotal, out uint pulSendFill, out uint pulSendDiscard, out uint pulTimeouts, out uint pulInService);
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern void GetDeviceCounters (out uint pulRecvTotal, out uint pulRecvFill, out uint pulRecvDiscard, out uint pulSendTotal, out uint pulSendFill, out uint pulSendDiscard, out uint pulTimeouts, out uint pulInService);
	/// <summary>
	/// Returns a uint, the same 4-byte type as hConnection in tagODM_PACKET_HEADER.
	/// </summary>
	[MethodImpl (MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
	public virtual extern uint GetConHandle ();
}

} // ODMV3Lib
