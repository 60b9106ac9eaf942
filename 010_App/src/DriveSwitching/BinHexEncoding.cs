using System;
using System.Text;

namespace DriveSwitching
{
    /// <summary>
    /// Hexadecimal text of raw bytes: GetString gives two upper-case digits a byte ("0A1B"),
    /// GetBytes reads pairs of digits of either case back; an unpaired last digit is ignored.
    /// </summary>
    public class BinHexEncoding : EncodingBase
    {
        protected const string HexDigits = "0123456789ABCDEF";

        public override string BodyName
        {
            get { return "BINHEX"; }
        }

        public override int GetByteCount(char[] iChars, int iIndex, int iCount)
        {
            return iCount / 2;
        }

        public override int GetBytes(char[] iChars, int iCharIndex, int iCount, byte[] oBytes, int iByteIndex)
        {
            int byteIndex = iByteIndex;
            int end = iCharIndex + (iCount / 2) * 2;
            for (int i = iCharIndex; i < end; i += 2)
            {
                oBytes[byteIndex++] = (byte)((HexValue(iChars[i]) << 4) | HexValue(iChars[i + 1]));
            }
            return byteIndex - iByteIndex;
        }

        public override int GetCharCount(byte[] iBytes, int iIndex, int iCount)
        {
            return iCount > 0 ? iCount * 2 : 0;
        }

        public override int GetChars(byte[] iBytes, int iByteIndex, int iCount, char[] oChars, int iCharIndex)
        {
            int charIndex = iCharIndex;
            for (int i = iByteIndex; i < iByteIndex + iCount; i++)
            {
                oChars[charIndex++] = HexDigits[iBytes[i] >> 4];
                oChars[charIndex++] = HexDigits[iBytes[i] & 0xF];
            }
            return charIndex - iCharIndex;
        }

        /// <summary>
        /// Value of one hexadecimal digit, either case; any other character counts 0.
        /// </summary>
        protected static int HexValue(char iDigit)
        {
            if (iDigit >= '0' && iDigit <= '9') return iDigit - '0';
            if (iDigit >= 'A' && iDigit <= 'F') return iDigit - 'A' + 10;
            if (iDigit >= 'a' && iDigit <= 'f') return iDigit - 'a' + 10;
            return 0;
        }

        public override int GetMaxByteCount(int iCharCount)
        {
            return iCharCount / 2;
        }

        public override int GetMaxCharCount(int iByteCount)
        {
            return iByteCount > 0 ? iByteCount * 2 : 0;
        }
    }
}
