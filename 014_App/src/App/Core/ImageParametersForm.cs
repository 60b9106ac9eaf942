/*
 * Asks the user for a file name. The theme is applied when the form is built and captions are
 * localized on load. The OK button, which is also the accept button, is enabled only while the
 * text box holds at least one character. Callers read and set the name through FileName and cap
 * its length through LengthFileName; FileNameAsSystem is a plain stored flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Logging;
using App.Localization;

namespace App.Core {
    public class ImageParametersForm : Form {
        private bool pFileNameAsSystem;
        private IContainer components;
        private Button buttonCancel;
        private Button buttonOk;
        private TextBox textBoxFileName;
        private GroupBox groupBox1;

        public ImageParametersForm() {
            InitializeComponent();
            Localizer2.CurSkin.ApplyTheme(this, NetworkInfo.UsesVisualStyles());
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);            
            // Removes every colon from the localized group caption.
            groupBox1.Text = groupBox1.Text.Replace(":", "");
            buttonOk.Enabled = textBoxFileName.Text.Length > 0;
        }

        private void OnFormShown(object sender, EventArgs e) {
            textBoxFileName.Focus();
        }

        private void OnFileNameChanged(object sender, EventArgs e) {
            // OK is set when the form loads and updated on text changes, including changes made
            // through the FileName setter.
            buttonOk.Enabled = textBoxFileName.Text.Length > 0;
        }

       public string FileName {
            get {
                return textBoxFileName.Text;
            }
            set {
                textBoxFileName.Text = value;
            }
        }

        /// <summary>
        /// Maps to the text box's MaxLength, which limits typed input.
        /// </summary>
        public int LengthFileName {
            get {
                return textBoxFileName.MaxLength;
            }
            set {
                textBoxFileName.MaxLength = value;
            }
        }

        public bool FileNameAsSystem {
            get {
                return pFileNameAsSystem;
            }
            set {
                pFileNameAsSystem = value;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(325, 84);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(76, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "_LB_CANCEL";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(243, 84);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(76, 23);
            this.buttonOk.TabIndex = 5;
            this.buttonOk.Text = "_LB_OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Location = new System.Drawing.Point(6, 30);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.Size = new System.Drawing.Size(377, 20);
            this.textBoxFileName.TabIndex = 8;
            this.textBoxFileName.TextChanged += new System.EventHandler(this.OnFileNameChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.textBoxFileName);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(389, 60);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "_LB_FILE_NAME";
            // 
            // FormImageParameters
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(413, 119);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormImageParameters";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "_LB_IMAGE_PARAMETERS";
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormLoad);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
