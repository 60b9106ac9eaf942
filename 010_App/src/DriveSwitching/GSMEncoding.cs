using System;
using System.Text;

namespace DriveSwitching
{
    /// <summary>
    /// GSM 03.38 default alphabet, one septet value per byte (not packed). Characters of the
    /// extension table take two bytes, the escape 0x1B then their code. A character that the
    /// alphabet cannot hold becomes '?', so GetString(GetBytes(text)) differs from such a text.
    /// </summary>
    public class GSMEncoding : EncodingBase
    {
        protected const byte Escape = 0x1B;

        protected const byte Unknown = 0x3F;

        /// <summary>
        /// Unicode characters of the default alphabet, indexed by their GSM code.
        /// </summary>
        protected static readonly string DefaultAlphabet =
            "@\u00A3$\u00A5\u00E8\u00E9\u00F9\u00EC\u00F2\u00C7\n\u00D8\u00F8\r\u00C5\u00E5" +
            "\u0394_\u03A6\u0393\u039B\u03A9\u03A0\u03A8\u03A3\u0398\u039E\u001B\u00C6\u00E6\u00DF\u00C9" +
            " !\"#\u00A4%&'()*+,-./0123456789:;<=>?" +
            "\u00A1ABCDEFGHIJKLMNOPQRSTUVWXYZ\u00C4\u00D6\u00D1\u00DC\u00A7" +
            "\u00BFabcdefghijklmnopqrstuvwxyz\u00E4\u00F6\u00F1\u00FC\u00E0";

        /// <summary>
        /// Extension table: the characters and, at the same index, their code after the escape.
        /// </summary>
        protected static readonly string ExtensionChars = "\f^{}\\[~]|\u20AC";

        protected static readonly byte[] ExtensionCodes = { 0x0A, 0x14, 0x28, 0x29, 0x2F, 0x3C, 0x3D, 0x3E, 0x40, 0x65 };

        public override string BodyName
        {
            get { return "GSM"; }
        }

        public override int GetByteCount(char[] iChars, int iIndex, int iCount)
        {
            int count = 0;
            for (int i = iIndex; i < iIndex + iCount; i++)
            {
                count += (DefaultAlphabet.IndexOf(iChars[i]) < 0 && ExtensionChars.IndexOf(iChars[i]) >= 0) ? 2 : 1;
            }
            return count;
        }

        public override int GetBytes(char[] iChars, int iCharIndex, int iCount, byte[] oBytes, int iByteIndex)
        {
            int byteIndex = iByteIndex;
            for (int i = iCharIndex; i < iCharIndex + iCount; i++)
            {
                char ch = iChars[i];
                int code = (ch == '\u001B') ? -1 : DefaultAlphabet.IndexOf(ch);
                if (code >= 0)
                {
                    oBytes[byteIndex++] = (byte)code;
                    continue;
                }
                int ext = ExtensionChars.IndexOf(ch);
                if (ext >= 0)
                {
                    oBytes[byteIndex++] = Escape;
                    oBytes[byteIndex++] = ExtensionCodes[ext];
                }
                else
                {
                    oBytes[byteIndex++] = Unknown;
                }
            }
            return byteIndex - iByteIndex;
        }

        public override int GetCharCount(byte[] iBytes, int iIndex, int iCount)
        {
            int count = 0;
            for (int i = iIndex; i < iIndex + iCount; i++)
            {
                // An escape followed by a code gives one character.
                if (iBytes[i] == Escape && i + 1 < iIndex + iCount)
                {
                    i++;
                }
                count++;
            }
            return count;
        }

        public override int GetChars(byte[] iBytes, int iByteIndex, int iCount, char[] oChars, int iCharIndex)
        {
            int charIndex = iCharIndex;
            for (int i = iByteIndex; i < iByteIndex + iCount; i++)
            {
                int code = iBytes[i] & 0x7F;
                if (code == Escape && i + 1 < iByteIndex + iCount)
                {
                    int next = iBytes[++i] & 0x7F;
                    int ext = Array.IndexOf(ExtensionCodes, (byte)next);
                    // An unknown escape shows the default alphabet's character.
                    oChars[charIndex++] = (ext >= 0) ? ExtensionChars[ext] : DefaultAlphabet[next];
                }
                else
                {
                    oChars[charIndex++] = (code == Escape) ? ' ' : DefaultAlphabet[code];
                }
            }
            return charIndex - iCharIndex;
        }

        public override int GetMaxByteCount(int iCharCount)
        {
            return iCharCount * 2;
        }

        public override int GetMaxCharCount(int iByteCount)
        {
            return iByteCount;
        }
    }
}
