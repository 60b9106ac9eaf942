/*
 * A media player that plays files through a QuickTime wrapper and places its video in a host
 * control on the parent. Initialize creates the wrapper and the host and subscribes to the
 * wrapper's status events. Open copies the file to a temp path and opens that copy, recording
 * duration, volume support and video size. Playback needs a background thread that keeps calling
 * the wrapper's Idle method, so play starts this thread while pause, stop, close and end of movie
 * abort it. Status callbacks turn end-of-movie and time updates into the base class's Ended and
 * Position events.
 */
namespace CellBroadcast
{
	public class QuickTimePlayer : global::Devices.MediaPlayerBase
	{
		public const int EndOfMovieEvent = 256;
		public const int TimeUpdateEvent = 512;
		
		private const int PlayingEvent = 5;
		private const int PausedEvent = 6;
		private const int StoppedEvent = 7;
		private const int EndedEvent = 8;
		private const int PositionEvent = 9;
		
		/// <summary>
		/// Runs IdleLoop. Initialize creates this thread without starting it; TogglePlayPause
		/// replaces it with a newly started thread each time play begins.
		/// </summary>
		private System.Threading.Thread idleThread;
		private global::QtimeWrapper.Qtw qtWrapper;
		private bool initialized;
		private bool hasVolume;
		private int minVolume;
		private int maxVolume;
		private bool hasDuration;
		private int minDuration;
		private int maxDuration;
		private int volume;
		/// <summary>
		/// Divisor that turns maxDuration and currentPosition back into the wrapper's units. Open
		/// sets it to 10 when the movie duration is below 1 and to 1 otherwise.
		/// </summary>
		private int durationScale;
		private int currentPosition;
		private System.Drawing.Size videoSize;
		private bool playing;
		private bool hasVideo;
		private global::App.Device.AudioMixer mixer;
		private global::CountedFields.VideoHost videoHost;
		private System.Windows.Forms.UserControl parentControl;
		/// <summary>
		/// Area the video host last occupied. UpdateVideoBounds paints it black before moving the
		/// host.
		/// </summary>
		private System.Drawing.Rectangle lastVideoRect;
		
		/// <summary>
		/// Returns 1 on success and 2 if already initialized. It returns 3 when the parent is null,
		/// when the wrapper fails to initialize, or when any exception is thrown (the exception is
		/// swallowed). All controls are cleared from the parent, and a new video host replaces any
		/// earlier one.
		/// </summary>
		public override long Initialize(int loggerIdentifier, System.Windows.Forms.UserControl parent, System.Drawing.Rectangle rcVideo, global::App.Device.AudioMixer mixer)
		{
			long result = 3L;
			
			if (false == initialized) {
				if (null != mixer) {
					this.mixer = mixer;
				}
				
				hasVolume = false;
				minVolume = 0;
				maxVolume = 0;
				hasDuration = false;
				minDuration = 0;
				maxDuration = 0;
				idleThread = null;
				
				try {
					qtWrapper = new global::QtimeWrapper.Qtw();
					
					if (null != qtWrapper) {
						qtWrapper.AutoPlay = false;
						
						if (null != parent) {
							parent.Controls.Clear();
							
							if (null != videoHost) {
								videoHost.Dispose();
							}
							
							parentControl = parent;
							videoHost = new global::CountedFields.VideoHost();
							
							if (null != videoHost && null != parent) {
								parent.Controls.Add(videoHost);
							}
							
							// The wrapper draws into the host's window handle, so the host must be
							// created and added to the parent before this call.
							initialized = qtWrapper.Initialize(videoHost.Handle, rcVideo.Left, rcVideo.Top);
							
							if (initialized) {
								idleThread = new System.Threading.Thread(IdleLoop);
								idleThread.IsBackground = true;
								idleThread.Name = "QTPlayer.Initialize";
								
								if (this.IsMixerAvailable()) {
									volume = this.mixer.Volume;
									hasVolume = true;
									minVolume = 0;
									maxVolume = 100;
								}
								
								qtWrapper.Status += this.OnQtStatus;
								result = 1L;
							}
						}
					}
				} catch (System.Exception) {
				}
			} else {
				result = 2L;
			}
			
			return result;
		}
		
