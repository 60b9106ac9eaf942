namespace k
{
    /// <summary>
    /// Root folder of a phone's file tree. Its index (the folders and files seen at the last
    /// synchronization) is read back from the cache folder, so the tree shows while the phone is
    /// away.
    /// </summary>
    public class PhoneRootFolder : Connections.FileFolder
    {
        public PhoneRootFolder(StorageBase iFileSystem, Connections.FileFolder iParent, string iName)
            : base(iFileSystem, iParent, iName)
        {
            LoadIndex();
        }
    }
}
