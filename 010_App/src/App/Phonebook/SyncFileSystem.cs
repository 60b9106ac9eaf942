/*
 * Shows the phone's sync categories as a file tree. Mount builds a root whose folders are either
 * merged folders or single-category folders. A merged folder groups several categories named in
 * the SYNCAT MERGE_FOLDERS setting. A single-category folder is added for each of five fixed media
 * categories that is supported and not already merged. Each category folder takes its accepted
 * MIME types from the category's capability blob plus ini entries, lists objects as SyncFile items
 * on Reload, and uploads, reads and deletes through its SyncCategory. File lists are cached and
 * stay empty until Reload is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using App.Contacts2;
using App.Storage;
using ActiveSync;
using App.Configuration;
using App.Core;
using AutoClickHazardousDevice;
using CellBroadcast;
using CiscoVpn;
using CountedFields;
using Devices;

namespace App.Phonebook
{
    public class SyncFileSystem : FileStorageBase, IFileSystem
    {
        protected MergeRoot RootFolder;

        protected SyncClientDriver PhoneDriver;

        protected IConfigStore Settings;

        public SyncFileSystem(SyncClientDriver iDriver, IConfigStore iCfg)
            : base(iDriver)
        {
            PhoneDriver = iDriver;

            Settings = iCfg;
        }

        /// <summary>
        /// The root is rebuilt on every call, and the mount counts as successful when the root has
        /// at least one folder.
        /// </summary>
        public bool Mount(Channel iChannel)
        {
            RootFolder = new MergeRoot(PhoneDriver, iChannel);

            return RootFolder.Folders.Length > 0;
        }

        public void Unmount(Channel iChannel)
        {
            //  nothing!
        }

        public void Synchronize(Channel iChannel)
        {
            //  nothing!
        }

        public override IFileSystemItem Root
        {
            get
            {
                return RootFolder;
            }
        }

        /// <summary>
        /// A file entry for one listed object. It keeps its owning category folder, so Delete and
        /// Download go to the right category.
        /// </summary>
        protected class SyncFile : FileBase, IFileItem
        {
            protected CategoryFolder Folder;

            protected PhoneSyncClient.SyncEntry Info;

            public SyncFile(CategoryFolder iFolder, PhoneSyncClient.SyncEntry iObj)
            {
                Folder = iFolder;

                Info = iObj;
            }

            public string Name
            {
                get
                {
                    return Info.DisplayName;
                }
            }

            public string Extension
            {
                get
                {
                    return Info.ExtensionValue;
                }
            }

            public int Size
            {
                get
                {
                    return Info.Size;
                }
            }

            public string Id
            {
                get
                {
                    return Info.Id;
                }
            }

            public int CheckSum
            {
                get
                {
                    // No checksum is computed, so this is 0 for every file.
                    return 0;
                }
            }

            public bool CanDelete
            {
                get
                {
                    return (true);
                }
            }

            public void Delete(Channel iChannel)
            {
                // Deletes through the category folder, which also removes this item from that
                // folder's cached list.
                Folder.DeleteFile(iChannel, this);
            }

            public bool CanRead
            {
                get
                {
                    return true;
                }
            }

            public void Download(Channel iChannel, System.IO.Stream oOutput)
            {
                // Reads the whole object over the channel, then writes its primary data to the
                // output in a single call.
                byte[] r = Folder.Category.ReadItem(iChannel, Info.Id).PrimaryData;

                oOutput.Write(r, 0, r.Length);
            }
        }

        /// <summary>
        /// Combines several category folders under one name. Files and types are concatenated in
        /// the order the categories were given.
        /// </summary>
        protected class MergedFolder : FolderBase, IFileSystemItem
        {
            private List<CategoryFolder> folders = new List<CategoryFolder>();

            private List<SyncCategory> categories = new List<SyncCategory>();

            private string folderName = "";

            public MergedFolder(SyncCategory[] iCategories, string name)
            {
                // The name always gets a "#" prefix, as category folders do, so a MERGE_FOLDERS
                // name MEDIA gives "#MEDIA".
                folderName = "#" + name;
                foreach (SyncCategory r in iCategories)
                {
                    categories.Add(r);
                    folders.Add(new CategoryFolder(r));
                }
            }

            public MergedFolder(SyncCategory[] iCategories)
                : this(iCategories, "")
            {
            }

            public string Name
            {
                get
                {
                    if (!string.IsNullOrEmpty(folderName))
                    {
                        return folderName;
                    }

                    string r = "#";

                    for (int s = 0; s < categories.Count; s++)
                    {
                        r += categories[s].Name;

                        if (s != (categories.Count - 1))
                        {
                            r += "_";
                        }
                    }

                    return r;
                }
            }

            public string[] SupportedTypes
            {
                get
                {
                    // Types are not de-duplicated, so one that two categories both accept appears
                    // twice.
                    List<string> r = new List<string>();

                    foreach (CategoryFolder s in folders)
                    {
                        r.AddRange(s.SupportedTypes);
                    }

                    return r.ToArray();
                }
            }

            public IFileItem AddFile(Channel iChannel, string iName, string iExtension, System.IO.Stream iInput)
            {
                // Takes the first category folder, in constructor order, with a supported type
                // whose extensions (as listed by MimeTypes) match the given extension, ignoring
                // case. For example, extension "JPG" matches a type listing "jpg". If no folder
                // matches, the first category folder receives the file.
                foreach (CategoryFolder r in folders)
                {
                    foreach (string s in r.SupportedTypes)
                    {
                        string[] t = MimeTypes.GetExtensionsByCategory(s);

                        foreach (string u in t)
                        {
                            if (string.Compare(iExtension, u, true) == 0)
                            {
                                return r.AddFile(iChannel, iName, iExtension, iInput);
                            }
                        }
                    }
                }

                return folders[0].AddFile(iChannel, iName, iExtension, iInput);
            }

            public void Reload(Channel iChannel)
            {
                foreach (CategoryFolder r in folders)
                {
                    r.Reload(iChannel);
                }
            }

            public void DeleteFile(Channel iChannel, SyncFile iFile)
            {
                // Finds the category folder that holds this same SyncFile instance. Files returns
                // a new array, so removing from that folder's list during the loop does not
                // disturb the iteration.
                foreach (CategoryFolder r in folders)
                {
                    foreach (IFileItem s in r.Files)
                    {
                        if (s == iFile)
                        {
                            r.DeleteFile(iChannel, iFile);
                        }
                    }
                }
            }

            public bool CanDelete
            {
                get
                {
                    return false;
                }
            }

            public void Delete(Channel iChannel)
            {
                //  nothing to do!
            }

            public bool CanRename
            {
                get
                {
                    // Reports the rename setting of the first category folder.
                    return folders[0].CanRename;
                }
            }

            public void Rename(Channel iChannel, string iNewName)
            {
                //  nothing to do!
            }

            public bool CanAddFolder
            {
                get
                {
                    return false;
                }
            }

            public IFileSystemItem AddFolder(Channel iChannel, string iName)
            {
                return null;
            }

            public bool CanAddFile
            {
                get
                {
                    return true;
                }
            }

            public override IFileItem[] Files
            {
                get
                {
                    // Rebuilt on each call from the cached lists of all category folders, so it
                    // reflects their last Reload.
                    List<IFileItem> r = new List<IFileItem>();

                    foreach (CategoryFolder s in folders)
                    {
                        r.AddRange(s.Files);
                    }

                    return r.ToArray();
                }
            }

            public override IFileSystemItem[] Folders
            {
                get
                {
                    return new IFileSystemItem[0];
                }
            }
        }

        /// <summary>
        /// Folder for one sync category. The constructor reads Caps directly, so the category's
        /// capabilities must already be loaded with LoadCaps.
        /// </summary>
        protected class CategoryFolder : FolderBase, IFileSystemItem
        {
            protected SyncCategory category;

            /// <summary>
            /// Cached SyncFile items. Reload fills the list, and AddFile and DeleteFile keep it up
            /// to date.
            /// </summary>
            protected System.Collections.ArrayList FileList = new System.Collections.ArrayList();

            /// <summary>
            /// MIME types the category accepts, fixed at construction.
            /// </summary>
            protected string[] Types;

            protected bool RenamingSupported;

            public CategoryFolder(SyncCategory iCat)
            {
                RenamingSupported = false;

                category = iCat;

                System.Collections.ArrayList r = new System.Collections.ArrayList();

                // Null caps (not loaded, or the query failed) give a single empty type. An empty
                // caps array, as DO_NOT_USE_KPSCAP produces, adds no types at this step.
                if (category.Caps == null)
                {
                    r.Add("");
                }
                else
                {
                    // The caps are read as text lines; StreamReader defaults to UTF-8.
                    System.IO.StreamReader s = new System.IO.StreamReader(new System.IO.MemoryStream(category.Caps));

                    string t = s.ReadLine();

                    while (t != null)
                    {
                        // Only the leading run of digits and upper-case letters on each line is
                        // used as the type code. Lines that do not start that way are skipped.
                        System.Text.RegularExpressions.Match u = System.Text.RegularExpressions.Regex.Match(t, @"^[0-9A-Z]+");

                        if (u.Success)
                        {
                            string v = category.Driver.SyncAT.GetExtensionForType(u.Value);

                            // GIF gets a built-in extension when the sync client has no mapping
                            // for it.
                            if (v == null && u.Value == "GIF")
                            {
                                v = "gif";
                            }

                            // Type codes with no extension, and extensions with no known MIME
                            // type, are dropped.
                            if (v != null)
                            {
                                string w = MimeTypes.GetMimeTypeForExtension(v);

                                if (w != null)
                                {
                                    r.Add(w);
                                }
                            }
                        }

                        t = s.ReadLine();
                    }
                }

                // Extra formats come from the ini section "<category>_FILES_FORMATS", under the
                // keys "<category>_0", "<category>_1" and so on.
                IConfigStore x = ((SmartConnect.PhoneDriver)iCat.Driver).IniFile.GetSection(iCat.Name + "_FILES_FORMATS");

                if (x != null)
                {
                    int y = 0;

                    while (true)
                    {
                        string[] z = x.GetStringArray(iCat.Name + "_" + y);

                        // The first missing or empty key ends the list, so the key numbers must
                        // run without gaps from 0.
                        if (z == null || z.Length == 0)
                        {
                            break;
                        }

                        // Only the first array element is used, with quotes and dots removed, so a
                        // value ".jpg" written in quotes becomes jpg.
                        string ap = MimeTypes.GetMimeTypeForExtension(z[0].Replace("\"", "").Replace(".", ""));

                        // Unlike the caps entries, ini entries are added only when not already
                        // present.
                        if (ap != null && r.IndexOf(ap) == -1)
                        {
                            r.Add(ap);
                        }

                        y++;
                    }
                }

                Types = (string[])r.ToArray(typeof(string));

                // Read from the driver's main ini section, with a default of false.
                RenamingSupported = ((SmartConnect.PhoneDriver)category.Driver).IniFile.MainSection.GetBoolOrDefault("RENAMING_SUPPORTED", false);
            }

            public string Name
            {
                get
                {
                    return "#" + category.Name;
                }
            }

            public string[] SupportedTypes
            {
                get
                {
                    return Types;
                }
            }

            public bool CanDelete
            {
                get
                {
                    return false;
                }
            }

            public void Delete(Channel iChannel)
            {
                //  nothing to do!
            }

            public bool CanRename
            {
                get
                {
                    return RenamingSupported;
                }
            }

            public void Rename(Channel iChannel, string iNewName)
            {
                //  nothing to do!
            }

            public bool CanAddFolder
            {
                get
                {
                    return false;
                }
            }

            public IFileSystemItem AddFolder(Channel iChannel, string iName)
            {
                return null;
            }

            public bool CanAddFile
            {
                get
                {
                    return true;
                }
            }

            private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(string mimeType)
            {
                // Get image codecs for all image formats
                int j;
                // Searches the installed GDI+ encoders for an exact MIME type match, one by one.
                // Returns null when none matches.
                System.Drawing.Imaging.ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();

                // Find the correct image codec
                for (j = 0; j < codecs.Length; j++)
                    if (codecs[j].MimeType == mimeType)
                        return codecs[j];
                return null;
            }

            protected byte[] ResizeImage(byte[] iMainObj)
            {
                // Makes a JPEG the size of the phone's screen. The source is scaled to the size
                // Animation.ImageScaler.Fit returns and centred on the screen. For example, a
                // 240x320 screen and a fitted size of 240x180 draw the image at offset (0, 70).
                System.Drawing.Bitmap r = new System.Drawing.Bitmap(new System.IO.MemoryStream(iMainObj));

                System.Drawing.Size s = new System.Drawing.Size(((SmartConnect.PhoneDriver)category.Driver).ScreenWidth, ((SmartConnect.PhoneDriver)category.Driver).ScreenHeight);

                //resize it
                System.Drawing.Bitmap t = new System.Drawing.Bitmap(s.Width, s.Height);

                System.Drawing.Graphics u = System.Drawing.Graphics.FromImage(t);

                u.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;

                System.Drawing.Size v = Animation.ImageScaler.Fit(r.Size, s);

                u.DrawImage(r, new System.Drawing.Rectangle((s.Width - v.Width) / 2, (s.Height - v.Height) / 2, v.Width, v.Height),

                new System.Drawing.Rectangle(0, 0, r.Width, r.Height), System.Drawing.GraphicsUnit.Pixel);

                System.IO.MemoryStream v1 = new System.IO.MemoryStream();

                t.Save(v1, System.Drawing.Imaging.ImageFormat.Jpeg);

                return v1.ToArray();
            }

            public IFileItem AddFile(Channel iChannel, string iName, string iExtension, System.IO.Stream iInput)
            {
                // Uploads a new object, then adds a SyncFile for it to the cached list without
                // reloading the folder.
                PhoneSyncClient.SyncObject r = new PhoneSyncClient.SyncObject();

                r.ObjectName = iName;

                r.Extension2 = iExtension;

                // Takes the bytes from the stream's current position to its end, so the stream
                // must support Length and Position.
                r.PrimaryData = new byte[iInput.Length - iInput.Position];

                iInput.Read(r.PrimaryData, 0, r.PrimaryData.Length);

                // For extensions the sync client treats as having a miniature, a screen-sized JPEG
                // is sent as secondary data along with the original.
                if (category.SyncAT.IsMiniatureExtension(iExtension))
                {
                    r.SecondaryData = this.ResizeImage(r.PrimaryData);
                }

                // The entry is built here and not read back from the phone. It holds only the
                // name, the extension, the id returned by the upload, and -1 as the byte size.
                PhoneSyncClient.SyncEntry s = new PhoneSyncClient.SyncEntry();

                s.DisplayName = iName;

                s.ByteSize = -1;

                s.ExtensionValue = iExtension;

                s.EntryId = category.AddItem(iChannel, r);

                SyncFile t = new SyncFile(this, s);

                FileList.Add(t);

                return t;
            }

            public void Reload(Channel iChannel)
            {
                // The cache is cleared first, so if the listing throws, the folder shows no files.
                FileList.Clear();

                System.Collections.ArrayList r = new System.Collections.ArrayList();

                category.GetObjects(iChannel, r);

                foreach (PhoneSyncClient.SyncEntry s in r)
                {
                    FileList.Add(new SyncFile(this, s));
                }
            }

            public void DeleteFile(Channel iChannel, SyncFile iFile)
            {
                // The phone object is deleted first, and the cached item is removed only if that
                // call returns normally.
                category.DeleteObject(iChannel, iFile.Id);

                FileList.Remove(iFile);
            }

            public override IFileItem[] Files
            {
                get
                {
                    return (IFileItem[])FileList.ToArray(typeof(IFileItem));
                }
            }

            public override IFileSystemItem[] Folders
            {
                get
                {
                    return new IFileSystemItem[0];
                }
            }

            public SyncCategory Category
            {
                get
                {
                    return category;
                }
            }
        }

        /// <summary>
        /// Root of the tree. It holds only folders and refuses every edit.
        /// </summary>
        protected class MergeRoot : FolderBase, IFileSystemItem
        {
            protected System.Collections.ArrayList FolderList = new System.Collections.ArrayList();

            public MergeRoot(SyncClientDriver iDriver, Channel iChannel)
            {
                // MERGE_FOLDERS in the SYNCAT section defines the merged folders. It is empty by
                // default, which leaves only single-category folders.
                string r = ((SmartConnect.PhoneDriver)iDriver).IniFile.GetSection("SYNCAT").GetStringOrDefault("MERGE_FOLDERS", "");

                Dictionary<string, List<string>> s = ParseMergeFolders(r);

                // Records the categories already placed in a merged folder, so they are not added
                // again as folders of their own below.
                Dictionary<string, bool> t = new Dictionary<string, bool>();

                foreach (string u in s.Keys)
                {
                    List<SyncCategory> v = new List<SyncCategory>();
                    foreach (string w in s[u])
                    {
                        // Unsupported categories are skipped, but the merged folder is still added
                        // even if none of its categories is supported.
                        SyncCategory x = iDriver.GetCategory(w, null);

                        if (x != null)
                        {
                            // Capabilities are loaded before the folder is built, because the
                            // CategoryFolder constructor reads them.
                            x.LoadCaps(iChannel);

                            v.Add(x);

                            if (!t.ContainsKey(w))
                            {
                                t.Add(w, true);
                            }
                        }
                    }
                    FolderList.Add(new MergedFolder(v.ToArray(), u));
                }

                // Fixed media categories that get a folder of their own when they are supported
                // and not merged.
                string[] y = new string[]{
                    "PICTURES",
                    "SOUNDS",
                    "ANIMATIONS",
                    "VIDEOMUSIC",
                    "USRRINGTONES"};

                foreach (string z in y)
                {
                    if (!t.ContainsKey(z))
                    {
                        SyncCategory ap = iDriver.GetCategory(z, null);

                        if (ap != null)
                        {
                            ap.LoadCaps(iChannel);

                            FolderList.Add(new CategoryFolder(ap));
                        }
                    }
                }
            }

            private Dictionary<string, List<string>> ParseMergeFolders(string mergeFolders)
            {
                // Turns entries such as ("MEDIA", {"PICTURES", "SOUNDS"}) into a map from MEDIA to
                // the list PICTURES, SOUNDS. Every capture of the repeated alpha group is
                // collected, and text between matches is skipped. A repeated folder name makes
                // Dictionary.Add throw ArgumentException.
                Match r = Regex.Match(mergeFolders, "\\(\"(?<cat>(\\w)*)\"\\s*,\\s*{(\"(?<alpha>(\\w)*)\"(\\s*,\\s*)*)*}\\)");

                Dictionary<string, List<string>> s = new Dictionary<string, List<string>>();

                while (r.Success)
                {
                    string t = r.Groups["cat"].Value;

                    List<string> u = new List<string>();

                    foreach (Capture v in r.Groups["alpha"].Captures)
                    {
                        u.Add(v.Value);
                    }

                    s.Add(t, u);

                    r = r.NextMatch();
                }

                return s;
            }

            public string Name
            {
                get
                {
                    return "";
                }
            }

            public string[] SupportedTypes
            {
                get
                {
                    return null;
                }
            }

            public bool CanDelete
            {
                get
                {
                    return false;
                }
            }

            public void Delete(Channel iChannel)
            {
                //  nothing to do!
            }

            public bool CanRename
            {
                get
                {
                    return false;
                }
            }

            public void Rename(Channel iChannel, string iNewName)
            {
                //  nothing to do!
            }

            public bool CanAddFolder
            {
                get
                {
                    return false;
                }
            }

            public IFileSystemItem AddFolder(Channel iChannel, string iName)
            {
                return null;
            }

            public bool CanAddFile
            {
                get
                {
                    return false;
                }
            }

            public IFileItem AddFile(Channel iChannel, string iName, string iExtension, System.IO.Stream iInput)
            {
                return null;
            }

            public void Reload(Channel iChannel)
            {
                //  nothing!
            }

            public override IFileItem[] Files
            {
                get
                {
                    return new IFileItem[0];
                }
            }

            public override IFileSystemItem[] Folders
            {
                get
                {
                    // Lists the merged folders first, then the fixed categories in the order of
                    // the list above.
                    return (IFileSystemItem[])FolderList.ToArray(typeof(IFileSystemItem));
                }
            }
        }
    }
}
