/*
 * Presents the ready removable drives as a browsable tree of folders and files, using System.IO
 * directly. Mount only builds an empty root. A Refresh or Reload of the root with a channel then
 * reads drive names from that channel's port name and adds one top-level folder for each ready
 * drive. Each drive folder can own a FileSystemWatcher that covers its subdirectories. Watcher
 * events are passed down through FindFolder to the deepest cached folder, which updates its
 * name-keyed dictionaries of files and subfolders. Transfers run in 100 KB chunks through
 * ProgressStream, which reports running byte counts to the channel and checks Channel.Aborting
 * between chunks; other failures become GsmErrorException with a FileErrorCode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using CountedFields;
using App.Configuration;
using App.Core;
using App.Contacts2;
using App.Storage;
using App.Obex;
using ActiveSync;
using CiscoVpn;
using CellBroadcast;
using AutoClickHazardousDevice;
using SmartConnect;

namespace App.Obex2 {
	/// <summary>
	/// Access File System Driver (using System.IO.*)
	/// removable only.
	/// </summary>
	public class MassStorageDevice : FileStorageBase, IFileSystem {
		/// <summary>
		/// Path limit that the constructor copies into the inherited maxFileNameLength.
		/// </summary>
		protected const int MaxPathLength = 260;

		protected static ILogger Log;
		static MassStorageDevice() {
			Log = App.Contacts2.Log.GetLogger("MassStorage");
		}

		/// <summary>
		/// Top of the tree returned by Root; it stays null until Mount succeeds.
		/// </summary>
		protected RootFolder2 RootFolder;
		/// <summary>
		/// True when Mount built the root with watchers enabled, false after the SecurityException
		/// fallback; AutoSync exposes it.
		/// </summary>
		protected bool AutoSyncEnabled;

		public MassStorageDevice(PhoneDriver iDriver, IConfigStore iCfg) : base(iDriver) {
			maxFileNameLength = MaxPathLength;
		}
		
		/// <summary>
		/// The inner catch retries once without watchers when a SecurityException occurs, and
		/// AutoSync then reports false. Any other exception, including one from the retry, is
		/// logged and gives false. The tree stays empty until the root is refreshed.
		/// </summary>
		public bool Mount(Channel iChannel) {
			try {
				try {
					AutoSyncEnabled = true;
					RootFolder = new RootFolder2(iChannel, true);
					Log.Warning("MSFSA::Init() -> root initialized");
				} catch (System.Security.SecurityException se) {
					Log.WarningFormat("MSFSA::Init() -> Security exception : {0} - {1}", new object[] { se.Message, se.StackTrace });
					AutoSyncEnabled = false;
					RootFolder = new RootFolder2(iChannel, false);
					Log.Warning("MSFSA::Init() -> root initialized without autosync");
				}
			} catch (Exception e) {
				Log.WarningFormat("MSFSA::Init() -> unable to initialize : {0} - {1}", new object[] { e.Message, e.StackTrace });
				return false;
			}
			return true;
		}
		
		public void Unmount(Channel iChannel) {
		}

		public void Synchronize(Channel iChannel) {
		}

		public override IFileSystemItem Root {
			get {
				return RootFolder;
			}
		}

		public override bool AutoSync {
			get {
				return AutoSyncEnabled;
			}
		}

		/// <summary>
		/// Pass-through stream wrapper: every member forwards to Source, and Read and Write also
		/// report the running byte total against MaxLength to the channel.
		/// </summary>
		protected class ProgressStream : Stream {
			protected Stream Source;
			protected Channel Channel;
			protected int MaxLength;
			protected int BytesTransferred = 0;

			public ProgressStream(Stream iSource, Channel iChannel, int iMax) {
				Source = iSource;
				Channel = iChannel;
				MaxLength = iMax;
				// Reports 0 of MaxLength straight away, so progress starts at zero before any data
				// moves.
				Channel.ReportProgress(0, MaxLength);
			}

			public override bool CanRead {
				get {
					return Source.CanRead;
				}
			}

			public override bool CanWrite {
				get {
					return Source.CanWrite;
				}
			}

			public override bool CanSeek {
				get {
					return Source.CanSeek;
				}
			}

			public override long Length {
				get {
					return Source.Length;
				}
			}

			public override long Position {
				get {
					return Source.Position;
				}
				set {
					Source.Position = value;
				}
			}


			public override void Close() {
				Source.Close();
			}

			public override void Flush() {
				Source.Flush();
			}

			public override long Seek(long a, SeekOrigin b) {
				return Source.Seek(a, b);
			}

			public override void SetLength(long a) {
				Source.SetLength(a);
				// MaxLength is taken from SetLength only when the constructor was given -1; a
				// known total is never overwritten.
				if (MaxLength == -1) MaxLength = (int)a;
			}

			/// <summary>
			/// Example: three writes of 102400, 102400 and 51200 bytes report 102400, 204800 and
			/// 256000 of MaxLength.
			/// </summary>
			public override void Write(byte[] iData, int iPosition, int iLen) {
				Source.Write(iData, iPosition, iLen);
				BytesTransferred += iLen;
				Channel.ReportProgress(BytesTransferred, MaxLength);
			}

			public override int Read(byte[] oBuffer, int iPosition, int iCount) {
				int len = Source.Read(oBuffer, iPosition, iCount);
				BytesTransferred += len;
				Channel.ReportProgress(BytesTransferred, MaxLength);
				return len;
			}
		}

		/// <summary>
		/// Cached view of one file. Size, time and attributes are read once, when it is built, so
		/// the watcher and the folder replace the whole entry when the file changes rather than
		/// updating it.
		/// </summary>
		protected class FileEntry : FileBase, IFileItem {
			protected FolderEntry Folder;
			protected string ShortName;
			protected int FileSize;
			protected DateTime LastWrite;
			protected FileInfo FileInformation;
			protected int ChecksumValue = 0;

			public FileEntry(FolderEntry iFolder, string iName) {
				Folder = iFolder;
				ShortName = iName;

				// If the file can't be read, the entry still exists, with size 0, time
				// DateTime.MinValue and Normal attributes.
				try {
					FileInformation = new FileInfo(Id);
					LastWrite = FileInformation.LastWriteTimeUtc;
					FileSize = (int)FileInformation.Length;
				} catch  {
					FileInformation = null;
					LastWrite = DateTime.MinValue;
					FileSize = 0;
				}
			}

			#region IDoubleFile Members

			public string Name {
				// For "song.mp3", Name is "song", FileName is "song.mp3" and Extension is "mp3".
				get { return System.IO.Path.GetFileNameWithoutExtension(ShortName); }
			}

			public string FileName {
				get { return ShortName; }
			}

			public string Extension {
				get { return Path.GetExtension(ShortName).Replace(".", ""); }
			}

			public int Size {
				get { return FileSize; }
			}

			public DateTime LastWriteTime {
				get { return LastWrite; }
			}

			/// <summary>
			/// Full disk path, built from the folder path, e.g. "E:\Music" + '\' + "song.mp3".
			/// </summary>
			public string Id {
				get { return Folder.FullPath + Path.DirectorySeparatorChar + ShortName; }
			}

		    public string Location
		    {
		        get { return Folder.FullPath; }
		    }

		    #endregion IDoubleFile Members

			#region IFile Members

			public int CheckSum {
				get { return ChecksumValue; }
			}

			public override FileAttributes Attributes {
				get {
					if (FileInformation != null)
						return FileInformation.Attributes;
					else
						return FileAttributes.Normal;
				}
			}

			public bool CanDelete {
				get { return true; }
			}

			/// <summary>
			/// Delegates to the owning folder so that its FileEntries cache is updated together
			/// with the disk.
			/// </summary>
			public void Delete(Channel iChannel) {
				Folder.DeleteFile(iChannel, this);
			}

			#endregion

			#region ISupportRead Members

			#region ISupportRead Members

			public bool CanRead
			{
				get { return true; }
			}

			public void Download(Channel iChannel, Stream oOutput) {
				try {
					// Progress is reported against the cached FileSize. SetLength on the output
					// stream does not change that total, because it is not -1.
					ProgressStream output = new ProgressStream(oOutput, iChannel, FileSize);
					using (FileStream input = System.IO.File.OpenRead(Id)) {
						output.SetLength(input.Length);

						// Copies in 100 KB chunks. The abort flag is checked before each chunk is
						// written, so an abort stops within one chunk.
						int max = 102400;
						byte[] data = new byte[max];
						int length = 0;
						while ((length = input.Read(data, 0, max)) != 0) {
							if (iChannel.Aborting)
								throw new GsmOtherException();

							output.Write(data, 0, length);
							// Yields the rest of the time slice between chunks.
							Thread.Sleep(0);
						}
					}
				} catch (GsmOtherException te) {
					// An abort passes through unchanged; every other failure becomes EREAD with
					// the original message.
					throw te;
				} catch (Exception e) {
					throw new GsmErrorException(FileErrorCode.EREAD, e.Message);
				}
			}

			#endregion

			#endregion

			#region ISupportRename Members

			public override bool CanRename {
				get { return true; }
			}

			public override IFileItem Rename(Channel iChannel, string newName) {
				return Folder.RenameFile(iChannel, this, newName);
			}

			#endregion
		}

		/// <summary>
		/// A folder on disk with name-keyed caches of its files and subfolders. FullPath is built
		/// by walking Parent links. Only a drive-root folder creates a watcher, and its handlers
		/// route events to the right descendant.
		/// </summary>
		protected class FolderEntry : FolderBase, IFileSystemItem {
			FileSystemWatcher mWatcher;

			protected string[] SupportedTypeList;
			protected string FolderName;
			protected FolderEntry Parent;
			protected bool UseWatcher;
			/// <summary>
			/// Keyed by name relative to this folder. Both dictionaries are locked by every reader
			/// and writer, because watcher callbacks run on other threads.
			/// </summary>
			protected Dictionary<string, FolderEntry> SubFolders = new Dictionary<string, FolderEntry>();
			protected Dictionary<string, FileEntry> FileEntries = new Dictionary<string, FileEntry>();
			protected DirectoryInfo FolderInfo;


			public FolderEntry(FolderEntry iParent, string iName, bool bUseWatcher) {
				ILogger log = App.Contacts2.Log.GetLogger("MassStorage");
				log.WarningFormat("Building folder {0}-{1}", new object[] { iName, bUseWatcher });
				FolderName = iName;
				Parent = iParent;
				UseWatcher = bUseWatcher;
                if (Directory.Exists(FullPath))
				    FolderInfo = new DirectoryInfo(FullPath);
				// True only for a drive root. A drive folder is named like "E:" with no parent,
				// and GetPathRoot("E:") returns "E:"; for "E:\Music" it returns "E:\", so
				// subfolders get no watcher.
				if (FullPath != "" && System.IO.Path.GetPathRoot(FullPath) == FullPath) {
					if (UseWatcher) {
						mWatcher = new FileSystemWatcher(FullPath);
						mWatcher.IncludeSubdirectories = true;
						// Sixteen times the default buffer, so that bursts of events across a
						// whole drive are less likely to overflow it.
						mWatcher.InternalBufferSize = mWatcher.InternalBufferSize * 16;
						mWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Attributes | NotifyFilters.LastWrite;
						log.Warning("Watcher initialized");
						mWatcher.Changed += new FileSystemEventHandler(OnFileChanged);
						mWatcher.Created += new FileSystemEventHandler(OnFileCreated);
						mWatcher.Deleted += new FileSystemEventHandler(OnFileDeleted);
						// Overload resolution binds Renamed to the RenamedEventArgs version of
						// OnFileCreated.
						mWatcher.Renamed += new RenamedEventHandler(OnFileCreated);
						log.Warning("Watcher events initialized");
						mWatcher.EnableRaisingEvents = true;
						log.Warning("Watcher started");
					}
				}
				else
				    log.Warning("Building subfolder without watcher");
			}

			#region Watcher

			/// <summary>
			/// Handles renames. The event is first routed to the deepest cached folder on the new
			/// path. After that, only an entry cached under the old name is replaced, by a fresh
			/// entry under the new name; an unknown old name is ignored.
			/// </summary>
			private void OnFileCreated(object sender, RenamedEventArgs e) {
				FolderEntry f = null;
				// Example: on drive "E:", the event path "E:\Music\a.mp3" gives "Music\a.mp3".
				// FindFolder returns Music, which handles the event itself, because "a.mp3" is not
				// a cached folder.
				if (this.FullPath.Length < e.FullPath.Length) {
					f = FindFolder(e.FullPath.Substring(this.FullPath.Length + 1));
					if (f != null) {
						f.OnFileCreated(sender, e);
						return;
					}
				}
				// either me or a sub-folder
				if (Directory.Exists(e.FullPath)) {
					lock (SubFolders) {
						FolderEntry oldfolder = null;
						String oldname = (e.OldFullPath.Substring(this.FullPath.Length + 1));
						String newname = (e.FullPath.Substring(this.FullPath.Length + 1));
						if (SubFolders.TryGetValue(oldname, out oldfolder)) {
							SubFolders.Remove(oldname);
							FolderEntry np = new FolderEntry(this, newname, UseWatcher);
							SubFolders.Add(np.Name, np);
							np.Refresh(null, true);
							this.OnSubFolderUpdated(oldfolder, np);
						}
					}
				} else {
					lock (FileEntries) {
						FileEntry oldfile = null;
						String oldname = Path.GetFileName(e.OldName);
						String newname = Path.GetFileName(e.Name);
						if (FileEntries.TryGetValue(oldname, out oldfile )) {
							FileEntries.Remove(oldname);
							FileEntry np = new FileEntry(this, newname);
							FileEntries.Add(newname, np);
							OnFileUpdated(oldfile, np, false);
						}
					}
				}
			}

			/// <summary>
			/// Adds a created file or directory to the deepest cached folder, skipping names that
			/// are already cached. New subfolders are filled one level deep before listeners are
			/// told.
			/// </summary>
			void OnFileCreated(object sender, FileSystemEventArgs e) {
				FolderEntry f = null;
				if (this.FullPath.Length < e.FullPath.Length) {
					f = FindFolder(e.FullPath.Substring(this.FullPath.Length + 1));
					if (f != null) {
						f.OnFileCreated(sender, e);
						return;
					}
				}
				// either me or a sub-folder
				if (Directory.Exists(e.FullPath)) {
					lock (SubFolders) {
						string name = e.FullPath.Substring(this.FullPath.Length + 1);
						if (!SubFolders.ContainsKey(name)) {
							FolderEntry n = new FolderEntry(this, name, UseWatcher);
							n.Refresh(null, true);
							SubFolders.Add(n.Name, n);
							OnSubFolderUpdated(null, n);
						}
					}
				} else {
					lock (FileEntries) {
						string name = Path.GetFileName(e.Name);
						if (!FileEntries.ContainsKey(name)) {
							FileEntry n = new FileEntry(this, name);
							FileEntries.Add(name, n);
							OnFileUpdated(null, n, true);
						}
					}
				}
			}

			/// <summary>
			/// A file entry is removed first. Otherwise the last path segment is treated as a
			/// folder and removed from the parent. Example: deleting "E:\Music\Old" routes to the
			/// Old folder, which then removes "Old" from Music.SubFolders. Drive folders have no
			/// parent, so nothing is removed for them.
			/// </summary>
			void OnFileDeleted(object sender, FileSystemEventArgs e) {
				FolderEntry f = null;
				if (this.FullPath.Length < e.FullPath.Length) {
					f = FindFolder(e.FullPath.Substring(this.FullPath.Length + 1));
					if (f != null) {
						f.OnFileDeleted(sender, e);
						return;
					}
				}
				lock (FileEntries) {
					FileEntry o = null;
					string name = Path.GetFileName(e.FullPath);
					if (FileEntries.TryGetValue(name, out o)) {
						FileEntries.Remove(name);
						OnFileUpdated(o, null, true);
						return;
					}
				}
				if (Parent != null) lock (SubFolders) {
						FolderEntry fp = null;
						int i = e.FullPath.LastIndexOf('\\');
						string name;
						if (i == -1)
							name = e.FullPath;
						else
							name = e.FullPath.Substring(i + 1);

						if (Parent.SubFolders.TryGetValue(name, out fp)) {
							Parent.SubFolders.Remove(name);
							Parent.OnSubFolderUpdated(fp, null);
						}
					}
			}

			/// <summary>
			/// Any change to a directory replaces or adds its folder entry, freshly refreshed. A
			/// file entry is replaced only when its write time or attributes differ from the disk;
			/// an uncached file is added.
			/// </summary>
			void OnFileChanged(object sender, FileSystemEventArgs e) {
				FolderEntry f;
				if (this.FullPath.Length < e.FullPath.Length) {
					f = FindFolder(e.FullPath.Substring(this.FullPath.Length + 1));
					if (f != null) {
						f.OnFileChanged(sender, e);
						return;
					}
				}
				if (Directory.Exists(e.FullPath)) {
					lock (SubFolders) {
						FolderEntry fp = null;
						// Takes the name relative to the parent when the event is for this folder
						// itself, otherwise relative to this folder.
						FolderEntry owner = (e.FullPath == this.FullPath) ? this.Parent : this;
						String newname = e.FullPath.Substring(owner.FullPath.Length + 1);
						if (owner.SubFolders.TryGetValue(newname, out fp)) {
							owner.SubFolders.Remove(newname);
							FolderEntry np = new FolderEntry(owner, newname, UseWatcher);
							owner.SubFolders.Add(np.Name, np);
							np.Refresh(null, true);
							owner.OnSubFolderUpdated(fp, np);
						} else {
							FolderEntry np = new FolderEntry(owner, newname, UseWatcher);
							owner.SubFolders.Add(np.Name, np);
							np.Refresh(null, true);
							owner.OnSubFolderUpdated(null, np);
						}
					}
				} else {
					lock (FileEntries) {
						FileEntry fp = null;
						string name = Path.GetFileName(e.Name);
						if (FileEntries.TryGetValue(name, out fp)) {
							// MaxValue makes an unreadable file count as changed, since a cached
							// entry holds a real time or MinValue.
							DateTime lastModified = DateTime.MaxValue;
							FileAttributes a;
							try {
								FileInfo i = new FileInfo(e.FullPath);
								a = i.Attributes;
								int s = (int)i.Length;
								lastModified = i.LastWriteTimeUtc;
							} catch {
								a = FileAttributes.Normal;
								lastModified = DateTime.MaxValue;
							}
							if (fp.LastWriteTime != lastModified || a != fp.Attributes) {
								FileEntries.Remove(name);
								FileEntry np = new FileEntry(this, name);
								FileEntries.Add(name, np);
								// The third argument is true only when the write time changed; a
								// change to attributes alone passes false.
								OnFileUpdated(fp, np, fp.LastWriteTime != lastModified);
								return;
							}
						} else {
							FileEntry np = new FileEntry(this, name);
							FileEntries.Add(name, np);
							OnFileUpdated(null, np, true);
						}
					}
				}
			}

			/// <summary>
			/// Follows the relative path one segment at a time through the cached subfolders and
			/// returns the deepest match. It returns null for an empty path or an uncached first
			/// segment. For "Music\Live\x.mp3", with Music and Live cached, it returns Live.
			/// </summary>
			FolderEntry FindFolder(String path) {
				lock (SubFolders) {
					if (path == null || path == "") return null;
					int i = path.IndexOf(Path.DirectorySeparatorChar);
					String name = "";
					if (i == -1) {
						name = path;
					} else {
						name = path.Substring(0, i);
					}
					FolderEntry t = null;
					if (SubFolders.TryGetValue(name, out t)) {
						if (i == -1) return t;
						FolderEntry rest = t.FindFolder(path.Substring(i + 1));
						if (rest == null) return t;
						return rest;
					}
				}
				return null;
			}

			#endregion

			#region IContainer

			public string Name {
				get { return FolderName; }
			}

			public virtual string[] SupportedTypes {
				get { return SupportedTypeList; }
			}

			#endregion

			#region IContainer Members

			#region ISupportDeleteFolder Members

			public virtual bool CanDelete {
				get { return true; }
			}

			/// <summary>
			/// Deletes the directory tree on disk only; the parent's SubFolders cache is not
			/// changed here.
			/// </summary>
			public virtual void Delete(Channel iChannel) {
				if (iChannel.Aborting) throw new GsmOtherException();
				try {
					System.IO.Directory.Delete(this.FullPath, true);
					
				} catch (Exception e) {
					throw new GsmErrorException(FileErrorCode.EDELETE, e.Message);
				}
			}

			#endregion

			#region ISupportRenameFolder Members

			public virtual bool CanRename {
				get { return true; }
			}

			/// <summary>
			/// The old path is captured first, because FullPath is derived from FolderName, which
			/// changes on the next line even if the move then fails.
			/// </summary>
			public virtual void Rename(Channel iChannel, string iNewName) {
				if (iChannel.Aborting) throw new GsmOtherException();
				string oldPath = this.FullPath;
				FolderName = iNewName;
				try {
					System.IO.Directory.Move(oldPath, Parent.FullPath + Path.DirectorySeparatorChar + iNewName);
				} catch (Exception e) {
					throw new GsmErrorException(FileErrorCode.EIO, e.Message);
				}
			}

			#endregion

			#endregion

			#region ISupportRenameFile

			public override bool CanRenameFiles
			{
				get
				{
					return true;
				}
			}

			/// <summary>
			/// Renames only files that are cached here; an uncached file gives null without
			/// touching the disk. On success the old key is dropped and a new entry is read from
			/// disk under the new name. Move failures become EIO.
			/// </summary>
			public override IFileItem RenameFile(Channel iChannel, IFileItem file, string newName)
			{
				if (string.IsNullOrEmpty(newName))
				{
					throw new System.ArgumentException("newName must not be null or empty");
				}
				lock (FileEntries)
				{
					if (FileEntries.ContainsKey(((FileEntry)file).FileName))
					{
						try
						{
							System.IO.File.Move(file.Id, System.IO.Path.Combine(((FileEntry)file).Location, newName));
							FileEntries.Remove(((FileEntry)file).FileName);

						    var f = new FileEntry(this, newName);
							FileEntries.Add(f.FileName, f);

						    return f;
						}
						catch (Exception e)
						{
							throw new GsmErrorException(FileErrorCode.EIO, e.Message);
						}
					}
				}

			    return null;
			}

			#endregion

			#region ISupportAddFolder Members

			public bool CanAddFolder {
				get {
					return true;
				}
			}

			/// <summary>
			/// CreateDirectory also succeeds when the directory exists, so an existing cached entry
			/// is returned as is. A new entry is not refreshed and lists nothing until it is
			/// reloaded.
			/// </summary>
			public IFileSystemItem AddFolder(Channel iChannel, string iName) {
				if (iChannel.Aborting) {
					throw new GsmOtherException();
				}
				try {
					System.IO.Directory.CreateDirectory(this.FullPath + Path.DirectorySeparatorChar + iName);
					FolderEntry n = null;
					lock (SubFolders) {
						if (!SubFolders.TryGetValue(iName, out n)) {
							n = new FolderEntry(this, iName, UseWatcher);
							SubFolders.Add(n.Name, n);
						}
					}
					return n;
				} catch (Exception e) {
					throw new GsmErrorException(FileErrorCode.EIO, e.Message);
				}
			}

			#endregion

			#region ISupportAddFile Members

			public bool CanAddFile {
				get {
					return true;
				}
			}

			/// <summary>
			/// Copies the stream into "name.extension" in this folder, overwriting any existing
			/// file, then replaces the cache entry under that name. Progress is reported as the
			/// input is read.
			/// </summary>
			public IFileItem AddFile(Channel iChannel, String iName, String iExtension, Stream iInput) {
				FileEntry addFile = null;
				// Example: "song" and "mp3" give "song.mp3".
				String fileName = iName + "." + iExtension;
				
				try {
					// The free-space check uses the drive of this folder, so a stream larger than
					// the space left fails with EFBIG before any file is opened.
					DriveInfo di = new DriveInfo(System.IO.Path.GetPathRoot(FullPath));
					if (iInput.Length > di.AvailableFreeSpace) {
						throw new LowLevelException(FileErrorCode.EFBIG, "");
					}
					ProgressStream pr = new ProgressStream(iInput, iChannel, (int)iInput.Length);
					using (var rfile = System.IO.File.Open(Path.Combine(FullPath, fileName), FileMode.Create, FileAccess.Write)) {
						int max = 102400;
						byte[] data = new byte[max];
						int len = 0;
						while ((len = pr.Read(data, 0, max)) != 0) {
							if (iChannel.Aborting)
								throw new GsmOtherException();

							rfile.Write(data, 0, len);

							Thread.Sleep(0);
						}
					}

					// Replacing the entry also refreshes size and time after an overwrite.
					lock (FileEntries) {
						if (FileEntries.ContainsKey(fileName))
							FileEntries.Remove(fileName);
						addFile = new FileEntry(this, fileName);
						FileEntries.Add(fileName, addFile);
					}
				} catch (GsmOtherException e) {
					// Each failure path tries to delete the target path and ignores errors from
					// that delete. Aborts and low-level errors are rethrown as is; anything else
					// becomes EIO.
					try {
						System.IO.File.Delete(Path.Combine(FullPath, fileName));
					} catch {
					}
					throw e;
				} catch (LowLevelException e) {
					// let's delete the file
					try {
						System.IO.File.Delete(Path.Combine(FullPath, fileName));
					} catch {
					}
					throw e;
				} catch (Exception e) {
					try {
						System.IO.File.Delete(Path.Combine(FullPath, fileName));
					} catch {
					}
					throw new GsmErrorException(FileErrorCode.EIO, e.Message);
				}
				return addFile;
			}

			#endregion

			#region ISupportRefreshFolder

			public void Reload(Channel iChannel)
			{
				Refresh(iChannel, false);
			}

			/// <summary>
			/// Rebuilds both caches from disk. FileEntries is locked before SubFolders here, and
			/// listings that fail are logged, not thrown, so the result may be partial.
			/// </summary>
			public void Refresh(Channel iChannel, bool bRecursive)
			{
				lock (FileEntries)
				{
					lock (SubFolders)
					{
						if (iChannel != null)
						{
						    iChannel.ReportProgress(-1, -1);
						}
						// The root owns no watcher itself; only its drive folders do, so their
						// watchers are disposed before those folders are dropped.
						if (FullPath == "")
						{
							foreach (FolderEntry old in SubFolders.Values)
							{
								if (old.mWatcher != null)
								{
									old.mWatcher.Dispose();
								}
							}
						}
						FileEntries.Clear();
						SubFolders.Clear();
						string path = FullPath;
						if (path == "")
						{
							// The root needs a channel here. Example: the port name "E:\.F:\."
							// splits into "E:\", "F:\" and "", and the empty part is skipped.
							string[] names = iChannel.PortInfo.Name.Split('.');

							foreach (String letter in names)
							{
								if (letter == "")
								{
									continue;
								}
								DriveInfo di = new DriveInfo(letter);
								if (di.IsReady)
								{
									// Drive folders get a null parent and a name with the trailing
									// backslash removed, so their FullPath is "E:", which lets
									// them create a watcher.
									FolderEntry p = new FolderEntry(null, letter.TrimEnd('\\'), UseWatcher);
									p.Reload(iChannel);
									SubFolders.Add(p.Name, p);
								}
							}
							return;
						}

						try {
							string[] files = Directory.GetFiles(path);
							// Progress is 1 of n first, then 1, 2 … n as files are added; for 3
							// files this gives 1, 1, 2, 3 of 3.
							int i = 1;
							int length = files.Length;
							if (iChannel != null)
							{
								iChannel.ReportProgress(i, length);
							}
							foreach (string f in files)
							{
								string name = System.IO.Path.GetFileName(f);
								this.FileEntries.Add(name, new FileEntry(this, name));
								if (iChannel != null)
								{
									iChannel.ReportProgress(i++, length);
								}
							}
						} catch (Exception e) {
							Log.ErrorFormat("Error while refreshing mass-storage folder : {0} : {1}", new object[] { path, e.Message });
						}

						try {
							string[] fold = System.IO.Directory.GetDirectories(path);
							DirectoryInfo di = null;
							FolderEntry p = null;
							foreach (string f in fold) {
								di = new DirectoryInfo(f);
								p = new FolderEntry(this, di.Name, UseWatcher);
								SubFolders.Add(p.Name, p);
								// Reload refreshes without recursion, so this fills only one more
								// level; deeper folders stay empty until they are reloaded.
								if (bRecursive) {
									p.Reload(iChannel);
								}
							}
						} catch (Exception e) {
							Log.ErrorFormat("Error while refreshing mass-storage folder : {0} : {1}", new object[] { path, e.Message });
						}
					}
				}
			}

			#endregion

			#region Directory

			/// <summary>
			/// Removes the file from disk first and drops the cache entry only after the delete
			/// succeeds; failures become EDELETE.
			/// </summary>
			public void DeleteFile(Channel iChannel, FileEntry iFile) {
				if (iChannel.Aborting) throw new GsmOtherException();
				try {
					System.IO.File.Delete(iFile.Id);
					String fileName;
					lock (FileEntries) {
						fileName = Path.GetFileName(iFile.Id);
						if (FileEntries.ContainsKey(fileName))
							FileEntries.Remove(fileName);
					}
				} catch (Exception e) {
					throw new GsmErrorException(FileErrorCode.EDELETE, e.Message);
				}
			}
			#endregion

			#region Windows.File

			/// <summary>
			/// Returns a copy taken under the lock, so callers can enumerate it while watcher
			/// threads change the cache.
			/// </summary>
			public override IFileItem[] Files {
				get {
					FileEntry[] tmpFiles;
					lock(FileEntries)
					{
						tmpFiles = new FileEntry[FileEntries.Values.Count];
						FileEntries.Values.CopyTo(tmpFiles, 0);
					}
					return tmpFiles;
				}
			}

			#endregion

			#region Windows.Folder

			public override IFileSystemItem[] Folders {
				get {
					FolderEntry[] tmpFolders;
					lock(SubFolders)
					{
						tmpFolders = new FolderEntry[SubFolders.Values.Count];
						SubFolders.Values.CopyTo(tmpFolders, 0);
					}
					return tmpFolders;
				}
			}

			#endregion

			#region others
			/// <summary>
			/// Walks up the Parent links: the root gives "", a drive gives "E:", and a subfolder
			/// gives "E:\Music".
			/// </summary>
			public string FullPath {
				get {
					if (Parent == null)
						return Name;
					else
						return Parent.FullPath + Path.DirectorySeparatorChar + Name;
				}
			}

			/// <summary>
			/// FolderInfo is set only if the directory existed when this entry was built; otherwise
			/// Normal is returned.
			/// </summary>
			public override FileAttributes Attributes {
				get {
					if (FolderInfo != null)
						return FolderInfo.Attributes;
					else
						return FileAttributes.Normal;
				}
			}
			#endregion
		}

		/// <summary>
		/// Nameless top of the tree. Its children are the drive folders, and it can't be deleted or
		/// renamed; those calls do nothing.
		/// </summary>
		protected class RootFolder2 : FolderEntry {
			
			public RootFolder2(Channel iChannel, bool bUseWatcher)
                : base(null, "", bUseWatcher) {
			}

			#region MIGate.Container Members

			#region ISupportDeleteFolder Members

			public override bool CanDelete {
				get { return false; }
			}

			public override void Delete(Channel iChannel) {
			}

			#endregion

			#region ISupportRenameFolder Members

			public override bool CanRename {
				get { return false; }
			}

			public override void Rename(Channel iChannel, string iNewName) {
			}

			public override string[] SupportedTypes {
				get {
					return null;
				}
			}
			#endregion

			#endregion
		}

	}
}
