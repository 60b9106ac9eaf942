/*
 * Hosts the advanced SmartConnect page: a checkable list of device profiles that can be reordered,
 * plus a checkbox for secured access points. The Up and Down buttons swap the first selected row
 * with its neighbour through Exchange. Profiles and ExcludedProfiles read the list back in row
 * order and stamp each profile's Priority with its row index. When a ConnectionManager is present,
 * the page adds _profileWe to it as a page; on becoming visible it also copies the manager's WiFi
 * priority and relabels its Next button. Without a manager, the page hides its caption group and
 * moves the controls up. Validating keeps the user on the page while no row is checked.
 */
using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;

using ConnectionParameters;

using App.Dialogs;

using App.Logging;

using App.Localization;
	
	
	namespace App.Common
	{
		/// <summary>
		/// WiFi panel
		/// </summary>
		public partial class AdvancedSettingsDialog : BaseUserControl
		{
            #region Fields
            /// <summary>
            /// When null, ControlAdded hides the caption group instead of adding a page, and
            /// VisibleChanged leaves the Next text and the form title alone.
            /// </summary>
            private ConnectionManager _WiFi;
            /// <summary>
            /// Copied from the manager's WiFiPriority each time the page becomes visible with a
            /// manager, and reset to 0 on any other visibility change.
            /// </summary>
            private int _parentPriority;
            private WirelessConnectionPage _profileWe;

            /// <summary>
            /// Set by Exchange after every actual row swap.
            /// </summary>
            private bool _showMsg;
            /// <summary>
            /// Set whenever any row's check state changes.
            /// </summary>
            private bool _showMsgChange;

            private System.ComponentModel.IContainer components;
            private PictureBox _profileIcon;
            private EasyLine _selectProfileGroup;
            private Button _btnUp;
            private Button _btnDown;
            private CheckBox _ConnectToSecureAccessPoints;
            private Label _orderProfileInfo;
            private ToolTip _toolTip;
            private ErrorProvider _errorProvider;

            #endregion Fields

            #region Properties
            public App.Contacts2.DeviceProfile[] Profiles
            {
                get
                {
                    // The array is sized to the row count. Each profile goes to the slot read back
                    // from Priority right after Priority is set to the row index, so the array
                    // follows display order. Every item's Tag must be a DeviceProfile or the cast
                    // throws.
                    App.Contacts2.DeviceProfile[] profs = new App.Contacts2.DeviceProfile[_listProfiles.Items.Count];
                    App.Contacts2.DeviceProfile profile;
                    foreach (ListViewItem item in _listProfiles.Items)
                    {
                        profile = (App.Contacts2.DeviceProfile)item.Tag;
                        profile.Priority = item.Index;
                        profs[profile.Priority] = profile;
                    }
                    return profs;
                }
            }

            public App.Contacts2.DeviceProfile[] ExcludedProfiles
            {
                get
                {
                    // Sized as rows minus checked rows. Only unchecked rows are copied, packed
                    // from slot 0, but each keeps its full-list row index as Priority. Example:
                    // four rows with rows 1 and 3 unchecked give a two-element array whose
                    // Priority values are 1 and 3.
                    App.Contacts2.DeviceProfile[] profs = new App.Contacts2.DeviceProfile[_listProfiles.Items.Count - _listProfiles.CheckedItems.Count];
                    int j = 0;
                    App.Contacts2.DeviceProfile profile;
                    foreach (ListViewItem item in _listProfiles.Items)
                    {
                        if (!item.Checked)
                        {
                            profile = (App.Contacts2.DeviceProfile)item.Tag;
                            profile.Priority = item.Index;
                            profs[j++] = profile;
                        }
                    }
                    return profs;
                }
            }

            /// <summary>
            /// Include secured access points.
            /// </summary>
            [Category("Data"), System.ComponentModel.DefaultValue(false), Description("Include secured access points.")]
            public bool ConnectToSecureAccessPoints
            {
                get { return _ConnectToSecureAccessPoints.Checked; }
                set { _ConnectToSecureAccessPoints.Checked = value; }
            }
            #endregion Properties

            #region Constructor
            /// <summary>
            ///  initializes a new instance of the AdvancedSettingsDialog
            /// </summary>
            /// <remarks></remarks>
            public AdvancedSettingsDialog()
			{
                InitializeComponent();
                // Both constructors run the same steps; this one passes null as the manager.
                Initialize(null);
                _selectProfileGroup.Caption = Localizer2.Translate("LB_SMARTCONNECT_ADVANCED_TITLE");
			}
		
			/// <summary>
			/// Initializes a new instance of the AdvancedSettingsDialog
			/// </summary>
			/// <param name="parent">The owner</param>
			/// <remarks></remarks>
			public AdvancedSettingsDialog(ConnectionManager parent)
			{
                InitializeComponent();
                Initialize(parent);
                _selectProfileGroup.Caption = Localizer2.Translate("LB_SMARTCONNECT_ADVANCED_TITLE");
			}            
            #endregion Constructor

            #region Implement Method
            void DBaseWizardAdvancedPanel_ControlAdded(object sender, EventArgs e)
            {
                // The control fills its host first, then it either hands the wireless page to the
                // manager or closes the gap left by the hidden caption group.
                this.Dock = DockStyle.Fill;
                if (_WiFi != null)
                {
                    _WiFi.AddPage(_profileWe);
                }
                else
                {
                    // Each of the six controls below moves up by the caption group's height, so
                    // the layout starts where the hidden group was; a control added here later
                    // needs the same shift.
                    _selectProfileGroup.Visible = false;
                    _listProfiles.Location = new Point(_listProfiles.Location.X, _listProfiles.Location.Y - _selectProfileGroup.Size.Height);
                    _profileIcon.Location = new Point(_profileIcon.Location.X, _profileIcon.Location.Y - _selectProfileGroup.Size.Height);
                    _btnUp.Location = new Point(_btnUp.Location.X, _btnUp.Location.Y - _selectProfileGroup.Size.Height);
                    _btnDown.Location = new Point(_btnDown.Location.X, _btnDown.Location.Y - _selectProfileGroup.Size.Height);
                    _ConnectToSecureAccessPoints.Location = new Point(_ConnectToSecureAccessPoints.Location.X, _ConnectToSecureAccessPoints.Location.Y - _selectProfileGroup.Size.Height);
                    _orderProfileInfo.Location = new Point(_orderProfileInfo.Location.X, _orderProfileInfo.Location.Y - _selectProfileGroup.Size.Height);
                }
                // Texts are localized after the layout has been settled.
                ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);
            }
            

            /// <summary>
            /// Up is enabled unless the first row is selected, and Down unless the last row is
            /// selected.
            /// </summary>
            private void DBaseWizardAdvancedPanel_SelectedIndexChanged(object sender, EventArgs e)
            {
                // With no selection the buttons keep whatever state they had; only the first
                // selected index is considered.
                if (_listProfiles.SelectedIndices.Count != 0)
                {
                    int index = _listProfiles.SelectedIndices[0];
                    if (index > 0)
                    {
                        _btnUp.Enabled = true;
                        if (index < _listProfiles.Items.Count - 1)
                        {
                            _btnDown.Enabled = true;
                            
                        }
                        else
                        {
                            _btnDown.Enabled = false;
                        }
                    }
                    else
                    {
                        _btnUp.Enabled = false;
                        _btnDown.Enabled = index < _listProfiles.Items.Count - 1;
                    }
                }
            }

            private void DBaseWizardAdvancedPanel_ItemChecked(object sender, ItemCheckedEventArgs e)
            {
                _showMsgChange = true;
            }
		
			private void ButtonUp_Click(object sender, EventArgs e)
			{
				// Only the first selected row moves, and only when a row above it exists, so
				// Exchange always receives two valid adjacent indices.
				if (_listProfiles.SelectedIndices.Count != 0)
				{
					int index = _listProfiles.SelectedIndices[0];
					if (index > 0)
						Exchange(index, index - 1);
				}
			}
		
		
			private void ButtonDown_Click(object sender, EventArgs e)
			{				
				// Mirror of Up: the first selected row moves down only when it is not already the
				// last row.
				if (_listProfiles.SelectedIndices.Count != 0)
				{
					int index = _listProfiles.SelectedIndices[0];
					if (index < _listProfiles.Items.Count - 1)
						Exchange(index, index + 1);
				}
			}

            private void DBaseWizardAdvancedPanel_VisibleChanged(object sender, EventArgs e)
            {
                // Runs on both show and hide. The manager-dependent work happens only when the
                // page becomes visible with a manager, and any other change zeroes the cached
                // priority.
                if (this.Visible && _WiFi != null)
                {
                    _WiFi.SetNextText(Localizer2.Translate("LB_CONNECT"));                    
                    _parentPriority = _WiFi.WiFiPriority;
                    //更新标题
                    Char[] splitChar = new Char[1];
                    splitChar[0] = '-';
                    // The owning form's title is cut at its first '-': "Setup - Step 2" becomes
                    // "Setup", and "A-B-C" becomes "A". A title without '-' splits into one part
                    // and is left as it is.
                    string[] titleInfo = this.ParentForm.Text.Split(splitChar);
                    if (titleInfo != null && titleInfo.Length > 1)
                    {
                        this.ParentForm.Text = titleInfo[0].Trim();
                    }
                }
                else
                {
                    _parentPriority = 0;
                }
            }

            private void DBaseWizardAdvancedPanel_Validating(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // At least one profile must stay checked. Cancelling keeps focus on the page, and
                // the error icon marks the list until a row is checked.
                if (_listProfiles.CheckedItems.Count == 0)
                {
                    _errorProvider.SetError(_listProfiles, Localizer2.Translate("ER_SMARTCONNECT_WIRELESS_NETWORKS"));
                    e.Cancel = true;
                }
                else
                {
                    // An empty message removes the error icon.
                    _errorProvider.SetError(_listProfiles, "");
                }
            }
            #endregion Implement Method

            #region Private Method
            /// <summary>
            /// Swaps the rows at two indices by removing both items and inserting each into the
            /// other's place, then restores selection on the moved item so repeated clicks keep
            /// moving the same profile. RemoveByKey finds items by Name, so names must be unique
            /// within the list or a different row is removed.
            /// </summary>
            private void Exchange(int oldIndex, int newIndex)
            {
                if (oldIndex != newIndex)
                {
                    _listProfiles.BeginUpdate();                    
                    ListViewItem oldItem = _listProfiles.Items[oldIndex];
                    oldItem.Selected = false;
                    ListViewItem newItem = _listProfiles.Items[newIndex];
                    _listProfiles.Items.RemoveByKey(oldItem.Name);
                    _listProfiles.Items.RemoveByKey(newItem.Name);
                    // Inserting at the lower index first keeps the higher index valid for the
                    // second insert. Example: rows A,B,C,D with Exchange(1,2) leave A,D; C goes in
                    // at 1 (A,C,D), then B at 2, giving A,C,B,D.
                    if (oldIndex < newIndex)
                    {
                        if (oldIndex >= _listProfiles.Items.Count)
                        {
                            _listProfiles.Items.Add(newItem);
                        }
                        else
                        {
                            _listProfiles.Items.Insert(oldIndex, newItem);
                        }
                        // Add covers a target at the end. Exchange(2,3) on A,B,C,D leaves A,B, so
                        // D is appended (A,B,D) and then C (A,B,D,C).
                        if (newIndex >= _listProfiles.Items.Count)
                        {
                            _listProfiles.Items.Add(oldItem);
                        }
                        else
                        {
                            _listProfiles.Items.Insert(newIndex, oldItem);
                        }
                    }
                    else
                    {
                        // Upward move: the lower index, which is now newIndex, is filled first
                        // with the moved item, for the same reason as above.
                        if (newIndex >= _listProfiles.Items.Count)
                        {
                            _listProfiles.Items.Add(oldItem);
                        }
                        else
                        {
                            _listProfiles.Items.Insert(newIndex, oldItem);
                        }
                        if (oldIndex >= _listProfiles.Items.Count)
                        {
                            _listProfiles.Items.Add(newItem);
                        }
                        else
                        {
                            _listProfiles.Items.Insert(oldIndex, newItem);
                        }
                    }
                    
                    oldItem.Selected = true;
                    _listProfiles.EndUpdate();
                    
                    _showMsg = true;
                }
            }
            #endregion Private Method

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
