using System.ComponentModel;
using System.Windows.Forms;
using System;

namespace ConnectionParameters
{
    partial class WisprCredentialsPanel
    {
        private IContainer components = null;
        private TextBox tbWisprLogin;
        private Label label9;
        private TextBox tbWisprPassword;
        private Label label5;
        private EasyLine elChangePinCode;
        private Label lbChangePinCodeInfo;
        private PictureBox pictureBoxChangeWisprCredentials;
        private Label label1;
        private Label label2;

        protected override void Dispose(bool disposing/*If true, the managed resources have to be released*/)
        {
            if(disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);//Call the parent method
        }

        private void InitializeComponent()
        {
            this.tbWisprLogin = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbWisprPassword = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.elChangePinCode = new EasyLine();
            this.lbChangePinCodeInfo = new System.Windows.Forms.Label();
            this.pictureBoxChangeWisprCredentials = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxChangeWisprCredentials)).BeginInit();
            this.SuspendLayout();
            // 
            // tbWisprLogin
            // 
            this.tbWisprLogin.Location = new System.Drawing.Point(188, 147);
            this.tbWisprLogin.MaxLength = 128;
            this.tbWisprLogin.Name = "tbWisprLogin";
            this.tbWisprLogin.Size = new System.Drawing.Size(194, 20);
            this.tbWisprLogin.TabIndex = 0;
            this.tbWisprLogin.TextChanged += new System.EventHandler(this.WisprCredentials_TextChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(31, 150);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(98, 13);
            this.label9.TabIndex = 50;
            this.label9.Text = "_LB_VPN_LOGON";
            // 
            // tbWisprPassword
            // 
            this.tbWisprPassword.Location = new System.Drawing.Point(188, 178);
            this.tbWisprPassword.MaxLength = 128;
            this.tbWisprPassword.Name = "tbWisprPassword";
            this.tbWisprPassword.Size = new System.Drawing.Size(194, 20);
            this.tbWisprPassword.TabIndex = 1;
            this.tbWisprPassword.UseSystemPasswordChar = true;
            this.tbWisprPassword.TextChanged += new System.EventHandler(this.TextBoxes_Changed);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(31, 181);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(123, 13);
            this.label5.TabIndex = 49;
            this.label5.Text = "_LB_VPN_PASSWORD";
            // 
            // elChangePinCode
            // 
            this.elChangePinCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.elChangePinCode.Caption = "_LB_CHANGE_WISPR";
            this.elChangePinCode.Location = new System.Drawing.Point(3, 3);
            this.elChangePinCode.Name = "elChangePinCode";
            this.elChangePinCode.Size = new System.Drawing.Size(393, 15);
            this.elChangePinCode.TabIndex = 46;
            this.elChangePinCode.TitleLeftSpace = 0;
            // 
            // lbChangePinCodeInfo
            // 
            this.lbChangePinCodeInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbChangePinCodeInfo.Location = new System.Drawing.Point(79, 26);
            this.lbChangePinCodeInfo.Name = "lbChangePinCodeInfo";
            this.lbChangePinCodeInfo.Size = new System.Drawing.Size(301, 37);
            this.lbChangePinCodeInfo.TabIndex = 44;
            this.lbChangePinCodeInfo.Text = "_LB_CHANGE_WISPR_CREDENTIALS";
            // 
            // pictureBoxChangeWisprCredentials
            // 
            this.pictureBoxChangeWisprCredentials.Location = new System.Drawing.Point(15, 23);
            this.pictureBoxChangeWisprCredentials.Name = "pictureBoxChangeWisprCredentials";
            this.pictureBoxChangeWisprCredentials.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxChangeWisprCredentials.TabIndex = 45;
            this.pictureBoxChangeWisprCredentials.TabStop = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(15, 66);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(364, 62);
            this.label1.TabIndex = 51;
            this.label1.Text = "_LB_WISPR_CREDENTIALS_INFO";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(31, 214);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(117, 13);
            this.label2.TabIndex = 49;
            this.label2.Text = "_LB_WISPR_SAMPLE";
            // 
            // WisprCredentialsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbWisprLogin);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.tbWisprPassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.elChangePinCode);
            this.Controls.Add(this.lbChangePinCodeInfo);
            this.Controls.Add(this.pictureBoxChangeWisprCredentials);
            this.Name = "WisprCredentials";
            this.Size = new System.Drawing.Size(399, 307);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxChangeWisprCredentials)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
