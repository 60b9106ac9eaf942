/*
 * Provides a stream that XORs bytes with a repeating key derived from a 16-bit number, plus
 * helpers that rewrite files in that form and that add or check signature comments on XML text. In
 * write mode the constructor first writes a six-byte header, and every written byte is XORed with
 * the next key byte. In read mode it looks for that header; if found, it rebuilds the same key so
 * reads undo the XOR, and otherwise it rewinds and passes data through unchanged. The key position
 * advances across calls, so data has to be read or written in one ordered pass. Seeking and
 * positions are not supported.
 */
using System.Text.RegularExpressions;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace App.SyncAt
{
    /// <summary>
    /// Base XOR stream to use when encoding and decoding files/strings.
    /// </summary>
    public class EncodedStream : Stream
    {
        private const string XmlHeader = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n";
        /// <summary>
        /// Length of the key table, so the key repeats every 199 bytes.
        /// </summary>
        protected const int KeyLength = 199;

        protected Stream InnerStream;
        protected StreamMode Mode;
        /// <summary>
        /// Index into the key table, advanced once per byte for the stream's lifetime and used
        /// modulo KeyLength.
        /// </summary>
        protected int keyPosition;
        protected byte[] keyBytes;
        protected ushort encodingKey;

        protected static string InsertDashes(string iText)
        {
            // Inserts a dash after every fifth character, working from the end so earlier insert
            // points do not move. A 32-character string becomes groups of 5, 5, 5, 5, 5 and 7.
            for (int n = iText.Length / 5 - 1; n > 0; n--)
                iText = iText.Insert(n * 5, "-");
            return iText;
        }

        /// <summary>
        /// Handles "encoding" of XML text.
        /// </summary>
        public static string AddSignature(string iText)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            // The XML declaration is removed here and put back at the front, so the signed text
            // starts with exactly one declaration followed by the comment lines.
            iText = iText.Replace(XmlHeader, "");

            // The date comment and the tick count make the md5 line differ on every call.
            string txt_mark = "<!-- date " + System.DateTime.Now.ToString("r") + " -->\r\n";

            byte[] a1 = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(txt_mark + System.DateTime.Now.Ticks.ToString()));
            string txt_md5 = XmlHeader + "<!-- md5 " + DriveSwitching.EncodingBase.BinHex.GetString(a1) + " -->\r\n";

            // The id line is the ProfileChecksum of the md5 line, the date line and the text,
            // which is what VerifySignature recomputes after removing the guid and id lines.
            string txt_id = "<!-- id " + App.Configuration.ProfileChecksum.Compute(System.Text.Encoding.UTF8.GetBytes(txt_md5 + txt_mark + iText)) + " -->\r\n";

            // The guid hashes every other part in output order plus a fixed suffix string, so
            // removing the guid line in VerifySignature restores exactly this input.
            byte[] a2 = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(txt_md5 + txt_id + txt_mark + iText + "(c) Quasato " + "2005-2010"));
            string txt_key = "<!-- guid " + InsertDashes(DriveSwitching.EncodingBase.BinHex.GetString(a2)) + " -->\r\n";

            return txt_md5 + txt_id + txt_key + txt_mark + iText;
        }

        /// <summary>
        /// Checks the signature of XML text.
        /// </summary>
        public static bool VerifySignature(string iText)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            // The check runs in reverse order: it strips and verifies the guid line first, then
            // strips and verifies the id line. Any missing line or mismatch returns false.
            Match m = Regex.Match(iText, "\\<!-- guid (?<guid>[^\\s]+) --\\>");
            if (!m.Success)
                return false;

            iText = iText.Replace("<!-- guid " + m.Groups["guid"].Value + " -->\r\n", "");
            // Dashes are removed before converting back to bytes, and both hashes are compared
            // through their BinHex text.
            byte[] ba1 = DriveSwitching.EncodingBase.BinHex.GetBytes(m.Groups["guid"].Value.Replace("-", ""));
            byte[] ba2 = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(iText + "(c) Quasato " + "2005-2010"));

            if (DriveSwitching.EncodingBase.BinHex.GetString(ba1) != DriveSwitching.EncodingBase.BinHex.GetString(ba2))
                return false;

            m = Regex.Match(iText, "<!-- id (?<id>\\d+) -->");
            if (!m.Success)
                return false;

            iText = iText.Replace("<!-- id " + m.Groups["id"].Value + " -->\r\n", "");
            // The regex admits only digits, but a value too large for uint makes Parse throw
            // instead of returning false.
            uint temp = uint.Parse(m.Groups["id"].Value);
            if (temp != App.Configuration.ProfileChecksum.Compute(System.Text.Encoding.UTF8.GetBytes(iText)))
                return false;

            return true;
        }

        /// <summary>
        /// Handles files.
        /// </summary>
        protected static void EncodeFile(string iFile, ushort iEncodingKey)
        {
            System.Console.WriteLine("Encoding " + iFile);
            // Writes the encoded copy to a temporary file, then deletes the original and moves the
            // copy into its place.
            string tempFile = Path.GetTempFileName();
            byte[] buffer = new byte[32768];

            FileStream xmlInputStream = new FileStream(iFile, FileMode.Open, FileAccess.Read, FileShare.None);
            Stream cryptInputStream = new App.Phonebook.EncodedWriteStream(new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.None), iEncodingKey);

            int length = buffer.Length;
            // Reading stops after the first short read, and that last partial or empty chunk is
            // still written.
            while (length == buffer.Length)
            {
                length = xmlInputStream.Read(buffer, 0, buffer.Length);
                cryptInputStream.Write(buffer, 0, length);
            }
            cryptInputStream.Close();
            xmlInputStream.Close();

            File.Delete(iFile);
            File.Move(tempFile, iFile);
        }

        /// <summary>
        /// Handles "encoding" of plain text files.
        /// </summary>
        public static void EncodeFiles(string iFile, ushort iEncodingKey)
        {
            EncodeFilesMatching(iFile, iEncodingKey, false);
        }

        /// <summary>
        /// Handles "encoding" of plain text files.
        /// </summary>
        public static void EncodeFilesMatching(string iFile, ushort iEncodingKey, bool bRecursive)
        {
            // A name without '*' is encoded as a single file. Otherwise the directory part is
            // searched with the file-name part as the pattern, recursively when asked.
            if (iFile.IndexOf('*') == -1)
            {
                EncodeFile(iFile, iEncodingKey);
                return;
            }

            string[] files = Directory.GetFiles(Path.GetDirectoryName(iFile), Path.GetFileName(iFile), bRecursive ? (SearchOption.AllDirectories) : (SearchOption.TopDirectoryOnly));
            foreach (string file in files)
                EncodeFile(file, iEncodingKey);
        }

        public override bool CanRead { get { return Mode == StreamMode.Read; } }

        public override bool CanWrite { get { return Mode == StreamMode.Write; } }

        public override bool CanSeek { get { return false; } }

        /// <summary>
        /// Reports the inner stream's length, which in read mode includes the six header bytes.
        /// </summary>
        public override long Length { get { return InnerStream.Length; } }

        public override long Position { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }

        public override void Flush()
        {
            InnerStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new System.NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Generates the cryptographic key.
        /// </summary>
        protected static byte[] CreateKeyBytes(ushort iKeySource)
        {
            byte[] key = new byte[KeyLength];
            int seed = iKeySource;
            for (int n = 0; n < KeyLength; n++)
            {
                // Each step multiplies and adds in wrapping int arithmetic, shifts right 16 and
                // keeps 16 bits, and the key byte is the low 8 bits. Seed 1 gives 214013 + 2531011
                // = 2745024, which shifts to 41, so the first key byte is 41.
                seed = (seed * 214013 + 2531011) >> 16 & 65535;
                key[n] = (byte)seed;
            }
            return key;
        }

        public EncodedStream(Stream iSource)
        {
            // The public constructor opens for reading only; the key passed is unused in read
            // mode, where the key comes from the header.
            Initialize(iSource, StreamMode.Read, 0);
        }

        protected EncodedStream(Stream iSource, StreamMode iMode, ushort iEncodingKey)
        {
            Initialize(iSource, iMode, iEncodingKey);
        }

        protected void Initialize(Stream iSource, StreamMode iMode, ushort iEncodingKey)
        {
            Mode = iMode;
            InnerStream = iSource;

            if (Mode == StreamMode.Write)
            {
                ushort key = iEncodingKey;
                keyBytes = CreateKeyBytes(key);
                // Header: four fixed marker bytes, then the key's high byte and low byte. The
                // reader checks the markers and rebuilds the key from the last two bytes.
                InnerStream.WriteByte(222);	// Magic stuff
                InnerStream.WriteByte(173);
                InnerStream.WriteByte(190);
                InnerStream.WriteByte(239);
                InnerStream.WriteByte((byte)(key >> 8));
                InnerStream.WriteByte((byte)(key & 255));
            }
            else
            {
                // Without a valid header, keyBytes stays null, the inner stream is rewound to
                // where it was, and Read returns bytes unchanged; the rewind needs a seekable
                // inner stream.
                long position = InnerStream.Position;
                byte[] buffer = new byte[6];
                if (InnerStream.Read(buffer, 0, 6) == 6 && buffer[0] == 222 && buffer[1] == 173 && buffer[2] == 190 && buffer[3] == 239)
                {
                    ushort key = (ushort)((buffer[4] << 8) + buffer[5]);
                    encodingKey = key;
                    keyBytes = CreateKeyBytes(key);
                }
                if (keyBytes == null)
                    InnerStream.Position = position;
            }
        }

        public override void Close()
        {
            InnerStream.Close();
        }

        public override void Write(byte[] iData, int iPosition, int iLen)
        {
            if (!CanWrite)
                throw new System.NotSupportedException();

            byte[] buffer = new byte[iLen];
            // The caller's array is left unchanged because the XOR result goes into a new buffer
            // of iLen bytes.
            for (int n = 0; n < iLen; n++)
                buffer[n] = (byte)(iData[n + iPosition] ^ keyBytes[keyPosition++ % KeyLength]);

            InnerStream.Write(buffer, 0, iLen);
        }

        public override int Read(byte[] oBuffer, int iPosition, int iCount)
        {
            if (!CanRead)
                throw new System.NotSupportedException();

            int length = InnerStream.Read(oBuffer, iPosition, iCount);
            // Only the bytes actually read are XORed, so short reads keep the key position in step
            // with the data.
            if (keyBytes != null)
            {
                for (int n = iPosition; n < iPosition + length; n++)
                    oBuffer[n] = (byte)(oBuffer[n] ^ keyBytes[keyPosition++ % KeyLength]);
            }
            return length;
        }

        /// <summary>
        /// Holds the key found in the header in read mode; it stays 0 in write mode and when no
        /// header was found.
        /// </summary>
        public ushort EncodingKey { get { return encodingKey; } }

        public enum StreamMode
        {
            Read,
            Write
        }
    }
}
