using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiveSync;
using App.Dialogs;
using App.Localization;
using App.Logging;
using App.Phonebook;
using App.Sims;
using DORRITIX.Software.SystemTools.Log;
using Quasato.Connection;
using Quasato.SmartConnect;

namespace ConnectionParameters
{
    public partial class PoolOfConnections
    {
        /// <summary>
        /// SmartConnect, which keeps the pools and the profiles each one holds.
        /// </summary>
        private static SmartConnectManager SmartConnect
        {
            get
            {
                return (SmartConnectManager)SmartConnectManagerHolder.GetSmartConnectManager();
            }
        }

        /// <summary>
        /// The list follows its selection; the texts are in the user's language and the pools
        /// choice shows the one saved.
        /// </summary>
        private void InitializeSkinnableComponents()
        {
            this.listviewProfiles.SelectedIndexChanged += new EventHandler(this.listViewConnections_SelectedIndexChanged);
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.cbUsePoolOfConnection.Checked = UserPreferences.UsePoolOfConnection;
        }

        /// <summary>
        /// The list shows the pools of SmartConnect, its default pool marked.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ControlFile defaultPool = SmartConnect.GetDefaultPool();
            OnSortIndexChanged(defaultPool != null ? defaultPool.PoolId : -1);
        }

        private void listViewConnections_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool editable = listviewProfiles.SelectedItems.Count != 0 && listviewProfiles.SelectedItems[0].Tag != null;
            buttonModifyConnection.Enabled = editable && ((ProfileDescriptor)listviewProfiles.SelectedItems[0].Tag).State == ProfileState.Editable;
            buttonRemoveConnection.Enabled = editable && ((ProfileDescriptor)listviewProfiles.SelectedItems[0].Tag).State != ProfileState.ReadOnly;
        }

        /// <summary>
        /// Removes the selected pool: one added here is simply dropped, one of SmartConnect is
        /// kept in the removed pools until the settings are saved.
        /// </summary>
        private void buttonRemoveConnection_Click(object sender, EventArgs e)
        {
            Log.Write(SeverityLevel.Information, "PoolOfConnections.buttonRemoveConnection_Click.");
            if (listviewProfiles.SelectedItems.Count == 0 || listviewProfiles.SelectedItems[0].Tag == null)
            {
                new AppError(Localizer2.Localizer.Translate("ER_NO_PROFILE_SELECTED")).Show();
                return;
            }
            ProfileDescriptor pool = (ProfileDescriptor)listviewProfiles.SelectedItems[0].Tag;
            if (pool.State == ProfileState.ReadOnly)
            {
                new AppError(Localizer2.Localizer.Translate("ER_PROFILE_CANNOT_BE_MODIFIED")).Show();
                return;
            }
            Log.Write(SeverityLevel.Information, string.Format("PoolOfConnections.buttonRemoveConnection_Click: Remove: {0}.", pool.Identifier));
            if (_UserDefinedPoolsToAdd.ContainsKey(pool.Identifier))
            {
                _UserDefinedPoolsToAdd.Remove(pool.Identifier);
            }
            else
            {
                _UserDefinedPoolsToEdit.Remove(pool.Identifier);
                _UserDefinedPoolsToRemove[pool.Identifier] = pool;
            }
            if (pool.Default)
            {
                _DefaultSelectedPool = null;
            }
            OnSortIndexChanged(-1);
            _Changed = true;
        }

        /// <summary>
        /// Edits the profiles of the selected pool; its name stays, as it keys the pool.
        /// </summary>
        private void buttonModifyConnection_Click(object sender, EventArgs e)
        {
            Log.Write(SeverityLevel.Information, "PoolOfConnections.buttonModifyConnection_Click.");
            if (listviewProfiles.SelectedItems.Count == 0 || listviewProfiles.SelectedItems[0].Tag == null)
            {
                new AppError(Localizer2.Localizer.Translate("ER_NO_PROFILE_SELECTED")).Show();
                return;
            }
            ProfileDescriptor pool = (ProfileDescriptor)listviewProfiles.SelectedItems[0].Tag;
            if (pool.State != ProfileState.Editable)
            {
                new AppError(Localizer2.Localizer.Translate("ER_PROFILE_CANNOT_BE_MODIFIED")).Show();
                return;
            }
            PoolOfConnectionsEditor editor = new PoolOfConnectionsEditor();
            editor.AddedProfiles = addedProfileMap;
            editor.RemovedProfiles = removedProfileMap;
            editor.Profiles = GetPoolProfiles(pool);
            editor.Pool = pool;
            editor.CannotModifyPoolName = true;
            if (editor.ShowDialog(this.Parent) == DialogResult.OK)
            {
                if (_UserDefinedPoolsToAdd.ContainsKey(pool.Identifier))
                {
                    _UserDefinedPoolsToAdd[pool.Identifier] = editor.Profiles;
                }
                else
                {
                    _UserDefinedPoolsToEdit[pool.Identifier] = editor.Profiles;
                }
                OnSortIndexChanged(-1);
                _Changed = true;
            }
        }

        /// <summary>
        /// The profiles a pool holds: the ones edited here, else the ones SmartConnect keeps.
        /// </summary>
        private IList<ProfileDescriptor> GetPoolProfiles(ProfileDescriptor pool)
        {
            if (_UserDefinedPoolsToAdd.ContainsKey(pool.Identifier))
            {
                return _UserDefinedPoolsToAdd[pool.Identifier];
            }
            if (_UserDefinedPoolsToEdit.ContainsKey(pool.Identifier))
            {
                return _UserDefinedPoolsToEdit[pool.Identifier];
            }
            IList<ProfileDescriptor> profiles = new List<ProfileDescriptor>();
            IList<ProfileSummary> summaries = SmartConnect.GetProfilesFromPools(pool.PoolId);
            if (summaries != null && Manager != null)
            {
                foreach (ProfileSummary summary in summaries)
                {
                    ConnectionProfile profile = Manager.GetProfile(summary.ProfileName);
                    if (profile != null)
                    {
                        ProfileDescriptor descriptor = new ProfileDescriptor();
                        descriptor.Identifier = profile.Name;
                        descriptor.Label = profile.Name;
                        descriptor.Priority = summary.Priority;
                        descriptor.Order = summary.Order;
                        descriptor.MenuItemTag = new ConnectionRequest(profile, null, null);
                        profiles.Add(descriptor);
                    }
                }
            }
            return profiles;
        }

        /// <summary>
        /// A profile edited in the connection editor stands in the pools for the one it was: the
        /// pools being added or edited here refer to the new one.
        /// </summary>
        public void Touch(ConnectionProfile previousProfile, ConnectionProfile nextProfile)
        {
            TouchProfiles(_UserDefinedPoolsToAdd.Values, previousProfile, nextProfile);
            TouchProfiles(_UserDefinedPoolsToEdit.Values, previousProfile, nextProfile);
        }

        private static void TouchProfiles(IEnumerable<IList<ProfileDescriptor>> pools, ConnectionProfile previousProfile, ConnectionProfile nextProfile)
        {
            foreach (IList<ProfileDescriptor> profiles in pools)
            {
                if (profiles == null)
                {
                    continue;
                }
                foreach (ProfileDescriptor profile in profiles)
                {
                    if (profile.MenuItemTag != null && profile.MenuItemTag.Profile == previousProfile)
                    {
                        profile.MenuItemTag = new ConnectionRequest(nextProfile, profile.MenuItemTag.Book, profile.MenuItemTag.Device);
                        profile.Identifier = nextProfile.Name;
                        profile.Label = nextProfile.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Writes what was changed here into SmartConnect: the pools removed, the pools added and
        /// the profiles of the pools added or edited (in their order), then the default pool; and
        /// whether the pools are used.
        /// </summary>
        public void SaveChanges()
        {
            SmartConnectManager smartConnect = SmartConnect;
            foreach (string label in _UserDefinedPoolsToRemove.Keys)
            {
                Log.Write(SeverityLevel.Information, string.Format("PoolOfConnections.SaveChanges: Remove {0}.", label));
                smartConnect.RemovePools(label);
            }
            foreach (KeyValuePair<string, IList<ProfileDescriptor>> pool in _UserDefinedPoolsToAdd)
            {
                Log.Write(SeverityLevel.Information, string.Format("PoolOfConnections.SaveChanges: Add {0}.", pool.Key));
                smartConnect.AddPools(pool.Key);
                SavePoolProfiles(smartConnect, smartConnect.GetPool(pool.Key), pool.Value);
            }
            foreach (KeyValuePair<string, IList<ProfileDescriptor>> pool in _UserDefinedPoolsToEdit)
            {
                ControlFile storedPool = smartConnect.GetPool(pool.Key);
                IList<ProfileSummary> summaries = storedPool != null ? smartConnect.GetProfilesFromPools(storedPool.PoolId) : null;
                if (summaries != null)
                {
                    foreach (ProfileSummary summary in summaries)
                    {
                        smartConnect.RemoveProfileFromPool(summary, storedPool.PoolId);
                    }
                }
                SavePoolProfiles(smartConnect, storedPool, pool.Value);
            }
            if (_DefaultSelectedPool != null && _DefaultSelectedPool.Tag != null)
            {
                ControlFile defaultPool = smartConnect.GetPool(((ProfileDescriptor)_DefaultSelectedPool.Tag).Identifier);
                if (defaultPool != null)
                {
                    smartConnect.SetDefaultPool(defaultPool.PoolId);
                }
            }
            UserPreferences.UsePoolOfConnection = MustUsePoolsOfConnection;
            _UserDefinedPoolsToRemove.Clear();
            _UserDefinedPoolsToAdd.Clear();
            _UserDefinedPoolsToEdit.Clear();
            _Changed = false;
        }

        private static void SavePoolProfiles(SmartConnectManager smartConnect, ControlFile pool, IList<ProfileDescriptor> profiles)
        {
            if (pool == null || profiles == null)
            {
                return;
            }
            List<ControlFile> pools = new List<ControlFile>();
            pools.Add(pool);
            foreach (ProfileDescriptor profile in profiles)
            {
                if (profile.MenuItemTag != null && profile.MenuItemTag.Profile != null)
                {
                    smartConnect.AddProfileToPools(profile.MenuItemTag.Profile, pools, profile.Order);
                }
            }
        }
    }
}
