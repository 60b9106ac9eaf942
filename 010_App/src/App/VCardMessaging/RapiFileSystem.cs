/*
 * Presents the connected device's storage as a folder tree. Mount reads storage-card profiles from
 * the device registry and two configuration entries. It then builds either a single real root at a
 * configured device path or a virtual root whose children are the configured mounts. A RapiFolder
 * lists its remote directory when loaded, wrapping each visible entry as a subfolder or a
 * RapiFile; a RapiFile downloads itself or deletes itself through its parent folder. Copy
 * operations pass device progress to the channel's progress event by attaching a handler for one
 * call. All device access goes through the shared session in DeviceSession, so that session must
 * be open before mounting or browsing.
 */
namespace App.VCardMessaging {

    using global::App.Contacts2;

    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Implementation of the file syncStatus for the Windows CE Based mobile infrastructure.
    /// </summary>
    public class RapiFileSystem : global::ActiveSync.FileStorageBase, global::App.Core.IFileSystem {
      /// <summary>
      /// Stays null until Mount runs, and Root returns this field, so Root is null before the first
      /// mount.
      /// </summary>
      protected RootFolder _RootFolder;
      /// <summary>
      /// Supplies MMFOLDER.ROOT and MMFOLDER.MOUNT, which Mount reads.
      /// </summary>
      protected global::App.Configuration.IConfigStore config;

      public RapiFileSystem(RapiDriver iDriver, global::App.Configuration.IConfigStore iCfg) : base(iDriver) {
        _RootFolder = null;
        config = iCfg;
      }

