using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DORRITIX.Software.SystemTools.Log;
using JaldeVel;

namespace ConnectionParameters
{
    /// <summary>
    /// The userpane DeviceParameters manages/set the mobile's name and the voicemail number of the connection.
    /// </summary>
    public class DeviceParametersPanel : System.Windows.Forms.UserControl
    {
        private bool m_bNeedApply;
        private global::App.CallLists.PhoneBase m_phone;
        private System.ComponentModel.IContainer components;
        private EasyLine easyLine1;
        private System.Windows.Forms.Label labelConnection;
        private System.Windows.Forms.PictureBox pictureBoxDeviceParameters;
        private System.Windows.Forms.TextBox textBoxMobileName;
        private System.Windows.Forms.Label labelMobileName;
        private System.Windows.Forms.TextBox textBoxVoiceMail;
        private System.Windows.Forms.Label labelVoiceMail;

        /// <summary>
        /// The name and voice mail number of the phone, applied by ApplyParameters once the pane
        /// is validated.
        /// </summary>
        public DeviceParametersPanel(global::App.CallLists.PhoneBase iPhone)
        {
            InitializeComponent();
            m_phone = iPhone;
            m_devParamAttr = new Dictionary<string, DeviceParameterEntry>();
            App.Localization.ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this);
            textBoxMobileName.Text = iPhone.Name;
            textBoxVoiceMail.Text = iPhone.VoiceMailNumber;
        }

        public global::App.CallLists.PhoneBase Phone
        {
            get { return m_phone; }
        }

        public bool NeedApply
        {
            get { return m_bNeedApply; }
        }
        
        private IDictionary<string, DeviceParameterEntry> m_devParamAttr;

