using System;

namespace App.Contacts
{
    /// <summary>
    /// A phone file system was given a path or name it cannot use.
    /// </summary>
    [Serializable]
    public class FileSystemException : ApplicationException
    {
        public FileSystemException()
        {
        }

        public FileSystemException(string iMessage)
            : base(iMessage)
        {
        }

        public FileSystemException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
