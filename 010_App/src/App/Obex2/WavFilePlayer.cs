using System;
using System.Diagnostics;
using System.Drawing;
using System.Media;
using System.IO;
using System.Windows.Forms;


namespace App.Obex2
{
    /// <summary>
    /// Player implementation for playing wav files
    /// </summary>
    public class WavFilePlayer : global::Devices.MediaPlayerBase
    {
        /// <summary>
        /// Codes passed to RaiseEvent; they match the QuickTime player's.
        /// </summary>
        private const int PlayingEvent = 5;
        private const int StoppedEvent = 7;
        private const int EndedEvent = 8;
        private const int PositionEvent = 9;

        private System.String tempFileName = "";

        private static readonly string loggerCategory = "WavPlayer";
        //logger category

        private bool hasVolume, showVideo, initialized, playing;
        private int minVolume, maxVolume, volume, duration, currentTime;
        private System.Windows.Forms.Timer timer;
        private System.Media.SoundPlayer soundPlayer;

        private static global::App.Obex.ILogger logger = null;

        private static int instanceCount = 0;
        // number of initialized instances sharing the logger

        private global::App.Device.AudioMixer mixer = null;
        // media mixer - we use the mixer.Volume property for current player volume


        /// <summary>
        /// Initializes the component.
        /// </summary>
        public override long Initialize(int loggerIdentifier, System.Windows.Forms.UserControl parent, 
            System.Drawing.Rectangle rcVideo, global::App.Device.AudioMixer mixer)
        {
            // Result codes: 1 means initialized, 3 means failure. Logger creation failures return
            // early and leave the player uninitialized.
            long result = 3L;
            initialized = false;
            playing = false;
            hasVolume = false;
            minVolume = 0;
            maxVolume = 0;

            if (null != mixer)
            {
                this.mixer = mixer;
            }

            try
            {
                if (null == logger)
                {
                    // The logger is static and shared by all instances; Release clears it when
                    // the last initialized instance is released.
                    logger = global::App.Contacts2.Log.GetLogger(LoggerCategory);
                }

            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("WavPlayer.Initialize: " + ex.Message);
                return result;
            }

            try
            {
                soundPlayer = new System.Media.SoundPlayer();
                initialized = true;

            }
            catch (System.Exception)
            {
                initialized = false;
            }

            if (initialized)
            {
                instanceCount++;

                timer = new System.Windows.Forms.Timer();
                timer.Enabled = false;
                timer.Tick += new System.EventHandler(OnTimerTick);
                // One tick per second; CurrentDuration is therefore a count of whole seconds
                // elapsed while playing, not the real audio position.
                timer.Interval = 1000;

                if (IsMixerAvailable())
                {
                    volume = (int)this.mixer.Volume;
                    hasVolume = true;
                    minVolume = 0;
                    maxVolume = 100;
                }

                result = 1L;
            }
            else
            {
                result = 3L;
            }

            if (result == 1L)
            {
                // Runs even when logger creation returned null, so Logger must not be null here.
                Logger.Warning("WavPlayer component is initialized.");
            }
            else
            {
                Logger.Warning("WavPlayer component is not initialized.");
            }



            return result;
        }

        /// <summary>
        /// Finalizes the component and give free the resources.
        /// </summary>
        public override long Release()
        {
            if (initialized)
            {
                // Stop runs before the timer and sound player are disposed, because it uses both.
                Stop();

                

                if (null != timer)
                {
                    timer.Dispose();
                }

                soundPlayer.Dispose();
                
                initialized = false;

                instanceCount--;
                if (null != logger && instanceCount <= 0)
                {
                    // Only the last initialized instance clears the shared logger; another
                    // Initialize creates it again.
                    logger = null;
                }

                try
                {
                    if (File.Exists(tempFileName))
                    {
                        File.Delete(tempFileName);
                    }
                }
                catch (System.Exception)
                {
                }

                tempFileName = "";

                return 1L;
            }
            return 3L;
        }

        protected override void ReleaseResources(bool calledByUser)
        {
            Release();
        }

