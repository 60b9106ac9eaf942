using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using ConnectionParameters;
using Quasato.Connection;

namespace App.Common
{
	public partial class WirelessConnectionPage
	{
		/// <summary>
		/// The wireless networks around (one row per access point, its tag the access point).
		/// </summary>
		private ListView listViewAccessPoints;

		/// <summary>
		/// The page of a new or edited wireless profile: the network is picked among those around
		/// or typed; the security, network and pool pages follow when asked for.
		/// </summary>
		private void Initialize(IControlAccessor parent)
		{
			parentAccessor = parent;
			if (securityPanel == null)
			{
				securityPanel = new WirelessSecurityPanel(parent);
			}
			if (networkPage == null)
			{
				networkPage = new NetworkConfigurationPage(parent);
			}
			if (profilePanel == null)
			{
				profilePanel = new ProfilePanel(parent);
			}
			autoProfileName = true;
			LoadAccessPoints();
			if (listViewAccessPoints.Items.Count > 0)
			{
				radioButtonInTheAir.Checked = true;
			}
			else
			{
				radioButtonManual.Checked = true;
			}
			ControlLocalizer.Localize(Localizer2.Localizer, this, null);
		}

		/// <summary>
		/// Lists the access points the wireless adapters find.
		/// </summary>
		private void LoadAccessPoints()
		{
			listViewAccessPoints.Items.Clear();
			IConnectionManager manager = Connections.ConnectionManagerHolder.GetDefaultConnectionManager();
			// 010's GetWirelessNetworkInterfaces lists the wireless adapters (GetNetworkInterfaces the
			// wired ones); null without a Wi-Fi component or adapter.
			IDictionary<string, NetworkInterfaceInformation> adapters = manager != null ? manager.GetWirelessNetworkInterfaces() : null;
			if (adapters == null)
			{
				return;
			}
			foreach (NetworkInterfaceInformation adapter in adapters.Values)
			{
				IList<AccessPointInformation> found = manager.GetAccessPoints(adapter.Name);
				if (found == null)
				{
					continue;
				}
				foreach (AccessPointInformation ap in found)
				{
					ListViewItem item = new ListViewItem(ap.Ssid, ap.Privacy ? 1 : 0);
					item.SubItems.Add(ap.SignalStrength);
					item.SubItems.Add(ap.Encryption);
					item.Tag = ap;
					listViewAccessPoints.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// A profile is being created (rather than an existing one edited): the security and
		/// network pages may be added.
		/// </summary>
		private void SetCreateMode(bool iCreate)
		{
			createProfile = iCreate;
			checkBoxSecurity.Enabled = iCreate;
			checkBoxNetwork.Enabled = iCreate;
			checkBoxPool.Enabled = iCreate;
		}

		/// <summary>
		/// The network picked gives its name to the profile (unless the user typed one) and its
		/// security type.
		/// </summary>
		private void OnAccessPointSelected(object sender, EventArgs e)
		{
			if (listViewAccessPoints.SelectedItems.Count == 0)
			{
				return;
			}
			accessPoint = (AccessPointInformation)listViewAccessPoints.SelectedItems[0].Tag;
			SetCreateMode(true);
			if (autoProfileName && !modifyProfile)
			{
				textBoxProfileName.Text = accessPoint.Ssid;
			}
			SsidName = accessPoint.Ssid;
			errorProvider.SetError(listViewAccessPoints, "");
		}

		private void OnPoolCheckedChanged(object sender, EventArgs e)
		{
			if (parentAccessor != null)
			{
				if (checkBoxPool.Checked)
				{
					parentAccessor.AddControl(profilePanel);
				}
				else
				{
					parentAccessor.FindControl(profilePanel.Name);
				}
			}
			configurePool = checkBoxPool.Checked;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.easyLineConnection = new EasyLine();
			this.pictureBoxConnection = new PictureBox();
			this.radioButtonInTheAir = new RadioButton();
			this.listViewAccessPoints = new ListView();
			this.radioButtonManual = new RadioButton();
			this.labelSsid = new Label();
			this.textBoxSsid = new TextBox();
			this.labelProfileName = new Label();
			this.textBoxProfileName = new TextBox();
			this.easyLineAdvanced = new EasyLine();
			this.checkBoxSecurity = new CheckBox();
			this.checkBoxNetwork = new CheckBox();
			this.checkBoxPool = new CheckBox();
			this.imageListSmall = new ImageList(this.components);
			this.imageListLarge = new ImageList(this.components);
			this.errorProvider = new ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// easyLineConnection
			// 
			this.easyLineConnection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.easyLineConnection.Caption = "";
			this.easyLineConnection.Location = new Point(0, 3);
			this.easyLineConnection.Name = "easyLineConnection";
			this.easyLineConnection.Size = new Size(560, 15);
			this.easyLineConnection.TabIndex = 0;
			this.easyLineConnection.TitleLeftSpace = 0;
			// 
			// pictureBoxConnection
			// 
			this.pictureBoxConnection.Location = new Point(14, 24);
			this.pictureBoxConnection.Name = "pictureBoxConnection";
			this.pictureBoxConnection.Size = new Size(39, 40);
			this.pictureBoxConnection.TabIndex = 1;
			this.pictureBoxConnection.TabStop = false;
			// 
			// radioButtonInTheAir
			// 
			this.radioButtonInTheAir.Location = new Point(66, 24);
			this.radioButtonInTheAir.Name = "radioButtonInTheAir";
			this.radioButtonInTheAir.Size = new Size(400, 20);
			this.radioButtonInTheAir.TabIndex = 2;
			this.radioButtonInTheAir.Text = "_LB_SMARTCONNECT_WIRELESS_NETWORKS";
			this.radioButtonInTheAir.CheckedChanged += new EventHandler(this.OnInTheAirCheckedChanged);
			// 
			// listViewAccessPoints
			// 
			this.listViewAccessPoints.Columns.Add("_LB_SSID", 200);
			this.listViewAccessPoints.Columns.Add("_LB_SIGNAL", 100);
			this.listViewAccessPoints.Columns.Add("_LB_SECURITY_TYPE", 120);
			this.listViewAccessPoints.FullRowSelect = true;
			this.listViewAccessPoints.HideSelection = false;
			this.listViewAccessPoints.Location = new Point(84, 48);
			this.listViewAccessPoints.MultiSelect = false;
			this.listViewAccessPoints.Name = "listViewAccessPoints";
			this.listViewAccessPoints.Size = new Size(460, 110);
			this.listViewAccessPoints.SmallImageList = this.imageListSmall;
			this.listViewAccessPoints.LargeImageList = this.imageListLarge;
			this.listViewAccessPoints.TabIndex = 3;
			this.listViewAccessPoints.View = View.Details;
			this.listViewAccessPoints.SelectedIndexChanged += new EventHandler(this.OnAccessPointSelected);
			// 
			// radioButtonManual
			// 
			this.radioButtonManual.Location = new Point(66, 164);
			this.radioButtonManual.Name = "radioButtonManual";
			this.radioButtonManual.Size = new Size(180, 20);
			this.radioButtonManual.TabIndex = 4;
			this.radioButtonManual.Text = "_LB_SSID";
			this.radioButtonManual.CheckedChanged += new EventHandler(this.OnManualCheckedChanged);
			// 
			// labelSsid
			// 
			this.labelSsid.Location = new Point(84, 190);
			this.labelSsid.Name = "labelSsid";
			this.labelSsid.Size = new Size(160, 16);
			this.labelSsid.TabIndex = 5;
			this.labelSsid.Text = "_LB_SSID";
			// 
			// textBoxSsid
			// 
			this.textBoxSsid.Location = new Point(250, 188);
			this.textBoxSsid.MaxLength = 32;
			this.textBoxSsid.Name = "textBoxSsid";
			this.textBoxSsid.Size = new Size(294, 20);
			this.textBoxSsid.TabIndex = 6;
			this.textBoxSsid.KeyPress += new KeyPressEventHandler(this.OnSsidKeyPress);
			this.textBoxSsid.Validating += new System.ComponentModel.CancelEventHandler(this.OnSsidValidating);
			// 
			// labelProfileName
			// 
			this.labelProfileName.Location = new Point(84, 216);
			this.labelProfileName.Name = "labelProfileName";
			this.labelProfileName.Size = new Size(160, 16);
			this.labelProfileName.TabIndex = 7;
			this.labelProfileName.Text = "_LB_CONNECTION_NAME";
			// 
			// textBoxProfileName
			// 
			this.textBoxProfileName.Location = new Point(250, 214);
			this.textBoxProfileName.Name = "textBoxProfileName";
			this.textBoxProfileName.Size = new Size(294, 20);
			this.textBoxProfileName.TabIndex = 8;
			this.textBoxProfileName.KeyPress += new KeyPressEventHandler(this.OnProfileNameKeyPress);
			this.textBoxProfileName.Validating += new System.ComponentModel.CancelEventHandler(this.OnProfileNameValidating);
			// 
			// easyLineAdvanced
			// 
			this.easyLineAdvanced.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.easyLineAdvanced.Caption = "";
			this.easyLineAdvanced.Location = new Point(0, 242);
			this.easyLineAdvanced.Name = "easyLineAdvanced";
			this.easyLineAdvanced.Size = new Size(560, 15);
			this.easyLineAdvanced.TabIndex = 9;
			this.easyLineAdvanced.TitleLeftSpace = 0;
			// 
			// checkBoxSecurity
			// 
			this.checkBoxSecurity.Location = new Point(66, 262);
			this.checkBoxSecurity.Name = "checkBoxSecurity";
			this.checkBoxSecurity.Size = new Size(460, 20);
			this.checkBoxSecurity.TabIndex = 10;
			this.checkBoxSecurity.Text = "_LB_NETWORK_SECURITY";
			this.checkBoxSecurity.CheckedChanged += new EventHandler(this.OnSecurityCheckedChanged);
			// 
			// checkBoxNetwork
			// 
			this.checkBoxNetwork.Location = new Point(66, 284);
			this.checkBoxNetwork.Name = "checkBoxNetwork";
			this.checkBoxNetwork.Size = new Size(460, 20);
			this.checkBoxNetwork.TabIndex = 11;
			this.checkBoxNetwork.Text = "_LB_IP_ADDRESS_TITLE";
			this.checkBoxNetwork.CheckedChanged += new EventHandler(this.OnNetworkCheckedChanged);
			// 
			// checkBoxPool
			// 
			this.checkBoxPool.Location = new Point(66, 306);
			this.checkBoxPool.Name = "checkBoxPool";
			this.checkBoxPool.Size = new Size(460, 20);
			this.checkBoxPool.TabIndex = 12;
			this.checkBoxPool.Text = "_LB_POOL_SETTINGS";
			this.checkBoxPool.CheckedChanged += new EventHandler(this.OnPoolCheckedChanged);
			// 
			// imageListSmall
			// 
			this.imageListSmall.ColorDepth = ColorDepth.Depth32Bit;
			this.imageListSmall.ImageSize = new Size(16, 16);
			// 
			// imageListLarge
			// 
			this.imageListLarge.ColorDepth = ColorDepth.Depth32Bit;
			this.imageListLarge.ImageSize = new Size(32, 32);
			// 
			// WirelessConnectionPage
			// 
			this.Controls.Add(this.easyLineConnection);
			this.Controls.Add(this.pictureBoxConnection);
			this.Controls.Add(this.radioButtonInTheAir);
			this.Controls.Add(this.listViewAccessPoints);
			this.Controls.Add(this.radioButtonManual);
			this.Controls.Add(this.labelSsid);
			this.Controls.Add(this.textBoxSsid);
			this.Controls.Add(this.labelProfileName);
			this.Controls.Add(this.textBoxProfileName);
			this.Controls.Add(this.easyLineAdvanced);
			this.Controls.Add(this.checkBoxSecurity);
			this.Controls.Add(this.checkBoxNetwork);
			this.Controls.Add(this.checkBoxPool);
			this.Name = "WirelessConnectionPage";
			this.Size = new Size(560, 332);
			this.VisibleChanged += new EventHandler(this.OnPageVisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
