using System;
using System.Text;

namespace DriveSwitching
{
    /// <summary>
    /// UCS2 as an AT channel writes it (AT+CSCS="UCS2"): each UTF-16 code unit is four
    /// hexadecimal digits, big-endian. GetBytes("A") gives the ASCII bytes of "0041", and
    /// GetString of those bytes gives "A" back.
    /// </summary>
    public class UCS2Encoding : EncodingBase
    {
        protected const string HexDigits = "0123456789ABCDEF";

        public override string BodyName
        {
            get { return "UCS2"; }
        }

        public override int GetByteCount(char[] iChars, int iIndex, int iCount)
        {
            return iCount * 4;
        }

        public override int GetBytes(char[] iChars, int iCharIndex, int iCount, byte[] oBytes, int iByteIndex)
        {
            int byteIndex = iByteIndex;
            for (int i = iCharIndex; i < iCharIndex + iCount; i++)
            {
                int ch = iChars[i];
                for (int shift = 12; shift >= 0; shift -= 4)
                {
                    oBytes[byteIndex++] = (byte)HexDigits[(ch >> shift) & 0xF];
                }
            }
            return byteIndex - iByteIndex;
        }

        /// <summary>
        /// A last group of fewer than four digits is dropped.
        /// </summary>
        public override int GetCharCount(byte[] iBytes, int iIndex, int iCount)
        {
            return iCount / 4;
        }

        public override int GetChars(byte[] iBytes, int iByteIndex, int iCount, char[] oChars, int iCharIndex)
        {
            int charIndex = iCharIndex;
            for (int i = iByteIndex; i + 4 <= iByteIndex + iCount; i += 4)
            {
                int ch = 0;
                for (int j = 0; j < 4; j++)
                {
                    ch = (ch << 4) | HexValue(iBytes[i + j]);
                }
                oChars[charIndex++] = (char)ch;
            }
            return charIndex - iCharIndex;
        }

        /// <summary>
        /// Value of one hexadecimal digit, either case; any other byte counts 0.
        /// </summary>
        protected static int HexValue(byte iDigit)
        {
            if (iDigit >= '0' && iDigit <= '9') return iDigit - '0';
            if (iDigit >= 'A' && iDigit <= 'F') return iDigit - 'A' + 10;
            if (iDigit >= 'a' && iDigit <= 'f') return iDigit - 'a' + 10;
            return 0;
        }

        public override int GetMaxByteCount(int iCharCount)
        {
            return iCharCount * 4;
        }

        public override int GetMaxCharCount(int iByteCount)
        {
            return iByteCount / 4;
        }
    }
}