        /// <summary>
        /// Opens the specified file and prepare for play.
        /// </summary>
        /// <param name="fileName">Full path of the file.</param>
        public override bool Open(string fileName)
        {
            bool result = false;

            if (initialized)
            {
                CloseMedia();

                try
                {
                    string strFileTempName = System.IO.Path.Combine(global::App.Configuration.FileHelper.GetUniqueTempDir, System.DateTime.Now.Ticks.ToString());
                    tempFileName = strFileTempName + System.IO.Path.GetExtension(fileName);
                    // The sound is loaded from a copy named by the tick count, so the source file
                    // can change or vanish while it plays.
                    File.Copy(fileName, tempFileName, true);

                    global::App.Connectivity.AudioFile media = new global::App.Connectivity.AudioFile(tempFileName);
                    duration = (int) media.Duration;
                    currentTime = 0;

                    // Only files whose format tag equals 1 (PCM) are accepted; any other value
                    // returns false but leaves the temp copy in place until the next CloseMedia.
                    if (media.Format.FormatTag == 1)
                    {
                        soundPlayer.SoundLocation = tempFileName;
                        // Load is synchronous, so IsLoadCompleted is true when Open returns true.
                        soundPlayer.Load();                      
                        result = true;
                    }
                    else
                    {
                        return false;
                    }

                }
                catch (System.Exception)
                {
                    result = false;
                }

            }
            return result;
        }

        /// <summary>
        /// Closes the opened file (stop it if is played) and give free resources.
        /// </summary>
        public override bool CloseMedia()
        {
            bool result = false;

            if (initialized)
            {

                Stop();
                result = true;

            }

            // Time and duration are reset and the temp copy is deleted even when the player is not
            // initialized.
            currentTime = 0;
            duration = 0;

            try
            {
                if (File.Exists(tempFileName))
                {
                    File.Delete(tempFileName);
                }

            }
            catch (System.Exception)
            {

            }

            tempFileName = "";
            return result;
        }

        /// <summary>
        /// Plays/stops the current file.
        /// </summary>
        /// <returns>true if successful</returns>
        public override bool TogglePlayPause()
        {
            bool result = false;

            if (initialized)
            {
                if (soundPlayer.IsLoadCompleted)
                {
                    if (playing)
                    {
                        playing = false;
                        // There is no real pause: stopping rewinds, so the next play starts from
                        // the beginning.
                        soundPlayer.Stop();
                        RaiseEvent(StoppedEvent, 0);
                        currentTime = 0;
                        
                    }
                    else
                    {
                        playing = true;
                        soundPlayer.Play();
                        RaiseEvent(PlayingEvent, 0);
                    }

                    result = true;
                }

            }

            // Throws if Initialize failed, because the timer is created only on success.
            timer.Enabled = playing;
            return result;
        }

        /// <summary>
        /// Pauses the current file.
        /// </summary>
        public override bool Pause()
        {
            bool result = false;

            // SoundPlayer cannot pause, so Pause is the same as Stop and raises StoppedEvent, not
            // a paused event.
            result = Stop();

            return result;
        }

        /// <summary>
        /// Stops the current file.
        /// </summary>
        public override bool Stop()
        {
            bool result = false;

            if (initialized)
            {
                if (soundPlayer.IsLoadCompleted)
                {
                    soundPlayer.Stop();
                    RaiseEvent(StoppedEvent, 0);
                    result = true;

                }
            }

            playing = false;

            // timer is null when Initialize failed, so Stop throws in that state.
            timer.Enabled = false;
            currentTime = 0;

            return result;
        }

        /// <summary>
        /// Sets the new video coordinates.
        /// </summary>
        public override void UpdateVideoBounds(System.Drawing.Rectangle rcVideo)
        {

        }

        /// <summary>
        /// Sets a new play position.
        /// </summary>
        /// <param name="newPosition"></param>
        public override void Seek(int newPosition)
        {

        }

        private bool IsMixerAvailable()
        {
            if (null != mixer && mixer.Available)
            {
                return true;
            }

            return false;
        }

        #region PROPERTIES

        /// <summary>
        /// Flag that indicate if we have volume control.
        /// </summary>
        public override bool HasVolume
        {
            get { return hasVolume; }
        }

