/*
 * Edits a connection's DNS and HTTP proxy settings. Two radio buttons choose between the default
 * DNS server and two user-entered addresses, and a check box switches the proxy address and port
 * boxes on or off. The properties read and write the controls directly, and the CheckedChanged
 * handlers enable or disable the matching inputs. ShowFieldError marks one field at a time through
 * an ErrorProvider.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text;
using App.Common;
using App.Logging;

namespace ConnectionParameters
{
    public partial class DnsProxyParameters : System.Windows.Forms.UserControl
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBoxDnsProxy;
        private EasyLine easyLine1;
        private System.Windows.Forms.RadioButton radioButtonDefaultServerAddress;
        private System.Windows.Forms.RadioButton radioButtonUserAddress;
        private AddressInput ipAddressPrimaryDns;
        private System.Windows.Forms.Label labelDnsPrimary;
        private System.Windows.Forms.GroupBox groupBox1;
        private AddressInput ipAddressSecondaryDns;
        private System.Windows.Forms.Label labelSecondaryDns;
        private EasyLine easyLine2;
        private System.Windows.Forms.CheckBox checkBoxUseProxyHttp;
        private System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.PictureBox pictureBoxProxy;
        #endregion

        public enum DnsField
        {
            ProxyAddress
            , ProxyPort
            , PrimaryDns
            , SecondaryDns
        }
        /// <summary>
        /// ShowFieldError clears this error provider before setting a message, so at most one field
        /// carries an error icon at a time.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errDns;
 
        #region Constructor, Destructor
        public DnsProxyParameters()
        {
            InitializeComponent();
            InitializeLocalization();
        }
        #endregion

        #region Private Methods
        private void EnableDnsFields(bool enable)
        {
            ipAddressPrimaryDns.Enabled = enable;
            ipAddressSecondaryDns.Enabled = enable;
        }
        private void EnableProxyFields(bool enable)
        {
            textBoxAddress.Enabled = enable;
            textBoxPort.Enabled = enable;
		}

		#endregion
		
		#region Public Methods
		public bool UseDNSServer
        {
			set
            {
                if (value && ipAddressPrimaryDns.GetAddress() != "" && ipAddressPrimaryDns.GetAddress() != "0.0.0.0")
                {
                    radioButtonUserAddress.Checked = true;
                }
                else
                {
                    radioButtonDefaultServerAddress.Checked = true;
                }
			}
			get
            {
				return radioButtonUserAddress.Checked;
			}
		}
		public string PrimaryDNS
		{
			set
            {
                ipAddressPrimaryDns.SetAddress( value );

                if (ipAddressPrimaryDns.GetAddress() == "" || ipAddressPrimaryDns.GetAddress() == "0.0.0.0")
                {
                    radioButtonDefaultServerAddress.Checked = true;
                }
			}
			get
            {
                // When the input fails its IsValid check, this returns an empty string instead of
                // the raw text.
                if(ipAddressPrimaryDns.IsValid())
                {
                    return (ipAddressPrimaryDns.GetAddress());
                }
                return "";
            }
		}

		public string SecondaryDNS
		{
			set{
                ipAddressSecondaryDns.SetAddress( value );
			}
			get
            {
                if (ipAddressSecondaryDns.IsValid())
                {
                    return (ipAddressSecondaryDns.GetAddress());
                }
                return "";
            }
		}
		public bool UseHTTPProxy
		{
			set{
                checkBoxUseProxyHttp.Checked = value;
			}
			get{return checkBoxUseProxyHttp.Checked;}
		}

		public string ProxyAddress
		{
			set{
                textBoxAddress.Text = value;
			}
			get {return textBoxAddress.Text;}
		}

		public string ProxyPort
		{
			set{
                textBoxPort.Text = value;
			}
			get{return textBoxPort.Text;}
		}
		#endregion

		#region Event Handler
		protected override void OnLoad(EventArgs e) 
		{
			base.OnLoad(e);
		}
		/// <summary>
		/// The proxy boxes follow the check box only through CheckedChanged, so they change state
		/// only when the checked value actually flips.
		/// </summary>
		private void OnUseProxyChanged(object sender, EventArgs e)
		{
			this.EnableProxyFields(checkBoxUseProxyHttp.Checked);
		}
		/// <summary>
		/// Both radios share this control as parent, so checking one unchecks the other and raises
		/// both events. Each handler acts only when its own button becomes checked.
		/// </summary>
		private void OnDefaultServerChanged(object sender, EventArgs e)
		{
            if (radioButtonDefaultServerAddress.Checked)
            {
                this.EnableDnsFields(false);
            }
		}
		
		private void OnUserServerChanged(object sender, EventArgs e)
		{
			if(radioButtonUserAddress.Checked)
			{
				this.EnableDnsFields(true);
			}
		}
		#endregion

        /// <summary>
        /// Clears any earlier error, then shows the same fill-in message beside the single field
        /// named by ctrl.
        /// </summary>
        public void ShowFieldError(DnsField ctrl)
        {
            this.errDns.Clear();
            switch (ctrl)
            {
                case DnsField.ProxyAddress: //"ProxyAddress"
                    this.errDns.SetError(this.textBoxAddress, Localizer2.Localizer.Translate("MG_FIELD_MUST_BE_FILLED"));
                    break;

                case DnsField.ProxyPort: //"ProxyPort"
                    this.errDns.SetError(this.textBoxPort, Localizer2.Localizer.Translate("MG_FIELD_MUST_BE_FILLED"));
                    break;

                case DnsField.PrimaryDns: //"PrimaryDns"
                    this.errDns.SetError(this.ipAddressPrimaryDns, Localizer2.Localizer.Translate("MG_FIELD_MUST_BE_FILLED"));
                    break;

                case DnsField.SecondaryDns: //"SecondaryDns"
                    this.errDns.SetError(this.ipAddressSecondaryDns, Localizer2.Localizer.Translate("MG_FIELD_MUST_BE_FILLED"));
                    break;
            }
        }

        /// <summary>
        /// Lets through only the digits 0 to 9 and backspace (char 8). Setting Handled drops any
        /// other key, and with MaxLength 5 the box holds at most five digits, such as 8080.
        /// </summary>
        private void OnPortKeyPress(object sender, KeyPressEventArgs e)
        {
            if (("0123456789".IndexOf(e.KeyChar) == -1) && !(e.KeyChar == 8))
            {
                e.Handled = true;
            }
        }


		#region Private Methods
		/// <summary>
		/// components owns errDns, so disposing it releases the error provider too.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if( components != null )
				{
                    components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() 
		{
            this.components = new System.ComponentModel.Container();
            this.pictureBoxDnsProxy = new System.Windows.Forms.PictureBox();
            this.radioButtonDefaultServerAddress = new System.Windows.Forms.RadioButton();
            this.radioButtonUserAddress = new System.Windows.Forms.RadioButton();
            this.ipAddressPrimaryDns = new AddressInput();
            this.labelDnsPrimary = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ipAddressSecondaryDns = new AddressInput();
            this.labelSecondaryDns = new System.Windows.Forms.Label();
            this.checkBoxUseProxyHttp = new System.Windows.Forms.CheckBox();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.labelAddress = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.easyLine2 = new EasyLine();
            this.easyLine1 = new EasyLine();
            this.pictureBoxProxy = new System.Windows.Forms.PictureBox();
            this.errDns = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDnsProxy)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProxy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errDns)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxDnsProxy
            // 
            this.pictureBoxDnsProxy.Location = new System.Drawing.Point(11, 23);
            this.pictureBoxDnsProxy.Name = "pictureBoxDnsProxy";
            this.pictureBoxDnsProxy.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxDnsProxy.TabIndex = 15;
            this.pictureBoxDnsProxy.TabStop = false;
            // 
            // radioButtonDefaultServerAddress
            // 
            this.radioButtonDefaultServerAddress.Location = new System.Drawing.Point(94, 23);
            this.radioButtonDefaultServerAddress.Name = "radioButtonDefaultServerAddress";
            this.radioButtonDefaultServerAddress.Size = new System.Drawing.Size(347, 21);
            this.radioButtonDefaultServerAddress.TabIndex = 1;
            this.radioButtonDefaultServerAddress.TabStop = true;
            this.radioButtonDefaultServerAddress.Text = "_LB_GET_DNS_SERVER";
            this.radioButtonDefaultServerAddress.UseVisualStyleBackColor = true;
            this.radioButtonDefaultServerAddress.CheckedChanged += new System.EventHandler(this.OnDefaultServerChanged);
            // 
            // radioButtonUserAddress
            // 
            this.radioButtonUserAddress.AutoSize = true;
            this.radioButtonUserAddress.Location = new System.Drawing.Point(94, 50);
            this.radioButtonUserAddress.Name = "radioButtonUserAddress";
            this.radioButtonUserAddress.Size = new System.Drawing.Size(151, 17);
            this.radioButtonUserAddress.TabIndex = 2;
            this.radioButtonUserAddress.TabStop = true;
            this.radioButtonUserAddress.Text = "_LB_USE_DNS_SERVER";
            this.radioButtonUserAddress.UseVisualStyleBackColor = true;
            this.radioButtonUserAddress.CheckedChanged += new System.EventHandler(this.OnUserServerChanged);
            // 
            // smartIPAddressPrimaryDNS
            // 
            this.ipAddressPrimaryDns.SetAddress("255.255.255.255");
            this.ipAddressPrimaryDns.Location = new System.Drawing.Point(185, 24);
            this.ipAddressPrimaryDns.Name = "smartIPAddressPrimaryDNS";
            this.ipAddressPrimaryDns.Size = new System.Drawing.Size(172, 28);
            this.ipAddressPrimaryDns.TabIndex = 1;
            // 
            // labelDNSprimary
            // 
            this.labelDnsPrimary.Location = new System.Drawing.Point(13, 31);
            this.labelDnsPrimary.Name = "labelDNSprimary";
            this.labelDnsPrimary.Size = new System.Drawing.Size(166, 20);
            this.labelDnsPrimary.TabIndex = 0;
            this.labelDnsPrimary.Text = "_LB_PRIMARY_DNS";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ipAddressSecondaryDns);
            this.groupBox1.Controls.Add(this.labelSecondaryDns);
            this.groupBox1.Controls.Add(this.ipAddressPrimaryDns);
            this.groupBox1.Controls.Add(this.labelDnsPrimary);
            this.groupBox1.Location = new System.Drawing.Point(84, 54);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(449, 105);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // smartIPAddressSecondaryDNS
            // 
            this.ipAddressSecondaryDns.SetAddress("255.255.255.255");
            this.ipAddressSecondaryDns.Location = new System.Drawing.Point(185, 52);
            this.ipAddressSecondaryDns.Name = "smartIPAddressSecondaryDNS";
            this.ipAddressSecondaryDns.Size = new System.Drawing.Size(172, 28);
            this.ipAddressSecondaryDns.TabIndex = 3;
            // 
            // labelSecondaryDNS
            // 
            this.labelSecondaryDns.Location = new System.Drawing.Point(13, 59);
            this.labelSecondaryDns.Name = "labelSecondaryDNS";
            this.labelSecondaryDns.Size = new System.Drawing.Size(166, 20);
            this.labelSecondaryDns.TabIndex = 2;
            this.labelSecondaryDns.Text = "_LB_SECONDARY_DNS";
            // 
            // checkBoxUseProxyHTTP
            // 
            this.checkBoxUseProxyHttp.AutoSize = true;
            this.checkBoxUseProxyHttp.Location = new System.Drawing.Point(84, 204);
            this.checkBoxUseProxyHttp.Name = "checkBoxUseProxyHTTP";
            this.checkBoxUseProxyHttp.Size = new System.Drawing.Size(151, 17);
            this.checkBoxUseProxyHttp.TabIndex = 5;
            this.checkBoxUseProxyHttp.Text = "_LB_USE_HTTP_PROXY";
            this.checkBoxUseProxyHttp.UseVisualStyleBackColor = true;
            this.checkBoxUseProxyHttp.CheckedChanged += new System.EventHandler(this.OnUseProxyChanged);
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.Location = new System.Drawing.Point(182, 238);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(130, 20);
            this.textBoxAddress.TabIndex = 7;
            // 
            // labelAddress
            // 
            this.labelAddress.Location = new System.Drawing.Point(81, 241);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(95, 20);
            this.labelAddress.TabIndex = 6;
            this.labelAddress.Text = "_LB_ADDRESS_PROXY";
            // 
            // labelPort
            // 
            this.labelPort.Location = new System.Drawing.Point(359, 241);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(77, 20);
            this.labelPort.TabIndex = 8;
            this.labelPort.Text = "_LB_PORT_PROXY";
            // 
            // textBoxPort
            // 
            this.textBoxPort.Location = new System.Drawing.Point(442, 238);
            this.textBoxPort.MaxLength = 5;
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(91, 20);
            this.textBoxPort.TabIndex = 9;
            this.textBoxPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnPortKeyPress);
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "_LB_PROXY_TITLE";
            this.easyLine2.Location = new System.Drawing.Point(2, 165);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(556, 15);
            this.easyLine2.TabIndex = 4;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_DNS_SERVER_TITLE";
            this.easyLine1.Location = new System.Drawing.Point(2, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(556, 15);
            this.easyLine1.TabIndex = 0;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // pictureBoxProxy
            // 
            this.pictureBoxProxy.Location = new System.Drawing.Point(11, 186);
            this.pictureBoxProxy.Name = "pictureBoxProxy";
            this.pictureBoxProxy.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxProxy.TabIndex = 27;
            this.pictureBoxProxy.TabStop = false;
            // 
            // errDns
            // 
            this.errDns.ContainerControl = this;
            // 
            // CxnParametersDNSProxy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxProxy);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.textBoxAddress);
            this.Controls.Add(this.checkBoxUseProxyHttp);
            this.Controls.Add(this.easyLine2);
            this.Controls.Add(this.radioButtonUserAddress);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.radioButtonDefaultServerAddress);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.pictureBoxDnsProxy);
            this.Name = "CxnParametersDNSProxy";
            this.Size = new System.Drawing.Size(560, 344);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDnsProxy)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProxy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errDns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
}
