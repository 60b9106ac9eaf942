/*
 * Dialog that offers either leaving the TCP/IP settings alone or reinitialising them, plus an
 * always-ask check box. The constructor builds and themes the form and sets the ask flag. Load
 * resets both defaults, translates the key-style texts and reapplies the theme. Only the OK click
 * copies the controls into OptimiseChoice and AlwaysAsk, so callers read those properties after
 * the dialog closes. On a fresh form, Cancel leaves them at 0 and true.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using App.Core;
using App.Localization;
using App.Logging;
using ConnectionParameters;

namespace App.Dialogs
{
    /// <summary>
    /// Form used to optimise windows IP configuration
    /// </summary>
    public partial class TcpIpOptimiserForm : Form
    {
        /// <summary>
        /// Set only by the OK handler: 0 for the "none" radio button, 1 otherwise. It keeps its
        /// field default of 0 when the form closes through Cancel.
        /// </summary>
        int _optimiseChoice;
        /// <summary>
        /// Starts true from the constructor and is overwritten only on OK.
        /// </summary>
        bool _alwaysAsk;

        private System.ComponentModel.IContainer components;
        private EasyLine easyLine2;
        private EasyLine easyLine1;
        private System.Windows.Forms.CheckBox CheckBoxAlwaysAsk;
        private System.Windows.Forms.Button f_OkBtn;
        private System.Windows.Forms.RadioButton radioButtonReinitTcpIpOsSettings;
        private System.Windows.Forms.RadioButton radioButtonNone;
        private PictureBox pictureBox;
        private Label labelTcpIp;
        private Button f_CancelBtn;

        /// <summary>
        /// Constructor
        /// </summary>
        public TcpIpOptimiserForm()
        {
            InitializeComponent();

            Localizer2.CurSkin.ApplyTheme(this, NetworkInfo.UsesVisualStyles());
            InitializeControls();
            _alwaysAsk = true;
        }

        private void TcpIpOptimiserForm_Load(object sender, System.EventArgs e)
        {
            // Each load preselects reinitialisation and always-ask, so pressing OK at once yields
            // choice 1 and AlwaysAsk true.
            this.radioButtonReinitTcpIpOsSettings.Checked = true;
            this.CheckBoxAlwaysAsk.Checked = true;
            // Translate all messages
            ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);

            Localizer2.CurSkin.ApplyTheme(this, NetworkInfo.UsesVisualStyles());
        }

        /// <summary>
        /// Optimise choice
        /// </summary>
        public int OptimiseChoice
        {
            get { return _optimiseChoice; }
        }

        /// <summary>
        /// Check if TCPIP optimise message should be displayed at each update
        /// </summary>
        public bool AlwaysAsk
        {
            get { return _alwaysAsk; }
        }

        private void f_OkBtn_Click(object sender, System.EventArgs e)
        {
            // Any state other than "none" checked maps to 1, including reinitialisation checked.
            if (this.radioButtonNone.Checked)
            {
                _optimiseChoice = 0;
            }
            else
            {
                _optimiseChoice = 1;
            }

            // Save always ask choice
            _alwaysAsk = CheckBoxAlwaysAsk.Checked;

            // The OK button's DialogResult is OK, so a ShowDialog caller sees OK after this close.
            Close();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is released here, and only on an explicit dispose.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.CheckBoxAlwaysAsk = new System.Windows.Forms.CheckBox();
            this.f_OkBtn = new System.Windows.Forms.Button();
            this.radioButtonReinitTcpIpOsSettings = new System.Windows.Forms.RadioButton();
            this.radioButtonNone = new System.Windows.Forms.RadioButton();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.labelTcpIp = new System.Windows.Forms.Label();
            this.easyLine1 = new EasyLine();
            this.easyLine2 = new EasyLine();
            this.f_CancelBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // CheckBoxAlwaysAsk
            // 
            this.CheckBoxAlwaysAsk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.CheckBoxAlwaysAsk.AutoSize = true;
            this.CheckBoxAlwaysAsk.Checked = true;
            this.CheckBoxAlwaysAsk.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CheckBoxAlwaysAsk.Location = new System.Drawing.Point(12, 171);
            this.CheckBoxAlwaysAsk.Name = "CheckBoxAlwaysAsk";
            this.CheckBoxAlwaysAsk.Size = new System.Drawing.Size(152, 17);
            this.CheckBoxAlwaysAsk.TabIndex = 10;
            this.CheckBoxAlwaysAsk.Text = "_LB_CON_ALWAYS_ASK";
            this.CheckBoxAlwaysAsk.UseVisualStyleBackColor = true;
            // 
            // f_OkBtn
            // 
            this.f_OkBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.f_OkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.f_OkBtn.Location = new System.Drawing.Point(211, 171);
            this.f_OkBtn.Name = "f_OkBtn";
            this.f_OkBtn.Size = new System.Drawing.Size(84, 23);
            this.f_OkBtn.TabIndex = 9;
            this.f_OkBtn.Text = "_LB_OK";
            this.f_OkBtn.UseVisualStyleBackColor = true;
            this.f_OkBtn.Click += new System.EventHandler(this.f_OkBtn_Click);
            // 
            // radioButtonReinitTcpIpOsSettings
            // 
            this.radioButtonReinitTcpIpOsSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.radioButtonReinitTcpIpOsSettings.AutoSize = true;
            this.radioButtonReinitTcpIpOsSettings.Location = new System.Drawing.Point(47, 119);
            this.radioButtonReinitTcpIpOsSettings.Name = "radioButtonReinitTcpIpOsSettings";
            this.radioButtonReinitTcpIpOsSettings.Size = new System.Drawing.Size(204, 17);
            this.radioButtonReinitTcpIpOsSettings.TabIndex = 13;
            this.radioButtonReinitTcpIpOsSettings.TabStop = true;
            this.radioButtonReinitTcpIpOsSettings.Text = "_LB_REINIT_TCPIP_OS_SETTINGS";
            this.radioButtonReinitTcpIpOsSettings.UseVisualStyleBackColor = true;
            // 
            // radioButtonNone
            // 
            this.radioButtonNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.radioButtonNone.AutoSize = true;
            this.radioButtonNone.Location = new System.Drawing.Point(47, 96);
            this.radioButtonNone.Name = "radioButtonNone";
            this.radioButtonNone.Size = new System.Drawing.Size(100, 17);
            this.radioButtonNone.TabIndex = 12;
            this.radioButtonNone.TabStop = true;
            this.radioButtonNone.Text = "_LB_NOTHING";
            this.radioButtonNone.UseVisualStyleBackColor = true;
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(2, 7);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(39, 40);
            this.pictureBox.TabIndex = 14;
            this.pictureBox.TabStop = false;
            // 
            // labelTcpIp
            // 
            this.labelTcpIp.Location = new System.Drawing.Point(44, 8);
            this.labelTcpIp.Name = "labelTcpIp";
            this.labelTcpIp.Size = new System.Drawing.Size(314, 59);
            this.labelTcpIp.TabIndex = 15;
            this.labelTcpIp.Text = "labelTcpIp";
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.easyLine1.Caption = "";
            this.easyLine1.Location = new System.Drawing.Point(2, 144);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(383, 15);
            this.easyLine1.TabIndex = 11;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "";
            this.easyLine2.Location = new System.Drawing.Point(2, 75);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(383, 15);
            this.easyLine2.TabIndex = 7;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // f_CancelBtn
            // 
            this.f_CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.f_CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.f_CancelBtn.Location = new System.Drawing.Point(301, 171);
            this.f_CancelBtn.Name = "f_CancelBtn";
            this.f_CancelBtn.Size = new System.Drawing.Size(84, 23);
            this.f_CancelBtn.TabIndex = 16;
            this.f_CancelBtn.Text = "_LB_CANCEL";
            this.f_CancelBtn.UseVisualStyleBackColor = true;
            // 
            // TcpIpOptimiserForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(390, 202);
            this.ControlBox = false;
            this.Controls.Add(this.f_CancelBtn);
            this.Controls.Add(this.labelTcpIp);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.radioButtonReinitTcpIpOsSettings);
            this.Controls.Add(this.radioButtonNone);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.CheckBoxAlwaysAsk);
            this.Controls.Add(this.f_OkBtn);
            this.Controls.Add(this.easyLine2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TcpIpOptimiserForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TcpIpOptimiseForm";
            this.Load += new System.EventHandler(this.TcpIpOptimiserForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

    }
}