		/// <summary>
		/// Returns 1 whenever a wrapper exists, even one that never initialized, and 3 otherwise.
		/// It stops playback, disposes the host, aborts the idle thread, uninitializes and drops
		/// the wrapper, and deletes the temp copy.
		/// </summary>
		public override long Release()
		{
			if (null != qtWrapper) {
				qtWrapper.Stop();
				
				if (null != videoHost) {
					videoHost.Dispose();
				}
				
				if (null != idleThread) {
					idleThread.Abort();
				}
				
				// Clearing the flag before Uninitialize makes IdleLoop skip further Idle calls.
				initialized = false;
				qtWrapper.Uninitialize();
				
				if (null != qtWrapper.Status) {
					qtWrapper.Status -= this.OnQtStatus;
				}
				
				qtWrapper = null;
				
				try {
					if (System.IO.File.Exists(tempFileName)) {
						System.IO.File.Delete(tempFileName);
					}
					
				} catch (System.Exception) {
				}
				
				tempFileName = "";
				return 1L;
			}
			
			return 3L;
		}
		
		protected override void ReleaseResources(bool calledByUser)
		{
			this.Release();
		}
		
		/// <summary>
		/// Resets all per-media state, then copies the file to a unique temp directory under a name
		/// made from the current tick count, keeping the extension. A failed copy returns false
		/// before the wrapper is touched. The movie itself is opened from the copy, which
		/// CloseMedia and Release delete.
		/// </summary>
		public override bool Open(string fileName)
		{
			bool result = false;
			this.CloseMedia();
			hasVolume = false;
			hasDuration = false;
			minDuration = 0;
			maxDuration = 0;
			durationScale = 1;
			videoSize = new System.Drawing.Size(0, 0);
			currentPosition = 0;
			hasVideo = false;
			
			try {
				string tempPath = System.IO.Path.Combine(global::App.Configuration.FileHelper.GetUniqueTempDir, System.DateTime.Now.Ticks.ToString());
				
				tempFileName = tempPath + System.IO.Path.GetExtension(fileName);
				System.IO.File.Copy(fileName, tempFileName, true);
			} catch (System.Exception) {
				return false;
			}
			
			if (null != qtWrapper && initialized) {
				qtWrapper.AutoPlay = false;
				
				if (qtWrapper.OpenMovie(tempFileName)) {
					// For a duration of 120, hasDuration is true, the scale is 1 and maxDuration
					// is 120. For a duration of 0, hasDuration stays false, the scale becomes 10
					// and maxDuration is 0.
					if (0 < qtWrapper.MovieDuration) {
						hasDuration = true;
					}
					
					if (1 > qtWrapper.MovieDuration) {
						durationScale = 10;
					}
					
					maxDuration = qtWrapper.MovieDuration * durationScale;
					
					if (qtWrapper.CanChangeVolume()) {
						hasVolume = true;
						// Sets the movie's own volume to its maximum. The Volume property then
						// changes the level through the mixer instead.
						qtWrapper.SetVolume(qtWrapper.GetMaxVolume());
					}
					
					videoSize.Width = qtWrapper.VideoWidth;
					videoSize.Height = qtWrapper.VideoHeight;
					
					if ((0 < videoSize.Width) && (0 < videoSize.Height)) {
						hasVideo = true;
					}
					
					result = true;
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Returns true whenever a wrapper exists. It stops the movie, aborts the idle thread,
		/// hides the host, closes the movie and deletes the temp copy.
		/// </summary>
		public override bool CloseMedia()
		{
			if (null != qtWrapper) {
				qtWrapper.Stop();
				
				if (null != idleThread) {
					idleThread.Abort();
				}
				
				playing = false;
				
				if (null != videoHost) {
					videoHost.Visible = false;
				}
				
				qtWrapper.CloseMovie();
				
				try {
					if (System.IO.File.Exists(tempFileName)) {
						System.IO.File.Delete(tempFileName);
					}
					
				} catch (System.Exception) {
				}
				
				tempFileName = "";
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// When playing, this pauses the movie, aborts the idle thread and raises Paused rather
		/// than Stopped. Otherwise it starts a fresh idle thread before calling Play.
		/// </summary>
		public override bool TogglePlayPause()
		{
			bool result = false;
			
			if (null != qtWrapper) {
				if (playing) {
					qtWrapper.Stop();
					idleThread.Abort();
					playing = false;
					this.RaiseEvent(QuickTimePlayer.PausedEvent, 0);
				} else {
					if (null != idleThread && idleThread.IsAlive) {
						idleThread.Abort();
					}
					
					int attempts = 0;
					
					// Waits for the aborted thread to end, checking up to 10 times with 500 ms
					// between checks, so about 5 seconds at most. It then goes on regardless.
					while (null != idleThread && idleThread.IsAlive && (10 > attempts)) {
						++attempts;
						System.Threading.Thread.Sleep(500);
					}
					
					idleThread = new System.Threading.Thread(IdleLoop);
					idleThread.IsBackground = true;
					idleThread.Name = "QTPlayer.Play";
					idleThread.Start();
					qtWrapper.Play();
					playing = true;
					this.RaiseEvent(QuickTimePlayer.PlayingEvent, 0);
				}
				
				result = true;
			}
			
			return result;
		}
		
		public override bool Pause()
		{
			bool result = false;
			
			if (null != qtWrapper) {
				if (playing) {
					qtWrapper.Stop();
					idleThread.Abort();
					playing = false;
					this.RaiseEvent(QuickTimePlayer.PausedEvent, 0);
				}
				
				result = true;
			}
			
			return result;
		}
		
		public override bool Stop()
		{
			if (null != qtWrapper) {
				qtWrapper.Stop();
				idleThread.Abort();
				this.RaiseEvent(QuickTimePlayer.StoppedEvent, 0);
				playing = false;
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Hides the host, and for media with video centres a host of the video's size inside
		/// rcVideo, then shows it again. For media without video the host stays hidden. For
		/// example, a 400x300 area at (10, 20) with a 320x240 video puts the host at (50, 50).
		/// </summary>
		public override void UpdateVideoBounds(System.Drawing.Rectangle rcVideo)
		{
			if (null != qtWrapper) {
				videoHost.Hide();
				
				if (hasVideo) {
					qtWrapper.SetLocation(0, 0);
					qtWrapper.SetSize(rcVideo.Width, rcVideo.Height);
					int width = qtWrapper.VideoWidth;
					int height = qtWrapper.VideoHeight;
					System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(parentControl.Handle);

					if (null != graphics) {
						graphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Black), lastVideoRect);
					}
					
					graphics.Dispose();
					videoHost.MinimumSize = new System.Drawing.Size(0, 0);
					videoHost.MaximumSize = new System.Drawing.Size(width, height);
					videoHost.Left = (((rcVideo.Width - width) / 2) + rcVideo.Left);
					videoHost.Top = (((rcVideo.Height - height) / 2) + rcVideo.Top);
					videoHost.Width = width;
					videoHost.Height = height;
					
					// The host's left edge is kept at least 5 pixels inside the area and its top
					// no higher than the area's top. For example, a 500-wide video in that
					// 400-wide area would compute a left of -40, which becomes 15.
					if (rcVideo.Left + 5 > videoHost.Left) {
						videoHost.Left = rcVideo.Left + 5;
					}
					
					if (rcVideo.Top > videoHost.Top) {
						videoHost.Top = rcVideo.Top;
					}
					
					lastVideoRect = new System.Drawing.Rectangle(videoHost.Left, videoHost.Top, videoHost.Width, videoHost.Height);
					videoHost.Show();
				}
			}
		}
		
		public override void Seek(int newPosition)
		{
			if (null != qtWrapper) {
				qtWrapper.MoviePosition = newPosition;
			}
		}
		
		private bool IsMixerAvailable()
		{
			if (null != mixer && mixer.Available) {
				return true;
			}
			
			return false;
		}

		public override bool HasVolume { get { return hasVolume;
}
		}

		public override int MinimumVolume { get { return minVolume;
}
		}

		public override int MaximumVolume { get { return maxVolume;
}
		}

		public override bool HasDuration { get { return hasDuration;
}
		}

		public override int MinimumDuration { get { return minDuration;
}
		}

		public override int MaximumDuration { get { return maxDuration;
}
		}

		/// <summary>
		/// Both values are divided by durationScale, which undoes the scaling applied in Open.
		/// </summary>
		public override int CurrentDuration { get { return (currentPosition / durationScale);
}
		}

		public override int Duration { get { return (maxDuration / durationScale);
}
		}
		
		public override int Volume {
			get {
				if (this.IsMixerAvailable()) {
					volume = mixer.Volume;
					return volume;
				}
				
				return 0;
			}
			set {
				if (this.IsMixerAvailable()) {
					mixer.Volume = value;
				}
			}
		}
		
		public override bool Mute {
			get {
				return (this.IsMixerAvailable() && mixer.Mute);
			}
			set {
				if (this.IsMixerAvailable()) {
					mixer.Mute = value;
				}
			}
		}

		public override bool MediaHasVideo { get { return hasVideo;
}
		}

		/// <summary>
		/// Shows or hides the movie in the wrapper and the host control together.
		/// </summary>
		public override bool ShowVideo { set { if (null != qtWrapper) {
						qtWrapper.ShowMovie(value);
					}
					
					if (null != videoHost) {
						videoHost.Visible = value;
					}
					
				}
		}

		public override System.Drawing.Size VideoSize { get { int width = 0;
				int height = 0;
				
				if (null != qtWrapper) {
					width = qtWrapper.VideoWidth;
					height = qtWrapper.VideoHeight;
				}
				
				return new System.Drawing.Size(width, height);
				
			}
		}

		public override System.Drawing.Size OriginalVideoSize { get { int width = 0;
				int height = 0;
				
				if (null != qtWrapper) {
					width = qtWrapper.OriginalVideoWidth;
					height = qtWrapper.OriginalVideoHeight;
				}
				
				return new System.Drawing.Size (width, height);
				
			}
		}

		public override bool IsPlaying { get { return playing;
}
		}
		
		/// <summary>
		/// Handles the wrapper's status callbacks. End of movie stops playback, raises Ended and
		/// aborts the idle thread. A time update stores min as the current position and raises
		/// Position with it. Any other event code is only traced.
		/// </summary>
		private void OnQtStatus(int qtevent, int min, int max)
		{
			string message = string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "QTWrapper_Status: event={0}, min={1}, max={2}", qtevent, min, max);
			System.Diagnostics.Trace.WriteLine(message);
			
			switch (qtevent) {
				case QuickTimePlayer.EndOfMovieEvent:
					if (null != qtWrapper) {
						qtWrapper.Stop();
					}
					
					this.RaiseEvent(QuickTimePlayer.EndedEvent, 0);
					playing = false;
					
					if (null != idleThread) {
						idleThread.Abort();
					}
					
					System.Diagnostics.Trace.WriteLine("QTWrapper_Status(EndOfMovie)");
					break;
				case QuickTimePlayer.TimeUpdateEvent:
					currentPosition = min;
					this.RaiseEvent(QuickTimePlayer.PositionEvent, min);
					break;
			}
			
		}
		
		/// <summary>
		/// Calls the wrapper's Idle method about every millisecond while the wrapper exists and the
		/// player is initialized. The loop ends once an abort or stop has been requested on the
		/// thread.
		/// </summary>
		private void IdleLoop()
		{
			while (!(idleThread.ThreadState == System.Threading.ThreadState.AbortRequested || idleThread.ThreadState == System.Threading.ThreadState.StopRequested)) {
				System.Threading.Thread.Sleep(1);
				
				if (null != qtWrapper && initialized) {
					qtWrapper.Idle();
				}
			}
		}
		
		private string tempFileName = "";
	}
}