        /// <summary>
        /// Minimum value for volume level for the current stream.
        /// </summary>
        public override int MinimumVolume
        {
            get { return minVolume; }
        }

        /// <summary>
        /// Maximum value for volume level for the current stream.
        /// </summary>
        public override int MaximumVolume
        {
            get { return maxVolume; }
        }

        /// <summary>
        /// Gets/sets the value for current volume level.
        /// </summary>
        public override int Volume
        {
            get
            {
                if (IsMixerAvailable())
                {
                    volume = (int)mixer.Volume;
                    return volume;
                }

                return 0;
            }
            set
            {
                if (IsMixerAvailable())
                {
                    mixer.Volume = value;
                }
            }
        }

        /// <summary>
        /// Flag that indicate if we have mute control and if the sound is muted.
        /// </summary>
        public override bool Mute
        {
            get
            {
                return (IsMixerAvailable() && mixer.Mute);
            }
            set
            {
                if (IsMixerAvailable())
                {
                    mixer.Mute = value;
                }
            }
        }

        /// <summary>
        /// Flag for detect for what type of media player is open.
        /// </summary>
        public override bool MediaHasVideo
        {
            get
            {
                return false;

            }
        }

        /// <summary>
        /// Flag that control the visibility of current media from the player.
        /// </summary>   
        public override bool ShowVideo
        {
            set
            {
                showVideo = value;
            }
        }

        /// <summary>
        /// Returns the video size if the opened stream contain video.
        /// </summary>
        public override System.Drawing.Size VideoSize
        {
            get
            {
                return new System.Drawing.Size (0,0);
            }
        }
        /// <summary>
        /// Returns the video size if the opened stream contain video.
        /// </summary>
        public override System.Drawing.Size OriginalVideoSize
        {
            get
            {
                return new System.Drawing.Size (0, 0);
            }
        }

        /// <summary>
        /// Returns info about the current state of the player: play/false.
        /// </summary>
        public override bool IsPlaying
        {
            get
            {
                return playing;
            }
        }

        #endregion

        
        #region DURATION

        /// <summary>
        /// Flag that indicate if we have duration control.
        /// </summary>
        public override bool HasDuration
        {
            get
            {
                // Always true, so the position slider stays active even for a file whose duration
                // rounds to 0.
                return true;
            }
        }

        /// <summary>
        /// Minimum value that the player can move time
        /// </summary>
        public override int MinimumDuration
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Maximum value that the player can move time
        /// </summary>
        public override int MaximumDuration
        {
            get
            {
                return duration;
            }
        }

        /// <summary>
        /// Current time postition in seconds.
        /// </summary>
        public override int CurrentDuration
        {
            get
            {
                return currentTime;
            }
        }

        /// <summary>
        /// Total length of ducation in seconds.
        /// </summary>
        public override int Duration
        {
            get
            {
                return duration;
            }
        }

        private void OnTimerTick(object sender, System.EventArgs e)
        {
            // HasDuration is always true here, so only initialized matters.
            if (initialized && HasDuration)
            {
                currentTime++;
                Logger.Warning(string.Format("WavPlayer.timer_Tick  current time={0} sec   max time={1} sec",
                    currentTime, duration));

                // Ends by elapsed seconds rather than by the sound finishing. A zero duration ends
                // on the first tick, and a tick of drift can cut off or overrun the real audio
                // end.
                if (currentTime >= duration)
                {

                    playing = false;
                    timer.Enabled = false;
                    // EndedEvent fires after playing is cleared and before currentTime resets; the
                    // sound itself is not stopped here.
                    RaiseEvent(EndedEvent, 0);
                    currentTime = 0;
                    

                }
                else
                {
                    RaiseEvent(PositionEvent, currentTime);
                }
            }
        }


        public static global::App.Obex.ILogger Logger
        {
            get
            {
                return logger;
            }
        }


        /// <summary>
        /// logger category
        /// </summary>
        public static string LoggerCategory
        {
            get
            {
                return loggerCategory;
            }
        }

        #endregion

    }
}
