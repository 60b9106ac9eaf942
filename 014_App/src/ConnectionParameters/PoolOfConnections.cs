/*
 * Lets the user manage pools of connections. A list view shows each pool with its default marked,
 * and pending changes are collected here rather than applied. Pools created in
 * PoolOfConnectionsEditor go into _UserDefinedPoolsToAdd, keyed by label. OnSortIndexChanged
 * rebuilds the list from the manager's pools, adds the pending added and edited labels, and leaves
 * out pending removals. RemoveProfile and ReplaceProfile prune the pending pool contents and track
 * profile changes in replacedProfiles, removedProfileMap and addedProfileMap. A caller reads
 * Changed, MustUsePoolsOfConnection, NewUserDefinedPools and RemovedUserDefinedPools to learn what
 * to apply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using App.Logging;
using App.Contacts;
using DORRITIX.Software.SystemTools.Log;
using Quasato.Connection;

namespace ConnectionParameters
{
    /// <summary>
    /// Pool of connections view.
    /// </summary>
    public partial class PoolOfConnections : ProfileManagerBase
    {
        #region fields

        /// <summary>
        /// The list of connections that differ from original values.
        /// </summary>
        /// <remarks>Keys are connections labels.</remarks>
        public IDictionary<string, Quasato.Connection.ProfilesToUpdate> replacedProfiles = new Dictionary<string, Quasato.Connection.ProfilesToUpdate>();

        /// <summary>
        /// The default selected pool.
        /// </summary>
        private ListViewItem _DefaultSelectedPool;

        private IDictionary<string, Quasato.Connection.ProfilesToUpdate> _AllUserDefinedPools;

        /// <summary>
        /// Pools created through the editor but not yet saved, keyed by the label typed in the
        /// editor and mapped to the profiles the editor returned. OnSortIndexChanged shows each key
        /// as an extra row with PoolId -1, and RemoveProfile drops a deleted profile from these
        /// lists.
        /// </summary>
        private IDictionary<string, IList<ProfileDescriptor>> _UserDefinedPoolsToAdd = new Dictionary<string, IList<ProfileDescriptor>>();

        /// <summary>
        /// Pending profile lists for pools being edited, keyed by pool label. A label that the
        /// manager does not already report is appended as a PoolId -1 row during a rebuild.
        /// RemoveProfile and ReplaceProfile drop descriptors for profiles that go away.
        /// </summary>
        private IDictionary<string, IList<ProfileDescriptor>> _UserDefinedPoolsToEdit = new Dictionary<string, IList<ProfileDescriptor>>();

        private IDictionary<string, IList<ProfileDescriptor>> _UserDefinedPoolsToUpdate = new Dictionary<string, IList<ProfileDescriptor>>();

        /// <summary>
        /// Pools marked for removal, keyed by raw pool label. OnSortIndexChanged hides rows whose
        /// untranslated label is a key here, and RemovedUserDefinedPools reads PoolId and Label
        /// from each value.
        /// </summary>
        private IDictionary<string, ProfileDescriptor> _UserDefinedPoolsToRemove = new Dictionary<string, ProfileDescriptor>();

        /// <summary>
        /// Status of the modifications in this view.
        /// </summary>
        private bool _Changed;

        #endregion

        #region properties

        /// <summary>
        /// Gets the status of the modifications in this view.
        /// </summary>
        [ReadOnly(true)]
        public bool Changed
        {
            // Becomes true after a new default is set or a pool is added through the editor;
            // nothing in this class sets it back to false.
            get { return _Changed; }
        }
        
        /// <summary>
        /// Gets whether the new user-defined pools wil use the pool of connection or not.
        /// </summary>
        [ReadOnly(true)]
        public bool MustUsePoolsOfConnection
        {
            // Mirrors the check box, which starts checked.
            get { return cbUsePoolOfConnection.Checked; }
        }

        /// <summary>
        /// Gets the new user-defined pools to be added.
        /// </summary>
        [ReadOnly(true)]
        public IList<ActiveSync.ControlFile> NewUserDefinedPools
        {
            get
            {
                // Returns null, not an empty list, when nothing is pending, so callers have to
                // test for null.
                if(_UserDefinedPoolsToAdd.Count != 0)
                {
                    IList<ActiveSync.ControlFile> poolToAdd = new List<ActiveSync.ControlFile>();
                    ListViewItem lvitem;
                    foreach(String poolLabel in _UserDefinedPoolsToAdd.Keys)
                    {
                        // Rows are named after the pool label in OnSortIndexChanged, so the
                        // pending label finds its row. The PoolId and Label passed on come from
                        // that row's descriptor, not from the pending key.
                        lvitem = listviewProfiles.Items.Find(poolLabel, false)[0];
                        if(lvitem != null)
                        {
                            Log.Write(SeverityLevel.Debug, string.Format("PoolDescription.NewUserDefinedPools: Add {0}/{1}.", ((ProfileDescriptor) lvitem.Tag).Label, ((ProfileDescriptor) lvitem.Tag).PoolId));
                            // The third argument is false; the rebuild reads this value as
                            // ReadOnly, so new pools are treated as editable.
                            poolToAdd.Add(new ActiveSync.ControlFile(((ProfileDescriptor) lvitem.Tag).PoolId, ((ProfileDescriptor) lvitem.Tag).Label, false));
                        }
                    }
                    return poolToAdd;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the removed pools.
        /// </summary>
        [ReadOnly(true)]
        public IList<ActiveSync.ControlFile> RemovedUserDefinedPools
        {
            get
            {
                // Like NewUserDefinedPools, this yields null instead of an empty list when no pool
                // is marked for removal.
                if(_UserDefinedPoolsToRemove.Count != 0)
                {
                    IList<ActiveSync.ControlFile> pool = new List<ActiveSync.ControlFile>();
                    foreach(string label in _UserDefinedPoolsToRemove.Keys)
                    {
                        Log.Write(SeverityLevel.Debug, string.Format("PoolDescription.RemovedUserDefinedPools: Add {0}/{1}.", _UserDefinedPoolsToRemove[label].Label, _UserDefinedPoolsToRemove[label].PoolId));
                        pool.Add(new ActiveSync.ControlFile(_UserDefinedPoolsToRemove[label].PoolId, _UserDefinedPoolsToRemove[label].Label, false));
                    }
                    return pool;
                }
                return null;
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PoolOfConnections"/> class.
        /// </summary>
        public PoolOfConnections()
        {
            InitializeComponent();
            InitializeSkinnableComponents();
        }

        #endregion

        #region methods

        /// <summary>
        /// Rebuilds the whole list view and picks the default row. A row becomes default when its
        /// translated label equals the second sub-item of the saved default row (first match only),
        /// or when poolid equals its PoolId and that id is not -1. Passing -1, as the click
        /// handlers do, turns off the id test, so the default follows the saved row by label.
        /// Example: saved default labelled Office, poolid -1, rows Home and Office: Office at index
        /// 1 becomes the default and is selected.
        /// </summary>
        protected override void OnSortIndexChanged(int poolid)
        {
            Log.Write(SeverityLevel.Debug, string.Format("PoolOfConnections.PopulateAvailableProfile: {0}.", poolid));
            // Stays 0 when no row matches, so the first row is then selected and made the default
            // below.
            int firstSelectedIndex = 0;
            bool defaultFound = false;
            listviewProfiles.BeginUpdate();
            // Every call starts from an empty list. State that must survive a rebuild lives in the
            // pending dictionaries and in _DefaultSelectedPool.
            listviewProfiles.Items.Clear();

            // Set the pools
            IList<ActiveSync.ControlFile> userDefinedPools = App.Sims.SmartConnectManagerHolder.GetSmartConnectManager().GetPools();
            // Pending new pools have no id yet, so they are listed with PoolId -1, which also
            // keeps them out of the poolid match below.
            if(_UserDefinedPoolsToAdd.Count != 0)
            {
                foreach(string poolLabel in _UserDefinedPoolsToAdd.Keys)
                {
                    userDefinedPools.Add(new ActiveSync.ControlFile(-1, poolLabel, false));
                }
            }
            // An edited pool is appended only if no pool from the manager has the same raw label,
            // so it never appears twice.
            if(_UserDefinedPoolsToEdit.Count != 0)
            {
                bool found;
                foreach(string poolLabel in _UserDefinedPoolsToEdit.Keys)
                {
                    found = false;
                    foreach(ActiveSync.ControlFile p in userDefinedPools)
                    {
                        if(p.Label == poolLabel)
                        {
                            found = true;
                            break;
                        }
                    }
                    if(!found)
                    {
                        userDefinedPools.Add(new ActiveSync.ControlFile(-1, poolLabel, false));
                    }
                }
            }

            ListViewItem lvitem;
            bool isDefault;
            Font f = null;
            foreach(ActiveSync.ControlFile p in userDefinedPools)
            {
                // The check uses the raw label, before translation.
                if(_UserDefinedPoolsToRemove.ContainsKey(p.Label))
                {
                    continue;
                }
                isDefault = false;
                f = null;
                lvitem = new ListViewItem();
                lvitem.Tag = new ProfileDescriptor();
                ((ProfileDescriptor) lvitem.Tag).Label = Localizer2.Translate(p.Label);
                // The row Name is what NewUserDefinedPools searches with Items.Find.
                lvitem.Name = ((ProfileDescriptor) lvitem.Tag).Label;
                // The item's own text stays empty and the label goes into sub-item 1. That is the
                // text compared against _DefaultSelectedPool.SubItems[1] in later rebuilds.
                lvitem.SubItems.Add(((ProfileDescriptor) lvitem.Tag).Label);
                ((ProfileDescriptor) lvitem.Tag).PoolId = p.PoolId;
                ((ProfileDescriptor) lvitem.Tag).ReadOnly = p.ReadOnly;
                ((ProfileDescriptor) lvitem.Tag).Identifier = p.Label;
                // Read-only pools are marked ReadOnlyButRemovable; every other pool is Editable.
                if(p.ReadOnly)
                {
                    ((ProfileDescriptor) lvitem.Tag).State = ProfileState.ReadOnlyButRemovable;
                }
                else
                {
                    ((ProfileDescriptor) lvitem.Tag).State = ProfileState.Editable;
                    if(p.ReadOnly)
                    {
                        lvitem.ForeColor = System.Drawing.Color.Gray;
                    }
                }
                // The label test is guarded by defaultFound, so only its first match counts. The
                // id test is not guarded, so a later id match moves firstSelectedIndex again.
                if((_DefaultSelectedPool != null && Localizer2.Translate(p.Label) == _DefaultSelectedPool.SubItems[1].Text && !defaultFound) || ((poolid == p.PoolId) && (p.PoolId != -1)))
                {
                    ((ProfileDescriptor) lvitem.Tag).Default = true;
                    lvitem.Font = new System.Drawing.Font(listviewProfiles.Font, FontStyle.Bold);
                    isDefault = true;
                    // Items.Count before the Add below is the index this row will get.
                    firstSelectedIndex = listviewProfiles.Items.Count;
                    defaultFound = true;
                    // Saving this row lets the next rebuild find the default by label again.
                    _DefaultSelectedPool = lvitem;
                }
                else
                {
                    lvitem.Font = f;
                    if(((ProfileDescriptor)lvitem.Tag).State == ProfileState.ReadOnlyButRemovable)
                    {
                        lvitem.ForeColor = System.Drawing.Color.Gray;
                    }
                }
                // Image indexes: 0 read-only, 1 read-only default, 2 editable, 3 editable default.
                if(isDefault)
                {
                    if(p.ReadOnly)
                    {
                        lvitem.ImageIndex = 1;
                    }
                    else
                    {
                        lvitem.ImageIndex = 3;
                    }
                }
                else if(p.ReadOnly)
                {
                    lvitem.ImageIndex = 0;
                }
                else
                {
                    lvitem.ImageIndex = 2;
                }
                listviewProfiles.Items.Add(lvitem);
            }
            if(listviewProfiles.Items.Count != 0)
            {
                // The chosen row is selected, bolded and given the default image again. This
                // matters when nothing matched, because index 0 was then built as a plain row.
                listviewProfiles.Items[firstSelectedIndex].Focused = true;
                listviewProfiles.Items[firstSelectedIndex].Selected = true;
                listviewProfiles.Items[firstSelectedIndex].Font = new System.Drawing.Font(listviewProfiles.Font, System.Drawing.FontStyle.Bold);
                if(((ProfileDescriptor) listviewProfiles.Items[firstSelectedIndex].Tag).ReadOnly)
                {
                    listviewProfiles.Items[firstSelectedIndex].ImageIndex = 1;
                }
                else
                {
                    listviewProfiles.Items[firstSelectedIndex].ImageIndex = 3;
                }
                // Keeps _DefaultSelectedPool pointing at a row from this rebuild rather than one
                // that was cleared.
                _DefaultSelectedPool = listviewProfiles.Items[firstSelectedIndex];
                listviewProfiles.Items[firstSelectedIndex].EnsureVisible();
                listviewProfiles.Enabled = true;
                buttonRemoveConnection.Enabled = true;
                buttonSetDefault.Enabled = true;
                buttonModifyConnection.Enabled = true;
            }
            else
            {
                // With no pools, a grey placeholder row without a Tag is shown, and the list and
                // its buttons are disabled. buttonSetDefault_Click skips rows whose Tag is null
                // because of this row.
                ListViewItem newConnection = new ListViewItem();
                newConnection.Font = new System.Drawing.Font(listviewProfiles.Font, System.Drawing.FontStyle.Bold);
                newConnection.ForeColor = System.Drawing.Color.Gray;
                newConnection.SubItems.Add(Localizer2.Localizer.Translate("LB_NO_SMARTCONNECT_PROFILE_AVAILABLE"));
                listviewProfiles.Items.Add(newConnection);
                listviewProfiles.Enabled = false;
                buttonRemoveConnection.Enabled = false;
                buttonSetDefault.Enabled = false;
                buttonModifyConnection.Enabled = false;
            }
            listviewProfiles.EndUpdate();
        }

        /// <summary>
        /// Handles the Click event of the buttonSetDefault control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonSetDefault_Click(object sender, System.EventArgs e)
        {
            Log.Write(SeverityLevel.Information, "PoolOfConnections.buttonSetDefault_Click.");
            // Needs a selection; without one an error dialog is shown and nothing changes.
            if(listviewProfiles.SelectedItems.Count != 0)
            {
                foreach(ListViewItem lvitem in listviewProfiles.Items)
                {
                    // Skips the placeholder row added when no pool exists.
                    if(lvitem.Tag == null)
                        continue;
                    ((ProfileDescriptor) lvitem.Tag).Default = false;
                }
                Log.Write(SeverityLevel.Information, string.Format("PoolOfConnections.buttonSetDefault_Click: New default: {0}.", listviewProfiles.SelectedItems[0].Name));
                // The selected row becomes the saved default. The rebuild with -1 then makes it
                // the default by matching its label against the new rows.
                _DefaultSelectedPool = listviewProfiles.SelectedItems[0];
                OnSortIndexChanged(-1);
                _Changed = true;
            }
            else
            {
                new AppError(Localizer2.Localizer.Translate("ER_NO_PROFILE_SELECTED")).Show();
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonNewConnection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonNewConnection_Click(object sender, System.EventArgs e)
        {
            Log.Write(SeverityLevel.Information, "PoolOfConnections.buttonNewConnection_Click.");
            // The editor receives this view's addedProfileMap and removedProfileMap. Its
            // RemovedProfiles setter hides those profiles from its list of available connections.
            PoolOfConnectionsEditor editor = new PoolOfConnectionsEditor();
            editor.AddedProfiles = addedProfileMap;
            editor.RemovedProfiles = removedProfileMap;
            if (editor.ShowDialog(this.Parent) == DialogResult.OK)
            {
                // Pending pools are keyed by the label typed in the editor. Saving a pool under a
                // label that is already pending replaces its profile list instead of adding a
                // second entry.
                if (!_UserDefinedPoolsToAdd.ContainsKey(editor.Pool.Label))
                {
                    Log.Write(SeverityLevel.Information, string.Format("PoolOfConnections.buttonNewConnection_Click: Add: {0}.", editor.Pool.Label));
                    _UserDefinedPoolsToAdd.Add(editor.Pool.Label, editor.Profiles);
                }
                else // a pool with the same name has been added
                {
                    Log.Write(SeverityLevel.Information, string.Format("PoolOfConnections.buttonNewConnection_Click: Replace: {0}.", editor.Pool.Label));
                    _UserDefinedPoolsToAdd[editor.Pool.Label] = editor.Profiles;
                }
                // Rebuilds so the new pool shows up as a PoolId -1 row.
                OnSortIndexChanged(-1);
                _Changed = true;
            }
            else
            {
                Log.Write(SeverityLevel.Information, "PoolOfConnections.buttonNewConnection_Click: Cancel by user.");
            }
        }

        /// <summary>
        /// Drops a deleted profile from every pending added and edited pool, records it in
        /// removedProfileMap and takes it out of addedProfileMap. A null argument does nothing.
        /// </summary>
        public void RemoveProfile(ConnectionProfile profileToRemove)
        {
            if(profileToRemove == null)
            {
                return;
            }
            if(_UserDefinedPoolsToAdd.Count != 0)
            {
                IList<ProfileDescriptor> newProfiles;
                foreach (string userDefinedPoolToAdd in _UserDefinedPoolsToAdd.Keys)
                {
                    newProfiles = _UserDefinedPoolsToAdd[userDefinedPoolToAdd];
                    foreach(ProfileDescriptor profile in newProfiles)
                    {
                        if (profile.MenuItemTag.Profile == profileToRemove)
                        {
                            // Breaking right after Remove stops the foreach from continuing over a
                            // list changed under it, which would throw. Only the first matching
                            // descriptor in each pool is removed.
                            newProfiles.Remove(profile);
                            break;
                        }
                    }
                }
            }
            if(_UserDefinedPoolsToEdit.Count != 0)
            {
                IList<ProfileDescriptor> editedProfiles;
                foreach (string userDefinedPoolToEdit in _UserDefinedPoolsToEdit.Keys)
                {
                    editedProfiles = _UserDefinedPoolsToEdit[userDefinedPoolToEdit];
                    foreach(ProfileDescriptor profile in editedProfiles)
                    {
                        if (profile.MenuItemTag.Profile == profileToRemove)
                        {
                            editedProfiles.Remove(profile);
                            break;
                        }
                    }
                }
            }
            // removedProfileMap is keyed by profile name, with no replacement profile.
            removedProfileMap.Add(profileToRemove.Name, new Quasato.Connection.ProfilesToUpdate(profileToRemove, null));
            // Remove the current profile from the pools to add if it has been added
            if(addedProfileMap.ContainsKey(profileToRemove.Name))
            {
                addedProfileMap.Remove(profileToRemove.Name);
            }
        }

        /// <summary>
        /// Records that previousProfile was replaced by nextProfile and moves pool memberships
        /// over. The replacement is kept in replacedProfiles and the old profile in
        /// removedProfileMap, both keyed by the old name; a later call for the same name overwrites
        /// them. If the old profile was pending addition, its entry in addedProfileMap is swapped
        /// for the new one. Each pool of the old profile is then handed to the new profile through
        /// AddPoolToProfile, one pool per call. If either argument is null, nothing happens.
        /// </summary>
        public void ReplaceProfile(Quasato.Connection.ProfilesToUpdate previousProfile, Quasato.Connection.ProfilesToUpdate nextProfile)
        {
            if(previousProfile == null || nextProfile == null)
            {
                return;
            }
            if(!replacedProfiles.ContainsKey(previousProfile.Profile.Name))
            {
                replacedProfiles.Add(previousProfile.Profile.Name, nextProfile);
            }
            else
            {
                replacedProfiles[previousProfile.Profile.Name] = nextProfile;
            }
            if(!removedProfileMap.ContainsKey(previousProfile.Profile.Name))
            {
                removedProfileMap.Add(previousProfile.Profile.Name, previousProfile);
            }
            else
            {
                removedProfileMap[previousProfile.Profile.Name] = previousProfile;
            }
            // The new profile is added only when the old one was pending addition, and only if its
            // name is not already a key.
            if(addedProfileMap.ContainsKey(previousProfile.Profile.Name))
            {
                addedProfileMap.Remove(previousProfile.Profile.Name);
                if(!addedProfileMap.ContainsKey(nextProfile.Profile.Name))
                {
                    addedProfileMap.Add(nextProfile.Profile.Name, nextProfile);
                }
            }
            ProfileDescriptor lvitemFound;
            bool found;
            IList<ActiveSync.ControlFile> poolsToAdd, poolToAdd;
            // For a pool with pending edits, the old profile's descriptor is dropped, and the pool
            // is added to the new profile only when that profile is not already listed there. For
            // any other pool it is always added.
            foreach(ActiveSync.ControlFile p in previousProfile.Pools)
            {
                if(_UserDefinedPoolsToEdit.ContainsKey(p.Label))
                {
                    lvitemFound = null;
                    found = false;
                    // If several descriptors match the old profile, the last one is the one
                    // removed.
                    foreach(ProfileDescriptor tag in _UserDefinedPoolsToEdit[p.Label])
                    {
                        if(tag.MenuItemTag.Profile == previousProfile.Profile)
                        {
                            lvitemFound = tag;
                        }
                        if(tag.MenuItemTag.Profile == nextProfile.Profile)
                        {
                            found = true;
                        }
                    }
                    if(lvitemFound != null) // here the item may not be found (a new one has been added then)
                    {
                        _UserDefinedPoolsToEdit[p.Label].Remove(lvitemFound);
                    }
                    if(!found)
                    {
                        poolsToAdd = new List<ActiveSync.ControlFile>();
                        poolsToAdd.Add(p);
                        AddPoolToProfile(nextProfile.Profile, poolsToAdd);
                    }
                }
                else // Need to add the new profile to the pool
                {
                    poolToAdd = new List<ActiveSync.ControlFile>();
                    poolToAdd.Add(p);
                    AddPoolToProfile(nextProfile.Profile, poolToAdd);
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing is true; the container disposes the
            // components added to it.
            if(disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        # region Visual Studio Windows Forms Designer code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonSetDefault = new System.Windows.Forms.Button();
            this.buttonRemoveConnection = new System.Windows.Forms.Button();
            this.buttonNewConnection = new System.Windows.Forms.Button();
            this.labelConnection = new System.Windows.Forms.Label();
            this.pictureBoxConnection = new System.Windows.Forms.PictureBox();
            this.easyLine1 = new EasyLine();
            this.buttonModifyConnection = new System.Windows.Forms.Button();
            this.cbUsePoolOfConnection = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonSetDefault
            // 
            this.buttonSetDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetDefault.Location = new System.Drawing.Point(0, 263);
            this.buttonSetDefault.Name = "buttonSetDefault";
            this.buttonSetDefault.Size = new System.Drawing.Size(100, 23);
            this.buttonSetDefault.TabIndex = 29;
            this.buttonSetDefault.Text = "_LB_SET_DEFAULT";
            this.buttonSetDefault.UseVisualStyleBackColor = true;
            this.buttonSetDefault.Click += new System.EventHandler(this.buttonSetDefault_Click);
            // 
            // buttonRemoveConnection
            // 
            this.buttonRemoveConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemoveConnection.Enabled = false;
            this.buttonRemoveConnection.Location = new System.Drawing.Point(318, 263);
            this.buttonRemoveConnection.Name = "buttonRemoveConnection";
            this.buttonRemoveConnection.Size = new System.Drawing.Size(100, 23);
            this.buttonRemoveConnection.TabIndex = 32;
            this.buttonRemoveConnection.Text = "_LB_DELETE";
            this.buttonRemoveConnection.UseVisualStyleBackColor = true;
            this.buttonRemoveConnection.Click += new System.EventHandler(this.buttonRemoveConnection_Click);
            // 
            // buttonNewConnection
            // 
            this.buttonNewConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNewConnection.Location = new System.Drawing.Point(106, 263);
            this.buttonNewConnection.Name = "buttonNewConnection";
            this.buttonNewConnection.Size = new System.Drawing.Size(100, 23);
            this.buttonNewConnection.TabIndex = 30;
            this.buttonNewConnection.Text = "_LB_NEW";
            this.buttonNewConnection.UseVisualStyleBackColor = true;
            this.buttonNewConnection.Click += new System.EventHandler(this.buttonNewConnection_Click);
            // 
            // labelConnection
            // 
            this.labelConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelConnection.Location = new System.Drawing.Point(72, 33);
            this.labelConnection.Name = "labelConnection";
            this.labelConnection.Size = new System.Drawing.Size(352, 20);
            this.labelConnection.TabIndex = 26;
            this.labelConnection.Text = "_MG_POOL_OF_CONNECTIONS_SETTINGS";
            // 
            // pictureBoxConnection
            // 
            this.pictureBoxConnection.Location = new System.Drawing.Point(19, 23);
            this.pictureBoxConnection.Name = "pictureBoxConnection";
            this.pictureBoxConnection.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxConnection.TabIndex = 34;
            this.pictureBoxConnection.TabStop = false;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_POOL_SETTINGS";
            this.easyLine1.Location = new System.Drawing.Point(2, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(430, 15);
            this.easyLine1.TabIndex = 25;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // buttonModifyConnection
            // 
            this.buttonModifyConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonModifyConnection.Enabled = false;
            this.buttonModifyConnection.Location = new System.Drawing.Point(212, 263);
            this.buttonModifyConnection.Name = "buttonModifyConnection";
            this.buttonModifyConnection.Size = new System.Drawing.Size(100, 23);
            this.buttonModifyConnection.TabIndex = 35;
            this.buttonModifyConnection.Text = "_LB_MODIFY";
            this.buttonModifyConnection.UseVisualStyleBackColor = true;
            this.buttonModifyConnection.Click += new System.EventHandler(this.buttonModifyConnection_Click);
            // 
            // cbUsePoolOfConnection
            // 
            this.cbUsePoolOfConnection.AutoSize = true;
            this.cbUsePoolOfConnection.Checked = true;
            this.cbUsePoolOfConnection.CheckState = CheckState.Checked;
            this.cbUsePoolOfConnection.Location = new System.Drawing.Point(23, 260);
            this.cbUsePoolOfConnection.Name = "cbUsePoolOfConnection";
            this.cbUsePoolOfConnection.Size = new System.Drawing.Size(222, 17);
            this.cbUsePoolOfConnection.TabIndex = 27;
            this.cbUsePoolOfConnection.Text = "_LB_USE_POOL_OF_CONNECTION";
            this.cbUsePoolOfConnection.UseVisualStyleBackColor = true;
            // 
            // PoolOfConnections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonSetDefault);
            this.Controls.Add(this.labelConnection);
            this.Controls.Add(this.buttonModifyConnection);
            this.Controls.Add(this.buttonNewConnection);
            this.Controls.Add(this.pictureBoxConnection);
            this.Controls.Add(this.buttonRemoveConnection);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.cbUsePoolOfConnection);
            this.Name = "PoolOfConnections";
            this.Controls.SetChildIndex(this.easyLine1, 0);
            this.Controls.SetChildIndex(this.buttonRemoveConnection, 0);
            this.Controls.SetChildIndex(this.pictureBoxConnection, 0);
            this.Controls.SetChildIndex(this.buttonNewConnection, 0);
            this.Controls.SetChildIndex(this.buttonModifyConnection, 0);
            this.Controls.SetChildIndex(this.labelConnection, 0);
            this.Controls.SetChildIndex(this.buttonSetDefault, 0);
            this.Controls.SetChildIndex(this.listviewProfiles, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// These controls are created in InitializeComponent. listviewProfiles comes from
        /// ProfileManagerBase.
        /// </summary>
        private Button buttonSetDefault;
        private Button buttonRemoveConnection;
        private Button buttonNewConnection;
        private Label labelConnection;
        private System.Windows.Forms.PictureBox pictureBoxConnection;
        private EasyLine easyLine1;
        private Button buttonModifyConnection;
        private CheckBox cbUsePoolOfConnection;
    }
}
