using System;
using System.Management;

namespace Installer
{
    /// <summary>
    /// Hardware keys: a USB key counts as present when Windows lists a device with its vendor and
    /// product ids (WMI Win32_PnPEntity). Where the device list cannot be read, no key is present.
    /// </summary>
    public class LicenseChecker
    {
        /// <summary>
        /// True when the key iName (vendor id iVid, product id iPid, hex) is plugged in.
        /// </summary>
        public static bool isDevicePresent(string iName, string iVid, string iPid)
        {
            string lId = string.Format("VID_{0}&PID_{1}", iVid, iPid).ToUpperInvariant();
            try
            {
                using (ManagementObjectSearcher lSearcher = new ManagementObjectSearcher("SELECT DeviceID FROM Win32_PnPEntity"))
                {
                    foreach (ManagementBaseObject lDevice in lSearcher.Get())
                    {
                        string lDeviceId = lDevice["DeviceID"] as string;
                        if (lDeviceId != null && lDeviceId.ToUpperInvariant().Contains(lId))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                k.Logger.Warning(string.Format("LicenseChecker: devices of the machine not readable, key {0} not found: {1}", iName, e.Message));
            }
            return false;
        }
    }
}
