/*
 * A wizard page where the user types or browses for a target folder. Each text change cleans the
 * path, decides whether the wizard's next step is allowed, and stores the path in the shared
 * WizardContext. The browse button only fills the text box, so a browsed path goes through the
 * same checks as a typed one. Localization runs in OnLoad rather than in the constructor.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ConnectionParameters;
using l;

namespace App.Localization
{
    public partial class TargetFolderPage : System.Windows.Forms.UserControl
    {
        #region Fields (8) 

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBoxTarget;
        private System.Windows.Forms.Label labelInfos;
        private System.Windows.Forms.Label labelFolder;
        private Button buttonbrowse;
        private PictureBox pictureBoxPicture;
        private EasyLine easyLine1;
        /// <summary>
        /// This is the shared wizard state. It receives NextState and TargetDir on every text
        /// change.
        /// </summary>
        WizardContext m_Parent;

        #endregion Fields 

        #region Constructors (1) 

        public TargetFolderPage(WizardContext parent)
        {
            InitializeComponent();
            m_Parent = parent;
            UpdateDisplay();
        }

        #endregion Constructors 

        #region Methods (4) 

        // Protected Methods (2) 

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // This runs on load, after the constructor and the designer setup have finished.
            ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        // Private Methods (2) 

        private void OnBrowseClick(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.RootFolder = Environment.SpecialFolder.MyComputer;
            // The dialog opens at the user's Documents folder and can browse from My Computer.
            fbd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (fbd.ShowDialog(this) == DialogResult.OK)
            {
                // Assigning Text raises OnTextChanged, which validates the chosen path.
                textBoxTarget.Text = fbd.SelectedPath;
            }
        }

        void OnTextChanged(object sender, EventArgs e)
        {
            // Assigning Text moves the caret, so its position is saved here and restored at the
            // end.
            int num = textBoxTarget.SelectionStart;

            // Forward slashes become backslashes and the characters ? * | " < > are removed. For
            // example, "C:/data?" becomes "C:\data". A changed string raises this handler again,
            // and that second pass finds nothing more to strip.
            textBoxTarget.Text = textBoxTarget.Text.Replace("/", "\\").Replace("?", "").Replace("*", "").Replace("|", "").Replace("\"", "").Replace("<", "").Replace(">", "");
            // Advancing stays blocked unless a drive match is found below.
            m_Parent.NextState = false;
            try
            {
                // An unusable path, such as an empty string, makes DirectoryInfo throw, and the
                // catch keeps NextState false.
                System.IO.DirectoryInfo tempdir = new System.IO.DirectoryInfo(textBoxTarget.Text);
                foreach (string str in Directory.GetLogicalDrives())
                {
                    // The path root is compared case-insensitively with drive roots such as "C:\",
                    // so "c:\photos" passes. A UNC root like "\\server\share" matches no drive.
                    if (tempdir.Root.Name.Equals(str, StringComparison.InvariantCultureIgnoreCase))
                    {
                        m_Parent.NextState = true;
                        break;
                    }
                }
            }
            catch
            {
                m_Parent.NextState = false;
            }
            // The path is stored even when NextState is false.
            m_Parent.TargetDir = textBoxTarget.Text;
            // The caret is clamped to the new length. With "C:/data?" and the caret at 8, the
            // cleaned text has 7 characters, so the caret goes to 7.
            textBoxTarget.SelectionStart = (num > textBoxTarget.TextLength) ? textBoxTarget.TextLength : num;
        }

        #endregion Methods 

        #region Windows Form Designer generated code 

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelInfos = new System.Windows.Forms.Label();
            this.textBoxTarget = new System.Windows.Forms.TextBox();
            this.buttonbrowse = new System.Windows.Forms.Button();
            this.pictureBoxPicture = new System.Windows.Forms.PictureBox();
            this.labelFolder = new System.Windows.Forms.Label();
            this.easyLine1 = new ConnectionParameters.EasyLine();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // labelInfos
            // 
            this.labelInfos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInfos.Location = new System.Drawing.Point(50, 5);
            this.labelInfos.Name = "labelInfos";
            this.labelInfos.Size = new System.Drawing.Size(375, 50);
            this.labelInfos.TabIndex = 0;
            this.labelInfos.Text = "_LB_PHOTOS_BACKUP_1";
            // 
            // textBoxTarget
            // 
            this.textBoxTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTarget.Location = new System.Drawing.Point(5, 115);
            this.textBoxTarget.Name = "textBoxTargetdirectory";
            this.textBoxTarget.Size = new System.Drawing.Size(420, 20);
            this.textBoxTarget.TabIndex = 1;
            this.textBoxTarget.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // buttonbrowse
            // 
            this.buttonbrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonbrowse.Location = new System.Drawing.Point(350, 141);
            this.buttonbrowse.Name = "buttonbrowse";
            this.buttonbrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonbrowse.TabIndex = 2;
            this.buttonbrowse.Text = "_LB_BROWSE";
            this.buttonbrowse.UseVisualStyleBackColor = true;
            this.buttonbrowse.Click += new System.EventHandler(this.OnBrowseClick);
            // 
            // pictureBoxPicture
            // 
            this.pictureBoxPicture.Location = new System.Drawing.Point(5, 5);
            this.pictureBoxPicture.Name = "pictureBoxPicture";
            this.pictureBoxPicture.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxPicture.TabIndex = 3;
            this.pictureBoxPicture.TabStop = false;
            // 
            // labelFolder
            // 
            this.labelFolder.AutoSize = true;
            this.labelFolder.Location = new System.Drawing.Point(2, 98);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(125, 13);
            this.labelFolder.TabIndex = 5;
            this.labelFolder.Text = "_LB_TARGET_FOLDER";
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "";
            this.easyLine1.Location = new System.Drawing.Point(5, 58);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(420, 15);
            this.easyLine1.TabIndex = 4;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // TargetFolderPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.pictureBoxPicture);
            this.Controls.Add(this.buttonbrowse);
            this.Controls.Add(this.textBoxTarget);
            this.Controls.Add(this.labelInfos);
            this.Name = "Page1";
            this.Size = new System.Drawing.Size(430, 212);

            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
