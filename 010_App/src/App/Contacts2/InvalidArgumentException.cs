using System;

namespace App.Contacts2
{
    /// <summary>
    /// A method was called without an argument it needs.
    /// </summary>
    [Serializable]
    public class InvalidArgumentException : ArgumentException
    {
        public InvalidArgumentException()
        {
        }

        public InvalidArgumentException(string iMessage)
            : base(iMessage)
        {
        }

        public InvalidArgumentException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
