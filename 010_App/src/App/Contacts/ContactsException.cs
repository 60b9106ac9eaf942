using System;

namespace App.Contacts
{
    /// <summary>
    /// A contact setting of a driver could not be read.
    /// </summary>
    [Serializable]
    public class ContactsException : ApplicationException
    {
        public ContactsException()
        {
        }

        public ContactsException(string iMessage)
            : base(iMessage)
        {
        }

        public ContactsException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
