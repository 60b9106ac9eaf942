/*
 * An ErrorException adding nothing of its own: code UNKNOWN, empty message.
 */
using App.Contacts;
using CountedFields;

namespace App.Storage
{
    public class GsmOtherException : ErrorException
    {
        public GsmOtherException()
            : base(FileErrorCode.UNKNOWN, "")
        { }
    }
}
