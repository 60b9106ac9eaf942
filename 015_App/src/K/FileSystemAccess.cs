namespace K
{
    /// <summary>
    /// The files of a phone as the engine shows them: a tree of folders and files cached on disk
    /// and kept in step with the phone by BeginSync. Open and Close bracket the use of the phone.
    /// </summary>
    public abstract class FileSystemAccess
    {
        public abstract Connections.FileFolder Root { get; }

        public abstract bool Synchronized { get; set; }

        public abstract bool IsReadOnly { get; }

        public abstract App.CallLists.PhoneBase Phone { get; }

        public abstract bool AutoSync { get; }

        public abstract bool Aborting { get; }

        public abstract int MaxFileNameLen { get; }

        public abstract k.ChannelHandle Channel { get; }

        /// <summary>
        /// Reads the whole tree from the phone.
        /// </summary>
        public abstract void BeginSync();

        public abstract void Open();

        public abstract void Close();

        /// <summary>
        /// Cancels the transfer running on the phone.
        /// </summary>
        public abstract void Cancel();
    }
}
