using System;
using System.IO;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using App.Sims;

namespace ConnectionParameters
{
	public partial class BackupPanel
	{
		/// <summary>
		/// Texts in the user's language and the backup folder of the preferences; only the kinds
		/// of backup that are on can be set.
		/// </summary>
		private void LoadSettings()
		{
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			textBoxFilesTargetDirectory.Text = UserPreferences.FilesBackupDir;
			textBoxPhotosTargetDirectory.Enabled = m_bPhotosBackup;
			buttonBrowsePhotosFolder.Enabled = m_bPhotosBackup;
			textBoxFilesTargetDirectory.Enabled = m_bFilesBackup;
			buttonBrowseFilesFolder.Enabled = m_bFilesBackup;
		}

		/// <summary>
		/// The folder the files are backed up to (FilesBackupDir of the preferences).
		/// </summary>
		public string FilesBackupDir
		{
			get { return textBoxFilesTargetDirectory.Text; }
		}

		/// <summary>
		/// The photos folder typed must exist.
		/// </summary>
		private void OnPhotosFolderChanged(object sender, EventArgs e)
		{
			CheckFolder(textBoxPhotosTargetDirectory);
		}

		/// <summary>
		/// The files folder typed must exist.
		/// </summary>
		private void OnFilesFolderChanged(object sender, EventArgs e)
		{
			CheckFolder(textBoxFilesTargetDirectory);
		}

		private void CheckFolder(TextBox folder)
		{
			errorProvider.SetError(folder, Directory.Exists(folder.Text) ? "" : Localizer2.GetString("ER_INVALID_FOLDER"));
		}
	}
}
