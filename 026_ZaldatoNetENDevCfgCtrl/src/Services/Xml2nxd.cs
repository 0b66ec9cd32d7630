using System.Runtime.InteropServices;
using System;
using System.Threading;

namespace Zaldato.Net.ENDevCfgCtrl.Services
{
    /// <summary>
    /// Converts a binary or coded XML.
    /// </summary>
    public class Xml2nxd
    {
        /// <summary>
        /// Convert binary or coded XML to a NXD binary array.
        /// </summary>
        [DllImport("XML2NXD.dll", EntryPoint = "XML2NXDBateArray", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XML2NXDBateArray(int lcid, [MarshalAs(UnmanagedType.BStr)] string configXml, out IntPtr nxdByteArrayPtr, out int len);

        /// <summary>
        /// Convert binary or coded XML to a NXD binary array.
        /// </summary>
        public static Byte[] XML2NXDBateArray(string configXml)
        {
            // The UI culture LCID is passed so the converter can localise its messages.
            int lcid = Thread.CurrentThread.CurrentUICulture.LCID;
            int length = 0;
            IntPtr ptr = IntPtr.Zero;

            int res = XML2NXDBateArray(lcid, configXml, out ptr, out length);
            // A nonzero return is taken as an HRESULT and thrown; on success ptr and length
            // describe the buffer.
            if (res != 0)
            {
                //raising an exception in case of an error return value
                Marshal.ThrowExceptionForHR(res);
            }

            byte[] result = new byte[length];
            // The bytes are copied into managed memory; ptr itself is not freed here.
            Marshal.Copy(ptr, result, 0, length);

            return result;
        }
    }
}
