using System;
using System.Drawing;
using System.Windows.Forms;
using Animation;
using App.Common;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
    public partial class ConnectionSettingsDialog
    {
        private ThemedTabControl darkTabControl;

        /// <summary>
        /// The wireless settings of SmartConnect: automatic choice of the hotspot, reconnection,
        /// the pools a selected hotspot joins, the WISPr authentication and the favourite formats.
        /// The pools are read from SmartConnect as the dialog is built.
        /// </summary>
        public ConnectionSettingsDialog()
        {
            InitializeComponent();
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            UpdatePools();
            UpdatePoolControls(checkBoxUseSelectedWifiHotspot.Checked);
            _changed = false;
        }

        private void InitializeComponent()
        {
            this.darkTabControl = new ThemedTabControl();
            this.tabPageWireless = new TabPage();
            this.tabPageWifiSecurity = new TabPage();
            this.tabPageWisprAuth = new TabPage();
            this.tabPageFavorites = new TabPage();
            this.checkBoxAutoWifiSel = new CheckBox();
            this.checkBoxReconnect = new CheckBox();
            this.checkBoxUseSelectedWifiHotspot = new CheckBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label4 = new Label();
            this.labelBackTitle = new Label();
            this.advancedSettingsDialog = new AdvancedSettingsDialog();
            this.checkedListBoxFavorites = new CheckedListBox();
            this.pictureBoxBigLogo = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.easyLine2 = new EasyLine();
            this.buttonSave = new Button();
            this.buttonCancel = new Button();
            this.darkTabControl.SuspendLayout();
            this.tabPageWireless.SuspendLayout();
            this.tabPageWifiSecurity.SuspendLayout();
            this.tabPageWisprAuth.SuspendLayout();
            this.tabPageFavorites.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBigLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // darkTabControl
            // 
            this.darkTabControl.Controls.Add(this.tabPageWireless);
            this.darkTabControl.Controls.Add(this.tabPageWifiSecurity);
            this.darkTabControl.Controls.Add(this.tabPageWisprAuth);
            this.darkTabControl.Controls.Add(this.tabPageFavorites);
            this.darkTabControl.Location = new Point(8, 64);
            this.darkTabControl.Name = "darkTabControl";
            this.darkTabControl.SelectedIndex = 0;
            this.darkTabControl.Size = new Size(476, 300);
            this.darkTabControl.TabIndex = 2;
            // 
            // tabPageWireless
            // 
            this.tabPageWireless.Controls.Add(this.pictureBox1);
            this.tabPageWireless.Controls.Add(this.checkBoxAutoWifiSel);
            this.tabPageWireless.Controls.Add(this.checkBoxReconnect);
            this.tabPageWireless.Name = "tabPageWireless";
            this.tabPageWireless.Text = "_LB_WIRELESS";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(39, 40);
            this.pictureBox1.TabStop = false;
            // 
            // checkBoxAutoWifiSel
            // 
            this.checkBoxAutoWifiSel.AutoSize = true;
            this.checkBoxAutoWifiSel.Location = new Point(64, 16);
            this.checkBoxAutoWifiSel.Name = "checkBoxAutoWifiSel";
            this.checkBoxAutoWifiSel.TabIndex = 0;
            this.checkBoxAutoWifiSel.Text = "_LB_SHOW_SMARTCONNECT_WIZARD";
            this.checkBoxAutoWifiSel.CheckedChanged += new EventHandler(this.CheckBoxes_Changed);
            // 
            // checkBoxReconnect
            // 
            this.checkBoxReconnect.AutoSize = true;
            this.checkBoxReconnect.Location = new Point(64, 40);
            this.checkBoxReconnect.Name = "checkBoxReconnect";
            this.checkBoxReconnect.TabIndex = 1;
            this.checkBoxReconnect.Text = "_LB_RECONNECT_ON_DISCONNECTION";
            this.checkBoxReconnect.CheckedChanged += new EventHandler(this.CheckBoxes_Changed);
            // 
            // tabPageWifiSecurity
            // 
            this.tabPageWifiSecurity.Controls.Add(this.checkBoxUseSelectedWifiHotspot);
            this.tabPageWifiSecurity.Controls.Add(this.label1);
            this.tabPageWifiSecurity.Name = "tabPageWifiSecurity";
            this.tabPageWifiSecurity.Text = "_LB_POOL_SETTINGS";
            // 
            // checkBoxUseSelectedWifiHotspot
            // 
            this.checkBoxUseSelectedWifiHotspot.AutoSize = true;
            this.checkBoxUseSelectedWifiHotspot.Location = new Point(16, 16);
            this.checkBoxUseSelectedWifiHotspot.Name = "checkBoxUseSelectedWifiHotspot";
            this.checkBoxUseSelectedWifiHotspot.TabIndex = 0;
            this.checkBoxUseSelectedWifiHotspot.Text = "_LB_USE_SELECTED_WIFI_HOTSPOT";
            this.checkBoxUseSelectedWifiHotspot.CheckedChanged += new EventHandler(this.CheckBoxes_Changed);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 44);
            this.label1.Name = "label1";
            this.label1.TabIndex = 1;
            this.label1.Text = "_LB_POOL_OF_CONNECTIONS";
            // 
            // tabPageWisprAuth
            // 
            this.tabPageWisprAuth.Controls.Add(this.advancedSettingsDialog);
            this.tabPageWisprAuth.Name = "tabPageWisprAuth";
            this.tabPageWisprAuth.Text = "_LB_ADVANCED";
            // 
            // advancedSettingsDialog
            // 
            this.advancedSettingsDialog.Dock = DockStyle.Fill;
            this.advancedSettingsDialog.Name = "advancedSettingsDialog";
            this.advancedSettingsDialog.TabIndex = 0;
            // 
            // tabPageFavorites
            // 
            this.tabPageFavorites.Controls.Add(this.label2);
            this.tabPageFavorites.Controls.Add(this.checkedListBoxFavorites);
            this.tabPageFavorites.Name = "tabPageFavorites";
            this.tabPageFavorites.Text = "_LB_FAVORITES";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(16, 16);
            this.label2.Name = "label2";
            this.label2.Text = "_LB_FAVORITES_INFO";
            // 
            // checkedListBoxFavorites
            // 
            this.checkedListBoxFavorites.CheckOnClick = true;
            this.checkedListBoxFavorites.Location = new Point(16, 40);
            this.checkedListBoxFavorites.Name = "checkedListBoxFavorites";
            this.checkedListBoxFavorites.Size = new Size(430, 200);
            this.checkedListBoxFavorites.TabIndex = 0;
            this.checkedListBoxFavorites.ItemCheck += new ItemCheckEventHandler(this.CheckedListBoxFormat_Changed);
            // 
            // pictureBoxBigLogo
            // 
            this.pictureBoxBigLogo.Location = new Point(8, 8);
            this.pictureBoxBigLogo.Name = "pictureBoxBigLogo";
            this.pictureBoxBigLogo.Size = new Size(39, 40);
            this.pictureBoxBigLogo.TabStop = false;
            // 
            // labelBackTitle
            // 
            this.labelBackTitle.AutoSize = true;
            this.labelBackTitle.Font = new Font(this.Font, FontStyle.Bold);
            this.labelBackTitle.Location = new Point(56, 8);
            this.labelBackTitle.Name = "labelBackTitle";
            this.labelBackTitle.Text = "_LB_SMARTCONNECT_SETTINGS";
            // 
            // label4
            // 
            this.label4.Location = new Point(56, 28);
            this.label4.Name = "label4";
            this.label4.Size = new Size(428, 32);
            this.label4.Text = "_MG_SMARTCONNECT_SETTINGS";
            // 
            // easyLine2
            // 
            this.easyLine2.Location = new Point(8, 370);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new Size(476, 15);
            // 
            // buttonSave
            // 
            this.buttonSave.DialogResult = DialogResult.OK;
            this.buttonSave.Location = new Point(302, 390);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(88, 23);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Text = "_LB_SAVE";
            this.buttonSave.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(396, 390);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(88, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "_LB_CANCEL";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ConnectionSettingsDialog
            // 
            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(492, 422);
            this.Controls.Add(this.pictureBoxBigLogo);
            this.Controls.Add(this.labelBackTitle);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.darkTabControl);
            this.Controls.Add(this.easyLine2);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionSettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_LB_SMARTCONNECT_SETTINGS";
            this.darkTabControl.ResumeLayout(false);
            this.tabPageWireless.ResumeLayout(false);
            this.tabPageWireless.PerformLayout();
            this.tabPageWifiSecurity.ResumeLayout(false);
            this.tabPageWifiSecurity.PerformLayout();
            this.tabPageWisprAuth.ResumeLayout(false);
            this.tabPageFavorites.ResumeLayout(false);
            this.tabPageFavorites.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBigLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
