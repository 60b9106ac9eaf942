using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Contacts.Simulator;
using App.Localization;
using App.Logging;
using ConnectionParameters;

namespace App.Common
{
    public partial class SmartConnectDialog
    {
        /// <summary>
        /// The kinds of connection SmartConnect tries, in their order; an unchecked kind is left
        /// out.
        /// </summary>
        private ListView _networkList;

        /// <summary>
        /// The page is the first of the SmartConnect wizard iParent (none on the settings page);
        /// the advanced wireless profiles page follows it.
        /// </summary>
        private void Initialize(ConnectionManager iParent)
        {
            _WiFi = iParent;
            _processWireless = true;
            _needVerify = true;
            _ucAdvanced = new AdvancedSettingsDialog(iParent);
            _ucAdvanced.Name = typeof(AdvancedSettingsDialog).ToString();
            if (_WiFi != null)
            {
                _WiFi.AddPage(this);
                _WiFi.AddPage(_ucAdvanced);
            }
            ControlLocalizer.Localize(Localizer2.Localizer, this, null);
            Load += new EventHandler(OnPageLoad);
        }

        private void OnPageLoad(object sender, EventArgs e)
        {
            SelectedFirst();
        }

        /// <summary>
        /// Lists the kinds of connection of SmartConnect in the order of their priority, checked
        /// unless they are left out.
        /// </summary>
        private void LoadNetworks()
        {
            Quasato.SmartConnect.SmartConnectManager smartConnect = App.Sims.SmartConnectManagerHolder.GetSmartConnectManager() as Quasato.SmartConnect.SmartConnectManager;
            _networkList.BeginUpdate();
            _networkList.Items.Clear();
            if (smartConnect != null)
            {
                List<NetworkProfile> profiles = new List<NetworkProfile>();
                foreach (NetworkProfile profile in smartConnect)
                {
                    profiles.Add(profile);
                }
                profiles.Sort(delegate(NetworkProfile a, NetworkProfile b) { return a.Priority.CompareTo(b.Priority); });
                foreach (NetworkProfile profile in profiles)
                {
                    ListViewItem item = new ListViewItem(Localizer2.GetString(profile.Label));
                    item.Name = profile.Label;
                    item.Tag = profile;
                    item.Checked = !smartConnect.IsExcludedProfileTypesPriority(profile.ProfileId);
                    _networkList.Items.Add(item);
                }
            }
            _networkList.EndUpdate();
        }

