using System;
using System.Text;

namespace DriveSwitching
{
    /// <summary>
    /// Quoted-printable text of raw bytes (RFC 2045): GetBytes decodes "=XX" escapes (soft line
    /// breaks are joined by the caller), GetString writes '=', control and 8-bit bytes as "=XX"
    /// and all other bytes as their character, with no line folding.
    /// </summary>
    public class QuotedPrintableEncoding : EncodingBase
    {
        protected const string HexDigits = "0123456789ABCDEF";

        public override string BodyName
        {
            get { return "QUOTED-PRINTABLE"; }
        }

        public override int GetByteCount(char[] iChars, int iIndex, int iCount)
        {
            return Decode(iChars, iIndex, iCount, null, 0);
        }

        public override int GetBytes(char[] iChars, int iCharIndex, int iCount, byte[] oBytes, int iByteIndex)
        {
            return Decode(iChars, iCharIndex, iCount, oBytes, iByteIndex);
        }

        /// <summary>
        /// Decodes into oBytes, or only counts when oBytes is null. An '=' not followed by two
        /// hexadecimal digits is kept as it is.
        /// </summary>
        protected static int Decode(char[] iChars, int iIndex, int iCount, byte[] oBytes, int iByteIndex)
        {
            int byteIndex = iByteIndex;
            int end = iIndex + iCount;
            for (int i = iIndex; i < end; i++)
            {
                byte value = (byte)iChars[i];
                if (iChars[i] == '=' && i + 2 < end && IsHex(iChars[i + 1]) && IsHex(iChars[i + 2]))
                {
                    value = (byte)((HexValue(iChars[i + 1]) << 4) | HexValue(iChars[i + 2]));
                    i += 2;
                }
                if (oBytes != null)
                {
                    oBytes[byteIndex] = value;
                }
                byteIndex++;
            }
            return byteIndex - iByteIndex;
        }

        public override int GetCharCount(byte[] iBytes, int iIndex, int iCount)
        {
            int count = 0;
            for (int i = iIndex; i < iIndex + iCount; i++)
            {
                count += NeedsEscape(iBytes[i]) ? 3 : 1;
            }
            return count;
        }

        public override int GetChars(byte[] iBytes, int iByteIndex, int iCount, char[] oChars, int iCharIndex)
        {
            int charIndex = iCharIndex;
            for (int i = iByteIndex; i < iByteIndex + iCount; i++)
            {
                byte b = iBytes[i];
                if (NeedsEscape(b))
                {
                    oChars[charIndex++] = '=';
                    oChars[charIndex++] = HexDigits[b >> 4];
                    oChars[charIndex++] = HexDigits[b & 0xF];
                }
                else
                {
                    oChars[charIndex++] = (char)b;
                }
            }
            return charIndex - iCharIndex;
        }

        protected static bool NeedsEscape(byte iByte)
        {
            return iByte == '=' || iByte < 0x20 || iByte > 0x7E;
        }

        protected static bool IsHex(char iDigit)
        {
            return HexDigits.IndexOf(char.ToUpperInvariant(iDigit)) >= 0;
        }

        protected static int HexValue(char iDigit)
        {
            return HexDigits.IndexOf(char.ToUpperInvariant(iDigit));
        }

        public override int GetMaxByteCount(int iCharCount)
        {
            return iCharCount;
        }

        public override int GetMaxCharCount(int iByteCount)
        {
            return iByteCount * 3;
        }
    }
}
