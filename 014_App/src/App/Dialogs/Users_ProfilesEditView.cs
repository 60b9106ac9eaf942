using System;
using System.Windows.Forms;
using System.ComponentModel;
using Quasato.Connection;

#pragma warning disable 1591

namespace App.Dialogs
{
    public partial class WirelessProfileForm : Form
	{
        #region Private Fields

        private Quasato.Connection.AccessPointInformation accessPoint;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage generalTabPage;
		private System.Windows.Forms.TabPage securityTabPage;
        private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.PictureBox headerPictureBox;
        private System.Windows.Forms.TextBox ssidTextBox;
        private System.Windows.Forms.Label ssidLabel;
        private System.Windows.Forms.TextBox profileNameTextBox;
        private System.Windows.Forms.Label profileNameLabel;
        private System.Windows.Forms.Label modeLabel;
        private System.Windows.Forms.RadioButton adHocRadioButton;
        private System.Windows.Forms.RadioButton infrastructureRadioButton;
        private System.Windows.Forms.CheckBox passwordCheckBox;
        private System.Windows.Forms.PictureBox logoPictureBox;
        private global::ConnectionParameters.EasyLine easyLine;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TextBox passwordTextBox;

        #endregion Private Fields

        #region Public Constructors

		public WirelessProfileForm()
		{
			InitializeComponent();
        }

        #endregion Public Constructors

        #region Private Methods

		private void OnProfilePasswordCheckedChanged(object sender, System.EventArgs e)
		{
			// Hiding the box does not clear it, so ProfilePassword still returns any text typed
			// before the box was unchecked.
			passwordTextBox.Visible = passwordCheckBox.Checked;
		}

		private void OnSsidValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Only null or empty text is rejected; an SSID of only spaces passes.
            if (string.IsNullOrEmpty(ssidTextBox.Text))
            {
                errorProvider.SetError(ssidTextBox, App.Logging.Localizer2.Translate("LB_INVALID_SSID"));
                // Cancelling keeps focus on the SSID box until it holds text.
                e.Cancel = true;
                return;
            }

            // Setting an empty string removes the error icon left by an earlier failure.
            errorProvider.SetError(ssidTextBox, string.Empty);
		}

		private void OnNextButtonClick(object sender, System.EventArgs e)
		{
            // A zero from the security control's GetSecurityType() means the dialog can finish here after
            // validation; any other value sends the user to the security tab instead of closing.
            if (securityControl.GetSecurityType() == 0x00)
			{
                if (ValidateInput())
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
			}
			else
			{
                tabControl.SelectedTab = securityTabPage;
			}
		}

