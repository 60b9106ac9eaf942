namespace App.Callbacks
{
	/// <summary>
	/// The codes that the media players raise with PlayerEvent (PlayerEventArgs.Mode).
	/// </summary>
	public enum PlaybackMode
	{
		Play = 5,
		Pause = 6,
		Stop = 7,
		EndOfMovie = 8,
		MoviePosition = 9
	}
}
