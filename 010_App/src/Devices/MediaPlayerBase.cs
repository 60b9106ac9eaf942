/*
 * Defines the abstract contract for media players. Lifecycle calls return long status codes, open,
 * close and transport calls return bool, and the capability properties are mostly read-only.
 * Subclasses report changes through RaiseEvent, which wraps a mode code and a value in
 * PlayerEventArgs for PlayerEvent subscribers. Dispose forwards to the subclass's ReleaseResources
 * with calledByUser set to true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using App.Device;
using App.Modem;

namespace Devices
{
	/// <summary>
	/// Base class of all media players.
	/// </summary>
	public abstract class MediaPlayerBase : IDisposable
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of <see cref="MediaPlayerBase"/>.
		/// </summary>
		protected MediaPlayerBase()
		{
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised when the state or the position of the player changes.
		/// </summary>
		public event EventHandler<PlayerEventArgs> PlayerEvent;

		#endregion

		#region Abstract Methods

		public abstract long Initialize(int loggerIdentifier, UserControl parent, Rectangle rcVideo, AudioMixer mixer);
		public abstract long Release();
		public abstract bool Open(string fileName);
		public abstract bool CloseMedia();
		public abstract bool TogglePlayPause();
		public abstract bool Pause();
		public abstract bool Stop();
		public abstract void UpdateVideoBounds(Rectangle rcVideo);
		public abstract void Seek(int newPosition);

		// Called by Dispose.
		protected abstract void ReleaseResources(bool calledByUser);

		#endregion

		#region Abstract Properties

		public abstract bool HasVolume { get; }
		public abstract int MinimumVolume { get; }
		public abstract int MaximumVolume { get; }
		public abstract bool HasDuration { get; }
		public abstract int MinimumDuration { get; }
		public abstract int MaximumDuration { get; }
		public abstract int CurrentDuration { get; }
		public abstract int Duration { get; }
		public abstract int Volume { get; set; }
		public abstract bool Mute { get; set; }
		public abstract bool MediaHasVideo { get; }
		public abstract bool ShowVideo { set; }
		public abstract Size VideoSize { get; }
		public abstract Size OriginalVideoSize { get; }
		public abstract bool IsPlaying { get; }

		#endregion

		#region Protected Methods

		// Sends the player event to all listeners.
		protected void RaiseEvent(int mode, int value)
		{
			// The null check skips raising when nobody has subscribed, since invoking a null
			// delegate would throw.
			if (PlayerEvent != null)
			{
				PlayerEvent(this, new PlayerEventArgs(mode, value));
			}
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			// Always passes true. No finalizer is declared here that would call ReleaseResources
			// with false.
			this.ReleaseResources(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
