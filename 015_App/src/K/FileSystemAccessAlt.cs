namespace K
{
    using System;

    /// <summary>
    /// The file trees of a linked pair of devices (a phone and its mass storage) shown together:
    /// each under a root named after its memory, in one root folder.
    /// </summary>
    public class FileSystemAccessAlt : FileSystemAccess
    {
        private readonly Connections.PhoneFileSystem first;

        private readonly Connections.PhoneFileSystem second;

        private Connections.FileFolder root;

        public FileSystemAccessAlt(App.CallLists.PhoneBase iFirst, App.CallLists.PhoneBase iSecond)
        {
            first = new Connections.PhoneFileSystem(iFirst, true);
            second = new Connections.PhoneFileSystem(iSecond, true);
        }

        public override Connections.FileFolder Root
        {
            get
            {
                if (root == null)
                {
                    root = new Connections.FileFolder(first, null, "");
                    root.Adopt(first.Root);
                    root.Adopt(second.Root);
                }
                return root;
            }
        }

        public override bool Synchronized
        {
            get { return first.Synchronized && second.Synchronized; }
            set
            {
                first.Synchronized = value;
                second.Synchronized = value;
            }
        }

        public override bool IsReadOnly
        {
            get { return first.IsReadOnly && second.IsReadOnly; }
        }

        public override App.CallLists.PhoneBase Phone
        {
            get { return first.Phone; }
        }

        public override bool AutoSync
        {
            get { return first.AutoSync || second.AutoSync; }
        }

        public override bool Aborting
        {
            get { return first.Aborting || second.Aborting; }
        }

        public override int MaxFileNameLen
        {
            get { return Math.Min(first.MaxFileNameLen, second.MaxFileNameLen); }
        }

        public override k.ChannelHandle Channel
        {
            get { return first.Channel; }
        }

        public override void BeginSync()
        {
            first.BeginSync();
            second.BeginSync();
        }

        public override void Open()
        {
            first.Open();
            second.Open();
        }

        public override void Close()
        {
            try
            {
                first.Close();
            }
            finally
            {
                second.Close();
            }
        }

        public override void Cancel()
        {
            first.Cancel();
            second.Cancel();
        }
    }
}
