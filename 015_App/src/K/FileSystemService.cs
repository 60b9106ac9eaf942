namespace K
{
    using k;

    /// <summary>
    /// The file system service of a phone over the file system of its 010 driver
    /// (App.Core.IFileSystem).
    /// </summary>
    public class FileSystemService
    {
        /// <summary>
        /// Longest file name the engine proposes when the phone does not tell.
        /// </summary>
        public const int DefaultMaxFileNameLen = 255;

        private readonly App.Core.IFileSystem fileSystem;

        public FileSystemService(App.Core.IFileSystem iFileSystem)
        {
            fileSystem = iFileSystem;
        }

        /// <summary>
        /// Root folder on the phone.
        /// </summary>
        public CountedFields.IFileSystemItem Root
        {
            get { return fileSystem.Root; }
        }

        /// <summary>
        /// Makes the file system usable on the channel.
        /// </summary>
        public void Mount(ChannelHandle iChannel)
        {
            if (!fileSystem.Mount(iChannel.Channel))
            {
                throw new J.DriverCommandException("The phone's file system cannot be opened");
            }
        }

        /// <summary>
        /// Releases the file system at the end of its use. Each operation of a 010 file system
        /// begins and ends its own transaction with the phone (its Unmount and Synchronize), so
        /// nothing is left open here.
        /// </summary>
        public void Unmount(ChannelHandle iChannel)
        {
        }

        public int GetMaxFileNameLen()
        {
            return DefaultMaxFileNameLen;
        }

        /// <summary>
        /// True when the phone's files follow the phone without an explicit synchronization;
        /// the driver file systems are read on demand.
        /// </summary>
        public bool IsAutoSync()
        {
            return false;
        }
    }
}
