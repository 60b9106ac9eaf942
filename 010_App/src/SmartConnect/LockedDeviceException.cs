/*
 * Records a serial number, a requester and a locker on an ErrorException with code UNKNOWN and an
 * empty message.
 */
using App.Contacts;
using CountedFields;

namespace SmartConnect
{
    public class LockedDeviceException : ErrorException
    {
        protected string serialNumber;
        protected string requester;
        protected string locker;

        public LockedDeviceException(string iImei, string iRequester, string iLocker)
            : base(FileErrorCode.UNKNOWN, "")
        {
            this.serialNumber = iImei;
            // A null requester or locker becomes the text "UNKNOWN", while a null serial number
            // stays null.
            this.requester = null == iRequester ? "UNKNOWN" : iRequester;
            this.locker = null == iLocker ? "UNKNOWN" : iLocker;
        }

        public string SerialNumber
        {
            get { return serialNumber; }
        }

        public string Requester
        {
            get { return requester; }
        }

        public string Locker
        {
            get { return locker; }
        }
    }
}
