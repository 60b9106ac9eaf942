using System;
using System.IO;
using System.Text;

namespace App.Configuration
{
    /// <summary>
    /// Reads text lines from a stream through its own buffer, with one character of look-ahead.
    /// What it has read from the stream but not handed out is UnreadBufferLen bytes long, so the
    /// caller can put the stream back where the last line ended.
    /// </summary>
    public class LineReader
    {
        protected Stream stream;

        protected Encoding encoding;

        protected byte[] buffer = new byte[1024];

        protected int position = 0;

        protected int length = 0;

        public LineReader(Stream iStream, Encoding iEncoding)
        {
            stream = iStream;
            encoding = iEncoding;
        }

        /// <summary>
        /// The next byte as a character, without taking it; -1 at the end of the stream.
        /// </summary>
        public int Peek()
        {
            if (!Fill())
            {
                return -1;
            }
            return encoding.GetChars(buffer, position, 1)[0];
        }

        /// <summary>
        /// The next line without its CR/LF; null at the end of the stream.
        /// </summary>
        public string ReadLine()
        {
            MemoryStream line = new MemoryStream();
            bool any = false;
            while (Fill())
            {
                any = true;
                byte b = buffer[position++];
                if (b == '\n')
                {
                    break;
                }
                if (b == '\r')
                {
                    if (Fill() && buffer[position] == '\n')
                    {
                        position++;
                    }
                    break;
                }
                line.WriteByte(b);
            }
            if (!any)
            {
                return null;
            }
            return encoding.GetString(line.ToArray());
        }

        /// <summary>
        /// Bytes read from the stream and not handed out yet.
        /// </summary>
        public int UnreadBufferLen
        {
            get { return length - position; }
        }

        protected bool Fill()
        {
            if (position < length)
            {
                return true;
            }
            position = 0;
            length = stream.Read(buffer, 0, buffer.Length);
            return length > 0;
        }
    }
}
