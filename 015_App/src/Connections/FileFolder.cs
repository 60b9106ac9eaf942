namespace Connections
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using App.Sims;
    using App.Telephony;

    /// <summary>
    /// A folder of a phone's file tree: its sub-folders and files, read from the phone's folder
    /// (Source) by h and kept in the index of the tree's cache folder by a.
    /// </summary>
    public class FileFolder
    {
        #region Fields

        private const string IndexFileName = "index.dat";

        private const int IndexVersion = 1;

        private readonly k.StorageBase fileSystem;

        private readonly FileFolder parent;

        private readonly string name;

        private readonly List<FileFolder> folders = new List<FileFolder>();

        private readonly List<FileEntry> files = new List<FileEntry>();

        private CountedFields.IFileSystemItem source;

        private bool changed;

        #endregion

        public FileFolder(k.StorageBase iFileSystem, FileFolder iParent, string iName)
        {
            fileSystem = iFileSystem;
            parent = iParent;
            name = iName ?? "";
        }

        #region Properties

        public k.StorageBase FileSystem
        {
            get { return fileSystem; }
        }

        public FileFolder Parent
        {
            get { return parent; }
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Path of the folder from the root, with '/' between the names.
        /// </summary>
        public string FullName
        {
            get { return parent == null ? name : parent.FullName + "/" + name; }
        }

        public FileFolder[] Folders
        {
            get { lock (folders) { return folders.ToArray(); } }
        }

        public FileEntry[] Files
        {
            get { lock (files) { return files.ToArray(); } }
        }

        /// <summary>
        /// The folder on the phone, known once the folder was read from it.
        /// </summary>
        public CountedFields.IFileSystemItem Source
        {
            get { return source; }
        }

        /// <summary>
        /// True once a file of the folder was fetched or renamed since the index was written.
        /// </summary>
        public bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        #endregion

        #region Reading from the phone

        /// <summary>
        /// Reads the folder's contents from the phone, and the sub-folders' with iRecursive. The
        /// file system must be open.
        /// </summary>
        public void ReadFromPhone(bool iRecursive)
        {
            k.ChannelHandle channel = fileSystem.Channel;
            if (source == null && parent == null && fileSystem.Source != null)
            {
                source = fileSystem.Source.Root;
            }
            if (source == null || channel == null)
            {
                return;
            }
            source.Reload(channel.Channel);
            List<FileFolder> newFolders = new List<FileFolder>();
            foreach (CountedFields.IFileSystemItem f in source.Folders)
            {
                FileFolder sub = new FileFolder(fileSystem, this, f.Name);
                sub.source = f;
                newFolders.Add(sub);
            }
            List<FileEntry> newFiles = new List<FileEntry>();
            foreach (CellBroadcast.IFileItem f in source.Files)
            {
                newFiles.Add(new CachedFile(this, new L.SourceFile(f)));
            }
            lock (folders)
            {
                folders.Clear();
                folders.AddRange(newFolders);
            }
            lock (files)
            {
                files.Clear();
                files.AddRange(newFiles);
            }
            changed = true;
            if (iRecursive)
            {
                foreach (FileFolder sub in newFolders)
                {
                    if (fileSystem.Aborting)
                    {
                        break;
                    }
                    sub.ReadFromPhone(true);
                }
            }
        }

        /// <summary>
        /// Renames a file on the phone where its file class can; the entry is replaced by the
        /// renamed one.
        /// </summary>
        public void RenameFile(FileEntry iEntry, string iNewName)
        {
            CachedFile cached = iEntry as CachedFile;
            if (cached == null || cached.File == null || !cached.File.CanRename())
            {
                throw new InvalidOperationException("The file cannot be renamed");
            }
            fileSystem.Open();
            try
            {
                L.SourceFile renamed = cached.File.Rename(fileSystem.Channel, iNewName);
                lock (files)
                {
                    int i = files.IndexOf(iEntry);
                    CachedFile entry = new CachedFile(this, renamed);
                    if (i >= 0)
                    {
                        files[i] = entry;
                    }
                    else
                    {
                        files.Add(entry);
                    }
                }
                cached.DetachSource();
                changed = true;
            }
            finally
            {
                fileSystem.Close();
            }
        }

        /// <summary>
        /// Deletes a file from the phone and from the folder.
        /// </summary>
        public void DeleteFile(FileEntry iEntry)
        {
            CachedFile cached = iEntry as CachedFile;
            if (cached == null || cached.File == null || !cached.File.CanDelete())
            {
                throw new InvalidOperationException("The file cannot be deleted");
            }
            fileSystem.Open();
            try
            {
                cached.File.Delete(fileSystem.Channel);
                lock (files)
                {
                    files.Remove(iEntry);
                }
                cached.DetachSource();
                changed = true;
            }
            finally
            {
                fileSystem.Close();
            }
        }

        /// <summary>
        /// Copies a file into the folder on the phone, under iFileName ("name.ext"); the new entry
        /// is returned.
        /// </summary>
        public FileEntry AddFile(string iFileName, Stream iInput)
        {
            if (source == null || !source.CanAddFile)
            {
                throw new InvalidOperationException("No file can be added to the folder");
            }
            fileSystem.Open();
            try
            {
                string ext = Path.GetExtension(iFileName);
                if (ext.StartsWith("."))
                {
                    ext = ext.Substring(1);
                }
                CellBroadcast.IFileItem added = source.AddFile(fileSystem.Channel.Channel, Path.GetFileNameWithoutExtension(iFileName), ext, iInput);
                CachedFile entry = new CachedFile(this, new L.SourceFile(added));
                lock (files)
                {
                    files.Add(entry);
                }
                changed = true;
                return entry;
            }
            finally
            {
                fileSystem.Close();
            }
        }

        /// <summary>
        /// Shows another tree's root as a sub-folder of this one.
        /// </summary>
        public void Adopt(FileFolder iRoot)
        {
            lock (folders)
            {
                folders.Add(iRoot);
            }
        }

        #endregion

        #region Index

        /// <summary>
        /// Writes the index of the tree under this folder into the cache folder.
        /// </summary>
        public void SaveIndex()
        {
            string path = Path.Combine(fileSystem.CacheFolder, IndexFileName);
            using (BinaryWriter w = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
            {
                w.Write(IndexVersion);
                Write(w);
            }
            changed = false;
        }

        /// <summary>
        /// Reads the index written by SaveIndex; a missing or damaged index leaves the folder empty.
        /// </summary>
        protected void LoadIndex()
        {
            string path = Path.Combine(fileSystem.CacheFolder, IndexFileName);
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                using (BinaryReader r = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
                {
                    if (r.ReadInt32() == IndexVersion)
                    {
                        r.ReadString();
                        Read(r);
                    }
                }
            }
            catch (IOException)
            {
                folders.Clear();
                files.Clear();
            }
        }

        private void Write(BinaryWriter w)
        {
            w.Write(name);
            FileEntry[] f = Files;
            w.Write(f.Length);
            foreach (FileEntry e in f)
            {
                w.Write(e.Name);
                w.Write(e.Extension);
                w.Write(e.Size);
                w.Write(e.CheckSum);
                w.Write(e.MeId);
                w.Write(e.UserInfo1 ?? "");
                w.Write(e.UserInfo2 ?? "");
            }
            FileFolder[] sub = Folders;
            w.Write(sub.Length);
            foreach (FileFolder s in sub)
            {
                s.Write(w);
            }
        }

        private void Read(BinaryReader r)
        {
            int n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                string fname = r.ReadString();
                string ext = r.ReadString();
                int size = r.ReadInt32();
                int sum = r.ReadInt32();
                string id = r.ReadString();
                files.Add(new CachedFile(this, fname, ext, size, sum, id, r.ReadString(), r.ReadString()));
            }
            n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                FileFolder sub = new FileFolder(fileSystem, this, r.ReadString());
                sub.Read(r);
                folders.Add(sub);
            }
        }

        #endregion

        public override string ToString()
        {
            return FullName;
        }
    }
}
