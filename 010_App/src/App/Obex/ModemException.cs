/*
 * Builds an ErrorException from a raw integer cast to FileErrorCode, or from the enum itself, with
 * an empty message.
 */
using App.Contacts;
using CountedFields;

namespace App.Obex
{
    public class ModemException : ErrorException
    {
        public ModemException(int iError)
            : base(iError)
        {
        }

        public ModemException(FileErrorCode iError)
            : base(iError, "")
        {
        }
    }
}
