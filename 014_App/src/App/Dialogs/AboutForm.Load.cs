using System;
using System.Reflection;
using System.Windows.Forms;
using App.Localization;
using App.Logging;

namespace App.Dialogs
{
	public partial class AboutForm
	{
		/// <summary>
		/// Translates the texts and, unless a caller set a message, shows the program's name and
		/// version.
		/// </summary>
		private void OnAboutLoad(object sender, EventArgs e)
		{
			if (Localizer2.Localizer != null)
			{
				ControlLocalizer.Localize(Localizer2.Localizer, this);
			}
			if (this.messageBox.TextLength == 0)
			{
				Version version = Assembly.GetExecutingAssembly().GetName().Version;
				this.messageBox.Text = string.Format("{0}\n{1} {2}", ErrorDialog.Translate("LB_APP"), ErrorDialog.Translate("LB_VERSION"), version);
			}
		}
	}
}
