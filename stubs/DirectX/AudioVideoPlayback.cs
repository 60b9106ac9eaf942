// Stand-in for Managed DirectX's AudioVideoPlayback (Audio, Video, SeekingCaps) and Microsoft.DirectX's
// DirectXException, as DirectXMediaPlayer uses them. DirectShow, which renders the media, is not on
// this machine: opening a file throws DirectXException, as on a Windows computer without DirectX,
// and the player reports that it cannot open the media.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX
{
    /// <summary>
    /// A DirectX call that failed, with its HRESULT.
    /// </summary>
    public class DirectXException : Exception
    {
        private readonly int errorCode;

        public DirectXException(string message, int errorCode)
            : base(message)
        {
            this.errorCode = errorCode;
        }

        public int ErrorCode
        {
            get { return errorCode; }
        }
    }
}

namespace Microsoft.DirectX.AudioVideoPlayback
{
    /// <summary>
    /// What a media object can do when it seeks.
    /// </summary>
    public struct SeekingCaps
    {
        public bool CanGetDuration
        {
            get { return false; }
        }

        public bool CanSeekAbsolute
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Base of the media objects: a file rendered through DirectShow.
    /// </summary>
    public abstract class MediaBase : IDisposable
    {
        /// <summary>
        /// E_FAIL: no DirectShow filter graph can be built on this machine.
        /// </summary>
        public const int NoRendererError = unchecked((int)0x80004005);

        private bool disposed;

        protected MediaBase(string fileName)
        {
            throw new DirectXException("DirectShow is not available to render " + fileName, NoRendererError);
        }

        public bool Disposed
        {
            get { return disposed; }
        }

        public double Duration
        {
            get { return 0; }
        }

        public double CurrentPosition
        {
            get { return 0; }
            set { }
        }

        public SeekingCaps SeekingCaps
        {
            get { return new SeekingCaps(); }
        }

        public void Play()
        {
        }

        public void Pause()
        {
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
            disposed = true;
        }
    }

    /// <summary>
    /// A sound file.
    /// </summary>
    public class Audio : MediaBase
    {
        public Audio(string fileName)
            : base(fileName)
        {
        }

        /// <summary>
        /// Attenuation in hundredths of a decibel: 0 is the loudest, -10000 silence.
        /// </summary>
        public int Volume { get; set; }
    }

    /// <summary>
    /// A video file, drawn into its owner control.
    /// </summary>
    public class Video : MediaBase
    {
        public Video(string fileName)
            : base(fileName)
        {
        }

        public Control Owner { get; set; }

        /// <summary>
        /// The size the video is drawn at in its owner.
        /// </summary>
        public Size Size { get; set; }

        public Audio Audio
        {
            get { return null; }
        }
    }
}
