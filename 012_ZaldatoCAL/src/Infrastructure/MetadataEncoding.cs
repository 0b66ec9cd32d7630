using System;
using System.Text;

namespace Zaldato.CAL.Infrastructure
{
    /// <summary>
    /// Code page 437 maps every byte to one character, so a string built from bytes converts back
    /// to the same bytes; characters outside the page do not round-trip.
    /// </summary>
    public static class MetadataEncoding
    {

        /// <summary>
        /// Converts a string into a byte-array.
        /// </summary>
        /// <param name="strData">String: data for conversion</param>
        /// <returns>byte-array</returns>
        public static Byte[] StringToBytes(String strData)
        {
            return Encoding.GetEncoding(437).GetBytes(strData);
        }

        /// <summary>
        /// Converts a byte-array into a string.
        /// </summary>
        /// <param name="byteData">Byte-array: data for conversion</param>
        /// <returns>string</returns>
        public static String BytesToString(Byte[] byteData)
        {
            return Encoding.GetEncoding(437).GetString(byteData);
        }
    }
}
