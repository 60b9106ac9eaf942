using System;

namespace SmartConnect
{
    /// <summary>
    /// Error raised when a connection to a device or a dial-up entry can't be made or used.
    /// </summary>
    [Serializable]
    public class ConnectionException : ApplicationException
    {
        public ConnectionException()
            : base()
        {
        }

        public ConnectionException(string iMessage)
            : base(iMessage)
        {
        }
    }
}
