namespace App.Common
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using App.Contacts2;
	using App.Logging;
	using ConnectionParameters;

	public partial class AdvancedSettingsDialog
	{
		/// <summary>
		/// The wireless profiles in the order SmartConnect tries them; an unchecked one is left
		/// out.
		/// </summary>
		private ListView _listProfiles;

		/// <summary>
		/// The page of the wizard iParent (none on the settings page), followed by the page of a
		/// new wireless profile.
		/// </summary>
		private void Initialize(ConnectionManager iParent)
		{
			_WiFi = iParent;
			_profileWe = new WirelessConnectionPage(iParent);
			ResetProfiles();
		}

		/// <summary>
		/// Lists the wireless profiles of SmartConnect in the order of their priority.
		/// </summary>
		public void ResetProfiles()
		{
			Quasato.SmartConnect.SmartConnectManager smartConnect = App.Sims.SmartConnectManagerHolder.GetSmartConnectManager() as Quasato.SmartConnect.SmartConnectManager;
			_listProfiles.BeginUpdate();
			_listProfiles.Items.Clear();
			if (smartConnect != null)
			{
				List<DeviceProfile> profiles = new List<DeviceProfile>(smartConnect.GetWirelessProfiles());
				profiles.Sort(delegate(DeviceProfile a, DeviceProfile b) { return a.Priority.CompareTo(b.Priority); });
				foreach (DeviceProfile profile in profiles)
				{
					ListViewItem item = new ListViewItem(Localizer2.GetString(profile.Label));
					item.Name = profile.Label;
					item.Tag = profile;
					item.Checked = !smartConnect.IsExcludedWirelessProfileTypesPriority(profile.ProfileId);
					_listProfiles.Items.Add(item);
				}
			}
			_listProfiles.EndUpdate();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._selectProfileGroup = new EasyLine();
			this._profileIcon = new PictureBox();
			this._listProfiles = new ListView();
			this._btnUp = new Button();
			this._btnDown = new Button();
			this._ConnectToSecureAccessPoints = new CheckBox();
			this._orderProfileInfo = new Label();
			this._toolTip = new ToolTip(this.components);
			this._errorProvider = new ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this._profileIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			this.SuspendLayout();
			this._selectProfileGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._selectProfileGroup.Location = new Point(0, 3);
			this._selectProfileGroup.Name = "_selectProfileGroup";
			this._selectProfileGroup.Size = new Size(560, 15);
			this._selectProfileGroup.TabIndex = 0;
			this._profileIcon.Location = new Point(14, 24);
			this._profileIcon.Name = "_profileIcon";
			this._profileIcon.Size = new Size(39, 40);
			this._profileIcon.TabStop = false;
			this._listProfiles.CheckBoxes = true;
			this._listProfiles.Columns.Add("", 300);
			this._listProfiles.FullRowSelect = true;
			this._listProfiles.HeaderStyle = ColumnHeaderStyle.None;
			this._listProfiles.HideSelection = false;
			this._listProfiles.Location = new Point(66, 24);
			this._listProfiles.MultiSelect = false;
			this._listProfiles.Name = "_listProfiles";
			this._listProfiles.Size = new Size(400, 150);
			this._listProfiles.TabIndex = 1;
			this._listProfiles.View = View.Details;
			this._listProfiles.SelectedIndexChanged += new EventHandler(this.DBaseWizardAdvancedPanel_SelectedIndexChanged);
			this._listProfiles.ItemChecked += new ItemCheckedEventHandler(this.DBaseWizardAdvancedPanel_ItemChecked);
			this._btnUp.Location = new Point(472, 24);
			this._btnUp.Name = "_btnUp";
			this._btnUp.Size = new Size(75, 23);
			this._btnUp.TabIndex = 2;
			this._btnUp.Text = "_LB_UP";
			this._btnUp.Click += new EventHandler(this.ButtonUp_Click);
			this._btnDown.Location = new Point(472, 53);
			this._btnDown.Name = "_btnDown";
			this._btnDown.Size = new Size(75, 23);
			this._btnDown.TabIndex = 3;
			this._btnDown.Text = "_LB_DOWN";
			this._btnDown.Click += new EventHandler(this.ButtonDown_Click);
			this._ConnectToSecureAccessPoints.Location = new Point(66, 180);
			this._ConnectToSecureAccessPoints.Name = "_ConnectToSecureAccessPoints";
			this._ConnectToSecureAccessPoints.Size = new Size(480, 20);
			this._ConnectToSecureAccessPoints.TabIndex = 4;
			this._ConnectToSecureAccessPoints.Text = "_LB_SMARTCONNECT_SECURE_ACCESS_POINTS";
			this._orderProfileInfo.Location = new Point(66, 204);
			this._orderProfileInfo.Name = "_orderProfileInfo";
			this._orderProfileInfo.Size = new Size(480, 30);
			this._orderProfileInfo.Text = "_LB_SMARTCONNECT_ORDER_INFO";
			this.Controls.Add(this._selectProfileGroup);
			this.Controls.Add(this._profileIcon);
			this.Controls.Add(this._listProfiles);
			this.Controls.Add(this._btnUp);
			this.Controls.Add(this._btnDown);
			this.Controls.Add(this._ConnectToSecureAccessPoints);
			this.Controls.Add(this._orderProfileInfo);
			this.Name = "AdvancedSettingsDialog";
			this.Size = new Size(560, 240);
			this.Load += new EventHandler(this.DBaseWizardAdvancedPanel_ControlAdded);
			this.VisibleChanged += new EventHandler(this.DBaseWizardAdvancedPanel_VisibleChanged);
			this.Validating += new System.ComponentModel.CancelEventHandler(this.DBaseWizardAdvancedPanel_Validating);
			((System.ComponentModel.ISupportInitialize)(this._profileIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
