// Stand-in for the QuickTime movie player COM wrapper that QuickTimePlayer drives. QuickTime is
// not installed on this machine: Initialize reports failure and no movie can be opened, so the
// player stays uninitialized, as it does on a Windows computer without QuickTime.
using System;

namespace QtimeWrapper
{
    /// <summary>
    /// Status event of the player: the event code and two values that depend on it.
    /// </summary>
    public delegate void QtwStatusHandler(int qtevent, int min, int max);

    /// <summary>
    /// A QuickTime movie player drawn into a host window.
    /// </summary>
    public class Qtw
    {
        private bool initialized;

        public QtwStatusHandler Status;

        public bool AutoPlay { get; set; }

        /// <summary>
        /// Attaches the player to a window; false when QuickTime is not installed.
        /// </summary>
        public bool Initialize(IntPtr hostWindow, int left, int top)
        {
            initialized = false;
            return initialized;
        }

        public void Uninitialize()
        {
            initialized = false;
        }

        /// <summary>
        /// Opens a movie file; false when the player is not initialized.
        /// </summary>
        public bool OpenMovie(string fileName)
        {
            return initialized;
        }

        public void CloseMovie()
        {
        }

        public int MovieDuration
        {
            get { return 0; }
        }

        public int MoviePosition { get; set; }

        public int VideoWidth
        {
            get { return 0; }
        }

        public int VideoHeight
        {
            get { return 0; }
        }

        public int OriginalVideoWidth
        {
            get { return 0; }
        }

        public int OriginalVideoHeight
        {
            get { return 0; }
        }

        public bool CanChangeVolume()
        {
            return false;
        }

        public int GetMaxVolume()
        {
            return 0;
        }

        public void SetVolume(int volume)
        {
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void ShowMovie(bool show)
        {
        }

        public void SetLocation(int left, int top)
        {
        }

        public void SetSize(int width, int height)
        {
        }

        /// <summary>
        /// Lets the player do its periodic work.
        /// </summary>
        public void Idle()
        {
        }
    }
}
