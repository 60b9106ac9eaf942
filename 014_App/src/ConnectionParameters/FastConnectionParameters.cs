/*
 * Gathers a quick connection profile: its name, the access point name, and the user name, password
 * and domain. Each string property reads or writes the Text of one text box, so values pass
 * straight between the caller and the control with no conversion or checking. ShowFieldError flags
 * one field at a time with an ErrorProvider, and it sets a message only for the profile name and
 * the access point name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text;
using App.Logging;

namespace ConnectionParameters
{
    public partial class FastConnectionParameters : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Names the fields ShowFieldError can be asked about, with their numbers fixed explicitly
        /// from 0 to 4.
        /// </summary>
        public enum FastConnectionField
        {
            ProfileName = 0
            , Login = 1
            , PassWord = 2
            , Domain = 3
            , APNName = 4
        }

        #region Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxConnectionInformation;
        private System.Windows.Forms.TextBox textBoxDomain;
        private System.Windows.Forms.Label labelDomain;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.Label labelAPN;
        private System.Windows.Forms.PictureBox pictureBoxAuthentification;
        private EasyLine easyLine2;
        private System.Windows.Forms.PictureBox pictureBoxAPN;
        private EasyLine easyLine1;
        private System.Windows.Forms.TextBox textBoxAPNName;
        private System.Windows.Forms.PictureBox pictureBoxConnection;
        private System.Windows.Forms.TextBox textBoxConnectionName;
        private System.Windows.Forms.Label labelConnectionName;
        private EasyLine easyLine3;
        /// <summary>
        /// This error provider serves the whole control, and every ShowFieldError call clears it.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errConnectionName;
        #endregion

        #region Constructor, Destructor
        public FastConnectionParameters()
        {
            InitializeComponent();
            InitializeLocalization();
        }
        #endregion

        #region Event Handler
        protected override void OnLoad(EventArgs e)
        { 
            base.OnLoad(e);
        }
        #endregion

        public string ProfileName
        {
            get { return textBoxConnectionName.Text; }

            set
            {
                textBoxConnectionName.Text = value;
            }
        }

        public string APNName
        {
            get { return textBoxAPNName.Text; }

            set { textBoxAPNName.Text = value; }
        }

        public string Login
        {
            get { return textBoxUserName.Text; }

            set { textBoxUserName.Text = value; }
        }

        /// <summary>
        /// The password box masks its display with '*', but this property returns and accepts the
        /// plain text.
        /// </summary>
        public string PassWord
        {
            get { return textBoxPassword.Text; }

            set { textBoxPassword.Text = value; }
        }

        public string Domain
        {
            get { return textBoxDomain.Text; }

            set { textBoxDomain.Text = value; }
        }

        public bool RequestConnectionInformation
        {
            get { return false; }

            set { checkBoxConnectionInformation.Checked = value; }
        }

        /// <summary>
        /// Clears earlier errors first. For ProfileName, the $LB_SMARTCONNECT$ placeholder in the
        /// translated message is replaced with the current name, so a name of Office yields a
        /// message naming Office. APNName gets the generic fill-in message. Login, PassWord and
        /// Domain only clear, leaving no error shown.
        /// </summary>
        public void ShowFieldError(FastConnectionField ctrl)
        {
            this.errConnectionName.Clear();
            switch (ctrl)
            {
                case FastConnectionField.ProfileName:
                    this.errConnectionName.SetError(this.textBoxConnectionName, Localizer2.Localizer.Translate("ER_INVALID_POOL_NAME").Replace("$LB_SMARTCONNECT$", textBoxConnectionName.Text));
                    return;

                case FastConnectionField.APNName:
                    this.errConnectionName.SetError(this.textBoxAPNName, Localizer2.Localizer.Translate("MG_FIELD_MUST_BE_FILLED"));
                    return;

                case FastConnectionField.Login:
                case FastConnectionField.PassWord:
                case FastConnectionField.Domain:
                    return;
            }
        }

        #region Private Methods
        /// <summary>
        /// components owns the ErrorProvider, so disposing it releases the provider as well.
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
		#endregion

        /// <summary>
        /// The connection name box raises OnConnectionNameChanged on every text change, and the
        /// password box uses '*' as its PasswordChar.
        /// </summary>
        private void InitializeComponent() 
		{
            this.components = new System.ComponentModel.Container();
            this.checkBoxConnectionInformation = new System.Windows.Forms.CheckBox();
            this.textBoxDomain = new System.Windows.Forms.TextBox();
            this.labelDomain = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.labelUserName = new System.Windows.Forms.Label();
            this.labelAPN = new System.Windows.Forms.Label();
            this.pictureBoxAuthentification = new System.Windows.Forms.PictureBox();
            this.pictureBoxAPN = new System.Windows.Forms.PictureBox();
            this.textBoxAPNName = new System.Windows.Forms.TextBox();
            this.pictureBoxConnection = new System.Windows.Forms.PictureBox();
            this.textBoxConnectionName = new System.Windows.Forms.TextBox();
            this.labelConnectionName = new System.Windows.Forms.Label();
            this.easyLine3 = new EasyLine();
            this.easyLine2 = new EasyLine();
            this.easyLine1 = new EasyLine();
            this.errConnectionName = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAuthentification)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAPN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errConnectionName)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxConnectionInformation
            // 
            this.checkBoxConnectionInformation.AutoSize = true;
            this.checkBoxConnectionInformation.Location = new System.Drawing.Point(66, 245);
            this.checkBoxConnectionInformation.Name = "checkBoxConnectionInformation";
            this.checkBoxConnectionInformation.Size = new System.Drawing.Size(261, 17);
            this.checkBoxConnectionInformation.TabIndex = 13;
            this.checkBoxConnectionInformation.Text = "_LB_REQUEST_CONNECTION_INFORMATION";
            this.checkBoxConnectionInformation.UseVisualStyleBackColor = true;
            this.checkBoxConnectionInformation.Visible = false;
            // 
            // textBoxDomain
            // 
            this.textBoxDomain.Location = new System.Drawing.Point(229, 221);
            this.textBoxDomain.Name = "textBoxDomain";
            this.textBoxDomain.Size = new System.Drawing.Size(294, 20);
            this.textBoxDomain.TabIndex = 12;
            // 
            // labelDomain
            // 
            this.labelDomain.AutoSize = true;
            this.labelDomain.Location = new System.Drawing.Point(63, 224);
            this.labelDomain.Name = "labelDomain";
            this.labelDomain.Size = new System.Drawing.Size(111, 13);
            this.labelDomain.TabIndex = 11;
            this.labelDomain.Text = "_LB_USER_DOMAIN";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(229, 195);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(294, 20);
            this.textBoxPassword.TabIndex = 10;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(63, 198);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(131, 13);
            this.labelPassword.TabIndex = 9;
            this.labelPassword.Text = "_LB_USER_PASSWORD";
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Location = new System.Drawing.Point(229, 169);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(294, 20);
            this.textBoxUserName.TabIndex = 8;
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(63, 172);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(99, 13);
            this.labelUserName.TabIndex = 7;
            this.labelUserName.Text = "_LB_USER_NAME";
            // 
            // labelAPN
            // 
            this.labelAPN.Location = new System.Drawing.Point(63, 117);
            this.labelAPN.Name = "labelAPN";
            this.labelAPN.Size = new System.Drawing.Size(482, 31);
            this.labelAPN.TabIndex = 5;
            this.labelAPN.Text = "_LB_APN";
            // 
            // pictureBoxAuthentification
            // 
            this.pictureBoxAuthentification.Location = new System.Drawing.Point(11, 172);
            this.pictureBoxAuthentification.Name = "pictureBoxAuthentification";
            this.pictureBoxAuthentification.Size = new System.Drawing.Size(39, 43);
            this.pictureBoxAuthentification.TabIndex = 30;
            this.pictureBoxAuthentification.TabStop = false;
            // 
            // pictureBoxAPN
            // 
            this.pictureBoxAPN.Location = new System.Drawing.Point(11, 92);
            this.pictureBoxAPN.Name = "pictureBoxAPN";
            this.pictureBoxAPN.Size = new System.Drawing.Size(39, 43);
            this.pictureBoxAPN.TabIndex = 27;
            this.pictureBoxAPN.TabStop = false;
            // 
            // textBoxAPNName
            // 
            this.textBoxAPNName.Location = new System.Drawing.Point(66, 92);
            this.textBoxAPNName.Name = "textBoxAPNName";
            this.textBoxAPNName.Size = new System.Drawing.Size(457, 20);
            this.textBoxAPNName.TabIndex = 4;
            // 
            // pictureBoxConnection
            // 
            this.pictureBoxConnection.Location = new System.Drawing.Point(11, 23);
            this.pictureBoxConnection.Name = "pictureBoxConnection";
            this.pictureBoxConnection.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxConnection.TabIndex = 45;
            this.pictureBoxConnection.TabStop = false;
            // 
            // textBoxConnectionName
            // 
            this.textBoxConnectionName.Location = new System.Drawing.Point(66, 43);
            this.textBoxConnectionName.Name = "textBoxConnectionName";
            this.textBoxConnectionName.Size = new System.Drawing.Size(457, 20);
            this.textBoxConnectionName.TabIndex = 2;
            this.textBoxConnectionName.TextChanged += new System.EventHandler(this.OnConnectionNameChanged);
            // 
            // labelConnectionName
            // 
            this.labelConnectionName.AutoSize = true;
            this.labelConnectionName.Location = new System.Drawing.Point(63, 23);
            this.labelConnectionName.Name = "labelConnectionName";
            this.labelConnectionName.Size = new System.Drawing.Size(140, 13);
            this.labelConnectionName.TabIndex = 1;
            this.labelConnectionName.Text = "_LB_NAME_CONNECTION";
            // 
            // easyLine3
            // 
            this.easyLine3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine3.Caption = "_LB_CONNECTION_TITLE";
            this.easyLine3.Location = new System.Drawing.Point(2, 2);
            this.easyLine3.Name = "easyLine3";
            this.easyLine3.Size = new System.Drawing.Size(555, 15);
            this.easyLine3.TabIndex = 0;
            this.easyLine3.TitleLeftSpace = 0;
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "_LB_AUTHENTIFICATION_TITLE";
            this.easyLine2.Location = new System.Drawing.Point(2, 151);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(554, 15);
            this.easyLine2.TabIndex = 6;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_APN_TITLE";
            this.easyLine1.Location = new System.Drawing.Point(2, 71);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(555, 15);
            this.easyLine1.TabIndex = 3;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // errNomConnexion
            // 
            this.errConnectionName.ContainerControl = this;
            // 
            // CxnParametersFast
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxConnection);
            this.Controls.Add(this.textBoxConnectionName);
            this.Controls.Add(this.labelConnectionName);
            this.Controls.Add(this.easyLine3);
            this.Controls.Add(this.textBoxAPNName);
            this.Controls.Add(this.checkBoxConnectionInformation);
            this.Controls.Add(this.textBoxDomain);
            this.Controls.Add(this.labelDomain);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.labelAPN);
            this.Controls.Add(this.pictureBoxAuthentification);
            this.Controls.Add(this.easyLine2);
            this.Controls.Add(this.pictureBoxAPN);
            this.Controls.Add(this.easyLine1);
            this.Name = "CxnParametersFast";
            this.Size = new System.Drawing.Size(560, 344);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAuthentification)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAPN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errConnectionName)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
