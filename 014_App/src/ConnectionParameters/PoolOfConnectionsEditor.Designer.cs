using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Contacts.Simulator;
using App.Dialogs;
using App.Localization;
using App.Logging;
using App.Sims;
using Connections;
using DORRITIX.Software.SystemTools.Log;
using Quasato.Connection;
using Quasato.SmartConnect;

namespace ConnectionParameters
{
    public partial class PoolOfConnectionsEditor
    {
        /// <summary>
        /// Profile kinds, as the SmartConnect priorities number them.
        /// </summary>
        private const int EthernetUsbKind = 0;
        private const int WwanKind = 1;
        private const int WlanKind = 2;

        private ListView listViewConnections;
        private ListView listViewPool;
        private ColumnHeader columnConnectionsName;
        private ColumnHeader columnPoolName;

        /// <summary>
        /// The settings' log.
        /// </summary>
        private static Logger Log
        {
            get
            {
                return SettingsForm.SettingsLogger;
            }
        }

        /// <summary>
        /// SmartConnect, which orders the profile kinds.
        /// </summary>
        private static SmartConnectManager SmartConnect
        {
            get
            {
                return (SmartConnectManager)SmartConnectManagerHolder.GetSmartConnectManager();
            }
        }

        /// <summary>
        /// The kind of a profile: a wireless LAN, a mobile (GSM or GPRS/EDGE/UMTS) or a plain
        /// dial-up one (Ethernet/USB); -1 for others (VPN).
        /// </summary>
        private static int GetProfileKind(ConnectionProfile profile)
        {
            if (profile is ConnectionProfileWirelessLan)
            {
                return WlanKind;
            }
            if (profile is ConnectionProfileGsm || profile is ConnectionProfileUmtsEdgeGprs)
            {
                return WwanKind;
            }
            if (profile != null && profile.GetType() == typeof(ConnectionProfileRas))
            {
                return EthernetUsbKind;
            }
            return -1;
        }

        private void AddEthernetUsbProfile(int priority)
        {
            AddProfiles(EthernetUsbKind, priority);
        }

        private void AddWwanProfile(int priority)
        {
            AddProfiles(WwanKind, priority);
        }

        private void AddWlanProfile(int priority)
        {
            AddProfiles(WlanKind, priority);
        }

        /// <summary>
        /// Offers in the left list the profiles of the connection manager of one kind, each with
        /// the priority of its kind.
        /// </summary>
        private void AddProfiles(int kind, int priority)
        {
            IConnectionManager manager = ConnectionManagerHolder.GetConnectionManager(true);
            List<ConnectionProfile> profiles = manager != null ? manager.ListProfiles() : null;
            if (profiles == null)
            {
                return;
            }
            foreach (ConnectionProfile profile in profiles)
            {
                if (GetProfileKind(profile) == kind && !listViewConnections.Items.ContainsKey(profile.Name))
                {
                    listViewConnections.Items.Add(CreateItem(profile, priority));
                }
            }
        }

        private ListViewItem CreateItem(ConnectionProfile profile, int priority)
        {
            ProfileDescriptor descriptor = new ProfileDescriptor();
            ConnectionProfileWirelessLan wlan = profile as ConnectionProfileWirelessLan;
            descriptor.Identifier = wlan != null && !string.IsNullOrEmpty(wlan.Ssid) ? wlan.Ssid : profile.Name;
            descriptor.Label = profile.Name;
            descriptor.Priority = priority;
            descriptor.State = profile.ReadOnly ? ProfileManagerBase.ProfileState.ReadOnly : ProfileManagerBase.ProfileState.Editable;
            descriptor.MenuItemTag = new ConnectionRequest(profile, null, null);
            ListViewItem item = new ListViewItem(profile.Name);
            item.Name = profile.Name;
            item.Tag = descriptor;
            item.Font = profile.ReadOnly ? _BoldItalicFont : _RegularFont;
            return item;
        }

