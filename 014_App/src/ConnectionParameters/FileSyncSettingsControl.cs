/*
 * A settings panel for phone files that shows file options and a three-way update mode (automatic,
 * ask, manual). The radio button handlers set or read UpdateMode and pass it to the parent
 * SettingsForm, which saves it only while that form reports a connection.
 * DisplayHiddenFilesOrFoldersHasChanged compares the hidden-files checkbox with a stored starting
 * value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using B;

using App.CallLists;
namespace ConnectionParameters
{
	public partial class FileSyncSettingsControl : UserControl
	{
		private SettingsForm settings;
		private PhoneBase connectedPhone;
		/// <summary>
		/// Baseline for DisplayHiddenFilesOrFoldersHasChanged.
		/// </summary>
		private bool initialDisplayHiddenFiles;
		
		#region Designer Fields
		private IContainer components = null;
		private PictureBox pictureBoxFiles;
		private EasyLine easyLine1;
		private CheckBox checkBoxCheckFormat;
		private RadioButton radioButtonAskUser;
		private RadioButton radioButtonManual;
		private Label labelUpdateMode;
		private RadioButton radioButtonAutomatic;
		private PictureBox pictureBoxSync;
		private EasyLine easyLine2;
		private CheckBox checkBoxDisplayHiddenFiles;
		#endregion Designer Fields

		public FileSyncSettingsControl( SettingsForm parent, PhoneBase phone )
		{
			InitializeComponent();

			settings = parent;
			connectedPhone = phone;
			
			// Called last, once the controls exist and both fields are set.
			LoadFilesSettings();
		}

		private void fireSettingsChanged()
		{
			// With no connection nothing is saved, and the choice lives only in the radio buttons.
			if( settings.IsConnected() )
				settings.SaveUpdateMode( UpdateMode, SettingsForm.SettingsPage.PhoneFiles );
		}

		private void radioButtonAutomatic_MouseUp( object sender, MouseEventArgs e )
		{
			// A mouse click can raise both MouseUp and Click, so the mode may be saved twice.
			UpdateMode = ConfirmationMode.Automatic;
			fireSettingsChanged();
		}

		private void radioButtonAskUser_MouseUp( object sender, MouseEventArgs e )
		{
			UpdateMode = ConfirmationMode.AskUser;
			fireSettingsChanged();
		}

		private void radioButtonManual_MouseUp( object sender, MouseEventArgs e )
		{
			UpdateMode = ConfirmationMode.Manual;
			fireSettingsChanged();
		}

		/// <summary>
		/// Click is also raised when a button is chosen with the keyboard.
		/// </summary>
		private void radioButtonMode_Click( object sender, System.EventArgs e )
		{
			fireSettingsChanged();
		}

		public ConfirmationMode UpdateMode
		{
			get
			{
				// If no button is checked, this reads as Manual.
				if ( radioButtonAutomatic.Checked )
					return ConfirmationMode.Automatic;
				else if ( radioButtonAskUser.Checked )
					return ConfirmationMode.AskUser;				
				return ConfirmationMode.Manual;
			}
			set
			{
				// Any value other than Automatic or AskUser checks Manual.
				if ( value == ConfirmationMode.Automatic )
					radioButtonAutomatic.Checked = true;
				else if ( value == ConfirmationMode.AskUser )
					radioButtonAskUser.Checked = true;
				else
					radioButtonManual.Checked = true;
			}
		}

		public bool DisplayHiddenFilesOrFoldersHasChanged
		{
			// For example, a stored false and a now-checked box give true.
			get { return initialDisplayHiddenFiles != checkBoxDisplayHiddenFiles.Checked; }
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBoxFiles = new System.Windows.Forms.PictureBox();
			this.checkBoxCheckFormat = new System.Windows.Forms.CheckBox();
			this.radioButtonAskUser = new System.Windows.Forms.RadioButton();
			this.radioButtonManual = new System.Windows.Forms.RadioButton();
			this.labelUpdateMode = new System.Windows.Forms.Label();
			this.radioButtonAutomatic = new System.Windows.Forms.RadioButton();
			this.pictureBoxSync = new System.Windows.Forms.PictureBox();
			this.easyLine2 = new EasyLine();
			this.easyLine1 = new EasyLine();
			this.checkBoxDisplayHiddenFiles = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFiles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSync)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxFiles
			// 
			this.pictureBoxFiles.Location = new System.Drawing.Point(19, 23);
			this.pictureBoxFiles.Name = "pictureBoxFiles";
			this.pictureBoxFiles.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxFiles.TabIndex = 12;
			this.pictureBoxFiles.TabStop = false;
			// 
			// checkBoxCheckFormat
			// 
			this.checkBoxCheckFormat.AutoSize = true;
			this.checkBoxCheckFormat.Location = new System.Drawing.Point(77, 23);
			this.checkBoxCheckFormat.Name = "checkBoxCheckFormat";
			this.checkBoxCheckFormat.Size = new System.Drawing.Size(166, 17);
			this.checkBoxCheckFormat.TabIndex = 2;
			this.checkBoxCheckFormat.Text = "_LB_CHECK_FILE_FORMAT";
			this.checkBoxCheckFormat.UseVisualStyleBackColor = true;
			// 
			// radioButtonAskUser
			// 
			this.radioButtonAskUser.AutoSize = true;
			this.radioButtonAskUser.Location = new System.Drawing.Point(77, 147);
			this.radioButtonAskUser.Name = "radioButtonAskUser";
			this.radioButtonAskUser.Size = new System.Drawing.Size(71, 17);
			this.radioButtonAskUser.TabIndex = 6;
			this.radioButtonAskUser.TabStop = true;
			this.radioButtonAskUser.Text = "_LB_ASK";
			this.radioButtonAskUser.UseVisualStyleBackColor = true;
			this.radioButtonAskUser.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonAskUser_MouseUp);
			this.radioButtonAskUser.Click += new System.EventHandler(this.radioButtonMode_Click);
			// 
			// radioButtonManual
			// 
			this.radioButtonManual.AutoSize = true;
			this.radioButtonManual.Location = new System.Drawing.Point(77, 170);
			this.radioButtonManual.Name = "radioButtonManual";
			this.radioButtonManual.Size = new System.Drawing.Size(95, 17);
			this.radioButtonManual.TabIndex = 7;
			this.radioButtonManual.TabStop = true;
			this.radioButtonManual.Text = "_LB_MANUAL";
			this.radioButtonManual.UseVisualStyleBackColor = true;
			this.radioButtonManual.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonManual_MouseUp);
			this.radioButtonManual.Click += new System.EventHandler(this.radioButtonMode_Click);
			// 
			// labelUpdateMode
			// 
			this.labelUpdateMode.AutoSize = true;
			this.labelUpdateMode.Location = new System.Drawing.Point(74, 101);
			this.labelUpdateMode.Name = "labelUpdateMode";
			this.labelUpdateMode.Size = new System.Drawing.Size(161, 13);
			this.labelUpdateMode.TabIndex = 4;
			this.labelUpdateMode.Text = "_LB_SELECT_UPDATE_MODE";
			// 
			// radioButtonAutomatic
			// 
			this.radioButtonAutomatic.AutoSize = true;
			this.radioButtonAutomatic.Location = new System.Drawing.Point(77, 124);
			this.radioButtonAutomatic.Name = "radioButtonAutomatic";
			this.radioButtonAutomatic.Size = new System.Drawing.Size(80, 17);
			this.radioButtonAutomatic.TabIndex = 5;
			this.radioButtonAutomatic.TabStop = true;
			this.radioButtonAutomatic.Text = "_LB_AUTO";
			this.radioButtonAutomatic.UseVisualStyleBackColor = true;
			this.radioButtonAutomatic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonAutomatic_MouseUp);
			this.radioButtonAutomatic.Click += new System.EventHandler(this.radioButtonMode_Click);
			// 
			// pictureBoxSync
			// 
			this.pictureBoxSync.Location = new System.Drawing.Point(19, 101);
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
			this.easyLine2.Location = new System.Drawing.Point(2, 80);
			this.easyLine2.Name = "easyLine2";
			this.easyLine2.Size = new System.Drawing.Size(430, 15);
			this.easyLine2.TabIndex = 3;
			this.easyLine2.TitleLeftSpace = 0;
			// 
			// easyLine1
			// 
			this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine1.Caption = "_LB_FILES_SETTINGS";
			this.easyLine1.Location = new System.Drawing.Point(2, 2);
			this.easyLine1.Name = "easyLine1";
			this.easyLine1.Size = new System.Drawing.Size(430, 15);
			this.easyLine1.TabIndex = 0;
			this.easyLine1.TitleLeftSpace = 0;
			// 
			// checkBoxDisplayHiddenFiles
			// 
			this.checkBoxDisplayHiddenFiles.AutoSize = true;
			this.checkBoxDisplayHiddenFiles.Location = new System.Drawing.Point(77, 46);
			this.checkBoxDisplayHiddenFiles.Name = "f_cbDisplayHiddenFiles";
			this.checkBoxDisplayHiddenFiles.Size = new System.Drawing.Size(179, 17);
			this.checkBoxDisplayHiddenFiles.TabIndex = 2;
			this.checkBoxDisplayHiddenFiles.Text = "_LB_DISPLAY_HIDDEN_FILES";
			this.checkBoxDisplayHiddenFiles.UseVisualStyleBackColor = true;
			// 
			// Files
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.radioButtonAskUser);
			this.Controls.Add(this.radioButtonManual);
			this.Controls.Add(this.labelUpdateMode);
			this.Controls.Add(this.radioButtonAutomatic);
			this.Controls.Add(this.pictureBoxSync);
			this.Controls.Add(this.easyLine2);
			this.Controls.Add(this.checkBoxDisplayHiddenFiles);
			this.Controls.Add(this.checkBoxCheckFormat);
			this.Controls.Add(this.pictureBoxFiles);
			this.Controls.Add(this.easyLine1);
			this.Name = "Files";
			this.Size = new System.Drawing.Size(434, 290);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFiles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSync)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
