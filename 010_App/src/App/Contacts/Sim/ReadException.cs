using System;

namespace App.Contacts.Sim
{
    /// <summary>
    /// A stream from the phone ended or failed in the middle of an element.
    /// </summary>
    [Serializable]
    public class ReadException : System.IO.IOException
    {
        public ReadException()
        {
        }

        public ReadException(string iMessage)
            : base(iMessage)
        {
        }
    }
}