        /// <summary>
        /// Moves into the pool (right list) the given profiles of one kind that the left list
        /// offers, at the priority of the kind.
        /// </summary>
        private void AddConnection(NetworkProfile connection, IList<ProfileDescriptor> profiles)
        {
            foreach (ProfileDescriptor profile in profiles)
            {
                if (profile.MenuItemTag == null || GetProfileKind(profile.MenuItemTag.Profile) != connection.ProfileId)
                {
                    continue;
                }
                ListViewItem item = listViewConnections.Items[profile.MenuItemTag.Profile.Name];
                if (item != null)
                {
                    listViewConnections.Items.Remove(item);
                    ((ProfileDescriptor)item.Tag).Priority = connection.Priority;
                    InsertItemInPoolList(item, connection.Priority);
                }
            }
        }

        /// <summary>
        /// Moves the profiles selected on the left into the pool.
        /// </summary>
        private void buttonGoTo2_Click(object sender, EventArgs e)
        {
            Log.Write(SeverityLevel.Information, "PoolOfConnectionsEditor.btRight_Click.");
            listViewPool.BeginUpdate();
            foreach (ListViewItem item in listViewConnections.SelectedItems)
            {
                listViewConnections.Items.Remove(item);
                InsertItemInPoolList(item, ((ProfileDescriptor)item.Tag).Priority);
            }
            listViewPool.EndUpdate();
            ButtonChecks();
        }

        private void textBoxPoolName_TextChanged(object sender, EventArgs e)
        {
            errorProvider.SetError(this.textBoxPoolName, "");
        }

