using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

// Logger.
using App.Obex;
using App.Contacts2;

// Media-player.
using Devices;
using App.Device;

namespace App.Contacts.Sim
{
	public class GenericMediaPlayer : MediaPlayerBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of <see cref="GenericMediaPlayer"/>.
		/// </summary>
		public GenericMediaPlayer()
		{
		}
		#endregion

		#region Public Methods
		
		#region Overridden from MediaPlayerBase
		
		/// <summary>
		/// Implements <see cref="MediaPlayerBase.Initialize"/>.
		/// 
		/// See also <see cref="MediaPlayerBase.Initialize"/>.
		/// </summary>
		/// <param name="loggerIdentifier"></param>
		/// <param name="parent"></param>
		/// <param name="rcVideo"></param>
		/// <param name="mixer"></param>
		/// <returns>Must only return 1 on success, any other value will be returned "as is".</returns>
		public override long Initialize
			(
				int loggerIdentifier, 
				UserControl parent, 
				Rectangle rcVideo, 
				AudioMixer mixer
			)
		{
			// Starts at 3, which means not initialized. No path in this method sets it to 1, so 3
			// is always returned.
			long result = 3L;		// Guilty unless proven innocent...
			
			// Check the incoming parameters.
			try
			{
				// Get/Set logger if not set...
				if (m_Logger == null)
				{
					// The logger is static and shared by all instances. It is fetched once and
					// then reused.
					m_Logger = Log.GetLogger(LoggerCategory);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("GenericPlayer.Initialize: " + e.Message);
				// If logger setup throws, the method returns before any logging, because the
				// logger may be missing.
				return result;
			}
			
			// OK.
			if (result == 1L)
			{
				Logger.Warning("GenericPlayer component is initialized.");
			}
			else
			{
				Logger.Warning("GenericPlayer component is not initialized.");
			}

			// Done.
			return result;
		}
		

		/// <summary>
		/// Implements <see cref="MediaPlayerBase.Release"/>.
		/// 
		/// See also <see cref="MediaPlayerBase.Release"/>.
		/// </summary>
		/// <returns>Must only return 1 on success, any other value will be returned "as is".</returns>
		public override long Release()
		{
			// This always returns 3, which is the not-initialized code used by the DirectX player.
			return 3L;
		}
		
		#endregion

		// Called by Dispose() in MediaPlayerBase.
		protected override void ReleaseResources(bool calledByUser)
		{
			// Nothing unmanaged to dispose of.
			this.Release();
		}

		/// <summary>
		/// Implements <see cref="MediaPlayerBase.Open(string)"/>.
		/// 
		/// See also <see cref="MediaPlayerBase.Open(string)"/>.
		/// </summary>
		/// <param name="fileName">Relative or absolute path.</param>
		/// <returns>Must only return true on success, false on any failure.</returns>
		public override bool Open(string fileName)
		{
			return false;
		}

		/// <summary>
		/// Implements <see cref="MediaPlayerBase.CloseMedia"/>.
		/// 
		/// See also <see cref="MediaPlayerBase.CloseMedia"/>.
		/// </summary>
		/// <returns>Must only return true on success, false on any failure.</returns>
		public override bool CloseMedia()
		{
			return false;
		}

		/// <summary>
		/// Implements <see cref="MediaPlayerBase.TogglePlayPause" />.
		/// 
		/// See also <see cref="MediaPlayerBase.TogglePlayPause" />.
		/// </summary>
		/// <returns>Must only return true on success, false on any failure.</returns>
		public override bool TogglePlayPause()
		{
			return false;
		}

		/// <summary>
		/// Implements <see cref="MediaPlayerBase.Pause" />.
		/// 
		/// See also <see cref="MediaPlayerBase.Pause" />.
		/// </summary>
		/// <returns>Must only return true on success, false on any failure.</returns>
		public override bool Pause()
		{
			return false;
		}

		/// <summary>
		/// Implements <see cref="MediaPlayerBase.Stop" />.
		/// 
		/// See also <see cref="MediaPlayerBase.Stop" />.
		/// </summary>
		/// <returns>Must only return true on success, false on any failure.</returns>
		public override bool Stop()
		{
			return false;
		}

		/// <summary>
		/// Implements <see cref="MediaPlayerBase.UpdateVideoBounds" />.
		/// 
		/// See also <see cref="MediaPlayerBase.UpdateVideoBounds" />.
		/// </summary>
		/// <param name="rcVideo">The video area.</param>
		public override void UpdateVideoBounds(Rectangle rcVideo)
		{
		}

		/// <summary>
		/// Implements <see cref="MediaPlayerBase.Seek" />.
		/// 
		/// See also <see cref="MediaPlayerBase.Seek" />.
		/// </summary>
		/// <param name="newPosition">The new position.</param>
		public override void Seek(int newPosition)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether the player has a volumetrackbar.
		/// </summary>
		public override bool HasVolume
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the minimum volume.
		/// </summary>
		public override int MinimumVolume
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets the maximum volume.
		/// </summary>
		public override int MaximumVolume
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the player has a positiontrackbar.
		/// </summary>
		public override bool HasDuration
		{
			get
			{
				// Reports true even though the minimum, maximum and current values are all 0.
				return true;
			}
		}

		/// <summary>
		/// Gets the minimum duration.
		/// </summary>
		public override int MinimumDuration
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets the maximum duration.
		/// </summary>
		public override int MaximumDuration
		{
			get
			{
				return 0;
			}
		}

		// Used by trackbar.
		public override int CurrentDuration
		{
			get
			{
				return 0;
			}
		}
		// Used to reveal the current duration in the infobox.
		public override int Duration
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets or sets the volume.
		/// </summary>
		public override int Volume
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the mute status.
		/// </summary>
		public override bool Mute
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets a value indicating whether the media has video.
		/// </summary>
		public override bool MediaHasVideo
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Sets whether the video should be visible.
		/// </summary>
		public override bool ShowVideo
		{
			set
			{
			}
		}

		/// <summary>
		/// Gets the current whole size of the video.
		/// </summary>
		public override Size VideoSize
		{
			get
			{
				return new Size(0, 0);
			}
		}

		/// <summary>
		/// Gets the original whole size of the video.
		/// </summary>
		public override Size OriginalVideoSize
		{
			get
			{
				return new Size(0, 0);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the player is playing something.
		/// </summary>
		public override bool IsPlaying
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Access to logger object.
		/// </summary>
		public static ILogger Logger
		{
			get
			{
				return m_Logger;
			}
		}
		
		/// <summary>
		/// Simple access to component identifier.
		/// </summary>
		public static string LoggerCategory
		{
			get
			{
				return "GenericPlayer";
			}
		}
		
		#endregion

		#region Member Variables

		/// <summary>
		/// This is null until Initialize succeeds in getting a logger, so Logger can return null
		/// before then.
		/// </summary>
		private static ILogger m_Logger = null;

		#endregion
	}
}
