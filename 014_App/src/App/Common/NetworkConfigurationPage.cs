using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ConnectionParameters;
using App.Logging;

namespace App.Common
{
	public partial class NetworkConfigurationPage : BaseUserControl
	{
		public enum NetworkField
		{
			ProxyAddress,
			ProxyPort,
			PrimaryDns,
			SecondaryDns
		}

		/// <summary>
		/// Set by Initialize from the constructor argument, and null when the parameterless
		/// constructor is used.
		/// </summary>
		private IControlAccessor parentAccessor;

		private IContainer components;

		private PictureBox pictureBoxProxy;

		private TextBox textBoxPort;

		private Label labelPort;

		private Label labelAddress;

		private TextBox textBoxAddress;

		private CheckBox checkBoxUseProxyHTTP;

		private EasyLine easyLineProxy;

		private RadioButton radioButtonUserAddress;

		private GroupBox groupBoxDns;

		private AddressInput addressSecondaryDns;

		private Label labelSecondaryDNS;

		private AddressInput addressPrimaryDns;

		private Label labelDNSprimary;

		private RadioButton radioButtonDefaultServerAddress;

		private EasyLine easyLineDns;

		private PictureBox pictureBoxDnsProxy;

		private RadioButton radioButtonHidden;

		private EasyLine easyLineIPAddress;

		private AddressInput addressIP;

		private CheckBox checkBoxUseDhcp;

		private GroupBox groupBoxAddress;

		private AddressInput addressNetmask;

		private Label labelNetmask;

		private Label labelIPAddress;

		private PictureBox pictureBoxAddress;

		public bool UseDhcp
		{
			get
			{
				return checkBoxUseDhcp.Checked;
			}
			set
			{
				checkBoxUseDhcp.Checked = value;
				// Same rule as the address: an empty or zero address keeps DHCP on even when false
				// is requested, so assign IPAddress before UseDhcp.
				if (value || addressIP.Address == "" || addressIP.Address == "0.0.0.0")
				{
					checkBoxUseDhcp.Checked = true;
				}
				else
				{
					checkBoxUseDhcp.Checked = false;
				}
			}
		}

		/// <summary>
		/// The getter gives "" for an invalid entry, so callers get the same value for an empty
		/// field and an invalid one. In the setter, an empty or zero value forces DHCP on, which
		/// disables the address fields. A real address does not turn DHCP off; UseDhcp does that.
		/// </summary>
		public string IPAddress
		{
			get
			{
				if (addressIP.IsValid())
				{
					return addressIP.Address;
				}
				return "";
			}
			set
			{
				addressIP.Address = value;
				if (addressIP.Address == "" || addressIP.Address == "0.0.0.0")
				{
					checkBoxUseDhcp.Checked = true;
				}
			}
		}

		public string IPNetmask
		{
			get
			{
				if (addressNetmask.IsValid())
				{
					return addressNetmask.Address;
				}
				return "";
			}
			set
			{
				addressNetmask.Address = value;
				if (addressNetmask.Address == "" || addressNetmask.Address == "0.0.0.0")
				{
					checkBoxUseDhcp.Checked = true;
				}
			}
		}

		public bool UseDNSServer
		{
			get
			{
				return radioButtonUserAddress.Checked;
			}
			set
			{
				if (value && addressPrimaryDns.Address != "" && addressPrimaryDns.Address != "0.0.0.0")
				{
					radioButtonUserAddress.Checked = true;
				}
				else
				{
					radioButtonDefaultServerAddress.Checked = true;
				}
			}
		}

		public string PrimaryDNS
		{
			get
			{
				if (addressPrimaryDns.IsValid())
				{
					return addressPrimaryDns.Address;
				}
				return "";
			}
			set
			{
				// An empty or zero primary address falls back to the default-server radio, which
				// disables both DNS inputs through OnDefaultServerCheckedChanged.
				addressPrimaryDns.Address = value;
				if (addressPrimaryDns.Address == "" || addressPrimaryDns.Address == "0.0.0.0")
				{
					radioButtonDefaultServerAddress.Checked = true;
				}
			}
		}

