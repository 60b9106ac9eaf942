namespace j
{
    using System;
    using System.IO;

    /// <summary>
    /// Reads what i.BinaryCallWriter wrote.
    /// </summary>
    public class BinaryCallReader : BinaryReader
    {
        public BinaryCallReader(Stream iStream)
            : base(iStream)
        {
        }

        /// <summary>
        /// Reads a byte array written by BinaryCallWriter.WriteByteArray; null when -1 was written.
        /// </summary>
        public byte[] ReadByteArray()
        {
            int n = ReadInt32();
            if (n < 0)
            {
                return null;
            }
            byte[] r = ReadBytes(n);
            if (r.Length != n)
            {
                throw new EndOfStreamException();
            }
            return r;
        }

        /// <summary>
        /// Reads a date written by BinaryCallWriter.WriteDate.
        /// </summary>
        public DateTime ReadDate()
        {
            return DateTime.FromBinary(ReadInt64());
        }
    }
}
