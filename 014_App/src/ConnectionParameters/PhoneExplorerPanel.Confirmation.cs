using System.Windows.Forms;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
	public partial class PhoneExplorerPanel
	{
		/// <summary>
		/// Texts in the user's language.
		/// </summary>
		private void LocalizeControls()
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
		}

		/// <summary>
		/// Once the panel shows, a change of update mode is made only when the user confirms it.
		/// </summary>
		private bool ConfirmChanges()
		{
			if (!loaded)
			{
				return true;
			}
			return MessageBox.Show(this, Localizer2.GetString("MG_CONFIRM_UPDATE_MODE"), Localizer2.GetString("LB_SETTINGS"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}
	}
}
