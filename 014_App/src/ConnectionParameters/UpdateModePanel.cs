/*
 * Page of three radio buttons choosing how call history updates are confirmed. The panel
 * subscribes ApplyCallsSyncMode to the parent form's OnApplySettings on construction and removes
 * it in its finalizer. It also saves the mode at once through the parent whenever the user clicks
 * a button while connected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using JaldeVel;

using ConnectionParameters;

namespace ConnectionParameters
{
	public partial class UpdateModePanel :  UserControl
	{
		private SettingsForm m_parentSettings;
		private IContainer components;
		private RadioButton radioButtonAskUser;
		private RadioButton radioButtonManual;
		private Label labelUpdateMode;
		private RadioButton radioButtonAutomatic;
		private PictureBox pictureBoxSync;

		private EasyLine easyLine2;
		private Label labelSyncTitle;

		public UpdateModePanel(SettingsForm parentSettings)
		{
			m_parentSettings=parentSettings;
			m_parentSettings.OnApplySettings += new SettingsForm.ApplySettingsHandler(this.ApplyCallsSyncMode);
			InitializeComponent();
			this.Dock=DockStyle.Fill;
			LoadSettings();
		}
		~UpdateModePanel()
		{
			if (m_parentSettings!=null)
			{
				// A new delegate for the same instance and method compares equal, so this removes
				// the handler added in the constructor.
				m_parentSettings.OnApplySettings -= new SettingsForm.ApplySettingsHandler(this.ApplyCallsSyncMode);
			}
		}
		public ConfirmationMode UpdateMode
		{
			get
			{
				if (radioButtonAutomatic.Checked)
				{
					return ConfirmationMode.Automatic;
				}
				else if (radioButtonAskUser.Checked)
				{
					return ConfirmationMode.AskUser;
				}
				else
				{
					// With no button checked, the getter reports Manual.
					return ConfirmationMode.Manual;
				}
			}
			set
			{
				// All three are cleared first; any value outside the enum falls through to Manual
				// below.
				radioButtonAutomatic.Checked=radioButtonAskUser.Checked=radioButtonManual.Checked=false;
				switch(value)
				{
					case ConfirmationMode.Automatic:
						radioButtonAutomatic.Checked=true;
						break;
					case ConfirmationMode.AskUser:
						radioButtonAskUser.Checked=true;
						break;
					case ConfirmationMode.Manual:
					default:
						radioButtonManual.Checked=true;
						break;
				}
				this.Invalidate();
			}
		}
		/// <summary>
		/// Wired to Click rather than CheckedChanged, so setting UpdateMode from code saves
		/// nothing; only user clicks do.
		/// </summary>
		private void radioButtonUpdateMode_Click(object sender, System.EventArgs e)
		{
			if (m_parentSettings.IsConnected()==true)
			{
				m_parentSettings.SaveUpdateMode(UpdateMode, SettingsForm.SettingsPage.OutphoneCallsHistory); 
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.radioButtonAskUser = new System.Windows.Forms.RadioButton();
			this.radioButtonManual = new System.Windows.Forms.RadioButton();
			this.labelUpdateMode = new System.Windows.Forms.Label();
			this.radioButtonAutomatic = new System.Windows.Forms.RadioButton();
			this.pictureBoxSync = new System.Windows.Forms.PictureBox();
			this.labelSyncTitle = new System.Windows.Forms.Label();
			this.easyLine2 = new EasyLine();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSync)).BeginInit();
			this.SuspendLayout();
			// 
			// radioButtonAskUser
			// 
			this.radioButtonAskUser.AutoSize = true;
			this.radioButtonAskUser.Location = new System.Drawing.Point(77, 89);
			this.radioButtonAskUser.Name = "radioButtonAskUser";
			this.radioButtonAskUser.Size = new System.Drawing.Size(71, 17);
			this.radioButtonAskUser.TabIndex = 18;
			this.radioButtonAskUser.TabStop = true;
			this.radioButtonAskUser.Text = "_LB_ASK";
			this.radioButtonAskUser.UseVisualStyleBackColor = true;
			this.radioButtonAskUser.Click += new System.EventHandler(this.radioButtonUpdateMode_Click);
			// 
			// radioButtonManual
			// 
			this.radioButtonManual.AutoSize = true;
			this.radioButtonManual.Location = new System.Drawing.Point(77, 112);
			this.radioButtonManual.Name = "radioButtonManual";
			this.radioButtonManual.Size = new System.Drawing.Size(95, 17);
			this.radioButtonManual.TabIndex = 19;
			this.radioButtonManual.TabStop = true;
			this.radioButtonManual.Text = "_LB_MANUAL";
			this.radioButtonManual.UseVisualStyleBackColor = true;
			this.radioButtonManual.Click += new System.EventHandler(this.radioButtonUpdateMode_Click);
			// 
			// labelUpdateMode
			// 
			this.labelUpdateMode.AutoSize = true;
			this.labelUpdateMode.Location = new System.Drawing.Point(74, 43);
			this.labelUpdateMode.Name = "labelUpdateMode";
			this.labelUpdateMode.Size = new System.Drawing.Size(161, 13);
			this.labelUpdateMode.TabIndex = 16;
			this.labelUpdateMode.Text = "_LB_SELECT_UPDATE_MODE";
			// 
			// radioButtonAutomatic
			// 
			this.radioButtonAutomatic.AutoSize = true;
			this.radioButtonAutomatic.Location = new System.Drawing.Point(77, 66);
			this.radioButtonAutomatic.Name = "radioButtonAutomatic";
			this.radioButtonAutomatic.Size = new System.Drawing.Size(80, 17);
			this.radioButtonAutomatic.TabIndex = 17;
			this.radioButtonAutomatic.TabStop = true;
			this.radioButtonAutomatic.Text = "_LB_AUTO";
			this.radioButtonAutomatic.UseVisualStyleBackColor = true;
			this.radioButtonAutomatic.Click += new System.EventHandler(this.radioButtonUpdateMode_Click);
			// 
			// pictureBoxSync
			// 
			this.pictureBoxSync.Location = new System.Drawing.Point(19, 43);
			this.pictureBoxSync.Name = "pictureBoxSync";
			this.pictureBoxSync.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxSync.TabIndex = 20;
			this.pictureBoxSync.TabStop = false;
			// 
			// labelSyncTitle
			// 
			this.labelSyncTitle.AutoSize = true;
			this.labelSyncTitle.Location = new System.Drawing.Point(74, 21);
			this.labelSyncTitle.Name = "labelSyncTitle";
			this.labelSyncTitle.Size = new System.Drawing.Size(172, 13);
			this.labelSyncTitle.TabIndex = 21;
			this.labelSyncTitle.Text = "_LB_SYNCHRONIZATION_TITLE";
			// 
			// easyLine2
			// 
			this.easyLine2.Anchor = ((AnchorStyles)(((AnchorStyles.Top
				| AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.easyLine2.Caption = "_LB_CALLSHISTORY_CALLSHISTORY";
			this.easyLine2.Location = new System.Drawing.Point(3, 3);
			this.easyLine2.Name = "easyLine2";
			this.easyLine2.Size = new System.Drawing.Size(429, 15);
			this.easyLine2.TabIndex = 15;
			this.easyLine2.TitleLeftSpace = 0;
			// 
			// AppCallsHistory
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelSyncTitle);
			this.Controls.Add(this.radioButtonAskUser);
			this.Controls.Add(this.radioButtonManual);
			this.Controls.Add(this.labelUpdateMode);
			this.Controls.Add(this.radioButtonAutomatic);
			this.Controls.Add(this.pictureBoxSync);
			this.Controls.Add(this.easyLine2);
			this.Name = "AppCallsHistory";
			this.Size = new System.Drawing.Size(434, 290);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSync)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}
