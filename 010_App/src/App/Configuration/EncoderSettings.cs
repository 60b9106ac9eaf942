using System.Text;

namespace App.Configuration
{
    /// <summary>
    /// How a vCard is written for one phone: version, charset of the text values, line length
    /// and what the phone takes (8-bit text, long lines).
    /// </summary>
    public class EncoderSettings
    {
        public VCardVersion2 Version = VCardVersion2.vCard21;

        public Encoding FieldsEncoding = Encoding.UTF8;

        public bool EncodingNameIsUpperCase = true;

        public bool SupportLongLines = false;

        public bool Support8Bits = false;

        public int MaxLineLength = 76;

        public EncoderSettings()
        {
        }

        public EncoderSettings(VCardVersion2 iVersion)
        {
            Version = iVersion;
        }
    }
}
