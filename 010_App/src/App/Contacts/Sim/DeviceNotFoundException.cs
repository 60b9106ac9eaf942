/*
 * Reports a missing device with code ENODEV and an empty message, optionally keeping a device name
 * that stays empty with the parameterless constructor.
 */
using CountedFields;

namespace App.Contacts.Sim
{
    public class DeviceNotFoundException : ErrorException
    {
        /// <summary>
        /// Properties
        /// </summary>
        public string DeviceName { get { return deviceName; } }

        string deviceName = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceNotFoundException()
            : base(FileErrorCode.ENODEV, "")
        { }
        public DeviceNotFoundException(string device)
            : base(FileErrorCode.ENODEV, "")
        {
            deviceName = device;
        }
    }

}
