namespace J
{
    using System;

    /// <summary>
    /// The driver of the phone cannot serve the request now.
    /// </summary>
    public class DriverUnavailableException : Exception
    {
        public DriverUnavailableException()
        {
        }

        public DriverUnavailableException(string iMessage)
            : base(iMessage)
        {
        }

        public DriverUnavailableException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
