using System;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
	public partial class ExpertSettings
	{
		/// <summary>
		/// Texts in the user's language.
		/// </summary>
		private void LoadResource()
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
		}

		/// <summary>
		/// A change of the connection choices counts as a change of the refresh information, as
		/// the Bluetooth choice does.
		/// </summary>
		private void LowSignalPopup_CheckedChanged(object sender, EventArgs e)
		{
			mRefreshInfoChanged = true;
		}
	}
}
