namespace M
{
    /// <summary>
    /// The connection information of a connection target: the name of the device the connection
    /// goes through (the phone's dial-up modem) and the kind its caller gives.
    /// </summary>
    public class ConnectionInfo
    {
        private readonly string deviceName;

        private readonly int kind;

        public ConnectionInfo(string iDeviceName, int iKind)
        {
            deviceName = iDeviceName;
            kind = iKind;
        }
    }
}
