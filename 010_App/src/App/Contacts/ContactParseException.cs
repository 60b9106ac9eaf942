using System;

namespace App.Contacts
{
    /// <summary>
    /// A contact read from the phone could not be turned into a vCard.
    /// </summary>
    [Serializable]
    public class ContactParseException : ApplicationException
    {
        public ContactParseException()
        {
        }

        public ContactParseException(string iMessage)
            : base(iMessage)
        {
        }

        public ContactParseException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
