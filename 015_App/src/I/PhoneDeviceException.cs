namespace I
{
    using System;

    /// <summary>
    /// The phone failed a call operation.
    /// </summary>
    public class PhoneDeviceException : Exception
    {
        public PhoneDeviceException()
        {
        }

        public PhoneDeviceException(string iMessage)
            : base(iMessage)
        {
        }

        public PhoneDeviceException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
