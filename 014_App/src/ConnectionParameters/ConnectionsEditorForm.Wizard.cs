using System;
using System.Windows.Forms;
using Quasato.Connection;

namespace ConnectionParameters
{
	public partial class ConnectionsEditorForm
	{
		/// <summary>
		/// Goes on along the wizard. From the connection choice, the pages that follow are laid
		/// down in pageHistory: a new fast or standard connection goes straight to its parameters,
		/// a predefined one to the profiles list (the wizard then ends there), a copy of a
		/// predefined one to the profiles list and then its parameters. From the profiles list, the
		/// chosen profile is copied and shown on the parameters page.
		/// </summary>
		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			if (currentPage == SettingsPage.ConnectionSelector)
			{
				pageHistory.Clear();
				pageHistory.Add(SettingsPage.ConnectionSelector);
				switch (ConnectionMaker)
				{
					case ConnectionChoice.NewConnectionFast:
						EditedConnectionProfile = new ProfilesToUpdate(new ConnectionProfileUmtsEdgeGprs(), null);
						pageParameters.DisplayConnectionProfileValues();
						pageHistory.Add(SettingsPage.ConnectionParameters);
						break;
					case ConnectionChoice.NewConnectionStandard:
						EditedConnectionProfile = new ProfilesToUpdate(new ConnectionProfileGsm(), null);
						pageParameters.DisplayConnectionProfileValues();
						pageHistory.Add(SettingsPage.ConnectionParameters);
						break;
					case ConnectionChoice.UsePredefined:
						// Choosing predefined profiles leaves the wizard from the profiles list.
						ConnectionMaker = ConnectionChoice.ExiteFromStandard;
						pageHistory.Add(SettingsPage.ProfilesSelector);
						break;
					case ConnectionChoice.CopyAndModifyPredefined:
						pageHistory.Add(SettingsPage.ProfilesSelector);
						pageHistory.Add(SettingsPage.ConnectionParameters);
						break;
					default:
						return;
				}
			}
			else if (currentPage == SettingsPage.ProfilesSelector)
			{
				if (!pageProfiles.CollectSelectedProfiles())
				{
					return;
				}
				ConnectionProfile profile = ProfilesSelection.LoadProfile((ProfileEntry) pageProfiles.UsePredefinedProfiles[0]);
				if (profile == null)
				{
					return;
				}
				EditedConnectionProfile = new ProfilesToUpdate(profile, null);
				pageParameters.DisplayConnectionProfileValues();
			}
			if (pageIndex + 1 < pageHistory.Count)
			{
				pageIndex++;
				PageWizard = (SettingsPage) pageHistory[pageIndex];
			}
		}

		/// <summary>
		/// A profile that did not validate keeps the wizard open on its page.
		/// </summary>
		private void FormConnectionsEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK && hasError)
			{
				e.Cancel = true;
				hasError = false;
			}
		}

		/// <summary>
		/// The wizard, centred on the settings, stays on the screen.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			M.Metrics.KeepOnScreen(this);
			base.OnShown(e);
		}

		/// <summary>
		/// The pages take the wizard's colours. On a network page that the caller opened with no
		/// page chosen, the wizard starts on the parameters of a new network connection.
		/// </summary>
		private void FormConnectionsEditor_Load(object sender, System.EventArgs e)
		{
			pageConnectionSelector.BackColorDlg = BackColor;
			pageProfiles.BackColor = BackColor;
			pageParameters.BackColor = BackColor;
			if (isNetworkPage && panel.Controls.Count == 0)
			{
				ConnectionMaker = ConnectionChoice.NewConnectionNetwork;
				EditedConnectionProfile = new ProfilesToUpdate(new ConnectionProfileWirelessLan(), null);
				pageParameters.DisplayConnectionProfileValues();
				pageHistory.Add(SettingsPage.ConnectionParameters);
				PageWizard = SettingsPage.ConnectionParameters;
			}
		}
	}
}