      /// <summary>
      /// Returns true on every path that finishes; an unrecognized CSIDL_ token in a mount entry
      /// throws RapiException2 instead. The channel argument is not read, because device calls go
      /// through DeviceSession.
      /// </summary>
      public Boolean Mount(Channel iChannel) {
        global::Devices.CeRapiDesktop rCeRapi = DeviceSession.CeRapiInstance;
        global::CellBroadcast.Logger2 rCeRegistry = global::Channels.RegistryHive.LocalMachine;
        global::CellBroadcast.Logger2 rCeRegistryKey;
        // After the root lookup, a true value means the virtual root is built. It ends up false
        // only when a real root folder was created.
        System.Boolean rIsMounted = true;

        // A card counts as plugged when its storage profile key exists and the key's Folder path
        // exists on the device.
        System.Boolean rIsMMCPluged = false;
        System.Boolean rIsMM2Pluged = false;

        //reads the profile of the system looking of the correct storage card info
        rCeRegistryKey = rCeRegistry.OpenSubKey("System\\StorageManager\\Profiles\\MMC");
        // A device without this storage profile has no such card: the folder stays null, the
        // name gets its default label and the card counts as not plugged.
        string rMMCFolder = null;
        // Starts empty so that the check below gives the default label when the profile key is
        // absent.
        string rMMCFolderName = "";
        if (rCeRegistryKey != null) {
          rMMCFolder = (string)rCeRegistryKey.GetValue("Folder");
          rMMCFolderName = (string)rCeRegistryKey.GetValue("Name");
          rCeRegistryKey.Close();
        }
        if (rMMCFolderName == "") { rMMCFolderName = "MMC Card"; }
        // Close does not change the variable, so this test still shows whether the profile key was
        // found; Exists is only called when it was.
        rIsMMCPluged = rCeRegistryKey != null && rCeRapi.FileSystem.Exists(rMMCFolder);
        if (Log.IsDebug) {
          Log.LogDebug(rIsMMCPluged ? "MMC is pluged!" : "MMC is not pluged.");
        }

        // Same lookup for the second card profile, reusing the key variable.
        rCeRegistryKey = rCeRegistry.OpenSubKey("System\\StorageManager\\Profiles\\SDMMC");
        string rSdFolder = null;
        string rSdFolderName = "";
        if (rCeRegistryKey != null) {
          rSdFolder = (string)rCeRegistryKey.GetValue("Folder");
          rSdFolderName = (string)rCeRegistryKey.GetValue("Name");
          rCeRegistryKey.Close();
        }
        if (rSdFolderName == "") { rSdFolderName = "SDMMC Card"; }
        rIsMM2Pluged = rCeRegistryKey != null && rCeRapi.FileSystem.Exists(rSdFolder);
        if (Log.IsDebug) {
          Log.LogDebug(rIsMM2Pluged ? "SDMMC is pluged!" : "SDMMC is not pluged.");
        }

        // MMFOLDER.ROOT selects a real root. Empty means none, CSIDL_MMC or CSIDL_SDMMC mean the
        // matching card folder, and any other text is used as the remote path as it stands.
        string sRoot = config.GetStringOrDefault("MMFOLDER.ROOT", "");
        // MMFOLDER.MOUNT lists virtual mounts separated by ';'. Each mount has comma-separated
        // fields: the first is the display name or '?', and the third is the remote path. Mount
        // never reads the second field, but each entry needs at least three fields.
        string sMounts = config.GetStringOrDefault("MMFOLDER.MOUNT", "");

        // no folder configuration
        rIsMounted = sRoot == "";

        // look for root mount
        if (!rIsMounted) {
          if (Log.IsDebug) {
            Log.LogDebug("looking for mouting real root dir...");
          }

          // For CSIDL_MMC or CSIDL_SDMMC this yields the card folder only when that card is
          // plugged, otherwise null; any other value passes through unchanged. With ROOT set to
          // CSIDL_SDMMC and no SD card present, the result is null and the code falls back to the
          // virtual root.
          string rMountPoint =
            sRoot == "CSIDL_MMC" ? rIsMMCPluged ? rMMCFolder : null :
            sRoot == "CSIDL_SDMMC" ? rIsMM2Pluged ? rSdFolder : null :
            sRoot;

          if (rMountPoint == null) {
            rIsMounted = true;

            if (Log.IsDebug) {
              Log.LogDebug("Unable to mount real root dir: the external memory card is not pluged!");
            }
          } else {
            if (Log.IsDebug) {
              Log.LogDebug("Mounting '" + rMountPoint + "' as root dir.");
            }
            // Real root named "/"; its constructor lists the device folder straight away.
            _RootFolder = new RootFolder("/", rMountPoint);
          }
        }

        // mount virtual root or mount virtual folders as desired.
        if (rIsMounted) {
          if (Log.IsDebug) {
            // The flag is always true inside this branch, so the first message is the one logged.
            Log.LogDebug(rIsMounted ? "Preparing Virtual Root Dir." : "Mouting real root dir.");
          }

          // The virtual root has no remote path, so it lists nothing and refuses files; only the
          // mounts added below give it children.
          _RootFolder = new RootFolder();

          if (sMounts != "") {
            if (Log.IsDebug) {
              Log.LogDebug("Folder sequence to mount: " + sMounts);
            }

            // Outer ';' characters are trimmed first so that a trailing separator gives no empty
            // entry. For example, "Music,x,CSIDL_MYMUSIC;" gives one entry with fields Music, x
            // and CSIDL_MYMUSIC.
            string[] rMounts = sMounts.Trim(";".ToCharArray()).Split(";".ToCharArray());
            foreach (string iMount in rMounts) {
              string[] rMountConf = iMount.Trim(",".ToCharArray()).Split(",".ToCharArray());
              // Slashes become backslashes before splitting, so each segment can be a CSIDL_ token
              // resolved on its own. "CSIDL_MMC/Music" becomes the card folder segment followed by
              // Music.
              string[] rRemotePathParts = rMountConf[2].Replace('/', '\\').Split("\\".ToCharArray());

              // Turns false as soon as any token resolves to null, and the whole entry is then
              // skipped.
              bool rSequenceResolved = true;
              for (int rRemotePathCount = 0; rRemotePathCount < rRemotePathParts.Length; rRemotePathCount++) {
                // Only segments starting with CSIDL_ are resolved; all other segments are kept
                // literally.
                if (rRemotePathParts[rRemotePathCount].StartsWith("CSIDL_")) {
                  if (Log.IsDebug) {
                    Log.LogDebug("Resolve folder " + rRemotePathParts[rRemotePathCount] + " ...");
                  }
                  switch (rRemotePathParts[rRemotePathCount]) {
                    case "CSIDL_MMC":
                      // An unplugged card resolves to null, which drops this entry.
                      rRemotePathParts[rRemotePathCount] = rIsMMCPluged ? rMMCFolder : null;
                      break;
                    case "CSIDL_SDMMC":
                      rRemotePathParts[rRemotePathCount] = rIsMM2Pluged ? rSdFolder : null;
                      break;
                    case "CSIDL_MYMUSIC":
                      // A null result from the device also drops the entry.
                      rRemotePathParts[rRemotePathCount] = rCeRapi.FileSystem.GetSpecialFolderPath(global::App.Contacts.Simulator.ShellFolder.MyMusic);
                      break;
                    case "CSIDL_MYPICTURES":
                      rRemotePathParts[rRemotePathCount] = rCeRapi.FileSystem.GetSpecialFolderPath(global::App.Contacts.Simulator.ShellFolder.MyPictures);
                      // Only when the device reports no pictures folder does the camera's
                      // save-folder registry value serve as a fallback.
                      if (rRemotePathParts[rRemotePathCount] == null) {
                        //for some HTC handset MyPictures is guided into File Explorer while camera is going in MyDocuments
                        rCeRegistryKey = rCeRegistry.OpenSubKey("SOFTWARE\\HTC\\Camera\\Image\\SaveFolder_040C");
                        if (rCeRegistryKey != null) {
                          // Reads the key's default value and combines it under \MyDocuments; the
                          // result is used only if that path exists on the device.
                          string rDefaultSaveFolder = (string)rCeRegistryKey.GetValue("");
                          rCeRegistryKey.Close();
                          if (!string.IsNullOrEmpty(rDefaultSaveFolder)) {
                            rDefaultSaveFolder = Path.Combine("\\MyDocuments", rDefaultSaveFolder);
                            if (rCeRapi.FileSystem.Exists(rDefaultSaveFolder)) {
                              rRemotePathParts[rRemotePathCount] = rDefaultSaveFolder;
                            }
                          }
                        }
                      }
                      break;
                    case "CSIDL_MYVIDEO":
                      rRemotePathParts[rRemotePathCount] = rCeRapi.FileSystem.GetSpecialFolderPath(global::App.Contacts.Simulator.ShellFolder.MyVideo);
                      // Same fallback as for pictures, using the camera's video save-folder key.
                      if (rRemotePathParts[rRemotePathCount] == null) {
                        //for some HTC handset MyVideo is guided into File Explorer while camera is going in MyDocuments
                        rCeRegistryKey = rCeRegistry.OpenSubKey("SOFTWARE\\HTC\\Camera\\Video\\SaveFolder_040C");
                        if (rCeRegistryKey != null) {
                          string rDefaultSaveFolder = (string)rCeRegistryKey.GetValue("");
                          rCeRegistryKey.Close();
                          if (!string.IsNullOrEmpty(rDefaultSaveFolder)) {
                            rDefaultSaveFolder = Path.Combine("\\MyDocuments", rDefaultSaveFolder);
                            if (rCeRapi.FileSystem.Exists(rDefaultSaveFolder)) {
                              rRemotePathParts[rRemotePathCount] = rDefaultSaveFolder;
                            }
                          }
                        }
                      }
                      break;
                    default:
                      // Any other CSIDL_ token aborts the whole Mount, so the entries after it are
                      // not added.
                      throw new RapiException2("Folder not alowed!");
                  }
                  if (Log.IsDebug) {
                    Log.LogDebug(" ... as " + rRemotePathParts[rRemotePathCount]);
                  }
                  rSequenceResolved = rSequenceResolved && (rRemotePathParts[rRemotePathCount] != null);
                }
              }

              // An empty path marks an unresolved entry, which the check below skips.
              string rRemotePath = rSequenceResolved ? string.Join("\\", rRemotePathParts) : "";
              string rMountName = rMountConf[0];
              // A '?' name asks for a derived name. When the path field is exactly CSIDL_MMC, the
              // card's registry label is used; otherwise the last segment of the resolved path is
              // used, so \Storage\Photos is named Photos.
              if (rMountName == "?") {
                if (rMountConf[2] == "CSIDL_MMC") {
                  rMountName = rMMCFolderName;
                } else {
                  rMountName = Path.GetFileName(rRemotePath);
                }
              }

              if (rRemotePath != "") {
                if (Log.IsDebug) {
                  Log.LogDebug("Mout folder as : " + rMountName + " ,with remote path: " + rRemotePath);
                }
                // The path is passed explicitly, so the child keeps the resolved device path
                // instead of one built from the root's path.
                _RootFolder.AddFolder(rMountName, rRemotePath);
              }
            }
          }
        }

        return true;
      }

