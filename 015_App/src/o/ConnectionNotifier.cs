namespace o
{
    /// <summary>
    /// Tells the listeners (the connection manager's views) that a phone was connected or lost.
    /// </summary>
    public class ConnectionNotifier
    {
        public delegate void ConnectionStateHandler(string iSerialNumber, bool iConnected);

        public static event ConnectionStateHandler ConnectionStateChanged;

        public static void UpdateConnectionState(string iSerialNumber)
        {
            App.CallLists.PhoneBase phone = App.CallLists.PhoneBase.GetBySerialNumber(iSerialNumber);
            Raise(iSerialNumber, phone != null && phone.IsConnected);
        }

        public static void UpdateConnectionState(m.IotDriver iDriver)
        {
            Raise(iDriver.GetSerialNumber(), iDriver.IsConnected());
        }

        private static void Raise(string iSerialNumber, bool iConnected)
        {
            ConnectionStateHandler h = ConnectionStateChanged;
            if (h != null)
            {
                h(iSerialNumber, iConnected);
            }
        }
    }
}
