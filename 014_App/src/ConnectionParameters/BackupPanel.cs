/*
 * Settings panel where the user picks separate target folders for photo backup and for file
 * backup, and whose two flags tell the caller which backups are on. The constructor builds the
 * designer controls, derives the photo flag from the device, calls LoadSettings, and only then
 * attaches the TextChanged handlers of both folder boxes, so text set while loading does not reach
 * them. Each browse button writes its chosen path into its box, which raises that box's
 * TextChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using App.CallLists;
namespace ConnectionParameters
{
	public partial class BackupPanel : System.Windows.Forms.UserControl
	{
		private global::App.CallLists.PhoneBase m_iPhone;
		private bool m_bPhotosBackup;
		private bool m_bFilesBackup;
		private IContainer components;
		private EasyLine easyLine1;
		private PictureBox pictureBoxPhotosBackup;
		private Label labelPhotosInfos;
		private Label labelPhotos;
		private Button buttonBrowsePhotosFolder;
		private TextBox textBoxPhotosTargetDirectory;
		private EasyLine easyLine2;
		private Label labelFiles;
		private Button buttonBrowseFilesFolder;
		private TextBox textBoxFilesTargetDirectory;
		private Label labelFilesInfos;
		private PictureBox pictureBoxFilesBackup;
		private ErrorProvider errorProvider;

		public BackupPanel(global::Drivers.IDevice iPhone,bool photosBackup,bool filesBackup)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			m_iPhone=iPhone as global::App.CallLists.PhoneBase;
			// Photo backup stays off when the device is not a PhoneBase or when its check
			// fails, whatever the caller asked for.
			m_bPhotosBackup=photosBackup && m_iPhone!=null && m_iPhone.CanBackupPhotos;
			// Unlike the photo flag, this one is kept exactly as the caller gave it, with no
			// device check.
			m_bFilesBackup=filesBackup;
			LoadSettings();
			textBoxPhotosTargetDirectory.TextChanged+=new EventHandler(OnPhotosFolderChanged);
			textBoxFilesTargetDirectory.TextChanged+=new EventHandler(OnFilesFolderChanged);

		}

		private void buttonBrowseFilesFolder_Click(object sender,System.EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog=new FolderBrowserDialog();
			// The dialog tree is rooted at My Computer and opens on the user's Personal folder
			// each time, not on the path already typed in the box.
			folderBrowserDialog.RootFolder=System.Environment.SpecialFolder.MyComputer;
			folderBrowserDialog.SelectedPath=System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			if (folderBrowserDialog.ShowDialog(this)==DialogResult.OK)
			{
				// Only an OK result changes the box; cancelling leaves the current path as it was.
				textBoxFilesTargetDirectory.Text=folderBrowserDialog.SelectedPath;
			}
		}

		private void buttonBrowsePhotosFolder_Click(object sender,System.EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog=new FolderBrowserDialog();
			folderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
			folderBrowserDialog.SelectedPath=System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			if (folderBrowserDialog.ShowDialog(this)==DialogResult.OK)
			{
				textBoxPhotosTargetDirectory.Text=folderBrowserDialog.SelectedPath;
			}
		}


		public bool HasPhotosBackup
		{
			get {return m_bPhotosBackup;}
			// The setter stores the value as given, bypassing the device check that the
			// constructor applies to the photo flag.
			set {m_bPhotosBackup=value;}
		}

		public bool HasFilesBackup
		{
			get {return m_bFilesBackup;}
			set {m_bFilesBackup=value;}
		}

		#region Control management code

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
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureBoxPhotosBackup = new System.Windows.Forms.PictureBox();
			this.labelPhotosInfos = new System.Windows.Forms.Label();
			this.labelPhotos = new System.Windows.Forms.Label();
			this.buttonBrowsePhotosFolder = new System.Windows.Forms.Button();
			this.textBoxPhotosTargetDirectory = new System.Windows.Forms.TextBox();
			this.labelFiles = new System.Windows.Forms.Label();
			this.buttonBrowseFilesFolder = new System.Windows.Forms.Button();
			this.textBoxFilesTargetDirectory = new System.Windows.Forms.TextBox();
			this.labelFilesInfos = new System.Windows.Forms.Label();
			this.pictureBoxFilesBackup = new System.Windows.Forms.PictureBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.easyLine2 = new EasyLine();
			this.easyLine1 = new EasyLine();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPhotosBackup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFilesBackup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxPhotosBackup
			// 
			this.pictureBoxPhotosBackup.Location = new System.Drawing.Point(19, 23);
			this.pictureBoxPhotosBackup.Name = "pictureBoxPhotosBackup";
			this.pictureBoxPhotosBackup.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxPhotosBackup.TabIndex = 7;
			this.pictureBoxPhotosBackup.TabStop = false;
			// 
			// labelPhotosInfos
			// 
			this.labelPhotosInfos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelPhotosInfos.Location = new System.Drawing.Point(64, 23);
			this.labelPhotosInfos.Name = "labelPhotosInfos";
			this.labelPhotosInfos.Size = new System.Drawing.Size(367, 50);
			this.labelPhotosInfos.TabIndex = 8;
			this.labelPhotosInfos.Text = "_LB_PHOTOS_BACKUP_1";
			// 
			// labelPhotos
			// 
			this.labelPhotos.AutoSize = true;
			this.labelPhotos.Location = new System.Drawing.Point(16, 73);
			this.labelPhotos.Name = "labelPhotos";
			this.labelPhotos.Size = new System.Drawing.Size(125, 13);
			this.labelPhotos.TabIndex = 11;
			this.labelPhotos.Text = "_LB_TARGET_FOLDER";
			// 
			// buttonBrowsePhotosFolder
			// 
			this.buttonBrowsePhotosFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonBrowsePhotosFolder.Location = new System.Drawing.Point(356, 115);
			this.buttonBrowsePhotosFolder.Name = "buttonbrowsePhotosFolder";
			this.buttonBrowsePhotosFolder.Size = new System.Drawing.Size(75, 23);
			this.buttonBrowsePhotosFolder.TabIndex = 10;
			this.buttonBrowsePhotosFolder.Text = "_LB_BROWSE";
			this.buttonBrowsePhotosFolder.UseVisualStyleBackColor = true;
			this.buttonBrowsePhotosFolder.Click += new System.EventHandler(this.buttonBrowsePhotosFolder_Click);
			// 
			// textBoxPhotosTargetDirectory
			// 
			this.textBoxPhotosTargetDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxPhotosTargetDirectory.Location = new System.Drawing.Point(19, 89);
			this.textBoxPhotosTargetDirectory.Name = "textBoxPhotosTargetdirectory";
			this.textBoxPhotosTargetDirectory.Size = new System.Drawing.Size(412, 20);
			this.textBoxPhotosTargetDirectory.TabIndex = 9;
			// 
			// labelFiles
			// 
			this.labelFiles.AutoSize = true;
			this.labelFiles.Location = new System.Drawing.Point(16, 226);
			this.labelFiles.Name = "labelFiles";
			this.labelFiles.Size = new System.Drawing.Size(125, 13);
			this.labelFiles.TabIndex = 15;
			this.labelFiles.Text = "_LB_TARGET_FOLDER";
			// 
			// buttonBrowseFilesFolder
			// 
			this.buttonBrowseFilesFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonBrowseFilesFolder.Location = new System.Drawing.Point(356, 268);
			this.buttonBrowseFilesFolder.Name = "buttonbrowseFilesFolder";
			this.buttonBrowseFilesFolder.Size = new System.Drawing.Size(75, 23);
			this.buttonBrowseFilesFolder.TabIndex = 14;
			this.buttonBrowseFilesFolder.Text = "_LB_BROWSE";
			this.buttonBrowseFilesFolder.UseVisualStyleBackColor = true;
			this.buttonBrowseFilesFolder.Click += new System.EventHandler(this.buttonBrowseFilesFolder_Click);
			// 
			// textBoxFilesTargetDirectory
			// 
			this.textBoxFilesTargetDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxFilesTargetDirectory.Location = new System.Drawing.Point(19, 242);
			this.textBoxFilesTargetDirectory.Name = "textBoxFilesTargetdirectory";
			this.textBoxFilesTargetDirectory.Size = new System.Drawing.Size(412, 20);
			this.textBoxFilesTargetDirectory.TabIndex = 13;
			// 
			// labelFilesInfos
			// 
			this.labelFilesInfos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelFilesInfos.Location = new System.Drawing.Point(67, 164);
			this.labelFilesInfos.Name = "labelFilesInfos";
			this.labelFilesInfos.Size = new System.Drawing.Size(364, 50);
			this.labelFilesInfos.TabIndex = 16;
			this.labelFilesInfos.Text = "_LB_DATAS_BACKUP_RESTORE";
			// 
			// pictureBoxFilesBackup
			// 
			this.pictureBoxFilesBackup.Location = new System.Drawing.Point(19, 164);
			this.pictureBoxFilesBackup.Name = "pictureBoxFilesBackup";
			this.pictureBoxFilesBackup.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxFilesBackup.TabIndex = 17;
			this.pictureBoxFilesBackup.TabStop = false;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// easyLine2
			// 
			this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine2.Caption = "_LB_DATAS_BACKUP_TITLE";
			this.easyLine2.Location = new System.Drawing.Point(2, 143);
			this.easyLine2.Name = "easyLine2";
			this.easyLine2.Size = new System.Drawing.Size(430, 15);
			this.easyLine2.TabIndex = 12;
			this.easyLine2.TitleLeftSpace = 0;
			// 
			// easyLine1
			// 
			this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine1.Caption = "_LB_PHOTOSBACKUP_TITLE";
			this.easyLine1.Location = new System.Drawing.Point(2, 2);
			this.easyLine1.Name = "easyLine1";
			this.easyLine1.Size = new System.Drawing.Size(430, 15);
			this.easyLine1.TabIndex = 6;
			this.easyLine1.TitleLeftSpace = 0;
			// 
			// Backup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pictureBoxFilesBackup);
			this.Controls.Add(this.labelFilesInfos);
			this.Controls.Add(this.labelFiles);
			this.Controls.Add(this.buttonBrowseFilesFolder);
			this.Controls.Add(this.textBoxFilesTargetDirectory);
			this.Controls.Add(this.easyLine2);
			this.Controls.Add(this.labelPhotos);
			this.Controls.Add(this.buttonBrowsePhotosFolder);
			this.Controls.Add(this.textBoxPhotosTargetDirectory);
			this.Controls.Add(this.labelPhotosInfos);
			this.Controls.Add(this.easyLine1);
			this.Controls.Add(this.pictureBoxPhotosBackup);
			this.Name = "Backup";
			this.Size = new System.Drawing.Size(434, 327);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPhotosBackup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFilesBackup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion
	}
}
