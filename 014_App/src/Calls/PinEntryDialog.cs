namespace Calls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using App.CallLists;
    using App.Logging;

    /// <summary>
    /// Asks the user for the PIN code of a phone's SIM when the engine connects a phone whose SIM
    /// asks for it (PhoneBase.OnReadSecurityCode); a wrong code makes the engine ask again.
    /// </summary>
    public class PinEntryDialog : Form
    {
        private Label labelPin;
        private TextBox textBoxPin;
        private Button buttonOk;
        private Button buttonCancel;

        public PinEntryDialog(string iPhoneName)
        {
            this.labelPin = new Label();
            this.textBoxPin = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.labelPin.Location = new Point(12, 12);
            this.labelPin.Name = "labelPin";
            this.labelPin.Size = new Size(260, 32);
            this.labelPin.Text = iPhoneName + "\n" + Localize("LB_SIM_PIN_CODE");
            this.textBoxPin.Location = new Point(12, 48);
            this.textBoxPin.Name = "textBoxPin";
            this.textBoxPin.Size = new Size(260, 20);
            this.textBoxPin.UseSystemPasswordChar = true;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(116, 80);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Text = "OK";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(197, 80);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = Localize("LB_CANCEL");
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(284, 115);
            this.Controls.AddRange(new Control[] { this.labelPin, this.textBoxPin, this.buttonOk, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PinEntryDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Localize("LB_SIM_PIN_CODE");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public static string Localize(string iId)
        {
            return Localizer2.Localizer.Translate(iId);
        }

        /// <summary>
        /// The engine's PIN request for iPhone: the code typed, or null when cancelled.
        /// </summary>
        public static string ReadSecurityCode(PhoneBase iPhone)
        {
            using (PinEntryDialog dialog = new PinEntryDialog(iPhone.Name))
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.textBoxPin.Text : null;
            }
        }
    }
}
