/*
 * Confirmation packet layout: a header followed by one directory entry with a fixed 16-character
 * name, a file size, a type byte and reserved fields, all packed byte to byte with no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaldato.CAL.TargetDevice.Utils
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)] 
    public struct RCX_DIR_LIST_CNF_DATA
    { 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public char[] szName;       //[16]; 
        public uint ulFileSize; 
        public byte bFileType; 
        public byte bReserved; 
        public UInt16 bReserved2; 
    } 

    [StructLayout(LayoutKind.Sequential, Pack = 1)] 
    public struct RCX_DIR_LIST_CNF
    { 
        public TLR_PACKET_HEADER tHeader; 
        public RCX_DIR_LIST_CNF_DATA tData;
    }
}