      /// <summary>
      /// Does nothing; the root stays in place until the next Mount replaces it.
      /// </summary>
      public void Unmount(Channel iChannel) {
      }

      public void Synchronize(Channel iChannel) { }


      public override global::CountedFields.IFileSystemItem Root {
        get {
          return _RootFolder;
        }
      }

      /// <summary>
      /// A folder node backed by a remote path. Its lists are filled only by LoadContents (through
      /// Reload or the RootFolder constructor), by AddFolder and by AddFile, so a newly created
      /// subfolder shows no children until it is reloaded.
      /// </summary>
      protected class RapiFolder : global::AutoClickHazardousDevice.FolderBase, global::CountedFields.IFileSystemItem {
        protected global::CountedFields.IFileSystemItem parentFolder;
        /// <summary>
        /// Null for a virtual folder. Children created from a listing build their own path from
        /// this value.
        /// </summary>
        internal string fullRemotePath;
        protected string folderName;

        public string remotePath {
          get { return fullRemotePath; }
        }

        protected global::Devices.CeRapiDesktop CeRapiInstance {
          get { return DeviceSession.CeRapiInstance; }
        }

        /// <summary>
        /// Cached children; Files and Folders return them as new arrays, so callers cannot change
        /// these lists.
        /// </summary>
        internal List<global::CellBroadcast.IFileItem> files = new List<global::CellBroadcast.IFileItem>();
        protected List<global::CountedFields.IFileSystemItem> folders = new List<global::CountedFields.IFileSystemItem>();

