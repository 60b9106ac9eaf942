using System;

namespace App.Core
{
    /// <summary>
    /// The capabilities a phone reports could not be read.
    /// </summary>
    [Serializable]
    public class CapabilitiesException : ApplicationException
    {
        public CapabilitiesException()
        {
        }

        public CapabilitiesException(string iMessage)
            : base(iMessage)
        {
        }

        public CapabilitiesException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
