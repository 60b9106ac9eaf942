using System;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using DORRITIX.Software.SystemTools.Log;
using Quasato.Connection;

namespace ConnectionParameters
{
    public partial class ConnectionNetworkPage
    {
        public ConnectionNetworkPage()
        {
            InitializeComponent();
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.listviewProfiles.SelectedIndexChanged += new EventHandler(this.OnProfileSelectionChanged);
            this.listviewProfiles.DoubleClick += new EventHandler(this.OnModifyConnectionClicked);
        }

        /// <summary>
        /// Shows the network (wireless LAN) profiles this page holds.
        /// </summary>
        protected override void OnSortIndexChanged(int indexSel)
        {
            FillProfiles(CurrentProfiles(delegate(ConnectionProfile profile) { return profile is ConnectionProfileWirelessLan; }));
            OnProfileSelectionChanged(this, EventArgs.Empty);
        }

        private void OnProfileSelectionChanged(object sender, EventArgs e)
        {
            bool selected = listviewProfiles.SelectedItems.Count != 0;
            buttonModifyConnection.Enabled = selected;
            buttonRemoveConnection.Enabled = selected;
            buttonSetDefault.Enabled = selected && !DisableButtonDefault;
        }

        /// <summary>
        /// Edits the profile of that name.
        /// </summary>
        private void EditProfile(string iProfileName)
        {
            SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Debug, string.Format("ConnectionNetwork: Modify profile {0}.", iProfileName));
            ModifyProfile(iProfileName);
        }

        /// <summary>
        /// Makes the selected profile the default one.
        /// </summary>
        private void OnSetDefaultProfile(object sender, EventArgs e)
        {
            if (SelectedProfileName != null)
            {
                SetDefaultProfile(SelectedProfileName);
                RefreshConnectionList();
            }
        }

        /// <summary>
        /// Removes the selected profile.
        /// </summary>
        private void OnRemoveProfile(object sender, EventArgs e)
        {
            if (SelectedProfileName != null)
            {
                SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Debug, string.Format("ConnectionNetwork: Remove profile {0}.", SelectedProfileName));
                RemoveProfileByName(SelectedProfileName);
                RefreshConnectionList();
            }
        }
    }
}
