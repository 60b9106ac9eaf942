/*
 * Maps characters to single bytes and back. Each character whose code is below 0x100 becomes one
 * byte of the same value, and any character at or above 0x100 is dropped with no replacement.
 * Every byte decodes to the character with the same code.
 */
namespace App.Contacts2
{
    using System;

    using DriveSwitching;
    
    /// <summary>
    /// Byte-wise encoding. 
    /// </summary>
    public class Latin1Encoding : EncodingBase
    {
        public override Int32 GetByteCount(Char[] iChars, Int32 iIndex, Int32 iCount)
        {
            int charCount = 0;

            for (int charIndex = iIndex; charIndex < iIndex + iCount; charIndex++)
            {
                // Example: for "aé€" the count is 2, because U+20AC is skipped. GetBytes skips the
                // same characters, so the two methods agree.
                if (iChars[charIndex] < 0x100)
                    charCount++;
            }

            return charCount;
        }

        public override Int32 GetBytes(Char[] iChars, Int32 iCharIndex, Int32 iCount, Byte[] oBytes, Int32 iByteIndex)
        {
            int byteCount = iByteIndex;

            for (int charIndex = iCharIndex; charIndex < iCharIndex + iCount; charIndex++)
            {
                if (iChars[charIndex] < 0x100)
                    oBytes[byteCount++] = (byte)iChars[charIndex];
            }

            // Returns the number of bytes written, which is fewer than iCount when characters were
            // dropped.
            return byteCount - iByteIndex;
        }

        public override Int32 GetCharCount(Byte[] iBytes, Int32 iIndex, Int32 iCount)
        {
            // Each byte yields exactly one character, so the count equals the byte count.
            return iCount;
        }

        public override Int32 GetChars(Byte[] iBytes, Int32 iByteIndex, Int32 iCount, Char[] oChars, Int32 iCharIndex)
        {
            int charCount = iCharIndex;
            
            for (int byteIndex = iByteIndex; byteIndex < iByteIndex + iCount; byteIndex++)
                 oChars[charCount++] = (char)iBytes[byteIndex];

            return charCount - iCharIndex;
        }

        public override Int32 GetMaxByteCount(Int32 iCharCount)
        {
            return iCharCount;
        }

        public override Int32 GetMaxCharCount(Int32 iByteCount)
        {
            return iByteCount;
        }
    }
}