		public string SecondaryDNS
		{
			get
			{
				if (addressSecondaryDns.IsValid())
				{
					return addressSecondaryDns.Address;
				}
				return "";
			}
			set
			{
				// Unlike the primary, an empty secondary address does not change which DNS radio
				// is selected.
				addressSecondaryDns.Address = value;
			}
		}

		public bool UseHTTPProxy
		{
			get
			{
				return checkBoxUseProxyHTTP.Checked;
			}
			set
			{
				checkBoxUseProxyHTTP.Checked = value;
			}
		}

		public string ProxyAddress
		{
			get
			{
				return textBoxAddress.Text;
			}
			set
			{
				textBoxAddress.Text = value;
			}
		}

		public string ProxyPort
		{
			get
			{
				return textBoxPort.Text;
			}
			set
			{
				textBoxPort.Text = value;
			}
		}

		public NetworkConfigurationPage()
		{
			InitializeComponent();
			Initialize((IControlAccessor)null);
			easyLineDns.Caption = Localizer2.GetString("LB_DNS_SERVER_TITLE");
			easyLineProxy.Caption = Localizer2.GetString("LB_PROXY_TITLE");
			easyLineIPAddress.Caption = Localizer2.GetString("LB_IP_ADDRESS_TITLE");
		}

		public NetworkConfigurationPage(IControlAccessor parent)
		{
			InitializeComponent();
			Initialize(parent);
			easyLineDns.Caption = Localizer2.GetString("LB_DNS_SERVER_TITLE");
			easyLineProxy.Caption = Localizer2.GetString("LB_PROXY_TITLE");
			easyLineIPAddress.Caption = Localizer2.GetString("LB_IP_ADDRESS_TITLE");
		}

		/// <summary>
		/// Stores the accessor and clears all four address inputs, so their getters start from an
		/// empty value rather than the designer default.
		/// </summary>
		private void Initialize(IControlAccessor parent)
		{
			parentAccessor = parent;
			addressIP.Address = "";
			addressNetmask.Address = "";
			addressPrimaryDns.Address = "";
			addressSecondaryDns.Address = "";
		}

		private void OnUseDhcpCheckedChanged(object sender, EventArgs e)
		{
			addressIP.Enabled = !checkBoxUseDhcp.Checked;
			addressNetmask.Enabled = !checkBoxUseDhcp.Checked;
		}

		/// <summary>
		/// This handler and OnDefaultServerCheckedChanged both run when the selection moves between
		/// the two radios, and they compute the same enabled state.
		/// </summary>
		private void OnUserAddressCheckedChanged(object sender, EventArgs e)
		{
			addressPrimaryDns.Enabled = radioButtonUserAddress.Checked;
			addressSecondaryDns.Enabled = radioButtonUserAddress.Checked;
		}

		private void OnDefaultServerCheckedChanged(object sender, EventArgs e)
		{
			addressPrimaryDns.Enabled = !radioButtonDefaultServerAddress.Checked;
			addressSecondaryDns.Enabled = !radioButtonDefaultServerAddress.Checked;
		}

		private void OnUseProxyCheckedChanged(object sender, EventArgs e)
		{
			textBoxAddress.Enabled = checkBoxUseProxyHTTP.Checked;
			textBoxPort.Enabled = checkBoxUseProxyHTTP.Checked;
		}

