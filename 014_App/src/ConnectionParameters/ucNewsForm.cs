using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.Logging;

namespace ConnectionParameters
{
    /// <summary>
    /// The notice that shows while a panel talks to the phone: reading (FileAccess.Read) or
    /// writing (FileAccess.Write) its settings. The panel closes it when the exchange ends.
    /// </summary>
    public class ucNewsForm : Form
    {
        private Label labelMessage;
        private ProgressBar progressBar;

        public ucNewsForm(Control iOwner, FileAccess iAccess)
        {
            InitializeComponent();
            this.labelMessage.Text = Localizer2.GetString(iAccess == FileAccess.Read ? "MG_READING_PHONE_SETTINGS" : "MG_WRITING_PHONE_SETTINGS");
            this.Text = iOwner.Text;
        }

        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.progressBar = new ProgressBar();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new Point(12, 12);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(296, 32);
            this.labelMessage.TabIndex = 0;
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(12, 48);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(296, 16);
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;
            // 
            // ucNewsForm
            // 
            this.ClientSize = new Size(320, 76);
            this.ControlBox = false;
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ucNewsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