        private bool ValidateInput()
		{
			// One CancelEventArgs is shared across both checks, so the first failure stops
			// validation and only that field shows an error.
			CancelEventArgs e = new CancelEventArgs();
			// The profile name is checked before the SSID, so when both are invalid only the
			// profile name error is reported.
			OnProfileNameValidating(this, e);

			if (e.Cancel)
				return false;

			OnSsidValidating(this, e);

			if (e.Cancel)
				return false;

			// A checked password box with empty text fails validation, but no error is set on the
			// password field.
			if (HasPassword && string.IsNullOrEmpty(passwordTextBox.Text))
			{
				return false;
			}

			return true;
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Gets the name of the profile.
        /// </summary>
        /// <value>The name of the profile.</value>
		public string ProfileName
		{
            get { return this.profileNameTextBox.Text; }
		}

        /// <summary>
        /// Sets the access point information.
        /// </summary>
        /// <value>The access point information.</value>
        public Quasato.Connection.AccessPointInformation AccessPoint
		{
            set
			{
                accessPoint = value;

                // A non-null access point locks both mode buttons; a null one leaves their enabled
                // state unchanged and never re-enables them.
                if (accessPoint != null)
                {
                    infrastructureRadioButton.Checked = accessPoint.Infra != 0;
                    adHocRadioButton.Checked = accessPoint.Infra == 0;
                    infrastructureRadioButton.Enabled = false;
                    adHocRadioButton.Enabled = false;
                }
			}
		}

        #region Interface Properties

        /// <summary>
        /// Gets the name of the SSID.
        /// </summary>
        /// <value>The name of the SSID.</value>
		public string Ssid
		{
            get { return ssidTextBox.Text; }
		}

        /// <summary>
        /// Gets a value indicating whether the infrastructure mode is used.
        /// </summary>
        /// <value><c>true</c> if infrastructure mode; otherwise, <c>false</c>.</value>
		public bool InfraMode
		{
			get { return infrastructureRadioButton.Checked; }
		}

        /// <summary>
        /// Gets a value indicating whether this <see cref="WirelessProfileForm"/> has a password.
        /// </summary>
        /// <value><c>true</c> if has password; otherwise, <c>false</c>.</value>
		public bool HasPassword
		{
			get { return passwordCheckBox.Checked; }
		}

        /// <summary>
        /// Gets the profile password.
        /// </summary>
        /// <value>The profile password.</value>
		public string ProfilePassword
		{
			get { return passwordTextBox.Text; }
		}

        /// <summary>
        /// Gets or sets the type of the security.
        /// </summary>
        /// <value>The type of the security.</value>
        public int SecurityType
		{
			get { return securityControl.GetSecurityType(); }
			set { securityControl.SetSecurityType(value); }
		}

        /// <summary>
        /// Gets or sets the length of the WEP key.
        /// </summary>
        /// <value>The length of the key.</value>
        public int WepKeyLength
		{
			get { return securityControl.GetWepKeyLength(); }
			set { securityControl.SetWepKeyLength(value); }
		}

        /// <summary>
        /// Gets or sets the type of the WEP key.
        /// </summary>
        /// <value>The type of the key.</value>
        public int WepKeyType
		{
			get { return securityControl.GetWepKeyType(); }
			set { securityControl.SetWepKeyType(value); }
		}

        /// <summary>
        /// Gets or sets the index WEP key to transmit.
        /// </summary>
        /// <value>The index key to transmit.</value>
        public int WepKeyToTransmit
		{
			get { return securityControl.GetWepKeyToTransmit(); }
			set { securityControl.SetWepKeyToTransmit(value); }
		}

        /// <summary>
        /// Gets or sets the WEP key.
        /// </summary>
        /// <value>The key.</value>
        public byte[] WepKey
		{
			get { return securityControl.GetWepKey(); }
			set { securityControl.SetWepKey(value); }
		}

        /// <summary>
        /// Gets or sets the key1.
        /// </summary>
        /// <value>The key1.</value>
        public byte[] Key1
		{
			get { return securityControl.GetKey1(); }
			set { securityControl.SetKey1(value); }
		}

        /// <summary>
        /// Gets or sets the key2.
        /// </summary>
        /// <value>The key2.</value>
        public byte[] Key2
		{
			get { return securityControl.GetKey2(); }
			set { securityControl.SetKey2(value); }
		}

        /// <summary>
        /// Gets or sets the key3.
        /// </summary>
        /// <value>The key3.</value>
        public byte[] Key3
		{
			get { return securityControl.GetKey3(); }
			set { securityControl.SetKey3(value); }
		}

        /// <summary>
        /// Gets or sets the key4.
        /// </summary>
        /// <value>The key4.</value>
        public byte[] Key4
		{
			get { return securityControl.GetKey4(); }
			set { securityControl.SetKey4(value); }
		}

        /// <summary>
        /// Gets or sets the WPA PSK Pass phrase.
        /// </summary>
        /// <value>The PSK Pass phrase.</value>
        public byte[] PskPassPhrase
		{
			get { return securityControl.GetPskPassPhrase(); }
			set { securityControl.SetPskPassPhrase(value); }
		}

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        public string Identity
		{
			get { return securityControl.GetIdentity(); }
			set { securityControl.SetIdentity(value); }
		}

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password
		{
			get { return securityControl.GetPassword(); }
			set { securityControl.SetPassword(value); }
		}

        /// <summary>
        /// Gets or sets the client certificate.
        /// </summary>
        /// <value>The client certificate.</value>
        public string ClientCertificate
		{
			get { return securityControl.GetClientCertificate(); }
			set { securityControl.SetClientCertificate(value); }
		}

        /// <summary>
        /// Gets or sets the WPA protocol.
        /// </summary>
        /// <value>The WPA protocol.</value>
        public int WpaProtocol
		{
			get { return securityControl.GetWpaProtocol(); }
			set { securityControl.SetWpaProtocol(value); }
		}

        /// <summary>
        /// Gets or sets the SIM code.
        /// </summary>
        /// <value>The SIM code.</value>
        public string SimCode
		{
			get { return securityControl.GetSimCode(); }
			set { securityControl.SetSimCode(value); }
		}

        /// <summary>
        /// Gets or sets the hotspot login.
        /// </summary>
        /// <value>The hotspot login.</value>
        public string WisprLogin
		{
			get { return securityControl.GetWisprLogin(); }
			set { securityControl.SetWisprLogin(value); }
		}

        /// <summary>
        /// Gets or sets the hotspot password.
        /// </summary>
        /// <value>The hotspot password.</value>
        public string WisprPassword
		{
			get { return securityControl.GetWisprPassword(); }
			set { securityControl.SetWisprPassword(value); }
		}

        #endregion Interface Properties

        /// <summary>
        /// Sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
		{
			// Produces "<localized security label> - <value>"; for example, a value of "Home"
			// gives the label followed by " - Home".
			set { this.Text = string.Format("{0} - {1}", global::App.Logging.Localizer2.Localizer.Translate("LB_NETWORK_SECURITY"), value); }
		}

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// The Dispose method is called by the Dispose method in Component. 
        /// </summary>
        /// <param name="disposing"><code>true</code> to release both managed and unmanaged resources; 
        /// <code>false</code> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
		{
            // The components container is null when the form holds no designer components, so it
            // is disposed only when it exists.
            if (disposing && components != null)
			{
                components.Dispose();
			}

			base.Dispose(disposing);
        }

        #endregion Protected Methods
    }

