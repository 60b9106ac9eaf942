/*
 * A WinForms panel for a device's debug settings: a drop-down list picks the synchronisation
 * protocol, a check box sets the AT log viewer, and a third group holds a disabled discovery check
 * box and a forced COM port number from 0 to 255. The panel tracks whether the selected protocol
 * differs from the stored protocol in m_protocol, and reports that and the log viewer flag through
 * its Changed properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ConnectionParameters
{
    /// <summary>
    /// UI user control that operates on the debug settings of the device. 
    /// Is this device to be synchronised via AT or SyncML
    /// </summary>
    public partial class DebugSettingsPanel : UserControl
    {

        /// <summary>
        /// The values are read by casting cbxSync.SelectedIndex, so their order must match the
        /// order of the drop-down items: index 0 is SyncAT and index 1 is SyncML.
        /// </summary>
        public enum SyncProtocol
        {
            SyncAT,
            SyncML
        }

        /// <summary>
        /// Gets if the protocol or the AT log viewer setting was changed
        /// </summary>
        public bool Changed
        {
            get
            {
                // True as soon as either flag is set, so callers can test this one property before
                // checking each setting.
                return syncProtocolChanged || setATLogViewerChanged;
            }
        }

        /// <summary>
        /// If the protocol was changed
        /// </summary>
        public bool SyncProtocolChanged
        {
            get
            {
                return syncProtocolChanged;
            }
        }

        /// <summary>
        /// Which protocol is selected
        /// </summary>
        public SyncProtocol SynchronizationProtocol
        {
            get
            {
                // With no item selected, SelectedIndex is -1 and the cast gives a value that is
                // not a named member of the enum.
                return (SyncProtocol)this.cbxSync.SelectedIndex;
            }
        }

        public bool SetATLogViewerChanged
        {
            get
            {
                return this.setATLogViewerChanged;
            }
        }

        private bool syncProtocolChanged = false;
        private bool setATLogViewerChanged = false;
        /// <summary>
        /// Baseline protocol that the selection is compared against. It stays SyncAT, the enum
        /// default 0, unless something assigns it.
        /// </summary>
        private SyncProtocol m_protocol;

        private System.ComponentModel.IContainer components;
        private EasyLine elDebugSettings;
        private Label lbDebugSettigsInfo;
        private PictureBox pictureBoxChangePinCode;
        private GroupBox groupBox1;
        private ComboBox cbxSync;
        private GroupBox groupBox2;
        private CheckBox cbSetATLogViewer;
        private GroupBox groupBox3;
        private Label label1;
        private CheckBox cbUseDiscovery;
        private NumericUpDown nudForceComPort;

        public DebugSettingsPanel()
        {
            this.InitializeComponent();
        }

        #region event handlers
        private void cbxSync_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The flag is recomputed on every selection, so picking the original entry again
            // clears it. Example: with m_protocol SyncAT (0), choosing index 1 sets it to true and
            // choosing index 0 again sets it back to false.
            this.syncProtocolChanged = (int)this.m_protocol != this.cbxSync.SelectedIndex;
        }

        private void cbUseDiscovery_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void nudForceComPort_ValueChanged(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// The components container is disposed only on an explicit Dispose call and only when it
        /// exists. Base control cleanup runs in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls with layout suspended and resumes it at the end. The COM port
        /// box gets Maximum 255 and keeps the NumericUpDown default minimum of 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbDebugSettigsInfo = new Label();
            this.pictureBoxChangePinCode = new PictureBox();
            this.groupBox1 = new GroupBox();
            this.cbxSync = new ComboBox();
            this.groupBox2 = new GroupBox();
            this.cbSetATLogViewer = new CheckBox();
            this.groupBox3 = new GroupBox();
            this.nudForceComPort = new NumericUpDown();
            this.label1 = new Label();
            this.cbUseDiscovery = new CheckBox();
            this.elDebugSettings = new EasyLine();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxChangePinCode).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudForceComPort).BeginInit();
            this.SuspendLayout();
            // 
            // lbDebugSettigsInfo
            // 
            this.lbDebugSettigsInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbDebugSettigsInfo.Location = new Point(79, 26);
            this.lbDebugSettigsInfo.Name = "lbDebugSettigsInfo";
            this.lbDebugSettigsInfo.Size = new Size(301, 37);
            this.lbDebugSettigsInfo.TabIndex = 33;
            this.lbDebugSettigsInfo.Text = "_LB_DEBUG_SETTINGS_INFOS";
            // 
            // pictureBoxChangePinCode
            // 
            this.pictureBoxChangePinCode.Location = new Point(15, 23);
            this.pictureBoxChangePinCode.Name = "pictureBoxChangePinCode";
            this.pictureBoxChangePinCode.Size = new Size(39, 40);
            this.pictureBoxChangePinCode.TabIndex = 34;
            this.pictureBoxChangePinCode.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxSync);
            this.groupBox1.Location = new Point(15, 66);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(365, 54);
            this.groupBox1.TabIndex = 35;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "_LB_DEBUG_SETTINGS_GP1";
            // 
            // cbxSync
            // 
            this.cbxSync.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxSync.FormattingEnabled = true;
            this.cbxSync.Location = new Point(9, 19);
            this.cbxSync.Name = "cbxSync";
            this.cbxSync.Size = new Size(309, 21);
            this.cbxSync.TabIndex = 0;
            this.cbxSync.SelectedIndexChanged += new EventHandler(this.cbxSync_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbSetATLogViewer);
            this.groupBox2.Location = new Point(15, 126);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(365, 50);
            this.groupBox2.TabIndex = 36;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "_LB_DEBUG_SETTINGS_GP2";
            // 
            // cbSetATLogViewer
            // 
            this.cbSetATLogViewer.AutoSize = true;
            this.cbSetATLogViewer.Location = new Point(9, 22);
            this.cbSetATLogViewer.Name = "cbSetATLogViewer";
            this.cbSetATLogViewer.Size = new Size(169, 17);
            this.cbSetATLogViewer.TabIndex = 0;
            this.cbSetATLogViewer.Text = "_LB_SET_AT_LOG_VIEWER";
            this.cbSetATLogViewer.UseVisualStyleBackColor = true;
            this.cbSetATLogViewer.CheckedChanged += new EventHandler(this.cbSetATLogViewer_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.nudForceComPort);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.cbUseDiscovery);
            this.groupBox3.Location = new Point(15, 182);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(365, 80);
            this.groupBox3.TabIndex = 36;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "_LB_DEBUG_SETTINGS_GP3";
            // 
            // nudForceComPort
            // 
            this.nudForceComPort.Location = new Point(265, 49);
            this.nudForceComPort.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudForceComPort.Name = "nudForceComPort";
            this.nudForceComPort.Size = new Size(53, 20);
            this.nudForceComPort.TabIndex = 1;
            this.nudForceComPort.ValueChanged += new EventHandler(this.nudForceComPort_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 51);
            this.label1.Name = "label1";
            this.label1.Size = new Size(134, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "_LB_FORCE_COM_PORT";
            // 
            // cbUseDiscovery
            // 
            this.cbUseDiscovery.AutoSize = true;
            this.cbUseDiscovery.Enabled = false;
            this.cbUseDiscovery.Location = new Point(9, 25);
            this.cbUseDiscovery.Name = "cbUseDiscovery";
            this.cbUseDiscovery.Size = new Size(141, 17);
            this.cbUseDiscovery.TabIndex = 0;
            this.cbUseDiscovery.Text = "_LB_USE_DISCOVERY";
            this.cbUseDiscovery.UseVisualStyleBackColor = true;
            this.cbUseDiscovery.CheckedChanged += new EventHandler(this.cbUseDiscovery_CheckedChanged);
            // 
            // elDebugSettings
            // 
            this.elDebugSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.elDebugSettings.Caption = "_LB_DEBUG_SETTINGS";
            this.elDebugSettings.Location = new Point(3, 3);
            this.elDebugSettings.Name = "elDebugSettings";
            this.elDebugSettings.Size = new Size(393, 15);
            this.elDebugSettings.TabIndex = 32;
            this.elDebugSettings.TitleLeftSpace = 0;
            // 
            // DebugSettingsPanel
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.elDebugSettings);
            this.Controls.Add(this.lbDebugSettigsInfo);
            this.Controls.Add(this.pictureBoxChangePinCode);
            this.Name = "DebugSettings";
            this.Size = new Size(399, 307);
            this.Load += new EventHandler(this.DebugSettingsPanel_Load);
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxChangePinCode).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudForceComPort).EndInit();
            this.ResumeLayout(false);
        }
    }
}
