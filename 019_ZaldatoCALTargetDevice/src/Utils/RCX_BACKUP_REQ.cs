/*
 * Request packet: a packet header followed inline by a fixed 15-element character array, packed
 * without padding.
 */
using System.Runtime.InteropServices;

namespace Zaldato.CAL.TargetDevice.Utils
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RCX_BACKUP_REQ
    {
        public TLR_PACKET_HEADER tHeader;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public char[] abBackupPoint;
    };
}