    public partial class ProfileListForm : Form
    {
        #region Private Fields

        ProfileCollection profiles;

        System.Windows.Forms.ListViewItem selectedItem;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button editButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.DataGridView profileGrid;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button closeButton;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileListForm"/> class.
        /// </summary>
        public ProfileListForm()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Private Methods

        private void OnColumnHeadersResized(object sender, System.EventArgs e)
        {
            // Every column gets the same width, one eleventh of the list view whatever the column
            // count; for example, a 550 pixel list gives 50 pixel columns, and integer division
            // drops any remainder.
            int columnWidth = profileListView.Width / 11;
            foreach (ColumnHeader column in profileListView.Columns)
            { column.Width = columnWidth; }
        }

        private void OnResized(object sender, System.EventArgs e)
        {
            // Keeps the grid's right edge 20 pixels left of the add button; for example, with the
            // button at X = 400 the grid is 380 wide.
            profileGrid.Width = addButton.Bounds.X - 20;
            // The list view follows the grid's width so both stay aligned with the buttons.
            profileListView.Width = profileGrid.Width;
        }

        private void OnProfileListViewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Delete removes the selection, and Shift+Delete removes every profile; both
                // handlers receive null event arguments.
                if (!e.Shift)
                { OnDelete(this, null); }
                else
                { OnDeleteAll(this, null); }
                // Marks the key as consumed so the list view does no further processing of Delete.
                e.Handled = true;
            }
        }

        /// <summary>
        /// The Dispose method is called by the Dispose method in Component. 
        /// </summary>
        /// <param name="disposing"><code>true</code> to release both managed and unmanaged resources; 
        /// <code>false</code> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            { components.Dispose(); }

            base.Dispose(disposing);
        }

        #endregion Private Methods
    }
}
