namespace M
{
    using System;

    /// <summary>
    /// The phone an operation needs is not connected.
    /// </summary>
    public class NotConnectedException : Exception
    {
        public NotConnectedException()
        {
        }

        public NotConnectedException(string iMessage)
            : base(iMessage)
        {
        }

        public NotConnectedException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
