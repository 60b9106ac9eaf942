namespace h
{
    using System.Collections.Generic;
    using Quasato.Connection;

    /// <summary>
    /// The engine's calls on the network interfaces and access points of the connection manager
    /// (Quasato.Connection), which gives them as properties.
    /// </summary>
    public static class ConnectionInformation
    {
        public static string GetSSID(this AccessPointInformation iAp) { return iAp.Ssid; }
        public static string GetBSSID(this AccessPointInformation iAp) { return iAp.Bssid; }
        public static bool GetPrivacy(this AccessPointInformation iAp) { return iAp.Privacy; }
        public static bool GetHidden(this AccessPointInformation iAp) { return iAp.Hidden; }
        public static string GetEncryption(this AccessPointInformation iAp) { return iAp.Encryption; }

        public static string GetSerialNumber(this NetworkInterfaceInformation iInterface) { return iInterface.SerialNumber; }
        public static string GetFriendlyName(this NetworkInterfaceInformation iInterface) { return iInterface.Name; }
        public static string GetProductName(this NetworkInterfaceInformation iInterface) { return iInterface.Model; }
        public static string GetManufacturer(this NetworkInterfaceInformation iInterface) { return iInterface.VendorDescription; }
        public static bool IsWireless(this NetworkInterfaceInformation iInterface) { return iInterface.IsWirelessAdapter; }

        /// <summary>
        /// InterfaceStatus of the interface, as the connection manager sees it.
        /// </summary>
        public static short IsNetworkInterfaceActive(this NetworkInterfaceInformation iInterface)
        {
            IConnectionManager manager = Connections.ConnectionManagerHolder.GetDefaultConnectionManager();
            bool active = manager != null && manager.IsWpa2Supported(iInterface.Name);
            return (short)(active ? InterfaceStatus.INTERFACE_Connected : InterfaceStatus.INTERFACE_Disconnected);
        }

        /// <summary>
        /// The wired interfaces (010's GetNetworkInterfaces), by hardware address.
        /// </summary>
        public static IDictionary<string, NetworkInterfaceInformation> GetWiredDevices(this IConnectionManager iManager)
        {
            return iManager.GetNetworkInterfaces();
        }

        /// <summary>
        /// The wireless interfaces (010's GetWirelessNetworkInterfaces), by hardware address.
        /// </summary>
        public static IDictionary<string, NetworkInterfaceInformation> GetWirelessDevices(this IConnectionManager iManager)
        {
            return iManager.GetWirelessNetworkInterfaces();
        }

        /// <summary>
        /// The access points the wireless interface sees.
        /// </summary>
        public static IList<AccessPointInformation> DiscoverAccessPoints(this IConnectionManager iManager, string iDeviceName)
        {
            return iManager.GetAccessPoints(iDeviceName);
        }
    }
}
