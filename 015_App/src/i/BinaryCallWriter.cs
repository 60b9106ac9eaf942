namespace i
{
    using System;
    using System.IO;

    /// <summary>
    /// Binary writer of the engine's cache files (call logs, contacts). Strings may be null and are
    /// written as empty; dates and byte arrays have their own helpers read back by
    /// j.BinaryCallReader.
    /// </summary>
    public class BinaryCallWriter : BinaryWriter
    {
        public BinaryCallWriter(Stream iStream)
            : base(iStream)
        {
        }

        public override void Write(string value)
        {
            base.Write(value ?? String.Empty);
        }

        /// <summary>
        /// Writes a date as its binary long.
        /// </summary>
        public void WriteDate(DateTime iDate)
        {
            Write(iDate.ToBinary());
        }

        /// <summary>
        /// Writes a byte array preceded by its length, -1 for null.
        /// </summary>
        public void WriteByteArray(byte[] iData)
        {
            if (iData == null)
            {
                Write(-1);
                return;
            }
            Write(iData.Length);
            Write(iData);
        }
    }
}
