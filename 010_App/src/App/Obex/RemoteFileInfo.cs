using System;
using App.Hotspots;
using App.Obex2;
using App.Storage;

namespace App.Obex
{
    /// <summary> Small class to encapsulate file informations </summary>
    public class RemoteFileInfo
    {
        /// <summary>
        /// These are the bit values of FileAttributes. RomStaticRef and Offline share 4096, so a
        /// set 4096 bit cannot tell them apart.
        /// </summary>
        private const int FileAttributeArchive = 32;
        private const int FileAttributeCompressed = 2048;
        private const int FileAttributeDirectory = 16;
        private const int FileAttributeHidden = 2;
        private const int FileAttributeInRom = 64;
        private const int FileAttributeNormal = 128;
        private const int FileAttributeReadOnly = 1;
        private const int FileAttributeRomModule = 8192;
        private const int FileAttributeSystem = 4;
        private const int FileAttributeTemporary = 256;
        private const int FileAttributeRomStaticRef = 4096;
        private const int FileAttributeOffline = 4096;
        private const int FileAttributeHasChildren = 65536;
        private const int FileAttributeShortcut = 131072;

        /// <summary>
        /// Creates a <see cref="RemoteFileInfo"/> object for the given remote file path.
        /// </summary>
        /// <param name="sFilePath">the path of the remote file</param>
        public RemoteFileInfo(string sFilePath)
        {
            // Queries the device at once, so a Rapi session must be open. With a wildcard path,
            // the first match is used.
            FindFileData ceFindData = FindFile(sFilePath);
            Assign(ceFindData);
        }

        /// <summary>
        /// Creates a <see cref="RemoteFileInfo"/> object from a Rapi <see cref="FindFileData"/> structure.
        /// </summary>
        /// <param name="ceFindData">the source <see cref="FindFileData"/> structure</param>
        public RemoteFileInfo(FindFileData ceFindData)
        {
            Assign(ceFindData);
        }

        private FindFileData FindFile(string sFilePath)
        {
            FindFileData ceFindData;
            int hFind = RapiNativeMethods.CeFindFirstFile(sFilePath, out ceFindData);
            // -1 is the invalid handle.
            if (-1 == hFind)
            {
                throw new RapiException();
            }
            // Only the first match is needed, so the search handle is closed right away.
            RapiNativeMethods.CeFindClose(hFind);
            return ceFindData;
        }

        private void Assign(FindFileData ceFindData)
        {
            m_dwFileAttributes = ceFindData.FileAttributes;
            // Each time joins its high and low halves into 100-nanosecond ticks, read as UTC. High
            // 1 and low 0 gives 4294967296 ticks, about 429.5 seconds.
            m_ftCreationTime = DateTime.FromFileTimeUtc(((long)ceFindData.CreationTime.dwHighDateTime << 32) + ceFindData.CreationTime.dwLowDateTime);
            m_ftLastAccessTime = DateTime.FromFileTimeUtc(((long)ceFindData.LastAccessTime.dwHighDateTime << 32) + ceFindData.LastAccessTime.dwLowDateTime);
            m_ftLastWriteTime = DateTime.FromFileTimeUtc(((long)ceFindData.LastWriteTime.dwHighDateTime << 32) + ceFindData.LastWriteTime.dwLowDateTime);
            // Same join for the size: high 2 and low 5 give 8589934597 bytes.
            m_dwFileSize = (((ulong)ceFindData.FileSizeHigh) << 32) + ceFindData.FileSizeLow;
            // The Reserved field of the find data is what OwnerId reports.
            m_dwOIDOwner = ceFindData.Reserved;
            m_cFileName = ceFindData.FileName;
        }
        
        public string Name
        {
            get
            {
                // Splits at the last dot: "a.b.txt" gives "a.b", ".profile" gives "", and a name
                // without a dot is returned whole.
                int i = m_cFileName.LastIndexOf('.');
                if (i >= 0)
                {
                    return m_cFileName.Substring(0, i);    
                }
                return m_cFileName;
            }
        }

        public string Extension
        {
            get
            {
                // The text after the last dot, without the dot: "a.b.txt" gives "txt", and "file."
                // gives "".
                int i = m_cFileName.LastIndexOf('.');
                if (i >= 0)
                {
                    return m_cFileName.Substring(i+1);    
                }
                return "";
            }
        }

        public Int64 OwnerId
        {
            get
            {
                // Widening a UInt32 to Int64 keeps the value non-negative.
                return (Int64)m_dwOIDOwner;
            }
        }


        /// <summary> Fully qualified file name of <see cref="RemoteFileInfo"/> </summary>
        public string FullName
        {
            get
            {
                return m_cFileName;    
            }
        }

        /// <summary>
        /// Time of file creation
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                return m_ftCreationTime;
            }
            set
            {
                m_ftCreationTime = value;
            }
        }

        /// <summary>
        /// Time of the last file access
        /// </summary>
        public DateTime LastAccessTime
        {
            get
            {
                return m_ftLastAccessTime;
            }
            set
            {
                m_ftLastAccessTime = value;
            }
        }

        /// <summary>
        /// Time of last file change
        /// </summary>
        public DateTime LastWriteTime
        {
            get
            {
                return m_ftLastWriteTime;
            }
            set
            {
                m_ftLastWriteTime = value;
            }
        }
        /// <summary>
        /// File attributes
        /// </summary>
        public UInt32 FileAttributes
        {
            get
            {
                return m_dwFileAttributes;
            }
            set
            {
                m_dwFileAttributes = value;
            }
        }        

        /// <summary>
        /// File size in bytes
        /// </summary>
        public UInt64 Size
        {
            get
            {
                return m_dwFileSize;
            }
            set
            {
                m_dwFileSize = value;
            }
        }

        /// <summary>
        /// Variable is <b>true</b> within a foreach loop if the item is a directory.
        /// </summary>
        public bool IsDirectory
        {
            get
            {
                if ((m_dwFileAttributes & FileAttributeDirectory) == FileAttributeDirectory)
                    return true;
                return false;
            }
        }

        public bool IsWritable
        {
            get
            {
                // Only the read-only bit is checked.
                if ((m_dwFileAttributes & FileAttributeReadOnly) == FileAttributeReadOnly)
                    return false;
                return true;
            }
        }

        public bool IsHidden
        {
            get
            {
                if ((m_dwFileAttributes & FileAttributeHidden) == FileAttributeHidden)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Variable is <b>true</b> within a foreach loop if the item is a normal file.
        /// </summary>
        public bool IsFile
        {
            get
            {
                // Any item without the directory bit counts as a file, so a file whose attributes
                // are 32 is IsFile.
                if ((m_dwFileAttributes & FileAttributeDirectory) == 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Variable is <b>true</b> within a foreach loop if the item is a symlink.
        /// </summary>
        public bool IsSymlink
        {
            get
            {
                if ((m_dwFileAttributes & FileAttributeShortcut) == FileAttributeShortcut)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Variable is <b>true</b> within a foreach loop if the item is a system file.
        /// </summary>
        public bool IsSpecial
        {
            get
            {
                if ((m_dwFileAttributes & FileAttributeSystem) == FileAttributeSystem)
                    return true;
                return false;
            }
        }

        private UInt32 m_dwFileAttributes;
        private DateTime m_ftCreationTime;
        private DateTime m_ftLastAccessTime;
        private DateTime m_ftLastWriteTime;
        private UInt64 m_dwFileSize;
        private UInt32 m_dwOIDOwner;
        private string m_cFileName;
    }
}
