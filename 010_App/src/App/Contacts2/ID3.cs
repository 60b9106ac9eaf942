namespace App.Contacts2
{
    /// <summary>
    /// Bit helpers for the flag bytes of ID3 tags.
    /// </summary>
    public static class ID3
    {
        /// <summary>
        /// The bits of a flag byte, most significant first: index 0 is bit 7, as the ID3
        /// specifications number their flags (%abc00000).
        /// </summary>
        public static bool[] ReadBits(byte iValue)
        {
            return ReadBits(new byte[] { iValue });
        }

        /// <summary>
        /// The bits of several flag bytes in their order, each byte most significant bit first.
        /// </summary>
        public static bool[] ReadBits(byte[] iValues)
        {
            bool[] bits = new bool[iValues.Length * 8];
            for (int i = 0; i < bits.Length; i++)
            {
                bits[i] = (iValues[i / 8] & (0x80 >> (i % 8))) != 0;
            }
            return bits;
        }
    }
}
