/*
 * Routes connection-profile operations to one of three transports: a pluggable WiFi component for
 * ConnectionProfileWirelessLan profiles, NdisDevice objects, or Windows RAS phonebook entries
 * reached through a RasApiBase wrapper for subclasses of ConnectionProfileRas. Each public method
 * checks the profile's runtime type and then picks the NDIS or RAS path from the device recorded
 * for that profile name in the devices table. Connect fills that table, and ReleaseProfile empties
 * it. Progress from RAS, NDIS and WiFi callbacks is turned into ConnectionState values and raised
 * through ConnectionModuleEvent, keyed by profile name. WiFi events are mapped back to a profile
 * through an SSID table. Before a modem dial, the RAS entry is rewritten and extra modem
 * initialisation AT commands are built from the profile's context, QoS and authentication
 * settings, while an outside dialer is suspended and resumed through two delegates.
 */
namespace ActiveSync
{
    using App.Contacts.Phone;
    using App.Contacts2;
    using App.Core;
    using App.Ndis;
    using App.Obex2;
    using App.Phonebook;
    using App.Storage;
    using ConnectionModel;
    using Quasato.Connection;
    using Quasato.WifiModule;
    using Quasato.WifiModule.Exception;
    using Quasato.WifiModule.Information;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using ConnectionState2 = Quasato.Connection.ConnectionProfile.ConnectionState2;

    /// <summary>
    /// Holds one RAS wrapper and at most one WiFi component for its whole life, and implements
    /// IDisposable with a finalizer as a fallback. Callers construct it, subscribe to
    /// ConnectionModuleEvent, then call Add or Set, Connect, the query methods, Disconnect or
    /// ReleaseProfile, and finally Dispose. All profile matching is done by name or SSID. None of
    /// the profile objects are kept here except WiFi profiles, which are kept in wifiProfiles.
    /// </summary>
    internal class ConnectionModule : IDisposable
    {
        /// <summary>
        /// Called with a modem's serial number and a by-reference flag that is always passed as
        /// true and never read back. GetExtraInitializationCommands and ConnectRas call it before
        /// they work with the modem, and only when it is set.
        /// </summary>
        protected ModemDevice.AttachCheckHandler SuspendDialerHandler;
        /// <summary>
        /// The resume counterpart, called in the finally block of GetExtraInitializationCommands
        /// and in ReleaseDevice for ModemDevice entries. ConnectRas itself never calls it, so a
        /// dialer suspended for a dial stays suspended until that profile's device is released.
        /// </summary>
        protected ModemDevice.AttachCheckHandler ResumeDialerHandler = null;
        /// <summary>
        /// Assigned once in the constructor, either from the class factory or as a new
        /// RasApiWrapper. It is therefore non-null after construction, and the RAS branches that
        /// test it go on to their RAS or NDIS work.
        /// </summary>
        private RasApiBase rasApi = null;
        /// <summary>
        /// Null when WiFi was not requested, no component was found, its Initialize returned 2, it
        /// threw ApplicationException, or after Dispose. Every WiFi path tests it before use.
        /// </summary>
        private IWifi wifi = null;
        /// <summary>
        /// Set when OnWifiEvent sees WifiEstablished, and used by GetWifiStatistics as the start of
        /// ConnectDuration. There is one value per module, not one per profile.
        /// </summary>
        private DateTime wifiConnectTime;
        /// <summary>
        /// Traffic counters taken at the first GetWifiStatistics call after construction or after a
        /// WifiDeAssociated event. Later calls report bytes relative to this snapshot, and setting
        /// it back to null starts a new baseline.
        /// </summary>
        private ConnectionStatistics2 wifiStatisticsBase;
        /// <summary>
        /// Backing delegate for ConnectionModuleEvent. It is changed only inside the synchronized
        /// add and remove accessors and is invoked through OnConnectionModuleEvent.
        /// </summary>
        private EventHandler<App.Contacts2.ConnectionStateEventArgs> connectionModuleEvent = null;
        /// <summary>
        /// Backing delegate for NetworkDeviceDetectedEvent. It is fed only by
        /// OnNetworkDeviceDetected, which forwards detections from the WiFi component.
        /// </summary>
        private EventHandler<Quasato.Connection.NetworkDeviceDetectedEventArgs> networkDeviceDetectedEvent = null;
        /// <summary>
        /// Maps an SSID string to the ConnectionProfileWirelessLan last connected with that SSID.
        /// ConnectWifi fills it. OnWifiEvent uses it to turn an event's SSID into a profile name,
        /// and CompareWifiProfile and IsWifiConnected use it to decide whether a profile is the
        /// active one.
        /// </summary>
        private Hashtable wifiProfiles = new Hashtable();
        /// <summary>
        /// Maps a profile name to the device object given at connect time: an NdisDevice, a
        /// ModemDevice or a WiFi DeviceInfo. FindDevice lookups here decide whether RAS-type
        /// profiles take the NDIS or the RAS path. An entry is removed only by ReleaseDevice, and
        /// the key comparison is case-sensitive.
        /// </summary>
        private Hashtable devices = new Hashtable();

        public ModemDevice.AttachCheckHandler SuspendDialer
        {
            get
            {
                return this.SuspendDialerHandler;
            }
            set
            {
                this.SuspendDialerHandler = value;
            }
        }

        public ModemDevice.AttachCheckHandler ResumeDialer
        {
            get
            {
                return this.ResumeDialerHandler;
            }
            set
            {
                this.ResumeDialerHandler = value;
            }
        }

        /// <summary>
        /// Returns the raw component, or null under the same conditions that make
        /// IsWiFiComponentInstalled false.
        /// </summary>
        public IWifi GetWiFiInterface
        {
            get
            {
                return this.wifi;
            }
        }

        /// <summary>
        /// True only while a WiFi component was obtained and accepted in InitWifiComponent and
        /// Dispose has not yet released it.
        /// </summary>
        public bool IsWiFiComponentInstalled
        {
            get
            {
                return (this.wifi != null);
            }
        }

        public event EventHandler<App.Contacts2.ConnectionStateEventArgs> ConnectionModuleEvent
        {
            // MethodImplOptions.Synchronized on an instance accessor locks the instance itself, so
            // adding and removing handlers are serialized with each other and with any other
            // synchronized member of this object.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.connectionModuleEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.connectionModuleEvent -= value;
            }
        }

