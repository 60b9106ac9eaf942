using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Connections;
using Quasato.Connection;

namespace ConnectionParameters
{
    public partial class ProfileManagerBase
    {
        /// <summary>
        /// The list of the page's profiles: column 0 the state, column 1 the name (the text that
        /// MakeUniqueName compares), each row's Tag a PhonebookSettings.
        /// </summary>
        protected ListView listviewProfiles;

        public ProfileManagerBase()
        {
            this.addedProfileMap = new Dictionary<string, ProfilesToUpdate>();
            this.removedProfileMap = new Dictionary<string, ProfilesToUpdate>();
            InitializeComponent();
        }

        /// <summary>
        /// The settings' log, which the pages write to.
        /// </summary>
        protected static DORRITIX.Software.SystemTools.Log.Logger Log
        {
            get
            {
                return SettingsForm.SettingsLogger;
            }
        }

        /// <summary>
        /// Attaches each of the pools to the added profile, as AddPoolToProfile does for one.
        /// </summary>
        public virtual void AddPoolToProfile(ConnectionProfile profile, IList<ActiveSync.ControlFile> pools)
        {
            foreach (ActiveSync.ControlFile pool in pools)
            {
                AddPoolToProfile(profile, pool);
            }
        }

        /// <summary>
        /// The engine's connection manager, which keeps the profiles.
        /// </summary>
        protected static IConnectionManager Manager
        {
            get
            {
                return ConnectionManagerHolder.GetConnectionManager(true);
            }
        }

        /// <summary>
        /// The profile chosen as the default on this page; null while the manager's stays.
        /// </summary>
        private string defaultProfileName;

        /// <summary>
        /// Shows iProfiles in the list, the default one marked.
        /// </summary>
        protected void FillProfiles(IEnumerable<ConnectionProfile> iProfiles)
        {
            ConnectionProfile defaultProfile = Manager != null ? Manager.DefaultConnectionProfile : null;
            string defaultName = defaultProfileName ?? (defaultProfile != null ? defaultProfile.Name : null);
            this.listviewProfiles.BeginUpdate();
            this.listviewProfiles.Items.Clear();
            foreach (ConnectionProfile profile in iProfiles)
            {
                PhonebookSettings settings = new PhonebookSettings();
                settings.Phonebook = profile.Name;
                settings.State = profile.ReadOnly ? ProfileState.ReadOnly : ProfileState.Editable;
                settings.Default = defaultName == profile.Name;
                ListViewItem item = new ListViewItem(settings.Default ? "*" : "");
                item.SubItems.Add(profile.Name);
                item.Tag = settings;
                this.listviewProfiles.Items.Add(item);
            }
            this.listviewProfiles.EndUpdate();
        }

        /// <summary>
        /// The profiles of one kind as this page holds them: the manager's, less the ones removed
        /// here, with the ones added here (an edited profile in place of the one it was).
        /// </summary>
        protected List<ConnectionProfile> CurrentProfiles(Predicate<ConnectionProfile> iKind)
        {
            List<ConnectionProfile> profiles = new List<ConnectionProfile>();
            List<ConnectionProfile> stored = Manager != null ? Manager.ListProfiles() : null;
            if (stored != null)
            {
                foreach (ConnectionProfile profile in stored)
                {
                    if (iKind(profile) && !removedProfileMap.ContainsKey(profile.Name) && !addedProfileMap.ContainsKey(profile.Name))
                    {
                        profiles.Add(profile);
                    }
                }
            }
            foreach (ProfilesToUpdate added in addedProfileMap.Values)
            {
                if (iKind(added.Profile))
                {
                    profiles.Add(added.Profile);
                }
            }
            return profiles;
        }

        /// <summary>
        /// The profile of that name on this page: the one added or edited here, else the
        /// manager's.
        /// </summary>
        protected ConnectionProfile FindProfile(string iName)
        {
            if (addedProfileMap.ContainsKey(iName))
            {
                return addedProfileMap[iName].Profile;
            }
            return Manager != null ? Manager.GetProfile(iName) : null;
        }

        /// <summary>
        /// The name of the selected profile; null when none is selected.
        /// </summary>
        protected string SelectedProfileName
        {
            get
            {
                if (this.listviewProfiles.SelectedItems.Count == 0)
                {
                    return null;
                }
                return this.listviewProfiles.SelectedItems[0].SubItems[1].Text;
            }
        }

        /// <summary>
        /// Edits a copy of the profile in the connection editor; the copy then stands for the
        /// profile, which is removed when the settings are saved.
        /// </summary>
        protected void ModifyProfile(string iName)
        {
            ConnectionProfile profile = FindProfile(iName);
            if (profile == null)
            {
                return;
            }
            ProfilesToUpdate edited = new ProfilesToUpdate((ConnectionProfile)profile.Clone(), addedProfileMap.ContainsKey(iName) ? addedProfileMap[iName].Pools : null);
            ConnectionsEditorForm dialog = new ConnectionsEditorForm(this, true, false);
            dialog.BackColorDlg = BackColor;
            dialog.DarkBackGroundColor = DarkBackGroundColor;
            dialog.EditedConnectionProfile = edited;
            dialog.ShowModifyMode();
            dialog.SetPage(SettingsPage.ConnectionParameters);
            if (dialog.ShowEditorWithOwner(this) != DialogResult.OK)
            {
                return;
            }
            if (addedProfileMap.ContainsKey(iName))
            {
                addedProfileMap.Remove(iName);
            }
            else if (!removedProfileMap.ContainsKey(iName))
            {
                removedProfileMap.Add(iName, new ProfilesToUpdate(profile, null));
            }
            addedProfileMap[edited.Profile.Name] = edited;
            if (defaultProfileName == iName)
            {
                defaultProfileName = edited.Profile.Name;
            }
            this.profilesDirty = true;
        }

