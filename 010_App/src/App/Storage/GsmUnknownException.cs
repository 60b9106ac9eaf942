/*
 * An ErrorException adding nothing of its own: code UNKNOWN, empty message.
 */
using App.Contacts;
using CountedFields;

namespace App.Storage
{
    public class GsmUnknownException : ErrorException
    {
        public GsmUnknownException()
            : base(FileErrorCode.UNKNOWN, "")
        { }
    }
}
