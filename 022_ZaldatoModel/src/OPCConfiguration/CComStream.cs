using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Linq;

namespace Zaldato.Model.OPCConfiguration
{
    /// <summary>
    /// Wraps a COM IStream as a .NET Stream, owning the COM reference and releasing it on Close.
    /// </summary>
    internal class CComStream : System.IO.Stream
    {
        public CComStream(System.Runtime.InteropServices.ComTypes.IStream theOrigStream)
        {
            // The wrapper is never built without a stream, so a null pointer later always means
            // closed.
            if (theOrigStream == null)
                throw new ArgumentNullException("theOrigStream");
            m_pOrigStream = theOrigStream;
        }

        /** -------------------------------------------------- **/
        /**               Overrides of Stream                  **/
        /** -------------------------------------------------- **/
        public override void Close()
        {
            // After the first Close the pointer is null, so a repeated Close does nothing and the
            // other members throw ObjectDisposedException.
            if (m_pOrigStream != null)
            {
                /** flush the stream **/
                m_pOrigStream.Commit(0);
                /** Release stream **/
                Marshal.ReleaseComObject(m_pOrigStream);
                /** Clear pointer **/
                m_pOrigStream = null;
                /** signal 'GC Collector, I don't need to be finalized' **/
                System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// This hides rather than overrides Dispose, so it runs only through a CComStream
        /// reference; base.Dispose calls Close again, which is then a no-op.
        /// </summary>
        public new void Dispose()
        {
            Close();
            base.Dispose();
        }


        public override void Flush()
        {
            if (m_pOrigStream == null)
                throw new ObjectDisposedException("m_pOrigStream");
            /** Flushing the stream **/
            m_pOrigStream.Commit(0);
        }


        //<summary>
        // Function verifies the result
        // of the read operation and convert
        // the output in bytes.
        //</summary>
        public override unsafe int Read(byte[] buffer, int offset, int count)
        {
            byte[] aReadBuffer = null;
            if (m_pOrigStream == null) throw new ObjectDisposedException("m_pOrigStream");
            /** number of bytes read is returned in this **/
            Int32 numRead;
            numRead = IntPtr.Zero.ToInt32();

            // COM IStream.Read has no offset parameter, so a nonzero offset goes through a temp
            // buffer of count bytes and only the numRead bytes actually read are copied to buffer
            // at offset.
            if (offset != 0)
            {
                /** Read into a temp buffer **/
                aReadBuffer = new byte[count];

                /** numRead should be always less than count  since the max capacity of buffer is count **/
                IntPtr pIntNumread = new IntPtr(&numRead);
                m_pOrigStream.Read(aReadBuffer, count, pIntNumread);
                /** Now copy the temp buffer into the original requested buffer, at the offset specified **/
                Array.Copy(aReadBuffer, 0, buffer, offset, numRead);
            }

            /** no offset, simple, read directly into the base-containing buffer **/
            else
            {
                /** numRead should be always less than count  since the max capacity of buffer is count **/
                IntPtr pIntNumread = new IntPtr(&numRead);
                // With offset zero the caller's buffer is filled from index 0 directly, avoiding
                // the extra copy.
                m_pOrigStream.Read(buffer, count, pIntNumread);
            }

            /** Notice: a final result of zero from m_pOrigStream.Read signals end of stream **/
            return numRead;
        }

        //<summary>
        // Function verifies the result
        // of the seek operation and convert
        // the output in bytes.
        //</summary>
        public override unsafe long Seek(long offset, System.IO.SeekOrigin origin)
        {
            Int64 aResult;
            aResult = IntPtr.Zero.ToInt64();
            
            if (m_pOrigStream == null) throw new ObjectDisposedException("m_pOrigStream");

            // aResult is a stack local, so its address needs no pinning; COM writes the new
            // absolute position into it.
            IntPtr pInt64Result = new IntPtr(&aResult);
            // SeekOrigin values Begin, Current and End are 0, 1 and 2, the same numbering as the
            // COM seek origins, so the cast passes them through unchanged.
            m_pOrigStream.Seek(offset, (int)origin, pInt64Result);

            return aResult;
        }

        //<summary>
        // Function sets the size of the 
        // strem object.
        //</summary>
        public override void SetLength(long value)
        {
            if (m_pOrigStream == null) throw new ObjectDisposedException("m_pOrigStream");
            m_pOrigStream.SetSize(value);
        }


        //<summary>
        // Function writes the entire byte
        // array into the strea1m.
        //</summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] aWriteBuffer = null;
            if (m_pOrigStream == null) throw new ObjectDisposedException("m_pOrigStream");
            // As in Read, a nonzero offset is handled by copying count bytes starting at offset
            // into a zero-based temp buffer, e.g. offset 4 and count 10 copies buffer[4..13] to
            // aWriteBuffer[0..9].
            if (offset != 0)
            {
                /** Write from a temp buffer **/
                Int32 aRealCount = count;
                aWriteBuffer = new byte[aRealCount];

                /** Now copy the original requested buffer into a temp buffer, at the offset specified **/
                Array.Copy(buffer, offset, aWriteBuffer, 0, aRealCount);

                // A null pointer tells COM not to report the number of bytes written.
                IntPtr pIntNumWritten=new IntPtr(0);
                m_pOrigStream.Write(aWriteBuffer, aRealCount, pIntNumWritten);
            }
            else
            {
                IntPtr pIntNumWritten = new IntPtr(0);
                m_pOrigStream.Write(buffer, count, pIntNumWritten);
            }
        }


        /**  -------------------------------------------------- **/
        /**               Overrides of Stream                    **/
        /** -------------------------------------------------- **/

        public override bool CanRead
        {
					[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return true; }
        }

        public override bool CanSeek
        {
					[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return true; }
        }

        public override bool CanWrite
        {
					[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return true; }
        }

        public override long Length
        {
            get
            {
                if (m_pOrigStream == null) throw new ObjectDisposedException("m_pOrigStream");
                System.Runtime.InteropServices.ComTypes.STATSTG aStatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
                // Flag 1 asks Stat to omit the element name; only cbSize is used.
                m_pOrigStream.Stat(out aStatstg, 1);
                return aStatstg.cbSize;
            }
        }

        public override long Position
        {
            // A zero seek from the current position changes nothing and returns the current
            // position.
            get { return Seek(0, System.IO.SeekOrigin.Current); }
            set { Seek(value, System.IO.SeekOrigin.Begin); }
        }


        /** ------------------------------------------------------------------ **/
        /**                     Member Data                                    **/
        /** ------------------------------------------------------------------ **/
        private IStream m_pOrigStream = null;
    }
}