        /// <summary>
        /// With no parent, a null path gives a virtual folder named "/" unless a name is given. A
        /// path without a name uses the path with leading and trailing slashes stripped, so
        /// "/Storage Card/" is named Storage Card. With a parent and no path, the parent must be a
        /// RapiFolder, and the path is the parent's path plus "/" and the name. With both a parent
        /// and a path, both values are used as given.
        /// </summary>
        public RapiFolder(global::CountedFields.IFileSystemItem IFolderParent, string folderName, string folderPath) {
          parentFolder = IFolderParent;

          if (IFolderParent == null) {
            if (folderPath == null) {
              this.folderName = folderName == null ? "/" : folderName;
              fullRemotePath = folderPath;
            } else {
              if (folderName == null) {
                this.folderName = folderPath.TrimStart("/\\".ToCharArray()).TrimEnd("/\\".ToCharArray());
              } else {
                this.folderName = folderName;
              }
              fullRemotePath = folderPath;
            }
          } else if (folderPath == null) {
            this.folderName = folderName;
            // For parent path \Storage and name Photos, the result is \Storage/Photos.
            fullRemotePath = string.Format("{0}/{1}", ((RapiFolder)IFolderParent).fullRemotePath, folderName);
          } else {
            this.folderName = folderName;
            fullRemotePath = folderPath;
          }
        }


