using System.Windows.Forms;
using App.Localization;
using App.Logging;

namespace App.Gallery
{
    /// <summary>
    /// Asks for the international prefix ("+33") that the selected contacts' national numbers get
    /// in place of their leading zeros.
    /// </summary>
    public class InternationalizeDialog : Form
    {
        private Label labelPrefix;
        private TextBox textPrefix;
        private Button buttonOk;
        private Button buttonCancel;

        public InternationalizeDialog()
        {
            InitializeComponent();
            ControlLocalizer.Localize(Localizer2.Localizer, this);
        }

        private void InitializeComponent()
        {
            this.labelPrefix = new Label();
            this.textPrefix = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelPrefix
            // 
            this.labelPrefix.Location = new System.Drawing.Point(12, 12);
            this.labelPrefix.Name = "labelPrefix";
            this.labelPrefix.Size = new System.Drawing.Size(150, 18);
            this.labelPrefix.TabIndex = 0;
            this.labelPrefix.Text = "_LB_INTERNATIONAL_PREFIX";
            // 
            // textPrefix
            // 
            this.textPrefix.Location = new System.Drawing.Point(168, 10);
            this.textPrefix.MaxLength = 6;
            this.textPrefix.Name = "textPrefix";
            this.textPrefix.Size = new System.Drawing.Size(80, 20);
            this.textPrefix.TabIndex = 1;
            this.textPrefix.Text = "+";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(92, 44);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "_LB_OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(173, 44);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "_LB_CANCEL";
            // 
            // InternationalizeDialog
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(260, 79);
            this.Controls.Add(this.labelPrefix);
            this.Controls.Add(this.textPrefix);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InternationalizeDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_LB_INTERNATIONALIZE";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public string Prefix
        {
            get
            {
                return this.textPrefix.Text.Trim();
            }
            set
            {
                this.textPrefix.Text = value;
            }
        }
    }
}
