using System;
using System.Drawing;
using System.Windows.Forms;
using App.CallLists;
using App.Connectivity;
using App.Logging;
using k;
using M;

namespace ConnectionParameters
{
    /// <summary>
    /// Settings page that changes the SIM PIN code of a phone: the code in use, the new one
    /// twice. The phone's driver checks the code in use; a wrong one counts as a failed try.
    /// </summary>
    public partial class PinChangeControl : UserControl
    {
        private const int MinPinLength = 4;
        private const int MaxPinLength = 8;

        private PhoneBase phone;

        private Label labelInfo;
        private Label labelCurrentPin;
        private Label labelNewPin;
        private Label labelConfirmPin;
        private TextBox textBoxCurrentPin;
        private TextBox textBoxNewPin;
        private TextBox textBoxConfirmPin;
        private Button buttonChange;
        private Label labelResult;

        public PinChangeControl(PhoneBase iPhone)
        {
            this.phone = iPhone;
            InitializeComponent();
        }

        /// <summary>
        /// A PIN is 4 to 8 digits.
        /// </summary>
        public static bool IsValidPin(string iPin)
        {
            if (iPin == null || iPin.Length < MinPinLength || iPin.Length > MaxPinLength)
            {
                return false;
            }
            foreach (char c in iPin)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }

        private void OnChangeClick(object sender, EventArgs e)
        {
            if (!IsValidPin(this.textBoxCurrentPin.Text) || !IsValidPin(this.textBoxNewPin.Text))
            {
                this.labelResult.Text = SettingsForm.Localize("LB_BAD_SIM_PIN");
                return;
            }
            if (this.textBoxNewPin.Text != this.textBoxConfirmPin.Text)
            {
                this.labelResult.Text = SettingsForm.Localize("ER_PIN_CONFIRMATION");
                return;
            }
            bool changed = this.ChangePin(this.textBoxCurrentPin.Text, this.textBoxNewPin.Text);
            this.labelResult.Text = SettingsForm.Localize(changed ? "MG_PIN_CHANGED" : "LB_BAD_SIM_PIN");
            this.textBoxCurrentPin.Text = "";
            this.textBoxNewPin.Text = "";
            this.textBoxConfirmPin.Text = "";
        }

        /// <summary>
        /// Asks the phone's driver to change the PIN over a command channel; false when the phone
        /// has no PIN service or refused the code in use.
        /// </summary>
        private bool ChangePin(string iCurrentPin, string iNewPin)
        {
            IPinManager pins = this.phone.Driver != null ? this.phone.Driver.GetPinManager() as IPinManager : null;
            if (pins == null)
            {
                return false;
            }
            ChannelHandle handle = this.phone.OpenChannel(SessionHandler.ChannelUsageType.STK, "pin");
            if (handle == null)
            {
                return false;
            }
            try
            {
                return pins.ChangePin(handle.Channel, PinType.Pin, iCurrentPin, iNewPin);
            }
            finally
            {
                handle.Close();
            }
        }

        private void InitializeComponent()
        {
            this.labelInfo = new Label();
            this.labelCurrentPin = new Label();
            this.labelNewPin = new Label();
            this.labelConfirmPin = new Label();
            this.textBoxCurrentPin = new TextBox();
            this.textBoxNewPin = new TextBox();
            this.textBoxConfirmPin = new TextBox();
            this.buttonChange = new Button();
            this.labelResult = new Label();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new Point(16, 16);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(400, 28);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "_LB_SIM_PIN_CHANGE_INFOS";
            // 
            // labelCurrentPin
            // 
            this.labelCurrentPin.Location = new Point(16, 60);
            this.labelCurrentPin.Name = "labelCurrentPin";
            this.labelCurrentPin.Size = new Size(180, 20);
            this.labelCurrentPin.TabIndex = 1;
            this.labelCurrentPin.Text = "_LB_CURRENT_PIN";
            // 
            // textBoxCurrentPin
            // 
            this.textBoxCurrentPin.Location = new Point(210, 57);
            this.textBoxCurrentPin.MaxLength = MaxPinLength;
            this.textBoxCurrentPin.Name = "textBoxCurrentPin";
            this.textBoxCurrentPin.Size = new Size(120, 20);
            this.textBoxCurrentPin.TabIndex = 2;
            this.textBoxCurrentPin.UseSystemPasswordChar = true;
            // 
            // labelNewPin
            // 
            this.labelNewPin.Location = new Point(16, 90);
            this.labelNewPin.Name = "labelNewPin";
            this.labelNewPin.Size = new Size(180, 20);
            this.labelNewPin.TabIndex = 3;
            this.labelNewPin.Text = "_LB_NEW_PIN";
            // 
            // textBoxNewPin
            // 
            this.textBoxNewPin.Location = new Point(210, 87);
            this.textBoxNewPin.MaxLength = MaxPinLength;
            this.textBoxNewPin.Name = "textBoxNewPin";
            this.textBoxNewPin.Size = new Size(120, 20);
            this.textBoxNewPin.TabIndex = 4;
            this.textBoxNewPin.UseSystemPasswordChar = true;
            // 
            // labelConfirmPin
            // 
            this.labelConfirmPin.Location = new Point(16, 120);
            this.labelConfirmPin.Name = "labelConfirmPin";
            this.labelConfirmPin.Size = new Size(180, 20);
            this.labelConfirmPin.TabIndex = 5;
            this.labelConfirmPin.Text = "_LB_CONFIRM_PIN";
            // 
            // textBoxConfirmPin
            // 
            this.textBoxConfirmPin.Location = new Point(210, 117);
            this.textBoxConfirmPin.MaxLength = MaxPinLength;
            this.textBoxConfirmPin.Name = "textBoxConfirmPin";
            this.textBoxConfirmPin.Size = new Size(120, 20);
            this.textBoxConfirmPin.TabIndex = 6;
            this.textBoxConfirmPin.UseSystemPasswordChar = true;
            // 
            // buttonChange
            // 
            this.buttonChange.Location = new Point(210, 152);
            this.buttonChange.Name = "buttonChange";
            this.buttonChange.Size = new Size(120, 23);
            this.buttonChange.TabIndex = 7;
            this.buttonChange.Text = "_LB_CHANGE_PIN";
            this.buttonChange.UseVisualStyleBackColor = true;
            this.buttonChange.Click += new EventHandler(this.OnChangeClick);
            // 
            // labelResult
            // 
            this.labelResult.Location = new Point(16, 190);
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new Size(400, 20);
            this.labelResult.TabIndex = 8;
            // 
            // PinChangeControl
            // 
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.labelCurrentPin);
            this.Controls.Add(this.textBoxCurrentPin);
            this.Controls.Add(this.labelNewPin);
            this.Controls.Add(this.textBoxNewPin);
            this.Controls.Add(this.labelConfirmPin);
            this.Controls.Add(this.textBoxConfirmPin);
            this.Controls.Add(this.buttonChange);
            this.Controls.Add(this.labelResult);
            this.Name = "PinChangeControl";
            this.Size = new Size(440, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
