using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using App.Localization;
using App.Logging;

namespace App.Common
{
	/// <summary>
	/// The security settings of a wireless network, as the connection module keeps them in a
	/// wireless profile: the security type (0 none, 1 WEP, 3 WPA with EAP, 4 WPA with a pass
	/// phrase), the WEP keys (length 0 for 64 bits, 1 for 128; type 0 for hexadecimal, 1 for
	/// ASCII; the key to transmit, 1 to 4), the WPA pass phrase, identity, password, certificate,
	/// protocol and SIM code, and the WISPr login and password of a hotspot. Only the boxes of the
	/// chosen type are shown.
	/// </summary>
	public class WirelessSecurityControl : UserControl
	{
		public const int SecurityNone = 0;
		public const int SecurityWep = 1;
		public const int SecurityWpa = 3;
		public const int SecurityWpaPsk = 4;

		private static readonly int[] SecurityTypes = new int[] { SecurityNone, SecurityWep, SecurityWpa, SecurityWpaPsk };

		private System.ComponentModel.IContainer components;
		private Label lblSecurityType;
		private ComboBox cboSecurityType;
		private Label lblWepKeyLength;
		private ComboBox cboWepKeyLength;
		private Label lblWepKeyType;
		private ComboBox cboWepKeyType;
		private Label lblWepKeyToTransmit;
		private ComboBox cboWepKeyToTransmit;
		private Label lblWepKey;
		private TextBox tbWepKey;
		private Label lblPskPassPhrase;
		private TextBox tbPskPassPhrase;
		private Label lblIdentity;
		private TextBox tbIdentity;
		private Label lblPassword;
		private TextBox tbPassword;
		private Label lblClientCertificate;
		private TextBox tbClientCertificate;
		private Label lblWpaProtocol;
		private ComboBox cboWpaProtocol;
		private Label lblSimCode;
		private TextBox tbSimCode;
		private CheckBox chkEapSim;
		private Label lblWisprLogin;
		private TextBox tbWisprLogin;
		private Label lblWisprPassword;
		private TextBox tbWisprPassword;
		private ErrorProvider errorProvider;

		/// <summary>
		/// The four WEP keys as typed; the key to transmit is shown in the key box.
		/// </summary>
		private byte[][] keys = new byte[4][];

		public WirelessSecurityControl()
		{
			InitializeComponent();
			if (Localizer2.Localizer != null)
			{
				ControlLocalizer.Localize(Localizer2.Localizer, this);
			}
			cboSecurityType.SelectedIndex = 0;
			cboWepKeyLength.SelectedIndex = 0;
			cboWepKeyType.SelectedIndex = 0;
			cboWepKeyToTransmit.SelectedIndex = 0;
			cboWpaProtocol.SelectedIndex = 0;
		}

		#region Settings
		public int GetSecurityType()
		{
			return SecurityTypes[Math.Max(0, cboSecurityType.SelectedIndex)];
		}

		public void SetSecurityType(int iValue)
		{
			int index = Array.IndexOf(SecurityTypes, iValue);
			cboSecurityType.SelectedIndex = index < 0 ? 0 : index;
		}

		public int GetWepKeyLength()
		{
			return cboWepKeyLength.SelectedIndex;
		}

		public void SetWepKeyLength(int iValue)
		{
			cboWepKeyLength.SelectedIndex = iValue == 1 ? 1 : 0;
		}

		public int GetWepKeyType()
		{
			return cboWepKeyType.SelectedIndex;
		}

		public void SetWepKeyType(int iValue)
		{
			cboWepKeyType.SelectedIndex = iValue == 1 ? 1 : 0;
		}

		public int GetWepKeyToTransmit()
		{
			return cboWepKeyToTransmit.SelectedIndex + 1;
		}

		public void SetWepKeyToTransmit(int iValue)
		{
			StoreKey();
			cboWepKeyToTransmit.SelectedIndex = (iValue >= 1 && iValue <= 4) ? iValue - 1 : 0;
		}

		/// <summary>
		/// The key to transmit.
		/// </summary>
		public byte[] GetWepKey()
		{
			return KeyFromText(tbWepKey.Text);
		}

