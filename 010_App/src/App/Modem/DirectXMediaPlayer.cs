/*
 * Plays a media file through Managed DirectX by loading a temporary copy as Video or, failing
 * that, as Audio. Initialize must run first: it puts a VideoHostControl into the parent control,
 * stores an optional AudioMixer for volume and mute, and creates a disabled WinForms timer. The
 * transport calls share the m_TogglePlayResume flag, which marks playback as running and switches
 * the timer. While media is loaded, each tick raises a progress event with a position scaled by
 * m_DurationMultiplier, or an end event that stops playback. CloseMedia disposes the media;
 * Release and ReleaseResources also dispose the timer and host control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

// DirectX.
using Microsoft.DirectX;
using Microsoft.DirectX.AudioVideoPlayback;

// Control.
using App.Core;

// Media-player.
using Devices;

using App.Device;
using App.Configuration;
namespace App.Modem
{
    /// <summary>
    /// Expected order is Initialize, then Open, then transport calls, then CloseMedia or Release.
    /// Open only tries Audio when no Video object was created from the copy.
    /// </summary>
    public class DirectXMediaPlayer : MediaPlayerBase
    {
        /// <summary>
        /// Returns 1 on the first call and 2 on any later call while still initialized, and a
        /// repeated call changes nothing. Release clears m_Initialized, so Initialize can run again
        /// after it.
        /// </summary>
        public override long Initialize(int loggerIdentifier, UserControl parent, Rectangle rcVideo, AudioMixer mixer)
        {
            if (!m_Initialized)
            {
                m_Initialized = true;

                // Add custom videocontrol to the player -control.
                if (parent != null)
                {
                    // Clearing the parent first leaves the new VideoHostControl as its only child
                    // control.
                    parent.Controls.Clear();
                    if (m_VideoControl != null)
                    {
                        // A host control left over from an earlier initialization is disposed
                        // before it is replaced.
                        m_VideoControl.Dispose();
                    }
                    m_VideoControl = new VideoHostControl();
                    if (m_VideoControl != null && parent != null)
                    {
                        parent.Controls.Add(m_VideoControl);
                    }
                }

                // Additional settings.
                // Mixer.
                if (mixer != null)
                {
                    // A null mixer keeps whatever mixer was stored before.
                    m_Mixer = mixer;
                }

                // These defaults describe a player without a mixer: volume is off with a 0..10000
                // range, and duration stays off until Open finds media that reports one.
                m_HasVolume = false;
                m_MinimumVolume = 0;
                m_MaximumVolume = 10000;
                m_HasDuration = false;
                m_MinimumDuration = 0;
                m_MaximumDuration = 0;

                // With a usable mixer the volume range becomes 0..100, and the current level is
                // read from the mixer and truncated to int.
                if (IsMixerAvailable())
                {
                    m_CurrentVolume = (int)m_Mixer.Volume;
                    m_HasVolume = true;
                    m_MinimumVolume = 0;
                    m_MaximumVolume = 100;
                }

                // Setup the timer.
                m_Timer = new Timer();
                // The timer starts disabled, at the WinForms default interval. TogglePlayPause
                // enables it while playing, and OnTimerTick uses it to poll the position.
                m_Timer.Enabled = false;
                m_Timer.Tick += new EventHandler(this.OnTimerTick);

                return 1L;
            }

            return 2L;
        }
        /// <summary>
        /// Returns 1 after tearing down an initialized player and 3 otherwise. The timer and host
        /// control are disposed in both cases.
        /// </summary>
        public override long Release()
        {
            long result = 0L;

            // Dispose of the timer.
            if (m_Timer != null)
            {
                m_Timer.Dispose();
            }

            // Kill the component.
            if (m_VideoControl != null)
            {
                m_VideoControl.Dispose();
            }

            if (m_Initialized)
            {
                // Dispose.
                if (m_VideoMedia != null)
                {
                    // Only media that is not yet disposed is stopped, disposed and cleared. An
                    // already disposed object stays referenced.
                    if (m_VideoMedia.Disposed == false)
                    {
                        m_VideoMedia.Stop();
                        m_VideoMedia.Dispose();
                        m_VideoMedia = null;
                    }
                }
                if (m_AudioMedia != null)
                {
                    if (m_AudioMedia.Disposed == false)
                    {
                        m_AudioMedia.Stop();
                        m_AudioMedia.Dispose();
                        m_AudioMedia = null;
                    }
                }

                // Try to delete the file.
                try
                {
                    // Deletion errors are swallowed, so teardown always reaches the return. The
                    // path is reset to empty either way.
                    if (File.Exists(m_TempFile)) File.Delete(m_TempFile);
                }
                catch 
                {
                }
                m_TempFile = "";

                // OK.
                result = 1L;
            }
            else
            {
                result = 3L;
            }

            // Done.
            m_Initialized = false;
            return result;
        }

        // Called by public Dispose.
        protected override void ReleaseResources(bool calledByUser)
        {
            // Dispose.
            if (m_Timer != null)
            {
                m_Timer.Dispose();
            }

            // Kill the component.
            if (m_VideoControl != null)
            {
                m_VideoControl.Dispose();
            }

            // Unlike Release, this path does not touch m_TempFile. Only CloseMedia and Release
            // delete the temporary copy.
            if (m_Initialized)
            {
                // Dispose of our objects. (calledByUser is ignored).
                if (m_VideoMedia != null)
                {
                    if (m_VideoMedia.Disposed == false)
                    {
                        m_VideoMedia.Stop();
                        m_VideoMedia.Dispose();
                        m_VideoMedia = null;
                    }
                }
                if (m_AudioMedia != null)
                {
                    if (m_AudioMedia.Disposed == false)
                    {
                        m_AudioMedia.Stop();
                        m_AudioMedia.Dispose();
                        m_AudioMedia = null;
                    }
                }
            }
            // With the flag cleared, later transport calls return false and timer ticks do
            // nothing.
            m_Initialized = false;
        }

        /// <summary>
        /// Returns false on a null name, a source file that cannot be copied, or when the file
        /// loads as neither video nor audio. The
        /// previous media is always closed first.
        /// </summary>
        public override bool Open(string fileName)
        {
            bool result = false;

            // Clear.
            this.CloseMedia();

            // All capability fields are reset before the null check, so a failed Open reports no
            // volume, no duration and no video. The volume range set by Initialize is kept.
            m_HasVolume = false;
            m_HasDuration = false;
            m_MinimumDuration = 0;
            m_MaximumDuration = 0;
            m_DurationMultiplier = 1;
            m_VideoSize = new Size(0, 0);
            m_OriginalVideoSize = new Size(0, 0);
            m_CurrentPosition = 0;
            m_MediaHasVideo = false;

            // Just in case.
            if (fileName == null)
            {
                // Not loaded.
                return false;
            }

            // Try to load a video.
            try
            {
                // Copy the media to some location.
                string tempBase = Path.Combine(FileHelper.GetUniqueTempDir, DateTime.Now.Ticks.ToString());
                // The copy is named from the current tick count plus the source extension. For
                // example, a .mp3 source becomes <ticks>.mp3 in the temp directory. m_TempFile is
                // set before the copy runs, so a failed copy still leaves a path for CloseMedia to
                // try.
                m_TempFile = tempBase + Path.GetExtension(fileName);
                // Overwrite is true, so an existing file with the same name is replaced.
                File.Copy(fileName, m_TempFile, true);

                m_VideoMedia = new Video(m_TempFile);
            }
            catch (DirectXException ex)
            {
                // m_VideoMedia stays null here, which sends control to the Audio attempt below
                // using the same temporary copy.
                int errorCode = ex.ErrorCode;
            }
            catch (IOException)
            {
                // A missing or locked source file cannot be copied, so nothing is loaded.
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                // Access denial on the source or target is handled the same way as an I/O failure.
                return false;
            }

            if (m_VideoMedia != null)
            {
                // Video available.
                m_HasVolume = true;

                // Disable owner temporarily for proper re-layout when activating.
                if (m_VideoControl != null)
                {
                    // The control is hidden before the owner is assigned. ShowVideo or
                    // UpdateVideoBounds makes it visible again.
                    m_VideoControl.Visible = false;
                    m_VideoMedia.Owner = m_VideoControl;
                }

                // Try to set the volume of the video.
                try
                {
                    // In Managed DirectX, Volume is an attenuation where 0 means full level. If
                    // setting it throws, the media is reported as having no adjustable volume.
                    m_VideoMedia.Audio.Volume = 0;
                }
                catch (DirectXException)
                {
                    m_HasVolume = false;
                }

                // Try to get the total duration.
                SeekingCaps caps = m_VideoMedia.SeekingCaps;
                if (caps.CanGetDuration)
                {
                    m_HasDuration = true;
                    // Short clips get a tenfold scale so the trackbar has more than one step. A
                    // 1.5 s clip gives MaximumDuration (int)(1.5*10)=15 instead of 1.
                    if (m_VideoMedia.Duration < 2.0)
                    {
                        m_DurationMultiplier = 10;
                    }
                    // MaximumDuration is in trackbar units, that is seconds times
                    // m_DurationMultiplier. Duration and Seek divide by the multiplier to get back
                    // to seconds.
                    m_MaximumDuration = (int)(m_VideoMedia.Duration * m_DurationMultiplier);
                }
                else
                {
                    m_HasDuration = false;
                }

                // Get original width and height.
                m_VideoSize.Width = m_VideoMedia.Size.Width;
                m_VideoSize.Height = m_VideoMedia.Size.Height;
                m_OriginalVideoSize.Width = m_VideoMedia.Size.Width;
                m_OriginalVideoSize.Height = m_VideoMedia.Size.Height;

                // A zero width or height leaves MediaHasVideo false, even though a Video object
                // was loaded and Open returns true.
                if (m_VideoSize.Width > 0 && m_VideoSize.Height > 0)
                {
                    m_MediaHasVideo = true;
                }

                // OK.
                result = true;
            }
            else
            {
                // Try to load audio.
                try
                {
                    // Reached only when no Video object exists, and it reuses the temporary copy
                    // made above.
                    m_AudioMedia = new Audio(m_TempFile);
                }
                catch (DirectXException ex)
                {
                    int errorCode = ex.ErrorCode;
                }

                if (m_AudioMedia != null)
                {
                    // Audio available.
                    m_HasVolume = true;

                    // Try to set the volume of the audio.
                    try
                    {
                        m_AudioMedia.Volume = 0;
                    }
                    catch (DirectXException)
                    {
                        m_HasVolume = false;
                    }

                    // Try to get the duration.
                    if (m_AudioMedia.SeekingCaps.CanGetDuration)
                    {
                        // Duration supported.
                        m_HasDuration = true;
                        // Audio uses a 1 s threshold instead of the 2 s used for video. A 0.5 s
                        // sound gives (int)(0.5*10)=5.
                        if (m_AudioMedia.Duration < 1.0)
                        {
                            m_DurationMultiplier = 10;
                        }
                        m_MaximumDuration = (int)(m_AudioMedia.Duration * m_DurationMultiplier);
                        // Very short or zero durations scale to 0. For example, 0.05 s gives
                        // (int)(0.05*10)=0, so the maximum is forced to 10, one second in scaled
                        // units.
                        if (m_MaximumDuration < 1)
                        {
                            // Just assume over 1 second.
                            m_MaximumDuration = 10;
                        }
                    }
                    else
                    {
                        // Duration not supported.
                        m_HasDuration = false;
                    }

                    // OK.
                    result = true;
                }
            }

            // Done.
            return result;
        }
        /// <summary>
        /// Always returns true, whether or not anything was open. It hides the host control,
        /// disposes any live media and deletes the temporary copy.
        /// </summary>
        public override bool CloseMedia()
        {
            // Hide.
            if (m_VideoControl != null)
            {
                m_VideoControl.Visible = false;
            }

            // Dispose.
            if (m_VideoMedia != null)
            {
                if (m_VideoMedia.Disposed == false)
                {
                    m_VideoMedia.Stop();
                    m_VideoMedia.Dispose();
                    m_VideoMedia = null;
                }
            }
            if (m_AudioMedia != null)
            {
                if (m_AudioMedia.Disposed == false)
                {
                    m_AudioMedia.Stop();
                    m_AudioMedia.Dispose();
                    m_AudioMedia = null;
                }
            }

            // Try to delete the temp-file.
            try
            {
                if (File.Exists(m_TempFile)) File.Delete(m_TempFile);
            }
            catch 
            {
            }
            // File.Exists returns false for an empty path, so a second CloseMedia skips the
            // delete.
            m_TempFile = "";

            return true;
        }

        /// <summary>
        /// Flips between pause and play based on m_TogglePlayResume and calls the matching method
        /// on whichever media object exists. It raises mode 6 on pause and 5 on play. With no media
        /// open, the flag still flips and the event is still raised. Returns false without changing
        /// state when the player is not initialized.
        /// </summary>
        public override bool TogglePlayPause()
        {
            bool result = false;

            if (m_Initialized)
            {
                if (m_TogglePlayResume)
                {
                    // Pause.
                    if (m_VideoMedia != null)
                    {
                        m_VideoMedia.Pause();
                    }
                    if (m_AudioMedia != null)
                    {
                        m_AudioMedia.Pause();
                    }
                    m_TogglePlayResume = false;
                    // The flag is updated before the event, so handlers reading IsPlaying already
                    // see the new state.
                    RaiseEvent(6, 0);
                }
                else
                {
                    // Run.
                    if (m_VideoMedia != null)
                    {
                        m_VideoMedia.Play();
                    }
                    if (m_AudioMedia != null)
                    {
                        m_AudioMedia.Play();
                    }
                    m_TogglePlayResume = true;
                    RaiseEvent(5, 0);
                }
                result = true;
            }

            // Set timer.
            m_Timer.Enabled = m_TogglePlayResume;

            // Just above, the timer is set from the flag after the branch, so it runs only while
            // the player counts as playing.
            return result;
        }
        /// <summary>
        /// Unlike TogglePlayPause, this never starts playback. When the player is already paused or
        /// stopped it just returns true and raises no event.
        /// </summary>
        public override bool Pause()
        {
            bool result = false;

            if (m_Initialized)
            {
                if (m_TogglePlayResume)
                {
                    // Pause.
                    if (m_VideoMedia != null)
                    {
                        m_VideoMedia.Pause();
                    }
                    if (m_AudioMedia != null)
                    {
                        m_AudioMedia.Pause();
                    }
                    m_TogglePlayResume = false;
                    RaiseEvent(6, 0);

                    // Stop timer.
                    m_Timer.Enabled = false;
                }
                result = true;
            }

            return result;
        }
        /// <summary>
        /// Stops both media objects and raises mode 7 even if already stopped. The timer is
        /// disabled whether or not the player is initialized.
        /// </summary>
        public override bool Stop()
        {
            bool result = false;

            if (m_Initialized)
            {
                // Always works.
                if (m_VideoMedia != null)
                {
                    m_VideoMedia.Stop();
                }
                if (m_AudioMedia != null)
                {
                    m_AudioMedia.Stop();
                }
                result = true;
                // The event fires before the flag is cleared, so a handler reading IsPlaying
                // during mode 7 still sees the old value.
                RaiseEvent(7, 0);
                m_TogglePlayResume = false;
            }

            // Set timer.
            m_Timer.Enabled = false;

            return result;
        }

        /// <summary>
        /// Centers the host control in rcVideo at the largest size that keeps the media's aspect
        /// ratio, pausing playback around the relayout. It does nothing unless the player is
        /// initialized, a Video object is loaded and a host control exists.
        /// </summary>
        public override void UpdateVideoBounds(Rectangle rcVideo)
        {
            if (m_Initialized && m_VideoMedia != null && m_VideoControl != null)
            {
                // Pause during the re-layout.
                if (m_TogglePlayResume == true)
                {
                    // Pause only.
                    m_VideoMedia.Pause();
                }

                // Clear current behavior.
                m_VideoControl.SuspendLayout();
                m_VideoControl.Hide();

                // Get size.
                Size videoSize = FitSize(m_VideoMedia.Size, rcVideo.Size);

                // Renew sizes.
                m_VideoControl.Left = (rcVideo.Width - videoSize.Width) / 2 + rcVideo.Left;
                // Example: rcVideo at (10,20) sized 400x300 with a fitted size of 400x225 gives
                // Left (400-400)/2+10=10 and Top (300-225)/2+20=57, using integer division.
                m_VideoControl.Top = (rcVideo.Height - videoSize.Height) / 2 + rcVideo.Top;
                m_VideoControl.Width = videoSize.Width;													// Max is whole area.
                m_VideoControl.Height = videoSize.Height;												// Max is whole area.

                // Ensure perfect fitting (some media prefer their original size).
                m_VideoControl.MinimumSize = videoSize;
                // Pinning MinimumSize and MaximumSize to the same value keeps later layout from
                // resizing the control away from the fitted size.
                m_VideoControl.MaximumSize = videoSize;
                // The video's own size is set as well, so VideoSize reports the fitted size while
                // OriginalVideoSize keeps the size read in Open.
                m_VideoMedia.Size = videoSize;

                // Re-assign.
                m_VideoMedia.Owner = m_VideoControl;

                // Restore behavior.
                m_VideoControl.ResumeLayout();
                m_VideoControl.Show();

                // Resume with video, always do that.
                if (m_TogglePlayResume == true)
                {
                    // Resume playback.
                    m_VideoMedia.Play();
                }
            }
        }
        /// <summary>
        /// newPosition is in trackbar units and is divided by m_DurationMultiplier to get seconds.
        /// For example, 15 with a multiplier of 10 seeks to 1.5 s. Each media object moves only if
        /// it is live and can seek absolutely; otherwise the call is silently ignored.
        /// </summary>
        public override void Seek(int newPosition)
        {
            // Audio only.
            if (m_AudioMedia != null)
            {
                if (m_AudioMedia.Disposed == false)
                {
                    SeekingCaps caps = m_AudioMedia.SeekingCaps;
                    if (caps.CanSeekAbsolute)
                    {
                        // Audio only.
                        m_AudioMedia.CurrentPosition = (double)newPosition / m_DurationMultiplier;
                    }
                }
            }

            // Video and Audio+Video.
            if (m_VideoMedia != null)
            {
                if (m_VideoMedia.Disposed == false)
                {
                    if (m_VideoMedia.SeekingCaps.CanSeekAbsolute)
                    {
                        // Video or Audio+Video.
                        m_VideoMedia.CurrentPosition = (double)newPosition / m_DurationMultiplier;
                    }
                }
            }
        }

        #region Private
        
        // Check whether mixer is available.
        private bool IsMixerAvailable()
        {
            if (m_Mixer != null && m_Mixer.Available)
            {
                return true;
            }
            return false;
        }
        
        #endregion

        #region Properties

        public override bool HasVolume
        {
            get
            {
                return this.m_HasVolume;
            }
        }
        public override int MinimumVolume
        {
            get
            {
                return m_MinimumVolume;
            }
        }
        public override int MaximumVolume
        {
            get
            {
                return m_MaximumVolume;
            }
        }
        public override bool HasDuration
        {
            get
            {
                return m_HasDuration;
            }
        }
        public override int MinimumDuration
        {
            get
            {
                return m_MinimumDuration;
            }
        }
        public override int MaximumDuration
        {
            get
            {
                return m_MaximumDuration;
            }
        }
        public override int CurrentDuration
        {
            get
            {
                // Integer division drops the fraction: m_CurrentPosition 15 with a multiplier of
                // 10 yields 1.
                return m_CurrentPosition / m_DurationMultiplier;
            }
        }
        public override int Duration
        {
            get
            {
                // Returns whole seconds. For example, an audio clip forced to a maximum of 10 by
                // the short-clip guard reports 1.
                return m_MaximumDuration / m_DurationMultiplier;
            }
        }
        public override int Volume
        {
            get
            {
                if (this.IsMixerAvailable())
                {
                    // The getter refreshes the cached m_CurrentVolume from the mixer. Without a
                    // mixer it returns 0 and the setter does nothing, because volume here goes
                    // only through the mixer.
                    m_CurrentVolume = (int)m_Mixer.Volume;
                    return m_CurrentVolume;
                }
                return 0;
            }
            set
            {
                if (this.IsMixerAvailable())
                {
                    m_Mixer.Volume = value;
                }
            }
        }
        public override bool Mute
        {
            get
            {
                if (this.IsMixerAvailable())
                {
                    return m_Mixer.Mute;
                }

                return false;
            }
            set
            {
                if (this.IsMixerAvailable())
                {
                    m_Mixer.Mute = value;
                }
            }
        }

        public override bool MediaHasVideo
        {
            get
            {
                return m_MediaHasVideo;
            }
        }
        public override bool ShowVideo
        {
            set
            {
                if (m_VideoControl != null)
                {
                    // Only toggles the host control's visibility; playback state is untouched.
                    m_VideoControl.Visible = value;
                }
            }
        }
        public override Size VideoSize
        {
            get
            {
                int videoWidth = 0;
                int videoHeight = 0;

                if (m_VideoMedia != null)
                {
                    videoWidth = m_VideoMedia.Size.Width;
                    videoHeight = m_VideoMedia.Size.Height;
                }

                return new Size(videoWidth, videoHeight);
            }
        }
        public override Size OriginalVideoSize
        {
            get
            {
                int videoWidth = 0;
                int videoHeight = 0;

                // Both size getters return 0x0 when no Video object is loaded.
                if (m_VideoMedia != null)
                {
                    videoWidth = m_OriginalVideoSize.Width;
                    videoHeight = m_OriginalVideoSize.Height;
                }

                return new Size(videoWidth, videoHeight);
            }
        }
        public override bool IsPlaying
        {
            get
            {
                // Mirrors the play flag, not DirectX state. It stays true until Pause, Stop, a
                // toggle or the end-of-media tick clears it.
                return m_TogglePlayResume;
            }
        }

        #endregion

        #region Event-handlers

        /// <summary>
        /// Polls the loaded media, preferring the Video object. At or past the end it stops the
        /// media, clears the play flag, disables the timer and raises mode 8. Otherwise it raises
        /// mode 9 with the scaled position.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            if (m_Initialized)
            {
                if (m_AudioMedia != null || m_VideoMedia != null)
                {
                    // Example with a 1.5 s clip and a multiplier of 10: position 0.73 s gives
                    // (int)7.3=7, which is stored in m_CurrentPosition and raised as mode 9 with
                    // value 7. At 1.5 s the end branch runs instead.
                    double thisPos = 0.0;
                    double thisDuration = 0.0;

                    // Get the specific object.
                    if (m_VideoMedia != null)
                    {
                        thisPos = m_VideoMedia.CurrentPosition;
                        thisDuration = m_VideoMedia.Duration;
                    }
                    else
                    {
                        thisPos = m_AudioMedia.CurrentPosition;
                        thisDuration = m_AudioMedia.Duration;
                    }

                    // Check if media is done.
                    if (thisPos >= thisDuration)
                    {
                        // Stop the media.
                        if (m_VideoMedia != null) m_VideoMedia.Stop();
                        if (m_AudioMedia != null) m_AudioMedia.Stop();
                        m_TogglePlayResume = false;

                        // Stop this timer.
                        m_Timer.Enabled = false;

                        // Send event.
                        RaiseEvent(8, 0);

                        // Done here.
                        return;
                    }

                    // Calculate our position.
                    int currentPos = (int)(thisPos * m_DurationMultiplier);

                    // Make sure this is a valid position.
                    if (currentPos <= (thisDuration * m_DurationMultiplier))
                    {
                        // Store new position.
                        m_CurrentPosition = currentPos;

                        // Send event.
                        RaiseEvent(9, currentPos);
                    }
                }
            }
        }

        #endregion

        #region GLOBAL

        // Adapt a rect to another rect based on a specific ratio.
        internal static Size FitSize(Size imageSize, Size rectSize)
        {
            // Image.
            double imageHeight = (double)imageSize.Height;
            double imageWidth = (double)imageSize.Width;

            // Rect.
            double rectHeight = (double)rectSize.Height;
            // When both ratios are below 0.1, meaning the image is under a tenth of the area in
            // each dimension, the image size is returned unscaled.
            double rectWidth = (double)rectSize.Width;

            // Calculate the ratios.
            double ratioHeight = imageHeight / rectHeight;
            // Example: a 640x360 image in a 400x300 area gives ratioHeight 1.2 and ratioWidth 1.6.
            // Width dominates, so the height becomes (int)(360/1.6)=225 and the result is 400x225.
            double ratioWidth = imageWidth / rectWidth;

            // Make sure the ratios don't cause a crash.
            if (ratioHeight >= 0.1 || ratioWidth >= 0.1)
            {
                // Calculate the rect needed.
                if (ratioHeight > ratioWidth)
                {
                    // Adapt width.
                    rectSize.Width = (int)((double)imageWidth / ratioHeight);

                    // Done.
                    return rectSize;
                }
                else
                {
                    // Adapt height.
                    rectSize.Height = (int)((double)imageHeight / ratioWidth);

                    // Done.
                    return rectSize;
                }
            }

            // Nothing to adapt.
            return imageSize;
        }

        // Keep it simple.
        private string m_TempFile = "";

        #endregion

        #region Member Variables

        private Audio m_AudioMedia;
        private Video m_VideoMedia;
        private bool m_Initialized;
        private VideoHostControl m_VideoControl;
        private Timer m_Timer;
        private bool m_HasVolume;
        private int m_MinimumVolume;
        private int m_MaximumVolume;
        private bool m_HasDuration;
        private int m_MinimumDuration;
        private int m_MaximumDuration;
        private int m_CurrentVolume;
        /// <summary>
        /// Scale between seconds and trackbar units: 1 normally, 10 for short media. Open resets
        /// it, and Seek, CurrentDuration and Duration divide by it.
        /// </summary>
        private int m_DurationMultiplier = 1;
        /// <summary>
        /// Last position raised by the timer, in scaled units.
        /// </summary>
        private int m_CurrentPosition;
        private Size m_VideoSize;
        private Size m_OriginalVideoSize;
        /// <summary>
        /// True while playback counts as running. It is shared by every transport call, the timer
        /// tick and IsPlaying.
        /// </summary>
        private bool m_TogglePlayResume;
        private bool m_MediaHasVideo;
        private AudioMixer m_Mixer;

        #endregion
    }
}