        /// <summary>
        /// Applies the informations entered in the control of the pane : mobile's name and/or voicemail num
        /// To a newly created connection
        /// </summary>
        public void ApplyParameters()
        {
            SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Info, "DeviceParameters.Apply.");
            foreach (DeviceParameterEntry paramAttr in m_devParamAttr.Values)
            {
                paramAttr.DevicePhone.Name = paramAttr.mobileName;
                if (paramAttr.DevicePhone.VoiceMailNumber != paramAttr.voiceMail)
                    paramAttr.DevicePhone.VoiceMailNumber = paramAttr.voiceMail;
                paramAttr.DevicePhone.Disconnect();
            }
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            foreach (char c in textBoxVoiceMail.Text.ToCharArray())
            {
                if (!"+,0123456789*#ABCD".Contains(c.ToString()))
                {
                    textBoxVoiceMail.Text = textBoxVoiceMail.Text.Remove(textBoxVoiceMail.Text.IndexOf(c), 1);
                    return;
                }
            }
            textBoxVoiceMail.Select(textBoxVoiceMail.Text.Length, 0);
        }

        private void DeviceParameters_Validating(object sender, CancelEventArgs e)
        {
            if (!m_devParamAttr.ContainsKey(m_phone.Name))
                m_devParamAttr.Add(m_phone.Name, 
                    new DeviceParameterEntry(m_phone, textBoxMobileName.Text, textBoxVoiceMail.Text));
            else
                m_devParamAttr[m_phone.Name] =  
                    new DeviceParameterEntry(m_phone, textBoxMobileName.Text, textBoxVoiceMail.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelConnection = new System.Windows.Forms.Label();
            this.pictureBoxDeviceParameters = new System.Windows.Forms.PictureBox();
            this.textBoxMobileName = new System.Windows.Forms.TextBox();
            this.labelMobileName = new System.Windows.Forms.Label();
            this.textBoxVoiceMail = new System.Windows.Forms.TextBox();
            this.labelVoiceMail = new System.Windows.Forms.Label();
            this.easyLine1 = new EasyLine();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeviceParameters)).BeginInit();
            this.SuspendLayout();
            // 
            // labelConnection
            // 
            this.labelConnection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelConnection.Location = new System.Drawing.Point(77, 37);
            this.labelConnection.Name = "labelConnection";
            this.labelConnection.Size = new System.Drawing.Size(264, 20);
            this.labelConnection.TabIndex = 30;
            this.labelConnection.Text = "_LB_DEVICE_PARAMETERS_INFOS";
            // 
            // pictureBoxDeviceParameters
            // 
            this.pictureBoxDeviceParameters.Location = new System.Drawing.Point(24, 27);
            this.pictureBoxDeviceParameters.Name = "pictureBoxDeviceParameters";
            this.pictureBoxDeviceParameters.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxDeviceParameters.TabIndex = 31;
            this.pictureBoxDeviceParameters.TabStop = false;
            // 
            // textBoxMobileName
            // 
            this.textBoxMobileName.Location = new System.Drawing.Point(230, 72);
            this.textBoxMobileName.MaxLength = 26;
            this.textBoxMobileName.Name = "textBoxMobileName";
            this.textBoxMobileName.Size = new System.Drawing.Size(139, 20);
            this.textBoxMobileName.TabIndex = 33;
            // 
            // labelMobileName
            // 
            this.labelMobileName.AutoSize = true;
            this.labelMobileName.Location = new System.Drawing.Point(21, 75);
            this.labelMobileName.Name = "labelMobileName";
            this.labelMobileName.Size = new System.Drawing.Size(109, 13);
            this.labelMobileName.TabIndex = 34;
            this.labelMobileName.Text = "_LB_MOBILE_NAME";
            // 
            // textBoxVoiceMail
            // 
            this.textBoxVoiceMail.Location = new System.Drawing.Point(230, 96);
            this.textBoxVoiceMail.MaxLength = 15;
            this.textBoxVoiceMail.Name = "textBoxVoiceMail";
            this.textBoxVoiceMail.Size = new System.Drawing.Size(139, 20);
            this.textBoxVoiceMail.TabIndex = 36;
            this.textBoxVoiceMail.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // labelVoiceMail
            // 
            this.labelVoiceMail.AutoSize = true;
            this.labelVoiceMail.Location = new System.Drawing.Point(21, 99);
            this.labelVoiceMail.Name = "labelVoiceMail";
            this.labelVoiceMail.Size = new System.Drawing.Size(120, 13);
            this.labelVoiceMail.TabIndex = 35;
            this.labelVoiceMail.Text = "_LB_VOICEMAIL_NUM";
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.easyLine1.Caption = "_LB_DEVICE_SETTINGS";
            this.easyLine1.Location = new System.Drawing.Point(2, 4);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(430, 15);
            this.easyLine1.TabIndex = 32;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // DeviceParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxVoiceMail);
            this.Controls.Add(this.labelVoiceMail);
            this.Controls.Add(this.textBoxMobileName);
            this.Controls.Add(this.labelMobileName);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.labelConnection);
            this.Controls.Add(this.pictureBoxDeviceParameters);
            this.Name = "DeviceParameters";
            this.Size = new System.Drawing.Size(434, 280);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.DeviceParameters_Validating);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeviceParameters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The structure to contain what need to be done to a new connection 
        /// (rename + voicemail parameter)
        /// </summary>
        private struct DeviceParameterEntry
        {
            /// <summary>
            /// The concerned phone
            /// </summary>
            public global::App.CallLists.PhoneBase DevicePhone;
            /// <summary>
            /// The new connection name
            /// </summary>
            public string mobileName;
            /// <summary>
            /// The new voicemail number of the connection
            /// </summary>
            public string voiceMail;
            /// <summary>
            /// The structure's constructor
            /// </summary>
            /// <param name="phone">The new connection concerned</param>
            /// <param name="name">Its new name</param>
            /// <param name="voicemail">Its new voicemail num</param>
            public DeviceParameterEntry(global::App.CallLists.PhoneBase phone, string name, string voicemail)
            {
                this.DevicePhone = phone;
                this.mobileName = name;
                this.voiceMail = voicemail;
            }
        }
    }
}
