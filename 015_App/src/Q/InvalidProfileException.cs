namespace Q
{
    using System;

    /// <summary>
    /// The phone has no service for the operation (no MMS profile or driver service).
    /// </summary>
    public class InvalidProfileException : Exception
    {
        public InvalidProfileException()
        {
        }

        public InvalidProfileException(string iMessage)
            : base(iMessage)
        {
        }

        public InvalidProfileException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
