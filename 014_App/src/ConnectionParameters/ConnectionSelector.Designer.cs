using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JaldeVel;

namespace ConnectionParameters
{
    /// <summary>
    /// Userpane dealing with connection selection: new, copy/modify, predefined
    /// </summary>
    public partial class ConnectionSelector : System.Windows.Forms.UserControl
    {
        private ConnectionsEditorForm m_parent;
        private bool m_bConnectionsAvailable;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton radioButtonFastConnection;
        private System.Windows.Forms.RadioButton radioButtonStandardConnection;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton radioButtonUsePredefinedConnection;
        private System.Windows.Forms.RadioButton radioButtonCreateNewConnection;
        private System.Windows.Forms.RadioButton radioButtonCopyAndModify;
        private System.Windows.Forms.Label labelAddConnection;
        private System.Windows.Forms.PictureBox pictureBoxConnection;
        private EasyLine easyLine1;
        private System.Windows.Forms.Timer timerCheckDevice;

        public ConnectionSelector(ConnectionsEditorForm parent)
        {
            InitializeComponent();
            m_parent = parent;
            InitializeTexts();
        }

        private void CxnSelector_Load(object sender, EventArgs e)
        {
            timerCheckDevice.Enabled = true;
        }

        private void timerCheckDevice_Tick(object sender, EventArgs e)
        {
            if (m_parent.Device == null || !m_parent.Device.IsConnected)
            {
                this.radioButtonUsePredefinedConnection.Enabled = false;
                this.radioButtonCopyAndModify.Enabled = false;
                this.radioButtonCreateNewConnection.Checked = true;
                return;
            }
            this.radioButtonUsePredefinedConnection.Enabled = m_bConnectionsAvailable;
            this.radioButtonCopyAndModify.Enabled = m_bConnectionsAvailable;
        }

