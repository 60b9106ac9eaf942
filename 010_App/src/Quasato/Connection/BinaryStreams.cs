using System.IO;

namespace Quasato.Connection
{
    /// <summary>
    /// Reads the little-endian values of a settings backup file.
    /// </summary>
    public class CeBinaryReader : BinaryReader
    {
        public CeBinaryReader(Stream input)
            : base(input)
        {
        }
    }

    /// <summary>
    /// Writes the little-endian values of a settings backup file.
    /// </summary>
    public class BinaryStreamWriter : BinaryWriter
    {
        public BinaryStreamWriter(Stream output)
            : base(output)
        {
        }
    }
}
