/*
 * Presents a phone's multimedia storage as a tree of folders and files for the file-system layer.
 * Mount builds the root from the MULTIMEDIA config section. With an empty
 * ROOTFOLDER.VIRTUALCONTENT value, the root maps straight to "/" and lists itself from the device.
 * Otherwise it is a virtual root whose children are the '|'-separated paths in that value. Folders
 * fill lazily through Reload, and every device action goes through static DeviceSession calls:
 * Unmount starts the session and Synchronize ends it. The per-folder type restrictions fetched by
 * the virtual root sit in a static dictionary shared by all folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ActiveSync;
using App.Configuration;
using App.Connectivity;
using App.Contacts.Sim;
using App.Contacts2;
using App.Core;
using App.Modem;
using App.Obex2;
using AutoClickHazardousDevice;
using CellBroadcast;
using CiscoVpn;
using ConnectionModel;
using CountedFields;
using Devices;
using SmartConnect;

namespace App.Contacts.Phone
{
	public class MultimediaFileSystem : FileStorageBase, IFileSystem
	{
		/// <summary>
		/// Null until Mount runs, so Root returns null before the first Mount.
		/// </summary>
		protected MultimediaFileSystem.PhoneRootFolder rootFolder;
		protected IConfigStore multimediaConfig;

		public MultimediaFileSystem(PhoneFileDriver iDriver)
			: base(iDriver)
		{
			PhoneDriver drv = (PhoneDriver)iDriver;
			// The driver passed in must be a PhoneDriver, or the cast throws. Only the MULTIMEDIA
			// section is kept, and Mount reads it later.
			this.multimediaConfig = drv.IniFile.GetSection("MULTIMEDIA");
			this.rootFolder = null;
		}

		#region IFileSystem Members
		/// <summary>
		/// Each call replaces the root with a fresh, empty tree. The root constructors also clear
		/// the shared restrictions, so earlier listings are dropped. Always returns true, and the
		/// channel isn't used.
		/// </summary>
		public bool Mount(Channel iChannel)
		{
			string oldRootValue = multimediaConfig.GetRawString("ROOTFOLDER.VIRTUALCONTENT");
			if (string.IsNullOrEmpty(oldRootValue))
			{
				this.rootFolder = new PhoneRootFolder();
			}
			else
			{
				this.rootFolder = new PhoneRootFolder(oldRootValue);
			}

			return true;
		}

        public void Unmount(Channel iChannel)
        {
            try
            {
                // If starting the session fails, the session is ended with true before the
                // exception is rethrown.
                DeviceSession.StartSession(iChannel as ConnectionHandle);
            }
            catch (System.Exception e)
            {
                Log.LogError("LgFileSystemApi::Unable to BeginUpdate");
                DeviceSession.EndSession(true);
                throw e;
            }
        }

        public void Synchronize(Channel iChannel)
        {
            // Ends the session that Unmount started, passing false.
            DeviceSession.EndSession(false);
        }

        public override IFileSystemItem Root
		{
			get { return this.rootFolder; }
		}

		public override bool AutoSync
		{
			get { return false; }
		}

		#endregion

		#region Nested Class RemoteFolder
		/// <summary>
		/// One folder on the device, or a virtual container when remoteFolderPath is null or empty.
		/// Children are held in two lists filled by Reload or AddSubFolder and handed out as array
		/// copies.
		/// </summary>
		protected class RemoteFolder : FolderBase, IFileSystemItem
		{
			protected FileAttributes attributes;
            protected MultimediaFileSystem.RemoteFolder parentFolder;
			protected DateTime creationTime;
			protected List<RemoteFolder> subFolders;
			protected List<RemoteFile> files;
			/// <summary>
			/// Static, so one map of folder path to restriction text serves every folder.
			/// PhoneRootFolder clears it on construction and replaces it on Reload.
			/// </summary>
			protected static Dictionary<string, string> restrictions = new Dictionary<string, string>();

			protected static void SetRestrictions(Dictionary<string, string> restrictions)
			{
				RemoteFolder.restrictions = restrictions;
			}

			/// <summary>
			/// Directory is always ORed into the attributes given.
			/// </summary>
			internal RemoteFolder(MultimediaFileSystem.RemoteFolder parentFolder, string displayName, 
				string remoteFolderPath, FileAttributes attributes, DateTime creationTime)
			{
				this.parentFolder = parentFolder;
				this.mName = displayName;
				this.remoteFolderPath = remoteFolderPath;
                this.subFolders = new List<RemoteFolder>();
				this.files = new List<RemoteFile>();
				this.creationTime = creationTime;
				this.attributes = FileAttributes.Directory | attributes;
			}

            /// <summary>
            /// Starts read-only. Callers that follow with RefreshAttributes replace this with the
            /// device's values.
            /// </summary>
            internal RemoteFolder(RemoteFolder parentFolder, string displayName, string remoteFolderPath)
                : this(parentFolder, displayName, remoteFolderPath, FileAttributes.ReadOnly | FileAttributes.Directory, DateTime.MinValue)
            {

            }

			/// <summary>
			/// Overwrites all attributes from the device's flag word, testing 0x8000 before 0x4000.
			/// For example, 0xC000 gives ReadOnly|Directory|Device, 0x4000 alone gives
			/// Directory|Device, and neither bit gives a plain writable Directory. The creation
			/// time read here is not stored.
			/// </summary>
			internal void RefreshAttributes()
			{
				DateTime creationTime;
				UInt16 attribute;

				DeviceSession.GetFileAttributes(this.remoteFolderPath, out attribute, out creationTime);

				if ((attribute & 0x8000) == 0x8000)
				{
					this.attributes = FileAttributes.ReadOnly | FileAttributes.Directory | FileAttributes.Device;
					return;
				}

				if ((attribute & 0x4000) == 0x4000)
				{
					this.attributes = FileAttributes.Directory | FileAttributes.Device;
					return;
				}

				this.attributes = FileAttributes.Directory;
			}

			public bool IsVirtual
			{
				get { return string.IsNullOrEmpty(this.remoteFolderPath); }
			}

			/// <summary>
			/// Only a virtual folder accepts mounted children, and each child queries the device
			/// for its attributes at once.
			/// </summary>
			internal void AddSubFolder(string displayName, string remoteFolderPath)
			{
				if (string.IsNullOrEmpty(displayName)) throw new FileSystemException("displayName must not be empty!");
				if (string.IsNullOrEmpty(remoteFolderPath)) throw new FileSystemException("remoteFolderPath must not be empty!");

				if (this.IsVirtual)
				{
					RemoteFolder subFolder = new RemoteFolder(this, displayName, remoteFolderPath);
					subFolder.RefreshAttributes();
					this.subFolders.Add(subFolder);
					return;
				}

				throw new System.NotImplementedException("LgFileSystemApi, Mount Folder, current directory is not a virtual one!");
			}


			#region Folder Members

			public override IFileItem[] Files
			{
				get { return this.files.ToArray(); }
			}

			public override IFileSystemItem[] Folders
			{
				get { return this.subFolders.ToArray(); }
			}

			#endregion

			#region Entry Members

			private string mName;
			public string Name
			{
				get { return this.mName; }
			}

			internal string remoteFolderPath;
			public string RemoteName
			{
				get { return Path.GetFileName(this.remoteFolderPath); }
			}

			public virtual string[] SupportedTypes
			{
				get 
				{
					string[] types = null;
					string folderName = null;

					// Walks up from this folder but stops before the root, because the loop ends
					// at the folder with no parent. It keeps the first path found in the
					// restrictions map. If none matches, folderName ends as the topmost non-root
					// path, the lookup below fails, and the result is null; for the root itself
					// folderName stays null.
					for (MultimediaFileSystem.RemoteFolder it = this; it.parentFolder != null; it = it.parentFolder)
					{
						folderName = it.remoteFolderPath;
						if (restrictions.ContainsKey(folderName))
						{
							break;
						}
					}

					if (folderName != null && restrictions.ContainsKey(folderName))
					{
						List<string> lstTypes = new List<string>();
						// The restriction text must contain a '|'. The part after it is either "*"
						// for any type or a comma list of image formats mapped to extensions.
						string[] setExt = restrictions[folderName].Split('|');
						if (setExt[1] == "*")
						{
							types = null;
						}
						else
						{
							foreach (string type in setExt[1].Split(','))
							{
								string extention = DataCardHelper.ImageFormatToExtention(type);
								if (!string.IsNullOrEmpty(extention))
								{
									lstTypes.Add(extention);
								}
							}
							// Null means no limit. If no format maps to an extension, the result
							// is a single empty string rather than null, which keeps it distinct
							// from the unrestricted case.
							types = lstTypes.Count > 0 ? lstTypes.ToArray() : new string[] { "" };
						}
					}

					return types;
				}
			}

			public virtual bool CanRename
			{
				get
				{
					// Renaming requires the display name to equal the last segment of the device
					// path, as it does for folders created by Reload. The folder must also be
					// neither read-only nor system.
					return (this.RemoteName == this.Name) &&
						((this.attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly) &&
						((this.attributes & FileAttributes.System) != FileAttributes.System);
				}
			}

			public virtual void Rename(Channel iChannel, string iNewName)
			{
				// Path.GetDirectoryName returns backslash separators, so they are turned back into
				// '/' for the device. The folder's own path and name fields are not updated after
				// a successful rename.
				string oFromFolderPath = System.IO.Path.GetDirectoryName(this.remoteFolderPath);
				oFromFolderPath = oFromFolderPath.Replace('\\', '/');

				string oFromFileName = System.IO.Path.GetFileName(this.remoteFolderPath);
				string oToFileName = iNewName;

				bool oSucceed = DeviceSession.RenameFile(oFromFolderPath, oFromFileName, oToFileName);
				if (!oSucceed)
				{
					throw new System.IO.IOException(string.Format("Unable to rename '{0}/{1}' as '{0}/{2}'!", oFromFolderPath, oFromFileName, oToFileName));
				}
			}

			public virtual bool CanDelete
			{
				get 
				{
					// Requires a grandparent, so the root and its direct children can never be
					// deleted. Virtual, read-only and system folders are refused too.
					return (this.parentFolder != null) && 
						!this.IsVirtual && 
						(this.parentFolder.parentFolder != null) &&
						((this.attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly) &&
						((this.attributes & FileAttributes.System) != FileAttributes.System); 
				}
			}

			public virtual void Delete(Channel iChannel)
			{
				string oFolderPath = this.remoteFolderPath;
				oFolderPath = oFolderPath.Replace('\\', '/');
				
				// A null file name passes the whole folder path to DeleteFile. After the delete,
				// CreateDirectory is called on the parent path, and its failure is also reported
				// as an IOException.
				bool oSucceed = DeviceSession.DeleteFile(oFolderPath, null);
				if (!oSucceed)
				{
					throw new System.IO.IOException(string.Format("Unable to delete '{0}'!", oFolderPath));
				}

				oSucceed = DeviceSession.CreateDirectory(this.parentFolder.remoteFolderPath);
				if (!oSucceed)
				{
					throw new System.IO.IOException(string.Format("Unable to perform operation on '{0}'!", oFolderPath));
				}
			}

			public virtual bool CanAddFolder
			{
				get 
				{
					return (this.parentFolder != null) &&
						 ((this.attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly);
				}
			}

			public virtual IFileSystemItem AddFolder(Channel iChannel, string iName)
			{
				// Always throws NotImplementedException, whatever CanAddFolder says.
				throw new NotImplementedException("Unused");
			}

			public virtual bool CanAddFile
			{
				get 
				{
					return (this.parentFolder != null) && 
						((this.attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly); 
				}
			}

			public IFileItem AddFile(Channel iChannel, string iName, string iExtension, Stream iInput)
			{
				// Example: name "song" and extension "mp3" become "song.mp3".
				string oFileName = string.Format("{0}.{1}", iName, iExtension);

				// Buffers the whole input in memory, so the stream must support Length and the
				// size must fit an int.
				byte[] oContent = new byte[iInput.Length];
				iInput.Read(oContent, 0, (int)iInput.Length);

				bool oSucceed = DeviceSession.WriteFile(this.remoteFolderPath, oFileName, oContent);
				if (!oSucceed)
				{
					throw new System.IO.IOException(string.Format("Unable to add new file '{0}/{1}'!", this.remoteFolderPath, oFileName));
				}

				// The returned file is not put into the files list, so it shows up in Files only
				// after the next Reload.
				FileEntry newFile = new FileEntry(this.remoteFolderPath + "/" + oFileName);
				newFile.Refresh();
				IFileItem oResult = new RemoteFile(this, newFile);

				return oResult;
			}

			/// <summary>
			/// Virtual folders keep their mounted children. A real folder drops its lists and
			/// rebuilds them from a fresh device listing, leaving them empty if ListDirectory
			/// fails.
			/// </summary>
			public virtual void Reload(Channel iChannel)
			{
				if (!this.IsVirtual)
				{
					this.subFolders.Clear();
					this.files.Clear();

					string[] oEntries;
					if (DeviceSession.ListDirectory(this.remoteFolderPath, out oEntries))
					{
						foreach (string oEntry in oEntries)
						{
							// Entries ending in ">D" are directories: "Music>D" becomes a folder
							// named "Music" at "<this path>/Music". Any other entry is a file
							// whose details are fetched with Refresh.
							if (oEntry.EndsWith(">D"))
							{
								string oName = oEntry.Substring(0, oEntry.Length - 2);
								string oRemotePath = string.Format("{0}/{1}", this.remoteFolderPath, oName);

								RemoteFolder oFolder = new RemoteFolder(this, oName, oRemotePath);
								oFolder.RefreshAttributes();

								this.subFolders.Add(oFolder);
							}
							else
							{
								string oFilePath = string.Format("{0}/{1}", this.remoteFolderPath, oEntry);
								FileEntry oFile = new FileEntry(oFilePath);
								oFile.Refresh();

								RemoteFile oRemoteFile = new RemoteFile(this, oFile);

								this.files.Add(oRemoteFile);
							}
						}
					}
				}
			}

			public override System.IO.FileAttributes Attributes
			{
				get { return this.attributes; }
			}
			#endregion

		}
		#endregion
		#region Nested Class PhoneRootFolder

		/// <summary>
		/// The top of the tree. The constructor taking a list makes a virtual root with a null
		/// path, filled from that list. The parameterless one maps the root to "/" so that Reload
		/// lists the device directly.
		/// </summary>
		protected class PhoneRootFolder : MultimediaFileSystem.RemoteFolder
		{
			protected string virtualRootIncludeDirList;
			private string mRestrictionsTxtPath;
			private string[] mDriveIds;


			public PhoneRootFolder(string virtualRootIncludeDirList)
				: base(null, "SELSALIO Phone", null)
			{
				this.mRestrictionsTxtPath = null;
				this.virtualRootIncludeDirList = virtualRootIncludeDirList;

				// Both constructors also empty the shared restrictions map, so restrictions from
				// an earlier mount don't carry over.
				this.attributes |= FileAttributes.ReadOnly;
				this.subFolders.Clear();
				this.files.Clear();

				restrictions.Clear();
			}

			public PhoneRootFolder()
				: base(null, "SELSALIO Phone", "/")
			{
				this.mRestrictionsTxtPath = null;
				this.virtualRootIncludeDirList = null;

				this.attributes |= FileAttributes.ReadOnly;
				this.subFolders.Clear();
				this.files.Clear();

				restrictions.Clear(); 
			}

			public override void Reload(Channel iChannel)
			{
				if (!this.IsVirtual) {
					base.Reload(iChannel);
					return;
				}

				// Fills only once: while any subfolder exists, later Reload calls change nothing.
				if (this.subFolders.Count < 1)
				{
                    DeviceSession.NotifyFileProgress(this.Name, FileOperation.DirdList, 100, 10);

                    // Returns the drive ids and a path. A non-empty path is mounted as the first
                    // child, named by its own path.
                    DeviceSession.GetStorageInfo(out this.mDriveIds, out this.mRestrictionsTxtPath);

                    DeviceSession.NotifyFileProgress(this.Name, FileOperation.DirdList, 100, 20);

					// add restricted folders.
					if (!string.IsNullOrEmpty(this.mRestrictionsTxtPath))
					{
						this.AddSubFolder(this.mRestrictionsTxtPath, this.mRestrictionsTxtPath);
					}

                    DeviceSession.NotifyFileProgress(this.Name, FileOperation.DirdList, 100, 30);

					Dictionary<string, string> fileRestrictions;
					DeviceSession.GetFoldersPermissions(out fileRestrictions);
					// Restrictions are installed before the include list is mounted, and each
					// child's SupportedTypes reads them.
					RemoteFolder.SetRestrictions(fileRestrictions);

                    DeviceSession.NotifyFileProgress(this.Name, FileOperation.DirdList, 100, 50);

					// The include list from config is split at '|', and each part is mounted with
					// the same text as both name and path. An empty part, for example from a
					// trailing '|', makes AddSubFolder throw. Progress is reported as position out
					// of the count, then as step of step at the end.
					string[] dirFileIncludes = this.virtualRootIncludeDirList.Split('|');

					int step = dirFileIncludes.Length;
					int progress = 0;
					foreach (string dirFileName in dirFileIncludes)
					{
                        DeviceSession.NotifyFileProgress(this.Name, FileOperation.DirdList, step, ++progress);

						this.AddSubFolder(dirFileName, dirFileName);
					}

                    DeviceSession.NotifyFileProgress(this.Name, FileOperation.DirdList, step, step);
				}
			}
		}

		#endregion
		#region Nested Class RemoteFile
		/// <summary>
		/// One file on the device, wrapping a FileEntry whose full name supplies the folder and
		/// file name for every device call.
		/// </summary>
		protected class RemoteFile : FileBase, IFileItem
		{
			protected FileAttributes fileAttributes;
			private MultimediaFileSystem.RemoteFolder mParentFolder;
			private FileEntry mFile;

			public RemoteFile(MultimediaFileSystem.RemoteFolder parentFolder, FileEntry fileInfo)
			{
				this.mParentFolder = parentFolder;
				this.mFile = fileInfo;

				// Only ReadOnly or Normal is set here, never System, though the Attributes setter
				// can change it.
				if (((FileSystemEntry)this.mFile).IsReadOnly)
				{
					this.fileAttributes = FileAttributes.ReadOnly;
				}
				else
				{
					this.fileAttributes = FileAttributes.Normal;
				}
			}

			public FileAttributes Attributes
			{
				get { return this.fileAttributes; }
				set { this.fileAttributes = value; }
			}

			public string FileName
			{
				get { return this.mFile.FileName; }
			}

			public string Name
			{
				// For "song.mp3", Name is "song" and Extension is "mp3" without the dot.
				get { return Path.GetFileNameWithoutExtension(this.mFile.FileName); }
			}

			public string Extension
			{
				get { return Path.GetExtension(this.mFile.FileName).TrimStart(new char[] { '.' }); }
			}

			public string Id
			{
				get { return this.mFile.FullName; }
			}

			public int Size
			{
				get { return (int)this.mFile.Length; }
			}

			public int CheckSum
			{
				// The hash of the FileEntry object, not of the file's bytes.
				get { return this.mFile.GetHashCode(); }
			}

			public virtual bool CanDelete
			{
				get { return (this.fileAttributes & FileAttributes.System) != FileAttributes.System &&
					(this.fileAttributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly; }
			}

			public void Delete(Channel iChannel)
			{
				string oFromFolderPath = this.mFile.FullName;
				string path = Path.GetDirectoryName(oFromFolderPath);
				path = path.Replace('\\', '/');
				string oFileName = Path.GetFileName(oFromFolderPath);
				bool oSucceed = DeviceSession.DeleteFile(path, oFileName);

				if (!oSucceed)
				{
					throw new System.IO.IOException(string.Format("Unable to delete '{0}/{1}'!", path, oFileName));
				}

				// After the delete, CreateDirectory is called on the containing folder. Either
				// call failing raises an IOException.
				oSucceed = DeviceSession.CreateDirectory(path);
				if (!oSucceed)
				{
					throw new System.IO.IOException(string.Format("Unable to perform operation on '{0}'!", path));
				}
			}

			public bool CanRead
			{
				get { return true; }
			}

			public void Download(Channel iChannel, Stream oOutput)
			{
				string oFromFolderPath = this.mFile.FullName;
				if (string.IsNullOrEmpty(oFromFolderPath))
				{
					throw new ArgumentNullException();
				}

				string path = Path.GetDirectoryName(oFromFolderPath);
				path = path.Replace('\\', '/');
				string oFileName = Path.GetFileName(oFromFolderPath);
				byte[] oFileContent;
				// The whole file is read into memory before anything is written to the output.
				bool oSucceed = DeviceSession.ReadFile(path, oFileName, out oFileContent);

				if (!oSucceed)
				{
					throw new System.IO.IOException(string.Format("Unable to read '{0}/{1}'!", path, oFileName));
				}

				oOutput.Write(oFileContent, 0, oFileContent.Length);
			}

			public override bool CanRename
			{
				get { return (this.fileAttributes & FileAttributes.System) != FileAttributes.System &&
					(this.fileAttributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly; }
			}

			public override IFileItem Rename(Channel iChannel, string iNewName)
			{
				string oFromFolderPath = this.mFile.FullName;
				string path = Path.GetDirectoryName(oFromFolderPath);
				path = path.Replace('\\', '/');

				string oFromFileName = Path.GetFileName(oFromFolderPath);
				// Only the last segment of the new name is used, so "x/y.jpg" renames the file to
				// "y.jpg" in the same folder.
				string oToFileName = Path.GetFileName(iNewName);

				bool oSucceed = DeviceSession.RenameFile(path, oFromFileName, oToFileName);
				if (!oSucceed)
				{
					throw new System.IO.IOException(string.Format("Unable to rename from '{0}' to '{1}'.", oFromFileName, oToFileName));
				}

				// The entry is rebuilt for the new path and marked invalid before Refresh, and
				// this same object is returned.
				this.mFile = new FileEntry(path + "/" + oToFileName);
				((FileSystemEntry)this.mFile).IsValid = false;
				this.mFile.Refresh();

				return this;
			}

        }
        #endregion
    }

}
