// Stand-in for the vendor SCSI pass-through that switches a USB stick of this kind from its
// CD-ROM mode to its modem mode. No such drive is attached to this machine: the drive is never
// recognised and no switch command is sent.
namespace AutoClickHazardousDevice
{
    /// <summary>
    /// A removable drive that may be a modem stick in its storage mode.
    /// </summary>
    public class ObbemexDrive
    {
        private readonly string devicePath;

        /// <param name="iDevicePath">Raw path of the drive, such as \\.\E:.</param>
        public ObbemexDrive(string iDevicePath)
        {
            devicePath = iDevicePath;
        }

        public string DevicePath
        {
            get { return devicePath; }
        }

        /// <summary>
        /// True when the drive answers as a switchable modem stick.
        /// </summary>
        public bool IsSupported()
        {
            return false;
        }

        /// <summary>
        /// Sends the switch command; true when the drive took it.
        /// </summary>
        public bool SwitchToModem()
        {
            return false;
        }
    }
}