		public void SetWepKey(byte[] iValue)
		{
			tbWepKey.Text = TextFromKey(iValue);
		}

		public byte[] GetKey1() { return GetKey(0); }
		public void SetKey1(byte[] iValue) { SetKey(0, iValue); }
		public byte[] GetKey2() { return GetKey(1); }
		public void SetKey2(byte[] iValue) { SetKey(1, iValue); }
		public byte[] GetKey3() { return GetKey(2); }
		public void SetKey3(byte[] iValue) { SetKey(2, iValue); }
		public byte[] GetKey4() { return GetKey(3); }
		public void SetKey4(byte[] iValue) { SetKey(3, iValue); }

		public byte[] GetPskPassPhrase()
		{
			return tbPskPassPhrase.Text.Length == 0 ? null : Encoding.ASCII.GetBytes(tbPskPassPhrase.Text);
		}

		public void SetPskPassPhrase(byte[] iValue)
		{
			tbPskPassPhrase.Text = iValue == null ? "" : Encoding.ASCII.GetString(iValue);
		}

		public string GetIdentity() { return tbIdentity.Text; }
		public void SetIdentity(string iValue) { tbIdentity.Text = iValue ?? ""; }
		public string GetPassword() { return tbPassword.Text; }
		public void SetPassword(string iValue) { tbPassword.Text = iValue ?? ""; }
		public string GetClientCertificate() { return tbClientCertificate.Text; }
		public void SetClientCertificate(string iValue) { tbClientCertificate.Text = iValue ?? ""; }

		public int GetWpaProtocol()
		{
			return cboWpaProtocol.SelectedIndex;
		}

		public void SetWpaProtocol(int iValue)
		{
			cboWpaProtocol.SelectedIndex = (iValue >= 0 && iValue < cboWpaProtocol.Items.Count) ? iValue : 0;
		}

		public string GetSimCode() { return tbSimCode.Text; }
		public void SetSimCode(string iValue) { tbSimCode.Text = iValue ?? ""; }
		public bool GetEapSimSupport() { return chkEapSim.Checked; }
		public void SetEapSimSupport(bool iValue) { chkEapSim.Checked = iValue; }
		/// <summary>
		/// False when the security comes from the network, so the boxes are not edited.
		/// </summary>
		public bool GetGroupExpanded() { return cboSecurityType.Enabled; }

		public void SetGroupExpanded(bool iValue)
		{
			foreach (Control control in Controls)
			{
				if (!(control is Label))
				{
					control.Enabled = iValue;
				}
			}
		}

		public string GetWisprLogin() { return tbWisprLogin.Text; }
		public void SetWisprLogin(string iValue) { tbWisprLogin.Text = iValue ?? ""; }
		public string GetWisprPassword() { return tbWisprPassword.Text; }
		public void SetWisprPassword(string iValue) { tbWisprPassword.Text = iValue ?? ""; }
		#endregion

		/// <summary>
		/// 0 when the settings of the chosen type are complete; else 1, and the box at fault is
		/// marked: a WEP key of 5 or 13 characters (10 or 26 hexadecimal digits), a pass phrase of
		/// 8 to 63 characters, an identity for WPA with EAP.
		/// </summary>
		public int ValidateSettings()
		{
			errorProvider.Clear();
			switch (GetSecurityType())
			{
			case SecurityWep:
				if (GetWepKey() == null || GetWepKey().Length != (GetWepKeyLength() == 1 ? 13 : 5))
				{
					errorProvider.SetError(tbWepKey, Localizer2.Translate("ER_WEP_KEY_INVALID"));
					return 1;
				}
				break;
			case SecurityWpaPsk:
				if (tbPskPassPhrase.Text.Length < 8 || tbPskPassPhrase.Text.Length > 63)
				{
					errorProvider.SetError(tbPskPassPhrase, Localizer2.Translate("ER_WPA_KEY_MUST_BE_ENTERED"));
					return 1;
				}
				break;
			case SecurityWpa:
				if (tbIdentity.Text.Length == 0 && !chkEapSim.Checked)
				{
					errorProvider.SetError(tbIdentity, Localizer2.Translate("ER_WPA_KEY_MUST_BE_ENTERED"));
					return 1;
				}
				break;
			}
			return 0;
		}