        /// <summary>
        /// Adds a child with an explicit remote path; Mount uses this for virtual mounts. It
        /// differs from the channel-taking AddFolder, which always returns null.
        /// </summary>
        public void AddFolder(string folderName, string folderPath) {
          RapiFolder m_SubFolder = new RapiFolder(this, folderName, folderPath);

          folders.Add(m_SubFolder);
        }

        /// <summary>
        /// Clears both caches before listing, so each call replaces the earlier children instead of
        /// adding to them. Subfolders are created unlisted and are filled only when their own
        /// Reload runs.
        /// </summary>
        protected void LoadContents() {
          files.Clear();
          folders.Clear();

          // process all files CF and ensure recursive sequence follows up.
          List<global::App.Obex.RemoteFileInfo> ceFIs = CeRapiInstance.FileSystem.ListDirectory(fullRemotePath);
          // get/update all root folder files
          foreach (global::App.Obex.RemoteFileInfo ceFI in ceFIs) {
            // Hidden and special entries are left out of the tree altogether.
            if (!ceFI.IsHidden && !ceFI.IsSpecial) {
              if (ceFI.IsDirectory) {
                AddSubFolder(ceFI);
              } else {
                //process the file Here (set in sub list)
                this.WrapFile(ceFI);
              }
            }
          }
        }

        /// <summary>
        /// Adds the wrapper to this folder's cache and returns it; AddFile hands the returned item
        /// back to its caller.
        /// </summary>
        internal global::CellBroadcast.IFileItem WrapFile(global::App.Obex.RemoteFileInfo ceFI) {
          RapiFile vCeFile = new RapiFile(this, ceFI);
          files.Add(vCeFile);
          return vCeFile;
        }

        /// <summary>
        /// A file missing from this folder's cache is ignored without any device call. Otherwise
        /// the device file is deleted before the cache entry is removed, so if DeleteFile throws,
        /// the cache still lists the file. Clearing parentFolder makes later Delete or Download
        /// calls on that wrapper throw.
        /// </summary>
        internal void RemoveFile(RapiFile iFile) {
          // locate the file from it's local path
          if (!files.Contains(iFile)) {
            return;
          }

          // compute the real remote path from file path
          string rRemotePath = Path.Combine(remotePath, iFile.fileInfo.FullName);

          CeRapiInstance.FileSystem.DeleteFile(rRemotePath);

          files.Remove(iFile);
          iFile.parentFolder = null;
        }

        /// <summary>
        /// Passes a null path so the child builds its path from this folder's path and the entry's
        /// FullName.
        /// </summary>
        internal void AddSubFolder(global::App.Obex.RemoteFileInfo ceFI) {
          folders.Add(new RapiFolder(this, ceFI.FullName, null));
        }

        public virtual string Name { get { return folderName; } }

        public virtual string[] SupportedTypes { get { return null; } }

        /// <summary>
        /// Folders refuse delete, rename and adding subfolders through the channel API; the
        /// matching methods do nothing or return null.
        /// </summary>
        public virtual Boolean CanDelete { get { return false; } }
        public virtual void Delete(Channel iChannel) { }

        public virtual Boolean CanRename { get { return false; } }
        public virtual void Rename(Channel iChannel, string iNewName) { }

        public virtual Boolean CanAddFolder { get { return false; } }
        public virtual global::CountedFields.IFileSystemItem AddFolder(Channel iChannel, string iName) { return null; }

