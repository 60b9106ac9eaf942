using System;

namespace App.Modem
{
	/// <summary>
	/// Provides data for the <see cref="Devices.MediaPlayerBase.PlayerEvent" /> event.
	/// </summary>
	public class PlayerEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of <see cref="PlayerEventArgs" />.
		/// </summary>
		/// <param name="mode">The event code.</param>
		/// <param name="value">The value associated with the event.</param>
		public PlayerEventArgs(int mode, int value)
		{
			// Mode selects the kind of event. Value is used only by some modes, such as the
			// position in mode 9, and is 0 otherwise.
			m_Mode = mode;
			m_Value = value;
		}
		
		/// <summary>
		/// Representing the event key of <see cref="Devices.MediaPlayerBase.PlayerEvent" /> event.
		/// </summary>
		public int Mode
		{
			get
			{
				return m_Mode;
			}
		}
		
		/// <summary>
		/// Representing the event value of <see cref="Devices.MediaPlayerBase.PlayerEvent" /> event.
		/// </summary>
		public int Value
		{
			get
			{
				return m_Value;
			}
		}

		private int m_Value;
		private int m_Mode;
	}
}
