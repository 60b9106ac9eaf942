using System.IO;
using App.SyncAt;

namespace App.Phonebook
{
    /// <summary>
    /// XOR stream that encodes the data written to it.
    /// </summary>
    public class EncodedWriteStream : EncodedStream
    {
        /// <summary>
        /// Write mode, so the six-byte header goes to iSource during construction.
        /// </summary>
        public EncodedWriteStream(Stream iSource, ushort iEncodingKey) : base(iSource, EncodedStream.StreamMode.Write, iEncodingKey)
        {
        }
    }
}
