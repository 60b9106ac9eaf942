/*
 * Shows expert connection options and exposes their state through properties that read and write
 * the controls directly. Most check boxes only enable or show other controls or set a change flag.
 * The LAN box also pushes its value into the SmartConnectDialog passed to the constructor. The
 * refresh interval box switches its own unit between minutes and seconds as its value crosses a
 * threshold, so RefreshInfoInterval is in whichever unit is on screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Common;
using App.Logging;


namespace ConnectionParameters
{
	public partial class ExpertSettings : UserControl
	{
        #region Data
        private bool mRefreshInfoChanged = false;
        /// <summary>
        /// Becomes true on the first toggle of the disable-wireless box and stays true even if the
        /// box is toggled back.
        /// </summary>
        private bool mDisableWirelessComponentChanged = false;
        /// <summary>
        /// Unit the refresh box shows: 0 for minutes with one decimal place, 1 for whole seconds in
        /// steps of 5.
        /// </summary>
        private int m_simpleMinUnit = 0;
        private SmartConnectDialog mPhoneConnection;
		private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBoxExpert;
        private EasyLine easyLine1;
        private CheckBox checkBoxRefreshInfo;
        private Label labelRefresh;
        private Label labelMin;
        private NumericUpDown numericUpDownRefreshInfo;
        private EasyLine easyLine3;
        private PictureBox pictureBoxBT;
        private CheckBox checkBoxBTDiscovery;
        private CheckBox cbDoNotUseVpn;
        private PictureBox pictureBoxVpn;
        private EasyLine elVpn;
        private CheckBox cbDoNotUseRasAsDefault;
        private EasyLine easyLine2;
        private CheckBox cbUseMobileIP;
        private PictureBox pictureBoxMobileIP;
        private PictureBox pictureBoxWireless;
        private EasyLine easyLine4;
        private CheckBox cbDoNotShowAgain;
        private CheckBox cbDisableWirelessComponent;
        private Label lbWirelessRefresh;
        private Label lbWirelessSecond;
        private NumericUpDown nudWirelessScan;
        private CheckBox cbDoNotShowPopup;
        private CheckBox cbUseLan;
		#endregion

        #region Constructor
        public ExpertSettings(SmartConnectDialog smartConnect)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
            // The LAN handler checks this for null, so a null dialog only stops the LAN choice
            // from being forwarded.
            mPhoneConnection = smartConnect;
            LoadResource();
        }
        #endregion
             
        #region Handle various CheckBoxes
        private void ucRefreshInfo_CheckedChanged(object sender, EventArgs e)
        {
            numericUpDownRefreshInfo.Enabled = checkBoxRefreshInfo.Checked;
        }

        /// <summary>
        /// Event handler for the CheckedChanged event
        /// </summary>
        private void BluetoothHandler_CheckedChanged(object sender, EventArgs e)
        {
            mRefreshInfoChanged = true;
        }
        #endregion

        /// <summary>
        /// Event handler for LocalNetwork check box.
        /// </summary>
        private void UseLan_CheckedChanged(object sender, EventArgs e)
        {
            // Also runs when code sets UseLan to a different value, since that changes Checked;
            // setting the same value raises no event.
            if (mPhoneConnection != null)
                mPhoneConnection.UseLan = cbUseLan.Checked;
        }

        /// <summary>
        /// Event handler for the wireless component check box
        /// </summary>
        private void DisableWirelessComponent_changed(object sender, EventArgs e)
        {
            cbDoNotShowAgain.Enabled = !cbDisableWirelessComponent.Checked;
            cbDoNotShowPopup.Enabled = !cbDisableWirelessComponent.Checked;

            lbWirelessRefresh.Enabled = !cbDisableWirelessComponent.Checked;
            lbWirelessSecond.Enabled = !cbDisableWirelessComponent.Checked;
            nudWirelessScan.Enabled = !cbDisableWirelessComponent.Checked;
            mDisableWirelessComponentChanged = true;

            // Visibility is only ever turned on here, so controls hidden elsewhere reappear the
            // first time the box is unchecked.
            if (!cbDisableWirelessComponent.Checked)
            {
                cbDoNotShowAgain.Visible = true;
                cbDoNotShowPopup.Visible = true;

                lbWirelessRefresh.Visible = true;
                lbWirelessSecond.Visible = true;
                nudWirelessScan.Visible = true;
            }
        }
        /// <summary>
        /// Setting the value below raises this event again; each branch flips m_simpleMinUnit
        /// first, so the re-raised event is tested against the new unit and does not convert twice.
        /// </summary>
        private void RefreshInfoInterval_ValueChanged(object sender, EventArgs e)
        {
            //Is Min
            if (m_simpleMinUnit == 0)
            {
                // Reachable only after the seconds-to-minutes branch has lowered the minimum to
                // 0.1, since the designer minimum is 1; for example 0.5 minutes becomes 30
                // seconds.
                if (RefreshInfoInterval < 1)
                {
                    m_simpleMinUnit = 1;
                    labelMin.Text = Localizer2.GetText("LB_SEC");
                    numericUpDownRefreshInfo.DecimalPlaces = 0;

                    // Converting before Minimum is raised to 5 matters: raising it first would
                    // clamp a value such as 0.5 up to 5 before the conversion.
                    RefreshInfoInterval = RefreshInfoInterval * 60;

                    numericUpDownRefreshInfo.Minimum = 5;
                    numericUpDownRefreshInfo.Increment = 5;
                }
            }
            else if(m_simpleMinUnit == 1)
            {
                if (RefreshInfoInterval == 60)
                {
                    m_simpleMinUnit = 0;
                    labelMin.Text = Localizer2.GetText("LB_MIN");

                    numericUpDownRefreshInfo.DecimalPlaces = 1;
                    // Minimum must drop to 0.1 before the value becomes 1 (60 / 60), because 1 is
                    // below the seconds minimum of 5 and NumericUpDown rejects a value under its
                    // Minimum.
                    numericUpDownRefreshInfo.Minimum = (decimal)0.1;
                    numericUpDownRefreshInfo.Increment = (decimal)0.5;

                    RefreshInfoInterval = RefreshInfoInterval / 60;
                }
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        /// <summary>
        /// RefreshInfo is enable or disable
        /// </summary>
        public bool RefreshInfo
        {
            get { return checkBoxRefreshInfo.Checked; }
            set { checkBoxRefreshInfo.Checked = value; }
        }

        /// <summary>
        /// Raw box value in the unit currently shown; a value outside Minimum to Maximum throws
        /// ArgumentOutOfRangeException, and setting it can switch the unit.
        /// </summary>
        public decimal RefreshInfoInterval
        {
            get { return numericUpDownRefreshInfo.Value; }
            set { numericUpDownRefreshInfo.Value = value; }
        }

        #region Used for saving setting to device
        [ReadOnly(true)]
        public bool DisableWirelessComponentChanged
        {
            get { return mDisableWirelessComponentChanged; }
        }
        #endregion

        public bool UseLan
        {
            get { return cbUseLan.Checked; }
            set { cbUseLan.Checked = value; }
        }

        #region Dispose
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        #endregion

        #region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// /summary>
		private void InitializeComponent()
		{

            this.pictureBoxExpert = new System.Windows.Forms.PictureBox();
            this.easyLine1 = new EasyLine();
            this.checkBoxRefreshInfo = new System.Windows.Forms.CheckBox();
            this.labelRefresh = new System.Windows.Forms.Label();
            this.labelMin = new System.Windows.Forms.Label();
            this.numericUpDownRefreshInfo = new System.Windows.Forms.NumericUpDown();
            this.pictureBoxBT = new System.Windows.Forms.PictureBox();
            this.easyLine3 = new EasyLine();
            this.checkBoxBTDiscovery = new System.Windows.Forms.CheckBox();
            this.cbDoNotUseVpn = new System.Windows.Forms.CheckBox();
            this.pictureBoxVpn = new System.Windows.Forms.PictureBox();
            this.elVpn = new EasyLine();
            this.cbDoNotUseRasAsDefault = new System.Windows.Forms.CheckBox();
            this.cbUseMobileIP = new System.Windows.Forms.CheckBox();
            this.pictureBoxMobileIP = new System.Windows.Forms.PictureBox();
            this.easyLine2 = new EasyLine();
            this.easyLine4 = new EasyLine();
            this.pictureBoxWireless = new System.Windows.Forms.PictureBox();
            this.cbDoNotShowAgain = new System.Windows.Forms.CheckBox();
            this.cbDisableWirelessComponent = new System.Windows.Forms.CheckBox();
            this.lbWirelessRefresh = new System.Windows.Forms.Label();
            this.lbWirelessSecond = new System.Windows.Forms.Label();
            this.nudWirelessScan = new System.Windows.Forms.NumericUpDown();
            this.cbDoNotShowPopup = new System.Windows.Forms.CheckBox();
            this.cbUseLan = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRefreshInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVpn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMobileIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWireless)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWirelessScan)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxExpert
            // 
            this.pictureBoxExpert.Location = new System.Drawing.Point(19, 23);
            this.pictureBoxExpert.Name = "pictureBoxExpert";
            this.pictureBoxExpert.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxExpert.TabIndex = 8;
            this.pictureBoxExpert.TabStop = false;
            // 
            // checkBoxRefreshInfo
            // 
            this.checkBoxRefreshInfo.AutoSize = true;
            this.checkBoxRefreshInfo.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxRefreshInfo.Location = new System.Drawing.Point(77, 23);
            this.checkBoxRefreshInfo.Name = "checkBoxRefreshInfo";
            this.checkBoxRefreshInfo.Size = new System.Drawing.Size(188, 17);
            this.checkBoxRefreshInfo.TabIndex = 1;
            this.checkBoxRefreshInfo.Text = "_LB_ENABLE_MOBILE_STATUS";
            this.checkBoxRefreshInfo.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxRefreshInfo.UseVisualStyleBackColor = true;
            this.checkBoxRefreshInfo.CheckedChanged += new System.EventHandler(this.ucRefreshInfo_CheckedChanged);
            // 
            // labelRefresh
            // 
            this.labelRefresh.AutoSize = true;
            this.labelRefresh.Location = new System.Drawing.Point(94, 50);
            this.labelRefresh.Name = "labelRefresh";
            this.labelRefresh.Size = new System.Drawing.Size(104, 13);
            this.labelRefresh.TabIndex = 2;
            this.labelRefresh.Text = "_LB_AUTO_EVERY";
            // 
            // labelMin
            // 
            this.labelMin.AutoSize = true;
            this.labelMin.Location = new System.Drawing.Point(272, 50);
            this.labelMin.Name = "labelMin";
            this.labelMin.Size = new System.Drawing.Size(52, 13);
            this.labelMin.TabIndex = 4;
            this.labelMin.Text = "_LB_MIN";
            // 
            // numericUpDownRefreshInfo
            // 
            this.numericUpDownRefreshInfo.Location = new System.Drawing.Point(204, 48);
            this.numericUpDownRefreshInfo.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numericUpDownRefreshInfo.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownRefreshInfo.Name = "numericUpDownRefreshInfo";
            this.numericUpDownRefreshInfo.Size = new System.Drawing.Size(62, 20);
            this.numericUpDownRefreshInfo.TabIndex = 0;
            this.numericUpDownRefreshInfo.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownRefreshInfo.ValueChanged += new System.EventHandler(this.RefreshInfoInterval_ValueChanged);
            // 
            // pictureBoxBT
            // 
            this.pictureBoxBT.Location = new System.Drawing.Point(19, 90);
            this.pictureBoxBT.Name = "pictureBoxBT";
            this.pictureBoxBT.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxBT.TabIndex = 15;
            this.pictureBoxBT.TabStop = false;
            // 
            // checkBoxBTDiscovery
            // 
            this.checkBoxBTDiscovery.AutoSize = true;
            this.checkBoxBTDiscovery.Location = new System.Drawing.Point(77, 90);
            this.checkBoxBTDiscovery.Name = "checkBoxBTDiscovery";
            this.checkBoxBTDiscovery.Size = new System.Drawing.Size(133, 17);
            this.checkBoxBTDiscovery.TabIndex = 1;
            this.checkBoxBTDiscovery.Text = "_LB_BT_DISCOVERY";
            this.checkBoxBTDiscovery.UseVisualStyleBackColor = true;
            this.checkBoxBTDiscovery.CheckedChanged += new System.EventHandler(this.BluetoothHandler_CheckedChanged);
            // 
            // cbDoNotUseVpn
            // 
            this.cbDoNotUseVpn.AutoSize = true;
            this.cbDoNotUseVpn.Location = new System.Drawing.Point(77, 307);
            this.cbDoNotUseVpn.Name = "cbDoNotUseVpn";
            this.cbDoNotUseVpn.Size = new System.Drawing.Size(152, 17);
            this.cbDoNotUseVpn.TabIndex = 2;
            this.cbDoNotUseVpn.Text = "_LB_DO_NOT_USE_VPN";
            this.cbDoNotUseVpn.UseVisualStyleBackColor = true;
            // 
            // pictureBoxVpn
            // 
            this.pictureBoxVpn.Location = new System.Drawing.Point(19, 307);
            this.pictureBoxVpn.Name = "pictureBoxVpn";
            this.pictureBoxVpn.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxVpn.TabIndex = 18;
            this.pictureBoxVpn.TabStop = false;
            // 
            // cbDoNotUseRasAsDefault
            // 
            this.cbDoNotUseRasAsDefault.AutoSize = true;
            this.cbDoNotUseRasAsDefault.Location = new System.Drawing.Point(77, 330);
            this.cbDoNotUseRasAsDefault.Name = "cbDoNotUseRasAsDefault";
            this.cbDoNotUseRasAsDefault.Size = new System.Drawing.Size(227, 17);
            this.cbDoNotUseRasAsDefault.TabIndex = 3;
            this.cbDoNotUseRasAsDefault.Text = "_LB_DO_NOT_USE_RAS_AS_DEFAULT";
            this.cbDoNotUseRasAsDefault.UseVisualStyleBackColor = true;
            this.cbDoNotUseRasAsDefault.CheckedChanged += new System.EventHandler(this.LowSignalPopup_CheckedChanged);
            // 
            // cbUseMobileIP
            // 
            this.cbUseMobileIP.AutoSize = true;
            this.cbUseMobileIP.Location = new System.Drawing.Point(74, 373);
            this.cbUseMobileIP.Name = "cbUseMobileIP";
            this.cbUseMobileIP.Size = new System.Drawing.Size(135, 17);
            this.cbUseMobileIP.TabIndex = 23;
            this.cbUseMobileIP.Text = "_LB_USE_MOBILE_IP";
            this.cbUseMobileIP.UseVisualStyleBackColor = true;
            // 
            // pictureBoxMobileIP
            // 
            this.pictureBoxMobileIP.Location = new System.Drawing.Point(19, 373);
            this.pictureBoxMobileIP.Name = "pictureBoxMobileIP";
            this.pictureBoxMobileIP.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxMobileIP.TabIndex = 24;
            this.pictureBoxMobileIP.TabStop = false;
            // 
            // pictureBoxWireless
            // 
            this.pictureBoxWireless.Location = new System.Drawing.Point(19, 157);
            this.pictureBoxWireless.Name = "pictureBoxWireless";
            this.pictureBoxWireless.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxWireless.TabIndex = 27;
            this.pictureBoxWireless.TabStop = false;
            // 
            // cbDoNotShowAgain
            // 
            this.cbDoNotShowAgain.AutoSize = true;
            this.cbDoNotShowAgain.Location = new System.Drawing.Point(77, 179);
            this.cbDoNotShowAgain.Name = "cbDoNotShowAgain";
            this.cbDoNotShowAgain.Size = new System.Drawing.Size(219, 17);
            this.cbDoNotShowAgain.TabIndex = 28;
            this.cbDoNotShowAgain.Text = "_LB_DO_NOT_SHOW_AP_SELECTOR";
            this.cbDoNotShowAgain.UseVisualStyleBackColor = true;
            // 
            // cbDisableWirelessComponent
            // 
            this.cbDisableWirelessComponent.AutoSize = true;
            this.cbDisableWirelessComponent.Location = new System.Drawing.Point(77, 157);
            this.cbDisableWirelessComponent.Name = "cbDisableWirelessComponent";
            this.cbDisableWirelessComponent.Size = new System.Drawing.Size(193, 17);
            this.cbDisableWirelessComponent.TabIndex = 29;
            this.cbDisableWirelessComponent.Text = "_LB_DISABLE_WIRELESS_FUNC";
            this.cbDisableWirelessComponent.UseVisualStyleBackColor = true;
            this.cbDisableWirelessComponent.CheckedChanged += new System.EventHandler(this.DisableWirelessComponent_changed);
            // 
            // lbWirelessRefresh
            // 
            this.lbWirelessRefresh.AutoSize = true;
            this.lbWirelessRefresh.Location = new System.Drawing.Point(94, 230);
            this.lbWirelessRefresh.Name = "lbWirelessRefresh";
            this.lbWirelessRefresh.Size = new System.Drawing.Size(166, 13);
            this.lbWirelessRefresh.TabIndex = 2;
            this.lbWirelessRefresh.Text = "_LB_WIRELESS_AUTO_EVERY";
            // 
            // lbWirelessSecond
            // 
            this.lbWirelessSecond.AutoSize = true;
            this.lbWirelessSecond.Location = new System.Drawing.Point(292, 230);
            this.lbWirelessSecond.Name = "lbWirelessSecond";
            this.lbWirelessSecond.Size = new System.Drawing.Size(53, 13);
            this.lbWirelessSecond.TabIndex = 4;
            this.lbWirelessSecond.Text = "_LB_SEC";
            // 
            // nudWirelessScan
            // 
            this.nudWirelessScan.Location = new System.Drawing.Point(224, 228);
            this.nudWirelessScan.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudWirelessScan.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudWirelessScan.Name = "nudWirelessScan";
            this.nudWirelessScan.Size = new System.Drawing.Size(62, 20);
            this.nudWirelessScan.TabIndex = 0;
            this.nudWirelessScan.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // easyLine4
            // 
            this.easyLine4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine4.Caption = "_LB_WIFI_TITLE";
            this.easyLine4.Location = new System.Drawing.Point(2, 136);
            this.easyLine4.Name = "easyLine4";
            this.easyLine4.Size = new System.Drawing.Size(430, 15);
            this.easyLine4.TabIndex = 26;
            this.easyLine4.TitleLeftSpace = 0;
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "_LB_MOBILEIP_SETTINGS";
            this.easyLine2.Location = new System.Drawing.Point(2, 352);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(432, 15);
            this.easyLine2.TabIndex = 22;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // elVpn
            // 
            this.elVpn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.elVpn.Caption = "_LB_VPN_TITLE";
            this.elVpn.Location = new System.Drawing.Point(4, 286);
            this.elVpn.Name = "elVpn";
            this.elVpn.Size = new System.Drawing.Size(430, 15);
            this.elVpn.TabIndex = 17;
            this.elVpn.TitleLeftSpace = 0;
            // 
            // easyLine3
            // 
            this.easyLine3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine3.Caption = "_LB_BT_DISCOVERY_TITLE";
            this.easyLine3.Location = new System.Drawing.Point(2, 69);
            this.easyLine3.Name = "easyLine3";
            this.easyLine3.Size = new System.Drawing.Size(430, 15);
            this.easyLine3.TabIndex = 14;
            this.easyLine3.TitleLeftSpace = 0;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_EXPERT_SETTINGS";
            this.easyLine1.Location = new System.Drawing.Point(2, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(430, 15);
            this.easyLine1.TabIndex = 0;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // cbDoNotShowPopup
            // 
            this.cbDoNotShowPopup.AutoSize = true;
            this.cbDoNotShowPopup.Location = new System.Drawing.Point(77, 202);
            this.cbDoNotShowPopup.Name = "cbDoNotShowPopup";
            this.cbDoNotShowPopup.Size = new System.Drawing.Size(179, 17);
            this.cbDoNotShowPopup.TabIndex = 30;
            this.cbDoNotShowPopup.Text = "_LB_DO_NOT_SHOW_POPUP";
            this.cbDoNotShowPopup.UseVisualStyleBackColor = true;
            // 
            // cbUseLan
            // 
            this.cbUseLan.AutoSize = true;
            this.cbUseLan.Location = new System.Drawing.Point(77, 256);
            this.cbUseLan.Name = "cbUseLan";
            this.cbUseLan.Size = new System.Drawing.Size(100, 17);
            this.cbUseLan.TabIndex = 31;
            this.cbUseLan.Text = "_LB_USE_LAN";
            this.cbUseLan.UseVisualStyleBackColor = true;
            this.cbUseLan.CheckedChanged += new System.EventHandler(this.UseLan_CheckedChanged);
            // 
            // ExpertSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbUseLan);
            this.Controls.Add(this.cbDoNotShowPopup);
            this.Controls.Add(this.cbDisableWirelessComponent);
            this.Controls.Add(this.cbDoNotShowAgain);
            this.Controls.Add(this.pictureBoxWireless);
            this.Controls.Add(this.easyLine4);
            this.Controls.Add(this.easyLine2);
            this.Controls.Add(this.cbUseMobileIP);
            this.Controls.Add(this.pictureBoxMobileIP);
            this.Controls.Add(this.cbDoNotUseRasAsDefault);
            this.Controls.Add(this.cbDoNotUseVpn);
            this.Controls.Add(this.pictureBoxVpn);
            this.Controls.Add(this.elVpn);
            this.Controls.Add(this.checkBoxBTDiscovery);
            this.Controls.Add(this.pictureBoxBT);
            this.Controls.Add(this.easyLine3);
            this.Controls.Add(this.nudWirelessScan);
            this.Controls.Add(this.lbWirelessSecond);
            this.Controls.Add(this.numericUpDownRefreshInfo);
            this.Controls.Add(this.lbWirelessRefresh);
            this.Controls.Add(this.labelMin);
            this.Controls.Add(this.labelRefresh);
            this.Controls.Add(this.checkBoxRefreshInfo);
            this.Controls.Add(this.pictureBoxExpert);
            this.Controls.Add(this.easyLine1);
            this.Name = "ExpertSettings";
            this.Size = new System.Drawing.Size(434, 332);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRefreshInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVpn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMobileIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWireless)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWirelessScan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
	}
}
