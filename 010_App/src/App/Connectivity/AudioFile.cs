namespace App.Connectivity
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// A RIFF WAVE file: the format of its "fmt " chunk and the length of its "data" chunk.
    /// </summary>
    public class AudioFile : IDisposable
    {
        private readonly WaveFormat format = new WaveFormat();
        private long dataLength;

        /// <summary>
        /// Reads the chunks of the file; a file that is not RIFF WAVE, or has no format or
        /// data chunk, throws InvalidDataException.
        /// </summary>
        public AudioFile(string iPath)
        {
            using (FileStream stream = new FileStream(iPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Read(stream, iPath);
            }
        }

        private void Read(FileStream stream, string iPath)
        {
            BinaryReader reader = new BinaryReader(stream);
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                throw new InvalidDataException("Not a RIFF file: " + iPath);
            reader.ReadInt32();
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                throw new InvalidDataException("Not a WAVE file: " + iPath);

            bool hasFormat = false;
            bool hasData = false;
            while (stream.Position + 8 <= stream.Length && !(hasFormat && hasData))
            {
                string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
                long size = reader.ReadUInt32();
                long next = stream.Position + size + (size & 1);
                if (chunk == "fmt ")
                {
                    format.FormatTag = reader.ReadInt16();
                    format.Channels = reader.ReadInt16();
                    format.SamplesPerSec = reader.ReadInt32();
                    format.AvgBytesPerSec = reader.ReadInt32();
                    format.BlockAlign = reader.ReadInt16();
                    format.BitsPerSample = reader.ReadInt16();
                    hasFormat = true;
                }
                else if (chunk == "data")
                {
                    dataLength = Math.Min(size, stream.Length - stream.Position);
                    hasData = true;
                }
                stream.Position = Math.Min(next, stream.Length);
            }
            if (!hasFormat || !hasData)
                throw new InvalidDataException("No format or data chunk in " + iPath);
        }

        /// <summary>
        /// The format of the samples.
        /// </summary>
        public WaveFormat Format
        {
            get { return format; }
        }

        /// <summary>
        /// The length of the sound, in seconds.
        /// </summary>
        public double Duration
        {
            get { return format.AvgBytesPerSec == 0 ? 0 : (double)dataLength / format.AvgBytesPerSec; }
        }

        /// <summary>
        /// The file is closed once its header is read, so nothing stays open.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The fields of a WAVEFORMAT header; FormatTag 1 is PCM.
        /// </summary>
        public class WaveFormat
        {
            public short FormatTag;
            public short Channels;
            public int SamplesPerSec;
            public int AvgBytesPerSec;
            public short BlockAlign;
            public short BitsPerSample;
        }
    }
}
