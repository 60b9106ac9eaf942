namespace App.Sims
{
    using System;
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// A file of a phone's file tree with its cached copy in the tree's cache folder. Derived
    /// classes fetch the contents from the phone; this base serves the cached copy.
    /// </summary>
    public class FileEntry : Drivers.IStorageFile
    {
        #region Fields

        /// <summary>
        /// The folder holding the file.
        /// </summary>
        protected Connections.FileFolder parentFolder;

        /// <summary>
        /// Label of the file in progress reports.
        /// </summary>
        protected string progressLabel;

        private string name;
        private readonly string extension;
        private readonly int size;
        private readonly int checkSum;
        private readonly string meId;
        private string userInfo1;
        private string userInfo2;
        private Exception lastException;
        private Image thumb;

        #endregion

        public FileEntry(Connections.FileFolder iParent, string iName, string iExtension, int iSize, int iCheckSum, string iMeId, string iUserInfo1, string iUserInfo2)
        {
            parentFolder = iParent;
            name = iName ?? "";
            extension = iExtension ?? "";
            size = iSize;
            checkSum = iCheckSum;
            meId = iMeId ?? "";
            userInfo1 = iUserInfo1;
            userInfo2 = iUserInfo2;
            progressLabel = FileName;
        }

        #region Properties

        public string Name
        {
            get { return name; }
        }

        public string Extension
        {
            get { return extension; }
        }

        /// <summary>
        /// Name with its extension.
        /// </summary>
        public string FileName
        {
            get { return String.IsNullOrEmpty(extension) ? name : name + "." + extension; }
        }

        public string FullName
        {
            get { return parentFolder == null ? FileName : parentFolder.FullName + "/" + FileName; }
        }

        public int Size
        {
            get { return size; }
        }

        public int CheckSum
        {
            get { return checkSum; }
        }

        public string MeId
        {
            get { return meId; }
        }

        public string UserInfo1
        {
            get { return userInfo1; }
            set { userInfo1 = value; }
        }

        public string UserInfo2
        {
            get { return userInfo2; }
            set { userInfo2 = value; }
        }

        public Exception LastException
        {
            get { return lastException; }
            set { lastException = value; }
        }

        /// <summary>
        /// Path of the cached copy: the cache folder of the tree, named after the phone's id of
        /// the file.
        /// </summary>
        public string CacheFilePath
        {
            get
            {
                string dir = Path.Combine(parentFolder.FileSystem.CacheFolder, "files");
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                string key = String.IsNullOrEmpty(meId) ? FullName : meId;
                return Path.Combine(dir, key.GetHashCode().ToString("X8") + "_" + checkSum.ToString("X8") + Path.GetExtension(FileName));
            }
        }

        /// <summary>
        /// True when the cached copy is complete.
        /// </summary>
        public bool Synchronized
        {
            get
            {
                FileInfo f = new FileInfo(CacheFilePath);
                return f.Exists && f.Length == size;
            }
        }

        public virtual FileAttributes Attributes
        {
            get { return FileAttributes.Normal; }
        }

        public virtual bool CanDelete
        {
            get { return false; }
        }

        public virtual bool CanRename
        {
            get { return false; }
        }

        /// <summary>
        /// A small picture of an image file, from its cached copy; null for other files.
        /// </summary>
        public Image Thumb
        {
            get
            {
                if (thumb == null && Synchronized)
                {
                    try
                    {
                        using (Image img = Image.FromFile(CacheFilePath))
                        {
                            thumb = img.GetThumbnailImage(64, 64, null, IntPtr.Zero);
                        }
                    }
                    catch (Exception)
                    {
                        thumb = null;
                    }
                }
                return thumb;
            }
        }

        #endregion

        #region Contents

        /// <summary>
        /// Fetches the file so that its cached copy is complete.
        /// </summary>
        public virtual void Materialize()
        {
        }

        /// <summary>
        /// Copies the cached copy into iOutput.
        /// </summary>
        public virtual void WriteTo(Stream iOutput)
        {
            using (FileStream f = new FileStream(CacheFilePath, FileMode.Open, FileAccess.Read))
            {
                f.CopyTo(iOutput);
            }
        }

        /// <summary>
        /// Writes the cached copy.
        /// </summary>
        public virtual void SaveCache()
        {
        }

        public virtual void Rename(string newName)
        {
            throw new NotSupportedException("The file cannot be renamed");
        }

        /// <summary>
        /// Fills the cached copy once the file was materialized.
        /// </summary>
        protected void L()
        {
            SaveCache();
        }

        /// <summary>
        /// Drops the cached copy.
        /// </summary>
        protected void DropCache()
        {
            if (thumb != null)
            {
                thumb.Dispose();
                thumb = null;
            }
            if (File.Exists(CacheFilePath))
            {
                File.Delete(CacheFilePath);
            }
        }

        public void Refresh()
        {
            Materialize();
        }

        public void Flush()
        {
            SaveCache();
        }

        public void D(Stream oOutput)
        {
            WriteTo(oOutput);
        }

        public void Dispose()
        {
            if (thumb != null)
            {
                thumb.Dispose();
                thumb = null;
            }
        }

        #endregion

        public override string ToString()
        {
            return FullName;
        }
    }
}
