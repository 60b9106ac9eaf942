/*
 * An ErrorException adding nothing of its own: code UNKNOWN, empty message.
 */
using App.Contacts;
using CountedFields;

namespace App.Modem
{
    public class HardwareException : ErrorException
    {
        //Constructor
        public HardwareException()
            : base(FileErrorCode.UNKNOWN, "")
        { }
    }
}
