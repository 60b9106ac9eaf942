namespace J
{
    using System;

    /// <summary>
    /// The phone refused or failed a command of the driver.
    /// </summary>
    public class DriverCommandException : Exception
    {
        public DriverCommandException()
        {
        }

        public DriverCommandException(string iMessage)
            : base(iMessage)
        {
        }

        public DriverCommandException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
