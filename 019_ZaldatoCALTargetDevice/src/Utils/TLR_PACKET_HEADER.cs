/*
 * Header that opens each packet struct here: ten unsigned 32-bit fields in declared order, 4 × 10
 * = 40 bytes, with no padding.
 */
using System.Runtime.InteropServices;

namespace Zaldato.CAL.TargetDevice.Utils
{
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct TLR_PACKET_HEADER
    {
	    public uint			ulDest;
	    public uint			ulSrc;
        public uint         ulDestId;
	    public uint 		ulSrcId;
	    public uint 		ulLen;
	    public uint 		ulId;
	    public uint 		ulSta;
	    public uint 		ulCmd;
	    public uint 		ulExt;
	    public uint 		ulRout;
    }
}
