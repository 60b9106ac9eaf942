// Stand-in for the Wi-Fi component ("WPII-WiFi-Component") that the connection module loads
// through SAF.ClassFactory. It stands for one wireless adapter and the access points in the air
// around it, listed in wifi-air.txt beside the program: a scan finds them, an association succeeds
// when the access point is in the air and the profile's key matches its own, and the statistics
// are the byte counters of this machine's network interfaces.
using System;
using System.Collections;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;

using Quasato.WifiModule;
using Quasato.WifiModule.Exception;
using Quasato.WifiModule.Information;

namespace WiFiComponent
{
    /// <summary>
    /// The component's factory, the class named in the program's class-factory table.
    /// </summary>
    public class WifiLayer : IWifiLayer
    {
        private static WiFiStandIn instance;

        public IWifi GetInstance()
        {
            lock (typeof(WifiLayer))
            {
                // A disposed component is released: the next caller gets a new one.
                if (instance == null || instance.IsDisposed)
                {
                    instance = new WiFiStandIn();
                }
                return instance;
            }
        }

        public IWifi GetInstance(WifiTechnoEnumeration wifiTechno)
        {
            return GetInstance();
        }
    }

    /// <summary>
    /// One adapter and the access points read from wifi-air.txt.
    /// </summary>
    public class WiFiStandIn : IWifi
    {
        /// <summary>
        /// Error code of a device name that names no adapter.
        /// </summary>
        private const long UnknownAdapterError = 10;

        private const string AirFileName = "wifi-air.txt";

        private class AirEntry
        {
            public BssidInformation Bssid;
            public string Security;
            public string Key;
        }

        private readonly AdapterInfo adapter = new AdapterInfo();
        private readonly ArrayList air = new ArrayList();
        private ArrayList lastScan;
        private bool initialized;
        private AirEntry associated;
        private int association;
        private int pending;
        private readonly object pendingLock = new object();

        public EventHandler<WifiEventArgs> AssociateResultComplete { get; set; }

        public EventHandler<WifiEventArgs> DeAssociateResultComplete { get; set; }

        public EventHandler<NetworkDeviceDetectedEventArgs> NetworkDeviceDetected { get; set; }

        public WiFiStandIn()
        {
            adapter.Name = "wlan0";
            adapter.FriendlyName = "Wireless Network Connection";
            adapter.InstanceName = "wlan0";
            adapter.VendorDescription = "Wireless LAN adapter";
            adapter.IsWirelessAdapter = true;
            adapter.SoftMacAddress = "02:00:00:00:00:01";
            adapter.HardMacAddress = "02:00:00:00:00:01";
            adapter.HardwareStatus = HardwareStatusEnumeration.Disconnected;
        }

