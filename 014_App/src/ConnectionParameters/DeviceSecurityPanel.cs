/*
 * A user control that turns SIM PIN protection of an IDevice on or off. Assigning Phone stores the
 * device and calls UpdateSecurityState to refresh the view. The Disable and Enable radio buttons
 * and the PIN text box all feed OnSIMPinChanged, which decides whether the PIN box and the Apply
 * button are enabled. The Apply button (OnApplyClicked) and the external ApplySecurity call both
 * end in ApplySimSetting, but only after their own checks pass. A key filter lets only digits and
 * backspace into the PIN box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Calls;
using App.Logging;

using Drivers;
namespace ConnectionParameters
{
    /// <summary>
    /// User control used to edit the Phone security parameters.
    /// </summary>
    public partial class DeviceSecurityPanel : UserControl
    {
        #region Propertis & fields
        /// <summary>
        /// Phone object to display.
        /// </summary>
        public IDevice Phone
        {
            get { return phone; }
            set 
            { 
                phone = value;
                // Every assignment, including one with the same device, re-runs the state refresh.
                this.UpdateSecurityState();
            }
        }
        
        /// <summary>
        /// Set the action occurring at the cancel click.
        /// </summary>
        public EventHandler CancelClicked
        {
            get
            {
                return cancelClicked;
            }
            set
            {   cancelClicked = value; }
        }

        /// <summary>
        /// Returns the isSIMLockChanged flag, not the isSimLock field that ApplySecurity checks.
        /// </summary>
        public bool IsSimLocked
        {
            get
            {
                return isSIMLockChanged;
            }
            
        }

        private bool isSIMLockChanged;
        private bool isSimLock;
        private bool isSecuredSim;
        private bool enableSecuredSim;
        private IDevice phone;
        private readonly string pinFormat;
        private EventHandler cancelClicked;

        private IContainer components;
        private EasyLine easyLine1;
        private Label labelConnection;
        private PictureBox pictureBoxDeviceParameters;
        private Button btPinSettingsApply;
        private TextBox tbPinCode;
        private Label label9;
        private ErrorProvider errorProvider;
        private Label labelSecurityMgt;
        private RadioButton radioButtonEnable;
        private RadioButton radioButtonDisable;
        private Label lbPintries;
        #endregion

        #region private methods
        private void DeviceSecurity_Load(object sender, EventArgs e)
        {
            //default enable value
            this.btPinSettingsApply.Enabled = false;
            // Load runs after construction, so this limit of 8 replaces the MaxLength of 20 set in
            // InitializeComponent.
            this.tbPinCode.MaxLength = 8;
            // Captures the radio state at load. OnSIMPinChanged enables Apply only when the
            // current choice differs from this value.
            this.enableSecuredSim = this.radioButtonEnable.Checked;
        }
                
        /// <summary>
        /// If control value was changed, apply it.
        /// </summary>
        public void ApplySecurity()
        {
            // Writes a debug-level entry to the settings logger before deciding whether to apply.
            SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, DORRITIX.Software.SystemTools.Log.SeverityLevel.Debug, "DeviceSecurity.Apply.");
            // apply Pin settings only if SIM is unlocked, 
            // and Apply button is enable
            if ( !isSimLock && this.btPinSettingsApply.Enabled && this.tbPinCode.Text.Length != 0)
            {
                // Reached only when the SIM is not locked, Apply is enabled and a PIN was typed,
                // so an unchanged panel applies nothing.
                this.ApplySimSetting();
            }
        }

        /// <summary>
        /// Validate the SIM Pin Code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnApplyClicked(object sender, EventArgs e)
        {
            // An empty PIN shows the localized error next to the box, disables Apply and returns
            // without applying.
            if (string.IsNullOrEmpty(this.tbPinCode.Text))
            {
                this.errorProvider.SetError(this.tbPinCode, Localizer2.Get("LB_BAD_SIM_PIN"));
                this.btPinSettingsApply.Enabled = false;
                return;
            }
            // An empty string clears any error shown earlier, before the setting is applied.
            this.errorProvider.SetError(this.tbPinCode, "");
            this.ApplySimSetting();
        }
        
        /// <summary>
        /// Fire the enable of SIM Apply button on TextChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnSIMPinChanged(object sender, EventArgs e)
        {
            // set the textbox enabling status 
            this.tbPinCode.Enabled = (!this.isSecuredSim || !this.radioButtonEnable.Checked) && (this.isSecuredSim || !this.radioButtonDisable.Checked);
            // The PIN box, per the expression above, is enabled only when the selected radio
            // differs from isSecuredSim: with a secured SIM that means Disable is checked, and
            // with an unsecured SIM that means Enable is checked. Apply then also needs some PIN
            // text and a choice that differs from the load-time baseline. Example: unsecured SIM,
            // Enable checked, "1234" typed, baseline false, so Apply is enabled.
            if ( this.tbPinCode.Enabled && this.tbPinCode.Text.Length > 0 && 
                this.enableSecuredSim != this.radioButtonEnable.Checked)
            {
                this.btPinSettingsApply.Enabled = true;
            }
            else
            {
                this.btPinSettingsApply.Enabled = false;
            }
        }

        void OnSIMPinKeyPress(object sender, KeyPressEventArgs e)
        {
            const string AUTHORISED_KEY = "0123456789";
            // Setting Handled to true drops the key. Only the characters 0 to 9 and backspace
            // (character code 8) reach the text box.
            e.Handled = (AUTHORISED_KEY.IndexOf(e.KeyChar) == -1) && (e.KeyChar != 8);
            // KeyPress fires before the text changes, so this reads the old length. Example: the
            // first digit typed into an empty box leaves Apply disabled here, and the TextChanged
            // handler then recomputes it.
            this.btPinSettingsApply.Enabled = this.tbPinCode.Text.Length > 0;
        }

        /// <summary>
        /// Update the Pin tries label
        /// </summary>
        /// <param name="pinTries"></param>
        void UpdatePinTries(P.PinTriesInfo pinTries)
        {
            // A null value hides the tries label instead of showing stale text.
            if (pinTries == null)
            {
                this.lbPintries.Visible = false;
                return;
            }
            // The Pin count fills placeholder {0} of the localized message.
            this.lbPintries.Text = string.Format(PinEntryDialog.Localize("MG_PIN_TRIES"), pinTries.Pin);
            this.lbPintries.Visible = true;

        }

        /// <summary>
        /// Forwards the click with its original sender and arguments to the delegate in
        /// CancelClicked, if one was set.
        /// </summary>
        void OnCancelClick(object sender, EventArgs e)
        {
            if (this.cancelClicked != null)
            {
                this.cancelClicked(sender, e);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls with Disable checked by default. Both radio buttons and the PIN
        /// box's TextChanged are wired to OnSIMPinChanged. The error provider is added to the
        /// components container, so Dispose releases it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelConnection = new Label();
            this.pictureBoxDeviceParameters = new PictureBox();
            this.btPinSettingsApply = new Button();
            this.tbPinCode = new TextBox();
            this.label9 = new Label();
            this.errorProvider = new ErrorProvider(this.components);
            this.labelSecurityMgt = new Label();
            this.radioButtonDisable = new RadioButton();
            this.radioButtonEnable = new RadioButton();
            this.lbPintries = new Label();
            this.easyLine1 = new EasyLine();
            ((ISupportInitialize)this.pictureBoxDeviceParameters).BeginInit();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            this.SuspendLayout();
            // 
            // labelConnection
            // 
            this.labelConnection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelConnection.Location = new Point(76, 35);
            this.labelConnection.Name = "labelConnection";
            this.labelConnection.Size = new Size(370, 28);
            this.labelConnection.TabIndex = 1;
            this.labelConnection.Text = "_LB_DEVICE_SECURITY_PARAMETERS_INFOS";
            // 
            // pictureBoxDeviceParameters
            // 
            this.pictureBoxDeviceParameters.Location = new Point(15, 23);
            this.pictureBoxDeviceParameters.Name = "pictureBoxDeviceParameters";
            this.pictureBoxDeviceParameters.Size = new Size(39, 40);
            this.pictureBoxDeviceParameters.TabIndex = 45;
            this.pictureBoxDeviceParameters.TabStop = false;
            // 
            // btPinSettingsApply
            // 
            this.btPinSettingsApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btPinSettingsApply.Location = new Point(338, 254);
            this.btPinSettingsApply.Name = "btPinSettingsApply";
            this.btPinSettingsApply.Size = new Size(108, 23);
            this.btPinSettingsApply.TabIndex = 8;
            this.btPinSettingsApply.Text = "_LB_APPLY";
            this.btPinSettingsApply.UseVisualStyleBackColor = true;
            this.btPinSettingsApply.Click += new EventHandler(this.OnApplyClicked);
            // 
            // tbPinCode
            // 
            this.tbPinCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tbPinCode.Location = new Point(281, 146);
            this.tbPinCode.MaxLength = 20;
            this.tbPinCode.Name = "tbPinCode";
            this.tbPinCode.Size = new Size(132, 20);
            this.tbPinCode.TabIndex = 6;
            this.tbPinCode.UseSystemPasswordChar = true;
            this.tbPinCode.TextChanged += new EventHandler(this.OnSIMPinChanged);
            this.tbPinCode.KeyPress += new KeyPressEventHandler(this.OnSIMPinKeyPress);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(76, 149);
            this.label9.Name = "label9";
            this.label9.Size = new Size(106, 13);
            this.label9.TabIndex = 5;
            this.label9.Text = "_LB_ENTER_PIN_C";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // labelSecurityMgt
            // 
            this.labelSecurityMgt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelSecurityMgt.Location = new Point(76, 73);
            this.labelSecurityMgt.Name = "labelSecurityMgt";
            this.labelSecurityMgt.Size = new Size(290, 20);
            this.labelSecurityMgt.TabIndex = 2;
            this.labelSecurityMgt.Text = "_LB_SECURITY_MGT";
            // 
            // radioButtonDisable
            // 
            this.radioButtonDisable.AutoSize = true;
            this.radioButtonDisable.Checked = true;
            this.radioButtonDisable.Location = new Point(87, 96);
            this.radioButtonDisable.Name = "radioButtonDisable";
            this.radioButtonDisable.Size = new Size(95, 17);
            this.radioButtonDisable.TabIndex = 3;
            this.radioButtonDisable.TabStop = true;
            this.radioButtonDisable.Text = "_LB_DISABLE";
            this.radioButtonDisable.UseVisualStyleBackColor = true;
            this.radioButtonDisable.CheckedChanged += new EventHandler(this.OnSIMPinChanged);
            // 
            // radioButtonEnable
            // 
            this.radioButtonEnable.AutoSize = true;
            this.radioButtonEnable.Location = new Point(87, 117);
            this.radioButtonEnable.Name = "radioButtonEnable";
            this.radioButtonEnable.Size = new Size(92, 17);
            this.radioButtonEnable.TabIndex = 4;
            this.radioButtonEnable.Text = "_LB_ENABLE";
            this.radioButtonEnable.UseVisualStyleBackColor = true;
            this.radioButtonEnable.CheckedChanged += new EventHandler(this.OnSIMPinChanged);
            // 
            // lbPintries
            // 
            this.lbPintries.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lbPintries.AutoSize = true;
            this.lbPintries.Location = new Point(278, 188);
            this.lbPintries.Name = "lbPintries";
            this.lbPintries.Size = new Size(44, 13);
            this.lbPintries.TabIndex = 7;
            this.lbPintries.Text = "Pin tries";
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.easyLine1.Caption = "_LB_DEVICE_SECURITY_PARAMETERS";
            this.easyLine1.Location = new Point(3, 3);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new Size(443, 15);
            this.easyLine1.TabIndex = 0;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // DeviceSecurityPanel
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbPintries);
            this.Controls.Add(this.radioButtonEnable);
            this.Controls.Add(this.radioButtonDisable);
            this.Controls.Add(this.labelSecurityMgt);
            this.Controls.Add(this.tbPinCode);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.btPinSettingsApply);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.labelConnection);
            this.Controls.Add(this.pictureBoxDeviceParameters);
            this.Name = "DeviceSecurity";
            this.Size = new Size(460, 280);
            this.Load += new EventHandler(this.DeviceSecurity_Load);
            ((ISupportInitialize)this.pictureBoxDeviceParameters).EndInit();
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
