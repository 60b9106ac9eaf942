namespace M
{
    using System.Collections.Generic;

    /// <summary>
    /// The dial-up (RAS) modem of a connected phone, kept per serial number so that the connection
    /// manager can dial through the phone. The modem installer of the product is held here too.
    /// </summary>
    public class RasDeviceInfo
    {
        public delegate void DeviceChangedHandler(RasDeviceInfo iDevice);

        #region Static

        private static readonly Dictionary<string, RasDeviceInfo> devices = new Dictionary<string, RasDeviceInfo>();

        private static DeviceChangedHandler changed;

        private static DeviceChangedHandler removed;

        private static N.ModemInfInstaller installer;

        public static void AddDeviceChangedHandler(DeviceChangedHandler iHandler)
        {
            lock (devices)
            {
                changed -= iHandler;
                changed += iHandler;
            }
        }

        public static void AddDeviceRemovedHandler(DeviceChangedHandler iHandler)
        {
            lock (devices)
            {
                removed -= iHandler;
                removed += iHandler;
            }
        }

        /// <summary>
        /// The modem of the phone; a phone no longer discovered loses its modem here.
        /// </summary>
        public static RasDeviceInfo GetDevice(string iSerialNumber)
        {
            RasDeviceInfo r = null;
            bool gone = false;
            lock (devices)
            {
                if (iSerialNumber != null && devices.TryGetValue(iSerialNumber, out r))
                {
                    if (M.SessionHandler.GetDevice(iSerialNumber) == null)
                    {
                        devices.Remove(iSerialNumber);
                        gone = true;
                    }
                }
            }
            if (gone)
            {
                ConnectionModel.ModemDevice.RemoveDevice(iSerialNumber);
                DeviceChangedHandler h = removed;
                if (h != null)
                {
                    h(r);
                }
                return null;
            }
            return r;
        }

        /// <summary>
        /// Records or refreshes the modem of a connected phone; the modem of an AT phone
        /// (ModemDevice) then attaches to its TAPI line, which the installer looks for at once.
        /// </summary>
        public static void Update(o.IRasSource iSource)
        {
            if (iSource == null || !iSource.HasRasSupport())
            {
                return;
            }
            g.DeviceDriver driver = iSource as g.DeviceDriver;
            if (driver != null && driver.Driver is App.Modem.AtDriver)
            {
                ConnectionModel.ModemDevice.ForDriver((App.Modem.AtDriver)driver.Driver);
                if (installer != null)
                {
                    installer.Refresh();
                }
            }
            RasDeviceInfo r = new RasDeviceInfo(iSource.GetSerialNumber(), iSource.GetRasDeviceName());
            lock (devices)
            {
                devices[r.SerialNumber] = r;
            }
            DeviceChangedHandler h = changed;
            if (h != null)
            {
                h(r);
            }
        }

        /// <summary>
        /// Sets the product's modem installer.
        /// </summary>
        public static void SetModemInstaller(N.ModemInfInstaller iInstaller)
        {
            installer = iInstaller;
        }

        public static N.ModemInfInstaller GetModemInstaller()
        {
            return installer;
        }

        #endregion

        private readonly string serialNumber;

        private readonly string deviceName;

        public RasDeviceInfo(string iSerialNumber, string iDeviceName)
        {
            serialNumber = iSerialNumber;
            deviceName = iDeviceName;
        }

        public string SerialNumber
        {
            get { return serialNumber; }
        }

        public string DeviceName
        {
            get { return deviceName; }
        }

        public override string ToString()
        {
            return deviceName;
        }
    }
}
