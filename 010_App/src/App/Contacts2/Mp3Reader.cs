using System.IO;
using System.Text;

namespace App.Contacts2
{
    /// <summary>
    /// The tags of an MP3 file: the ID3v2 tag at its start (read by Id3Reader) and the ID3v1 tag
    /// in its last 128 bytes.
    /// </summary>
    public class Mp3Reader
    {
        private const int TagV1Size = 128;

        private Id3Reader headerV2;
        private TagV1 headerV1;

        /// <summary>
        /// Reads both tags; a file that has neither gives HasID3V1 and HasID3V2 false.
        /// </summary>
        public Mp3Reader(string fileName)
        {
            headerV2 = new Id3Reader(fileName);
            headerV2.Read();

            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (stream.Length >= TagV1Size)
                {
                    stream.Seek(-TagV1Size, SeekOrigin.End);
                    byte[] tag = new BinaryReader(stream).ReadBytes(TagV1Size);
                    if (tag[0] == 'T' && tag[1] == 'A' && tag[2] == 'G')
                    {
                        headerV1 = new TagV1(tag);
                    }
                }
            }
        }

        public bool HasID3V1
        {
            get { return headerV1 != null; }
        }

        public bool HasID3V2
        {
            get { return headerV2.HasId3Tag; }
        }

        public TagV1 GetHeaderV1
        {
            get { return headerV1; }
        }

        public Id3Reader GetHeaderV2
        {
            get { return headerV2; }
        }

        /// <summary>
        /// An ID3v1 tag: "TAG", title, artist and album of 30 bytes, year of 4, comment of 30 and
        /// the number of the genre, in Latin-1 padded with zeros or spaces.
        /// </summary>
        public class TagV1
        {
            public string Title;
            public string Artist;
            public string Album;
            public string Year;
            public string Comment;
            public byte Genre;

            public TagV1(byte[] tag)
            {
                Title = Field(tag, 3, 30);
                Artist = Field(tag, 33, 30);
                Album = Field(tag, 63, 30);
                Year = Field(tag, 93, 4);
                Comment = Field(tag, 97, 30);
                Genre = tag[127];
            }

            private static string Field(byte[] tag, int offset, int length)
            {
                return Encoding.GetEncoding("iso-8859-1").GetString(tag, offset, length).TrimEnd('\0', ' ');
            }
        }
    }
}