		private byte[] GetKey(int iIndex)
		{
			StoreKey();
			return keys[iIndex];
		}

		private void SetKey(int iIndex, byte[] iValue)
		{
			keys[iIndex] = iValue;
			if (iIndex == cboWepKeyToTransmit.SelectedIndex)
			{
				tbWepKey.Text = TextFromKey(iValue);
			}
		}

		/// <summary>
		/// Keeps the key typed for the key to transmit.
		/// </summary>
		private void StoreKey()
		{
			if (cboWepKeyToTransmit.SelectedIndex >= 0)
			{
				keys[cboWepKeyToTransmit.SelectedIndex] = KeyFromText(tbWepKey.Text);
			}
		}

		/// <summary>
		/// A hexadecimal key is two digits a byte; an ASCII key is its characters.
		/// </summary>
		private byte[] KeyFromText(string iText)
		{
			if (string.IsNullOrEmpty(iText))
			{
				return null;
			}
			if (GetWepKeyType() == 1)
			{
				return Encoding.ASCII.GetBytes(iText);
			}
			if (iText.Length % 2 != 0)
			{
				return null;
			}
			byte[] key = new byte[iText.Length / 2];
			for (int i = 0; i < key.Length; i++)
			{
				try
				{
					key[i] = Convert.ToByte(iText.Substring(i * 2, 2), 16);
				}
				catch (FormatException)
				{
					return null;
				}
			}
			return key;
		}

		private string TextFromKey(byte[] iKey)
		{
			if (iKey == null)
			{
				return "";
			}
			if (GetWepKeyType() == 1)
			{
				return Encoding.ASCII.GetString(iKey);
			}
			return BitConverter.ToString(iKey).Replace("-", "");
		}

		private void OnSecurityTypeChanged(object sender, EventArgs e)
		{
			int type = GetSecurityType();
			bool wep = type == SecurityWep;
			bool wpa = type == SecurityWpa;
			foreach (Control control in new Control[] { lblWepKeyLength, cboWepKeyLength, lblWepKeyType, cboWepKeyType, lblWepKeyToTransmit, cboWepKeyToTransmit, lblWepKey, tbWepKey })
			{
				control.Visible = wep;
			}
			lblPskPassPhrase.Visible = tbPskPassPhrase.Visible = type == SecurityWpaPsk;
			foreach (Control control in new Control[] { lblIdentity, tbIdentity, lblPassword, tbPassword, lblClientCertificate, tbClientCertificate, lblWpaProtocol, cboWpaProtocol, lblSimCode, tbSimCode, chkEapSim })
			{
				control.Visible = wpa;
			}
		}

