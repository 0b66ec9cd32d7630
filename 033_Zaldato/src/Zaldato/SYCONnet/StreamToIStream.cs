/*
 * Adapts a .NET Stream to the COM IStream interface so that COM objects can save into or load from
 * managed memory. Read, Write, Seek, SetSize, Stat and Commit forward to the wrapped stream.
 * Clone, CopyTo, Revert and the region locks raise the exception that Marshal maps E_NOTIMPL to.
 */
namespace Zaldato.SYCONnet
{
    internal class StreamToIStream : Microsoft.VisualStudio.OLE.Interop.IStream
    {
        public StreamToIStream(System.IO.Stream dataStream)
        {
            _dataStream = dataStream;
        }

        #region IStream Members

        public void Clone(out Microsoft.VisualStudio.OLE.Interop.IStream ppstm)
        {
            // The out parameter must be assigned, because the compiler does not know that the next
            // call always throws.
            ppstm = null;
            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(E_NOTIMPL);
        }

        public void Commit(uint grfCommitFlags)
        {
            _dataStream.Flush();
        }

        public void CopyTo(Microsoft.VisualStudio.OLE.Interop.IStream pstm, Microsoft.VisualStudio.OLE.Interop.ULARGE_INTEGER cb, Microsoft.VisualStudio.OLE.Interop.ULARGE_INTEGER[] pcbRead, Microsoft.VisualStudio.OLE.Interop.ULARGE_INTEGER[] pcbWritten)
        {
            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(E_NOTIMPL);
        }

        public void LockRegion(Microsoft.VisualStudio.OLE.Interop.ULARGE_INTEGER libOffset, Microsoft.VisualStudio.OLE.Interop.ULARGE_INTEGER cb, uint dwLockType)
        {
            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(E_NOTIMPL);
        }

        public void Read(byte[] pv, uint cb, out uint pcbRead)
        {
            // Stream.Read may return fewer bytes than requested, and 0 at the end, so pcbRead
            // reports the real count rather than cb.
            pcbRead = (uint)_dataStream.Read(pv, 0, (int)cb);
        }

        public void Revert()
        {
            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(E_NOTIMPL);
        }

        public void Seek(Microsoft.VisualStudio.OLE.Interop.LARGE_INTEGER dlibMove, uint dwOrigin, Microsoft.VisualStudio.OLE.Interop.ULARGE_INTEGER[] plibNewPosition)
        {
            System.IO.SeekOrigin seekOrigin;
            // The COM origins 0, 1 and 2 map to Begin, Current and End. Any other value falls back
            // to Begin.
            switch (dwOrigin)
            {
                case STREAM_SEEK_SET:
                    seekOrigin = System.IO.SeekOrigin.Begin;
                    break;
                case STREAM_SEEK_CUR:
                    seekOrigin = System.IO.SeekOrigin.Current;
                    break;
                case STREAM_SEEK_END:
                    seekOrigin = System.IO.SeekOrigin.End;
                    break;
                default:
                    seekOrigin = System.IO.SeekOrigin.Begin;
                    break;
            }
            // QuadPart is a signed offset. For example, -4 with STREAM_SEEK_END moves to four
            // bytes before the end.
            _dataStream.Seek(dlibMove.QuadPart, seekOrigin);
            if (plibNewPosition != null)
            {
                // The new position is reported only when the caller supplies an array; COM callers
                // may pass none.
                plibNewPosition[0].QuadPart = (ulong)_dataStream.Position;
            }
        }

        public void SetSize(Microsoft.VisualStudio.OLE.Interop.ULARGE_INTEGER libNewSize)
        {
            _dataStream.SetLength((long)libNewSize.QuadPart);
        }

        public void Stat(Microsoft.VisualStudio.OLE.Interop.STATSTG[] pstatstg, uint grfStatFlag)
        {
            // Only size, name and type are filled in; the other STATSTG fields keep whatever the
            // caller passed.
            pstatstg[0].cbSize.QuadPart = (ulong)_dataStream.Length;
            pstatstg[0].pwcsName = "";
            pstatstg[0].type = STGTY_STREAM;
        }

        public void UnlockRegion(Microsoft.VisualStudio.OLE.Interop.ULARGE_INTEGER libOffset, Microsoft.VisualStudio.OLE.Interop.ULARGE_INTEGER cb, uint dwLockType)
        {
            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(E_NOTIMPL);
        }

        public void Write(byte[] pv, uint cb, out uint pcbWritten)
        {
            _dataStream.Write(pv, 0, (int)cb);
            // Stream.Write either writes all bytes or throws, so the full count is reported.
            pcbWritten = cb;
        }

        #endregion 

        /// <summary>
        /// unchecked is required because the literal exceeds int.MaxValue.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// These match the COM STREAM_SEEK origin values.
        /// </summary>
        private const uint STREAM_SEEK_SET = 0;
        private const uint STREAM_SEEK_CUR = 1;
        private const uint STREAM_SEEK_END = 2;

        /// <summary>
        /// This matches the COM STGTY value for a stream.
        /// </summary>
        private const uint STGTY_STREAM = 2;

        /// <summary>
        /// The wrapper never closes or disposes this stream; the code that created it closes it.
        /// </summary>
        System.IO.Stream _dataStream;
    }
}