        /// <summary>
        /// Only folders with a remote path accept files, and the virtual root has none.
        /// </summary>
        public virtual Boolean CanAddFile { get { return fullRemotePath != null; } }
        /// <summary>
        /// The channel must be a RapiChannel with a live session, or RapiException2 is thrown
        /// before any copy starts. The target is this folder's path combined with the name, a dot
        /// and the extension, so Photo and jpg become Photo.jpg. The progress handler forwards each
        /// device report to the channel's event and is removed after the copy.
        /// </summary>
        public virtual global::CellBroadcast.IFileItem AddFile(Channel iChannel, string iName, string iExtension, Stream iInput) {
          RapiChannel rChannel = iChannel as RapiChannel;
          if (rChannel == null) {
            throw new RapiException2("RapiChanel stub as no valid instance!", new global::SmartConnect.ConnectionException());
          }
          global::Devices.CeRapiDesktop rRapi = rChannel.ceRapi;
          if (rRapi == null) {
            throw new RapiException2("ceRapi stub as no valid instance!", new global::SmartConnect.ConnectionException());
          }

          global::CellBroadcast.IFileItem ret = null;

          string fullFileName = iName + "." + iExtension;
          string rRemoteFullFilename = Path.Combine(fullRemotePath, fullFileName);

          //copy the file to device
          global::App.Contacts2.RemoteFileManager.FileCopyProgressHandler rProgress = delegate(string FileId, int TotalFileSize, int TotalBytesTransferred) {
            // The channel's answer is passed back by its numeric value, so the two result enums
            // must keep matching numbers.
            return (global::App.Contacts2.RemoteFileManager.FileCopyProgressResult)rChannel.RaiseProgress(FileId, TotalFileSize, TotalBytesTransferred);
          };
          rRapi.FileSystem.FileCopyOnProgress += rProgress;
          rRapi.FileSystem.CopyToDevice(iInput, rRemoteFullFilename);
          rRapi.FileSystem.FileCopyOnProgress -= rProgress;

          //update local datas
          global::App.Obex.RemoteFileInfo ceFileInfo = new global::App.Obex.RemoteFileInfo(rRemoteFullFilename);
          // The new file is wrapped and cached, so the folder lists it without a reload.
          ret = WrapFile(ceFileInfo);
          return ret;
        }

        /// <summary>
        /// A folder with no path is left as it is, which keeps a virtual root's mounted children.
        /// </summary>
        public virtual void Reload(Channel iChannel) {
          if (fullRemotePath != null) {
            LoadContents();
          }
        }

        public override global::CellBroadcast.IFileItem[] Files {
          get {
            return files.ToArray();
          }
        }

        public override global::CountedFields.IFileSystemItem[] Folders {
          get {
            return folders.ToArray();
          }
        }
      }

      /// <summary>
      /// Virtual folder representation on top of available folder on device.
      /// On device only.
      /// </summary>
      protected class RootFolder : RapiFolder {
        /// <summary>
        /// Virtual root with no name or path, so the base names it "/" and nothing is listed.
        /// </summary>
        public RootFolder() :
          this(null, null) {
        }

        /// <summary>
        /// With a path given, the folder is listed at once, which needs an open device session.
        /// </summary>
        public RootFolder(string folderName, string folderPath) :
          base(null, folderName, folderPath) {
          if (fullRemotePath != null) {
            LoadContents();
          }
        }

        public override Boolean CanDelete { get { return false; } }
        public override void Delete(Channel iChannel) { }

        public override Boolean CanRename { get { return false; } }
        public override void Rename(Channel iChannel, string iNewName) { }

        public override Boolean CanAddFolder { get { return false; } }
        public override global::CountedFields.IFileSystemItem AddFolder(Channel iChannel, string iName) { return null; }

        /// <summary>
        /// The root refuses files even when it maps a real device path, and AddFile below returns
        /// null.
        /// </summary>
        public override Boolean CanAddFile { get { return false; } }

        public override global::CellBroadcast.IFileItem AddFile(Channel iChannel, string iName, string iExtension, Stream iInput) {
          // no instance of file copy in virtual folder representation
          return null;
        }
      }

      /// <summary>
      /// Represent device file
      /// </summary>
      protected class RapiFile : global::CiscoVpn.FileBase, global::CellBroadcast.IFileItem {
        /// <summary>
        /// RemoveFile sets this to null, after which Delete and Download refuse to run.
        /// </summary>
        internal RapiFolder parentFolder;
        internal global::App.Obex.RemoteFileInfo fileInfo;

        protected global::Devices.CeRapiDesktop CeRapiInstance {
          get { return DeviceSession.CeRapiInstance; }
        }

        public RapiFile(RapiFolder FolderParent, global::App.Obex.RemoteFileInfo ceFileInfo) {
          parentFolder = FolderParent;
          this.fileInfo = ceFileInfo;
        }

