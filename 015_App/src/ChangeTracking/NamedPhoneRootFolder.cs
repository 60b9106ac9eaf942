namespace ChangeTracking
{
    /// <summary>
    /// Root folder of a phone's file tree shown under a name of its own (the memory of the
    /// phone), when two trees are shown side by side.
    /// </summary>
    public class NamedPhoneRootFolder : k.PhoneRootFolder
    {
        public NamedPhoneRootFolder(k.StorageBase iFileSystem, Connections.FileFolder iParent, string iName)
            : base(iFileSystem, iParent, iName)
        {
        }
    }
}
