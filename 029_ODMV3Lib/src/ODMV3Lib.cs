/*
 * Imports the COM interfaces and delegate types through which managed code talks to an ODM device
 * layer. They cover a connection interface for queued and blocking message, packet and raw-packet
 * traffic, plus management, diagnostic and queue-information interfaces, a monitor callback, and
 * IStream for download and upload data. Each ComImport interface is bound by its GUID and called
 * through its native vtable, so the declared method order must match the native layout. On the
 * dual interfaces the DispId values must also match for late-bound calls. No method sets
 * PreserveSig, so a failing HRESULT from the callee surfaces as a COMException instead of a return
 * value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ODMV3Lib
{
    /// <summary>
    /// Parameters parallel the outputs of GetMessage: seven frame bytes, the data array, a signed
    /// state, and message and user handles, with the two handles in swapped order;
    /// ComVisible(false) keeps the delegate itself out of COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void IODMCallback_OnReceiveMessageEventHandler([In] byte bRX, [In] byte bTX, [In] byte bNR, [In] byte bA, [In] byte bF, [In] byte bB, [In] byte bE, [In] ref Array ppSAMessage, [In] int lState, [In] uint dwMsgHandle, [In] uint dwUserHandle);

    /// <summary>
    /// Carries the same nine uint address, id, command and routing fields as PutPacket, followed by
    /// the data array, user handle, packet state and packet handle.
    /// </summary>
    [ComVisible(false)]
    public delegate void IODMCallback_OnReceivePacketEventHandler([In] uint dwDestination, [In] uint dwSource, [In] uint dwDestinationId, [In] uint dwSourceId, [In] uint dwID, [In] uint dwState, [In] uint dwCmd, [In] uint dwExtension, [In] uint dwRouting, [In] ref Array ppSAData, [In] uint dwUserHandle, [In] uint dwPacketState, [In] uint dwPacketHandle);

    /// <summary>
    /// Raw-packet counterpart in which the Guid names the packet type, the same kind of Guid that
    /// the raw-packet methods of IODMDeviceConnection take.
    /// </summary>
    [ComVisible(false)]
    public delegate void IODMCallback_OnReceiveRawPacketEventHandler([In] Guid tPacketType, [In] ref Array ppSAData, [In] uint dwUserHandle, [In] uint dwPacketState, [In] uint dwPacketHandle);

    /// <summary>
    /// FDual and FDispatchable let this interface be called by DispId through IDispatch as well as
    /// through its vtable, and FNonExtensible means no members are added at run time.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("D7009317-8274-49BA-BE3B-D9E48CF9C126")]
    [ComImport]
    public interface IODMDeviceConnection
    {
        /// <summary>
        /// Returns a cookie that must be kept and passed to Unadvise to undo this registration.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint Advise([In][MarshalAs(UnmanagedType.Interface)] IODMCallback pICallback);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Unadvise([In] uint dwCookie);

        /// <summary>
        /// Lock takes no arguments, so any lock state lives in the native object; call Unlock from
        /// a finally block, because a failing call in between throws and would skip a trailing
        /// Unlock.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Lock();

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Unlock();

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RegisterAsServer();

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnregisterAsServer();

        /// <summary>
        /// The three availability checks pair with the three Get methods below; the raw variant
        /// must be given the same packet-type Guid that GetRawPacket will receive.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint IsMessageAvailable();

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint IsPacketAvailable();

        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint IsRawPacketAvailable([In] Guid tPacketType);

        /// <summary>
        /// Returns one received message through eleven out parameters; the state comes back as a
        /// signed int, the same type that GetMessageState accepts to produce a string.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMessage(out byte pbRX, out byte pbTX, out byte pbNR, out byte pbA, out byte pbF, out byte pbB, out byte pbE, out Array ppSAMessage, out uint pdwUserHandle, out int plMsgState, out uint pdwMsgHandle);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPacket(out uint pdwDestination, out uint pdwSource, out uint pdwDestId, out uint pdwSourceId, out uint pdwID, out uint pdwState, out uint pdwCmd, out uint pdwExtension, out uint pdwRouting, out Array ppSAData, out uint pdwUserHandle, out int plPacketState, out uint pdwPacketHandle);

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRawPacket([In] Guid tPacketType, out Array ppSAData, out uint pdwUserHandle, out int plPacketState, out uint pdwPacketHandle);

        /// <summary>
        /// ppSAData is [In] ref, so it is passed by reference but not copied back. pdwMsgHandle is
        /// in/out and returns the handle that CancelMessage takes.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void PutMessage([In] byte bRX, [In] byte bTX, [In] byte bNR, [In] byte bA, [In] byte bF, [In] byte bB, [In] byte bE, [In] ref Array ppSAData, [In] uint ulTimeout, [In] uint dwUserHandle, [In] [Out] ref uint pdwMsgHandle);

        /// <summary>
        /// Same in/out handle pattern as PutMessage, with the handle returned in pdwPacketHandle
        /// meant for CancelPacket.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void PutPacket([In] uint dwDestination, [In] uint dwSource, [In] uint dwDestinationId, [In] uint dwSourceId, [In] uint dwID, [In] uint dwState, [In] uint dwCmd, [In] uint dwExtension, [In] uint dwRouting, [In] ref Array ppSAData, [In] uint ulTimeout, [In] uint dwUserHandle, [In] [Out] ref uint pdwPacketHandle);

        /// <summary>
        /// The handle returned in pdwPacketHandle is the one CancelRawPacket takes.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void PutRawPacket([In] Guid tPacketType, [In] ref Array ppSAData, [In] uint ulTimeout, [In] uint dwUserHandle, [In] [Out] ref uint pdwPacketHandle);

        /// <summary>
        /// Each Cancel method expects the handle produced by its matching Put call, so a message
        /// handle goes to CancelMessage and not to the packet variants.
        /// </summary>
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CancelMessage([In] uint dwHandle);

        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CancelPacket([In] uint dwHandle);

        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CancelRawPacket([In] uint dwHandle);

        /// <summary>
        /// Combines a send and a receive in one call: the seven bSend bytes and send array go out,
        /// while the seven pbRecv bytes, receive array and receive state come back. ulTimeout comes
        /// last here, whereas PutMessage places it before the handles.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TransferMessage([In] byte bSendRX, [In] byte bSendTX, [In] byte bSendNR, [In] byte bSendA, [In] byte bSendF, [In] byte bSendB, [In] byte bSendE, [In] ref Array ppSASendData, out byte pbRecvRX, out byte pbRecvTX, out byte pbRecvNR, out byte pbRecvA, out byte pbRecvF, out byte pbRecvB, out byte pbRecvE, out Array ppSARecvData, out int plRecvState, [In] uint ulTimeout);

        /// <summary>
        /// Same send-and-receive shape as TransferMessage, with nine uint header fields in each
        /// direction instead of seven bytes.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TransferPacket([In] uint dwDestination, [In] uint dwSource, [In] uint dwDestId, [In] uint dwSourceId, [In] uint dwID, [In] uint dwState, [In] uint dwCmd, [In] uint dwExtension, [In] uint dwRouting, [In] ref Array ppSASendData, out uint pdwDestination, out uint pdwSource, out uint pdwDestId, out uint pdwSourceId, out uint pdwID, out uint pdwState, out uint pdwCmd, out uint pdwExtension, out uint pdwRouting, out Array ppSARecvData, out int plRecvState, [In] uint ulTimeout);

        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TransferRawPacket([In] Guid tPacketType, [In] ref Array ppSASendData, out Array ppSARecvData, out int plRecvState, [In] uint ulTimeout);

        /// <summary>
        /// The send side gives an offset plus an array whose length sets the amount sent. The
        /// receive side gives an explicit offset and length, and the result comes back in
        /// ppSARecvData.
        /// </summary>
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IOExchange([In] uint dwSendOffset, [In] ref Array ppSASendData, [In] uint dwRecvOffset, [In] uint dwRecvLen, out Array ppSARecvData, [In] uint dwTimeout);

        /// <summary>
        /// Reads back dwSendSize of send-side data starting at dwSendOffset, using the same offset
        /// space as the send side of IOExchange.
        /// </summary>
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Array IOGetSendData([In] uint dwSendOffset, [In] uint dwSendSize);

        /// <summary>
        /// Both request and reply are BSTRs, so interop converts them to and from managed strings.
        /// </summary>
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryInformation([In][MarshalAs(UnmanagedType.BStr)] string bstrRequest);

        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMessageState([In] int lState);
    }

    /// <summary>
    /// Also dual, so both method order and DispIds have to match the native definition.
    /// </summary>
    [Guid("6673609A-5BE5-4C09-A8C5-44704530257F")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface IODMDeviceManagement
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ResetDevice([In] ushort usResetMode, [In] uint dwTimeout);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ushort GetHostState();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetHostState([In] ushort usHostState, [In] uint dwTimeout);

        /// <summary>
        /// The int result is marshaled as an error code (UnmanagedType.Error) that the callee hands
        /// back as its output. It is separate from the call's own HRESULT, which still throws on
        /// failure. The data to send is read from the pIDLData stream.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Error)]
        int Download([In] ushort usMode, [In][MarshalAs(UnmanagedType.Interface)] IStream pIDLData, [In][MarshalAs(UnmanagedType.Interface)] IODMCallback pICallback);

        /// <summary>
        /// The uploaded data arrives as an IStream through the out parameter, and the caller then
        /// holds that reference.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Error)]
        int Upload([In] ushort usMode, [MarshalAs(UnmanagedType.Interface)] out IStream ppIULData, [In][MarshalAs(UnmanagedType.Interface)] IODMCallback pICallback);

        /// <summary>
        /// SetSendQueueSize and GetSendQueueSize form a setter/getter pair over the same uint size.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSendQueueSize([In] uint ulQueueSize);

        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint GetSendQueueSize();

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void WatchdogTrigger([In] int lState);

        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint Bootstart([In] uint ulCmd);

        /// <summary>
        /// dwNumber and dwSize are passed straight through, and the element type of the returned
        /// Array is decided by the native side.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Array GetTaskState([In] uint dwNumber, [In] uint dwSize);
    }

    /// <summary>
    /// Monitor registrations are keyed by device name plus cookie, so UnadviseMessageMonitor needs
    /// both the bstrDevice given to AdviseMessageMonitor and the cookie it returned.
    /// </summary>
    [Guid("14A978DC-E2EC-4C23-BCD7-77F4B53F6043")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface IODMDiag
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        EnumQueues GetQueues();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint AdviseMessageMonitor([In][MarshalAs(UnmanagedType.BStr)] string bstrDevice, [In][MarshalAs(UnmanagedType.Interface)] IODMMsgMonitorCallback pICallback);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnadviseMessageMonitor([In][MarshalAs(UnmanagedType.BStr)] string bstrDevice, [In] uint dwCookie);
    }

    /// <summary>
    /// A managed class implementing this interface and passed to AdviseMessageMonitor receives the
    /// calls. Having no IDispatch, it relies only on vtable order. FOleAutomation limits it to
    /// automation-compatible types, so the standard type-library marshaler can proxy it across
    /// apartments.
    /// </summary>
    [Guid("6EA10910-C6A9-43E2-BC5D-3C96996BB842")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
    [ComImport]
    public interface IODMMsgMonitorCallback
    {
        /// <summary>
        /// An exception thrown from a managed implementation goes back to the native caller as a
        /// failing HRESULT and does not propagate into managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPacket([In] tagODM_PACKET_HEADER tOdmHeader, [In] Array pSAPacket);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDeviceClose();
    }

    /// <summary>
    /// GetDriverCLSID returns the class id as a string, not a Guid, so callers must parse it to
    /// compare against Guid values.
    /// </summary>
    [Guid("E2FF75B5-A634-4966-ABE0-B4E733062278")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface IODMQueueInfo
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDriverCLSID();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDeviceDescription();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetClientDescription();

        /// <summary>
        /// The three counter methods share one eight-value layout: receive total, fill and discard,
        /// then send total, fill and discard, then timeouts and in-service. They differ only in
        /// whether the connection, proxy or device level is reported.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetConnectionCounters(out uint pulRecvTotal, out uint pulRecvFill, out uint pulRecvDiscard, out uint pulSendTotal, out uint pulSendFill, out uint pulSendDiscard, out uint pulTimeouts, out uint pulInService);

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetProxyCounters(out uint pulRecvTotal, out uint pulRecvFill, out uint pulRecvDiscard, out uint pulSendTotal, out uint pulSendFill, out uint pulSendDiscard, out uint pulTimeouts, out uint pulInService);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDeviceCounters(out uint pulRecvTotal, out uint pulRecvFill, out uint pulRecvDiscard, out uint pulSendTotal, out uint pulSendFill, out uint pulSendDiscard, out uint pulTimeouts, out uint pulInService);

        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint GetConHandle();
    }

    /// <summary>
    /// .NET interop does not carry base-interface vtable slots across ComImport inheritance, so the
    /// two ISequentialStream methods are declared again here first to keep every later slot at its
    /// native position.
    /// </summary>
    [Guid("0000000C-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IStream : ISequentialStream
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteRead(out byte pv, [In] uint cb, out uint pcbRead);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteWrite([In] ref byte pv, [In] uint cb, out uint pcbWritten);

        /// <summary>
        /// dwOrigin uses the standard STREAM_SEEK values: 0 from the start, 1 from the current
        /// position and 2 from the end. The resulting absolute position comes back in
        /// plibNewPosition.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteSeek([In] _LARGE_INTEGER dlibMove, [In] uint dwOrigin, out _ULARGE_INTEGER plibNewPosition);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSize([In] _ULARGE_INTEGER libNewSize);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteCopyTo([In][MarshalAs(UnmanagedType.Interface)] IStream pstm, [In] _ULARGE_INTEGER cb, out _ULARGE_INTEGER pcbRead, out _ULARGE_INTEGER pcbWritten);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Commit([In] uint grfCommitFlags);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Revert();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void LockRegion([In] _ULARGE_INTEGER libOffset, [In] _ULARGE_INTEGER cb, [In] uint dwLockType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnlockRegion([In] _ULARGE_INTEGER libOffset, [In] _ULARGE_INTEGER cb, [In] uint dwLockType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Stat(out tagSTATSTG pstatstg, [In] uint grfStatFlag);

        /// <summary>
        /// Returns a second stream over the same data with its own seek pointer, which starts at
        /// this stream's current position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IStream ppstm);
    }
}