        public string Name { get { return fileInfo.Name; } }

        /// <summary>
        /// Extension of the file without the start dot.
        /// Can be used to identity the real type of the file, if necessary
        /// </summary>
        public string Extension { get { return fileInfo.Extension; } }

        /// <summary>
        /// Return a unique id for each file, built from the owner id and the file name.
        /// </summary>
        public string Id { get { return string.Format("{0}.{1}", fileInfo.OwnerId, fileInfo.Name); } }

        public int Size { get { return (int)fileInfo.Size; } }

        /// <summary>
        /// Taken from the info object's hash code rather than computed from the file's content.
        /// </summary>
        public int CheckSum { get { return fileInfo.GetHashCode(); } }

        public Boolean CanDelete { get { return fileInfo.IsWritable; } }
        /// <summary>
        /// Checks the parent, then the channel, then the session, and each failure raises
        /// RapiException2. The progress handler is attached around the delete so that any reports
        /// reach the channel's event.
        /// </summary>
        public void Delete(Channel iChannel) {
          if (parentFolder == null) {
            throw new RapiException2("Unable to delete this file: not linked to his parent yet!",
              new System.ArgumentOutOfRangeException());
          }
          RapiChannel rChannel = iChannel as RapiChannel;
          if (rChannel == null) {
            throw new RapiException2("RapiChanel stub as no valid instance!", new global::SmartConnect.ConnectionException());
          }
          global::Devices.CeRapiDesktop rRapi = rChannel.ceRapi;
          if (rRapi == null) {
            throw new RapiException2("ceRapi stub as no valid instance!", new global::SmartConnect.ConnectionException());
          }

          global::App.Contacts2.RemoteFileManager.FileCopyProgressHandler _ProgressCallBack = delegate(string FileId, int TotalFileSize, int TotalBytesTransferred) {
            return (global::App.Contacts2.RemoteFileManager.FileCopyProgressResult)rChannel.RaiseProgress(FileId, TotalFileSize, TotalBytesTransferred);
          };
          rRapi.FileSystem.FileCopyOnProgress += _ProgressCallBack;

          parentFolder.RemoveFile(this);

          rRapi.FileSystem.FileCopyOnProgress -= _ProgressCallBack;
        }
        public Boolean CanRead { get { return fileInfo.IsFile; } }
        public void Download(Channel iChannel, Stream oOutput) {
          if (parentFolder == null) {
            throw new RapiException2("Unable to Read this file: not linked to his parent yet!",
              new System.ArgumentOutOfRangeException());
          }
          RapiChannel rChannel = iChannel as RapiChannel;
          if (rChannel == null) {
            throw new RapiException2("RapiChanel stub as no valid instance!", new global::SmartConnect.ConnectionException());
          }
          global::Devices.CeRapiDesktop rRapi = rChannel.ceRapi;
          if (rRapi == null) {
            throw new RapiException2("ceRapi stub as no valid instance!", new global::SmartConnect.ConnectionException());
          }

          // The remote path is the parent's path, a slash and the entry's FullName.
          string rRemoteFullName = parentFolder.remotePath + "/" + fileInfo.FullName;

          global::App.Contacts2.RemoteFileManager.FileCopyProgressHandler _ProgressCallBack = delegate(string FileId, int TotalFileSize, int TotalBytesTransferred) {
            return (global::App.Contacts2.RemoteFileManager.FileCopyProgressResult)rChannel.RaiseProgress(FileId, TotalFileSize, TotalBytesTransferred);
          };
          rRapi.FileSystem.FileCopyOnProgress += _ProgressCallBack;

          // Both rRapi and this property read DeviceSession.CeRapiInstance, so the handler is
          // attached to the same object that performs the copy.
          this.CeRapiInstance.FileSystem.CopyFromDevice(rRemoteFullName, oOutput);

          rRapi.FileSystem.FileCopyOnProgress -= _ProgressCallBack;
        }
      }
    }
}
