using System;

namespace App.Contacts
{
    /// <summary>
    /// A contact store was given an entry it cannot hold.
    /// </summary>
    [Serializable]
    public class PhonebookException : ApplicationException
    {
        public PhonebookException()
        {
        }

        public PhonebookException(string iMessage)
            : base(iMessage)
        {
        }

        public PhonebookException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
