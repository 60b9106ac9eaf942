/*
 * Shows a modal dialog that asks for a password and returns it through Password. The text box's
 * Validating handler refuses an empty entry, so focus cannot leave the box and OK cannot finish
 * until something is typed. The Cancel button has CausesValidation turned off, so it closes the
 * dialog with Cancel even when the box is empty.
 */
namespace App.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class RequestPasswordForm : Form
    {
        private IContainer components;
        private PictureBox passwordPictureBox;
        private global::ConnectionParameters.EasyLine titleLine;
        private Label messageLabel;
        private Button cancelButton;
        private Button okButton;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private ErrorProvider errorProvider;

        public RequestPasswordForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// An empty box sets e.Cancel, which keeps focus in the box and shows an asterisk error
        /// mark beside it; any text clears the mark.
        /// </summary>
        private void OnPasswordValidating(object sender, CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(this.passwordTextBox.Text))
            {
                e.Cancel = true;
                this.errorProvider.SetError(this.passwordTextBox, "*");
            }
            else
            {
                this.errorProvider.SetError(this.passwordTextBox, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.passwordPictureBox = new PictureBox();
            this.titleLine = new global::ConnectionParameters.EasyLine();
            this.messageLabel = new Label();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.passwordLabel = new Label();
            this.passwordTextBox = new TextBox();
            this.errorProvider = new ErrorProvider(this.components);
            ((ISupportInitialize) this.passwordPictureBox).BeginInit();
            ((ISupportInitialize) this.errorProvider).BeginInit();
            base.SuspendLayout();
            this.passwordPictureBox.Location = new Point(9, 0x21);
            this.passwordPictureBox.Name = "pbPassword";
            this.passwordPictureBox.Size = new Size(40, 40);
            this.passwordPictureBox.TabIndex = 12;
            this.passwordPictureBox.TabStop = false;
            this.titleLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.titleLine.Caption = "_LB_REQUEST_PASSWORD";
            this.titleLine.Location = new Point(9, 12);
            this.titleLine.Name = "easyLine1";
            this.titleLine.Size = new Size(0x12d, 15);
            this.titleLine.TabIndex = 11;
            this.titleLine.TitleLeftSpace = 0;
            this.messageLabel.Location = new Point(0x37, 0x22);
            this.messageLabel.Name = "label1";
            this.messageLabel.Size = new Size(0xff, 0x27);
            this.messageLabel.TabIndex = 13;
            this.messageLabel.Text = "label1";
            this.cancelButton.CausesValidation = false;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(0xea, 0x90);
            this.cancelButton.Name = "btCancel";
            this.cancelButton.Size = new Size(0x4c, 0x17);
            this.cancelButton.TabIndex = 14;
            this.cancelButton.Text = "_LB_CANCEL";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(0x99, 0x90);
            this.okButton.Name = "btOk";
            this.okButton.Size = new Size(0x4c, 0x17);
            this.okButton.TabIndex = 15;
            this.okButton.Text = "_LB_OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new Point(0x37, 0x61);
            this.passwordLabel.Name = "label2";
            this.passwordLabel.Size = new Size(0x83, 13);
            this.passwordLabel.TabIndex = 0x10;
            this.passwordLabel.Text = "_LB_USER_PASSWORD";
            this.passwordTextBox.Location = new Point(0xc0, 0x5e);
            this.passwordTextBox.MaxLength = 0x10;
            this.passwordTextBox.Name = "tbPassword";
            this.passwordTextBox.Size = new Size(0x76, 20);
            this.passwordTextBox.TabIndex = 0x11;
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.Validating += new CancelEventHandler(this.OnPasswordValidating);
            this.errorProvider.ContainerControl = this;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x142, 0xaf);
            base.Controls.Add(this.passwordTextBox);
            base.Controls.Add(this.passwordLabel);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.messageLabel);
            base.Controls.Add(this.passwordPictureBox);
            base.Controls.Add(this.titleLine);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Name = "RequestPassword";
            this.Text = "_LB_REQUEST_PASSWORD_TITLE";
            base.Load += new EventHandler(this.OnFormLoad);
            ((ISupportInitialize) this.passwordPictureBox).EndInit();
            ((ISupportInitialize) this.errorProvider).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Reads the text box at call time, so the result is whatever was typed, at most 16
        /// characters because of MaxLength.
        /// </summary>
        public string Password
        {
            get
            {
                return this.passwordTextBox.Text;
            }
        }
    }
}
