/*
 * Lets the user pick a PIM for events and an update mode. It flags changes to the PIM combo box
 * and saves the update mode to the owning SettingsForm as soon as a radio button is chosen.
 * UpdateMode maps the three radio buttons to ConfirmationMode values, and both mouse and keyboard
 * selections end in SaveUpdateMode, which saves only while the form reports a connection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace ConnectionParameters
{
	public partial class PimEventSettings : UserControl
	{
        #region Data
        private SettingsForm mSettingDialog;
        private bool mPimChanged = false;
		private System.ComponentModel.IContainer components = null;
        private RadioButton radioButtonAskUser;
        private RadioButton radioButtonManual;
        private Label labelUpdateMode;
        private RadioButton radioButtonAutomatic;
        private PictureBox pictureBoxSync;
        private EasyLine easyLine2;
        private EasyLine easyLine1;
        private ComboBox comboBoxLocalEventPim;
        private Label labelEvents;
        private PictureBox pictureBoxEvents;
		#endregion
        #region Constructor

        public PimEventSettings(SettingsForm settingDialog)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
            // Never null-checked: SaveUpdateMode dereferences it on the first mode selection, so
            // the constructor needs a real SettingsForm.
            mSettingDialog = settingDialog;
            LoadResource();
        } 
        #endregion

        public bool PimChanged
        {
            get { return mPimChanged; }
        }

        #region Events handling
        private void PimChanged_Handler(object sender, EventArgs e)
        {
            // SelectedIndexChanged is also raised when code changes the selection, so this flag
            // can be set without user action, and it is never cleared here.
            mPimChanged = true;
        }
        #endregion

        #region Update Mode
        private void SaveUpdateMode()
        {
            // When disconnected the choice is dropped rather than queued, though the radio buttons
            // still show it.
            if (mSettingDialog.IsConnected())
                mSettingDialog.SaveUpdateMode(UpdateMode, SettingsForm.SettingsPage.PhoneEvents);

        }
        public ConfirmationMode UpdateMode
        {
            get
            {
                // Falls through to Manual whenever neither Automatic nor AskUser is checked,
                // including when no button is checked yet.
                if (radioButtonAutomatic.Checked) return ConfirmationMode.Automatic;
                else if (radioButtonAskUser.Checked) return ConfirmationMode.AskUser;
                else return ConfirmationMode.Manual;
            }
            set
            {
                // Any value other than Automatic or AskUser checks Manual; checking one radio
                // button unchecks the others in its container.
                if (value == ConfirmationMode.Automatic) radioButtonAutomatic.Checked = true;
                else if (value == ConfirmationMode.AskUser) radioButtonAskUser.Checked = true;
                else radioButtonManual.Checked = true;
            }
        }

        /// <summary>
        /// Event handler for the MouseUp event
        /// </summary>
        private void radioButtonMode_3_MouseUp(object sender, MouseEventArgs e)
        {
            // These handlers hang off MouseUp, not CheckedChanged; keyboard choices are saved by the Click handler.
            // Setting UpdateMode in code changes the buttons without saving.
            UpdateMode = ConfirmationMode.Automatic;
            // SaveUpdateMode reads UpdateMode back from the buttons, so the button is checked
            // first.
            SaveUpdateMode();
        }

        /// <summary>
        /// Event handler for the MouseUp event
        /// </summary>
        private void radioButtonMode_1_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateMode = ConfirmationMode.AskUser;
            SaveUpdateMode();
        }

        /// <summary>
        /// Event handler for the MouseUp event
        /// </summary>
        private void radioButtonMode_2_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateMode = ConfirmationMode.Manual;
            SaveUpdateMode(); 
        }

        /// <summary>
        /// Event handler for the Click event, also raised when a button is chosen with the keyboard
        /// </summary>
        private void radioButtonMode_Click(object sender, EventArgs e)
        {
            // A mouse choice raises both Click and MouseUp, so SaveUpdateMode runs twice for it.
            SaveUpdateMode();
        }

        #endregion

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
            this.radioButtonAskUser = new System.Windows.Forms.RadioButton();
            this.radioButtonManual = new System.Windows.Forms.RadioButton();
            this.labelUpdateMode = new System.Windows.Forms.Label();
            this.radioButtonAutomatic = new System.Windows.Forms.RadioButton();
            this.pictureBoxSync = new System.Windows.Forms.PictureBox();
            this.easyLine2 = new EasyLine();
            this.easyLine1 = new EasyLine();
            this.comboBoxLocalEventPim = new System.Windows.Forms.ComboBox();
            this.labelEvents = new System.Windows.Forms.Label();
            this.pictureBoxEvents = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSync)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEvents)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonAskUser
            // 
            this.radioButtonAskUser.AutoSize = true;
            this.radioButtonAskUser.Location = new System.Drawing.Point(77, 144);
            this.radioButtonAskUser.Name = "radioButtonAskUser";
            this.radioButtonAskUser.Size = new System.Drawing.Size(71, 17);
            this.radioButtonAskUser.TabIndex = 3;
            this.radioButtonAskUser.TabStop = true;
            this.radioButtonAskUser.Text = "_LB_ASK";
            this.radioButtonAskUser.UseVisualStyleBackColor = true;
            this.radioButtonAskUser.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonMode_1_MouseUp);
            this.radioButtonAskUser.Click += new System.EventHandler(this.radioButtonMode_Click);
            // 
            // radioButtonManual
            // 
            this.radioButtonManual.AutoSize = true;
            this.radioButtonManual.Location = new System.Drawing.Point(77, 167);
            this.radioButtonManual.Name = "radioButtonManual";
            this.radioButtonManual.Size = new System.Drawing.Size(95, 17);
            this.radioButtonManual.TabIndex = 4;
            this.radioButtonManual.TabStop = true;
            this.radioButtonManual.Text = "_LB_MANUAL";
            this.radioButtonManual.UseVisualStyleBackColor = true;
            this.radioButtonManual.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonMode_2_MouseUp);
            this.radioButtonManual.Click += new System.EventHandler(this.radioButtonMode_Click);
            // 
            // labelUpdateMode
            // 
            this.labelUpdateMode.AutoSize = true;
            this.labelUpdateMode.Location = new System.Drawing.Point(74, 98);
            this.labelUpdateMode.Name = "labelUpdateMode";
            this.labelUpdateMode.Size = new System.Drawing.Size(161, 13);
            this.labelUpdateMode.TabIndex = 1;
            this.labelUpdateMode.Text = "_LB_SELECT_UPDATE_MODE";
            // 
            // radioButtonAutomatic
            // 
            this.radioButtonAutomatic.AutoSize = true;
            this.radioButtonAutomatic.Location = new System.Drawing.Point(77, 121);
            this.radioButtonAutomatic.Name = "radioButtonAutomatic";
            this.radioButtonAutomatic.Size = new System.Drawing.Size(80, 17);
            this.radioButtonAutomatic.TabIndex = 2;
            this.radioButtonAutomatic.TabStop = true;
            this.radioButtonAutomatic.Text = "_LB_AUTO";
            this.radioButtonAutomatic.UseVisualStyleBackColor = true;
            this.radioButtonAutomatic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonMode_3_MouseUp);
            this.radioButtonAutomatic.Click += new System.EventHandler(this.radioButtonMode_Click);
            // 
            // pictureBoxSync
            // 
            this.pictureBoxSync.Location = new System.Drawing.Point(19, 98);
            this.pictureBoxSync.Name = "pictureBoxSync";
            this.pictureBoxSync.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxSync.TabIndex = 20;
            this.pictureBoxSync.TabStop = false;
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "_LB_SYNCHRONIZATION_TITLE";
            this.easyLine2.Location = new System.Drawing.Point(2, 77);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(430, 15);
            this.easyLine2.TabIndex = 0;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_EVENTS_SETTINGS";
            this.easyLine1.Location = new System.Drawing.Point(3, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(429, 15);
            this.easyLine1.TabIndex = 21;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // comboBoxLocalEventPim
            // 
            this.comboBoxLocalEventPim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLocalEventPim.FormattingEnabled = true;
            this.comboBoxLocalEventPim.Location = new System.Drawing.Point(77, 42);
            this.comboBoxLocalEventPim.Name = "comboBoxLocalEventPim";
            this.comboBoxLocalEventPim.Size = new System.Drawing.Size(194, 21);
            this.comboBoxLocalEventPim.TabIndex = 23;
            this.comboBoxLocalEventPim.SelectedIndexChanged += new System.EventHandler(this.PimChanged_Handler);
            // 
            // labelEvents
            // 
            this.labelEvents.AutoSize = true;
            this.labelEvents.Location = new System.Drawing.Point(74, 23);
            this.labelEvents.Name = "labelEvents";
            this.labelEvents.Size = new System.Drawing.Size(140, 13);
            this.labelEvents.TabIndex = 22;
            this.labelEvents.Text = "_LB_SELECT_EVENT_PIM";
            // 
            // pictureBoxEvents
            // 
            this.pictureBoxEvents.Location = new System.Drawing.Point(19, 23);
            this.pictureBoxEvents.Name = "pictureBoxEvents";
            this.pictureBoxEvents.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxEvents.TabIndex = 24;
            this.pictureBoxEvents.TabStop = false;
            // 
            // Events
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxLocalEventPim);
            this.Controls.Add(this.labelEvents);
            this.Controls.Add(this.pictureBoxEvents);
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.radioButtonAskUser);
            this.Controls.Add(this.radioButtonManual);
            this.Controls.Add(this.labelUpdateMode);
            this.Controls.Add(this.radioButtonAutomatic);
            this.Controls.Add(this.pictureBoxSync);
            this.Controls.Add(this.easyLine2);
            this.Name = "Events";
            this.Size = new System.Drawing.Size(434, 290);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSync)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEvents)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
