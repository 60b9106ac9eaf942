/*
 * Default behaviour for file and folder items. A file stays valid until Invalidate is called, and
 * both files and folders refuse renaming and report Normal attributes unless a subclass overrides
 * them. Folders also expose change events, raised through protected helpers.
 */
using System.IO;
using App.Contacts2;
using App.Device;
using CellBroadcast;
using CiscoVpn;
using CountedFields;

namespace CiscoVpn
{
	#region Abstract Class FileBase
	public abstract class FileBase
	{
		private bool bValid = true;
		public virtual bool IsValid
		{
			get { return this.bValid; }
		}
		public virtual void Invalidate()
		{
			this.bValid = false;
		}

		public virtual bool CanRename
		{
			get { return false; }
		}

		/// <summary>
		/// Returns null by default. Overrides such as the renaming file return the renamed item.
		/// </summary>
		public virtual IFileItem Rename(Channel iChannel, string newName)
		{
			return null;
		}

		public virtual FileAttributes Attributes
		{
			get { return FileAttributes.Normal; }
		}
	}
	#endregion
}

namespace AutoClickHazardousDevice
{
	#region Abstract Class FolderBase
	public abstract class FolderBase
	{
		#region Folder Members
		#region Public Events

		public event FileUpdatedHandler FileUpdated;
		public event SubFolderChangedHandler SubFolderUpdated;

		#endregion

		public abstract IFileItem[] Files
		{
			get;
		}

		public abstract IFileSystemItem[] Folders
		{
			get;
		}

        /// <summary>
        /// Raises the event only when a handler is attached, so a call with no subscribers does
        /// nothing.
        /// </summary>
        protected void OnFileUpdated(IFileItem oldFile, IFileItem newFile, bool bContentChanged)
        {
            if (this.FileUpdated != null)
            {
                this.FileUpdated(oldFile, newFile, bContentChanged);
            }
        }

        protected void OnSubFolderUpdated(IFileSystemItem oldSubFolder, IFileSystemItem newSubFolder)
        {
            if (this.SubFolderUpdated != null)
            {
				this.SubFolderUpdated(oldSubFolder, newSubFolder);
            }
        }

		public virtual FileAttributes Attributes
		{
			get { return FileAttributes.Normal; }
		}

		#endregion

		#region File Members

		public virtual bool CanRenameFiles
		{
			get { return false; }
		}

		/// <summary>
		/// Returns null by default without contacting the device, matching CanRenameFiles being
		/// false.
		/// </summary>
		public virtual IFileItem RenameFile(Channel iChannel, IFileItem file, string newName)
		{
			return null;
		}

		#endregion
	}
	#endregion
}
