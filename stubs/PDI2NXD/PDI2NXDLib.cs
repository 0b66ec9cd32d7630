// Stands in for the vendor's PDI2NXD COM server and its interop library (PDI2NXDLib), which turns the
// process data (PDI) XML into the item server's NXD configuration file. Only what 022's OPCConfiguration
// calls is here: PDI2NXDImplClass.ConvertFromBstr and the stream type it hands back.
// This is a plain host: it does not convert. It keeps what it is given (the PDI XML and the locale) and
// hands back a stream holding that XML as UTF-8 bytes, so the download code after it runs; it builds no NXD.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace PDI2NXDLib
{
    /// <summary>
    /// The library's stream interface. The caller only casts it to the COM IStream it also is.
    /// </summary>
    public interface IStream
    {
    }

    /// <summary>
    /// The converter coclass.
    /// </summary>
    public class PDI2NXDImplClass
    {
        /// <summary>The PDI XML of the last conversion.</summary>
        public string PdiXml { get; private set; }

        /// <summary>The locale of the last conversion.</summary>
        public int Lcid { get; private set; }

        public void ConvertFromBstr(string bstrPdiXml, int lcid, ref IStream ppStream)
        {
            PdiXml = bstrPdiXml;
            Lcid = lcid;
            ppStream = new MemoryComStream(Encoding.UTF8.GetBytes(bstrPdiXml ?? string.Empty));
        }
    }

    /// <summary>
    /// A COM IStream over a managed byte buffer.
    /// </summary>
    internal class MemoryComStream : IStream, System.Runtime.InteropServices.ComTypes.IStream
    {
        private readonly MemoryStream data;

        public MemoryComStream(byte[] bytes)
        {
            data = new MemoryStream();
            data.Write(bytes, 0, bytes.Length);
            data.Position = 0;
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int read = data.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
                Marshal.WriteInt32(pcbRead, read);
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            data.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
                Marshal.WriteInt32(pcbWritten, cb);
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position = data.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
                Marshal.WriteInt64(plibNewPosition, position);
        }

        public void SetSize(long libNewSize)
        {
            data.SetLength(libNewSize);
        }

        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG { type = 2, cbSize = data.Length };
        }

        public void Commit(int grfCommitFlags)
        {
        }

        public void CopyTo(System.Runtime.InteropServices.ComTypes.IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            throw new NotImplementedException();
        }

        public void Revert()
        {
            throw new NotImplementedException();
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotImplementedException();
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotImplementedException();
        }

        public void Clone(out System.Runtime.InteropServices.ComTypes.IStream ppstm)
        {
            throw new NotImplementedException();
        }
    }
}