        private void OnNetworkListChanged(object sender, EventArgs e)
        {
            _changed = true;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._wifiTitleGroup = new EasyLine();
            this._wifiIcon = new PictureBox();
            this._infoLabel = new Label();
            this._wifiSelectGroup = new EasyLine();
            this._networkList = new ListView();
            this._upBtn = new Button();
            this._downBtn = new Button();
            this._orderInfoLabel = new Label();
            this._useLanChk = new CheckBox();
            this._showSmartConnectWizChk = new CheckBox();
            this._open_WiFi_NextTimeChk = new CheckBox();
            this.erAdvanced = new Button();
            this.erExpert = new Button();
            this._toolTip = new ToolTip(this.components);
            this._errorProvider = new ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._wifiIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            this._wifiTitleGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._wifiTitleGroup.Location = new Point(0, 3);
            this._wifiTitleGroup.Name = "_wifiTitleGroup";
            this._wifiTitleGroup.Size = new Size(560, 15);
            this._wifiTitleGroup.TabIndex = 0;
            this._wifiIcon.Location = new Point(14, 24);
            this._wifiIcon.Name = "_wifiIcon";
            this._wifiIcon.Size = new Size(39, 40);
            this._wifiIcon.TabStop = false;
            this._infoLabel.Location = new Point(66, 24);
            this._infoLabel.Name = "_infoLabel";
            this._infoLabel.Size = new Size(480, 30);
            this._infoLabel.Text = "_MG_SMARTCONNECT_SETTINGS";
            this._wifiSelectGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._wifiSelectGroup.Location = new Point(0, 60);
            this._wifiSelectGroup.Name = "_wifiSelectGroup";
            this._wifiSelectGroup.Size = new Size(560, 15);
            this._wifiSelectGroup.TabIndex = 1;
            this._networkList.CheckBoxes = true;
            this._networkList.Columns.Add("", 300);
            this._networkList.FullRowSelect = true;
            this._networkList.HeaderStyle = ColumnHeaderStyle.None;
            this._networkList.HideSelection = false;
            this._networkList.Location = new Point(66, 82);
            this._networkList.MultiSelect = false;
            this._networkList.Name = "_networkList";
            this._networkList.Size = new Size(400, 110);
            this._networkList.TabIndex = 2;
            this._networkList.View = View.Details;
            this._networkList.SelectedIndexChanged += new EventHandler(this.NetworkList_SelectedIndexChanged);
            this._networkList.ItemCheck += new ItemCheckEventHandler(this.NetworkList_ItemCheck);
            this._networkList.ItemChecked += new ItemCheckedEventHandler(delegate(object sender, ItemCheckedEventArgs e) { this.OnNetworkListChanged(sender, e); });
            // The buttons are named opposite to the direction they move (see
            // NetworkList_SelectedIndexChanged): _upBtn moves the kind down, _downBtn up.
            this._upBtn.Location = new Point(472, 111);
            this._upBtn.Name = "_upBtn";
            this._upBtn.Size = new Size(75, 23);
            this._upBtn.TabIndex = 4;
            this._upBtn.Text = "_LB_DOWN";
            this._upBtn.Click += new EventHandler(this.ButtonDown_Click);
            this._upBtn.Click += new EventHandler(this.OnNetworkListChanged);
            this._downBtn.Location = new Point(472, 82);
            this._downBtn.Name = "_downBtn";
            this._downBtn.Size = new Size(75, 23);
            this._downBtn.TabIndex = 3;
            this._downBtn.Text = "_LB_UP";
            this._downBtn.Click += new EventHandler(this.ButtonUp_Click);
            this._downBtn.Click += new EventHandler(this.OnNetworkListChanged);
            this._orderInfoLabel.Location = new Point(66, 196);
            this._orderInfoLabel.Name = "_orderInfoLabel";
            this._orderInfoLabel.Size = new Size(480, 16);
            this._orderInfoLabel.Text = "_LB_SMARTCONNECT_ORDER_INFO";
            this._useLanChk.Location = new Point(66, 218);
            this._useLanChk.Name = "_useLanChk";
            this._useLanChk.Size = new Size(480, 20);
            this._useLanChk.TabIndex = 5;
            this._useLanChk.Text = "_LB_SMARTCONNECT_USE_LAN";
            this._useLanChk.CheckedChanged += new EventHandler(this.LanChk_CheckedChanged);
            this._useLanChk.CheckedChanged += new EventHandler(this.OnNetworkListChanged);
            this._showSmartConnectWizChk.Location = new Point(66, 240);
            this._showSmartConnectWizChk.Name = "_showSmartConnectWizChk";
            this._showSmartConnectWizChk.Size = new Size(480, 20);
            this._showSmartConnectWizChk.TabIndex = 6;
            this._showSmartConnectWizChk.Text = "_LB_SMARTCONNECT_SHOW_WIZARD";
            this._showSmartConnectWizChk.CheckedChanged += new EventHandler(this.OnNetworkListChanged);
            this._open_WiFi_NextTimeChk.Location = new Point(66, 262);
            this._open_WiFi_NextTimeChk.Name = "_open_WiFi_NextTimeChk";
            this._open_WiFi_NextTimeChk.Size = new Size(480, 20);
            this._open_WiFi_NextTimeChk.TabIndex = 7;
            this._open_WiFi_NextTimeChk.Text = "_LB_SMARTCONNECT_DO_NOT_USE";
            this._open_WiFi_NextTimeChk.CheckedChanged += new EventHandler(this.DoNotUseSmartConnectChecked);
            this._open_WiFi_NextTimeChk.CheckedChanged += new EventHandler(this.OnNetworkListChanged);
            this.erAdvanced.Location = new Point(66, 290);
            this.erAdvanced.Name = "erAdvanced";
            this.erAdvanced.Size = new Size(120, 23);
            this.erAdvanced.TabIndex = 8;
            this.erAdvanced.Text = "_LB_ADVANCED";
            this.erAdvanced.Click += new EventHandler(this.DetailsButton_Click);
            this.erExpert.Location = new Point(192, 290);
            this.erExpert.Name = "erExpert";
            this.erExpert.Size = new Size(120, 23);
            this.erExpert.TabIndex = 9;
            this.erExpert.Text = "_LB_DEFAULT";
            this.erExpert.Click += new EventHandler(this.ClearClickHandler);
            this.erExpert.Click += new EventHandler(this.OnNetworkListChanged);
            this.Controls.Add(this._wifiTitleGroup);
            this.Controls.Add(this._wifiIcon);
            this.Controls.Add(this._infoLabel);
            this.Controls.Add(this._wifiSelectGroup);
            this.Controls.Add(this._networkList);
            this.Controls.Add(this._upBtn);
            this.Controls.Add(this._downBtn);
            this.Controls.Add(this._orderInfoLabel);
            this.Controls.Add(this._useLanChk);
            this.Controls.Add(this._showSmartConnectWizChk);
            this.Controls.Add(this._open_WiFi_NextTimeChk);
            this.Controls.Add(this.erAdvanced);
            this.Controls.Add(this.erExpert);
            this.Name = "SmartConnectDialog";
            this.Size = new Size(560, 320);
            ((System.ComponentModel.ISupportInitialize)(this._wifiIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
