/*
 * An ErrorException that adds nothing of its own: code UNKNOWN, empty message.
 */
using App.Contacts;
using CountedFields;

namespace Channels
{
    public class RadioException : ErrorException
    {
        //Constructor
        public RadioException()
            : base(FileErrorCode.UNKNOWN, "")
        { }
    }
}
