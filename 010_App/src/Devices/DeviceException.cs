/*
 * An ErrorException with code UNKNOWN whose message is the given error text.
 */
using App.Contacts;
using CountedFields;

namespace Devices
{
    public class DeviceException : ErrorException
    {
        public DeviceException(string iError)
            : base(FileErrorCode.UNKNOWN, iError)
        {
        }
    }
}
