namespace App.Configuration
{
    internal class HexBuffer
    {
        private byte[] ba2;

        public HexBuffer(byte[] ba)
        {
            ba2 = ba;
        }

        public HexBuffer(string str)
        {
            ba2 = EncodeString(str, new System.Text.UnicodeEncoding());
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
            return ba.ba2;
        }

        public static HexBuffer FromString(string str)
        {
            return new HexBuffer(EncodeString(str, new System.Text.UnicodeEncoding()));
        }

        public override string ToString()
        {
            string str = "";
            if (ba2 != null)
            {
                foreach (byte bb in ba2)
                {
                    str += string.Format("{0:X2} ", bb);
                }
            }
            return str;
        }
    }
}
