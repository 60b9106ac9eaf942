/*
 * Puts the previous and new serial numbers into the message text under code UNKNOWN.
 */
using App.Contacts;
using CountedFields;

namespace App.Hotspots
{
    public class SerialNumberChangedException : ErrorException
    {
        public SerialNumberChangedException(string iPrev, string iNew)
            : base(FileErrorCode.UNKNOWN, string.Format("Previous SN:{0} New SN:{1}", iPrev, iNew))
        { }
    }
}
