using System;
using System.Collections.Generic;
using App.Localization;
using App.Logging;
using Connections;
using Quasato.Connection;

namespace ConnectionParameters
{
	public partial class ShortcutForm
	{
		/// <summary>
		/// The shortcut dialog, for a new shortcut or, once ShortcutToModify is given, for an
		/// existing one. A typed application is a program (quoted when its path holds spaces)
		/// followed by its arguments.
		/// </summary>
		public ShortcutForm()
		{
			InitializeComponent();
			applicationPattern = "^\\s*(?:\"(?<prg>[^\"]+)\"|(?<prg>\\S+))\\s*(?<args>.*)$";
			ControlLocalizer.Localize(Localizer2.Localizer, this);
		}

		/// <summary>
		/// Fills the application kinds and the connections (none first, then the profiles of the
		/// connection manager), then shows the shortcut being modified, if any.
		/// </summary>
		private void OnFormLoad(object sender, EventArgs e)
		{
			comboBoxTypeOfApplication.Items.Clear();
			comboBoxTypeOfApplication.Items.Add(Localizer2.GetString("LB_STANDARD_APPLICATION"));
			comboBoxTypeOfApplication.Items.Add(Localizer2.GetString("LB_INTERNET_APPLICATION"));
			comboBoxTypeOfApplication.Items.Add(Localizer2.GetString("LB_MESSAGE_APPLICATION"));
			comboBoxTypeOfApplication.SelectedIndex = 0;

			comboBoxAssociatedConnection.Items.Clear();
			comboBoxAssociatedConnection.Items.Add(new ConnectionItem());
			IConnectionManager manager = ConnectionManagerHolder.GetConnectionManager(true);
			List<ConnectionProfile> profiles = manager != null ? manager.ListProfiles() : null;
			if (profiles != null)
			{
				foreach (ConnectionProfile profile in profiles)
				{
					comboBoxAssociatedConnection.Items.Add(new ConnectionItem(profile));
				}
			}
			comboBoxAssociatedConnection.SelectedIndex = 0;
			radioButtonAssociatedConnectionNone.Checked = true;

			if (shortcutToModify != null)
			{
				LoadShortcut(shortcutToModify);
			}
		}
	}
}
