/*
 * Drives the main SmartConnect page: an ordered, checkable list of network profiles with Up and
 * Down buttons, plus checkboxes for using the LAN, always showing the wizard and turning
 * SmartConnect off. Reordering goes through Exchange, which swaps two rows and then calls
 * UpdatePriority to write the wireless row's 1-based position into the ConnectionManager's
 * WiFiPriority. Turning SmartConnect off disables the list and its buttons, has the manager skip
 * the advanced page, and flips DisableButtonDefault on the dial-up and network pages handed in
 * through setters. Clear resets the manager's strategy, reloads the list and resets the advanced
 * page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ConnectionParameters;

using App.Dialogs;

using App.Logging;


namespace App.Common
{
    public partial class SmartConnectDialog : BaseUserControl
    {
        #region Fields

        /// <summary>
        /// Receives WiFiPriority from UpdatePriority and the requests to skip or restore the
        /// advanced page.
        /// </summary>
        private ConnectionManager _WiFi;
        /// <summary>
        /// The advanced page; its Name is the key used to skip or restore it, and it is told to
        /// reset its profiles on Clear.
        /// </summary>
        private AdvancedSettingsDialog _ucAdvanced;

        private bool _processWireless;
        private bool _changed;
        private bool _isModeWizard;

        private Color _darkBackGroundColor;
        /// <summary>
        /// Created on the first Details click and reused afterwards.
        /// </summary>
        private ConnectionSettingsDialog _wirelessNetworksDialog;
        /// <summary>
        /// These three pages arrive through the write-only setters below. Each may stay null, and
        /// each use below checks for that.
        /// </summary>
        private ExpertSettings _wirelessExpertSettings;
        private DialupConnectionControl _wirelessConnectionDialup;
        private ConnectionNetworkPage _wirelessConnectionNetwork;

        /// <summary>
        /// Copied into the details dialog's EnableWireless on every Details click.
        /// </summary>
        private bool _needVerify;
        /// <summary>
        /// Set after every actual reorder by Exchange.
        /// </summary>
        private bool _isOrdered;

        private System.ComponentModel.IContainer components;
        private CheckBox _showSmartConnectWizChk;
        private Label _infoLabel;
        private CheckBox _open_WiFi_NextTimeChk;
        private Button _upBtn;
        private Button _downBtn;
        private EasyLine _wifiSelectGroup;
        private CheckBox _useLanChk;
        private PictureBox _wifiIcon;
        private EasyLine _wifiTitleGroup;
        private ToolTip _toolTip;
        private ErrorProvider _errorProvider;
        private Button erAdvanced;
        private Button erExpert;
        private Label _orderInfoLabel;

        #endregion Fields

        #region Properies
        /// <summary>
        /// Rebuilds the profile array from the current list order, so the position in the returned
        /// array is the row position. Each profile is first given its row index through Priority,
        /// then stored at the slot that Priority reports back.
        /// </summary>
        public App.Contacts.Simulator.NetworkProfile[] Profiles
        {
            get
            {
                App.Contacts.Simulator.NetworkProfile[] profs = new App.Contacts.Simulator.NetworkProfile[_networkList.Items.Count];
                App.Contacts.Simulator.NetworkProfile profile;
                foreach (ListViewItem item in _networkList.Items)
                {
                    profile = (App.Contacts.Simulator.NetworkProfile)item.Tag;
                    profile.Priority = item.Index;
                    profs[profile.Priority] = profile;
                }
                return profs;
            }
        }

        public App.Contacts.Simulator.NetworkProfile[] ExcludedProfiles
        {
            get
            {
                // Same packing as the advanced page: unchecked rows in display order from slot 0,
                // each keeping its full-list row index as Priority. With five rows and only row 2
                // unchecked, the result has one element with Priority 2.
                App.Contacts.Simulator.NetworkProfile[] profs = new App.Contacts.Simulator.NetworkProfile[_networkList.Items.Count - _networkList.CheckedItems.Count];
                int j = 0;
                App.Contacts.Simulator.NetworkProfile profile;
                foreach (ListViewItem item in _networkList.Items)
                {
                    if (!item.Checked)
                    {
                        profile = (App.Contacts.Simulator.NetworkProfile)item.Tag;
                        profile.Priority = item.Index;
                        profs[j++] = profile;
                    }
                }
                return profs;
            }
        }

        public bool ProcessWireless
        {
            get { return _processWireless; }
            set
            {
                _processWireless = value;
                // Only turning processing off affects the manager, which skips the advanced page
                // by the type's full name. Setting the property back to true does not restore that
                // page here.
                if (!_processWireless)
                {
                    _WiFi.SkipPage(typeof(AdvancedSettingsDialog).ToString());
                }
            }
        }

        public ExpertSettings ExpertSettings
        {
            set
            {
                _wirelessExpertSettings = value;
            }
        }

        public DialupConnectionControl ConnectionDialup
        {
            set
            {
                _wirelessConnectionDialup = value;
            }
        }

        public ConnectionNetworkPage ConnectionNetwork
        {
            set
            {
                _wirelessConnectionNetwork = value;
            }
        }

        public Color DarkBackGroundColor
        {
            get { return _darkBackGroundColor; }
            set { _darkBackGroundColor = value; }
        }

        [System.ComponentModel.ReadOnly(true)]
        public bool Changed
        {
            get { return _changed; }
        }

        /// <summary>
        /// Always show SmartConnect wizard.
        /// </summary>
        [System.ComponentModel.Category("Data"), Description("Always show SmartConnect wizard."), System.ComponentModel.DefaultValue(true)]
        public bool IsModeWizard
        {
            get { return _isModeWizard; }
            set
            {
                // Wizard mode hides the Advanced and Expert buttons, and leaving it shows them
                // again.
                _isModeWizard = value;
                erAdvanced.Visible = !value;
                erExpert.Visible = !value;
            }
        }

        /// <summary>
        /// Always show SmartConnect wizard.
        /// </summary>
        [Category("Data"), Description("Always show SmartConnect wizard."), System.ComponentModel.DefaultValue(true)]
        public bool AlwaysShowSmartconnectWizard
        {
            get { return _showSmartConnectWizChk.Checked; }
            set { _showSmartConnectWizChk.Checked = value; }
        }

        /// <summary>
        /// Do not use SmartConnect.
        /// </summary>
        [System.ComponentModel.DefaultValue(false), Description("Do not use SmartConnect."), Category("Data")]
        public bool DoNotUseSmartConnect
        {
            get { return _open_WiFi_NextTimeChk.Checked; }
            set { _open_WiFi_NextTimeChk.Checked = value; }
        }

        /// <summary>
        /// Use local network area.
        /// </summary>
        [Category("Data"), System.ComponentModel.DefaultValue(true), Description("Use local network area.")]
        public bool UseLan
        {
            get { return _useLanChk.Checked; }
            set { _useLanChk.Checked = value; }
        }
        #endregion Properies

        #region Constructor

        public SmartConnectDialog()
        {
            InitializeComponent();
            // The two constructors differ only in the manager passed to Initialize; the group
            // captions are translated right after.
            Initialize(null);
            _wifiSelectGroup.Caption = Localizer2.Translate("LB_SMARTCONNECT_SELECTNETWORK");
            _wifiTitleGroup.Caption = Localizer2.Translate("LB_SMARTCONNECT_TITLE");
        }

        public SmartConnectDialog(ConnectionManager parent)
        {
            InitializeComponent();
            Initialize(parent);
            _wifiSelectGroup.Caption = Localizer2.Translate("LB_SMARTCONNECT_SELECTNETWORK");
            _wifiTitleGroup.Caption = Localizer2.Translate("LB_SMARTCONNECT_TITLE");            
        }

        #endregion Constructor

        #region Implement Method

        private void SelectedFirst()
        {
            // LoadNetworks runs first, so the selection applies to whatever rows it leaves; an
            // empty list leaves nothing selected.
            LoadNetworks();
            if (_networkList.Items.Count > 0)
            {
                _networkList.Items[0].Selected = true;
                _networkList.Items[0].Focused = true;
                _networkList.Items[0].EnsureVisible();
            }
        }

        private void LanChk_CheckedChanged(object sender, EventArgs e)
        {
            // The LAN choice is pushed straight into the expert settings page when one was
            // supplied; otherwise it lives only in the checkbox.
            if (_wirelessExpertSettings != null)
            {
                _wirelessExpertSettings.UseLan = _useLanChk.Checked;
            }
        }

        private void NetworkList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_networkList.SelectedIndices.Count != 0)
            {
                int index = _networkList.SelectedIndices[0];
                if (index > 0)
                {
                    _downBtn.Enabled = true;
                    if (index < _networkList.Items.Count - 1)
                    {
                        _upBtn.Enabled = true;
                    }
                    else
                    {
                        _upBtn.Enabled = false;
                    }
                }
                else
                {
                    _downBtn.Enabled = false;
                    _upBtn.Enabled = true;
                }
            }
        }

        private void NetworkList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Gray rows are locked. ItemCheck fires before the state changes, so setting NewValue
            // back to CurrentValue cancels the user's toggle.
            if (_networkList.Items[e.Index].ForeColor == Color.Gray)
            {
                e.NewValue = e.CurrentValue;
            }
        }

        private void ButtonUp_Click(object sender, EventArgs e)
        {
            // Only the first selected row moves, and only when a row exists above it, so Exchange
            // gets two valid adjacent indices.
            if (_networkList.SelectedIndices.Count != 0)
            {
                int index = _networkList.SelectedIndices[0];
                if (index > 0)
                    Exchange(index, index - 1);
            }
        }

        private void ButtonDown_Click(object sender, EventArgs e)
        {
            // Mirror of Up: the first selected row moves down only when it is not already the last
            // row.
            if (_networkList.SelectedIndices.Count != 0)
            {
                int index = _networkList.SelectedIndices[0];
                if (index < _networkList.Items.Count - 1)
                    Exchange(index, index + 1);
            }
        }

        private void DetailsButton_Click(object sender, EventArgs e)
        {
            // Dialog colours are set once at creation, so later changes to DarkBackGroundColor or
            // BackColor do not reach an existing dialog; EnableWireless is refreshed on every
            // click.
            if (_wirelessNetworksDialog == null)
            {
                _wirelessNetworksDialog = new ConnectionSettingsDialog();
                _wirelessNetworksDialog.DarkBackGroundColor = _darkBackGroundColor;
                _wirelessNetworksDialog.BackColorDlg = BackColor;
            }
            _wirelessNetworksDialog.EnableWireless = _needVerify;

            // Shown modally with this control as owner; the dialog result is not read.
            _wirelessNetworksDialog.ShowDialog(this);
        }

        
        /// <summary>
        /// The holder must return the concrete manager type that ResetStrategy belongs to, or the
        /// cast throws. After the reset, the list is reloaded with its first row selected, and the
        /// advanced page's profiles are reset if that page exists.
        /// </summary>
        private void ClearClickHandler(object sender, EventArgs e)
        {
            ((Quasato.SmartConnect.SmartConnectManager)App.Sims.SmartConnectManagerHolder.GetSmartConnectManager()).ResetStrategy();
            SelectedFirst();
            if (_ucAdvanced != null)
            {
                _ucAdvanced.ResetProfiles();
            }
        }

        
        private void DoNotUseSmartConnectChecked(object sender, EventArgs e)
        {
            // Each dependent control takes the inverse of the checkbox, except the LAN checkbox,
            // which is always enabled. Unchecking therefore turns both arrow buttons on, whatever
            // row is selected.
            _networkList.Enabled = !_open_WiFi_NextTimeChk.Checked;
            erAdvanced.Enabled = !_open_WiFi_NextTimeChk.Checked;
            erExpert.Enabled = !_open_WiFi_NextTimeChk.Checked;
            _showSmartConnectWizChk.Enabled = !_open_WiFi_NextTimeChk.Checked; ;
            _useLanChk.Enabled = true;
            _downBtn.Enabled = !_open_WiFi_NextTimeChk.Checked;
            _upBtn.Enabled = !_open_WiFi_NextTimeChk.Checked;

            if (_WiFi != null)
            {
                // The advanced page is skipped or restored by its control Name, so _ucAdvanced
                // must be set whenever a manager is.
                if (_open_WiFi_NextTimeChk.Checked)
                {
                    _WiFi.SkipPage(_ucAdvanced.Name);
                }
                else
                {
                    _WiFi.RestorePage(_ucAdvanced.Name);
                }
            }

            if (_wirelessConnectionDialup != null)
            {
                // The default buttons on the dial-up and network pages are disabled while
                // SmartConnect is in use and enabled once it is turned off.
                _wirelessConnectionDialup.DisableButtonDefault = !_open_WiFi_NextTimeChk.Checked;
            }
            if (_wirelessConnectionNetwork != null)
            {
                _wirelessConnectionNetwork.DisableButtonDefault = !_open_WiFi_NextTimeChk.Checked;
            }
        }



        public override int GetDefaultValue()
        {
            // This page always reports 0.
            return 0;
        }

        #endregion Implement Method

        #region Private Method

        /// <summary>
        /// Uses the same remove-and-reinsert swap as the advanced page, keyed on item Name, so
        /// names must be unique within the list. Example: rows A,B,C with Exchange(0,1) leave C; B
        /// goes in at 0 and A at 1, giving B,A,C.
        /// </summary>
        private void Exchange(int oldIndex, int newIndex)
        {
            if (oldIndex != newIndex)
            {
                _networkList.BeginUpdate();
                ListViewItem oldItem = _networkList.Items[oldIndex];
                oldItem.Selected = false;
                ListViewItem newItem = _networkList.Items[newIndex];
                _networkList.Items.RemoveByKey(oldItem.Name);
                _networkList.Items.RemoveByKey(newItem.Name);
                if (oldIndex < newIndex)
                {
                    if (oldIndex >= _networkList.Items.Count)
                    {
                        _networkList.Items.Add(newItem);
                    }
                    else
                    {
                        _networkList.Items.Insert(oldIndex, newItem);
                    }
                    if (newIndex >= _networkList.Items.Count)
                    {
                        _networkList.Items.Add(oldItem);
                    }
                    else
                    {
                        _networkList.Items.Insert(newIndex, oldItem);
                    }
                }
                else
                {
                    // Upward move: the moved item is placed at the lower index first, so the
                    // higher index still exists for the second insert.
                    if (newIndex >= _networkList.Items.Count)
                    {
                        _networkList.Items.Add(oldItem);
                    }
                    else
                    {
                        _networkList.Items.Insert(newIndex, oldItem);
                    }
                    if (oldIndex >= _networkList.Items.Count)
                    {
                        _networkList.Items.Add(newItem);
                    }
                    else
                    {
                        _networkList.Items.Insert(oldIndex, newItem);
                    }
                }

                oldItem.Selected = true;
                _networkList.EndUpdate();
                // Priority is recomputed after every actual swap, once the list is in its new
                // order.
                UpdatePriority();
                _isOrdered = true;
            }
        }

        /// <summary>
        /// Walks the rows top to bottom with 1-based positions and writes the position of a row
        /// whose Tag carries the wireless label key into the manager's WiFiPriority. Example: rows
        /// LAN, wireless, dial-up give WiFiPriority 2. With several wireless rows the last one
        /// wins; with none, WiFiPriority is left unchanged. Every Tag must cast to ControlBase.
        /// </summary>
        private void UpdatePriority()
        {
            if (_networkList.Items.Count > 0)
            {
                int priority = 1;
                App.Core.ControlBase profile;
                foreach (ListViewItem item in _networkList.Items)
                {
                    profile = (App.Core.ControlBase)item.Tag;
                    if (profile.Label == "LB_PROFILE_TYPE_WIRELESS")
                        if (_WiFi != null)
                            _WiFi.WiFiPriority = priority;
                    // The counter advances on every row, not just matching ones, so the value
                    // written is the row's position in the full list.
                    priority++;
                }
            }
        }

        #endregion  Private Method

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion Dispose

    }
}