        private void PoolOfConnectionsEditor_Load(object sender, EventArgs e)
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._RegularFont = new Font(SystemFonts.DefaultFont, FontStyle.Regular);
            this._BoldFont = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
            this._BoldItalicFont = new Font(SystemFonts.DefaultFont, FontStyle.Bold | FontStyle.Italic);
            this.pictureBoxPool = new PictureBox();
            this.labelPool = new Label();
            this.labelPoolName = new Label();
            this.textBoxPoolName = new TextBox();
            this.easyLine1 = new EasyLine();
            this.easyLine2 = new EasyLine();
            this.labelConnections = new Label();
            this.listViewConnections = new ListView();
            this.columnConnectionsName = new ColumnHeader();
            this.listViewPool = new ListView();
            this.columnPoolName = new ColumnHeader();
            this.buttonAddToPoolProfile = new Button();
            this.buttonRemoveToPoolProfile = new Button();
            this.buttonUp = new Button();
            this.buttonDown = new Button();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.imageList = new ImageList(this.components);
            this.errorProvider = new ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPool)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // easyLine1
            // 
            this.easyLine1.Caption = "_LB_POOL_SETTINGS";
            this.easyLine1.Location = new Point(8, 8);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new Size(520, 15);
            this.easyLine1.TabIndex = 0;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // pictureBoxPool
            // 
            this.pictureBoxPool.Location = new Point(16, 30);
            this.pictureBoxPool.Name = "pictureBoxPool";
            this.pictureBoxPool.Size = new Size(39, 40);
            this.pictureBoxPool.TabStop = false;
            // 
            // labelPool
            // 
            this.labelPool.Location = new Point(64, 30);
            this.labelPool.Name = "labelPool";
            this.labelPool.Size = new Size(464, 28);
            this.labelPool.Text = "_MG_POOL_OF_CONNECTIONS_SETTINGS";
            // 
            // labelPoolName
            // 
            this.labelPoolName.AutoSize = true;
            this.labelPoolName.Location = new Point(64, 68);
            this.labelPoolName.Name = "labelPoolName";
            this.labelPoolName.Text = "_LB_POOL_NAME";
            // 
            // textBoxPoolName
            // 
            this.textBoxPoolName.Location = new Point(200, 65);
            this.textBoxPoolName.MaxLength = 64;
            this.textBoxPoolName.Name = "textBoxPoolName";
            this.textBoxPoolName.Size = new Size(260, 20);
            this.textBoxPoolName.TabIndex = 1;
            this.textBoxPoolName.TextChanged += new EventHandler(this.textBoxPoolName_TextChanged);
            // 
            // easyLine2
            // 
            this.easyLine2.Caption = "_LB_PROFILES_NAMES";
            this.easyLine2.Location = new Point(8, 96);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new Size(520, 15);
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // labelConnections
            // 
            this.labelConnections.Location = new Point(16, 116);
            this.labelConnections.Name = "labelConnections";
            this.labelConnections.Size = new Size(512, 16);
            this.labelConnections.Text = "_LB_SELECT_POOL_PROFILES";
            // 
            // listViewConnections
            // 
            this.columnConnectionsName.Text = "_LB_AVAILABLE_PROFILES";
            this.columnConnectionsName.Width = 200;
            this.listViewConnections.Columns.AddRange(new ColumnHeader[] { this.columnConnectionsName });
            this.listViewConnections.FullRowSelect = true;
            this.listViewConnections.HideSelection = false;
            this.listViewConnections.Location = new Point(16, 136);
            this.listViewConnections.Name = "listViewConnections";
            this.listViewConnections.Size = new Size(220, 180);
            this.listViewConnections.SmallImageList = this.imageList;
            this.listViewConnections.TabIndex = 2;
            this.listViewConnections.View = View.Details;
            // 
            // buttonAddToPoolProfile
            // 
            this.buttonAddToPoolProfile.Location = new Point(246, 180);
            this.buttonAddToPoolProfile.Name = "buttonAddToPoolProfile";
            this.buttonAddToPoolProfile.Size = new Size(40, 23);
            this.buttonAddToPoolProfile.TabIndex = 3;
            this.buttonAddToPoolProfile.Text = ">";
            this.buttonAddToPoolProfile.UseVisualStyleBackColor = true;
            this.buttonAddToPoolProfile.Click += new EventHandler(this.buttonGoTo2_Click);
            // 
            // buttonRemoveToPoolProfile
            // 
            this.buttonRemoveToPoolProfile.Location = new Point(246, 212);
            this.buttonRemoveToPoolProfile.Name = "buttonRemoveToPoolProfile";
            this.buttonRemoveToPoolProfile.Size = new Size(40, 23);
            this.buttonRemoveToPoolProfile.TabIndex = 4;
            this.buttonRemoveToPoolProfile.Text = "<";
            this.buttonRemoveToPoolProfile.UseVisualStyleBackColor = true;
            this.buttonRemoveToPoolProfile.Click += new EventHandler(this.buttonGoTo1_Click);
            // 
            // listViewPool
            // 
            this.columnPoolName.Text = "_LB_POOL_PROFILES";
            this.columnPoolName.Width = 200;
            this.listViewPool.Columns.AddRange(new ColumnHeader[] { this.columnPoolName });
            this.listViewPool.FullRowSelect = true;
            this.listViewPool.HideSelection = false;
            this.listViewPool.Location = new Point(296, 136);
            this.listViewPool.MultiSelect = false;
            this.listViewPool.Name = "listViewPool";
            this.listViewPool.Size = new Size(196, 180);
            this.listViewPool.SmallImageList = this.imageList;
            this.listViewPool.TabIndex = 5;
            this.listViewPool.View = View.Details;
            this.listViewPool.SelectedIndexChanged += new EventHandler(this.listViewPool_SelectedIndexChanged);
            // 
            // buttonUp
            // 
            this.buttonUp.Location = new Point(500, 180);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new Size(28, 23);
            this.buttonUp.TabIndex = 6;
            this.buttonUp.Text = "^";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.Location = new Point(500, 212);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new Size(28, 23);
            this.buttonDown.TabIndex = 7;
            this.buttonDown.Text = "v";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new EventHandler(this.buttonDown_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new Point(348, 328);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(88, 23);
            this.buttonOk.TabIndex = 8;
            this.buttonOk.Text = "_LB_OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(440, 328);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(88, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "_LB_CANCEL";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new Size(16, 16);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // PoolOfConnectionsEditor
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(536, 360);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.pictureBoxPool);
            this.Controls.Add(this.labelPool);
            this.Controls.Add(this.labelPoolName);
            this.Controls.Add(this.textBoxPoolName);
            this.Controls.Add(this.easyLine2);
            this.Controls.Add(this.labelConnections);
            this.Controls.Add(this.listViewConnections);
            this.Controls.Add(this.buttonAddToPoolProfile);
            this.Controls.Add(this.buttonRemoveToPoolProfile);
            this.Controls.Add(this.listViewPool);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PoolOfConnectionsEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_LB_POOL_SETTINGS";
            this.Load += new EventHandler(this.PoolOfConnectionsEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
