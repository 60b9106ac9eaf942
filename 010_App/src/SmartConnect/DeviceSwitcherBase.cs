namespace SmartConnect
{
    /// <summary>
    /// A way of switching a device from its storage (CD-ROM) mode to its modem mode, chosen by the
    /// SWITCHER_CLASS of the driver's MODE_SWITCHING section.
    /// </summary>
    public interface DeviceSwitcherBase
    {
        /// <summary>
        /// True when the device can be switched this way.
        /// </summary>
        bool TestSupport(PhoneDriver driver);

        /// <summary>
        /// Switches the device; true when the switch was sent.
        /// </summary>
        bool Switch(PhoneDriver driver);
    }
}
