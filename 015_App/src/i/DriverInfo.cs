namespace i
{
    /// <summary>
    /// Mode switching of a device plugged in as a mass storage (its installer drive) that can be
    /// turned into a modem, through the mode switcher of its 010 driver.
    /// </summary>
    public class DriverInfo
    {
        private SmartConnect.DeviceModeSwitcher switcher;

        public static void Log(string iFormat, params object[] iArgs)
        {
            k.Logger.Debug(O.Logger.Format(iFormat, iArgs));
        }

        /// <summary>
        /// Reads the switching settings of the driver; false when the device cannot switch.
        /// </summary>
        public bool Initialize(g.DeviceDriver iDriver)
        {
            if (iDriver == null)
            {
                return false;
            }
            switcher = iDriver.Driver.DeviceModeSwitchingAPI;
            if (switcher == null)
            {
                SmartConnect.DeviceModeSwitcher s = new SmartConnect.DeviceModeSwitcher();
                if (s.InitializeSwitcher(iDriver.Driver))
                {
                    switcher = s;
                }
            }
            return switcher != null;
        }

        public bool IsValid()
        {
            return switcher != null && switcher.CanSwitch();
        }

        /// <summary>
        /// True once the device is switching (or switched itself) to its modem mode.
        /// </summary>
        public bool IsModemMode()
        {
            return switcher != null && (switcher.IsSwitching() || switcher.IsAutoSwitch());
        }

        public void SwitchToModemMode()
        {
            if (switcher != null)
            {
                Log("DriverInfo: switching to modem mode: {0}", switcher.TrySwitch());
            }
        }
    }
}
