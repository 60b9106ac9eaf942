namespace k
{
    using System;
    using System.IO;

    /// <summary>
    /// A file tree cached in a folder on disk: the root folder (created by CreateTracker), the
    /// cache folder of the file contents and the progress reporting of the transfers.
    /// </summary>
    public abstract class StorageBase : K.FileSystemAccess
    {
        public delegate void ProgressHandler(string iLabel, int iPos, int iMax, int target, int unit);

        /// <summary>
        /// Root folder of the tree.
        /// </summary>
        protected Connections.FileFolder rootFolder;

        /// <summary>
        /// Receives the progress of the transfers.
        /// </summary>
        protected ProgressHandler progressHandler;

        private readonly string cacheFolder;

        protected StorageBase(string iCacheFolder)
        {
            cacheFolder = iCacheFolder;
            if (!Directory.Exists(cacheFolder))
            {
                Directory.CreateDirectory(cacheFolder);
            }
        }

        /// <summary>
        /// Folder holding the cached files and the index of the tree.
        /// </summary>
        public string CacheFolder
        {
            get { return cacheFolder; }
        }

        public event ProgressHandler Progress
        {
            add { progressHandler += value; }
            remove { progressHandler -= value; }
        }

        /// <summary>
        /// Creates the root folder of the tree in rootFolder.
        /// </summary>
        protected abstract void CreateTracker();

        public override Connections.FileFolder Root
        {
            get
            {
                if (rootFolder == null)
                {
                    CreateTracker();
                }
                return rootFolder;
            }
        }

        /// <summary>
        /// The phone's file system service, through which the tree is read.
        /// </summary>
        public K.FileSystemService Source
        {
            get
            {
                App.CallLists.PhoneBase phone = Phone;
                return phone == null || phone.Driver == null ? null : phone.Driver.GetFileSystemService();
            }
        }
    }
}
