/*
 * An ErrorException that adds nothing of its own: code UNKNOWN, empty message.
 */
using App.Contacts;
using CountedFields;

namespace ConnectionModel
{
    public class StackException : ErrorException
    {
        //Constructor
        public StackException()
            : base(FileErrorCode.UNKNOWN, "")
        { }
    }
}