		/// <summary>
		/// Setting Handled rejects the key. Only digits and backspace get through, and with
		/// MaxLength 4 a port like "8080" can be typed but "65535" cannot.
		/// </summary>
		private void OnPortKeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = ("0123456789".IndexOf(e.KeyChar) == -1 && e.KeyChar != '\b');
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and places the controls. DHCP and the default DNS radio start checked and every
		/// input starts disabled, which matches the state the CheckedChanged handlers would
		/// compute.
		/// </summary>
		private void InitializeComponent()
		{
			pictureBoxProxy = new PictureBox();
			textBoxPort = new TextBox();
			labelPort = new Label();
			labelAddress = new Label();
			textBoxAddress = new TextBox();
			checkBoxUseProxyHTTP = new CheckBox();
			easyLineProxy = new EasyLine();
			radioButtonUserAddress = new RadioButton();
			groupBoxDns = new GroupBox();
			radioButtonHidden = new RadioButton();
			addressSecondaryDns = new AddressInput();
			labelSecondaryDNS = new Label();
			addressPrimaryDns = new AddressInput();
			labelDNSprimary = new Label();
			radioButtonDefaultServerAddress = new RadioButton();
			easyLineDns = new EasyLine();
			pictureBoxDnsProxy = new PictureBox();
			easyLineIPAddress = new EasyLine();
			addressIP = new AddressInput();
			checkBoxUseDhcp = new CheckBox();
			groupBoxAddress = new GroupBox();
			labelNetmask = new Label();
			labelIPAddress = new Label();
			addressNetmask = new AddressInput();
			pictureBoxAddress = new PictureBox();
			((ISupportInitialize)pictureBoxProxy).BeginInit();
			groupBoxDns.SuspendLayout();
			((ISupportInitialize)pictureBoxDnsProxy).BeginInit();
			groupBoxAddress.SuspendLayout();
			((ISupportInitialize)pictureBoxAddress).BeginInit();
			SuspendLayout();
			pictureBoxProxy.Location = new Point(12, 283);
			pictureBoxProxy.Name = "pictureBoxProxy";
			pictureBoxProxy.Size = new Size(39, 40);
			pictureBoxProxy.TabIndex = 39;
			pictureBoxProxy.TabStop = false;
			textBoxPort.Enabled = false;
			textBoxPort.Location = new Point(402, 300);
			textBoxPort.Name = "textBoxPort";
			textBoxPort.MaxLength = 4;
			textBoxPort.Size = new Size(91, 20);
			textBoxPort.TabIndex = 5;
			textBoxPort.KeyPress += new KeyPressEventHandler(OnPortKeyPress);
			labelPort.Location = new Point(319, 303);
			labelPort.Name = "labelPort";
			labelPort.Size = new Size(77, 20);
			labelPort.TabIndex = 36;
			labelPort.Text = "_LB_PORT_PROXY";
			labelAddress.Location = new Point(82, 303);
			labelAddress.Name = "labelAddress";
			labelAddress.Size = new Size(95, 20);
			labelAddress.TabIndex = 34;
			labelAddress.Text = "_LB_ADDRESS_PROXY";
			textBoxAddress.Enabled = false;
			textBoxAddress.Location = new Point(183, 300);
			textBoxAddress.Name = "textBoxAddress";
			textBoxAddress.Size = new Size(130, 20);
			textBoxAddress.TabIndex = 4;
			checkBoxUseProxyHTTP.AutoSize = true;
			checkBoxUseProxyHTTP.Location = new Point(85, 283);
			checkBoxUseProxyHTTP.Name = "checkBoxUseProxyHTTP";
			checkBoxUseProxyHTTP.Size = new Size(151, 17);
			checkBoxUseProxyHTTP.TabIndex = 3;
			checkBoxUseProxyHTTP.Text = "_LB_USE_HTTP_PROXY";
			checkBoxUseProxyHTTP.UseVisualStyleBackColor = true;
			checkBoxUseProxyHTTP.CheckedChanged += new EventHandler(OnUseProxyCheckedChanged);
			easyLineProxy.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			easyLineProxy.Caption = "_LB_PROXY_TITLE";
			easyLineProxy.Location = new Point(3, 262);
			easyLineProxy.Name = "easyLine2";
			easyLineProxy.Size = new Size(494, 15);
			easyLineProxy.TabIndex = 32;
			easyLineProxy.TitleLeftSpace = 0;
			radioButtonUserAddress.AutoSize = true;
			radioButtonUserAddress.Location = new Point(95, 170);
			radioButtonUserAddress.Name = "radioButtonUserAddress";
			radioButtonUserAddress.Size = new Size(151, 17);
			radioButtonUserAddress.TabIndex = 2;
			radioButtonUserAddress.Text = "_LB_USE_DNS_SERVER";
			radioButtonUserAddress.UseVisualStyleBackColor = true;
			radioButtonUserAddress.CheckedChanged += new EventHandler(OnUserAddressCheckedChanged);
			groupBoxDns.Controls.Add(radioButtonHidden);
			groupBoxDns.Controls.Add(addressSecondaryDns);
			groupBoxDns.Controls.Add(labelSecondaryDNS);
			groupBoxDns.Controls.Add(addressPrimaryDns);
			groupBoxDns.Controls.Add(labelDNSprimary);
			groupBoxDns.Location = new Point(85, 188);
			groupBoxDns.Name = "groupBox1";
			groupBoxDns.Size = new Size(408, 71);
			groupBoxDns.TabIndex = 31;
			groupBoxDns.TabStop = false;
			radioButtonHidden.AutoSize = true;
			radioButtonHidden.Location = new Point(0, -100);
			radioButtonHidden.Name = "radioButton2";
			radioButtonHidden.Size = new Size(151, 17);
			radioButtonHidden.TabIndex = 41;
			radioButtonHidden.Text = "_LB_USE_DNS_SERVER";
			radioButtonHidden.UseVisualStyleBackColor = true;
			addressSecondaryDns.Enabled = false;
			addressSecondaryDns.Address = "255.255.255.255";
			addressSecondaryDns.Location = new Point(185, 38);
			addressSecondaryDns.Name = "smartIPAddressSecondaryDNS";
			addressSecondaryDns.Size = new Size(172, 28);
			addressSecondaryDns.TabIndex = 1;
			labelSecondaryDNS.Location = new Point(13, 45);
			labelSecondaryDNS.Name = "labelSecondaryDNS";
			labelSecondaryDNS.Size = new Size(166, 20);
			labelSecondaryDNS.TabIndex = 2;
			labelSecondaryDNS.Text = "_LB_SECONDARY_DNS";
			addressPrimaryDns.Enabled = false;
			addressPrimaryDns.Address = "255.255.255.255";
			addressPrimaryDns.Location = new Point(185, 10);
			addressPrimaryDns.Name = "smartIPAddressPrimaryDNS";
			addressPrimaryDns.Size = new Size(172, 28);
			addressPrimaryDns.TabIndex = 0;
			labelDNSprimary.Location = new Point(13, 17);
			labelDNSprimary.Name = "labelDNSprimary";
			labelDNSprimary.Size = new Size(166, 20);
			labelDNSprimary.TabIndex = 0;
			labelDNSprimary.Text = "_LB_PRIMARY_DNS";
			radioButtonDefaultServerAddress.Checked = true;
			radioButtonDefaultServerAddress.Location = new Point(95, 146);
			radioButtonDefaultServerAddress.Name = "radioButtonDefaultServerAddress";
			radioButtonDefaultServerAddress.Size = new Size(347, 21);
			radioButtonDefaultServerAddress.TabIndex = 1;
			radioButtonDefaultServerAddress.TabStop = true;
			radioButtonDefaultServerAddress.Text = "_LB_GET_DNS_SERVER";
			radioButtonDefaultServerAddress.UseVisualStyleBackColor = true;
			radioButtonDefaultServerAddress.CheckedChanged += new EventHandler(OnDefaultServerCheckedChanged);
			easyLineDns.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			easyLineDns.Caption = "_LB_DNS_SERVER_TITLE";
			easyLineDns.Location = new Point(3, 125);
			easyLineDns.Name = "easyLine1";
			easyLineDns.Size = new Size(494, 15);
			easyLineDns.TabIndex = 28;
			easyLineDns.TitleLeftSpace = 0;
			pictureBoxDnsProxy.Location = new Point(12, 146);
			pictureBoxDnsProxy.Name = "pictureBoxDnsProxy";
			pictureBoxDnsProxy.Size = new Size(39, 40);
			pictureBoxDnsProxy.TabIndex = 38;
			pictureBoxDnsProxy.TabStop = false;
			easyLineIPAddress.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			easyLineIPAddress.Caption = "_LB_IP_ADDRESS_TITLE";
			easyLineIPAddress.Location = new Point(0, 3);
			easyLineIPAddress.Name = "easyLine3";
			easyLineIPAddress.Size = new Size(494, 15);
			easyLineIPAddress.TabIndex = 40;
			easyLineIPAddress.TitleLeftSpace = 0;
			addressIP.Enabled = false;
			addressIP.Address = "255.255.255.255";
			addressIP.Location = new Point(185, 12);
			addressIP.Name = "smartIPAddress";
			addressIP.Size = new Size(172, 28);
			addressIP.TabIndex = 0;
			checkBoxUseDhcp.AutoSize = true;
			checkBoxUseDhcp.Checked = true;
			checkBoxUseDhcp.CheckState = CheckState.Checked;
			checkBoxUseDhcp.Location = new Point(95, 22);
			checkBoxUseDhcp.Name = "cbUseDhcp";
			checkBoxUseDhcp.Size = new Size(109, 17);
			checkBoxUseDhcp.TabIndex = 0;
			checkBoxUseDhcp.Text = "_LB_USE_DHCP";
			checkBoxUseDhcp.UseVisualStyleBackColor = true;
			checkBoxUseDhcp.CheckedChanged += new EventHandler(OnUseDhcpCheckedChanged);
			groupBoxAddress.Controls.Add(labelNetmask);
			groupBoxAddress.Controls.Add(labelIPAddress);
			groupBoxAddress.Controls.Add(addressNetmask);
			groupBoxAddress.Controls.Add(addressIP);
			groupBoxAddress.Location = new Point(85, 45);
			groupBoxAddress.Name = "groupBox2";
			groupBoxAddress.Size = new Size(408, 77);
			groupBoxAddress.TabIndex = 44;
			groupBoxAddress.TabStop = false;
			labelNetmask.Location = new Point(13, 52);
			labelNetmask.Name = "label2";
			labelNetmask.Size = new Size(166, 20);
			labelNetmask.TabIndex = 44;
			labelNetmask.Text = "_LB_IP_NETMASK";
			labelIPAddress.Location = new Point(13, 20);
			labelIPAddress.Name = "label1";
			labelIPAddress.Size = new Size(166, 20);
			labelIPAddress.TabIndex = 42;
			labelIPAddress.Text = "_LB_IP_ADDRESS";
			addressNetmask.Enabled = false;
			addressNetmask.Address = "255.255.255.255";
			addressNetmask.Location = new Point(185, 45);
			addressNetmask.Name = "smartIPNetmask";
			addressNetmask.Size = new Size(172, 28);
			addressNetmask.TabIndex = 1;
			pictureBoxAddress.Location = new Point(12, 24);
			pictureBoxAddress.Name = "pictureBoxAddress";
			pictureBoxAddress.Size = new Size(39, 40);
			pictureBoxAddress.TabIndex = 45;
			pictureBoxAddress.TabStop = false;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(pictureBoxAddress);
			Controls.Add(groupBoxAddress);
			Controls.Add(checkBoxUseDhcp);
			Controls.Add(easyLineIPAddress);
			Controls.Add(pictureBoxProxy);
			Controls.Add(textBoxPort);
			Controls.Add(labelPort);
			Controls.Add(labelAddress);
			Controls.Add(textBoxAddress);
			Controls.Add(checkBoxUseProxyHTTP);
			Controls.Add(easyLineProxy);
			Controls.Add(radioButtonUserAddress);
			Controls.Add(groupBoxDns);
			Controls.Add(radioButtonDefaultServerAddress);
			Controls.Add(easyLineDns);
			Controls.Add(pictureBoxDnsProxy);
			Name = "SCConfigureNetworkPage";
			Size = new Size(503, 328);
			Load += new EventHandler(OnPageLoad);
			((ISupportInitialize)pictureBoxProxy).EndInit();
			groupBoxDns.ResumeLayout(false);
			groupBoxDns.PerformLayout();
			((ISupportInitialize)pictureBoxDnsProxy).EndInit();
			groupBoxAddress.ResumeLayout(false);
			((ISupportInitialize)pictureBoxAddress).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
