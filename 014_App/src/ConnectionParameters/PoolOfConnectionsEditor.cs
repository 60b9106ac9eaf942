/*
 * Dialog for building one pool of connections from two list views. listViewConnections on the left
 * offers available profiles, and listViewPool on the right holds the pool's members. The
 * constructor collects non-excluded profiles from SmartConnect and fills the left list; a caller
 * then sets Pool, Profiles, AddedProfiles and RemovedProfiles before ShowDialog. Moving a profile
 * into or out of the pool adds or removes the pool on that profile at once, through
 * SettingsForm.Networks or SettingsForm.Dialup. On OK the caller reads Pool, whose Label comes
 * from the text box, and Profiles, whose Order follows display order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using App.Contacts;
using App.Logging;
using App.Contacts.Simulator;
using App.Contacts2;
using DORRITIX.Software.SystemTools.Log;

namespace ConnectionParameters
{
    /// <summary>
    /// Pool of connections editor.
    /// </summary>
    public partial class PoolOfConnectionsEditor : Form
    {
        #region fields

        private Font _BoldFont;
        private Font _BoldItalicFont;

        private Font _RegularFont;
        /// <summary>
        /// Non-excluded network profiles in SmartConnect's enumeration order; both list-building
        /// methods walk this list.
        /// </summary>
        private IList<NetworkProfile> _Connections;

        /// <summary>
        /// Wireless profiles not excluded, keyed by the value from connection.ProfileId. Add throws if
        /// two profiles share that key.
        /// </summary>
        private IDictionary<int, DeviceProfile> _WirelessConnections;

        /// <summary>
        /// The current selected pool.
        /// </summary>
        private ProfileDescriptor _Pool;

        /// <summary>
        /// Disposed together with its components in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBoxPool;
        private System.Windows.Forms.Label labelPool;
        private System.Windows.Forms.Label labelPoolName;
        private System.Windows.Forms.TextBox textBoxPoolName;
        private EasyLine easyLine1;
        private EasyLine easyLine2;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAddToPoolProfile;
        private System.Windows.Forms.Button buttonRemoveToPoolProfile;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Label labelConnections;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ErrorProvider errorProvider;

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the pool to process.
        /// </summary>
        /// <value>The new pool.</value>
        public ProfileDescriptor Pool
        {
            get
            {
                // Creates an empty descriptor on first read, so the getter never returns null.
                if(_Pool == null)
                {
                    _Pool = new ProfileDescriptor();
                }
                // The label is copied from the text box on every read, so it reflects the user's
                // edits even after a descriptor was assigned.
                _Pool.Label = textBoxPoolName.Text;
                return _Pool;
            }
            set
            {
                // Null is ignored, leaving the previous pool and the text box content in place.
                if (value != null)
                {
                    _Pool = value;
                    textBoxPoolName.Text = value.Label;
                }
            }
        }

        /// <summary>
        /// Gets or sets the list of connections profiles.
        /// </summary>
        /// <value>The connections.</value>
        public IList<ProfileDescriptor> Profiles
        {
            get
            {
                // Returns null for an empty pool, not an empty list.
                if (listViewPool.Items.Count == 0)
                {
                    return null;
                }
                IList<ProfileDescriptor> profiles = new List<ProfileDescriptor>();
                for (int i = 0; i < listViewPool.Items.Count; i++)
                {
                    // Descriptors come back in display order, which buttonOk_Click has already
                    // written into Order.
                    profiles.Add((ProfileDescriptor) listViewPool.Items[i].Tag);
                }
                return profiles;
            }
            set
            {
                // A null or empty list clears the pool list; anything else rebuilds it through
                // PopulateRightList.
                if (value != null && value.Count != 0)
                {
                    PopulateRightList(value);
                }
                else
                {
                    listViewPool.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Gets or sets the added profiles.
        /// </summary>
        /// <remarks>Keys are labels.</remarks>
        /// <value>The added profiles.</value>
        public IDictionary<string, Quasato.Connection.ProfilesToUpdate> AddedProfiles { get; set; }

        /// <summary>
        /// The getter returns every profile still offered in the left list, keyed by profile key,
        /// or null when the list is empty. The setter hides from the left list each profile whose
        /// key matches an item name. It does this only when the item's Identifier equals that key
        /// or, for a wireless LAN profile, equals Ssid.
        /// </summary>
        public IDictionary<string, Quasato.Connection.ProfilesToUpdate> RemovedProfiles
        {
            get
            {
                if(listViewConnections.Items.Count != 0)
                {
                    IDictionary<string, Quasato.Connection.ProfilesToUpdate> profilesToRemove = new Dictionary<string, Quasato.Connection.ProfilesToUpdate>();
                    foreach(ListViewItem profile in listViewConnections.Items)
                    {
                        // Keyed by profile name; Dictionary.Add throws if two remaining items
                        // carry profiles with the same name.
                        profilesToRemove.Add(((ProfileDescriptor) profile.Tag).MenuItemTag.Profile.Name, new Quasato.Connection.ProfilesToUpdate(((ProfileDescriptor) profile.Tag).MenuItemTag.Profile, null));
                    }
                    return profilesToRemove;
                }
                return null;
            }
            set
            {
                if (value != null && value.Count != 0)
                {
                    // Nothing happens for null or an empty map.
                    listViewConnections.BeginUpdate();
                    ListViewItem itemToRemove;
                    foreach(string profileLabel in value.Keys)
                    {
                        if(listViewConnections.Items.ContainsKey(profileLabel))
                        {
                            itemToRemove = listViewConnections.Items[profileLabel];
                            // this is due to sliced(wlan) networks
                            if(((ProfileDescriptor) itemToRemove.Tag).Identifier == profileLabel || ((((ProfileDescriptor) itemToRemove.Tag).MenuItemTag.Profile is Quasato.Connection.ConnectionProfileWirelessLan) && (((ProfileDescriptor) itemToRemove.Tag).Identifier == ((Quasato.Connection.ConnectionProfileWirelessLan) ((ProfileDescriptor) itemToRemove.Tag).MenuItemTag.Profile).Ssid)))
                            {
                                listViewConnections.Items.Remove(itemToRemove);
                            }
                        }
                    }
                    listViewConnections.EndUpdate();
                    // Refreshes the button states, since the left list may now be empty.
                    ButtonChecks();
                }
            }
        }

        /// <summary>
        /// True when the pool name text box is disabled; setting it to true locks the name.
        /// </summary>
        public bool CannotModifyPoolName
        {
            get { return !textBoxPoolName.Enabled; }
            set { textBoxPoolName.Enabled = !value; }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PoolOfConnectionsEditor"/> class.
        /// </summary>
        public PoolOfConnectionsEditor()
        {
            // The controls must exist before PopulateLeftList fills listViewConnections at the end
            // of the constructor.
            InitializeComponent();
            this._Connections = new List<NetworkProfile>();
            foreach(NetworkProfile connection in SmartConnect)
            {
                // Profiles whose ProfileId SmartConnect reports as excluded are left out.
                if(!SmartConnect.IsExcludedProfileTypesPriority(connection.ProfileId))
                {
                    _Connections.Add(connection);
                }
            }
            this._WirelessConnections = new Dictionary<int, DeviceProfile>();
            foreach(DeviceProfile connection in SmartConnect.GetWirelessProfiles())
            {
                if(!SmartConnect.IsExcludedWirelessProfileTypesPriority(connection.ProfileId))
                {
                    _WirelessConnections.Add(connection.ProfileId, connection);
                }
            }
            PopulateLeftList();
        }

        #endregion

        #region methods

        /// <summary>
        /// Populates the left list.
        /// </summary>
        private void PopulateLeftList()
        {
            Log.Write(SeverityLevel.Debug, "PoolOfConnectionsEditor.PopulateLeftList.");
            listViewConnections.BeginUpdate();
            listViewConnections.Items.Clear();
            // Only ProfileId 0, 1 and 2 add rows, each called with that profile's Priority; any
            // other ProfileId is skipped.
            foreach (NetworkProfile c in _Connections)
            {
                if( c.ProfileId == 0 ) // USB/Ethernet
                {
                    AddEthernetUsbProfile(c.Priority);
                }
                else if (c.ProfileId == 1) // WWAN
                {
                    AddWwanProfile(c.Priority);
                }
                else if (c.ProfileId == 2) // WLAN
                {
                    AddWlanProfile(c.Priority);
                }
            }
            listViewConnections.EndUpdate();
            ButtonChecks();
        }

        /// <summary>
        /// Populates the right list.
        /// </summary>
        private void PopulateRightList(IList<ProfileDescriptor> profiles)
        {
            Log.Write(SeverityLevel.Debug, "PoolOfConnectionsEditor.PopulateRightList.");
            listViewPool.BeginUpdate();
            listViewPool.Items.Clear();
            // Each connection in _Connections is passed, together with the whole requested list,
            // to AddConnection, so the rows are built by walking _Connections.
            if (profiles != null && profiles.Count != 0)
            {
                foreach (NetworkProfile connection in _Connections)
                {
                    AddConnection(connection, profiles);
                }
            }
            // ButtonChecks runs after every list change so the buttons match the new item counts.
            listViewPool.EndUpdate();
            ButtonChecks();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the listViewPool control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void listViewPool_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Clears any earlier error, such as a refused move, once the selection changes.
            errorProvider.SetError(this.listViewPool, "");
        }

        /// <summary>
        /// Handles the Click event of the buttonGoTo1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonGoTo1_Click(object sender, System.EventArgs e)
        {
            Log.Write(SeverityLevel.Information, "PoolOfConnectionsEditor.btLeft_Click.");
            listViewPool.BeginUpdate();
            // Moves each selected pool row back to the left list and removes the pool from the
            // moved profile. Wireless LAN profiles go through SettingsForm.Networks and all others
            // through SettingsForm.Dialup.
            foreach (ListViewItem lvipool in listViewPool.SelectedItems)
            {
                // In the pool whose identifier matches SmartConnect.Internet, Editable items may not leave.
                // The loop stops at the first one, so items after it stay too.
                if(_Pool != null && _Pool.Identifier == SmartConnect.Internet && ((ProfileDescriptor) lvipool.Tag).State == ProfileManagerBase.ProfileState.Editable)
                {
                    errorProvider.SetError(this.listViewPool, Localizer2.Translate("ER_POOL_CANNOT_MOVE_ITEM"));
                    break; // cannot move several items at a time
                }
                // Any earlier error is cleared before an item is allowed to move.
                errorProvider.SetError(this.listViewPool, "");
                listViewPool.Items.Remove(lvipool);
                listViewConnections.Items.Add(lvipool);
                if(((ProfileDescriptor) lvipool.Tag).MenuItemTag.Profile is Quasato.Connection.ConnectionProfileWirelessLan)
                {
                    SettingsForm.Networks.RemovePoolFromProfile(((ProfileDescriptor) lvipool.Tag).MenuItemTag.Profile, _Pool);
                }
                else
                {
                    SettingsForm.Dialup.RemovePoolFromProfile(((ProfileDescriptor) lvipool.Tag).MenuItemTag.Profile, _Pool);
                }
            }
            listViewPool.EndUpdate();
            ButtonChecks();
        }

        /// <summary>
        /// Handles the Click event of the buttonUp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonUp_Click(object sender, System.EventArgs e)
        {
            Log.Write(SeverityLevel.Information, "PoolOfConnectionsEditor.btUp_Click.");
            if(listViewPool.SelectedIndices.Count != 0)
            {
                // Only the first selected row moves; at index 0 the click does nothing.
                int oldIndex = listViewPool.SelectedIndices[0];
                if(oldIndex > 0)
                {
                    ChangeIndex(oldIndex, oldIndex - 1);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonDown control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonDown_Click(object sender, System.EventArgs e)
        {
            Log.Write(SeverityLevel.Information, "PoolOfConnectionsEditor.btDown_Click.");
            if(listViewPool.SelectedIndices.Count != 0)
            {
                int oldIndex = listViewPool.SelectedIndices[0];
                // The last row cannot move down.
                if(oldIndex < listViewPool.Items.Count - 1)
                {
                    ChangeIndex(oldIndex, oldIndex + 1);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            Log.Write(SeverityLevel.Information, "PoolOfConnectionsEditor.btOk_Click.");
            // An empty name keeps the dialog open and marks the text box with an error.
            if(!String.IsNullOrEmpty(textBoxPoolName.Text))
            {
                // Set the right priorities
                if (listViewPool.Items.Count != 0)
                {
                    // Order is the zero-based display position; for example, rows A, B, C get 0,
                    // 1, 2.
                    int poolOrder = 0;
                    foreach(ListViewItem lvipool in listViewPool.Items)
                    {
                        ((ProfileDescriptor) lvipool.Tag).Order = poolOrder++;
                    }
                }
                // Setting DialogResult to OK is what makes the caller's ShowDialog return OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                Log.Write(SeverityLevel.Error, Localizer2.Translate("ER_INVALID_POOL_NAME"));
                errorProvider.SetError(this.textBoxPoolName, Localizer2.Translate("ER_INVALID_POOL_NAME"));
            }
        }

        /// <summary>
        /// Changes the index.
        /// </summary>
        /// <param name="oldIndex">The old index.</param>
        /// <param name="newIndex">The new index.</param>
        private void ChangeIndex(int oldIndex, int newIndex)
        {
            // Swaps two rows, which the Up and Down handlers pass as neighbours, and only when
            // both have the same Priority; otherwise an error is shown. Both rows are removed by
            // Name and reinserted so that the lower index is filled first. Example: rows A, B, C
            // with A and B equal, oldIndex 0, newIndex 1. Removal leaves C, B goes in at 0 giving
            // B, C, then A goes in at 1 giving B, A, C.
            if (oldIndex != newIndex)
            {
                listViewPool.BeginUpdate();
                ListViewItem locvip = listViewPool.Items[oldIndex];
                ListViewItem lonvip = listViewPool.Items[newIndex];
                // Only rows of equal priority may swap, so rows placed in priority order by
                // InsertItemInPoolList stay in that order.
                if(((ProfileDescriptor) locvip.Tag).Priority == ((ProfileDescriptor) lonvip.Tag).Priority)
                {
                    locvip.Selected = false;
                    // RemoveByKey removes the first row with the given Name.
                    listViewPool.Items.RemoveByKey(locvip.Name);
                    listViewPool.Items.RemoveByKey(lonvip.Name);
                    if (oldIndex < newIndex)
                    {
                        // The Add fallback covers an index at or past the end. Example: rows A, B,
                        // oldIndex 0, newIndex 1: after removal the list is empty, so B and then A
                        // are appended.
                        if(oldIndex >= listViewPool.Items.Count)
                        {
                            listViewPool.Items.Add(lonvip);
                        }
                        else
                        {
                            listViewPool.Items.Insert(oldIndex, lonvip);
                        }
                        if(newIndex >= listViewPool.Items.Count)
                        {
                            listViewPool.Items.Add(locvip);
                        }
                        else
                        {
                            listViewPool.Items.Insert(newIndex, locvip);
                        }
                    }
                    else
                    {
                        if(newIndex >= listViewPool.Items.Count)
                        {
                            listViewPool.Items.Add(locvip);
                        }
                        else
                        {
                            listViewPool.Items.Insert(newIndex, locvip);
                        }
                        if(oldIndex >= listViewPool.Items.Count)
                        {
                            listViewPool.Items.Add(lonvip);
                        }
                        else
                        {
                            listViewPool.Items.Insert(oldIndex, lonvip);
                        }
                    }
                    // The moved row keeps the selection, so repeated clicks keep moving the same
                    // row.
                    locvip.Selected = true;
                    errorProvider.SetError(this.listViewPool, "");
                }
                else
                {
                    // The rows stay in place, and the error stays on the pool list until the
                    // selection changes or a move succeeds.
                    errorProvider.SetError(this.listViewPool, Localizer2.Translate("ER_POOL_CANNOT_MOVE_ITEM"));
                }
                listViewPool.EndUpdate();
            }
        }

        private void ButtonChecks()
        {
            // Each Add/Remove button needs at least one row in the list it takes from; Up and Down
            // need at least two rows to swap.
            buttonRemoveToPoolProfile.Enabled = listViewPool.Items.Count != 0;
            buttonAddToPoolProfile.Enabled = listViewConnections.Items.Count != 0;

            buttonUp.Enabled = listViewPool.Items.Count > 1 ? true : false;
            buttonDown.Enabled = listViewPool.Items.Count > 1 ? true : false;
        }

        /// <summary>
        /// Inserts a row before the first pool row whose Priority is greater than predicate, so
        /// rows of equal priority keep their arrival order. Example: priorities 1, 3, 5 with
        /// predicate 3 put the new row at index 2, after the 3. If no row is greater, the loop ends
        /// with i equal to Count and the row is appended.
        /// </summary>
        private void InsertItemInPoolList(ListViewItem lvitem, int predicate)
        {
            Log.Write(SeverityLevel.Debug, "PoolOfConnectionsEditor.InsertItemInPoolList.");
            if(listViewPool.Items.Count == 0)
            {
                listViewPool.Items.Add(lvitem);
            }
            else
            {
                int i = 0;
                for(; i < listViewPool.Items.Count; i++)
                {
                    if(((ProfileDescriptor) listViewPool.Items[i].Tag).Priority > predicate)
                    {
                        listViewPool.Items.Insert(i, lvitem);
                        break;
                    }
                }
                // After an Insert, Count has grown past i, so this append runs only when the loop
                // found no larger Priority.
                if(i == listViewPool.Items.Count)
                {
                    listViewPool.Items.Add(lvitem);
                }
            }
            // Update the pools if any.
            if(_Pool != null)
            {
                // With a pool set, the pool is registered on the profile at once: wireless LAN
                // profiles through SettingsForm.Networks, RAS profiles through
                // SettingsForm.Dialup, and other profile types not at all. The ControlFile carries
                // the pool's Identifier, not its Label.
                if(((ProfileDescriptor) lvitem.Tag).MenuItemTag.Profile is Quasato.Connection.ConnectionProfileWirelessLan)
                {
                    Log.Write(SeverityLevel.Debug, string.Format("PoolOfConnectionsEditor.InsertItemInPoolList: {0} - {1}/{2}.", ((ProfileDescriptor) lvitem.Tag).MenuItemTag.Profile.Name, _Pool.Label, _Pool.PoolId));
                    SettingsForm.Networks.AddPoolToProfile(((ProfileDescriptor) lvitem.Tag).MenuItemTag.Profile, new ActiveSync.ControlFile(_Pool.PoolId, _Pool.Identifier, _Pool.ReadOnly));
                }
                else if(((ProfileDescriptor) lvitem.Tag).MenuItemTag.Profile is Quasato.Connection.ConnectionProfileRas)
                {
                    Log.Write(SeverityLevel.Debug, string.Format("PoolOfConnectionsEditor.InsertItemInPoolList: {0} - {1}/{2}.", ((ProfileDescriptor) lvitem.Tag).MenuItemTag.Profile.Name, _Pool.Label, _Pool.PoolId));
                    SettingsForm.Dialup.AddPoolToProfile(((ProfileDescriptor) lvitem.Tag).MenuItemTag.Profile, new ActiveSync.ControlFile(_Pool.PoolId, _Pool.Identifier, _Pool.ReadOnly));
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
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
