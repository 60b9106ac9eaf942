/*
 * A form that asks for a WISPr login and password and stays above other windows. Each text box
 * shows an error icon when left empty. OK closes with DialogResult.OK only when both fields are
 * filled, while Cancel closes without validation. Callers read the entered values through
 * WisprLogin and WisprPassword.
 */
using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;

using App.Logging;
	
	
	namespace Wispr
	{
		/// <summary>
		/// Dialog for entering WISPr credentials.
		/// </summary>
		public partial class WisprCredentialsDialog : Form
		{
            #region Fields
            private System.ComponentModel.IContainer components;
            private Label titleLabel;
            private PictureBox pictureIcon;
            private Label label1;
            private Label label2;
            private TextBox tbWisprLogin;
            private TextBox tbWiprPassword;
            private Button btCancel;
            private Button btOk;
            private ErrorProvider errorProvider;
            #endregion Fields

            #region Properties

            /// <summary>
            /// Return entered WISPr login.
            /// </summary>
            public string WisprLogin
            {
                get { return tbWisprLogin.Text; }
            }

            /// <summary>
            /// Return entered WISPr password.
            /// </summary>
            public string WisprPassword
            {
                get { return tbWiprPassword.Text; }
            }
            #endregion Properties

            #region Constructor
            /// <summary>
			/// Initializes a new instance of the WisprCredentialsDialog class.
			/// </summary>
			/// <remarks></remarks>
			public WisprCredentialsDialog()
			{
				InitializeComponent();
				// Set after the layout is built so the window stays above others.
				this.TopMost = true;
			}
            #endregion Constructor

            #region Implement Method
            /// <summary>
            /// Marks the login box when it is empty but never cancels, so focus can still move on.
            /// </summary>
            void DWISPrSettings_Validating(object sender, System.ComponentModel.CancelEventArgs e)
            {
                if (string.IsNullOrEmpty(tbWisprLogin.Text))
                {
                    errorProvider.SetError(tbWisprLogin, Localizer2.Translate("ER_WPA_KEY_MUST_BE_ENTERED"));
                }
                else
                {
                    errorProvider.SetError(tbWisprLogin, "");
                }
            }

            /// <summary>
            /// Same check as for the login, applied to the password box, and it also never cancels.
            /// </summary>
            private void DWISPrSettings_Validating1(object sender, System.ComponentModel.CancelEventArgs e)
            {
                if (string.IsNullOrEmpty(tbWiprPassword.Text))
                {
                    errorProvider.SetError(tbWiprPassword, Localizer2.Translate("ER_WPA_KEY_MUST_BE_ENTERED"));
                }
                else
                {
                    errorProvider.SetError(tbWiprPassword, "");
                }
            }

            private void btOk_Click(object sender, EventArgs e)
            {
                // Either empty field blocks closing, but the error icon always goes on the
                // password box, even when only the login is missing.
                if (string.IsNullOrEmpty(tbWiprPassword.Text) || string.IsNullOrEmpty(tbWisprLogin.Text))
                {
                    errorProvider.SetError(tbWiprPassword, Localizer2.Translate("ER_WPA_KEY_MUST_BE_ENTERED"));
                    return;
                }
                // Setting DialogResult before closing makes a ShowDialog call return OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            #endregion Implement Method

            #region Dispose
            protected override void Dispose(bool disposing)
            {
                if (disposing && components != null)
                    components.Dispose();
                base.Dispose(disposing);
            }
            #endregion Dispose            

            #region Designer
            /// <summary>
            /// Designer layout: the login is limited to 32 characters, the password is masked,
            /// Cancel skips validation and returns DialogResult.Cancel, and OK is wired to
            /// btOk_Click.
            /// </summary>
            private void InitializeComponent()
            {
                this.components = new System.ComponentModel.Container();
                this.titleLabel = new System.Windows.Forms.Label();
                this.pictureIcon = new System.Windows.Forms.PictureBox();
                this.label1 = new System.Windows.Forms.Label();
                this.label2 = new System.Windows.Forms.Label();
                this.tbWisprLogin = new System.Windows.Forms.TextBox();
                this.tbWiprPassword = new System.Windows.Forms.TextBox();
                this.btCancel = new System.Windows.Forms.Button();
                this.btOk = new System.Windows.Forms.Button();
                this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
                ((System.ComponentModel.ISupportInitialize)(this.pictureIcon)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
                this.SuspendLayout();
                // 
                // titleLabel
                // 
                this.titleLabel.Location = new System.Drawing.Point(52, 12);
                this.titleLabel.Name = "titleLabel";
                this.titleLabel.Size = new System.Drawing.Size(316, 61);
                this.titleLabel.TabIndex = 20;
                this.titleLabel.Text = "_LB_WISPR_CREDENTIALS_INFO";
                // 
                // pictureIcon
                // 
                this.pictureIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                this.pictureIcon.Location = new System.Drawing.Point(12, 12);
                this.pictureIcon.Name = "pictureIcon";
                this.pictureIcon.Size = new System.Drawing.Size(34, 32);
                this.pictureIcon.TabIndex = 19;
                this.pictureIcon.TabStop = false;
                this.pictureIcon.WaitOnLoad = true;
                // 
                // label1
                // 
                this.label1.AutoSize = true;
                this.label1.Location = new System.Drawing.Point(62, 79);
                this.label1.Name = "label1";
                this.label1.Size = new System.Drawing.Size(98, 13);
                this.label1.TabIndex = 21;
                this.label1.Text = "_LB_VPN_LOGON";
                // 
                // label2
                // 
                this.label2.AutoSize = true;
                this.label2.Location = new System.Drawing.Point(62, 119);
                this.label2.Name = "label2";
                this.label2.Size = new System.Drawing.Size(123, 13);
                this.label2.TabIndex = 22;
                this.label2.Text = "_LB_VPN_PASSWORD";
                // 
                // tbWisprLogin
                // 
                this.tbWisprLogin.Location = new System.Drawing.Point(212, 76);
                this.tbWisprLogin.MaxLength = 32;
                this.tbWisprLogin.Name = "tbWisprLogin";
                this.tbWisprLogin.Size = new System.Drawing.Size(156, 20);
                this.tbWisprLogin.TabIndex = 23;
                this.tbWisprLogin.Validating += new System.ComponentModel.CancelEventHandler(this.DWISPrSettings_Validating);
                // 
                // tbWiprPassword
                // 
                this.tbWiprPassword.Location = new System.Drawing.Point(212, 116);
                this.tbWiprPassword.Name = "tbWiprPassword";
                this.tbWiprPassword.Size = new System.Drawing.Size(156, 20);
                this.tbWiprPassword.TabIndex = 24;
                this.tbWiprPassword.UseSystemPasswordChar = true;
                this.tbWiprPassword.Validating += new System.ComponentModel.CancelEventHandler(this.DWISPrSettings_Validating1);
                // 
                // btCancel
                // 
                this.btCancel.CausesValidation = false;
                this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.btCancel.Location = new System.Drawing.Point(299, 150);
                this.btCancel.Name = "btCancel";
                this.btCancel.Size = new System.Drawing.Size(75, 23);
                this.btCancel.TabIndex = 25;
                this.btCancel.Text = "_LB_CANCEL";
                this.btCancel.UseVisualStyleBackColor = true;
                // 
                // btOk
                // 
                this.btOk.Location = new System.Drawing.Point(218, 150);
                this.btOk.Name = "btOk";
                this.btOk.Size = new System.Drawing.Size(75, 23);
                this.btOk.TabIndex = 26;
                this.btOk.Text = "_LB_OK";
                this.btOk.UseVisualStyleBackColor = true;
                this.btOk.Click += new System.EventHandler(this.btOk_Click);
                // 
                // errorProvider
                // 
                this.errorProvider.ContainerControl = this;
                // 
                // WisprCredentialsDialog
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.ClientSize = new System.Drawing.Size(386, 185);
                this.Controls.Add(this.btOk);
                this.Controls.Add(this.btCancel);
                this.Controls.Add(this.tbWiprPassword);
                this.Controls.Add(this.tbWisprLogin);
                this.Controls.Add(this.label2);
                this.Controls.Add(this.label1);
                this.Controls.Add(this.titleLabel);
                this.Controls.Add(this.pictureIcon);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.Name = "WISPrSettings";
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.Text = "_MG_WISPR_SETTINGS";
                this.Load += new System.EventHandler(this.DWISPrSettings_Load);
                ((System.ComponentModel.ISupportInitialize)(this.pictureIcon)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
                this.ResumeLayout(false);
                this.PerformLayout();
            }
            #endregion Designer
        }
	}
