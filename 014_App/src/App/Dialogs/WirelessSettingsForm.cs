/*
 * Shows a dialog for editing wireless security settings, where every public property passes its
 * value to securityControl and reads it back from there. The form keeps none of these values
 * itself. On load it applies the current skin and translations to its controls. OK closes the
 * dialog only after securityControl accepts the settings, and Cancel always closes it.
 */
namespace App.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class WirelessSettingsForm : Form
    {
        private IContainer components;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public WirelessSettingsForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The skin is applied first, with a flag for whether visual styles are in use, and then
        /// the shared localizer translates the control texts.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            global::App.Logging.Localizer2.CurSkin.ApplyTheme(this, global::App.Core.NetworkInfo.UsesVisualStyles());
            global::App.Localization.ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this);
        }

        /// <summary>
        /// The form closes with OK only when ValidateSettings returns zero; for any other value
        /// this handler returns and the dialog stays open for correction.
        /// </summary>
        private void OnOkClick(object sender, EventArgs e)
        {
            if (this.securityControl.ValidateSettings() == 0)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// The result is set to Cancel before Close, so ShowDialog returns Cancel whatever was
        /// entered, and no validation happens first.
        /// </summary>
        private void OnCancelClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The getter and setter call securityControl each time, so a value read here always
        /// matches what that control currently holds.
        /// </summary>
        public int SecurityType
        {
            get
            {
                return this.securityControl.GetSecurityType();
            }
            set
            {
                this.securityControl.SetSecurityType(value);
            }
        }

        /// <summary>
        /// The title can only be set; the caption becomes the translated LB_NETWORK_SECURITY text,
        /// a dash and the value, so "Office" gives "&lt;translation&gt; - Office".
        /// </summary>
        public string Title
        {
            set
            {
                this.Text = string.Format("{0} - {1}", global::App.Logging.Localizer2.Localizer.Translate("LB_NETWORK_SECURITY"), value);
            }
        }

        /// <summary>
        /// The WEP length, transmit key and key type are ints that securityControl stores and
        /// interprets; this form passes them through unchanged.
        /// </summary>
        public int WepKeyLength
        {
            get
            {
                return this.securityControl.GetWepKeyLength();
            }
            set
            {
                this.securityControl.SetWepKeyLength(value);
            }
        }

        public int WepKeyToTransmit
        {
            get
            {
                return this.securityControl.GetWepKeyToTransmit();
            }
            set
            {
                this.securityControl.SetWepKeyToTransmit(value);
            }
        }

        public int WepKeyType
        {
            get
            {
                return this.securityControl.GetWepKeyType();
            }
            set
            {
                this.securityControl.SetWepKeyType(value);
            }
        }

        /// <summary>
        /// The byte array goes to securityControl's setter and comes from its getter with no length
        /// check or conversion in this form.
        /// </summary>
        public byte[] WepKey
        {
            get
            {
                return this.securityControl.GetWepKey();
            }
            set
            {
                this.securityControl.SetWepKey(value);
            }
        }

        /// <summary>
        /// This is one of four key slots; Key2, Key3 and Key4 follow the same get and set pattern
        /// against their own securityControl methods.
        /// </summary>
        public byte[] Key1
        {
            get
            {
                return this.securityControl.GetKey1();
            }
            set
            {
                this.securityControl.SetKey1(value);
            }
        }

        public byte[] Key2
        {
            get
            {
                return this.securityControl.GetKey2();
            }
            set
            {
                this.securityControl.SetKey2(value);
            }
        }

        public byte[] Key3
        {
            get
            {
                return this.securityControl.GetKey3();
            }
            set
            {
                this.securityControl.SetKey3(value);
            }
        }

        public byte[] Key4
        {
            get
            {
                return this.securityControl.GetKey4();
            }
            set
            {
                this.securityControl.SetKey4(value);
            }
        }

        /// <summary>
        /// The passphrase travels as bytes rather than a string, the same way as the key slots,
        /// through securityControl.
        /// </summary>
        public byte[] PskPassPhrase
        {
            get
            {
                return this.securityControl.GetPskPassPhrase();
            }
            set
            {
                this.securityControl.SetPskPassPhrase(value);
            }
        }

        /// <summary>
        /// The Identity, Password and ClientCertificate strings are handled entirely by
        /// securityControl; this form neither checks nor changes them.
        /// </summary>
        public string Identity
        {
            get
            {
                return this.securityControl.GetIdentity();
            }
            set
            {
                this.securityControl.SetIdentity(value);
            }
        }

        /// <summary>
        /// Unlike RequestPasswordForm.Password, this value comes from securityControl and not from
        /// a text box on this form.
        /// </summary>
        public string Password
        {
            get
            {
                return this.securityControl.GetPassword();
            }
            set
            {
                this.securityControl.SetPassword(value);
            }
        }

        public string ClientCertificate
        {
            get
            {
                return this.securityControl.GetClientCertificate();
            }
            set
            {
                this.securityControl.SetClientCertificate(value);
            }
        }

        /// <summary>
        /// The protocol is an int whose meaning is decided inside securityControl.
        /// </summary>
        public int WpaProtocol
        {
            get
            {
                return this.securityControl.GetWpaProtocol();
            }
            set
            {
                this.securityControl.SetWpaProtocol(value);
            }
        }

        /// <summary>
        /// The SIM code is kept only in securityControl, like the other credentials.
        /// </summary>
        public string SimCode
        {
            get
            {
                return this.securityControl.GetSimCode();
            }
            set
            {
                this.securityControl.SetSimCode(value);
            }
        }

        /// <summary>
        /// The login and password for this pair are stored separately from Identity and Password,
        /// each through its own securityControl methods.
        /// </summary>
        public string WisprLogin
        {
            get
            {
                return this.securityControl.GetWisprLogin();
            }
            set
            {
                this.securityControl.SetWisprLogin(value);
            }
        }

        /// <summary>
        /// This is the last pass-through property; it mirrors WisprLogin and keeps nothing in this
        /// form.
        /// </summary>
        public string WisprPassword
        {
            get
            {
                return this.securityControl.GetWisprPassword();
            }
            set
            {
                this.securityControl.SetWisprPassword(value);
            }
        }
    }
}
