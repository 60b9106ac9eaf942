namespace c
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// The sound and video viewer of the phone explorer: the file's name, size and type, and a
    /// player (010's media player) that plays the file read from the phone.
    /// </summary>
    public class MediaViewer : UserControl
    {
        private readonly Label nameLabel = new Label();
        private readonly Label sizeLabel = new Label();
        private readonly Label typeLabel = new Label();
        private readonly Button playButton = new Button();
        private readonly Button stopButton = new Button();
        private readonly Panel videoPanel = new Panel();
        private global::Devices.MediaPlayerBase player;
        private bool loaded;
        private bool autoPlay = true;

        public MediaViewer()
        {
            nameLabel.Location = new Point(8, 8);
            nameLabel.Size = new Size(300, 16);
            sizeLabel.Location = new Point(8, 28);
            sizeLabel.Size = new Size(150, 16);
            typeLabel.Location = new Point(160, 28);
            typeLabel.Size = new Size(150, 16);
            playButton.Location = new Point(8, 50);
            playButton.Text = "_LB_PLAY";
            playButton.Click += new EventHandler(OnPlayClick);
            stopButton.Location = new Point(90, 50);
            stopButton.Text = "_LB_STOP";
            stopButton.Click += new EventHandler(OnStopClick);
            videoPanel.Location = new Point(8, 80);
            videoPanel.Size = new Size(300, 60);
            videoPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(nameLabel);
            Controls.Add(sizeLabel);
            Controls.Add(typeLabel);
            Controls.Add(playButton);
            Controls.Add(stopButton);
            Controls.Add(videoPanel);
            Name = "MediaViewer";
        }

        /// <summary>
        /// Opens the file iPath (of type iExtension) in the player; false when it cannot be played.
        /// </summary>
        public bool Open(string iExtension, string iPath)
        {
            CloseMedia();
            SetFileType(iExtension);
            if (player == null)
            {
                player = new global::App.Contacts.Sim.GenericMediaPlayer();
                player.Initialize(0, this, videoPanel.Bounds, null);
            }
            loaded = player.Open(iPath);
            if (loaded && autoPlay)
            {
                player.TogglePlayPause();
            }
            return loaded;
        }

        /// <summary>
        /// The length of the file opened, in seconds.
        /// </summary>
        public double GetDuration()
        {
            return (loaded && player != null && player.HasDuration) ? player.Duration / 1000d : 0d;
        }

        public void SetFileName(string iName)
        {
            nameLabel.Text = iName;
        }

        /// <summary>
        /// The file's information only, without the player (a file not read from the phone yet).
        /// </summary>
        public void SetPlayerControls(bool iPlayable, bool iVideo, bool iStarted)
        {
            playButton.Enabled = iPlayable;
            stopButton.Enabled = iStarted;
            videoPanel.Visible = iVideo;
        }

        public void SetFileType(string iExtension)
        {
            typeLabel.Text = (iExtension ?? "").ToUpperInvariant();
        }

        /// <summary>
        /// True when a file opened plays at once.
        /// </summary>
        public bool GetAutoPlay()
        {
            return autoPlay;
        }

        public void SetFileSize(int iSize)
        {
            sizeLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0:f2} KB", iSize / 1024d);
        }

        /// <summary>
        /// Pauses the file playing.
        /// </summary>
        public void Pause()
        {
            if (IsPlaying() && player != null)
            {
                player.Pause();
            }
        }

        /// <summary>
        /// Stops the file playing and closes it.
        /// </summary>
        public void CloseMedia()
        {
            if (player != null && loaded)
            {
                player.Stop();
                player.CloseMedia();
            }
            loaded = false;
        }

        public void SetAutoPlay(bool iAutoPlay)
        {
            autoPlay = iAutoPlay;
        }

        /// <summary>
        /// True while a file plays.
        /// </summary>
        public bool IsPlaying()
        {
            return loaded && player != null && player.IsPlaying;
        }

        /// <summary>
        /// True when the viewer may be left while it plays (the sound goes on).
        /// </summary>
        public bool CanLeaveWhilePlaying()
        {
            return player == null || !player.MediaHasVideo;
        }

        private void OnPlayClick(object sender, EventArgs e)
        {
            if (loaded && player != null)
            {
                player.TogglePlayPause();
            }
        }

        private void OnStopClick(object sender, EventArgs e)
        {
            if (loaded && player != null)
            {
                player.Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && player != null)
            {
                CloseMedia();
                player.Dispose();
                player = null;
            }
            base.Dispose(disposing);
        }
    }
}
