// Stand-in for the Windows audio output that plays the sound of a SMIL slide. It reads the length
// of the clip (WAV and AMR files) and keeps the play, pause and stop state on a clock; the sound
// itself is sent to the default sound device only where one answers.
using System;
using System.Diagnostics;
using System.IO;
using System.Media;

namespace CiscoVpn
{
    /// <summary>
    /// Plays one audio file.
    /// </summary>
    public class AudioPlayer
    {
        private static readonly int[] AmrFrameSizes = { 13, 14, 16, 18, 20, 21, 27, 32, 6, 0, 0, 0, 0, 0, 0, 1 };

        private string path;
        private int duration;
        private readonly Stopwatch clock = new Stopwatch();
        private bool started;
        private SoundPlayer sound;

        /// <summary>
        /// Opens a file and reads its length.
        /// </summary>
        public void Open(string iPath)
        {
            path = iPath;
            duration = ReadDuration(File.ReadAllBytes(iPath));
            clock.Reset();
            started = false;
        }

        /// <summary>
        /// Length of the opened clip in milliseconds; 0 when its format is not known.
        /// </summary>
        public int GetDuration()
        {
            return duration;
        }

        public void Play()
        {
            started = true;
            clock.Reset();
            clock.Start();
            try
            {
                sound = new SoundPlayer(path);
                sound.Play();
            }
            catch (Exception)
            {
                sound = null;
            }
        }

        /// <summary>
        /// Pauses (true) or resumes (false) the clip.
        /// </summary>
        public bool Pause
        {
            get { return started && !clock.IsRunning; }
            set
            {
                if (!started)
                {
                    return;
                }
                if (value)
                {
                    clock.Stop();
                }
                else
                {
                    clock.Start();
                }
            }
        }

        /// <summary>
        /// True while the clip is being played.
        /// </summary>
        public bool Running
        {
            get { return started && clock.ElapsedMilliseconds < duration; }
        }

        public void Stop()
        {
            started = false;
            clock.Reset();
            if (sound != null)
            {
                sound.Stop();
            }
        }

        public void Close()
        {
            Stop();
            if (sound != null)
            {
                sound.Dispose();
                sound = null;
            }
        }

        /// <summary>
        /// WAV: the data size over the byte rate. AMR: 20 ms per frame.
        /// </summary>
        private static int ReadDuration(byte[] iData)
        {
            if (iData.Length >= 44 && iData[0] == 'R' && iData[1] == 'I' && iData[2] == 'F' && iData[3] == 'F')
            {
                int pos = 12;
                int byteRate = 0;
                while (pos + 8 <= iData.Length)
                {
                    string id = System.Text.Encoding.ASCII.GetString(iData, pos, 4);
                    int size = BitConverter.ToInt32(iData, pos + 4);
                    if (id == "fmt " && pos + 20 <= iData.Length)
                    {
                        byteRate = BitConverter.ToInt32(iData, pos + 16);
                    }
                    else if (id == "data")
                    {
                        return byteRate > 0 ? (int)(1000L * size / byteRate) : 0;
                    }
                    pos += 8 + size + (size & 1);
                }
                return 0;
            }
            const string AmrMagic = "#!AMR\n";
            if (iData.Length >= AmrMagic.Length && System.Text.Encoding.ASCII.GetString(iData, 0, AmrMagic.Length) == AmrMagic)
            {
                int frames = 0;
                int pos = AmrMagic.Length;
                while (pos < iData.Length)
                {
                    pos += AmrFrameSizes[(iData[pos] >> 3) & 0x0F];
                    frames++;
                }
                return frames * 20;
            }
            return 0;
        }
    }
}