        public event EventHandler<Quasato.Connection.NetworkDeviceDetectedEventArgs> NetworkDeviceDetectedEvent
        {
            // Locked the same way as ConnectionModuleEvent, so concurrent subscription from
            // several threads cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.networkDeviceDetectedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.networkDeviceDetectedEvent -= value;
            }
        }

        /// <summary>
        /// Sets up the RAS layer first, then the two state-event subscriptions, and only then the
        /// optional WiFi component. If WiFi is disabled or fails, the module still serves RAS and
        /// NDIS profiles, and WiFi profiles then report failure or not-connected instead of
        /// throwing.
        /// </summary>
        public ConnectionModule(bool enableWifi)
        {
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.Warning("ConnectionModule component is initializing.");
            }
            // A RAS component named in the program's class-factory table takes the place of
            // rasapi32 where the program is given one.
            this.rasApi = SAF.ClassFactory.ClassFactory.GetFactory("WPII-RAS-Component") as RasApiBase;
            if (this.rasApi == null)
            {
                this.rasApi = new RasApiWrapper();
            }
            // Every RAS progress notification, including those for dials started in ConnectRas,
            // reaches callers only through this handler. Subscribing before any dial means early
            // states are not missed.
            this.rasApi.RasApiEvent += new EventHandler<RasConnectionStateEventArgs>(this.OnRasStateChanged);
            // s_NdisEvent is static, so this subscription is process-wide: each constructed module
            // receives every NDIS state change and raises it on its own ConnectionModuleEvent
            // under the profile name carried by the event.
            NdisDevice.s_NdisEvent += new EventHandler<ConnectionModel.ConnectionStateEventArgs>(this.OnNdisStateChanged);
            // When false, wifi stays null. Connect then raises Failed for WiFi profiles,
            // IsConnected returns false, and Disconnect and Add skip them without error.
            if (enableWifi)
            {
                this.InitWifiComponent();
            }
            else if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.Error("WIFI Component was not requested.");
            }
        }

        /// <summary>
        /// Passes false, and ReleaseResources does all of its work under the disposing branch, so
        /// finalization itself releases nothing.
        /// </summary>
        ~ConnectionModule()
        {
            this.ReleaseResources(false);
        }

        /// <summary>
        /// Releases the WiFi component and disconnects each recorded device, then stops the
        /// finalizer from running the same path again.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseResources(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns null when no device is recorded under the name. A null name makes
        /// Hashtable.ContainsKey throw ArgumentNullException. Keys use default string equality, so
        /// "Office" and "office" are different entries here, although RAS active connections are
        /// matched case-insensitively elsewhere.
        /// </summary>
        protected IDeviceConnection FindDevice(string name)
        {
            if (this.devices.ContainsKey(name))
            {
                return (IDeviceConnection)this.devices[name];
            }
            return null;
        }

        /// <summary>
        /// Protected and virtual so that derived modules can add their own cleanup. With disposing
        /// false the method does nothing.
        /// </summary>
        protected virtual void ReleaseResources(bool disposing)
        {
            if (disposing)
            {
                if (this.wifi != null)
                {
                    // Same platform test as InitWifiComponent, so WzcUnhook is called exactly
                    // where WzcHook was called. Major version 5 together with IsWinXPOrAbove
                    // selects NT 5.x systems at XP level or above, which leaves out Windows 2000
                    // (5.0) and NT 6 and later.
                    if ((Environment.OSVersion.Platform == PlatformID.Win32NT) &&
                        (Environment.OSVersion.Version.Major == 5) &&
                        PlatformInfo.IsWinXPOrAbove)
                    {
                        if (ConnectionManager.Logger != null)
                        {
                            ConnectionManager.Logger.Warning("EventsHandlerWifi: Start WZC services");
                        }
                        this.wifi.WzcUnhook();
                    }
                    this.wifi.Dispose();
                    this.wifi = null;
                }
                // Each recorded device is disconnected, but entries stay in the table and the
                // resume delegate is not called, unlike in ReleaseDevice.
                foreach (IDeviceConnection device in this.devices.Values)
                {
                    device.Disconnect();
                }
            }
        }

        /// <summary>
        /// Obtains the component from its factory key and initializes it with the application
        /// directory. On suitable systems it hooks WZC, scans every wireless adapter once, and then
        /// attaches the association and device-detection handlers. Any failure before the hook
        /// leaves wifi null, which disables every WiFi path in the module.
        /// </summary>
        private void InitWifiComponent()
        {
            ArrayList list;
            try
            {
                this.wifi = GetIWifi.GetInstance("WPII-WiFi-Component");
                if (this.wifi != null)
                {
                    // The base directory is passed with leading and trailing backslashes trimmed,
                    // so "C:\App\" becomes "C:\App". An Initialize result of 2 is treated as
                    // failure and the reference is dropped.
                    if (this.wifi.Initialize(AppDomain.CurrentDomain.BaseDirectory.Trim(new char[] { '\\' })) == 2L)
                    {
                        if (ConnectionManager.Logger != null)
                        {
                            ConnectionManager.Logger.Debug("WPII-WiFi-Component initialization failed.");
                        }
                        this.wifi = null;
                    }
                }
                else if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("Componant 'WPII-WiFi-Component' not found.");
                }
            }
            catch (ApplicationException exception)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug(exception.Message);
                }
                this.wifi = null;
            }
            if (this.wifi != null)
            {
                // The hook is made only on NT 5.x systems at XP level or above. ReleaseResources
                // repeats this test to undo it.
                if ((Environment.OSVersion.Platform == PlatformID.Win32NT) &&
                    (Environment.OSVersion.Version.Major == 5) &&
                    PlatformInfo.IsWinXPOrAbove)
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning("EventsHandlerWifi: Stop WZC services");
                    }
                    this.wifi.WzcHook();
                }
                list = null;
                try
                {
                    // A WifiException here only leaves list null. That is logged as "No adapter
                    // available", initialization continues without a scan, and the handlers below
                    // are still attached.
                    list = this.wifi.GetAdapterList();
                }
                catch (WifiException exception2)
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Debug(exception2.Message);
                    }
                }
                if (list != null)
                {
                    // Scan is called once for each adapter that reports IsWirelessAdapter. Other
                    // adapters in the list are skipped.
                    foreach (AdapterInfo info in list)
                    {
                        if (info.IsWirelessAdapter)
                        {
                            this.wifi.Scan(info);
                        }
                    }
                }
                else if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Error("No adapter available");
                }
                // The component exposes its callbacks as delegate-typed properties, so handlers
                // are chained with Delegate.Combine rather than +=. Association and de-association
                // results both go to OnWifiEvent, and these handlers are attached only after the
                // initial scans.
                this.wifi.AssociateResultComplete = (EventHandler<WifiEventArgs>) Delegate.Combine(this.wifi.AssociateResultComplete, new EventHandler<WifiEventArgs>(this.OnWifiEvent));
                this.wifi.DeAssociateResultComplete = (EventHandler<WifiEventArgs>) Delegate.Combine(this.wifi.DeAssociateResultComplete, new EventHandler<WifiEventArgs>(this.OnWifiEvent));
                // Detections go to OnNetworkDeviceDetected, which converts them to the
                // Connection-namespace event args and re-raises them to this module's subscribers.
                this.wifi.NetworkDeviceDetected = (EventHandler<Quasato.WifiModule.Exception.NetworkDeviceDetectedEventArgs>) Delegate.Combine(this.wifi.NetworkDeviceDetected, new EventHandler<Quasato.WifiModule.Exception.NetworkDeviceDetectedEventArgs>(this.OnNetworkDeviceDetected));
            }
        }

        /// <summary>
        /// Invokes subscribers synchronously on the calling thread. Handlers therefore run on
        /// whichever thread delivered the underlying RAS, NDIS or WiFi callback, or on the caller's
        /// thread for the Failed events raised inside Connect. With no subscribers the event is
        /// dropped.
        /// </summary>
        protected virtual void OnConnectionModuleEvent(App.Contacts2.ConnectionStateEventArgs e)
        {
            if (this.connectionModuleEvent != null)
            {
                this.connectionModuleEvent(this, e);
            }
        }

        /// <summary>
        /// Public release by profile. It disconnects the recorded device, resumes the dialer for
        /// modems and forgets the name, so later queries for this profile take the RAS path again.
        /// </summary>
        public void ReleaseProfile(ConnectionProfile profile)
        {
            ReleaseDevice(profile.Name);
        }

        /// <summary>
        /// Does nothing for a name that is not recorded. Otherwise it disconnects the device,
        /// resumes the dialer when the device is a ModemDevice, and removes the entry.
        /// OnRasStateChanged also calls it with the entry name resolved from a failing connection.
        /// </summary>
        protected void ReleaseDevice(string profileName)
        {
            if (this.devices.ContainsKey(profileName))
            {
                if (this.devices[profileName] is IDeviceConnection)
                {
                    IDeviceConnection device = this.devices[profileName] as IDeviceConnection;
                    if (device != null)
                    {
                        device.Disconnect();
                        // Only ModemDevice entries are handed back to the dialer, with their
                        // serial number. NDIS and WiFi entries are just disconnected.
                        if ((this.ResumeDialerHandler != null) && (device is ModemDevice))
                        {
                            ConnectionManager.Logger.WarningFormat("Resume the dialer for device {0}.", new object[] { ((ModemDevice) device).SerialNumber });
                            bool flag = true;
                            this.ResumeDialerHandler(((ModemDevice) device).SerialNumber, ref flag);
                        }
                    }
                }
                // The entry is removed whatever type the value had, so the next FindDevice for
                // this name returns null.
                this.devices.Remove(profileName);
            }
        }

        /// <summary>
        /// Only the exact type ConnectionProfileWirelessLan counts as WiFi, and it always returns
        /// false here, with or without a component. IsSubclassOf is strict, so a plain
        /// ConnectionProfileRas instance or any other unlisted type throws NotImplementedException.
        /// </summary>
        public bool IsDisconnected(ConnectionProfile profile)
        {
            Type type = profile.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                return false;
            }
            if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                IDeviceConnection device = this.FindDevice(profile.Name);
                // The NDIS check is used only when ConnectNdis has recorded an NdisDevice under
                // this name. No entry, or any other device type, falls through to the RAS check.
                if (device is NdisDevice)
                {
                    return this.IsNdisDisconnected(profile as ConnectionProfileRas);
                }
                return this.IsRasDisconnected(profile as ConnectionProfileRas);
            }
            throw new Quasato.Connection.NotImplementedException();
        }

        /// <summary>
        /// WiFi profiles are reported connected only when a component exists and IsWifiConnected
        /// confirms association. RAS-type profiles are routed by the recorded device, as in
        /// IsDisconnected.
        /// </summary>
        public bool IsConnected(ConnectionProfile profile)
        {
            Type type = profile.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                return ((this.wifi != null) && this.IsWifiConnected(profile as ConnectionProfileWirelessLan));
            }
            if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                IDeviceConnection device = this.FindDevice(profile.Name);
                if (device is NdisDevice)
                {
                    return this.IsNdisConnected(profile as ConnectionProfileRas);
                }
                return this.IsRasConnected(profile as ConnectionProfileRas);
            }
            throw new Quasato.Connection.NotImplementedException();
        }

        /// <summary>
        /// The device argument is read according to the profile kind: a DeviceInfo for WiFi, and an
        /// NdisDevice or ModemDevice for RAS types. A device of another type becomes null through
        /// the as casts. RAS and NDIS failures surface as exceptions, while WiFi failures surface
        /// only as Failed events.
        /// </summary>
        public void Connect(ConnectionProfile profileToConnect, IDeviceConnection device, bool setExtraInitializationCommands)
        {
            Type type = profileToConnect.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                if (this.wifi != null)
                {
                    this.ConnectWifi(profileToConnect as ConnectionProfileWirelessLan, device as DeviceInfo);
                }
                else
                {
                    // With no WiFi component the caller gets a Failed event carrying an
                    // explanatory message rather than an exception.
                    this.OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(ConnectionState.Failed, profileToConnect.Name, "Wifi component is not supported"));
                }
            }
            else if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                // The path is chosen here from the device passed in, not from the table. Later
                // calls choose it from the table, which ConnectNdis and ConnectRas fill with this
                // same device.
                if (device is NdisDevice)
                {
                    this.ConnectNdis(profileToConnect as ConnectionProfileRas, device as NdisDevice);
                }
                else
                {
                    // setExtraInitializationCommands is used only on this modem path. ConnectNdis
                    // ignores it.
                    this.ConnectRas(profileToConnect as ConnectionProfileRas, device as ModemDevice, setExtraInitializationCommands);
                }
            }
            else
            {
                throw new Quasato.Connection.NotImplementedException();
            }
        }

        /// <summary>
        /// The recorded device decides between NDIS and RAS. The entry is not removed here, so
        /// queries keep routing the same way until ReleaseProfile. WiFi profiles without a
        /// component return without any event.
        /// </summary>
        public void Disconnect(ConnectionProfile profileToDisconnect)
        {
            Type type = profileToDisconnect.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                if (this.wifi != null)
                {
                    this.DisconnectWifi(profileToDisconnect as ConnectionProfileWirelessLan);
                }
            }
            else if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                IDeviceConnection device = this.FindDevice(profileToDisconnect.Name);
                if (device is NdisDevice)
                {
                    this.DisconnectNdis(profileToDisconnect as ConnectionProfileRas);
                }
                else
                {
                    this.DisconnectRas(profileToDisconnect as ConnectionProfileRas);
                }
            }
            else
            {
                throw new Quasato.Connection.NotImplementedException();
            }
        }

        /// <summary>
        /// WiFi profiles go to RemoveWifiProfile even when no component is installed. RAS-type
        /// profiles have their phonebook entry deleted by name.
        /// </summary>
        public void Remove(ConnectionProfile profileToRemove)
        {
            Type type = profileToRemove.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                this.RemoveWifiProfile(profileToRemove as ConnectionProfileWirelessLan);
            }
            else if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                this.RemoveRasProfile(profileToRemove as ConnectionProfileRas);
            }
            else
            {
                throw new Quasato.Connection.NotImplementedException();
            }
        }

        /// <summary>
        /// For RAS types this creates the phonebook entry with newProfile true, which first deletes
        /// an existing entry of the same name unless it is a VPN entry not created by this code.
        /// VPN profiles take their device from the system device list, so the device argument
        /// matters only for modem entries.
        /// </summary>
        public void Add(ConnectionProfile profileToAdd, IDeviceConnection device)
        {
            Type type = profileToAdd.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                if (this.wifi != null)
                {
                    this.SaveWifiProfile(profileToAdd as ConnectionProfileWirelessLan, true);
                }
            }
            else if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                this.SetRasProfile(profileToAdd as ConnectionProfileRas, device as ModemDevice, true);
            }
            else
            {
                throw new Quasato.Connection.NotImplementedException();
            }
        }

        /// <summary>
        /// Rewrites an existing RAS entry: SetRasProfile with newProfile false throws
        /// NotExistingException when no entry has this name. WiFi profiles return at once.
        /// </summary>
        public void Set(ConnectionProfile profileToSet, IDeviceConnection device)
        {
            Type type = profileToSet.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                return;
            }
            if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                this.SetRasProfile(profileToSet as ConnectionProfileRas, device as ModemDevice, false);
            }
            else
            {
                throw new Quasato.Connection.NotImplementedException();
            }
        }

        /// <summary>
        /// RAS entries are renamed in the phonebook. The devices table stays keyed by the old name.
        /// WiFi profiles return at once.
        /// </summary>
        public void Rename(ConnectionProfile profileToRename, string newName)
        {
            Type type = profileToRename.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                return;
            }
            if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                this.RenameRasProfile(profileToRename as ConnectionProfileRas, newName);
            }
            else
            {
                throw new Quasato.Connection.NotImplementedException();
            }
        }

        /// <summary>
        /// Returns 0 when the stored state matches the profile and nonzero otherwise. WiFi without
        /// a component gives 0. WiFi with a component can give -1, when no WiFi profile is
        /// registered, or 1, when a different one is.
        /// </summary>
        public int Compare(ConnectionProfile profileToCompare)
        {
            Type type = profileToCompare.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                if (this.wifi != null)
                {
                    return this.CompareWifiProfile(profileToCompare as ConnectionProfileWirelessLan);
                }
                return 0;
            }
            if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                return this.CompareRasProfile(profileToCompare as ConnectionProfileRas);
            }
            throw new Quasato.Connection.NotImplementedException();
        }

        /// <summary>
        /// WiFi profiles always give an empty string. RAS-type profiles give the NDIS device's
        /// address or the RAS projected address, and an empty string when none is found.
        /// </summary>
        public string GetIpAddress(ConnectionProfile profile)
        {
            Type type = profile.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                return "";
            }
            if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                IDeviceConnection device = this.FindDevice(profile.Name);
                if (device is NdisDevice)
                {
                    return this.GetNdisIpAddress(profile as ConnectionProfileRas);
                }
                return this.GetRasIpAddress(profile as ConnectionProfileRas);
            }
            throw new Quasato.Connection.NotImplementedException();
        }

        /// <summary>
        /// statistics is null only for WiFi without a component. Every other path hands back a
        /// ConnectionStatistics2 object, whose counters are zero when the result is false.
        /// </summary>
        public bool GetStatistics(ConnectionProfile profile, out ConnectionStatistics2 statistics)
        {
            Type type = profile.GetType();
            if (type == typeof(ConnectionProfileWirelessLan))
            {
                if (this.wifi != null)
                {
                    return this.GetWifiStatistics(profile as ConnectionProfileWirelessLan, out statistics);
                }
                statistics = null;
                return false;
            }
            if (type.IsSubclassOf(typeof(ConnectionProfileRas)) && (this.rasApi != null))
            {
                IDeviceConnection device = this.FindDevice(profile.Name);
                if (device is NdisDevice)
                {
                    return this.GetNdisStatistics(profile as ConnectionProfileRas, out statistics);
                }
                return this.GetRasStatistics(profile as ConnectionProfileRas, out statistics);
            }
            throw new Quasato.Connection.NotImplementedException();
        }

        /// <summary>
        /// Returns null when enumerating the phonebook fails or yields no array. Otherwise it
        /// returns a list, possibly empty, holding only the entries whose Type is RASET_Vpn.
        /// </summary>
        public IList<ConnectionProfileVPN> GetVpnProfiles()
        {
            IList<ConnectionProfileVPN> list = null;
            RasApiBase.EntryIdentifier[] entryArray;
            if ((this.rasApi.EnumEntries(null, out entryArray) == 0) && (entryArray != null))
            {
                list = new List<ConnectionProfileVPN>();
                foreach (RasApiBase.EntryIdentifier ras_entry_name in entryArray)
                {
                    RasApiBase.PhoneBookEntry info = new RasApiBase.PhoneBookEntry();
                    this.rasApi.GetEntryProperties(null, ras_entry_name.EntryName, ref info);
                    if (info.Type == RasApiBase.EntryType.RASET_Vpn)
                    {
                        // Conversion fills the VPN-specific NetworkName and NetworkType from the
                        // entry's device and strategy, as described at
                        // ConvertRasEntryToProfileVpn.
                        ConnectionProfileVPN item = ConvertRasEntryToProfileVpn(info);
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Names are matched case-insensitively with the invariant culture. The loop does not stop
        /// at the first match, so the last matching connection decides the result. For example,
        /// with active connections "Office" and "OFFICE", the second one's projected address is
        /// returned, or an empty string if its lookup fails, even when the first one succeeded.
        /// </summary>
        protected string GetRasIpAddress(ConnectionProfileRas rasProfile)
        {
            string ipAddress = "";
            RasApiBase.ActiveConnection[] rasActiveConnectionArray = null;
            if ((this.rasApi.EnumActiveConnections(out rasActiveConnectionArray) == 0) && (rasActiveConnectionArray != null))
            {
                foreach (RasApiBase.ActiveConnection rasActiveConnection in rasActiveConnectionArray)
                {
                    if (string.Compare(rasActiveConnection.ProfileName, rasProfile.Name, true, CultureInfo.InvariantCulture) != 0)
                    {
                        continue;
                    }
                    if (this.rasApi.GetProjectedIpAddress(rasActiveConnection.Handle, out ipAddress) != 0)
                    {
                        ipAddress = "";
                    }
                }
            }
            return ipAddress;
        }

        /// <summary>
        /// Reads the address from the recorded NdisDevice. It returns an empty string when no
        /// NdisDevice is recorded under the profile name.
        /// </summary>
        protected string GetNdisIpAddress(ConnectionProfileRas rasProfile)
        {
            string ipAddress = "";
            IDeviceConnection deviceFromProfile = this.FindDevice(rasProfile.Name);
            if (deviceFromProfile is NdisDevice)
            {
                ipAddress = ((NdisDevice) deviceFromProfile).GetIpAddress();
            }
            return ipAddress;
        }

        /// <summary>
        /// Returns true with the counters of the first active connection whose name matches
        /// case-insensitively and whose statistics call succeeds. If there is none, it returns
        /// false, and the out object keeps its zero defaults.
        /// </summary>
        protected bool GetRasStatistics(ConnectionProfileRas rasProfile, out ConnectionStatistics2 statistics)
        {
            statistics = new ConnectionStatistics2();
            RasApiBase.ActiveConnection[] rasActiveConnectionArray;
            if ((this.rasApi.EnumActiveConnections(out rasActiveConnectionArray) == 0) && (rasActiveConnectionArray != null))
            {
                foreach (RasApiBase.ActiveConnection rasActiveConnection in rasActiveConnectionArray)
                {
                    RasApiBase.ConnectionStats statistics2;
                    if ((string.Compare(rasActiveConnection.ProfileName, rasProfile.Name, true, CultureInfo.InvariantCulture) == 0) &&
                        (this.rasApi.GetConnectionStatistics(rasActiveConnection.Handle, out statistics2) == 0) && (statistics2 != null))
                    {
                        statistics.BytesReceived = statistics2.BytesReceived;
                        statistics.BytesTransmitted = statistics2.BytesTransmitted;
                        statistics.ConnectDuration = statistics2.ConnectDuration;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true whenever an NdisDevice is recorded under the name. If that device's own
        /// GetStatistics reports false, the counters stay zero. The device fills a
        /// ConnectionModel.ConnectionStatistics2, and its three fields are copied into this
        /// module's nested type.
        /// </summary>
        protected bool GetNdisStatistics(ConnectionProfileRas rasProfile, out ConnectionStatistics2 statistics)
        {
            statistics = new ConnectionStatistics2();
            IDeviceConnection deviceFromProfile = this.FindDevice(rasProfile.Name);
            if (deviceFromProfile is NdisDevice)
            {
                ConnectionModel.ConnectionStatistics2 stat;
                if (((NdisDevice) deviceFromProfile).GetStatistics(out stat))
                {
                    statistics.BytesReceived = stat.BytesReceived;
                    statistics.BytesTransmitted = stat.BytesTransmitted;
                    statistics.ConnectDuration = stat.ConnectDuration;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts an NDIS state into a ConnectionState and raises it under the profile name the
        /// event carries, always with empty error text. Opening becomes PreparingDevice, Connecting
        /// becomes Dialing, and the three remaining states map to their namesakes. Any other value
        /// stays Unknown and raises nothing.
        /// </summary>
        internal void OnNdisStateChanged(object sender, ConnectionModel.ConnectionStateEventArgs args)
        {
            string profileName = "";
            ConnectionState state = ConnectionState.Unknown;
            profileName = args.ProfileName;
            switch (args.ConnectionState)
            {
                case ConnectionState2.Opening:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(profileName + ": NdisOpening");
                    }
                    state = ConnectionState.PreparingDevice;
                    break;

                case ConnectionState2.Connecting:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(profileName + ": NdisConnecting");
                    }
                    state = ConnectionState.Dialing;
                    break;

                case ConnectionState2.Connected:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(profileName + ": NdisConnected");
                    }
                    state = ConnectionState.Connected;
                    break;

                case ConnectionState2.Disconnected:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(profileName + ": NdisDisconnected");
                    }
                    state = ConnectionState.Disconnected;
                    break;

                case ConnectionState2.Disconnecting:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(profileName + ": NdisDisconning");
                    }
                    state = ConnectionState.Disconnecting;
                    break;
            }
            if (state != ConnectionState.Unknown)
            {
                this.OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(state, profileName, ""));
            }
        }

        /// <summary>
        /// Converts RAS progress into ConnectionState events named after the phonebook entry, then
        /// overrides the state to Failed whenever the event carries an error code.
        /// </summary>
        internal void OnRasStateChanged(object sender, RasConnectionStateEventArgs args)
        {
            string deviceName = "";
            string errorText = "";
            // A zero handle leaves the name empty. The event is then raised with an empty profile
            // name, and ReleaseDevice looks up "".
            if (args.RasConnHandle != IntPtr.Zero)
            {
                // The entry name is the profile name, because SetRasProfile writes each entry
                // under rasProfileToSet.Name. That is what lets this name serve as the event's
                // profile name and as the key for ReleaseDevice.
                this.rasApi.GetConnectionEntryName(args.RasConnHandle, out deviceName);
            }
            ConnectionState state = ConnectionState.Unknown;
            // RasDeviceConnected and RasAllDevicesConnected both map to ConnectionEstablished. RAS
            // states not listed here stay Unknown and raise nothing unless an error code is
            // present.
            switch (args.State)
            {
                case RasApiBase.RasConnectionState.RasOpenPort:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(deviceName + ": RasOpenPort");
                    }
                    state = ConnectionState.OpeningCommunicationPort;
                    break;

                case RasApiBase.RasConnectionState.RasPortOpened:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(deviceName + ": RasPortOpened");
                    }
                    state = ConnectionState.PreparingDevice;
                    break;

                case RasApiBase.RasConnectionState.RasConnectDevice:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(deviceName + ": RasConnectDevice");
                    }
                    state = ConnectionState.Dialing;
                    break;

                case RasApiBase.RasConnectionState.RasDeviceConnected:
                case RasApiBase.RasConnectionState.RasAllDevicesConnected:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(deviceName + ": Ras(All)DevicesConnected");
                    }
                    state = ConnectionState.ConnectionEstablished;
                    break;

                case RasApiBase.RasConnectionState.RasAuthenticate:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(deviceName + ": RasAuthenticate");
                    }
                    state = ConnectionState.Authenticating;
                    break;

                case RasApiBase.RasConnectionState.RasAuthenticated:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(deviceName + ": RasAuthenticated");
                    }
                    state = ConnectionState.Authenticated;
                    break;

                case RasApiBase.RasConnectionState.RasConnected:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(deviceName + ": RasConnected");
                    }
                    state = ConnectionState.Connected;
                    break;

                case RasApiBase.RasConnectionState.RasDisconnected:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Warning(deviceName + ": RasDisconnected");
                    }
                    state = ConnectionState.Disconnected;
                    break;
            }
            // A nonzero code replaces whatever state was mapped with Failed, and first releases
            // the device: it is disconnected, the dialer is resumed for modems, and the table
            // entry is dropped. The text comes from GetErrorString only when that call returns 0,
            // otherwise it stays empty. Because Failed is never Unknown, every error produces an
            // event.
            if (args.ErrorCode != 0)
            {
                if (deviceName != null)
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Debug(string.Format("RAS Error: {0}, call ReleaseDevice({1}).", args.ErrorCode, deviceName));
                    }
                    this.ReleaseDevice(deviceName);
                }
                state = ConnectionState.Failed;
                string pszErrorString = "";
                if (this.rasApi.GetErrorString(args.ErrorCode, out pszErrorString) == 0)
                {
                    errorText = pszErrorString;
                }
            }
            if (state != ConnectionState.Unknown)
            {
                this.OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(state, deviceName, errorText));
            }
        }

        /// <summary>
        /// Asks the static NdisDevice registry by name and does not consult this module's table.
        /// </summary>
        protected bool IsNdisDisconnected(ConnectionProfileRas rasProfile)
        {
            if (NdisDevice.IsProfileReleased(rasProfile.Name))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The result of FindConnectionHandle is ignored, and only the handle decides. A zero
        /// handle or an invalid-handle status counts as disconnected. A successful status counts as
        /// connected only when its state is RasConnected. Any other outcome counts as disconnected,
        /// so a connection still authenticating reports true here while IsRasConnected may also
        /// report true for it.
        /// </summary>
        protected bool IsRasDisconnected(ConnectionProfileRas rasProfile)
        {
            IntPtr handle;
            this.rasApi.FindConnectionHandle(rasProfile.Name, out handle);
            if (handle != IntPtr.Zero)
            {
                RasApiBase.DeviceStatus ras_conn_status;
                RasApiBase.RasErrorCode result = this.rasApi.GetConnectionStatus(handle, out ras_conn_status);
                if (result == RasApiBase.RasErrorCode.RasError_Invalid_Handle)
                {
                    return true;
                }
                if ((result == RasApiBase.RasErrorCode.RasError_Success) && (ras_conn_status.State == RasApiBase.RasConnectionState.RasConnected))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Like IsNdisDisconnected, this asks the static NdisDevice registry by profile name.
        /// </summary>
        protected bool IsNdisConnected(ConnectionProfileRas rasProfile)
        {
            if (NdisDevice.IsProfileConnected(rasProfile.Name))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as an active connection with a case-insensitively matching name is
        /// listed, whatever its dial state. The status is fetched only for logging.
        /// </summary>
        protected bool IsRasConnected(ConnectionProfileRas rasProfile)
        {
            RasApiBase.ActiveConnection[] rasActiveConnectionArray;
            if ((this.rasApi.EnumActiveConnections(out rasActiveConnectionArray) == 0) && (rasActiveConnectionArray != null))
            {
                foreach (RasApiBase.ActiveConnection rasActiveConnection in rasActiveConnectionArray)
                {
                    if (string.Compare(rasActiveConnection.ProfileName, rasProfile.Name, true, CultureInfo.InvariantCulture) == 0)
                    {
                        RasApiBase.DeviceStatus ras_conn_status;
                        this.rasApi.GetConnectionStatus(rasActiveConnection.Handle, out ras_conn_status);
                        if (ras_conn_status != null)
                        {
                            ConnectionManager.Logger.WarningFormat("IsConnectedProfileRas: {0} / {1}.", new object[] { rasActiveConnection.ProfileName, ras_conn_status.State });
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The comparison entry comes from ConvertProfileRasToRasEntry, which leaves DeviceName,
        /// DeviceType and VpnStrategy unset, whereas SetRasProfile fills those before saving.
        /// </summary>
        protected int CompareRasProfile(ConnectionProfileRas rasProfileToCompare)
        {
            if (this.RasProfileExists(rasProfileToCompare))
            {
                RasApiBase.PhoneBookEntry entryToCompare = ConvertProfileRasToRasEntry(rasProfileToCompare);
                // A 1 is returned when EntryPropertiesDiffer reports a difference, and 0 when it
                // does not. A missing entry also returns 1, after logging.
                if (this.rasApi.EntryPropertiesDiffer(null, rasProfileToCompare.Name, entryToCompare))
                {
                    return 1;
                }
                return 0;
            }
            ConnectionManager.Logger.Error("CompareProfileRas: not existing: " + rasProfileToCompare.Name);
            return 1;
        }

        /// <summary>
        /// Shared by CompareRasProfile, ConnectRas and RenameRasProfile. SetRasProfile runs the
        /// same probe inline because it also needs to tell the other results apart.
        /// </summary>
        protected bool RasProfileExists(ConnectionProfileRas rasProfileToCheck)
        {
            // Existence is probed through ValidateEntryName, and only a RasError_Already_Exists result
            // counts as "exists". Every other result, including success, reports false.
            RasApiBase.RasErrorCode result = this.rasApi.ValidateEntryName(null, rasProfileToCheck.Name);
            return (result == RasApiBase.RasErrorCode.RasError_Already_Exists);
        }

        /// <summary>
        /// Asks the recorded NdisDevice to drop its active profile and does nothing when none is
        /// recorded. The table entry is kept.
        /// </summary>
        protected void DisconnectNdis(ConnectionProfileRas rasProfileToDisconnect)
        {
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.Warning("Disconnecting Ras Profile " + rasProfileToDisconnect.Name);
            }
            IDeviceConnection deviceFromProfile = this.FindDevice(rasProfileToDisconnect.Name);
            if (deviceFromProfile is NdisDevice)
            {
                ((NdisDevice) deviceFromProfile).DisconnectActiveProfile();
            }
        }

        /// <summary>
        /// Hangs up every active connection whose name matches case-insensitively, and ignores the
        /// HangUp results. The device entry and the dialer suspension remain until ReleaseProfile.
        /// </summary>
        protected void DisconnectRas(ConnectionProfileRas rasProfileToDisconnect)
        {
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.Warning("Disconnecting Ras Profile " + rasProfileToDisconnect.Name);
            }
            RasApiBase.ActiveConnection[] rasActiveConnectionArray;
            bool hungUp = false;
            if ((this.rasApi.EnumActiveConnections(out rasActiveConnectionArray) == 0) && (rasActiveConnectionArray != null))
            {
                foreach (RasApiBase.ActiveConnection rasActiveConnection in rasActiveConnectionArray)
                {
                    if (string.Compare(rasActiveConnection.ProfileName, rasProfileToDisconnect.Name, true, CultureInfo.InvariantCulture) == 0)
                    {
                        this.rasApi.HangUp(rasActiveConnection.Handle);
                        hungUp = true;
                    }
                }
            }
            // The fallback runs when enumeration failed or found no match. It looks the handle up
            // by entry name and hangs up only when that lookup returns 0.
            if (!hungUp)
            {
                IntPtr handle;
                if (this.rasApi.FindConnectionHandle(rasProfileToDisconnect.Name, out handle) == 0)
                {
                    this.rasApi.HangUp(handle);
                }
            }
        }

        /// <summary>
        /// Builds the extra modem initialisation string for a dial. Order: suspend the dialer,
        /// reserve the device with EnsureRasCommand, apply and collect the command parts, release
        /// with ReleaseRasCommand, resume the dialer. It returns null when nothing was collected.
        /// For GPRS-type profiles it also writes LocalPhoneNumber onto the profile. Any exception
        /// is logged and rethrown after both cleanup steps run.
        /// </summary>
        public string GetExtraInitializationCommands(ConnectionProfileRas rasProfileToConnect, ModemDevice device)
        {
            StringBuilder builder = new StringBuilder();
            try
            {
                bool flag2;
                string separator;
                // Suspension depends only on SuspendDialerHandler being set. The resume in the
                // outer finally depends only on ResumeDialerHandler, so either can run without the
                // other.
                if (this.SuspendDialerHandler != null)
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("GetExtraInitializationCommands: Suspend the dialer for device {0}.", new object[] { device.SerialNumber });
                    }
                    flag2 = true;
                    this.SuspendDialerHandler(device.SerialNumber, ref flag2);
                }
                // Paired with ReleaseRasCommand in the inner finally, which runs before the outer
                // finally. The device is therefore released before the dialer is resumed, even
                // when building throws.
                device.EnsureRasCommand();
                try
                {
                    // The device's own extra command, when non-empty, always comes first in the
                    // result.
                    if (device.GetExtraInitCommand().Length > 0)
                    {
                        builder.Append(device.GetExtraInitCommand());
                    }
                    // Both values are read once and shared by the GPRS and GSM branches. The
                    // separator is placed only between non-empty parts.
                    bool extendedCommands = device.UsesExtendedInitCommands();
                    separator = device.GetInitCommandSeparator();
                    ConnectionProfileUmtsEdgeGprs gprs = rasProfileToConnect as ConnectionProfileUmtsEdgeGprs;
                    if ((rasProfileToConnect.GetType() == typeof(ConnectionProfileUmtsEdgeGprs)) || rasProfileToConnect.GetType().IsSubclassOf(typeof(ConnectionProfileUmtsEdgeGprs)))
                    {
                        if (gprs != null)
                        {
                            int contextId = 1;
                            bool searchingContext = true;
                            string contextCommand = "";
                            string minimumQosCommand = "";
                            string requestedQosCommand = "";
                            string requestedUmtsQosCommand = "";
                            string minimumUmtsQosCommand = "";
                            string authCommand = "";
                            string customCommand = "";
                            // Tries context ids 1 through 14 in turn. A GsmErrorException from
                            // either the Apply or the Build call moves on to the next id, and the
                            // first id where both succeed ends the search. For example, if ids 1
                            // and 2 throw and 3 succeeds, contextId is 3 and all QoS commands
                            // below use 3. The USE_CGDCONT_SHORT_CMD ini flag, default false, is
                            // read on every attempt.
                            while (searchingContext && (contextId < 15))
                            {
                                try
                                {
                                    device.ApplyContextParameters(device.IniSection.ReadBool("USE_CGDCONT_SHORT_CMD", false), contextId, gprs.AccessPointName, gprs.IPAddress, gprs.SoftwareCompression, gprs.IPHeaderCompression);
                                    contextCommand = device.BuildContextParameters(device.IniSection.ReadBool("USE_CGDCONT_SHORT_CMD", false), contextId, gprs.AccessPointName, gprs.IPAddress, gprs.SoftwareCompression, gprs.IPHeaderCompression);
                                    searchingContext = false;
                                }
                                catch (GsmErrorException)
                                {
                                    contextId++;
                                }
                            }
                            // If all fourteen ids fail, contextCommand stays empty and the rest of
                            // the setup goes on with id 1.
                            if (searchingContext)
                            {
                                contextId = 1;
                            }
                            // The local phone number written into the entry comes from the device.
                            // When DialsDefaultContext is true it is taken with -1 instead of the
                            // context id found above.
                            if (device.DialsDefaultContext())
                            {
                                // The number is stored on the caller's profile object. ConnectRas
                                // calls SetRasProfile after this method, and
                                // ConvertProfileRasToRasEntry copies LocalPhoneNumber into the
                                // phonebook entry, so the number written into the entry comes from
                                // here.
                                gprs.LocalPhoneNumber = device.GetDialNumber(-1);
                            }
                            else
                            {
                                gprs.LocalPhoneNumber = device.GetDialNumber(contextId);
                            }
                            // Each setting calls Apply and then Build with identical arguments. A
                            // GsmErrorException from either one is logged and leaves that part
                            // empty, and the remaining settings are still tried.
                            try
                            {
                                device.ApplyMinimumQos(contextId, gprs.MinimumQualityOfService.Precedence, gprs.MinimumQualityOfService.Delay, gprs.MinimumQualityOfService.Reliability, gprs.MinimumQualityOfService.Peak, gprs.MinimumQualityOfService.Mean);
                                minimumQosCommand = device.BuildMinimumQos(contextId, gprs.MinimumQualityOfService.Precedence, gprs.MinimumQualityOfService.Delay, gprs.MinimumQualityOfService.Reliability, gprs.MinimumQualityOfService.Peak, gprs.MinimumQualityOfService.Mean);
                            }
                            catch (GsmErrorException exception)
                            {
                                Log.LogError("{0} {1}", new object[] { exception.Message, exception.StackTrace });
                            }
                            try
                            {
                                device.ApplyRequestedQos(contextId, gprs.RequestedQualityOfService.Precedence, gprs.RequestedQualityOfService.Delay, gprs.RequestedQualityOfService.Reliability, gprs.RequestedQualityOfService.Peak, gprs.RequestedQualityOfService.Mean);
                                requestedQosCommand = device.BuildRequestedQos(contextId, gprs.RequestedQualityOfService.Precedence, gprs.RequestedQualityOfService.Delay, gprs.RequestedQualityOfService.Reliability, gprs.RequestedQualityOfService.Peak, gprs.RequestedQualityOfService.Mean);
                            }
                            catch (GsmErrorException exception2)
                            {
                                Log.LogError("{0} {1}", new object[] { exception2.Message, exception2.StackTrace });
                            }
                            // The UMTS (R99) QoS commands are built only when HasUmtsQos is
                            // true. Otherwise their parts stay empty and are skipped when joining.
                            if (device.HasUmtsQos())
                            {
                                try
                                {
                                    device.ApplyRequestedUmtsQos(contextId, gprs.RequestedQualityOfServiceR99.TrafficClass, gprs.RequestedQualityOfServiceR99.MaximumBitrateUpload, gprs.RequestedQualityOfServiceR99.MaximumBitrateDownload, gprs.RequestedQualityOfServiceR99.GuaranteedBitrateUpload, gprs.RequestedQualityOfServiceR99.GuaranteedBitrateDownload, gprs.RequestedQualityOfServiceR99.DeliveryOrder, gprs.RequestedQualityOfServiceR99.MaximumSduSize, gprs.RequestedQualityOfServiceR99.SduErrorRatio, gprs.RequestedQualityOfServiceR99.ResidualBitErrorRatio, gprs.RequestedQualityOfServiceR99.DeliveryOfErroneousSdus, gprs.RequestedQualityOfServiceR99.TransferDelay, gprs.RequestedQualityOfServiceR99.TrafficHandlingPriority);
                                    requestedUmtsQosCommand = device.BuildRequestedUmtsQos(contextId, gprs.RequestedQualityOfServiceR99.TrafficClass, gprs.RequestedQualityOfServiceR99.MaximumBitrateUpload, gprs.RequestedQualityOfServiceR99.MaximumBitrateDownload, gprs.RequestedQualityOfServiceR99.GuaranteedBitrateUpload, gprs.RequestedQualityOfServiceR99.GuaranteedBitrateDownload, gprs.RequestedQualityOfServiceR99.DeliveryOrder, gprs.RequestedQualityOfServiceR99.MaximumSduSize, gprs.RequestedQualityOfServiceR99.SduErrorRatio, gprs.RequestedQualityOfServiceR99.ResidualBitErrorRatio, gprs.RequestedQualityOfServiceR99.DeliveryOfErroneousSdus, gprs.RequestedQualityOfServiceR99.TransferDelay, gprs.RequestedQualityOfServiceR99.TrafficHandlingPriority);
                                }
                                catch (GsmErrorException exception3)
                                {
                                    Log.LogError("{0} {1}", new object[] { exception3.Message, exception3.StackTrace });
                                }
                                try
                                {
                                    device.ApplyMinimumUmtsQos(contextId, gprs.MinimumQualityOfServiceR99.TrafficClass, gprs.MinimumQualityOfServiceR99.MaximumBitrateUpload, gprs.MinimumQualityOfServiceR99.MaximumBitrateDownload, gprs.MinimumQualityOfServiceR99.GuaranteedBitrateUpload, gprs.MinimumQualityOfServiceR99.GuaranteedBitrateDownload, gprs.MinimumQualityOfServiceR99.DeliveryOrder, gprs.MinimumQualityOfServiceR99.MaximumSduSize, gprs.MinimumQualityOfServiceR99.SduErrorRatio, gprs.MinimumQualityOfServiceR99.ResidualBitErrorRatio, gprs.MinimumQualityOfServiceR99.DeliveryOfErroneousSdus, gprs.MinimumQualityOfServiceR99.TransferDelay, gprs.MinimumQualityOfServiceR99.TrafficHandlingPriority);
                                    minimumUmtsQosCommand = device.BuildMinimumUmtsQos(contextId, gprs.MinimumQualityOfServiceR99.TrafficClass, gprs.MinimumQualityOfServiceR99.MaximumBitrateUpload, gprs.MinimumQualityOfServiceR99.MaximumBitrateDownload, gprs.MinimumQualityOfServiceR99.GuaranteedBitrateUpload, gprs.MinimumQualityOfServiceR99.GuaranteedBitrateDownload, gprs.MinimumQualityOfServiceR99.DeliveryOrder, gprs.MinimumQualityOfServiceR99.MaximumSduSize, gprs.MinimumQualityOfServiceR99.SduErrorRatio, gprs.MinimumQualityOfServiceR99.ResidualBitErrorRatio, gprs.MinimumQualityOfServiceR99.DeliveryOfErroneousSdus, gprs.MinimumQualityOfServiceR99.TransferDelay, gprs.MinimumQualityOfServiceR99.TrafficHandlingPriority);
                                }
                                catch (GsmErrorException exception4)
                                {
                                    Log.LogError("{0} {1}", new object[] { exception4.Message, exception4.StackTrace });
                                }
                            }
                            try
                            {
                                // The auth value is a sum: PAP adds 1 and CHAP adds 2. Both give
                                // 3, and neither gives 0. The result is cast to DialUpSettings.PapChapMode.
                                int authProtocol = 0;
                                if (gprs.RequirePap)
                                {
                                    authProtocol++;
                                }
                                if (gprs.RequireChap)
                                {
                                    authProtocol += 2;
                                }
                                device.ApplyAuthMode((DialUpSettings.PapChapMode) authProtocol);
                                authCommand = device.GetAuthSettings((DialUpSettings.PapChapMode) authProtocol);
                            }
                            catch (GsmErrorException exception5)
                            {
                                Log.LogError("{0} {1}", new object[] { exception5.Message, exception5.StackTrace });
                            }
                            // A custom command from the profile is taken exactly as it is whenever
                            // it is non-empty.
                            try
                            {
                                if (!string.IsNullOrEmpty(rasProfileToConnect.CustomCmd))
                                {
                                    customCommand = rasProfileToConnect.CustomCmd;
                                }
                            }
                            catch (GsmErrorException exception6)
                            {
                                Log.LogError("{0} {1}", new object[] { exception6.Message, exception6.StackTrace });
                            }
                            // On Windows 2000 only the context command is kept. It is appended
                            // directly after any device extra command with no separator, and the
                            // QoS, auth and custom parts are dropped.
                            if (PlatformInfo.IsWin2000)
                            {
                                builder.Append(contextCommand);
                            }
                            else
                            {
                                builder.Append(contextCommand);
                                // The extra commands are joined only when the device reports
                                // UsesExtendedInitCommands. The separator string from GetInitCommandSeparator goes
                                // between parts, and only when something is already in the builder
                                // and the next part is non-empty, so there is never a leading or
                                // doubled separator.
                                if (extendedCommands)
                                {
                                    // Parts are joined in this order: minimum QoS, requested QoS,
                                    // requested UMTS QoS, auth, minimum UMTS QoS, custom. For
                                    // example, with context "C", minimum QoS "", requested QoS
                                    // "R", auth "A", custom "X", the UMTS parts empty and
                                    // separator ";", the result is "C;R;A;X".
                                    if ((builder.Length > 0) && (minimumQosCommand.Length > 0))
                                    {
                                        builder.Append(separator);
                                    }
                                    builder.Append(minimumQosCommand);
                                    if ((builder.Length > 0) && (requestedQosCommand.Length > 0))
                                    {
                                        builder.Append(separator);
                                    }
                                    builder.Append(requestedQosCommand);
                                    if ((builder.Length > 0) && (requestedUmtsQosCommand.Length > 0))
                                    {
                                        builder.Append(separator);
                                    }
                                    builder.Append(requestedUmtsQosCommand);
                                    if ((builder.Length > 0) && (authCommand.Length > 0))
                                    {
                                        builder.Append(separator);
                                    }
                                    builder.Append(authCommand);
                                    if ((builder.Length > 0) && (minimumUmtsQosCommand.Length > 0))
                                    {
                                        builder.Append(separator);
                                    }
                                    builder.Append(minimumUmtsQosCommand);
                                    if ((builder.Length > 0) && (customCommand.Length > 0))
                                    {
                                        builder.Append(separator);
                                    }
                                    builder.Append(customCommand);
                                }
                            }
                        }
                    }
                    else if ((rasProfileToConnect.GetType() == typeof(ConnectionProfileGsm)) || rasProfileToConnect.GetType().IsSubclassOf(typeof(ConnectionProfileGsm)))
                    {
                        // GSM data profiles contribute a bearer setting and, when space allows, an
                        // auth command.
                        ConnectionProfileGsm gsm = rasProfileToConnect as ConnectionProfileGsm;
                        if (gsm != null)
                        {
                            string bearerCommand = "";
                            string gsmAuthCommand = "";
                            try
                            {
                                // The first argument depends only on whether Bearer is zero, and
                                // the other two are fixed at 0 and 1. The same three values go to
                                // the Apply and the Get call.
                                device.ApplyConnectionSpec((gsm.Bearer == 0) ? 7 : 0x47, 0, 1);
                                bearerCommand = device.GetConnectionSpec((gsm.Bearer == 0) ? 7 : 0x47, 0, 1);
                            }
                            catch (GsmErrorException exception7)
                            {
                                Log.LogError("{0} {1}", new object[] { exception7.Message, exception7.StackTrace });
                            }
                            try
                            {
                                // Uses the same PAP plus CHAP sum as the GPRS branch: 0, 1, 2 or
                                // 3.
                                int gsmAuthProtocol = 0;
                                if (gsm.RequirePap)
                                {
                                    gsmAuthProtocol++;
                                }
                                if (gsm.RequireChap)
                                {
                                    gsmAuthProtocol += 2;
                                }
                                device.ApplyAuthMode((DialUpSettings.PapChapMode) gsmAuthProtocol);
                                gsmAuthCommand = device.GetAuthSettings((DialUpSettings.PapChapMode) gsmAuthProtocol);
                            }
                            catch (GsmErrorException exception8)
                            {
                                Log.LogError("{0} {1}", new object[] { exception8.Message, exception8.StackTrace });
                            }
                            // The bearer command follows any device extra command directly, with
                            // no separator.
                            builder.Append(bearerCommand);
                            if (extendedCommands && (builder.Length > 0) && (gsmAuthCommand.Length > 0))
                            {
                                // Outside Windows 2000 the auth part is added only when the
                                // builder, separator and auth together stay under 40 characters.
                                // For example, a 25-character builder, a 1-character separator and
                                // a 10-character auth give 36 and are joined, but a 30-character
                                // builder gives 41 and the auth part is dropped. On Windows 2000
                                // it is always added, and ConnectRas later caps the string at 48
                                // characters.
                                if (PlatformInfo.IsWin2000 || (((builder.Length + gsmAuthCommand.Length) + separator.Length) < 0x28))
                                {
                                    builder.Append(separator);
                                    builder.Append(gsmAuthCommand);
                                }
                            }
                        }
                    }
                }
                catch (Exception exception9)
                {
                    // The inner catch logs and rethrows, and the outer catch logs again, so one
                    // failure appears twice in the log before reaching ConnectRas.
                    Log.LogError("{0} {1}", new object[] { exception9.Message, exception9.StackTrace });
                    throw;
                }
                finally
                {
                    device.ReleaseRasCommand();
                }
            }
            catch (Exception ex)
            {
                Log.LogError("{0} {1}", new object[] { ex.Message, ex.StackTrace });
                throw;
            }
            finally
            {
                if (this.ResumeDialerHandler != null)
                {
                    ConnectionManager.Logger.WarningFormat("GetExtraInitializationCommands: Resume the dialer for device {0}.", new object[] { device.SerialNumber });
                    bool flag = true;
                    this.ResumeDialerHandler(device.SerialNumber, ref flag);
                }
            }
            // Null rather than an empty string signals that there is nothing to set, and
            // ConnectRas skips SetUserInitString in that case.
            if (builder.Length == 0)
            {
                return null;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Accepts only GPRS-type profiles and throws InvalidOperationException for others. The
        /// device is recorded before Connect, so later calls for this name take the NDIS path even
        /// if Connect returns false and this throws. A null device does nothing: no exception and
        /// no event.
        /// </summary>
        protected void ConnectNdis(ConnectionProfileRas rasProfileToConnect, NdisDevice device)
        {
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.WarningFormat("Connecting NDIS Entry {0}", new object[] { rasProfileToConnect.Name });
            }
            if (device != null)
            {
                if (!(rasProfileToConnect.GetType() == typeof(ConnectionProfileUmtsEdgeGprs) || rasProfileToConnect.GetType().IsSubclassOf(typeof(ConnectionProfileUmtsEdgeGprs))))
                {
                    throw new Quasato.Connection.InvalidOperationException();
                }
                ConnectionProfileUmtsEdgeGprs gprs = (ConnectionProfileUmtsEdgeGprs) rasProfileToConnect;
                if (!this.devices.ContainsKey(rasProfileToConnect.Name))
                {
                    this.devices.Add(rasProfileToConnect.Name, device);
                }
                else
                {
                    this.devices[rasProfileToConnect.Name] = device;
                }
                if (!device.Connect(gprs))
                {
                    throw new Quasato.Connection.InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Order: build and set the modem init string, suspend the dialer, open the modem, wait 500
        /// ms, record the device, write the RAS entry, confirm it exists, dial. With a null device
        /// all device steps are skipped and only the entry write and the dial run.
        /// </summary>
        protected void ConnectRas(ConnectionProfileRas rasProfileToConnect, ModemDevice device, bool setExtraInitializationCommands)
        {
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.WarningFormat("Connecting RAS Entry {0}/{1}", new object[] { rasProfileToConnect.Name, setExtraInitializationCommands });
            }
            if (device != null)
            {
                // The init string is built before the dialer suspension below.
                // GetExtraInitializationCommands does its own suspend and resume around building.
                if (setExtraInitializationCommands)
                {
                    string s = this.GetExtraInitializationCommands(rasProfileToConnect, device);
                    if (!string.IsNullOrEmpty(s))
                    {
                        if ((ConnectionManager.Logger != null) && (ConnectionManager.Logger.Severity == 0))
                        {
                            ConnectionManager.Logger.InfoFormat("Set extra initialization AT commands: {0}.", new object[] { s });
                        }
                        // On Windows 2000 a string longer than 48 characters is cut back to its
                        // last ';' within the first 48. For example, for a 60-character string
                        // whose last ';' inside that window is at index 41, the first 41
                        // characters are sent and the separator is dropped.
                        if (PlatformInfo.IsWin2000 && (s.Length > 0x30))
                        {
                            string truncated = s.Substring(0, 0x30);
                            if ((ConnectionManager.Logger != null) && (ConnectionManager.Logger.Severity == 0))
                            {
                                ConnectionManager.Logger.InfoFormat("str: {0}.", new object[] { truncated });
                            }
                            // LastIndexOf returns -1 when the first 48 characters hold no ';'. In
                            // that case the first 48 characters are sent as they are.
                            int separatorIndex = truncated.LastIndexOf(";");
                            s = (separatorIndex >= 0) ? truncated.Substring(0, separatorIndex) : truncated;
                            if ((ConnectionManager.Logger != null) && (ConnectionManager.Logger.Severity == 0))
                            {
                                ConnectionManager.Logger.InfoFormat("extra: {0}.", new object[] { s });
                            }
                        }
                        if ((ConnectionManager.Logger != null) && (ConnectionManager.Logger.Severity == 0))
                        {
                            ConnectionManager.Logger.InfoFormat("Call with SetUserInitString: {0}.", new object[] { s });
                        }
                        // The init string is set on the TAPI line before the connection is opened
                        // and before the dial.
                        device.TapiLine.SetUserInitString(s);
                    }
                }
                // The dialer is suspended here but is not resumed on this path. It is resumed in
                // ReleaseDevice, which runs on a RAS error or on ReleaseProfile.
                if (this.SuspendDialerHandler != null)
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("ConnectProfileRas: Suspend the dialer for device {0}.", new object[] { device.SerialNumber });
                    }
                    bool flag = true;
                    this.SuspendDialerHandler(device.SerialNumber, ref flag);
                }
                if ((ConnectionManager.Logger != null) && (ConnectionManager.Logger.Severity == 0))
                {
                    ConnectionManager.Logger.InfoFormat("-> -> LockPort for device {0}.", new object[] { device.TapiLine.Name });
                }
                device.OpenConnection();
                Thread.Sleep(500);
                // Recording the ModemDevice sends later queries down the RAS path and lets
                // ReleaseDevice disconnect it and resume its dialer.
                if (!this.devices.ContainsKey(rasProfileToConnect.Name))
                {
                    this.devices.Add(rasProfileToConnect.Name, device);
                }
                else
                {
                    this.devices[rasProfileToConnect.Name] = device;
                }
            }
            // The entry is written even when device is null, and then DeviceName is empty, which
            // makes SetRasProfile throw DeviceNotSpecifiedException before XP. newProfile true
            // replaces any same-name entry, and it also picks up the LocalPhoneNumber set while
            // building the init string.
            this.SetRasProfile(rasProfileToConnect, device, true);
            if (!this.RasProfileExists(rasProfileToConnect))
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("The specified RAS Entry " + rasProfileToConnect.Name + " does not exist on system.");
                }
                throw new NotExistingException();
            }
            IntPtr handle = IntPtr.Zero;
            // Dials with the profile's credentials and throws on any nonzero result. The returned
            // handle is not kept: later lookups find the connection by name, and progress arrives
            // through OnRasStateChanged. On this throw the device entry and the dialer suspension
            // remain until ReleaseProfile.
            if (this.rasApi.DialEntry(null, rasProfileToConnect.Name, rasProfileToConnect.Login, rasProfileToConnect.Password, rasProfileToConnect.Domain, ref handle) != 0)
            {
                throw new Quasato.Connection.InvalidOperationException();
            }
        }

        /// <summary>
        /// The old entry must exist, or NotExistingException is thrown. The new name is probed with
        /// ValidateEntryName: success renames, an existing name throws NameExistsException, and any
        /// other result throws InvalidNameException. For example, renaming "A" to an existing "B"
        /// throws NameExistsException for "B".
        /// </summary>
        protected void RenameRasProfile(ConnectionProfileRas rasProfileToRename, string newName)
        {
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.WarningFormat("Renaming RAS Entry {0} to {1}", new object[] { rasProfileToRename.Name, newName });
            }
            if (!this.RasProfileExists(rasProfileToRename))
            {
                throw new NotExistingException();
            }
            RasApiBase.RasErrorCode result = this.rasApi.ValidateEntryName(null, newName);
            if (result == RasApiBase.RasErrorCode.RasError_Success)
            {
                result = this.rasApi.RenameEntry(null, rasProfileToRename.Name, newName);
                if (result != RasApiBase.RasErrorCode.RasError_Success)
                {
                    throw new Quasato.Connection.InvalidOperationException();
                }
            }
            else
            {
                if (result == RasApiBase.RasErrorCode.RasError_Already_Exists)
                {
                    throw new NameExistsException(newName);
                }
                throw new InvalidNameException(newName);
            }
        }

        /// <summary>
        /// VPN profiles not created by this code are left in the phonebook without an error.
        /// SetRasProfile also calls this to clear an entry it is about to recreate.
        /// </summary>
        protected void RemoveRasProfile(ConnectionProfileRas rasProfileToRemove)
        {
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.WarningFormat("Removing RAS Entry {0} from system", new object[] { rasProfileToRemove.Name });
            }
            if ((rasProfileToRemove is ConnectionProfileVPN) && !((ConnectionProfileVPN) rasProfileToRemove).CreatedByUs)
            {
                return;
            }
            // DeleteEntry is called on the entry's own name. Success and "cannot find entry"
            // both return normally, and any other result throws.
            switch (this.rasApi.DeleteEntry(null, rasProfileToRemove.Name))
            {
                case RasApiBase.RasErrorCode.RasError_Success:
                case RasApiBase.RasErrorCode.RasError_Cannot_Find_Phonebook_Entry:
                    return;
            }
            throw new Quasato.Connection.InvalidOperationException();
        }

        /// <summary>
        /// Writes a profile into the phonebook under its own name. newProfile true deletes and
        /// recreates any existing entry, and newProfile false requires one. VPN entries get a
        /// system VPN device chosen by protocol, and other entries get the modem's TAPI line.
        /// Before XP the device must be named and must match a system RAS device. UpdateEntry
        /// performs the write.
        /// </summary>
        protected void SetRasProfile(ConnectionProfileRas rasProfileToSet, ModemDevice rasDevice, bool newProfile)
        {
            RasApiBase.RasErrorCode result;
            RasApiBase.PhoneBookEntry entry;
            RasApiBase.DeviceInfo[] vpnCandidates;
            bool deviceFound;
            RasApiBase.DeviceInfo[] rasDevices;
            if (ConnectionManager.Logger != null)
            {
                if (newProfile)
                {
                    ConnectionManager.Logger.WarningFormat("Create RAS Entry {0}", new object[] { rasProfileToSet.Name });
                }
                else
                {
                    ConnectionManager.Logger.WarningFormat("Set existing RAS Entry {0}", new object[] { rasProfileToSet.Name });
                }
            }
            // The same ValidateEntryName probe decides the path. RasError_Already_Exists means an entry
            // with this name is present, and RasError_Success means the name is free.
            result = this.rasApi.ValidateEntryName(null, rasProfileToSet.Name);
            // For an update an existing entry is required, so Already_Exists is turned into
            // Success to reuse the write path below, and any other result throws
            // NotExistingException.
            if (!newProfile)
            {
                if (result == RasApiBase.RasErrorCode.RasError_Already_Exists)
                {
                    result = RasApiBase.RasErrorCode.RasError_Success;
                }
                else
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.DebugFormat("The specified RAS Entry ({0}) does not exist on system.", new object[] { rasProfileToSet.Name });
                    }
                    throw new NotExistingException();
                }
            }
            // A foreign VPN entry of the same name is left as it is and the method returns
            // silently. Any other existing entry is deleted first and then recreated.
            if (newProfile && (result == RasApiBase.RasErrorCode.RasError_Already_Exists))
            {
                if ((rasProfileToSet is ConnectionProfileVPN) && !((ConnectionProfileVPN) rasProfileToSet).CreatedByUs)
                {
                    return;
                }
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.ErrorFormat("The specified RAS Entry ({0}) already exists on system. Trying to remove it first.", new object[] { rasProfileToSet.Name });
                }
                this.RemoveRasProfile(rasProfileToSet);
                result = RasApiBase.RasErrorCode.RasError_Success;
            }
            if (result == RasApiBase.RasErrorCode.RasError_Success)
            {
                entry = ConvertProfileRasToRasEntry(rasProfileToSet);
                if (rasProfileToSet is ConnectionProfileVPN)
                {
                    string pattern;
                    // A VPN device is chosen from the system list. If enumeration fails, the entry
                    // gets an empty device name of type "vpn" and the default strategy.
                    if (this.rasApi.EnumDevices(out vpnCandidates) == 0)
                    {
                        // The name pattern defaults to "PPTP" and becomes "L2TP" for L2TPIPsec.
                        // The Auto network type gets VS_Default while still searching for a PPTP
                        // device. The first device whose name contains the pattern is used. If
                        // none matches, DeviceName and DeviceType keep the values of the newly
                        // converted entry.
                        pattern = "PPTP";
                        if (((ConnectionProfileVPN) rasProfileToSet).NetworkType == VpnNetworkEnum.L2TPIPsec)
                        {
                            pattern = "L2TP";
                            entry.VpnStrategy = RasApiBase.VpnStrategyType.VS_L2tpOnly;
                        }
                        else if (((ConnectionProfileVPN) rasProfileToSet).NetworkType == VpnNetworkEnum.PPTP)
                        {
                            entry.VpnStrategy = RasApiBase.VpnStrategyType.VS_PptpOnly;
                        }
                        else
                        {
                            entry.VpnStrategy = RasApiBase.VpnStrategyType.VS_Default;
                        }
                        foreach (RasApiBase.DeviceInfo vpnCandidate in vpnCandidates)
                        {
                            if (vpnCandidate.DeviceName.LastIndexOf(pattern) != -1)
                            {
                                entry.DeviceName = vpnCandidate.DeviceName;
                                entry.DeviceType = vpnCandidate.DeviceType;
                                break;
                            }
                        }
                    }
                    else
                    {
                        entry.DeviceName = "";
                        entry.DeviceType = "vpn";
                        entry.VpnStrategy = RasApiBase.VpnStrategyType.VS_Default;
                    }
                }
                else
                {
                    // Modem entries use the TAPI line name, or an empty string when the device or
                    // its line is missing, with type "modem".
                    entry.DeviceName = ((rasDevice != null) && (rasDevice.TapiLine != null)) ? rasDevice.TapiLine.Name : "";
                    entry.DeviceType = "modem";
                }
                // Before XP a device is mandatory, and it must equal an enumerated RAS device in
                // both name and type, compared with case-sensitive ==. XP and later skip both
                // checks.
                if (!PlatformInfo.IsWinXPOrAbove)
                {
                    if (entry.DeviceName.Length == 0)
                    {
                        if (ConnectionManager.Logger != null)
                        {
                            ConnectionManager.Logger.DebugFormat("A TAPI device must be specified for the RAS Entry ({0})", new object[] { rasProfileToSet.Name });
                        }
                        throw new DeviceNotSpecifiedException();
                    }
                    deviceFound = false;
                    if (((this.rasApi.EnumDevices(out rasDevices) == 0) && (rasDevices != null)) && (rasDevices.Length > 0))
                    {
                        foreach (RasApiBase.DeviceInfo rasDeviceInfo in rasDevices)
                        {
                            if ((rasDeviceInfo.DeviceName == entry.DeviceName) && (rasDeviceInfo.DeviceType == entry.DeviceType))
                            {
                                deviceFound = true;
                            }
                        }
                    }
                    if (!deviceFound)
                    {
                        if (ConnectionManager.Logger != null)
                        {
                            ConnectionManager.Logger.DebugFormat("The specified TAPI device for the RAS Entry ({0}) does not exist on system.", new object[] { rasProfileToSet.Name });
                        }
                        throw new InvalidDeviceException();
                    }
                }
                // Writes the entry under the profile name. This is the name OnRasStateChanged
                // later resolves from connection handles and uses as the profile name in its
                // events.
                result = this.rasApi.UpdateEntry(null, rasProfileToSet.Name, entry);
                if (result != RasApiBase.RasErrorCode.RasError_Success)
                {
                    throw new Quasato.Connection.InvalidOperationException();
                }
            }
            else
            {
                if (result == RasApiBase.RasErrorCode.RasError_Already_Exists)
                {
                    throw new NameExistsException(rasProfileToSet.Name);
                }
                throw new InvalidNameException(rasProfileToSet.Name);
            }
        }

        protected void SaveWifiProfile(ConnectionProfileWirelessLan wifiProfileToSet, bool newProfile)
        {
        }

        protected void RemoveWifiProfile(ConnectionProfileWirelessLan wifiProfileToRemove)
        {
            if (!this.ValidateWifiProfile(wifiProfileToRemove))
            {
                throw new NotExistingException();
            }
        }

        protected void RenameWifiProfile(ConnectionProfileWirelessLan wifiProfileToRename, string newName)
        {
            if (!this.ValidateWifiProfile(wifiProfileToRename))
            {
                throw new NotExistingException();
            }
        }

        /// <summary>
        /// Checks in order: valid arguments and an initialized component, then that this profile is
        /// registered in wifiProfiles, then the adapter lookup, then association.
        /// Hashtable.ContainsValue compares values with Equals, so a profile that was never passed
        /// to ConnectWifi reports false.
        /// </summary>
        protected bool IsWifiConnected(ConnectionProfileWirelessLan wifiProfile)
        {
            if ((wifiProfile == null) || (this.wifi == null) || !this.wifi.IsInitialized)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("IsConnectedProfileWifi: Invalid args");
                }
                return false;
            }
            if (this.CompareWifiProfile(wifiProfile) != 0)
            {
                return false;
            }
            AdapterInfo info = null;
            try
            {
                info = this.wifi.GetAdapterFromDeviceName(wifiProfile.Device);
            }
            catch (WifiException exception)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug("IsConnectedProfileWifi: " + exception.Message);
                }
                return false;
            }
            if (info == null)
            {
                return false;
            }
            // The answer is whether the adapter is associated at all. The SSID it is associated
            // with is not checked here.
            return this.wifi.IsAssociated(info);
        }

        /// <summary>
        /// Counters are reported relative to a baseline taken at the first call. The duration is
        /// measured from the last WifiEstablished event. On failure the out object is still
        /// non-null, with zero counters.
        /// </summary>
        protected bool GetWifiStatistics(ConnectionProfileWirelessLan wifiProfile, out ConnectionStatistics2 statistics)
        {
            statistics = new ConnectionStatistics2();
            if ((wifiProfile == null) || (this.wifi == null))
            {
                return false;
            }
            AdapterInfo info = null;
            try
            {
                info = this.wifi.GetAdapterFromDeviceName(wifiProfile.Device);
            }
            catch (WifiException exception)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.DebugFormat("GetStatisticsWifi: {0}", new object[] { exception.Message });
                }
                return false;
            }
            try
            {
                info = this.wifi.GetStats(info);
            }
            catch (WifiException exception2)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.DebugFormat("GetStatisticsWifi: {0}", new object[] { exception2.Message });
                }
                return false;
            }
            // For example, if the first call reads rx 5000, the baseline becomes 5000 and 0 is
            // reported. A later reading of 8000 reports 3000. WifiDeAssociated clears the
            // baseline, so the next call starts again from zero.
            if (this.wifiStatisticsBase == null)
            {
                this.wifiStatisticsBase = new ConnectionStatistics2();
                this.wifiStatisticsBase.BytesReceived = (int) info.CurrentBssid.WifiStatistics.rxData;
                this.wifiStatisticsBase.BytesTransmitted = (int) info.CurrentBssid.WifiStatistics.txData;
            }
            statistics.BytesReceived = (int) (info.CurrentBssid.WifiStatistics.rxData - this.wifiStatisticsBase.BytesReceived);
            statistics.BytesTransmitted = (int) (info.CurrentBssid.WifiStatistics.txData - this.wifiStatisticsBase.BytesTransmitted);
            // Milliseconds since wifiConnectTime. That field is shared by all WiFi profiles and is
            // set only by OnWifiEvent.
            TimeSpan span = DateTime.Now - this.wifiConnectTime;
            statistics.ConnectDuration = (int) span.TotalMilliseconds;
            return true;
        }

        protected bool ValidateWifiProfile(ConnectionProfileWirelessLan wifiProfileToCheck)
        {
            return true;
        }

        /// <summary>
        /// Returns -1 when no WiFi profile is registered, 0 when this profile is among the
        /// registered values, and 1 otherwise. For example, after connecting "Home", comparing an
        /// "Office" profile gives 1. IsWifiConnected treats any nonzero result as not connected.
        /// </summary>
        protected int CompareWifiProfile(ConnectionProfileWirelessLan wifiProfileToCompare)
        {
            if ((this.wifiProfiles != null) && (this.wifiProfiles.Count != 0))
            {
                if (this.wifiProfiles.ContainsValue(wifiProfileToCompare))
                {
                    return 0;
                }
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Looks up the adapter by the profile's Device name. It de-associates only when the
        /// adapter is associated, and a failed lookup just logs and returns. The result of
        /// DeAssociate comes back through DeAssociateResultComplete to OnWifiEvent.
        /// </summary>
        protected void DisconnectWifi(ConnectionProfileWirelessLan wifiProfileToDisconnect)
        {
            AdapterInfo info;
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.WarningFormat("Disconnecting Wifi Profile {0}", new object[] { wifiProfileToDisconnect.Ssid });
            }
            if ((wifiProfileToDisconnect != null) && (this.wifi != null))
            {
                try
                {
                    info = this.wifi.GetAdapterFromDeviceName(wifiProfileToDisconnect.Device);
                }
                catch (WifiException exception)
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.DebugFormat("DisconnectProfileWifi: {0}", new object[] { exception.Message });
                    }
                    return;
                }
                if (!this.wifi.IsAssociated(info))
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Error("DisconnectProfileWifi: Already disconnected");
                    }
                    if (this.wifiProfiles.Contains(wifiProfileToDisconnect))
                    {
                        this.wifiProfiles.Remove(wifiProfileToDisconnect);
                    }
                }
                else
                {
                    try
                    {
                        this.wifi.DeAssociate(info);
                    }
                    catch (WifiException exception2)
                    {
                        if (ConnectionManager.Logger != null)
                        {
                            ConnectionManager.Logger.DebugFormat("DisconnectProfileWifi: {0}", new object[] { exception2.Message });
                        }
                        if (this.wifiProfiles.Contains(wifiProfileToDisconnect))
                        {
                            this.wifiProfiles.Remove(wifiProfileToDisconnect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the adapter, clears any existing association, checks the SSID and the scan
        /// list, builds a BssidInformation from the profile's security type, registers the profile
        /// and device, and then starts association. Every failure is reported as a Failed event
        /// under the profile name, never as an exception from the WiFi layer.
        /// </summary>
        protected void ConnectWifi(ConnectionProfileWirelessLan wifiProfileToConnect, DeviceInfo device)
        {
            AdapterInfo info;
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.WarningFormat("Connecting Wifi Entry {0}", new object[] { wifiProfileToConnect.Ssid });
            }
            if ((wifiProfileToConnect != null) && (this.wifi != null))
            {
                if (!this.wifi.IsInitialized)
                {
                    // Initializes lazily when the component is not yet initialized. Unlike
                    // InitWifiComponent, the result is not checked here.
                    this.wifi.Initialize(AppDomain.CurrentDomain.BaseDirectory.Trim(new char[] { '\\' }));
                }
                try
                {
                    info = this.wifi.GetAdapterFromDeviceName(device.Name);
                }
                catch (WifiException exception)
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.DebugFormat("ConnectProfileWifi (GetAdapterFromDeviceName) : {0}", new object[] { exception.Message });
                    }
                    // Error code 10 leads to a retry with a null device name, and any other code
                    // ends in Failed. When the retry succeeds, the adapter's FriendlyName is
                    // written into the profile's Device, so later IsWifiConnected,
                    // GetWifiStatistics and DisconnectWifi calls look up that adapter.
                    if (exception.ErrorCode != 10L)
                    {
                        this.OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(ConnectionState.Failed, wifiProfileToConnect.Name, exception.Message));
                        return;
                    }
                    try
                    {
                        info = this.wifi.GetAdapterFromDeviceName(null);
                    }
                    catch (WifiException exception2)
                    {
                        if (ConnectionManager.Logger != null)
                        {
                            ConnectionManager.Logger.DebugFormat("ConnectProfileWifi (GetAdapterFromDeviceName) : {0}", new object[] { exception.Message });
                        }
                        this.OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(ConnectionState.Failed, wifiProfileToConnect.Name, exception2.Message));
                        return;
                    }
                    wifiProfileToConnect.Device = info.FriendlyName;
                }
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.WarningFormat("WIFI Adapter: {0}", new object[] { info.FriendlyName });
                }
                // An adapter that is already associated is forced off first. If that fails, Failed
                // is raised and no new association is tried.
                if (this.wifi.IsAssociated(info))
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Error("WIFI Adapter already associated");
                    }
                    if (!this.wifi.ForceDeAssociation(info))
                    {
                        this.OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(ConnectionState.Failed, wifiProfileToConnect.Name, "Failed to force de association."));
                        return;
                    }
                }
                // An empty SSID is accepted only for hidden networks. For example, Ssid "" with
                // Hidden false raises Failed with "Invalid Ssid".
                if (string.IsNullOrEmpty(wifiProfileToConnect.Ssid) && !wifiProfileToConnect.Hidden)
                {
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.Error("Invalid Ssid");
                    }
                    this.OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(ConnectionState.Failed, wifiProfileToConnect.Name, "Invalid Ssid"));
                }
                else
                {
                    ArrayList list = null;
                    try
                    {
                        list = this.wifi.GetSsidList(info);
                    }
                    catch (WifiException exception3)
                    {
                        if (ConnectionManager.Logger != null)
                        {
                            ConnectionManager.Logger.Debug(exception3.Message + exception3.StackTrace);
                        }
                        // A failed SSID scan, or an empty list, raises Failed along with the
                        // message.
                        this.OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(ConnectionState.Failed, wifiProfileToConnect.Name, exception3.Message));
                        return;
                    }
                    if (list == null)
                    {
                        if (ConnectionManager.Logger != null)
                        {
                            ConnectionManager.Logger.Error("Connecting WIFI Profile warning: No AP in the air.");
                        }
                        this.OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(ConnectionState.Failed, wifiProfileToConnect.Name, "No AP in the air"));
                    }
                    else
                    {
                        try
                        {
                            BssidInformation configuration = new BssidInformation();
                            configuration.Ssid = wifiProfileToConnect.Ssid;
                            // The BSSID string is copied one character per byte, and the cast
                            // keeps only the low 8 bits of each character. An empty string gives a
                            // zero-length array.
                            configuration.Bssid = new byte[wifiProfileToConnect.Bssid.Length];
                            configuration.InfraMode = (InfraModeEnumeration) wifiProfileToConnect.Infra;
                            for (int i = 0; i < configuration.Bssid.Length; i++)
                            {
                                configuration.Bssid[i] = (byte) wifiProfileToConnect.Bssid[i];
                            }
                            configuration.Hidden = wifiProfileToConnect.Hidden;
                            // Privacy is on for any nonzero SecurityType, including values the
                            // switch does not handle. Those only log, and keep the authentication
                            // and encryption values of the new configuration.
                            configuration.Privacy = wifiProfileToConnect.SecurityType != 0;
                            switch (wifiProfileToConnect.SecurityType)
                            {
                                case 0:
                                    if (ConnectionManager.Logger != null)
                                    {
                                        ConnectionManager.Logger.Warning("No security to set.");
                                    }
                                    configuration.AuthenticationMode = AuthenticationModesEnumeration.WifiOpen;
                                    configuration.EncryptionStatus = EncryptionStatusEnumeration.WifiEncryptionOff;
                                    break;

                                case 1:
                                    if (ConnectionManager.Logger != null)
                                    {
                                        ConnectionManager.Logger.Warning("Set WEP security.");
                                    }
                                    configuration.AuthenticationMode = AuthenticationModesEnumeration.WifiOpen;
                                    configuration.EncryptionStatus = EncryptionStatusEnumeration.WifiEncryption1Enabled;
                                    // The WEP key length is the character length of WepKey, and
                                    // the key is installed at the WepKeyToTransmit index.
                                    configuration.WepConfiguration.WepKeyLength = wifiProfileToConnect.WepKey.Length;
                                    configuration.WepConfiguration.WepKeyToTransmit = wifiProfileToConnect.WepKeyToTransmit;
                                    configuration.WepConfiguration.SetWepKey(wifiProfileToConnect.WepKeyToTransmit, wifiProfileToConnect.WepKey);
                                    break;

                                case 3:
                                    if (ConnectionManager.Logger != null)
                                    {
                                        ConnectionManager.Logger.Warning("Set WPA security.");
                                    }
                                    configuration.AuthenticationMode = AuthenticationModesEnumeration.WifiWpa8021x;
                                    // The profile's numeric protocol value is cast straight to
                                    // WpaProtocolEnum, and the identity, password, certificate
                                    // thumbprint and EAP-SIM settings are copied as they are.
                                    configuration.WpaConfiguration.Protocol = (WpaProtocolEnum) wifiProfileToConnect.WpaProtocol;
                                    configuration.WpaConfiguration.Identity = wifiProfileToConnect.Identity;
                                    configuration.WpaConfiguration.Password = wifiProfileToConnect.WifiPassword;
                                    configuration.WpaConfiguration.Thumbprint = wifiProfileToConnect.Thumbprint;
                                    configuration.WpaConfiguration.EapSim = wifiProfileToConnect.EapSim;
                                    break;

                                case 4:
                                    if (ConnectionManager.Logger != null)
                                    {
                                        ConnectionManager.Logger.Warning("Set WPA-PSK security.");
                                    }
                                    configuration.AuthenticationMode = AuthenticationModesEnumeration.WifiWpaPsk;
                                    configuration.WpaPskConfiguration.PassPhrase = wifiProfileToConnect.WpaPskPassPhrase;
                                    break;

                                default:
                                    if (ConnectionManager.Logger != null)
                                    {
                                        ConnectionManager.Logger.WarningFormat("Unknown security type: {0}.", new object[] { wifiProfileToConnect.SecurityType });
                                    }
                                    break;
                            }
                            // Both tables are written before Associate, so events raised during
                            // association find this profile by SSID. A repeat connect with the
                            // same SSID or name replaces the earlier entry.
                            if (!this.wifiProfiles.ContainsKey(wifiProfileToConnect.Ssid))
                            {
                                this.wifiProfiles.Add(wifiProfileToConnect.Ssid, wifiProfileToConnect);
                            }
                            else
                            {
                                this.wifiProfiles[wifiProfileToConnect.Ssid] = wifiProfileToConnect;
                            }
                            if (!this.devices.ContainsKey(wifiProfileToConnect.Name))
                            {
                                this.devices.Add(wifiProfileToConnect.Name, device);
                            }
                            else
                            {
                                this.devices[wifiProfileToConnect.Name] = device;
                            }
                            // Progress and the result of the association return through the
                            // handlers attached in InitWifiComponent, which lead to OnWifiEvent.
                            this.wifi.Associate(info, configuration);
                        }
                        catch (WifiException exception4)
                        {
                            if (ConnectionManager.Logger != null)
                            {
                                ConnectionManager.Logger.Debug(exception4.Message + exception4.StackTrace);
                            }
                            this.OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(ConnectionState.Failed, wifiProfileToConnect.Name, exception4.Message));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts WiFi component status into ConnectionState events. It also keeps the WiFi
        /// timing and statistics state: WifiEstablished records the connect time, and
        /// WifiDeAssociated clears the statistics baseline.
        /// </summary>
        internal void OnWifiEvent(object sender, WifiEventArgs args)
        {
            ConnectionState state = ConnectionState.Unknown;
            // Events are matched to profiles by SSID through wifiProfiles. An SSID not in the
            // table yields a null entry, and the SSID itself is then used as the profile name.
            ConnectionProfileWirelessLan eventProfile = (ConnectionProfileWirelessLan)wifiProfiles[args.GetSsid];
            string profileName = (eventProfile != null) ? eventProfile.Name : args.GetSsid;
            if (ConnectionManager.Logger != null && ConnectionManager.Logger.IsDebug)
            {
                ConnectionManager.Logger.InfoFormat("Process profile {0} - {1}", new object[] { profileName, ((eventProfile == null) || string.IsNullOrEmpty(eventProfile.Bssid)) ? "(null)" : eventProfile.Bssid });
            }
            // WifiInfra and WifiPower both map to PreparingDevice, WifiNetwork to
            // AcquieringIPAddress, WifiWepAuthenticate to Authenticating, and WifiCancelled to
            // CancelledByUser.
            switch (args.GetStatus)
            {
                case EventStatusEnumeration.WifiOpening:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiOpening", new object[] { profileName });
                    }
                    state = ConnectionState.OpeningCommunicationPort;
                    break;

                case EventStatusEnumeration.WifiInfra:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiInfra", new object[] { profileName });
                    }
                    state = ConnectionState.PreparingDevice;
                    break;

                case EventStatusEnumeration.WifiPower:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiPower", new object[] { profileName });
                    }
                    state = ConnectionState.PreparingDevice;
                    break;

                case EventStatusEnumeration.WifiWepAuthenticate:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiWepAuthenticate", new object[] { profileName });
                    }
                    state = ConnectionState.Authenticating;
                    break;

                case EventStatusEnumeration.WifiAssociate:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiAssociate", new object[] { profileName });
                    }
                    state = ConnectionState.Associating;
                    break;

                case EventStatusEnumeration.WifiNetwork:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiNetwork", new object[] { profileName });
                    }
                    state = ConnectionState.AcquieringIPAddress;
                    break;

                case EventStatusEnumeration.WifiEstablished:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiEstablished", new object[] { profileName });
                    }
                    state = ConnectionState.Connected;
                    // Every later GetWifiStatistics call measures ConnectDuration from this
                    // moment.
                    wifiConnectTime = DateTime.Now;
                    break;

                case EventStatusEnumeration.WifiDeAssociating:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiDeAssociating", new object[] { profileName });
                    }
                    state = ConnectionState.Disconnecting;
                    break;

                case EventStatusEnumeration.WifiDeAssociated:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiDeAssociated", new object[] { profileName });
                    }
                    state = ConnectionState.Disconnected;
                    // Blocks the thread that raised the event for 1.5 seconds before the
                    // bookkeeping below runs and before Disconnected is raised, so subscribers see
                    // Disconnected at least that long after the component reported it.
                    Thread.Sleep(1500);
                    this.wifiStatisticsBase = null;
                    this.wifiProfiles.Remove(profileName);
                    break;

                case EventStatusEnumeration.WifiUnknown:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiUnknown", new object[] { profileName });
                    }
                    // WifiUnknown and any status not listed here leave the state Unknown, and the
                    // check below raises nothing for them.
                    state = ConnectionState.Unknown;
                    break;

                case EventStatusEnumeration.WifiError:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiError ({1})", new object[] { profileName, args.GetErrorCode });
                    }
                    state = ConnectionState.Failed;
                    break;

                case EventStatusEnumeration.WifiCancelled:
                    if (ConnectionManager.Logger != null)
                    {
                        ConnectionManager.Logger.WarningFormat("{0} : WifiError ({1})", new object[] { profileName, args.GetErrorCode });
                    }
                    state = ConnectionState.CancelledByUser;
                    break;

                default:
                    break;
            }
            // The component's message is passed through as the event text for every state that is
            // raised.
            string message = args.GetMessage;
            if (state != ConnectionState.Unknown)
            {
                OnConnectionModuleEvent(new App.Contacts2.ConnectionStateEventArgs(state, profileName, message));
            }
        }

        /// <summary>
        /// Logs the detection and then re-raises it as the Connection-namespace event args, which
        /// also carry the MAC address. Nothing is raised when there are no subscribers.
        /// </summary>
        internal void OnNetworkDeviceDetected(object sender, Quasato.WifiModule.Exception.NetworkDeviceDetectedEventArgs args)
        {
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.WarningFormat("OnNetworkDeviceDetected: {0} - {1} - {2}.", new object[] { args.Name, args.Model, args.Description });
            }
            if (this.networkDeviceDetectedEvent != null)
            {
                Quasato.Connection.NetworkDeviceDetectedEventArgs e = new Quasato.Connection.NetworkDeviceDetectedEventArgs(args.Name, args.Model, args.Description, args.MacAddress);
                this.networkDeviceDetectedEvent(this, e);
            }
        }

        /// <summary>
        /// Returns false without calling the component when it is missing or not initialized.
        /// Otherwise it returns the component's own result.
        /// </summary>
        public bool SmartClientLogin(string login, string password, string url)
        {
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.Warning("SmartClientLogin.");
            }
            if ((this.wifi == null) || !this.wifi.IsInitialized)
            {
                return false;
            }
            return this.wifi.SmartClientLogin(login, password, url);
        }

        /// <summary>
        /// Returns quietly when the component is missing or not initialized.
        /// </summary>
        public void SmartClientLogoff()
        {
            if (ConnectionManager.Logger != null)
            {
                ConnectionManager.Logger.Warning("SmartClientLogoff.");
            }
            if ((this.wifi == null) || !this.wifi.IsInitialized)
            {
                return;
            }
            this.wifi.SmartClientLogoff();
        }

        /// <summary>
        /// Copies the shared RAS fields of a profile into a new phonebook entry and sets its Type
        /// to VPN or Phone. DeviceName, DeviceType and VpnStrategy are left for SetRasProfile to
        /// fill. A negative CountryCode or CountryId makes Convert.ToUInt32 throw
        /// OverflowException.
        /// </summary>
        private static RasApiBase.PhoneBookEntry ConvertProfileRasToRasEntry(ConnectionProfileRas profileToConvert)
        {
            RasApiBase.PhoneBookEntry ras_entry = new RasApiBase.PhoneBookEntry();
            ras_entry.Name = profileToConvert.Name;
            ras_entry.CountryCode = Convert.ToUInt32(profileToConvert.CountryCode);
            ras_entry.CountryId = Convert.ToUInt32(profileToConvert.CountryId);
            ras_entry.AreaCode = profileToConvert.AreaCode;
            ras_entry.RequireEncryptedPassword = profileToConvert.RequireEncryptedPassword;
            ras_entry.RequireChap = profileToConvert.RequireChap;
            ras_entry.RequireEap = profileToConvert.RequireEap;
            ras_entry.RequireMSChap = profileToConvert.RequireMSChap;
            ras_entry.RequireMSChap2 = profileToConvert.RequireMSChap2;
            ras_entry.RequirePap = profileToConvert.RequirePap;
            ras_entry.RequireSpap = profileToConvert.RequireSpap;
            ras_entry.IPHeaderCompression = profileToConvert.IPHeaderCompression;
            ras_entry.SoftwareCompression = profileToConvert.SoftwareCompression;
            ras_entry.NegotiateMultilink = profileToConvert.NegotiateMultilink;
            ras_entry.LocalPhoneNumber = profileToConvert.LocalPhoneNumber;
            ras_entry.IPAddress = profileToConvert.IPAddress;
            ras_entry.IPAddressDns = profileToConvert.DnsAddress;
            ras_entry.IPAddressDnsAlt = profileToConvert.DnsAddressAlt;
            ras_entry.IPAddressWins = profileToConvert.WinsAddress;
            ras_entry.IPAddressWinsAlt = profileToConvert.WinsAddressAlt;
            if (profileToConvert is ConnectionProfileVPN)
            {
                ras_entry.Type = RasApiBase.EntryType.RASET_Vpn;
            }
            else
            {
                ras_entry.Type = RasApiBase.EntryType.RASET_Phone;
            }
            ras_entry.RequireW95MSChap = profileToConvert.RequireW95MSChap;
            ras_entry.CustomEncryption = profileToConvert.CustomEncryption;
            ras_entry.RequireDataEncryption = profileToConvert.RequireDataEncryption;
            // An encryption type not listed here leaves the entry's EncryptionType at its initial
            // value.
            switch (profileToConvert.EncryptionType)
            {
                case EncryptionTypes.None:
                    ras_entry.EncryptionType = RasApiBase.EntryEncryptionType.ET_None;
                    break;

                case EncryptionTypes.Optional:
                    ras_entry.EncryptionType = RasApiBase.EntryEncryptionType.ET_Optional;
                    break;

                case EncryptionTypes.Require:
                    ras_entry.EncryptionType = RasApiBase.EntryEncryptionType.ET_Require;
                    break;

                case EncryptionTypes.RequireMax:
                    ras_entry.EncryptionType = RasApiBase.EntryEncryptionType.ET_RequireMax;
                    break;
            }
            return ras_entry;
        }

        /// <summary>
        /// Does the reverse for VPN entries found by GetVpnProfiles. The device name becomes
        /// NetworkName, the strategy becomes NetworkType, and PreSharedKey is always an empty
        /// string.
        /// </summary>
        private static ConnectionProfileVPN ConvertRasEntryToProfileVpn(RasApiBase.PhoneBookEntry rasEntryToConvert)
        {
            ConnectionProfileVPN ras = new ConnectionProfileVPN();
            ras.Name = rasEntryToConvert.Name;
            ras.CountryCode = Convert.ToInt32(rasEntryToConvert.CountryCode);
            ras.CountryId = Convert.ToInt32(rasEntryToConvert.CountryId);
            ras.AreaCode = rasEntryToConvert.AreaCode;
            ras.RequireEncryptedPassword = rasEntryToConvert.RequireEncryptedPassword;
            ras.RequireChap = rasEntryToConvert.RequireChap;
            ras.RequireEap = rasEntryToConvert.RequireEap;
            ras.RequireMSChap = rasEntryToConvert.RequireMSChap;
            ras.RequireMSChap2 = rasEntryToConvert.RequireMSChap2;
            ras.RequirePap = rasEntryToConvert.RequirePap;
            ras.RequireSpap = rasEntryToConvert.RequireSpap;
            ras.IPHeaderCompression = rasEntryToConvert.IPHeaderCompression;
            ras.SoftwareCompression = rasEntryToConvert.SoftwareCompression;
            ras.NegotiateMultilink = rasEntryToConvert.NegotiateMultilink;
            ras.LocalPhoneNumber = rasEntryToConvert.LocalPhoneNumber;
            ras.IPAddress = rasEntryToConvert.IPAddress;
            ras.DnsAddress = rasEntryToConvert.IPAddressDns;
            ras.DnsAddressAlt = rasEntryToConvert.IPAddressDnsAlt;
            ras.WinsAddress = rasEntryToConvert.IPAddressWins;
            ras.WinsAddressAlt = rasEntryToConvert.IPAddressWinsAlt;
            ras.CustomEncryption = rasEntryToConvert.CustomEncryption;
            ras.RequireDataEncryption = rasEntryToConvert.RequireDataEncryption;
            ras.RequireW95MSChap = rasEntryToConvert.RequireW95MSChap;
            switch (rasEntryToConvert.EncryptionType)
            {
                case RasApiBase.EntryEncryptionType.ET_None:
                    ras.EncryptionType = EncryptionTypes.None;
                    break;

                case RasApiBase.EntryEncryptionType.ET_Optional:
                    ras.EncryptionType = EncryptionTypes.Optional;
                    break;

                case RasApiBase.EntryEncryptionType.ET_Require:
                    ras.EncryptionType = EncryptionTypes.Require;
                    break;

                case RasApiBase.EntryEncryptionType.ET_RequireMax:
                    ras.EncryptionType = EncryptionTypes.RequireMax;
                    break;
            }
            ras.NetworkName = rasEntryToConvert.DeviceName;
            // Both the "First" and the "Only" strategies map to one network type. A VS_L2tpFirst
            // entry read here and written back through SetRasProfile is therefore saved as
            // VS_L2tpOnly. Any other strategy becomes Auto, which is written back as VS_Default.
            if ((rasEntryToConvert.VpnStrategy == RasApiBase.VpnStrategyType.VS_L2tpOnly) || (rasEntryToConvert.VpnStrategy == RasApiBase.VpnStrategyType.VS_L2tpFirst))
            {
                ras.NetworkType = VpnNetworkEnum.L2TPIPsec;
            }
            else if ((rasEntryToConvert.VpnStrategy == RasApiBase.VpnStrategyType.VS_PptpFirst) || (rasEntryToConvert.VpnStrategy == RasApiBase.VpnStrategyType.VS_PptpOnly))
            {
                ras.NetworkType = VpnNetworkEnum.PPTP;
            }
            else
            {
                ras.NetworkType = VpnNetworkEnum.Auto;
            }
            ras.PreSharedKey = "";
            return ras;
        }

        /// <summary>
        /// A plain holder for three int counters, all zero on a new instance. It is separate from
        /// the ConnectionModel.ConnectionStatistics2 that NdisDevice fills, so GetNdisStatistics
        /// copies field by field.
        /// </summary>
        public class ConnectionStatistics2
        {
            private int connectDuration;
            private int bytesReceived;
            private int bytesTransmitted;

            /// <summary>
            /// For WiFi this is milliseconds since WifiEstablished. For RAS and NDIS it is copied
            /// unchanged from the underlying statistics.
            /// </summary>
            public int ConnectDuration
            {
                get
                {
                    return this.connectDuration;
                }
                set
                {
                    this.connectDuration = value;
                }
            }

            public int BytesReceived
            {
                get
                {
                    return this.bytesReceived;
                }
                set
                {
                    this.bytesReceived = value;
                }
            }

            public int BytesTransmitted
            {
                get
                {
                    return this.bytesTransmitted;
                }
                set
                {
                    this.bytesTransmitted = value;
                }
            }
        }
    }
}
