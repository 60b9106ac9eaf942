/*
 * Tracks one NDIS network device per driver serial number in a shared static registry, links each
 * device to a catalog port, and watches the matching operating-system network interface to report
 * connection state. Setting NdisPort subscribes to network change notifications and calls
 * RefreshAdapter, which finds the interface whose description the driver's NDIS API matches;
 * assigning Adapter starts or stops a background thread that polls every 500 ms. Each poll treats
 * the link as connected when the interface is up and has a usable unicast address, and feeds
 * UpdateState, which completes the transitions begun by Connect or DisconnectActiveProfile and
 * raises the static s_NdisEvent. Instance state is guarded by syncRoot; the registry is guarded by
 * locking s_devices itself.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;
using App.Core;
using App.Contacts;
using App.Contacts2;
using App.Obex;
using ConnectionModel;
using ConnectionState2 = Quasato.Connection.ConnectionProfile.ConnectionState2;
using ConnectionStateEventArgs = ConnectionModel.ConnectionStateEventArgs;

namespace App.Ndis
{
    public class NdisDevice : IDeviceConnection
    {
        /// <summary>
        /// Shared by all devices; handlers receive the raising NdisDevice as sender and the profile
        /// name in the event args.
        /// </summary>
        public static event EventHandler<ConnectionStateEventArgs> s_NdisEvent;

        private static ILogger logger = Log.GetLogger("Ndis");
        private Object syncRoot = new Object();
        /// <summary>
        /// Current step of the connection state machine, written under syncRoot by Connect,
        /// DisconnectActiveProfile and UpdateState.
        /// </summary>
        private ConnectionState2 state = ConnectionState2.Disconnected;
        /// <summary>
        /// Keyed by driver serial number; the dictionary also serves as the lock object for every
        /// static member that reads or changes it.
        /// </summary>
        private static Dictionary<string, NdisDevice> s_devices = new Dictionary<string, NdisDevice>();

        /// <summary>
        /// Each helper passes its message to string.Format as the format string, so callers that
        /// concatenate text with braces into it can raise FormatException; nothing is logged when
        /// no logger was obtained.
        /// </summary>
        protected static void LogInfo(string iLog, params object[] args)
        {
            if (logger != null)
                logger.Warning(string.Format(iLog, args));
        }

        protected static void LogMessage(string iLog, params object[] args)
        {
            if (logger != null)
                logger.Warning(string.Format(iLog, args));
        }

        protected static void LogError(string iLog, params object[] args)
        {
            if (logger != null)
                logger.Debug(string.Format(iLog, args));
        }

        protected static void LogDebug(string iLog, params object[] args)
        {
            if (logger != null)
                logger.Error(string.Format(iLog, args));
        }

        /// <summary>
        /// Repeated calls with the same serial number return the first instance created, so a later
        /// driver object with that serial never replaces the stored one.
        /// </summary>
        public static NdisDevice GetOrAddDevice(NdisDriver iDriver)
        {
            NdisDevice res;
            lock (s_devices)
            {
                if (s_devices.ContainsKey(iDriver.SerialNumber))
                    res = s_devices[iDriver.SerialNumber];
                else
                {
                    res = new NdisDevice(iDriver);
                    s_devices.Add(iDriver.SerialNumber, res);
                    NdisDevice.LogInfo("Adding NDIS Device " + iDriver.SerialNumber);
                }
            }
            return res;
        }

        /// <summary>
        /// Only drops the registry entry; it doesn't call Release or clear NdisPort, so stopping
        /// the checker and unsubscribing stay with the caller.
        /// </summary>
        public static void RemoveDevice(string iSerialNumber)
        {
            NdisDevice device;
            lock (s_devices)
            {
                if (!s_devices.TryGetValue(iSerialNumber, out device))
                    device = null;

                if (device != null)
                {
                    s_devices.Remove(iSerialNumber);
                    NdisDevice.LogInfo("Removing NDIS Device " + iSerialNumber);
                }
            }
        }

        /// <summary>
        /// Returns true only when the device is registered and the port differs by Id from the
        /// current one. Example: with port 3 attached, attaching port 3 again returns false and
        /// skips the adapter refresh, while attaching port 4 returns true and runs the NdisPort
        /// setter.
        /// </summary>
        public static bool AttachPort(string iSerialNumber, DeviceCatalog.Port port)
        {
            bool attached = false;
            NdisDevice device = FindDevice(iSerialNumber);
            lock (s_devices)
            {
                if (device != null)
                    if (device.NdisPort == null || device.NdisPort.Id != port.Id)
                    {
                        NdisDevice.LogInfo("Attaching NDIS Port " + port.Id + " to NDIS Device " + device.SerialNumber);
                        device.NdisPort = port;
                        attached = true;
                    }
            }

            return attached;
        }

        /// <summary>
        /// Returns true for any registered device, even one that had no port; setting null
        /// unsubscribes, and the refresh clears Adapter, which stops the checker thread.
        /// </summary>
        public static bool DetachPort(string iSerialNumber)
        {
            bool detached = false;
            NdisDevice device = FindDevice(iSerialNumber);
            lock (s_devices)
            {
                if (device != null)
                {
                    NdisDevice.LogInfo("Detaching NDIS Port from NDIS Device " + device.SerialNumber);
                    device.NdisPort = null;
                    detached = true;
                }
            }

            return detached;
        }

        public static NdisDevice FindDevice(string iSerialNumber)
        {
            NdisDevice device = null;
            lock (s_devices)
            {
                if (s_devices.ContainsKey(iSerialNumber))
                    device = s_devices[iSerialNumber];
            }
            return device;
        }

        /// <summary>
        /// True only when an attached device carries this profile name and its checker has seen the
        /// connection come up.
        /// </summary>
        public static bool IsProfileConnected(string profileName)
        {
            NdisDevice attachedDevice = GetAttachedDeviceForProfile(profileName);
            if (attachedDevice != null && attachedDevice.IsConnected)
                return true;
            return false;
        }

        /// <summary>
        /// An unknown profile, or one on no attached device, counts as released.
        /// </summary>
        public static bool IsProfileReleased(string profileName)
        {
            NdisDevice attachedDevice = GetAttachedDeviceForProfile(profileName);
            if (attachedDevice == null || attachedDevice.IsReleased)
                return true;
            return false;
        }

        /// <summary>
        /// Names compare case-insensitively and the first attached match wins; a device with no
        /// active profile reports "" so an empty name matches any idle attached device. The nested
        /// lock on s_devices inside AttachedDevices is re-entrant for the same thread.
        /// </summary>
        private static NdisDevice GetAttachedDeviceForProfile(string profileName)
        {
            lock (s_devices)
            {
                foreach (NdisDevice d in AttachedDevices)
                    if (string.Compare(d.ConnectionProfileName, profileName, true) == 0)
                    {
                        return d;
                    }
            }
            return null;
        }

        /// <summary>
        /// Returns a snapshot array built under the lock, so callers can enumerate it without
        /// holding s_devices.
        /// </summary>
        public static NdisDevice[] AttachedDevices
        {
            get
            {
                List<NdisDevice> devices = new List<NdisDevice>();
                lock (s_devices)
                {
                    foreach (NdisDevice d in s_devices.Values)
                    {
                        if (d.NdisPort != null)
                            devices.Add(d);
                    }
                }
                return devices.ToArray();
            }
        }

        protected NdisDevice(NdisDriver iDriver)
        {
            driver = iDriver;
        }

        /// <summary>
        /// The finalizer passes false, so the checker thread is stopped only through Release.
        /// </summary>
        ~NdisDevice()
        {
            ReleaseResources(false);
        }

        public void Release()
        {
            ReleaseResources(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void ReleaseResources(bool disposing)
        {
            if (disposing)
            {
                StopChecker();
            }
        }

        NdisDriver driver = null;

        /// <summary>
        /// Handlers run synchronously on the calling thread, which for UpdateState is the checker
        /// thread while it holds syncRoot.
        /// </summary>
        protected void RaiseNdisEvent(ConnectionStateEventArgs e)
        {
            if (s_NdisEvent != null)
            {
                NdisDevice.LogMessage("Ndis Event: " + e.ConnectionState + " - profile: " + e.ProfileName);
                s_NdisEvent(this, e);
            }
        }

        DeviceCatalog.Port ndisPort = null;
        bool connected = false;
        /// <summary>
        /// No-op while a thread exists, so the Adapter setter can call it on every refresh and
        /// still keep one checker; the stop event is created before the thread starts so the loop's
        /// first wait has an event.
        /// </summary>
        protected void StartChecker()
        {
            if (cThread == null)
            {
                LogMessage("Opening Ndis Checker for " + NdisPortDesc);

                if (this.Adapter != null)
                {
                    cThread = new Thread(CheckerLoop);
                    cStopEvent = new ManualResetEvent(false);
                    cThread.IsBackground = true;
                    cThread.Start();
                }
            }
        }

        /// <summary>
        /// Raised by the framework for any address or availability change on the machine, not only
        /// on this adapter.
        /// </summary>
        protected void OnNetworkChanged(object sender, EventArgs e)
        {
            LogMessage("Network has changed. Updating Adapter");
            RefreshAdapter();
        }

        /// <summary>
        /// Signals the stop event, waits up to 5 s for the loop to end, closes the event and clears
        /// both fields so a later StartChecker creates a fresh thread. The fields are cleared even
        /// when the join times out.
        /// </summary>
        protected void StopChecker()
        {
            LogMessage("Closing Ndis Checker for " + NdisPortDesc);
            if (cStopEvent != null)
                try
                {
                    cStopEvent.Set();
                }
                catch (ObjectDisposedException exc)
                {
                    LogError(exc.Message + exc.StackTrace);
                }
                catch (Exception exc)
                {
                    LogError(exc.Message + exc.StackTrace);
                }

            if (cThread != null && cThread.IsAlive)
                try
                {
                    cThread.Join(5000);
                }
                catch (ArgumentOutOfRangeException exc)
                {
                    LogDebug(exc.Message);
                }
                catch (ThreadStateException exc)
                {
                    LogDebug(exc.Message);
                }
                catch (Exception exc)
                {
                    LogDebug(exc.Message + exc.StackTrace);
                }

            if (cStopEvent != null)
            {
                try
                {
                    cStopEvent.Close();
                }
                catch (ObjectDisposedException exc)
                {
                    LogError(exc.Message + exc.StackTrace);
                }
                catch (Exception exc)
                {
                    LogError(exc.Message + exc.StackTrace);
                }
                cStopEvent.Close();
            }

            cThread = null;
            cStopEvent = null;
        }

        /// <summary>
        /// Only four state and result pairs act. Example: state Connecting with a usable address
        /// becomes Connected, records the connect time and the IPv4 counter baseline used by
        /// GetStatistics, and raises an event. Disconnected with an address is only logged. Opening
        /// and any other pair leave state unchanged.
        /// </summary>
        protected void UpdateState(ConnectionState2 initialState, bool isConnected)
        {
            if (initialState == ConnectionState2.Connecting && isConnected)
            {
                NdisDevice.LogInfo("NdisDevice:StateUpdate:Sollicited connection detected");
                state = ConnectionState2.Connected;
                connected = true;
                connectTime = DateTime.Now;
                startStatistics = Adapter.GetIPv4Statistics();
                RaiseNdisEvent(new ConnectionStateEventArgs(state, ConnectionProfileName));
            }
            else
                if (initialState == ConnectionState2.Disconnected && isConnected)
                {
                    NdisDevice.LogInfo("NdisDevice:StateUpdate:Unsollicited connection detected");
                }
                else
                    if (initialState == ConnectionState2.Disconnecting && !isConnected)
                    {
                        NdisDevice.LogInfo("NdisDevice:StateUpdate:Sollicited disconnection detected");
                        // The profile name is read before activeProfile is cleared so the event
                        // still carries it.
                        string pName = ConnectionProfileName;
                        state = ConnectionState2.Disconnected;
                        connected = false;
                        activeProfile = null;
                        RaiseNdisEvent(new ConnectionStateEventArgs(state, pName));
                    }
                    else
                        if (initialState == ConnectionState2.Connected && !isConnected)
                        {
                            NdisDevice.LogInfo("NdisDevice:StateUpdate:Unsollicited disconnection detected");
                            // An unsolicited drop releases the driver's NDIS API before the
                            // Disconnected state is reported.
                            Disconnect();
                            string pName = ConnectionProfileName;
                            state = ConnectionState2.Disconnected;
                            connected = false;
                            activeProfile = null;
                            RaiseNdisEvent(new ConnectionStateEventArgs(state, pName));
                        }
        }

        /// <summary>
        /// Polls once at once and then every 500 ms; WaitOne returns true when the stop event is
        /// set, and a null event after StopChecker also ends the loop.
        /// </summary>
        protected void CheckerLoop()
        {
            do
                lock (syncRoot)
                {
                    if (this.Adapter != null)
                    {
                        bool physUp = (this.Adapter.OperationalStatus == OperationalStatus.Up);
                        // The link counts as connected only when the interface is up and carries
                        // at least one usable address.
                        bool ipsOk = physUp && HasValidIpAddress();

                        UpdateState(state, ipsOk);
                    }
                }
            while (cStopEvent != null && !cStopEvent.WaitOne(500, false));
        }

        protected bool HasValidIpAddress()
        {
            bool ipOk = false;
            lock (syncRoot)
            {
                if (Adapter != null && Adapter.OperationalStatus == OperationalStatus.Up)
                {
                    IPInterfaceProperties ips = Adapter.GetIPProperties();
                    UnicastIPAddressInformationCollection addresses = ips.UnicastAddresses;
                    foreach (UnicastIPAddressInformation uItem in addresses)
                    {
                        string ipAdd = uItem.Address.ToString();
                        NdisDevice.LogInfo("Ndis Adapter Ip Address : " + ipAdd);
                        if (!uItem.Address.IsIPv6LinkLocal && !ipAdd.StartsWith("169.254.") && ipAdd.CompareTo("0.0.0.0") != 0)
                        {
                            NdisDevice.LogInfo("Valid Ip Address for Ndis Adapter found " + ipAdd);
                            ipOk = true;
                        }
                    }
                }
                return ipOk;
            }
        }

        /// <summary>
        /// The first interface that the driver's NDIS API matches to the port Id wins, and
        /// assigning it starts the checker. With no match, Adapter is cleared, stopping the
        /// checker, and if an adapter existed before the call UpdateState is fed false so a
        /// Connected device reports the drop.
        /// </summary>
        protected NetworkInterface RefreshAdapter()
        {
            lock (syncRoot)
            {
                bool adapterFound = false;
                bool wasPresent = (Adapter != null);

                if (ndisPort != null)
                {
                    NdisDevice.LogInfo("RefreshAdapter() looking for " + DeviceCatalog.Port.GetDeviceDescription(ndisPort.Id));
                    var adapters = NetworkInterface.GetAllNetworkInterfaces();
                    foreach (var item in adapters)
                    {
                        // Braces are swapped for brackets because LogInfo treats the text as a
                        // format string, and the try swallows any failure so enumeration
                        // continues.
                        try { NdisDevice.LogInfo("Adapter Enum " + item.Description.Replace('{', '[').Replace('}', ']')); }
                        catch { }
                        if (ndisPort != null && driver.NdisApi.MatchesPort(ndisPort.Id, item.Description))
                        {
                            try { NdisDevice.LogInfo("Adapter Found " + item.Description.Replace('{', '['). Replace('}', ']'));  }
                            catch { }
                            Adapter = item;
                            adapterFound = true;
                            break;
                        }
                    }
                }
                if (!adapterFound)
                {
                    Adapter = null;
                    if (wasPresent)
                        UpdateState(state, false);
                }

                return this.Adapter;
            }
        }

        private NetworkInterface adapter = null;
        /// <summary>
        /// The setter ties the checker's lifetime to the adapter: a non-null value starts it, null
        /// stops it.
        /// </summary>
        private NetworkInterface Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                if (adapter != null)
                {
                    StartChecker();
                }
                else
                {
                    StopChecker();
                }
            }
        }

        DateTime connectTime;
        IPv4InterfaceStatistics startStatistics;
        /// <summary>
        /// Byte counts are relative to the baseline taken at the Connected transition. Example:
        /// 5,000 bytes received at connect and 12,000 now gives 7,000. Before the first connection,
        /// or without an adapter, it returns false with default stats.
        /// </summary>
        public bool GetStatistics(out ConnectionStatistics2 stats)
        {
            lock (syncRoot)
            {
                stats = new ConnectionStatistics2();
                if (this.Adapter != null && startStatistics != null)
                {
                    try
                    {
                        IPv4InterfaceStatistics newstats = Adapter.GetIPv4Statistics();
                        stats.BytesReceived = (int)(newstats.BytesReceived - startStatistics.BytesReceived);
                        stats.BytesTransmitted = (int)(newstats.BytesSent - startStatistics.BytesSent);
                        TimeSpan n = System.DateTime.Now - connectTime;
                        stats.ConnectDuration = (int)n.TotalMilliseconds;
                        return true;
                    }
                    catch (NetworkInformationException exc)
                    {
                        LogInfo("GetStatistics exception. Error code" + exc.ErrorCode);
                    }
                }
            }
            return false;
        }

        Quasato.Connection.ConnectionProfileUmtsEdgeGprs activeProfile = null;
        /// <summary>
        /// Moves to Opening, then Connecting, raising an event for each; Connected comes later,
        /// when the checker sees a usable address. If profile preparation fails, it returns false
        /// and leaves state at Opening with activeProfile set. The ConnectProfile result is
        /// returned as is, true meaning success.
        /// </summary>
        public bool Connect(Quasato.Connection.ConnectionProfileUmtsEdgeGprs profile)
        {
            lock (syncRoot)
            {
                LogInfo("Connecting with NDIS Device " + NdisPortDesc + " - ProfileName: " + profile.Name + " - APN: " + profile.AccessPointName);
                activeProfile = profile;
                state = ConnectionState2.Opening;
                RaiseNdisEvent(new ConnectionStateEventArgs(state, ConnectionProfileName));
                if (!driver.NdisApi.PrepareProfile(ndisPort, profile))
                {
                    NdisDevice.LogError("Preparation of profile " + profile.Name + " failed");
                    return false;
                }
                state = ConnectionState2.Connecting;
                RaiseNdisEvent(new ConnectionStateEventArgs(state, ConnectionProfileName));
                bool err = driver.NdisApi.ConnectProfile(profile);
                if (!err)
                {
                    NdisDevice.LogError("Connection of profile " + profile.Name + " failed");
                }
                return err;
            }
        }

        /// <summary>
        /// Moves to Disconnecting and asks the API to drop the profile; the checker sets
        /// Disconnected once the address is gone. Returns true without acting when already
        /// Disconnected or when no profile is active.
        /// </summary>
        public bool DisconnectActiveProfile()
        {
            lock (syncRoot)
            {
                if (state != ConnectionState2.Disconnected && activeProfile != null)
                {
                    NdisDevice.LogInfo("Disconnecting NDIS Device " + NdisPortDesc + " - ProfileName: " + activeProfile.Name);
                    state = ConnectionState2.Disconnecting;
                    RaiseNdisEvent(new ConnectionStateEventArgs(state, ConnectionProfileName));
                    return driver.NdisApi.DisconnectProfile(activeProfile);
                }
                NdisDevice.LogInfo("Already disconnected");
                return true;
            }
        }

        /// <summary>
        /// Releases the driver's NDIS API without touching state or activeProfile.
        /// </summary>
        public void Disconnect()
        {
            lock (syncRoot)
            {
                if (driver != null && driver.NdisApi != null)
                {
                    driver.NdisApi.Release();
                }
            }
        }

        /// <summary>
        /// Uses the same usability test as HasValidIpAddress but returns the last usable address in
        /// enumeration order, or "" when there is none or no adapter.
        /// </summary>
        public string GetIpAddress()
        {
            lock (syncRoot)
            {
                string ip = "";
                if (Adapter != null)
                {
                    IPInterfaceProperties ips = Adapter.GetIPProperties();
                    UnicastIPAddressInformationCollection addresses = ips.UnicastAddresses;
                    foreach (UnicastIPAddressInformation uItem in addresses)
                    {
                        string ipAdd = uItem.Address.ToString();
                        if (!uItem.Address.IsIPv6LinkLocal && !ipAdd.StartsWith("169.254.") && ipAdd.CompareTo("0.0.0.0") != 0)
                            ip = ipAdd;
                    }
                }
                return ip;
            }
        }


        public string ConnectionProfileName
        {
            get
            {
                if (activeProfile == null)
                    return "";
                return activeProfile.Name;
            }
        }

        public string NdisPortDesc
        {
            get
            {
                if (ndisPort != null)
                    return DeviceCatalog.Port.GetDeviceDescription(ndisPort.Id);
                return "";
            }
        }

        /// <summary>
        /// Removing a newly built delegate works because delegate equality compares target and
        /// method. RefreshAdapter then runs for both attach and detach.
        /// </summary>
        public DeviceCatalog.Port NdisPort
        {
            get
            {
                return ndisPort;
            }
            set
            {
                ndisPort = value;
                if (ndisPort != null)
                {
                    System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(OnNetworkChanged);
                    System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(OnNetworkChanged);
                }
                else
                {
                    System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged -= new NetworkAddressChangedEventHandler(OnNetworkChanged);
                    System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged -= new NetworkAvailabilityChangedEventHandler(OnNetworkChanged);
                }

                RefreshAdapter();
            }
        }

        public bool IsConnected { get { return connected; } }
        /// <summary>
        /// A driver without an NDIS API counts as not released.
        /// </summary>
        public bool IsReleased { get { return (driver != null && driver.NdisApi != null && driver.NdisApi.Released); } }
        public string SerialNumber { get { return driver.SerialNumber; } }

        public bool IsNdisPortAvailable { get { return ndisPort != null; } }

        #region IPAddressReporting
        /// <summary>
        /// Created together in StartChecker and cleared together in StopChecker.
        /// </summary>
        private Thread cThread;
        private ManualResetEvent cStopEvent;

        #endregion
    }
}