		private void OnKeyToTransmitChanged(object sender, EventArgs e)
		{
			tbWepKey.Text = TextFromKey(keys[cboWepKeyToTransmit.SelectedIndex]);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblSecurityType = new Label();
			this.cboSecurityType = new ComboBox();
			this.lblWepKeyLength = new Label();
			this.cboWepKeyLength = new ComboBox();
			this.lblWepKeyType = new Label();
			this.cboWepKeyType = new ComboBox();
			this.lblWepKeyToTransmit = new Label();
			this.cboWepKeyToTransmit = new ComboBox();
			this.lblWepKey = new Label();
			this.tbWepKey = new TextBox();
			this.lblPskPassPhrase = new Label();
			this.tbPskPassPhrase = new TextBox();
			this.lblIdentity = new Label();
			this.tbIdentity = new TextBox();
			this.lblPassword = new Label();
			this.tbPassword = new TextBox();
			this.lblClientCertificate = new Label();
			this.tbClientCertificate = new TextBox();
			this.lblWpaProtocol = new Label();
			this.cboWpaProtocol = new ComboBox();
			this.lblSimCode = new Label();
			this.tbSimCode = new TextBox();
			this.chkEapSim = new CheckBox();
			this.lblWisprLogin = new Label();
			this.tbWisprLogin = new TextBox();
			this.lblWisprPassword = new Label();
			this.tbWisprPassword = new TextBox();
			this.errorProvider = new ErrorProvider(this.components);
			this.SuspendLayout();
			Row(this.lblSecurityType, "lblSecurityType", "_LB_SECURITY_TYPE", this.cboSecurityType, "cboSecurityType", 0);
			this.cboSecurityType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboSecurityType.Items.AddRange(new object[] { "-", "WEP", "WPA", "WPA-PSK" });
			this.cboSecurityType.SelectedIndexChanged += new EventHandler(this.OnSecurityTypeChanged);
			Row(this.lblWepKeyLength, "lblWepKeyLength", "_LB_WEP_KEY_LENGTH", this.cboWepKeyLength, "cboWepKeyLength", 1);
			this.cboWepKeyLength.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboWepKeyLength.Items.AddRange(new object[] { "64 bits", "128 bits" });
			Row(this.lblWepKeyType, "lblWepKeyType", "_LB_WEP_KEY_TYPE", this.cboWepKeyType, "cboWepKeyType", 2);
			this.cboWepKeyType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboWepKeyType.Items.AddRange(new object[] { "Hex", "ASCII" });
			Row(this.lblWepKeyToTransmit, "lblWepKeyToTransmit", "_LB_WEP_KEY_INDEX", this.cboWepKeyToTransmit, "cboWepKeyToTransmit", 3);
			this.cboWepKeyToTransmit.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboWepKeyToTransmit.Items.AddRange(new object[] { "1", "2", "3", "4" });
			this.cboWepKeyToTransmit.SelectedIndexChanged += new EventHandler(this.OnKeyToTransmitChanged);
			Row(this.lblWepKey, "lblWepKey", "_LB_WEP_KEY", this.tbWepKey, "tbWepKey", 4);
			Row(this.lblPskPassPhrase, "lblPskPassPhrase", "_LB_WPA_PASSPHRASE", this.tbPskPassPhrase, "tbPskPassPhrase", 1);
			this.tbPskPassPhrase.UseSystemPasswordChar = true;
			Row(this.lblIdentity, "lblIdentity", "_LB_WPA_IDENTITY", this.tbIdentity, "tbIdentity", 1);
			Row(this.lblPassword, "lblPassword", "_LB_PASSWORD", this.tbPassword, "tbPassword", 2);
			this.tbPassword.UseSystemPasswordChar = true;
			Row(this.lblClientCertificate, "lblClientCertificate", "_LB_WPA_CERTIFICATE", this.tbClientCertificate, "tbClientCertificate", 3);
			Row(this.lblWpaProtocol, "lblWpaProtocol", "_LB_WPA_PROTOCOL", this.cboWpaProtocol, "cboWpaProtocol", 4);
			this.cboWpaProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboWpaProtocol.Items.AddRange(new object[] { "PEAP", "TLS", "SIM" });
			Row(this.lblSimCode, "lblSimCode", "_LB_SIM_CODE", this.tbSimCode, "tbSimCode", 5);
			this.chkEapSim.Location = new Point(150, 6 + 6 * 26);
			this.chkEapSim.Name = "chkEapSim";
			this.chkEapSim.Size = new Size(220, 20);
			this.chkEapSim.Text = "_LB_EAP_SIM";
			Row(this.lblWisprLogin, "lblWisprLogin", "_LB_WISPR_LOGIN", this.tbWisprLogin, "tbWisprLogin", 7);
			Row(this.lblWisprPassword, "lblWisprPassword", "_LB_WISPR_PASSWORD", this.tbWisprPassword, "tbWisprPassword", 8);
			this.tbWisprPassword.UseSystemPasswordChar = true;
			this.Controls.Add(this.chkEapSim);
			this.Name = "WirelessSecurityControl";
			this.Size = new Size(380, 6 + 9 * 26);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Places a label and its box on row iRow.
		/// </summary>
		private void Row(Label iLabel, string iLabelName, string iText, Control iBox, string iBoxName, int iRow)
		{
			iLabel.Location = new Point(3, 9 + iRow * 26);
			iLabel.Name = iLabelName;
			iLabel.Size = new Size(144, 16);
			iLabel.Text = iText;
			iBox.Location = new Point(150, 6 + iRow * 26);
			iBox.Name = iBoxName;
			iBox.Size = new Size(220, 20);
			this.Controls.Add(iLabel);
			this.Controls.Add(iBox);
		}
		#endregion
	}
}
