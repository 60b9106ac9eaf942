/*
 * Holds a byte array, given directly or built from a string in UTF-16 little-endian form, and
 * renders it as space-separated hex pairs.
 */
namespace App.Configuration
{
    internal class HexBuffer
    {
        private byte[] bytes;

        public HexBuffer(byte[] ba)
        {
            // Keeps the given array itself, so later changes by the caller show through, and
            // ToByteArray hands the same array back.
            bytes = ba;
        }

        public HexBuffer(string str)
        {
            bytes = EncodeString(str, new System.Text.UnicodeEncoding());
        }

        /// <summary>
        /// Converts a string in an encoding's string, then in a byte array
        /// System.Text.ASCIIEncoding, System.Text.UTF7Encoding, System.Text.UTF8Encoding, System.Text.UnicodeEncoding
        /// </summary>
        public static byte[] EncodeString(string str, System.Text.Encoding enc)
        {
            return enc.GetBytes(str.ToCharArray());
        }

        public static byte[] ToByteArray(HexBuffer ba)
        {
            return ba.bytes;
        }

        public static HexBuffer FromString(string str)
        {
            return new HexBuffer(EncodeString(str, new System.Text.UnicodeEncoding()));
        }

        public override string ToString()
        {
            string str = "";
            if (bytes != null)
            {
                foreach (byte bb in bytes)
                {
                    // Each byte becomes two uppercase hex digits plus a space. For example, "A" in
                    // UTF-16 gives "41 00 " with a trailing space. A null array gives an empty
                    // string.
                    str += string.Format("{0:X2} ", bb);
                }
            }
            return str;
        }
    }
}
