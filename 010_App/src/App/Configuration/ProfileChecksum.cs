using ICSharpCode.SharpZipLib.Checksum;

namespace App.Configuration
{
    /// <summary>
    /// Checksum of a signed profile's text.
    /// </summary>
    public static class ProfileChecksum
    {
        /// <summary>
        /// The CRC-32 of the bytes.
        /// </summary>
        public static uint Compute(byte[] iData)
        {
            Crc32 crc = new Crc32();
            crc.Update(iData);
            return (uint)crc.Value;
        }
    }
}
