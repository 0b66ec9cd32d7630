/*
 * Request packet layout: a header followed by a channel number and a directory name length.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaldato.CAL.TargetDevice.Utils
{
    /// <summary>
    /// Pack = 1 makes this part 6 bytes (4 + 2) instead of a padded 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)] 
    public struct RCX_DIR_LIST_REQ_DATA
    { 
        public uint ulChannelNo; 
        public UInt16 usDirNameLength; 
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] 
    public struct RCX_DIR_LIST_REQ
    { 
        public TLR_PACKET_HEADER tHeader;
        public RCX_DIR_LIST_REQ_DATA tData;
    }
}
