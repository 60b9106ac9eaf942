namespace App.VCardMessaging
{
	internal partial class WindowsMobileDevice
	{
		/// <summary>
		/// The one port of the handheld: its RAPI link.
		/// </summary>
		protected RapiPortInfo rapiPort;
	}
}