        /// <summary>
        /// Adds what the connection editor made: the new or copied profile, or the predefined
        /// profiles chosen.
        /// </summary>
        protected void AddProfiles(ConnectionsEditorForm iDialog)
        {
            if (iDialog.ConnectionMaker == ConnectionChoice.ExiteFromStandard)
            {
                foreach (ProfileEntry entry in iDialog.UsePredefinedProfiles)
                {
                    ConnectionProfile profile = ProfilesSelection.LoadProfile(entry);
                    if (profile != null)
                    {
                        profile.Name = MakeUniqueName(profile.Name);
                        addedProfileMap[profile.Name] = new ProfilesToUpdate(profile, null);
                    }
                }
            }
            else if (iDialog.EditedConnectionProfile != null)
            {
                addedProfileMap[iDialog.EditedConnectionProfile.Profile.Name] = iDialog.EditedConnectionProfile;
            }
            this.profilesDirty = true;
        }

        /// <summary>
        /// Removes the profile: one added here is dropped, one of the manager is removed when the
        /// settings are saved.
        /// </summary>
        protected void RemoveProfileByName(string iName)
        {
            if (addedProfileMap.ContainsKey(iName))
            {
                addedProfileMap.Remove(iName);
            }
            else if (!removedProfileMap.ContainsKey(iName))
            {
                ConnectionProfile profile = FindProfile(iName);
                if (profile != null)
                {
                    removedProfileMap.Add(iName, new ProfilesToUpdate(profile, null));
                }
            }
            this.profilesDirty = true;
        }

        /// <summary>
        /// Makes the profile the default one when the settings are saved.
        /// </summary>
        protected void SetDefaultProfile(string iName)
        {
            defaultProfileName = iName;
            this.profilesDirty = true;
        }

        /// <summary>
        /// Writes this page's changes into the connection manager: the profiles removed, then the
        /// ones added (with the pools each one joins), then the default profile.
        /// </summary>
        public void SaveProfiles()
        {
            if (Manager == null)
            {
                return;
            }
            foreach (ProfilesToUpdate removed in removedProfileMap.Values)
            {
                ConnectionProfile stored = Manager.GetProfile(removed.Profile.Name);
                if (stored != null)
                {
                    Manager.RemoveProfile(stored);
                }
            }
            // A dial-up profile goes to the modem of the page's phone, or to the first modem there
            // is; the system may refuse it without one.
            global::ConnectionModel.ModemDevice[] modems = global::ConnectionModel.ModemDevice.ConnectedDevices;
            global::ConnectionModel.ModemDevice modem = connectedDevice != null ? global::ConnectionModel.ModemDevice.FindDevice(connectedDevice.SerialNumber) : null;
            if (modem == null && modems.Length != 0)
            {
                modem = modems[0];
            }
            foreach (ProfilesToUpdate added in addedProfileMap.Values)
            {
                try
                {
                    Manager.AddProfile(added.Profile, added.Profile is ConnectionProfileWirelessLan ? null : modem);
                }
                catch (QuasatoConnectionException e)
                {
                    Log.Write(DORRITIX.Software.SystemTools.Log.SeverityLevel.Error, string.Format("SaveProfiles: {0}: {1}", added.Profile.Name, e.GetType().Name));
                    new App.Logging.AppError(App.Logging.Localizer2.GetString("ER_PROFILE_NOT_SAVED") + added.Profile.Name).Show();
                    continue;
                }
                if (added.Pools != null && added.Pools.Count != 0)
                {
                    ((Quasato.SmartConnect.SmartConnectManager)App.Sims.SmartConnectManagerHolder.GetSmartConnectManager()).AddProfileToPools(added.Profile, added.Pools, 0);
                }
            }
            if (defaultProfileName != null)
            {
                Manager.DefaultConnectionProfile = Manager.GetProfile(defaultProfileName);
            }
            removedProfileMap.Clear();
            addedProfileMap.Clear();
            defaultProfileName = null;
            this.profilesDirty = false;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listviewProfiles = new ListView();
            this.stateImages = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // listviewProfiles
            // 
            this.listviewProfiles.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.listviewProfiles.Columns.Add("", 24);
            this.listviewProfiles.Columns.Add("_LB_CONNECTION_NAME", 380);
            this.listviewProfiles.FullRowSelect = true;
            this.listviewProfiles.HideSelection = false;
            this.listviewProfiles.Location = new Point(0, 72);
            this.listviewProfiles.MultiSelect = false;
            this.listviewProfiles.Name = "listviewProfiles";
            this.listviewProfiles.Size = new Size(432, 185);
            this.listviewProfiles.SmallImageList = this.stateImages;
            this.listviewProfiles.TabIndex = 27;
            this.listviewProfiles.View = View.Details;
            // 
            // stateImages
            // 
            this.stateImages.ColorDepth = ColorDepth.Depth32Bit;
            this.stateImages.ImageSize = new Size(16, 16);
            // 
            // ProfileManagerBase
            // 
            this.Controls.Add(this.listviewProfiles);
            this.Name = "ProfileManagerBase";
            this.Size = new Size(436, 290);
            this.ResumeLayout(false);
        }
    }
}
