using System;

namespace App.Connectivity
{
    /// <summary>
    /// A file does not start with the header its reader expects.
    /// </summary>
    [Serializable]
    public class InvalidFileFormatException : ApplicationException
    {
        public InvalidFileFormatException()
        {
        }

        public InvalidFileFormatException(string iMessage)
            : base(iMessage)
        {
        }

        public InvalidFileFormatException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
