using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using Quasato.Connection;

namespace App.Dialogs
{
	public partial class NetworkSelectionForm2
	{
		private IConnectionManager manager;
		private ListView networkList;
		private ColumnHeader ssidColumn;
		private ColumnHeader signalColumn;
		private ColumnHeader securityColumn;

		/// <summary>
		/// Lists the access points that the wireless adapters of iManager find; the user picks one
		/// (AccessPoint) and may ask to log in to the hotspot (WisprLogin).
		/// </summary>
		public NetworkSelectionForm2(IConnectionManager iManager)
		{
			this.manager = iManager;
			this.accessPoints = new List<AccessPointInformation>();
			this.InitializeComponent();
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			this.LoadNetworks();
		}

		/// <summary>
		/// The user asks to log in to the hotspot (WISPr) once connected.
		/// </summary>
		public bool WisprLogin
		{
			get
			{
				return this.optionCheckBox.Checked;
			}
		}

		/// <summary>
		/// Scans again with every wireless adapter and lists what they find.
		/// </summary>
		private void LoadNetworks()
		{
			this.accessPoints.Clear();
			this.networkList.Items.Clear();
			// 010's GetWirelessNetworkInterfaces lists the wireless adapters (GetNetworkInterfaces the
			// wired ones); null without a Wi-Fi component or adapter.
			IDictionary<string, NetworkInterfaceInformation> adapters = this.manager != null ? this.manager.GetWirelessNetworkInterfaces() : null;
			if (adapters != null)
			{
				foreach (NetworkInterfaceInformation adapter in adapters.Values)
				{
					IList<AccessPointInformation> found = this.manager.GetAccessPoints(adapter.Name);
					if (found == null)
					{
						continue;
					}
					foreach (AccessPointInformation ap in found)
					{
						this.accessPoints.Add(ap);
						ListViewItem item = new ListViewItem(ap.Ssid, ap.Privacy ? 1 : 0);
						item.SubItems.Add(ap.SignalStrength);
						item.SubItems.Add(ap.Privacy ? ap.Encryption : Localizer2.Localizer.Translate("LB_OPEN_NETWORK"));
						item.Tag = ap;
						this.networkList.Items.Add(item);
					}
				}
			}
			if (this.networkList.Items.Count > 0)
			{
				this.networkList.Items[0].Selected = true;
				this.okButton.Enabled = true;
			}
			this.OnNetworkListChanged(this, EventArgs.Empty);
		}

		private void OnRefreshClick(object sender, EventArgs e)
		{
			this.LoadNetworks();
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			this.selectedAccessPoint = null;
			if (this.networkList.SelectedItems.Count > 0)
			{
				this.selectedAccessPoint = (AccessPointInformation)this.networkList.SelectedItems[0].Tag;
			}
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.networkGroupBox = new System.Windows.Forms.GroupBox();
			this.networkList = new System.Windows.Forms.ListView();
			this.ssidColumn = new System.Windows.Forms.ColumnHeader();
			this.signalColumn = new System.Windows.Forms.ColumnHeader();
			this.securityColumn = new System.Windows.Forms.ColumnHeader();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.stateImageList = new System.Windows.Forms.ImageList(this.components);
			this.refreshButton = new System.Windows.Forms.Button();
			this.optionCheckBox = new System.Windows.Forms.CheckBox();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.networkGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// networkGroupBox
			// 
			this.networkGroupBox.Controls.Add(this.networkList);
			this.networkGroupBox.Controls.Add(this.refreshButton);
			this.networkGroupBox.Controls.Add(this.optionCheckBox);
			this.networkGroupBox.Location = new System.Drawing.Point(56, 8);
			this.networkGroupBox.Name = "networkGroupBox";
			this.networkGroupBox.Size = new System.Drawing.Size(380, 232);
			this.networkGroupBox.TabIndex = 0;
			this.networkGroupBox.TabStop = false;
			this.networkGroupBox.Text = "_LB_SMARTCONNECT_WIRELESS_NETWORKS";
			// 
			// networkList
			// 
			this.networkList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.ssidColumn,
			this.signalColumn,
			this.securityColumn});
			this.networkList.FullRowSelect = true;
			this.networkList.HideSelection = false;
			this.networkList.Location = new System.Drawing.Point(8, 20);
			this.networkList.MultiSelect = false;
			this.networkList.Name = "networkList";
			this.networkList.Size = new System.Drawing.Size(364, 150);
			this.networkList.SmallImageList = this.imageList;
			this.networkList.StateImageList = this.stateImageList;
			this.networkList.TabIndex = 0;
			this.networkList.UseCompatibleStateImageBehavior = false;
			this.networkList.View = System.Windows.Forms.View.Details;
			this.networkList.DoubleClick += new System.EventHandler(this.OnNetworkListDoubleClick);
			this.networkList.Validating += new System.ComponentModel.CancelEventHandler(this.OnNetworkListValidating);
			// 
			// ssidColumn
			// 
			this.ssidColumn.Text = "_LB_SSID";
			this.ssidColumn.Width = 170;
			// 
			// signalColumn
			// 
			this.signalColumn.Text = "_LB_SIGNAL";
			this.signalColumn.Width = 80;
			// 
			// securityColumn
			// 
			this.securityColumn.Text = "_LB_SECURITY_TYPE";
			this.securityColumn.Width = 100;
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// stateImageList
			// 
			this.stateImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.stateImageList.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// refreshButton
			// 
			this.refreshButton.Location = new System.Drawing.Point(297, 176);
			this.refreshButton.Name = "refreshButton";
			this.refreshButton.Size = new System.Drawing.Size(75, 23);
			this.refreshButton.TabIndex = 1;
			this.refreshButton.Text = "_LB_REFRESH";
			this.refreshButton.UseVisualStyleBackColor = true;
			this.refreshButton.Click += new System.EventHandler(this.OnRefreshClick);
			// 
			// optionCheckBox
			// 
			this.optionCheckBox.Location = new System.Drawing.Point(8, 204);
			this.optionCheckBox.Name = "optionCheckBox";
			this.optionCheckBox.Size = new System.Drawing.Size(364, 20);
			this.optionCheckBox.TabIndex = 2;
			this.optionCheckBox.Text = "_LB_WISPR_LOGIN_OPTION";
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(8, 8);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(40, 40);
			this.pictureBox.TabIndex = 3;
			this.pictureBox.TabStop = false;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(280, 248);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "_LB_CONNECT";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.OnOkClick);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(361, 248);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "_LB_CANCEL";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// NetworkSelectionForm2
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(448, 283);
			this.Controls.Add(this.networkGroupBox);
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NetworkSelectionForm2";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "_LB_SMARTCONNECT_SELECTNETWORK";
			this.networkGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