        /// <summary>
        /// Reads the access points from wifi-air.txt in the given folder. Returns 0, or 2 when the
        /// folder does not exist.
        /// </summary>
        public long Initialize(string path)
        {
            if (path == null || !Directory.Exists(path))
            {
                return 2L;
            }
            air.Clear();
            string file = Path.Combine(path, AirFileName);
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    {
                        continue;
                    }
                    string[] fields = line.Split('|');
                    if (fields.Length < 5)
                    {
                        continue;
                    }
                    AirEntry entry = new AirEntry();
                    entry.Security = fields[4].Trim().ToLowerInvariant();
                    entry.Key = fields.Length > 5 ? fields[5] : "";
                    entry.Bssid = new BssidInformation();
                    entry.Bssid.Ssid = fields[0];
                    entry.Bssid.Bssid = ParseMac(fields[1]);
                    entry.Bssid.Rssi = long.Parse(fields[2]);
                    entry.Bssid.Channel = long.Parse(fields[3]);
                    entry.Bssid.InfraMode = InfraModeEnumeration.Infrastructure;
                    entry.Bssid.Privacy = entry.Security != "open";
                    switch (entry.Security)
                    {
                        case "wep":
                            entry.Bssid.AuthenticationMode = AuthenticationModesEnumeration.Open;
                            entry.Bssid.EncryptionStatus = EncryptionStatusEnumeration.WEPEnabled;
                            break;
                        case "wpa-psk":
                            entry.Bssid.AuthenticationMode = AuthenticationModesEnumeration.WpaPreSharedKey;
                            entry.Bssid.EncryptionStatus = EncryptionStatusEnumeration.TKIPenabled;
                            break;
                        case "wpa":
                            entry.Bssid.AuthenticationMode = AuthenticationModesEnumeration.Wpa;
                            entry.Bssid.EncryptionStatus = EncryptionStatusEnumeration.TKIPenabled;
                            break;
                        default:
                            entry.Bssid.AuthenticationMode = AuthenticationModesEnumeration.Open;
                            entry.Bssid.EncryptionStatus = EncryptionStatusEnumeration.Disabled;
                            break;
                    }
                    air.Add(entry);
                }
            }
            initialized = true;
            return 0L;
        }

        public long Uninitialize()
        {
            initialized = false;
            return 0L;
        }

        public bool IsInitialized
        {
            get { return initialized; }
        }

        public ArrayList GetAdapterList()
        {
            ArrayList list = new ArrayList();
            list.Add(adapter);
            return list;
        }

        public HardwareStatusEnumeration GetHardwareStatus(AdapterInfo adapterInfo)
        {
            return adapter.HardwareStatus;
        }

        /// <summary>
        /// The adapter with this name or friendly name; the first adapter for null.
        /// </summary>
        public AdapterInfo GetAdapterFromDeviceName(string deviceName)
        {
            if (deviceName == null || deviceName == adapter.Name || deviceName == adapter.FriendlyName)
            {
                return adapter;
            }
            throw new WifiException(UnknownAdapterError);
        }

        public bool ForceDeAssociation(AdapterInfo adapterInfo)
        {
            associated = null;
            adapter.CurrentBssid.Ssid = null;
            adapter.HardwareStatus = HardwareStatusEnumeration.Disconnected;
            return true;
        }

        /// <summary>
        /// Listens to the air: the access points of wifi-air.txt become the scan result.
        /// </summary>
        public long Scan(AdapterInfo adapterInfo)
        {
            ArrayList found = new ArrayList();
            foreach (AirEntry entry in air)
            {
                found.Add(entry.Bssid);
            }
            lastScan = found;
            return 0L;
        }

        public AdapterInfo UpdateAdapterInfo(AdapterInfo adapterInfo)
        {
            return adapter;
        }

        public void Associate(AdapterInfo adapterInfo)
        {
            if (lastScan == null || lastScan.Count == 0)
            {
                throw new WifiException("No access point in the air.");
            }
            Associate(adapterInfo, (BssidInformation)lastScan[0]);
        }

        /// <summary>
        /// Associates with the access point of this SSID. The events follow on another thread, as
        /// they do from a real adapter: opening, association and the established link, or an error
        /// when the access point is not in the air or the key does not match.
        /// </summary>
        public void Associate(AdapterInfo adapterInfo, BssidInformation ssid)
        {
            AirEntry target = null;
            foreach (AirEntry entry in air)
            {
                if (entry.Bssid.Ssid == ssid.Ssid)
                {
                    target = entry;
                    break;
                }
            }
            string name = ssid.Ssid;
            Queue(delegate
            {
                Raise(AssociateResultComplete, name, 0, EventStatusEnumeration.Opening);
                if (target == null || !KeyMatches(target, ssid))
                {
                    Raise(AssociateResultComplete, name, 1, EventStatusEnumeration.Error);
                    return;
                }
                Raise(AssociateResultComplete, name, 0, EventStatusEnumeration.Associate);
                association++;
                associated = target;
                adapter.CurrentBssid.Ssid = target.Bssid.Ssid;
                adapter.CurrentBssid.Bssid = target.Bssid.Bssid;
                adapter.CurrentBssid.Rssi = target.Bssid.Rssi;
                adapter.CurrentBssid.Channel = target.Bssid.Channel;
                adapter.HardwareStatus = HardwareStatusEnumeration.Connected;
                Raise(AssociateResultComplete, name, 0, EventStatusEnumeration.Established);
            });
        }

        public void DeAssociate(AdapterInfo adapterInfo)
        {
            AirEntry previous = associated;
            if (previous == null)
            {
                throw new WifiException("The adapter is not associated.");
            }
            string name = previous.Bssid.Ssid;
            int ended = association;
            Queue(delegate
            {
                Raise(DeAssociateResultComplete, name, 0, EventStatusEnumeration.DeAssociating);
                // Only the association that was asked to end ends, not one made since.
                if (association == ended)
                {
                    associated = null;
                    adapter.HardwareStatus = HardwareStatusEnumeration.Disconnected;
                }
                Raise(DeAssociateResultComplete, name, 0, EventStatusEnumeration.DeAssociated);
            });
        }

        public bool IsAssociated(AdapterInfo adapterInfo)
        {
            return associated != null;
        }

        public ArrayList GetSsidList(AdapterInfo adapterInfo)
        {
            if (lastScan == null)
            {
                Scan(adapterInfo);
            }
            return lastScan.Count == 0 ? null : new ArrayList(lastScan);
        }

        /// <summary>
        /// The byte counters of the link: those of this machine's network interfaces.
        /// </summary>
        public AdapterInfo GetStats(AdapterInfo adapterInfo)
        {
            if (associated == null)
            {
                throw new WifiException("The adapter is not associated.");
            }
            long received = 0;
            long sent = 0;
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                try
                {
                    IPv4InterfaceStatistics stats = networkInterface.GetIPv4Statistics();
                    received += stats.BytesReceived;
                    sent += stats.BytesSent;
                }
                catch (NetworkInformationException)
                {
                }
            }
            adapter.CurrentBssid.WifiStatistics = new Statistics(sent, received);
            return adapter;
        }

        public EncryptionStatusEnumeration GetEncryptionStatus(AdapterInfo adapterInfo)
        {
            return associated == null ? EncryptionStatusEnumeration.Disabled : associated.Bssid.EncryptionStatus;
        }

        public AdapterInfo SetEncryptionStatus(AdapterInfo adapterInfo, EncryptionStatusEnumeration wepStatus)
        {
            return adapter;
        }

        public AdapterInfo SetWepKeys(AdapterInfo adapterInfo)
        {
            return adapter;
        }

        public bool IsWpaSupported(AdapterInfo adapterInfo)
        {
            return true;
        }

        public bool IsWpa2Supported(AdapterInfo adapterInfo)
        {
            return true;
        }

        public bool WzcHook()
        {
            return true;
        }

        public bool WzcUnhook()
        {
            return true;
        }

        /// <summary>
        /// The smart client logs in through a web page that is not there.
        /// </summary>
        public bool SmartClientLogin(string login, string password, string defaultUrl)
        {
            return false;
        }

        public void SmartClientLogoff()
        {
        }

        /// <summary>
        /// Runs an operation of the adapter on another thread, as the adapter's events come.
        /// </summary>
        private void Queue(ThreadStart iOperation)
        {
            lock (pendingLock)
            {
                pending++;
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    iOperation();
                }
                finally
                {
                    lock (pendingLock)
                    {
                        pending--;
                        Monitor.PulseAll(pendingLock);
                    }
                }
            });
        }

        /// <summary>
        /// Releases the component: the operations under way end first (for at most ten seconds),
        /// so their events go to those that asked for them.
        /// </summary>
        public void Dispose()
        {
            lock (pendingLock)
            {
                DateTime end = DateTime.Now.AddSeconds(10);
                while (pending > 0 && DateTime.Now < end)
                {
                    Monitor.Wait(pendingLock, 100);
                }
            }
            Uninitialize();
            associated = null;
            AssociateResultComplete = null;
            DeAssociateResultComplete = null;
            NetworkDeviceDetected = null;
            IsDisposed = true;
        }

        internal bool IsDisposed { get; private set; }

        private static bool KeyMatches(AirEntry target, BssidInformation request)
        {
            switch (target.Security)
            {
                case "wpa-psk":
                    byte[] phrase = request.WpaPskConfiguration.PassPhrase;
                    return phrase != null && Encoding.ASCII.GetString(phrase) == target.Key;
                case "wep":
                    byte[] key = request.WepConfiguration.GetWepKey(request.WepConfiguration.WepKeyToTransmit);
                    return key != null && Encoding.ASCII.GetString(key) == target.Key;
                case "wpa":
                    return !string.IsNullOrEmpty(request.WpaConfiguration.Identity);
                default:
                    return true;
            }
        }

        private void Raise(EventHandler<WifiEventArgs> handler, string ssid, long errorCode, EventStatusEnumeration status)
        {
            if (handler != null)
            {
                handler(this, new WifiEventArgs(ssid, errorCode, status));
            }
        }

        private static byte[] ParseMac(string text)
        {
            string[] parts = text.Trim().Split(':', '-');
            byte[] mac = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                mac[i] = Convert.ToByte(parts[i], 16);
            }
            return mac;
        }
    }
}
