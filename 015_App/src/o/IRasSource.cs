namespace o
{
    /// <summary>
    /// A phone whose modem can carry a dial-up (RAS) connection.
    /// </summary>
    public interface IRasSource
    {
        string GetSerialNumber();

        /// <summary>
        /// Name of the phone's modem as the system's dial-up service lists it.
        /// </summary>
        string GetRasDeviceName();

        bool HasRasSupport();
    }
}
