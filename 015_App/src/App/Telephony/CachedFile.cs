/*
 * Represents a phone file whose bytes are fetched on demand from an attached source file over the
 * phone file system's channel. A download opens the file system, streams the source into a cache
 * file and, when given, into a caller's stream at once, then closes it again; a failed download
 * deletes the partial cache file. Without a source, delete and rename are unavailable and
 * attributes read as Normal.
 */
namespace App.Telephony
{
    public class CachedFile : App.Sims.FileEntry
    {
        /// <summary>
        /// Null when built from stored metadata or after DetachSource.
        /// </summary>
        L.SourceFile source;

        public CachedFile(Connections.FileFolder iParent, string iName, string iExtension, int iSize, int iCheckSum, string iMeId, string iUserInfo1, string iUserInfo2) 
        : base(iParent, iName, iExtension, iSize, iCheckSum, iMeId, iUserInfo1, iUserInfo2)
        {
            source = null;
        }

        public CachedFile(Connections.FileFolder iParent, L.SourceFile iFile) :
            base(iParent, iFile.GetName(), iFile.GetExtension(), iFile.GetSize(), iFile.GetCheckSum(), iFile.GetId(), "", "")
        {
            source = iFile;
        }

        public override bool CanDelete
        {
            get
            {
                return source != null && source.CanDelete();
            }
        }

        /// <summary>
        /// Opening the file system first gives the source a live channel, and Close runs even if
        /// the check throws.
        /// </summary>
        public override void Materialize()
        {
            Connections.PhoneFileSystem fileSystem = (Connections.PhoneFileSystem)parentFolder.FileSystem;
            fileSystem.Open();
            try
            {
                source.CheckExists(fileSystem.Channel);
                this.L();
            }
            finally
            {
                fileSystem.Close();
            }
        }

        /// <summary>
        /// Once synchronized the base class serves the bytes; otherwise they are downloaded from
        /// the phone.
        /// </summary>
        public override void WriteTo(System.IO.Stream iOutput)
        {
            if (Synchronized)
            {
                base.WriteTo(iOutput);
                return;
            }
            this.WriteCacheFile(iOutput);
        }

        public void WriteCacheFile(System.IO.Stream iOutput)
        {
            if (source == null)
            {
                throw new System.InvalidOperationException("No source file is attached.");
            }
            Connections.PhoneFileSystem fileSystem = (Connections.PhoneFileSystem)parentFolder.FileSystem;
            // Set before Open so progress reported during the download carries this file's label.
            fileSystem.ProgressName = progressLabel;
            fileSystem.Open();
            try
            {
                // Creating the stream overwrites any existing cache file.
                MirrorFileStream stream = new MirrorFileStream(CacheFilePath, iOutput);
                try
                {
                    source.Download(fileSystem.Channel, stream);
                    stream.Close();
                    parentFolder.Changed = true;
                }
                catch
                {
                    // Closing first releases the file handle so the partial file can be deleted
                    // before the exception is rethrown.
                    stream.Close();
                    System.IO.File.Delete(CacheFilePath);
                    throw;
                }
            }
            finally
            {
                fileSystem.Close();
            }
        }

        /// <summary>
        /// A null output stream fills only the cache file.
        /// </summary>
        public override void SaveCache()
        {
            this.WriteCacheFile(null);
        }

        public void DetachSource()
        {
            source = null;
            DropCache();
        }

        public override System.IO.FileAttributes Attributes
        {
            get
            {
                if (source != null)
                {
                    return source.GetAttributes();
                }
                return System.IO.FileAttributes.Normal;
            }
        }

        internal L.SourceFile File
        {
            get
            {
                return source;
            }
        }

        public override bool CanRename
        {
            get
            {
                return source != null && source.CanRename();
            }
        }

        public override void Rename(string newName)
        {
            parentFolder.RenameFile(this, newName);
        }

        /// <summary>
        /// Repeats each Write(byte[], int, int) on a second stream after writing it to the file;
        /// with no second stream it acts as a plain file.
        /// </summary>
        protected class MirrorFileStream : System.IO.FileStream
        {
            protected System.IO.Stream AlternateStream;

            public MirrorFileStream(string iPath, System.IO.Stream iAlternateStream)
                : base(iPath, System.IO.FileMode.Create, System.IO.FileAccess.Write)
            {
                AlternateStream = iAlternateStream;
            }

            public override void Write(byte[] iData, int iOffset, int iCount)
            {
                base.Write(iData, iOffset, iCount);
                if (AlternateStream != null)
                {
                    AlternateStream.Write(iData, iOffset, iCount);
                }
            }
        }
    }
}
