using System;

namespace App.Device
{
    /// <summary>
    /// The phone refused to add, update or delete a contact.
    /// </summary>
    [Serializable]
    public class ContactException : ApplicationException
    {
        public ContactException()
        {
        }

        public ContactException(string iMessage)
            : base(iMessage)
        {
        }

        public ContactException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
