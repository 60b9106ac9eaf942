using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
	public partial class FileSyncSettingsControl
	{
		/// <summary>
		/// Texts in the user's language; the state of "display hidden files" is kept so that a
		/// change can be told.
		/// </summary>
		private void LoadFilesSettings()
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			initialDisplayHiddenFiles = checkBoxDisplayHiddenFiles.Checked;
		}
	}
}
