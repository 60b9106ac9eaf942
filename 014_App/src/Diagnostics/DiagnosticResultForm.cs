namespace Diagnostics
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using App.Localization;
    using App.Logging;

    /// <summary>
    /// Tells the user where the diagnostic archive was written and what to do with it: nothing,
    /// send it by e-mail (offered only with a MAPI session) or open its folder.
    /// </summary>
    public class DiagnosticResultForm : Form
    {
        private IContainer components;
        private Label lblMessage;
        private TextBox tbResultFile;
        private RadioButton rbDoNothing;
        private RadioButton rbEmail;
        private RadioButton rbOpenFolder;
        private Button btnOK;
        private Button btnCancel;

        public DiagnosticResultForm()
        {
            InitializeComponent();
            if (Localizer2.Localizer != null)
            {
                ControlLocalizer.Localize(Localizer2.Localizer, this);
            }
        }

        /// <summary>
        /// The name of the tool, shown in the title.
        /// </summary>
        public string ToolName
        {
            set { Text = value; }
        }

        /// <summary>
        /// Without a MAPI session the archive cannot be mailed.
        /// </summary>
        public bool IsMapiInitialized
        {
            set
            {
                rbEmail.Enabled = value;
                if (!value && rbEmail.Checked)
                {
                    rbOpenFolder.Checked = true;
                }
            }
        }

        public string PathResultFile
        {
            get { return tbResultFile.Text; }
            set { tbResultFile.Text = value; }
        }

        public bool DoNothing
        {
            get { return rbDoNothing.Checked; }
        }

        public bool PrepareEmail
        {
            get { return rbEmail.Checked && rbEmail.Enabled; }
        }

        public bool OpenLogDirectory
        {
            get { return rbOpenFolder.Checked; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblMessage = new System.Windows.Forms.Label();
            this.tbResultFile = new System.Windows.Forms.TextBox();
            this.rbDoNothing = new System.Windows.Forms.RadioButton();
            this.rbEmail = new System.Windows.Forms.RadioButton();
            this.rbOpenFolder = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(400, 20);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "_LB_DIAGNOSTIC_RESULT";
            // 
            // tbResultFile
            // 
            this.tbResultFile.Location = new System.Drawing.Point(12, 32);
            this.tbResultFile.Name = "tbResultFile";
            this.tbResultFile.ReadOnly = true;
            this.tbResultFile.Size = new System.Drawing.Size(400, 20);
            this.tbResultFile.TabIndex = 1;
            // 
            // rbDoNothing
            // 
            this.rbDoNothing.Location = new System.Drawing.Point(12, 64);
            this.rbDoNothing.Name = "rbDoNothing";
            this.rbDoNothing.Size = new System.Drawing.Size(400, 20);
            this.rbDoNothing.TabIndex = 2;
            this.rbDoNothing.Text = "_LB_DIAGNOSTIC_DO_NOTHING";
            // 
            // rbEmail
            // 
            this.rbEmail.Location = new System.Drawing.Point(12, 88);
            this.rbEmail.Name = "rbEmail";
            this.rbEmail.Size = new System.Drawing.Size(400, 20);
            this.rbEmail.TabIndex = 3;
            this.rbEmail.Text = "_LB_DIAGNOSTIC_EMAIL";
            // 
            // rbOpenFolder
            // 
            this.rbOpenFolder.Checked = true;
            this.rbOpenFolder.Location = new System.Drawing.Point(12, 112);
            this.rbOpenFolder.Name = "rbOpenFolder";
            this.rbOpenFolder.Size = new System.Drawing.Size(400, 20);
            this.rbOpenFolder.TabIndex = 4;
            this.rbOpenFolder.TabStop = true;
            this.rbOpenFolder.Text = "_LB_DIAGNOSTIC_OPEN_FOLDER";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(256, 144);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "_LB_OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(337, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "_LB_CANCEL";
            // 
            // DiagnosticResultForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 179);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.tbResultFile);
            this.Controls.Add(this.rbDoNothing);
            this.Controls.Add(this.rbEmail);
            this.Controls.Add(this.rbOpenFolder);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiagnosticResultForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
