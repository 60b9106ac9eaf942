/*
 * A wizard page that picks a wireless network, either from a list of detected access points or by
 * a typed SSID, and takes a profile name and checkboxes for the optional later steps. Most
 * security and network properties pass straight through to the WirelessSecurityPanel and
 * NetworkConfigurationPage held in fields. Only the three-panel constructor sets those fields, so
 * it must be used before those properties or the radio and checkbox handlers run. When a parent
 * accessor exists, the checkbox handlers add or position the security and network pages in the
 * parent wizard. GetDefaultValue validates the page in a fixed order and returns 0 on success, 1
 * for an error on this page, or 2 when the security panel fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quasato.Connection;
using ConnectionParameters;
using App.Logging;

namespace App.Common
{
	public partial class WirelessConnectionPage : BaseUserControl
	{
		/// <summary>
		/// When this is null, the handlers skip all wizard title and page updates but still record
		/// their flags.
		/// </summary>
		private IControlAccessor parentAccessor;

		private WirelessSecurityPanel securityPanel;

		private NetworkConfigurationPage networkPage;

		private ProfilePanel profilePanel;

		/// <summary>
		/// Set to true by either source radio handler. GetDefaultValue validates only when it is
		/// true, and OnPageVisibleChanged changes the title only when it is true.
		/// </summary>
		private bool createProfile;

		/// <summary>
		/// This flag and the next two mirror their checkboxes. The property setters write both the
		/// flag and the checkbox, and the check handlers copy the checkbox back into the flag.
		/// </summary>
		private bool configureSecurity;

		private bool configureNetwork;

		private bool configurePool;

		/// <summary>
		/// When true, typing an SSID calls SetCreateMode, and the advanced checkboxes stay visible.
		/// </summary>
		private bool modeWizard = true;

		private AccessPointInformation accessPoint;

		private bool modifyProfile;

		private IDictionary<string, ProfilesToUpdate> addedProfiles;

		/// <summary>
		/// Cleared as soon as the user types in the profile name box.
		/// </summary>
		private bool autoProfileName;

		private IContainer components;

		private Label labelSsid;

		private TextBox textBoxSsid;

		private EasyLine easyLineConnection;

		private ErrorProvider errorProvider;

		private RadioButton radioButtonManual;

		private RadioButton radioButtonInTheAir;

		private TextBox textBoxProfileName;

		private Label labelProfileName;

		private CheckBox checkBoxNetwork;

		private CheckBox checkBoxSecurity;

		private CheckBox checkBoxPool;

		private EasyLine easyLineAdvanced;

		private ImageList imageListSmall;

		private PictureBox pictureBoxConnection;

		private ImageList imageListLarge;

		[DefaultValue(true)]
		[Description("Profile name.")]
		[Category("Data")]
		public string ProfileName
		{
			get
			{
				return textBoxProfileName.Text;
			}
			set
			{
				textBoxProfileName.Text = value;
			}
		}

		[Category("Data")]
		[DefaultValue(true)]
		[Description("Request security and authentication parameters.")]
		public bool ConfigureSecuritiesParms
		{
			get
			{
				return configureSecurity;
			}
			set
			{
				configureSecurity = value;
				checkBoxSecurity.Checked = value;
			}
		}

		[Description("Request network parameters.")]
		[Category("Data")]
		[DefaultValue(false)]
		public bool ConfigureNetworkParms
		{
			get
			{
				return configureNetwork;
			}
			set
			{
				configureNetwork = value;
				checkBoxNetwork.Checked = value;
			}
		}

		[DefaultValue(false)]
		[Category("Data")]
		[Description("Request pool parameters.")]
		public bool ConfigurePoolParms
		{
			get
			{
				return configurePool;
			}
			set
			{
				configurePool = value;
				checkBoxPool.Checked = value;
			}
		}

		public IDictionary<string, ProfilesToUpdate> AddedProfiles
		{
			set
			{
				addedProfiles = value;
			}
		}

		/// <summary>
		/// True whenever the manual radio is not checked, including before either radio has been
		/// chosen.
		/// </summary>
		[ReadOnly(true)]
		public bool AccessPointInTheAir
		{
			get
			{
				return !radioButtonManual.Checked;
			}
		}

		[Description("Access point name.")]
		[Category("Data")]
		[DefaultValue("")]
		public string SsidName
		{
			get
			{
				return textBoxSsid.Text;
			}
			// A null value is ignored. Otherwise the SSID text is set, and the first list item
			// whose text matches exactly, case included, is selected and its security type
			// applied. If the list is empty or nothing matches, manual entry is selected. For
			// example, "home" does not match an item named "Home".
			set
			{
				if (value == null)
				{
					return;
				}
				textBoxSsid.Text = value;
				if (listViewAccessPoints.Items.Count == 0)
				{
					radioButtonManual.Checked = true;
					return;
				}
				bool flag = false;
				foreach (ListViewItem item in listViewAccessPoints.Items)
				{
					if (item.Text == value)
					{
						item.Selected = true;
						item.Focused = true;
						item.EnsureVisible();
						AccessPointInformation accessPointInformation = (AccessPointInformation) item.Tag;
						// Security type comes from the access point's encryption text: empty gives 0,
						// text containing "wep" gives 1, "psk" gives 4, anything else 3. The "wep"
						// test runs first, so text holding both maps to 1.
						if (accessPointInformation.Encryption.Length == 0)
						{
							SecurityType = 0;
						}
						else if (accessPointInformation.Encryption.ToLower().LastIndexOf("wep") != -1)
						{
							SecurityType = 1;
						}
						else if (accessPointInformation.Encryption.ToLower().LastIndexOf("psk") != -1)
						{
							SecurityType = 4;
						}
						else
						{
							SecurityType = 3;
						}
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					radioButtonManual.Checked = true;
				}
			}
		}

		[Category("Data")]
		[Description("Access point name.")]
		[DefaultValue("")]
		public bool ModeWizard
		{
			get
			{
				return modeWizard;
			}
			// Showing or hiding the advanced section only changes visibility; the configure flags
			// keep their values.
			set
			{
				modeWizard = value;
				easyLineAdvanced.Visible = value;
				checkBoxNetwork.Visible = value;
				checkBoxSecurity.Visible = value;
				checkBoxPool.Visible = value;
			}
		}

		public bool ModifyProfile
		{
			get
			{
				return modifyProfile;
			}
			set
			{
				modifyProfile = value;
			}
		}

		[ReadOnly(true)]
		public AccessPointInformation AccessPoint
		{
			get
			{
				return accessPoint;
			}
		}

		[ReadOnly(true)]
		public bool CreateProfile
		{
			get
			{
				return createProfile;
			}
		}

		/// <summary>
		/// This and the following security properties pass straight through to securityPanel, which
		/// is null unless the three-panel constructor was used.
		/// </summary>
		public int SecurityType
		{
			get
			{
				return securityPanel.SecurityType;
			}
			set
			{
				securityPanel.SecurityType = value;
			}
		}

		public int WepKeyLength
		{
			get
			{
				return securityPanel.WepKeyLength;
			}
			set
			{
				securityPanel.WepKeyLength = value;
			}
		}

		public int WepKeyType
		{
			get
			{
				return securityPanel.WepKeyType;
			}
			set
			{
				securityPanel.WepKeyType = value;
			}
		}

		public int WepKeyToTransmit
		{
			get
			{
				return securityPanel.WepKeyToTransmit;
			}
			set
			{
				securityPanel.WepKeyToTransmit = value;
			}
		}

		public byte[] WepKey
		{
			get
			{
				return securityPanel.WepKey;
			}
			set
			{
				securityPanel.WepKey = value;
			}
		}

		public byte[] Key1
		{
			get
			{
				return securityPanel.Key1;
			}
			set
			{
				securityPanel.Key1 = value;
			}
		}

		public byte[] Key2
		{
			get
			{
				return securityPanel.Key2;
			}
			set
			{
				securityPanel.Key2 = value;
			}
		}

		public byte[] Key3
		{
			get
			{
				return securityPanel.Key3;
			}
			set
			{
				securityPanel.Key3 = value;
			}
		}

		public byte[] Key4
		{
			get
			{
				return securityPanel.Key4;
			}
			set
			{
				securityPanel.Key4 = value;
			}
		}

		public byte[] PskPassPhrase
		{
			get
			{
				return securityPanel.PskPassPhrase;
			}
			set
			{
				securityPanel.PskPassPhrase = value;
			}
		}

		public string Identity
		{
			get
			{
				return securityPanel.Identity;
			}
			set
			{
				securityPanel.Identity = value;
			}
		}

		public string Password
		{
			get
			{
				return securityPanel.Password;
			}
			set
			{
				securityPanel.Password = value;
			}
		}

		public string ClientCertificate
		{
			get
			{
				return securityPanel.ClientCertificate;
			}
			set
			{
				securityPanel.ClientCertificate = value;
			}
		}

		public int WpaProtocol
		{
			get
			{
				return securityPanel.WpaProtocol;
			}
			set
			{
				securityPanel.WpaProtocol = value;
			}
		}

		public string SimCode
		{
			get
			{
				return securityPanel.SimCode;
			}
			set
			{
				securityPanel.SimCode = value;
			}
		}

		public string WisprLogin
		{
			get
			{
				return securityPanel.WisprLogin;
			}
			set
			{
				securityPanel.WisprLogin = value;
			}
		}

		public string WisprPassword
		{
			get
			{
				return securityPanel.WisprPassword;
			}
			set
			{
				securityPanel.WisprPassword = value;
			}
		}

		/// <summary>
		/// This and the other DNS and proxy properties delegate to networkPage and follow its
		/// rules; for example, set PrimaryDNS before UseDNSServer.
		/// </summary>
		public bool UseDNSServer
		{
			get
			{
				return networkPage.UseDNSServer;
			}
			set
			{
				networkPage.UseDNSServer = value;
			}
		}

		public string PrimaryDNS
		{
			get
			{
				return networkPage.PrimaryDNS;
			}
			set
			{
				networkPage.PrimaryDNS = value;
			}
		}

		public string SecondaryDNS
		{
			get
			{
				return networkPage.SecondaryDNS;
			}
			set
			{
				networkPage.SecondaryDNS = value;
			}
		}

		public bool UseHTTPProxy
		{
			get
			{
				return networkPage.UseHTTPProxy;
			}
			set
			{
				networkPage.UseHTTPProxy = value;
			}
		}

		public string ProxyAddress
		{
			get
			{
				return networkPage.ProxyAddress;
			}
			set
			{
				networkPage.ProxyAddress = value;
			}
		}

		public string ProxyPort
		{
			get
			{
				return networkPage.ProxyPort;
			}
			set
			{
				networkPage.ProxyPort = value;
			}
		}

		/// <summary>
		/// Leaves the security, network and profile panels unset.
		/// </summary>
		public WirelessConnectionPage()
		{
			InitializeComponent();
			Initialize((IControlAccessor)null);
			easyLineAdvanced.Caption = Localizer2.GetString("LB_ADVANCED");
			easyLineConnection.Caption = Localizer2.GetString("LB_AP_CONNECTION_TITLE");
		}

		public WirelessConnectionPage(IControlAccessor parent)
		{
			InitializeComponent();
			Initialize(parent);
			easyLineAdvanced.Caption = Localizer2.GetString("LB_ADVANCED");
			easyLineConnection.Caption = Localizer2.GetString("LB_AP_CONNECTION_TITLE");
		}

		/// <summary>
		/// This is the only constructor that stores the three panels used by the pass-through
		/// properties and handlers. It passes no parent accessor, so the check handlers update only
		/// the flags.
		/// </summary>
		public WirelessConnectionPage(WirelessSecurityPanel scSecurityAuthenticationSettingsPage, NetworkConfigurationPage scConfigureNetworkPage, ProfilePanel scPoolOfConnectionsPage)
		{
			InitializeComponent();
			securityPanel = scSecurityAuthenticationSettingsPage;
			networkPage = scConfigureNetworkPage;
			profilePanel = scPoolOfConnectionsPage;
			Initialize((IControlAccessor)null);
			easyLineAdvanced.Caption = Localizer2.GetString("LB_ADVANCED");
			easyLineConnection.Caption = Localizer2.GetString("LB_AP_CONNECTION_TITLE");
		}

		/// <summary>
		/// Splits the form title on '-' and keeps the first piece, trimmed, then appends the
		/// selected access point's first column or the typed SSID. For example, "Setup - Home"
		/// becomes "Setup - Office". If nothing is selected and no SSID is typed, only the base
		/// title remains.
		/// </summary>
		private void OnPageVisibleChanged(object sender, EventArgs e)
		{
			if (Visible && parentAccessor != null && createProfile)
			{
				parentAccessor.SetText(Localizer2.GetString("LB_CREATE"));
				string[] array = ParentForm.Text.Split('-');
				if (array != null && array.Length > 1)
				{
					ParentForm.Text = array[0].Trim();
				}
				if (radioButtonInTheAir.Checked && listViewAccessPoints.SelectedItems.Count != 0)
				{
					ParentForm.Text = ParentForm.Text + " - " + listViewAccessPoints.SelectedItems[0].SubItems[0].Text;
				}
				else if (textBoxSsid.Text.Length != 0)
				{
					ParentForm.Text = ParentForm.Text + " - " + textBoxSsid.Text;
				}
			}
		}

		/// <summary>
		/// When checked and the network page is already in the wizard, this calls IsNamedControl
		/// with the security panel and the network page's name; otherwise it calls AddControl. When
		/// unchecked, it calls FindControl with the panel's name.
		/// </summary>
		private void OnSecurityCheckedChanged(object sender, EventArgs e)
		{
			if (parentAccessor != null)
			{
				if (checkBoxSecurity.Checked)
				{
					if (parentAccessor.ExistsControl(networkPage.Name))
					{
						parentAccessor.IsNamedControl(securityPanel, networkPage.Name);
					}
					else
					{
						parentAccessor.AddControl(securityPanel);
					}
				}
				else
				{
					parentAccessor.FindControl(securityPanel.Name);
				}
			}
			configureSecurity = checkBoxSecurity.Checked;
		}

		/// <summary>
		/// This mirrors OnSecurityCheckedChanged with the roles swapped, calling MatchControl when
		/// the security panel is already in the wizard.
		/// </summary>
		private void OnNetworkCheckedChanged(object sender, EventArgs e)
		{
			if (parentAccessor != null)
			{
				if (checkBoxNetwork.Checked)
				{
					if (parentAccessor.ExistsControl(securityPanel.Name))
					{
						parentAccessor.MatchControl(networkPage, securityPanel.Name);
					}
					else
					{
						parentAccessor.AddControl(networkPage);
					}
				}
				else
				{
					parentAccessor.FindControl(networkPage.Name);
				}
			}
			configureNetwork = checkBoxNetwork.Checked;
		}

		/// <summary>
		/// The profile name is replaced by the selected access point's name only when the box is
		/// already non-empty and an existing profile is not being modified. With no selection, the
		/// name is cleared unless a profile is being modified.
		/// </summary>
		private void OnInTheAirCheckedChanged(object sender, EventArgs e)
		{
			listViewAccessPoints.Enabled = true;
			textBoxSsid.Enabled = false;
			createProfile = true;
			securityPanel.ManualSettings = false;
			if (listViewAccessPoints.SelectedItems.Count != 0)
			{
				if (!string.IsNullOrEmpty(textBoxProfileName.Text) && !modifyProfile)
				{
					textBoxProfileName.Text = listViewAccessPoints.SelectedItems[0].SubItems[0].Text;
				}
			}
			else if (!modifyProfile)
			{
				textBoxProfileName.Text = "";
			}
		}

		private void OnManualCheckedChanged(object sender, EventArgs e)
		{
			listViewAccessPoints.Enabled = false;
			textBoxSsid.Enabled = true;
			createProfile = true;
			securityPanel.ManualSettings = true;
			if (!modifyProfile)
			{
				textBoxProfileName.Text = "";
			}
		}

		/// <summary>
		/// Typing an SSID means no listed access point applies, so the stored access point is
		/// dropped and both step checkboxes are re-enabled.
		/// </summary>
		private void OnSsidKeyPress(object sender, KeyPressEventArgs e)
		{
			checkBoxNetwork.Enabled = true;
			checkBoxSecurity.Enabled = true;
			accessPoint = null;
			if (modeWizard)
			{
				SetCreateMode(true);
				// The title is only set when the page was built with a parent.
				if (parentAccessor != null)
				{
					parentAccessor.SetText(Localizer2.GetString("LB_CREATE"));
				}
			}
		}

		private void OnProfileNameKeyPress(object sender, KeyPressEventArgs e)
		{
			autoProfileName = false;
		}

		/// <summary>
		/// Trims the name in place. An empty name sets an error and cancels validation. The error
		/// is cleared here only in modify mode.
		/// </summary>
		private void OnProfileNameValidating(object sender, CancelEventArgs e)
		{
			textBoxProfileName.Text = textBoxProfileName.Text.Trim();
			if (string.IsNullOrEmpty(textBoxProfileName.Text))
			{
				errorProvider.SetError(textBoxProfileName, Localizer2.GetString("ER_DASHBOARD_CONNECTIONNAME_ALREADY_EXIST"));
				e.Cancel = true;
			}
			else if (modifyProfile)
			{
				errorProvider.SetError(textBoxProfileName, "");
			}
		}

		/// <summary>
		/// An SSID is required only for manual entry; when an access point is picked from the list,
		/// the box may stay empty.
		/// </summary>
		private void OnSsidValidating(object sender, CancelEventArgs e)
		{
			if (radioButtonManual.Checked && textBoxSsid.Text.Length == 0)
			{
				errorProvider.SetError(textBoxSsid, Localizer2.GetString("ER_SMARTCONNECT_WIRELESS_NETWORKS"));
				e.Cancel = true;
			}
			else
			{
				errorProvider.SetError(textBoxSsid, "");
			}
		}

		/// <summary>
		/// The checks run in order and each one stops the method: profile name, then list
		/// selection, then SSID, then the security panel. For example, choosing from a list of 3
		/// access points with none selected returns 1. The same CancelEventArgs is reused, which
		/// works because Cancel is still false once the name check passes.
		/// </summary>
		public override int GetDefaultValue()
		{
			if (createProfile)
			{
				CancelEventArgs cancelEventArgs = new CancelEventArgs();
				OnProfileNameValidating(this, cancelEventArgs);
				if (cancelEventArgs.Cancel)
				{
					return 1;
				}
				if (radioButtonInTheAir.Checked && listViewAccessPoints.Items.Count != 0 && listViewAccessPoints.SelectedItems.Count == 0)
				{
					errorProvider.SetError(listViewAccessPoints, Localizer2.GetString("ER_SMARTCONNECT_WIRELESS_NETWORKS"));
					return 1;
				}
				OnSsidValidating(this, cancelEventArgs);
				if (cancelEventArgs.Cancel)
				{
					return 1;
				}
				// A non-zero result from the security panel is reported as 2, so the caller can
				// tell it apart from an error on this page.
				if (securityPanel.GetDefaultValue() != 0)
				{
					return 2;
				}
			}
			return 0;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
