namespace Wispr
{
	using System;
	using App.Localization;
	using App.Logging;

	public partial class WisprCredentialsDialog
	{
		/// <summary>
		/// Texts in the user's language; the login is typed first.
		/// </summary>
		private void DWISPrSettings_Load(object sender, EventArgs e)
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			this.tbWisprLogin.Focus();
		}
	}
}
