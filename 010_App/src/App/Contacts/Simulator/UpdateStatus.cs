using System;

namespace App.Contacts.Simulator
{
    /// <summary>
    /// Where a live update stands: the state of each manifest's task, and of the whole update.
    /// </summary>
    public enum UpdateStatus
    {
        None,
        Initializing,
        Downloading,
        Downloaded,
        Suspended,
        DownloadError,
        Cancelled,
        ActivationInitializing,
        ActivationInitializationAborted,
        Activating,
        Activated,
        ActivationError
    }

    /// <summary>
    /// What the last check found: nothing known yet, a new update, or an update already begun.
    /// </summary>
    public enum MessageState
    {
        Unknown,
        New,
        Pending
    }

    /// <summary>
    /// An update found by the automatic check: new or pending, its size and, for a pending one,
    /// what is already downloaded.
    /// </summary>
    public class UpdateFoundEventArgs : EventArgs
    {
        private readonly MessageState type;
        private readonly int filesTotal;
        private readonly long bytesTotal;
        private readonly int filesTransferred;
        private readonly long bytesTransferred;

        public UpdateFoundEventArgs(MessageState iType, int iFilesTotal, long iBytesTotal)
            : this(iType, iFilesTotal, iBytesTotal, 0, 0)
        {
        }

        public UpdateFoundEventArgs(MessageState iType, int iFilesTotal, long iBytesTotal, int iFilesTransferred, long iBytesTransferred)
        {
            type = iType;
            filesTotal = iFilesTotal;
            bytesTotal = iBytesTotal;
            filesTransferred = iFilesTransferred;
            bytesTransferred = iBytesTransferred;
        }

        public MessageState Type
        {
            get { return type; }
        }

        public int FilesTotal
        {
            get { return filesTotal; }
        }

        public long BytesTotal
        {
            get { return bytesTotal; }
        }

        public int FilesTransferred
        {
            get { return filesTransferred; }
        }

        public long BytesTransferred
        {
            get { return bytesTransferred; }
        }
    }
}
