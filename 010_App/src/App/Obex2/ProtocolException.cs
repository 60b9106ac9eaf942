/*
 * An ErrorException with code UNKNOWN whose message is the given error text.
 */
using App.Contacts;
using CountedFields;

namespace App.Obex2
{
    public class ProtocolException : ErrorException
    {
        public ProtocolException(string iError)
            : base(FileErrorCode.UNKNOWN, iError)
        {
        }
    }
}