        private void radioButtonConnection_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonUsePredefinedConnection.Checked)
            {
                this.radioButtonFastConnection.Enabled = false;
                this.radioButtonStandardConnection.Enabled = false;
                m_parent.ConnectionMaker = ConnectionChoice.UsePredefined;
                return;
            }
            if (this.radioButtonCreateNewConnection.Checked)
            {
                if (this.radioButtonFastConnection.Checked)
                    m_parent.ConnectionMaker = ConnectionChoice.NewConnectionFast;
                else
                    m_parent.ConnectionMaker = ConnectionChoice.NewConnectionStandard;
                this.radioButtonFastConnection.Enabled = true;
                this.radioButtonStandardConnection.Enabled = true;
                return;
            }
            if (this.radioButtonCopyAndModify.Checked)
            {
                this.radioButtonFastConnection.Enabled = false;
                this.radioButtonStandardConnection.Enabled = false;
                m_parent.ConnectionMaker = ConnectionChoice.CopyAndModifyPredefined;
            }
        }

        private void radioButtonConnectionType_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonFastConnection.Checked)
            {
                m_parent.ConnectionMaker = ConnectionChoice.NewConnectionFast;
                return;
            }
            if (this.radioButtonStandardConnection.Checked)
                m_parent.ConnectionMaker = ConnectionChoice.NewConnectionStandard;
        }

        /// <summary>
        /// Gets or sets the background color of the whole CxnSelector Panel
        /// </summary>
        public System.Drawing.Color BackColorDlg
        {
            get { return this.BackColor; }
            set { this.BackColor = value; }
        }
        /// <summary>
        /// Gets whether it is possible to use a predefinet connection
        /// </summary>
        public bool ConnectionsAvailable 
        { 
            get { return m_bConnectionsAvailable; }
            set { m_bConnectionsAvailable = value;
                if (!m_bConnectionsAvailable)
                {
                    Connection = ConnectionChoice.NewConnectionFast;
                    radioButtonCopyAndModify.Enabled = false;
                    radioButtonUsePredefinedConnection.Enabled = false;
                    radioButtonCreateNewConnection.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Gets or Sets the selects connection
        /// </summary>
        public ConnectionChoice Connection
        {
            get 
            {
                if (this.radioButtonUsePredefinedConnection.Checked == true)
                {
                    return ConnectionChoice.UsePredefined;
                }
                if (this.radioButtonCreateNewConnection.Checked == true)
                {
                    if (this.radioButtonFastConnection.Checked == true)
                    {
                        return ConnectionChoice.NewConnectionFast;
                    }
                    else
                    {
                        return ConnectionChoice.NewConnectionStandard;
                    }
                }
                return ConnectionChoice.CopyAndModifyPredefined;
            }
            
            set 
            { 
                this.radioButtonFastConnection.Checked = true;
                m_parent.ConnectionMaker = value;
                this.radioButtonFastConnection.Enabled = false;
                this.radioButtonStandardConnection.Enabled = false;
                if (value == ConnectionChoice.UsePredefined)
                {
                    this.radioButtonUsePredefinedConnection.Checked = true;
                    return;
                }
                if (value == ConnectionChoice.NewConnectionFast)
                {
                    this.radioButtonFastConnection.Enabled = true;
                    this.radioButtonStandardConnection.Enabled = true;
                    this.radioButtonCreateNewConnection.Checked = true;
                    this.radioButtonFastConnection.Checked = true;
                    return;
                }
                if (value == ConnectionChoice.NewConnectionStandard)
                {
                    this.radioButtonFastConnection.Enabled = true;
                    this.radioButtonStandardConnection.Enabled = true;
                    this.radioButtonCreateNewConnection.Checked = true;
                    this.radioButtonStandardConnection.Checked = true;
                    return;
                }
                if (value == ConnectionChoice.CopyAndModifyPredefined)
                {
                    this.radioButtonCopyAndModify.Checked = true;
                    return;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.radioButtonFastConnection = new System.Windows.Forms.RadioButton();
            this.radioButtonStandardConnection = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioButtonUsePredefinedConnection = new System.Windows.Forms.RadioButton();
            this.radioButtonCreateNewConnection = new System.Windows.Forms.RadioButton();
            this.radioButtonCopyAndModify = new System.Windows.Forms.RadioButton();
            this.labelAddConnection = new System.Windows.Forms.Label();
            this.pictureBoxConnection = new System.Windows.Forms.PictureBox();
            this.easyLine1 = new EasyLine();
            this.timerCheckDevice = new System.Windows.Forms.Timer(this.components);
            this.timerCheckDevice.Tick += new System.EventHandler(this.timerCheckDevice_Tick);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonFastConnection
            // 
            this.radioButtonFastConnection.AutoSize = true;
            this.radioButtonFastConnection.Location = new System.Drawing.Point(16, 4);
            this.radioButtonFastConnection.Name = "radioButtonFastConnection";
            this.radioButtonFastConnection.Size = new System.Drawing.Size(154, 17);
            this.radioButtonFastConnection.TabIndex = 0;
            this.radioButtonFastConnection.TabStop = true;
            this.radioButtonFastConnection.Text = "_LB_FAST_CONNECTION";
            this.radioButtonFastConnection.UseVisualStyleBackColor = true;
            this.radioButtonFastConnection.CheckedChanged += new System.EventHandler(this.radioButtonConnectionType_CheckedChanged);
            // 
            // radioButtonStandardConnection
            // 
            this.radioButtonStandardConnection.AutoSize = true;
            this.radioButtonStandardConnection.Location = new System.Drawing.Point(16, 27);
            this.radioButtonStandardConnection.Name = "radioButtonStandardConnection";
            this.radioButtonStandardConnection.Size = new System.Drawing.Size(187, 17);
            this.radioButtonStandardConnection.TabIndex = 1;
            this.radioButtonStandardConnection.TabStop = true;
            this.radioButtonStandardConnection.Text = "_LB_STANDARD_CONNECTION";
            this.radioButtonStandardConnection.UseVisualStyleBackColor = true;
            this.radioButtonStandardConnection.CheckedChanged += new System.EventHandler(this.radioButtonConnectionType_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.radioButtonUsePredefinedConnection);
            this.panel1.Controls.Add(this.radioButtonCreateNewConnection);
            this.panel1.Controls.Add(this.radioButtonCopyAndModify);
            this.panel1.Location = new System.Drawing.Point(14, 177);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(472, 125);
            this.panel1.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButtonFastConnection);
            this.panel2.Controls.Add(this.radioButtonStandardConnection);
            this.panel2.Location = new System.Drawing.Point(23, 50);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(278, 47);
            this.panel2.TabIndex = 2;
            // 
            // radioButtonUsePredefinedConnection
            // 
            this.radioButtonUsePredefinedConnection.Location = new System.Drawing.Point(23, 3);
            this.radioButtonUsePredefinedConnection.Name = "radioButtonUsePredefinedConnection";
            this.radioButtonUsePredefinedConnection.Size = new System.Drawing.Size(270, 17);
            this.radioButtonUsePredefinedConnection.TabIndex = 0;
            this.radioButtonUsePredefinedConnection.TabStop = true;
            this.radioButtonUsePredefinedConnection.Text = "_LB_USE_PREDEFINED_CONNECTION";
            this.radioButtonUsePredefinedConnection.UseVisualStyleBackColor = true;
            this.radioButtonUsePredefinedConnection.CheckedChanged += new System.EventHandler(this.radioButtonConnection_CheckedChanged);
            // 
            // radioButtonCreateNewConnection
            // 
            this.radioButtonCreateNewConnection.Location = new System.Drawing.Point(23, 26);
            this.radioButtonCreateNewConnection.Name = "radioButtonCreateNewConnection";
            this.radioButtonCreateNewConnection.Size = new System.Drawing.Size(270, 17);
            this.radioButtonCreateNewConnection.TabIndex = 1;
            this.radioButtonCreateNewConnection.TabStop = true;
            this.radioButtonCreateNewConnection.Text = "_LB_CREATE_NEW_CONNECTION";
            this.radioButtonCreateNewConnection.UseVisualStyleBackColor = true;
            this.radioButtonCreateNewConnection.CheckedChanged += new System.EventHandler(this.radioButtonConnection_CheckedChanged);
            // 
            // radioButtonCopyAndModify
            // 
            this.radioButtonCopyAndModify.Location = new System.Drawing.Point(23, 102);
            this.radioButtonCopyAndModify.Name = "radioButtonCopyAndModify";
            this.radioButtonCopyAndModify.Size = new System.Drawing.Size(270, 17);
            this.radioButtonCopyAndModify.TabIndex = 3;
            this.radioButtonCopyAndModify.TabStop = true;
            this.radioButtonCopyAndModify.Text = "_LB_COPY_MODIFY_CONNECTION";
            this.radioButtonCopyAndModify.UseVisualStyleBackColor = true;
            this.radioButtonCopyAndModify.CheckedChanged += new System.EventHandler(this.radioButtonConnection_CheckedChanged);
            // 
            // labelAddConnection
            // 
            this.labelAddConnection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelAddConnection.Location = new System.Drawing.Point(68, 23);
            this.labelAddConnection.Name = "labelAddConnection";
            this.labelAddConnection.Size = new System.Drawing.Size(414, 118);
            this.labelAddConnection.TabIndex = 0;
            this.labelAddConnection.Text = "Blablabla...";
            // 
            // pictureBoxConnection
            // 
            this.pictureBoxConnection.Location = new System.Drawing.Point(14, 23);
            this.pictureBoxConnection.Name = "pictureBoxConnection";
            this.pictureBoxConnection.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxConnection.TabIndex = 10;
            this.pictureBoxConnection.TabStop = false;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.easyLine1.Caption = "";
            this.easyLine1.Location = new System.Drawing.Point(0, 159);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(499, 15);
            this.easyLine1.TabIndex = 1;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // CxnSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelAddConnection);
            this.Controls.Add(this.pictureBoxConnection);
            this.Name = "CxnSelector";
            this.Size = new System.Drawing.Size(500, 310);
            this.Load += new System.EventHandler(this.CxnSelector_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
