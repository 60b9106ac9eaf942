namespace App.Logging
{
	/// <summary>
	/// Settings of the program's general page.
	/// </summary>
	public class GeneralSettings
	{
		/// <summary>
		/// What the program opens when a phone connects (the preferences' action when a phone is
		/// discovered).
		/// </summary>
		public enum RadioAction
		{
			None = 0,
			PhoneExplorer = 1,
			SmartSync = 2,
			Dialer = 3
		}
	}
}
