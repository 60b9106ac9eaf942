namespace ChangeTracking
{
    /// <summary>
    /// Root folder of a phone's file tree shown under a name of its own (the memory of the
    /// phone), when two trees are shown side by side.
    /// </summary>
    public class ch : k.PhoneRootFolder
    {
        public ch(k.StorageBase iFileSystem, Connections.FileFolder iParent, string iName)
            : base(iFileSystem, iParent, iName)
        {
        }
    }
}
