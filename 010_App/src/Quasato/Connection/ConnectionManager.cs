/*
 * Manages named books of connection profiles kept as files under one storage folder, and drives
 * connecting, disconnecting and status tracking for those profiles through an
 * ActiveSync.ConnectionModule. The constructor builds the folder path, subscribes to module
 * events, loads every book (creating "default" if it is absent) and starts a background thread
 * that once a second compares each profile's SimplifiedState with what the module reports,
 * correcting the state, recording statistics and raising ConnectionManagerEvent. State events from
 * the module arrive in OnModuleConnectionEvent, which finds the profile by name across the books
 * and updates it. Most profile operations act on the current book chosen by SelectBook, a
 * selection that both threads read. Wi-Fi adapter queries and reachability checks through
 * System.Net.NetworkInformation complete the class, and Dispose removes profiles from the module,
 * stops the thread and disposes the module.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Resources;
using System.Globalization;
using System.Collections;

using App.Obex;
using App.Contacts2;
using App.Ndis;
using App.Connectivity;
using SmartConnect;
using ConnectionModel;

namespace Quasato.Connection
{
    /// <summary>
    /// Summary description for ConnectionManager.
    /// </summary>
    public class ConnectionManager : IConnectionManager, IDisposable
    {
        /// <summary>
        /// Static, so every instance shares one logger. The first constructor that finds it null
        /// creates it, and ReleaseResources clears it. After that, Logger returns null until
        /// another instance is constructed, which is why most log calls test for null first.
        /// </summary>
        private static ILogger logger;
        /// <summary>
        /// Exposed through LoggerIdentifier; nothing in this class changes it from 100.
        /// </summary>
        private static int loggerIdentifier = 100;

        #region Consts
        /// <summary>
        /// Name of the book that LoadBooks makes sure exists; DeleteCurrentBook refuses to delete
        /// it, comparing names case-insensitively.
        /// </summary>
        private const string DEFAULT_BOOK = "default";
        #endregion

        /// <summary>
        /// All loaded books, keyed by book name with the default case-sensitive comparer.
        /// SelectBook and FindBook need the exact case, while OnModuleConnectionEvent and
        /// DeleteCurrentBook compare names ignoring case. The monitor thread reads this dictionary
        /// while CreateBook and DeleteCurrentBook change it.
        /// </summary>
        private Dictionary<string, ConnectionProfileBook> books = new Dictionary<string, ConnectionProfileBook>();
        /// <summary>
        /// The component that actually adds, removes, connects and queries profiles and reports
        /// their state. ReleaseResources disposes it and sets it to null, which is why many methods
        /// test it for null before use.
        /// </summary>
        private ActiveSync.ConnectionModule connectionModule;
        /// <summary>
        /// A name rather than a reference, so each user re-resolves it with FindBook and gets null
        /// once the book has left the dictionary.
        /// </summary>
        private string currentProfilesBook = DEFAULT_BOOK;

        /// <summary>
        /// Fixed in the constructor and passed to every Save, LoadAll, LoadOrCreate and DeleteFile
        /// call, so all book files live in this one folder.
        /// </summary>
        private readonly string rootStoragePath;

        /// <summary>
        /// Runs MonitorConnections. It is a background thread, so it does not keep the process
        /// alive, and ReleaseResources waits at most five seconds for it to end.
        /// </summary>
        private Thread checkingThread;
        /// <summary>
        /// Signalled by ReleaseResources to end the MonitorConnections loop. It must exist before
        /// the thread starts, because the loop waits on it straight away.
        /// </summary>
        private ManualResetEvent stopCheckingThreadEvent;

        /// <summary>
        /// Guards the books' profile lists. MonitorConnections holds it while walking a list, and
        /// AddProfile and RemoveProfile hold it while changing one. Single state changes lock the
        /// profile object itself instead.
        /// </summary>
        private object lockProfile = new object();

        /// <summary>
        /// Raised synchronously through OnConnectionManagerEvent, both from the monitor thread and
        /// from whichever thread the module raises its events on, so handlers can be called from
        /// more than one thread.
        /// </summary>
        protected  event EventHandler<ConnectionManagerEventArgs> ConnectionManagerEvent;
        protected event EventHandler<NetworkDeviceDetectedEventArgs> NetworkDeviceDetectedEvent;

        /// <summary>
        /// Both dialer hooks pass straight through to connectionModule; nothing is stored in this
        /// class.
        /// </summary>
        public ModemDevice.AttachCheckHandler SuspendDialer
        {
            set
            {
                connectionModule.SuspendDialer = value;
            }
            get
            {
                return connectionModule.SuspendDialer; 
            }
        }

        public ModemDevice.AttachCheckHandler ResumeDialer 
        { 
            set 
            {
                connectionModule.ResumeDialer = value;
            }

            get 
            { 
                return connectionModule.ResumeDialer; 
            }
        }

        #region Events handlers
        /// <summary>
        /// The setter replaces the whole delegate rather than adding to it, so assigning a handler
        /// drops any earlier ones.
        /// </summary>
        public EventHandler<ConnectionManagerEventArgs> ConnectionManagerEventHandler
        {
            get { return ConnectionManagerEvent; }
            set { ConnectionManagerEvent = value; }
        }

        /// <summary>
        /// Replaces on set like ConnectionManagerEventHandler; it is only fed when the constructor
        /// was asked to enable Wi-Fi.
        /// </summary>
        public EventHandler<NetworkDeviceDetectedEventArgs> NetworkDeviceDetectedEventHandler
        {
            get { return NetworkDeviceDetectedEvent; }
            set { NetworkDeviceDetectedEvent = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="root">the files path for the connection profiles</param>
        /// <param name="storagePath">the storage path</param>
        public ConnectionManager(string root, string storagePath, bool enableWifi)
        {
            // Only the first instance creates the logger, or the first one constructed after a
            // Dispose has cleared it.
            if (logger == null)
            {
                logger = Log.GetLogger("ConnectionManager");
            }
            Logger.Warning("ConnectionManager component is initializing.");

            if (root == "")
            {
                rootStoragePath = System.IO.Path.Combine(AppDirectories.LocalApplicationDataDir, "Connect");
            }
            else
            {
                rootStoragePath = root + storagePath + @"\Connect\";
            }

            Logger.WarningFormat("Storage folder is {0}", rootStoragePath);

            // The module is created before LoadBooks and before the thread starts, so both can use
            // it. Device detection is subscribed only when enableWifi is true.
            connectionModule = new ActiveSync.ConnectionModule(enableWifi);
            if (enableWifi)
            {
                connectionModule.NetworkDeviceDetectedEvent += 
                    new EventHandler<NetworkDeviceDetectedEventArgs>(OnNetworkDeviceDetected);
            }

            // Subscribed before LoadBooks runs. An event handled before the books are loaded finds
            // no profile and is only logged.
            connectionModule.ConnectionModuleEvent += new EventHandler<App.Contacts2.ConnectionStateEventArgs>(OnModuleConnectionEvent);

            // Books are loaded before the monitor thread starts, so its first pass already sees
            // them.
            LoadBooks();
            stopCheckingThreadEvent = new ManualResetEvent(false);
            // The stop event is created on the line above, before this thread exists, because
            // MonitorConnections waits on it from its first iteration.
            checkingThread = new Thread(MonitorConnections);
            checkingThread.Name = "CheckConnections";
            checkingThread.IsBackground = true;
            checkingThread.Start();
        }
        #endregion
        #region destructor
        /// <summary>
        /// Every step in ReleaseResources sits under its disposing branch, so finalization releases
        /// nothing. Only Dispose stops the thread and disposes the module.
        /// </summary>
        ~ConnectionManager()
        {
            ReleaseResources(false);
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            ReleaseResources(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The teardown order is: remove profiles from the module while it still exists, stop and
        /// join the monitor thread, close its event, dispose the module, then clear the shared
        /// logger. Each step catches and logs its own exceptions, so a failure in one does not skip
        /// the rest. The monitor thread uses connectionModule until it exits, which is why the
        /// thread is stopped before the module is disposed.
        /// </summary>
        protected virtual void ReleaseResources(bool disposing)
        {
            if (disposing)
            {
                if (null != Logger)
                {
                    Logger.Warning("Remove RAS profile prior to exit.");
                }
                // Profiles are removed only from the module. The books are neither changed nor
                // saved, so the files keep these profiles and LoadBooks reads them again next
                // time.
                if (Directory.Exists(rootStoragePath))
                {
                    // Remove all transient profiles
                    String []baNames=ListBookNames();
                    foreach (String baName in baNames )
                    {
                        // SelectBook is called for its side effect. It makes baName the current
                        // book so ListProfiles returns that book's profiles, and the current book
                        // is left as the last name in the loop.
                        SelectBook(baName);
                        List<ConnectionProfile> profiles = ListProfiles();

                        if (null != profiles)
                        {
                            foreach (ConnectionProfile profile in profiles)
                            {
                                try
                                {
                                    // Which profiles are removed: a wireless LAN profile only when
                                    // its Type flag is true, and the continue keeps it from
                                    // reaching the common removal below. A VPN profile is removed
                                    // only when CreatedByUs is true, and any other profile is
                                    // always removed.
                                    if (profile is ConnectionProfileWirelessLan)
                                    {
                                        // Special case of Infra/Adhoc profile
                                        if (((ConnectionProfileWirelessLan)profile).Type)
                                        {
                                            connectionModule.Remove(profile);
                                        }
                                        continue;
                                    }
                                    else if (profile is ConnectionProfileVPN)
                                    {
                                        // Special case of vpn profile
                                        if (!((ConnectionProfileVPN)profile).CreatedByUs)
                                        {
                                            continue;
                                        }
                                    }

                                    if (Logger != null && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                    {
                                        Logger.InfoFormat("Remove RAS profile {0}", profile.Name);
                                    }

                                    connectionModule.Remove(profile);
                                }
                                catch (ConnectionException rasException)
                                {
                                    if (Logger != null) Logger.Debug(rasException.Message + rasException.StackTrace);
                                }
                                catch (NotImplementedException notImplEx)
                                {
                                    if (Logger != null) Logger.Debug(notImplEx.Message + notImplEx.StackTrace);
                                }
                                catch (InvalidOperationException invOpEx)
                                {
                                    if (Logger != null) Logger.Debug(invOpEx.Message + invOpEx.StackTrace);
                                }
                                catch (Exception ex)
                                {
                                    if (Logger != null) Logger.Debug(ex.Message + ex.StackTrace);
                                }
                            }
                        }
                    }
                }

                // Setting the event makes the next WaitOne in MonitorConnections return true and
                // end its loop. A pass already running finishes first.
                if (null != stopCheckingThreadEvent)
                {
                    try
                    {
                        // Signal the stop event for the monitoring thread
                        stopCheckingThreadEvent.Set();
                    }
                    catch (ObjectDisposedException odeEx)
                    {
                        if (null != Logger) Logger.Debug(odeEx.Message + odeEx.StackTrace);
                    }
                    catch (Exception ex)
                    {
                        if (null != Logger) Logger.Debug(ex.Message + ex.StackTrace);
                    }
                }

                if (null != checkingThread && checkingThread.IsAlive)
                {
                    try
                    {
                        // Waits at most 5000 ms; teardown then goes on whether or not the thread
                        // has ended.
                        checkingThread.Join(5000);
                    }
                    catch (ArgumentOutOfRangeException aoofEx)
                    {
                        Log.LogWarning(aoofEx.Message);
                    }
                    catch (ThreadStateException tsEx)
                    {
                        Log.LogWarning(tsEx.Message);
                    }
                    catch (Exception ex)
                    {
                        if (null != Logger) Logger.Debug(ex.Message + ex.StackTrace);
                    }
                }

                // The event is closed only after the join above, so the monitor loop is not left
                // waiting on a closed handle while it is still expected to stop normally.
                if (null != stopCheckingThreadEvent)
                {
                    try
                    {
                        stopCheckingThreadEvent.Close();
                    }
                    catch (ObjectDisposedException odeEx)
                    {
                        if (null != Logger) Logger.Debug(odeEx.Message + odeEx.StackTrace);
                    }
                    catch (Exception ex)
                    {
                        if (null != Logger) Logger.Debug(ex.Message + ex.StackTrace);
                    }
                    stopCheckingThreadEvent.Close();
                }

                // Once this field is null, the methods that test connectionModule return false,
                // null or nothing.
                if (null != connectionModule)
                {
                    try
                    {
                        connectionModule.Dispose();
                        connectionModule = null;
                    }
                    catch (Exception ex)
                    {
                        if (null != Logger) Logger.Debug(ex.Message + ex.StackTrace);
                    }
                }

                // The logger is static, so clearing it stops logging in every other live instance
                // too, until a new instance is constructed.
                if (null != logger)
                {
                    logger = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Get the logger. 
        /// </summary>
        public static ILogger Logger
        {
            get { return logger; }
        }

        /// <summary>
        /// Return the logger identifier.
        /// </summary>
        public static int LoggerIdentifier
        {
            get { return loggerIdentifier; }
        }

        #region Statistics components handling

        public ConnectionStatisticsManager StatisticsManager
        {
            get
            {
                // Null when the current book name no longer resolves to a loaded book.
                ConnectionProfileBook book = FindBook(currentProfilesBook);
                if (null != book)
                {
                    return book.StatisticsManager;
                }
                return null;
            }
        }
        #endregion

        /// <summary>
        /// holds the default profile of the current profiles book.
        /// </summary>
        /// <value>The default.</value>
        public ConnectionProfile DefaultConnectionProfile
        {
            set
            {
                // Each assignment rewrites the book file at once. With no current book the value
                // is dropped without any error.
                ConnectionProfileBook book = FindBook(currentProfilesBook);
                if (null != book)
                {
                    book.DefaultConnectionProfile = value;
                    book.Save(rootStoragePath);
                }
            }
            get
            {
                ConnectionProfileBook book = FindBook(currentProfilesBook);
                if (null != book)
                {
                    return book.DefaultConnectionProfile;
                }
                return null;
            }
        }

        public string RootPath
        {
            get
            {
                return rootStoragePath;
            }
        }

        /// <summary>
        /// Personal phonebook name.
        /// </summary>
        public string PersonalPhonebook
        {
            // A fixed name; nothing in this class creates or selects a book with it.
            get { return "personnal"; }
        }

        /// <summary>
        /// Used to accumulate statistics about a connection profiles.
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public ConnectionStatistics GetStatistics(ConnectionProfile profile)
        {
            // Searches the current book only, so the statistics of a profile held in another book
            // are not found here.
            ConnectionProfileBook book = FindBook(currentProfilesBook);
            if (null != book)
            {
                return book.StatisticsManager.FindStatistics(profile);
            }

            return null;
        }

        #region public methods

        /// <summary>
        /// Dispatch events
        /// </summary>
        /// <param name="e">ConnectionManagerEventArgs</param>
        protected virtual void OnConnectionManagerEvent(ConnectionManagerEventArgs e)
        {
            // Handlers run on the caller's thread. When the caller is MonitorConnections, that
            // thread holds lockProfile for the whole call.
            if (ConnectionManagerEventHandler != null)
            {
                ConnectionManagerEventHandler(this, e);
            }
        }

        /// <summary>
        /// Body of the monitor thread. Once a second, until stopCheckingThreadEvent is set, it
        /// walks every profile of every book, records statistics for connected non-VPN profiles,
        /// and reconciles SimplifiedState with what the module reports, raising
        /// ConnectionManagerEvent for each correction. It is the path that moves a Disconnecting
        /// profile to Disconnected once the module no longer reports it connected.
        /// </summary>
        protected void MonitorConnections()
        {
            // WaitOne returns false after the 1000 ms timeout, which starts another pass, and true
            // once the event is set, which ends the loop. A pass in progress is not interrupted.
            while (!stopCheckingThreadEvent.WaitOne(1000, false))
            {
                // A snapshot of the names. Books added during a pass are picked up on the next
                // one, and a book removed in the meantime is skipped by the null test below.
                string[] profilesBooks = ListBookNames();
                foreach (string profilesBook in profilesBooks)
                {
                    ConnectionProfileBook book = FindBook(profilesBook);
                    if (null == book)
                    {
                        continue;
                    }

                    // Empty books come back as null and are skipped.
                    List<ConnectionProfile> profiles = GetBookProfiles(book);
                    if (null == profiles)
                    {
                        continue;
                    }
                    

                    // The lock is held while walking the book's own live profile list.
                    // AddProfile and RemoveProfile take the same lock to add or remove profiles,
                    // so the list cannot change during this loop and the enumeration cannot throw.
                    lock (this.lockProfile)
                    {
                        // OnModuleConnectionEvent can still change a profile's state during this
                        // walk, because it writes under the profile's own lock rather than
                        // lockProfile.
                        foreach (ConnectionProfile profile in profiles)
                        {
                            ActiveSync.ConnectionModule.ConnectionStatistics2 status = null;
                            // Both module queries are made once per profile per pass. The variable
                            // named connectedByThirdParty holds the result of IsDisconnected. The
                            // two are separate queries, so both can be false at the same time.
                            bool connected = IsConnected(profile);
                            bool connectedByThirdParty = IsDisconnected(profile);

                            // Statistics are sampled only while this manager and the module both
                            // regard the profile as connected, and never for VPN profiles. Record
                            // gets the module's duration and byte counts on every such pass.
                            if (profile.SimplifiedState == ConnectionProfile.ConnectionState2.Connected)
                            {
                                // Check if statistics have to be updated.
                                if (connected && null != connectionModule && null != profile && !(profile is ConnectionProfileVPN))
                                {
                                    if (connectionModule.GetStatistics(profile, out status))
                                    {
                                        if (null != status)
                                        {
                                            book.StatisticsManager.Record(profile, status.ConnectDuration, status.BytesReceived, status.BytesTransmitted);
                                        }
                                    }
                                }
                            }

                            // A Connected profile the module no longer reports as connected
                            // becomes Disconnected, but only if the module confirms the
                            // disconnection or the profile is wireless LAN. A Disconnecting
                            // profile passes the same test and is reported as a successful
                            // disconnection. A Disconnected profile the module reports as
                            // connected is adopted as Connected. Connecting, Undefined and any
                            // other state are left unchanged.
                            switch (profile.SimplifiedState)
                            {
                                case ConnectionProfile.ConnectionState2.Connected :
                                    if (!connected)
                                    {
                                        if (connectedByThirdParty || profile is ConnectionProfileWirelessLan)
                                        {
                                            if (null != Logger) Logger.ErrorFormat("{0} has been disconnected by third party application.", profile.Name);
                                            // State writes lock the profile object, the same lock
                                            // that Connect, Disconnect and OnModuleConnectionEvent
                                            // use for their writes.
                                            lock (profile)
                                            {
                                                profile.SimplifiedState = ConnectionProfile.ConnectionState2.Disconnected;
                                            }
                                            // VPN profiles keep no running statistics and are not
                                            // released in the module on this path, which matches
                                            // the statistics skip above.
                                            if (!(profile is ConnectionProfileVPN))
                                            {
                                                book.StatisticsManager.CloseRunningStatistics(profile);
                                                connectionModule.ReleaseProfile(profile);
                                            }
                                            OnConnectionManagerEvent(new ConnectionManagerEventArgs(ConnectionState.Disconnected, profile.Name, "ER_DISCONNECTED_BY_THIRD_APPLICATION", profile.GetType()));
                                        }
                                    }
                                    break;
                                case ConnectionProfile.ConnectionState2.Disconnecting:
                                    if (!connected)
                                    {
                                        if (connectedByThirdParty || profile is ConnectionProfileWirelessLan)
                                        {
                                            if (null != Logger) Logger.WarningFormat("{0} disconnection's successful.", profile.Name);
                                            lock (profile)
                                            {
                                                profile.SimplifiedState = ConnectionProfile.ConnectionState2.Disconnected;
                                            }
                                            if (!(profile is ConnectionProfileVPN))
                                            {
                                                book.StatisticsManager.CloseRunningStatistics(profile);
                                                connectionModule.ReleaseProfile(profile);
                                            }
                                            OnConnectionManagerEvent(new ConnectionManagerEventArgs(ConnectionState.Disconnected, profile.Name, "Disconnection's successful", profile.GetType()));
                                        }
                                    }
                                    break;
                                case ConnectionProfile.ConnectionState2.Disconnected:
                                    // No statistics are opened here. Because the state is now
                                    // Connected and the module reports the profile connected, the
                                    // statistics check above starts recording on the next pass.
                                    if (connected)
                                    {
                                        if (null != Logger) Logger.ErrorFormat("{0} has been connected by third party application.", profile.Name);
                                        lock (profile)
                                        {
                                            profile.SimplifiedState = ConnectionProfile.ConnectionState2.Connected;
                                        }
                                        OnConnectionManagerEvent(new ConnectionManagerEventArgs(ConnectionState.Connected, profile.Name, "ER_CONNECTED_BY_THIRD_APPLICATION", profile.GetType()));
                                    }
                                    break;

                                case ConnectionProfile.ConnectionState2.Connecting:
                                    break;
                            }
                        }
                    }
                }
            }

            // Reached only after the stop event has ended the loop.
            if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
            {
                Logger.Info("<<< ConnectionsCheck");
            }
        }

        /// <summary>
        /// Load a specific profiles book
        /// </summary>
        /// <param name="bookName">the profiles book name</param>
        /// <returns>true is the books exist and was loaded, false otherwise</returns>
        public bool SelectBook(string bookName)
        {
            // A null or unknown name leaves the current book unchanged and returns false. The name
            // must match the dictionary key exactly, including letter case.
            if (null != bookName && books.ContainsKey(bookName))
            {
                currentProfilesBook = bookName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// With no module or no profile the answer is false, so callers cannot tell "not connected"
        /// apart from "no module".
        /// </summary>
        public bool IsConnected(ConnectionProfile profile)
        {
            if (null != connectionModule && null != profile)
            {
                return connectionModule.IsConnected(profile);
            }
            return false;
        }

        /// <summary>
        /// Defaults to true when there is no module or profile, the opposite default to
        /// IsConnected.
        /// </summary>
        public bool IsDisconnected(ConnectionProfile profile)
        {
            if (null != connectionModule && null != profile)
            {
                return connectionModule.IsDisconnected(profile);
            }
            return true;
        }

        /// <summary>
        /// Return the IP address of the connection of the specified profile
        /// </summary>
        /// <returns>the IP address</returns>
        public string GetIpAddress(ConnectionProfile profile)
        {
            if (null != connectionModule && null != profile)
            {
                // Returns the empty string, not null, when there is no module or profile.
                return connectionModule.GetIpAddress(profile);
            }
            return "";
        }

        public void DisconnectDefault()
        {
            // Throws NoSpecifiedDefaultException when the current book is missing or has no
            // default profile.
            ConnectionProfileBook book = FindBook(currentProfilesBook);
            if (null != book && book.DefaultConnectionProfile != null)
            {
                Disconnect(book.DefaultConnectionProfile);
            }
            else
            {
                throw new NoSpecifiedDefaultException();
            }
        }

        /// <summary>
        /// Disconnect marks the profile Disconnecting and asks the module to disconnect it. The
        /// monitor loop then reports Disconnected once the module confirms it.
        /// </summary>
        public void Disconnect(ConnectionProfile profile)
        {
            // profile must not be null, because its Name is read for logging before the null test
            // below.
            if (null != Logger) Logger.Warning("Disconnecting connection profile " + profile.Name);
            if (null != connectionModule && null != profile)
            {
                // The state is set before the module call, so any read after this already shows
                // Disconnecting. The monitor loop or a module event then moves the profile on to
                // Disconnected.
                lock (profile)
                {
                    profile.SimplifiedState = ConnectionProfile.ConnectionState2.Disconnecting;
                }
                connectionModule.Disconnect(profile);
            }
        }

        public void ReleaseDevice(ConnectionProfile profile)
        {
            if (Logger != null) Logger.Warning("ReleaseDevice.");

            // A null profile, or one with an empty name, is ignored apart from a debug log.
            if (null == profile || String.IsNullOrEmpty(profile.Name))
            {
                if (Logger != null) Logger.Debug("ReleaseDevice: Wrong parameter.");
                return;
            }

            if (Logger != null) Logger.Warning("ReleaseDevice: " + profile.Name);

            // Releases the profile in the module without changing SimplifiedState or closing
            // statistics, unlike the release paths in MonitorConnections.
            connectionModule.ReleaseProfile(profile);
        }

        /// <summary>
        /// Blocks the caller for up to 120 checks 100 ms apart, about 12 seconds, waiting for
        /// another thread to set Disconnected. It returns false on timeout, while the disconnection
        /// may still complete later. When called from a ConnectionManagerEvent handler on the
        /// monitor thread, that thread cannot make its own updates while it waits.
        /// </summary>
        public bool DisconnectAndWait(ConnectionProfile profile)
        {
            Disconnect(profile);

            const int loopCountMax = 120;
            for (int loopCount = 0; loopCount < loopCountMax; loopCount ++)
            {
                // The first check runs before any sleep. Because Disconnect sets Disconnecting
                // when a module exists, success normally requires another thread to have changed
                // the state again.
                if (profile.SimplifiedState == ConnectionProfile.ConnectionState2.Disconnected)
                {
                    return true;
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            return false;
        }

        /// <summary>
        /// Same precondition as DisconnectDefault: the current book must have a default profile, or
        /// NoSpecifiedDefaultException is thrown.
        /// </summary>
        public void ConnectDefault(IDeviceConnection device)
        {
            ConnectionProfileBook book = FindBook(currentProfilesBook);
            if (null != book && book.DefaultConnectionProfile != null)
            {
                // The default profile is connected with setExtraInitializationCommands set to
                // true.
                Connect(book.DefaultConnectionProfile, device, true);
            }
            else
            {
                throw new NoSpecifiedDefaultException();
            }
        }

        public string GetExtraInitializationCommands(ConnectionProfileRas rasProfileToConnect, ModemDevice device)
        {
            // Returns null when the module, profile or device is missing; otherwise it returns
            // whatever the module builds for that RAS profile and modem.
            if (connectionModule != null && rasProfileToConnect != null && device != null)
            {
                return connectionModule.GetExtraInitializationCommands(rasProfileToConnect, device);
            }
            return null;
        }

        public void Connect(ConnectionProfile profile, IDeviceConnection device, bool setExtraInitializationCommands)
        {
            // The device null test guards only this log message. With a module and a profile
            // present, a null device is still passed to the module below.
            if (null != profile && null != device && null != Logger)
            {
                Logger.WarningFormat("Connecting connection profile {0}", profile.Name);
            }
            if (null != connectionModule && null != profile)
            {
                lock (profile)
                {
                    // Set before asking the module, so pollers such as ConnectAndWait see
                    // Connecting from this point.
                    profile.SimplifiedState = ConnectionProfile.ConnectionState2.Connecting;
                }
                connectionModule.Connect(profile, device, setExtraInitializationCommands);
            }
        }

        /// <summary>
        /// Polls like DisconnectAndWait, with up to 120 checks at 100 ms. It returns true on
        /// Connected, false at once on Disconnected, and false after about 12 seconds otherwise.
        /// Both outcomes depend on another thread changing the state that Connect has just set.
        /// </summary>
        public bool ConnectAndWait(ConnectionProfile profile, IDeviceConnection device)
        {
            Connect(profile, device, true);

            const int loopCountMax = 120;
            for (int loopCount = 0; loopCount < loopCountMax; loopCount ++)
            {
                if (profile.SimplifiedState == ConnectionProfile.ConnectionState2.Connected)
                {
                    return true;
                }
                
                if (profile.SimplifiedState == ConnectionProfile.ConnectionState2.Disconnected)
                {
                    return false;
                }
                
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>
        /// Get current profiles books list.
        /// </summary>
        /// <returns>current profiles books list</returns>
        public string[] ListBookNames()
        {
            // The array is sized from the current count before copying, and the names come out in
            // dictionary order, which is not sorted.
            string[] res = new string[books.Count];

            try
            {
                // Reading profiles books
                books.Keys.CopyTo(res, 0);
            }
            catch (InvalidOperationException ioEx)
            {
                Log.LogWarning("{0} {1}", ioEx.Message, ioEx.StackTrace);
            }

            return res;
        }

        /// <summary>
        /// Get the profiles that belong to the current profiles book.
        /// </summary>
        /// <returns>List of profiles</returns>
        public List<ConnectionProfile> ListProfiles()
        {
            // Returns the book's own list, not a copy, so a caller who changes it changes the
            // book. An empty list is reported as null, just like a missing book.
            ConnectionProfileBook book = FindBook(currentProfilesBook);

            if (null != book)
            {
                if (null != book.ConnectionProfiles && book.ConnectionProfiles.Count > 0)
                {
                    return book.ConnectionProfiles;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the profiles that belong to specific profiles book.
        /// </summary>
        /// <param name="book">profiles book,</param>
        /// <returns>List of profiles</returns>
        internal List<ConnectionProfile> GetBookProfiles(ConnectionProfileBook book)
        {
            // The same contract as ListProfiles, but for the book passed in rather than the
            // current one.
            if (null != book)
            {
                if (null != book.ConnectionProfiles && book.ConnectionProfiles.Count > 0)
                {
                    return book.ConnectionProfiles;
                }
            }
            return null;
        }

        /// <summary>
        /// Create a profile book with the passed profile book name  
        /// </summary>
        /// <param name="connectionProfilesBookName"></param>
        /// <returns></returns>
        public bool CreateBook(string connectionProfilesBookName)
        {
            // Besides its return values, this can throw NameExistsException or
            // InvalidCharsException from ValidateBookName, or IOException for a name that is
            // already taken.
            if (null != Logger) Logger.WarningFormat("Creating connection profiles book {0}", connectionProfilesBookName);
            if (!ValidateBookName(connectionProfilesBookName))
            {
                return false;
            }

            if (FindBook(connectionProfilesBookName) != null)
            {
                // There is already a book with this name
                throw new IOException();
            }

            // LoadOrCreate may pick up an existing file of that name from the folder. The book is
            // added under the Name it reports and does not become the current book; SelectBook
            // does that.
            ConnectionProfileBook profilesBook = ConnectionProfileBook.LoadOrCreate(rootStoragePath, connectionProfilesBookName);
            books.Add(profilesBook.Name, profilesBook);
            // Reaching this line means a book was added to the dictionary, so the result is true.
            return (null != profilesBook);
        }

        /// <summary>
        /// Delete the current profiles book from the device.
        /// </summary>
        /// <returns></returns>
        public bool DeleteCurrentBook()
        {
            if (null != Logger) Logger.Warning("Deleting current connection profiles book " + rootStoragePath);

            // Refused cases: a null or empty current name, and the default book under any letter
            // case.
            if (null == currentProfilesBook || currentProfilesBook.Length == 0)
            {
                return false;
            }

            if (String.Compare(DEFAULT_BOOK, currentProfilesBook, true, CultureInfo.InvariantCulture) == 0)
            {
                return false;
            }

            // The book leaves the dictionary before its file is deleted. If DeleteFile throws
            // IOException, the method returns false with the book already gone from memory and
            // currentProfilesBook still naming it, so FindBook on the current name returns null
            // until SelectBook is called.
            try
            {
                ConnectionProfileBook book = FindBook(currentProfilesBook);
                if (null != book)
                {
                    books.Remove(book.Name);
                    book.DeleteFile(rootStoragePath);
                }
            }
            catch (IOException)
            {
                return false;
            }
            
            // On success the selection falls back to the default book, which LoadBooks made sure
            // exists.
            currentProfilesBook = DEFAULT_BOOK;

            return true;
        }

        #endregion


        #region internal methods

        /// <summary>
        /// Called once from the constructor. It creates the storage folder if needed, adds every
        /// book LoadAll returns, then makes sure a "default" book exists. Two books with the same
        /// Name from LoadAll make Dictionary.Add throw ArgumentException, which propagates out of
        /// the constructor.
        /// </summary>
        internal void LoadBooks()
        {
            if (!Directory.Exists(rootStoragePath))
            {
                if (Logger != null) Logger.WarningFormat("Creating folder {0}", rootStoragePath);
                Directory.CreateDirectory(rootStoragePath);
            }

            List<ConnectionProfileBook> profilesBooks = ConnectionProfileBook.LoadAll(rootStoragePath);
            foreach (ConnectionProfileBook profilesBook in profilesBooks)
            {
                this.books.Add(profilesBook.Name, profilesBook);
            }

            // currentProfilesBook is reset only when the default book had to be created. When it
            // was loaded from disk, the field keeps its initializer, which is the same name.
            if (!books.ContainsKey(DEFAULT_BOOK))
            {
                ConnectionProfileBook profilesBook = ConnectionProfileBook.LoadOrCreate(rootStoragePath, DEFAULT_BOOK);
                books.Add(profilesBook.Name, profilesBook);
                // Currently selected profiles book is default.
                currentProfilesBook = DEFAULT_BOOK;
            }
        }

        // Returns the profiles book of the specified name
        internal ConnectionProfileBook FindBook(string bookName)
        {
            ConnectionProfileBook res;
            // A null name gives null rather than the ArgumentNullException that TryGetValue would
            // raise.
            if (null != bookName && books.TryGetValue(bookName, out res))
            {
                return res;
            }
            return null;
        }

        /// <summary>
        /// Add a profile in the current profile's book  
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public bool AddProfile(ConnectionProfile profile, IDeviceConnection device)
        {
            // profile must not be null, because its Name is read here before the null test below.
            if (Logger != null) Logger.WarningFormat("Adding connection profile {0} to book {1}", profile.Name, currentProfilesBook);

            ConnectionProfileBook book = FindBook(currentProfilesBook);
            if (null != book && null != profile && null != connectionModule)
            {
                // The order is the module first, then the in-memory book, then the file. If the
                // module call throws, the book and file are untouched. If Save throws, the profile
                // is already in the module and in the in-memory book. The lock keeps
                // MonitorConnections from walking any book's list while this one changes.
                lock (this.lockProfile)
                {
                    // Add profile
                    connectionModule.Add(profile, device);
                    book.AddConnectionProfile(profile);
                    book.Save(rootStoragePath);
                }
                // True whenever the book, profile and module exist and none of the three calls
                // threw.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirrors AddProfile: the profile is removed from the module, then from the book, and
        /// the book file is rewritten under lockProfile.
        /// </summary>
        public bool RemoveProfile(ConnectionProfile profile)
        {
            // profile must not be null, because its Name is read for logging before the null test
            // below.
            if (Logger != null) Logger.WarningFormat("Removing connection profile {0}, from book {1}", profile.Name, currentProfilesBook);

            ConnectionProfileBook book = FindBook(currentProfilesBook);
            if (null != book && null != profile && null != connectionModule)
            {
                // Module removal comes first, so the profile is already out of the module if the
                // book update or the save then throws.
                lock (this.lockProfile)
                {
                    // Remove profile
                    connectionModule.Remove(profile);
                    book.RemoveConnectionProfile(profile);
                    book.Save(rootStoragePath);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Return the connection profile of the specified connection profile name  
        /// </summary>
        /// <param name="profileName"></param>
        /// <returns></returns>
        public ConnectionProfile GetProfile(string profileName)
        {
            ConnectionProfileBook book = FindBook(currentProfilesBook);
            if (null != book)
            {
                // Searches the current book only, using the book's own name matching.
                return book.FindConnectionProfile(profileName);
            }
            return null;
        }

        /// <summary>
        /// Return true when the passed name is not already used and doesn't
        /// contain invalid characters
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        protected bool ValidateBookName(string name)
        {
            // Returns true or throws. An existing name, found with the exact-case lookup, gives
            // NameExistsException, and any character that Path.GetInvalidFileNameChars lists gives
            // InvalidCharsException.
            if (FindBook(name) != null)
            {
                throw new NameExistsException(name);
            }

            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                throw new InvalidCharsException();
            }

            return true;
        }

        #endregion

        #region Events Handlers

        /// <summary>
        /// Runs on whichever thread the module raises ConnectionModuleEvent on. It finds the
        /// profile by name, ignoring case, first in the current book and then in the others,
        /// considering only profiles that are not Disconnected. It changes SimplifiedState only for
        /// Undefined or Disconnecting profiles, and forwards every event for a found profile to
        /// ConnectionManagerEvent. The profile lists are read here without lockProfile.
        /// </summary>
        internal void OnModuleConnectionEvent(object sender, App.Contacts2.ConnectionStateEventArgs args)
        {
            if (null != Logger)
            {
                Logger.Warning(String.Format("EventsHandler: {0} - {1} - {2}.", args.Name, args.State, args.ErrorDescription));
            }

            // Retrieve profile from current book first, if not available check in all books.
            ConnectionProfile profile = null;
            // Tracks the book the profile was found in, so the Disconnected branch closes
            // statistics in that book rather than in the current one.
            ConnectionProfileBook currentBook = FindBook(currentProfilesBook);

            List<ConnectionProfile> profiles = ListProfiles();
            if (null != profiles && profiles.Count > 0)
            {
                foreach (ConnectionProfile prof in profiles)
                {
                    // Disconnected profiles are skipped. An event about a profile already treated
                    // as disconnected is therefore not matched, and is only logged at the end,
                    // unless a still-active profile of the same name exists in another book.
                    if (prof.SimplifiedState != ConnectionProfile.ConnectionState2.Disconnected)
                    {
                        if (String.Compare(prof.Name, args.Name, true, CultureInfo.InvariantCulture) == 0)
                        {
                            profile = prof;
                            break;
                        }
                    }
                }
            } 
            else if (null != Logger)
            {
                Logger.Error("No profiles found");
            }

            if (null == profile)
            {
                // Profile not found in current profiles book, search in all books
                foreach (ConnectionProfileBook aBook in books.Values)
                {
                    // The current book was already searched above, so it is skipped here; this
                    // comparison ignores case although the dictionary keys do not.
                    if (String.Compare(aBook.Name, currentProfilesBook, true, CultureInfo.InvariantCulture) != 0)
                    {
                        List<ConnectionProfile> profilesFromBook = aBook.ConnectionProfiles;

                        if (null != profilesFromBook && profilesFromBook.Count > 0)
                        {
                            foreach (ConnectionProfile prof in profilesFromBook)
                            {
                                if (prof.SimplifiedState != ConnectionProfile.ConnectionState2.Disconnected)
                                {
                                    if (String.Compare(prof.Name, args.Name, true, CultureInfo.InvariantCulture) == 0)
                                    {
                                        currentBook = aBook;
                                        profile = prof;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    
                    if (null != profile)
                    {
                        break;
                    }
                }
            }

            if (null != profile)
            {
                // Profiles that are Connecting or Connected keep their state here; the event is
                // still forwarded below.
                if (profile.SimplifiedState == ConnectionProfile.ConnectionState2.Undefined ||
                    profile.SimplifiedState == ConnectionProfile.ConnectionState2.Disconnecting)
                {
                    // The six progress states all collapse into Connecting.
                    if (args.State == ConnectionState.Authenticating ||
                        args.State == ConnectionState.ConnectionEstablished ||
                        args.State == ConnectionState.Dialing ||
                        args.State == ConnectionState.OpeningCommunicationPort ||
                        args.State == ConnectionState.PreparingDevice ||
                        args.State == ConnectionState.Authenticated)

                    {
                        lock (profile)
                        {
                            profile.SimplifiedState = ConnectionProfile.ConnectionState2.Connecting;
                        }
                    }

                    else if (args.State == ConnectionState.Connected)
                    {
                        lock (profile)
                        {
                            profile.SimplifiedState = ConnectionProfile.ConnectionState2.Connected;
                        }
                    }
                    else if (args.State == ConnectionState.Disconnected)
                    {
                        lock (profile)
                        {
                            profile.SimplifiedState = ConnectionProfile.ConnectionState2.Disconnected;
                        }

                        // Only a Disconnected event closes statistics and releases the profile.
                        // Failed only logs and leaves the state as it was.
                        if (null != currentBook && null != currentBook.StatisticsManager)
                        {
                            currentBook.StatisticsManager.CloseRunningStatistics(profile);
                        }
                        
                        // Unlike the release paths in MonitorConnections, this one releases VPN
                        // profiles too.
                        connectionModule.ReleaseProfile(profile);
                    }
                    else if (args.State == ConnectionState.Failed)
                    {
                        if (null != Logger) Logger.Warning(args.Name + " failed.");
                    }
                }
            }

            if (null != profile)
            {
                // Listeners receive args.State, the module's own state, not the simplified state;
                // they get it whether or not the simplified state changed.
                OnConnectionManagerEvent(new ConnectionManagerEventArgs(args.State, args.Name, args.ErrorDescription, profile.GetType()));
            }
            else if (null != Logger)
            {
                Logger.Debug(String.Format("Profile {0} not found in {1}", args.Name, this.currentProfilesBook));
            }
        }

        /// <summary>
        /// Relays module device detection to NetworkDeviceDetectedEvent; it is subscribed only when
        /// Wi-Fi was enabled in the constructor.
        /// </summary>
        internal void OnNetworkDeviceDetected(object sender, NetworkDeviceDetectedEventArgs args)
        {
            if (null != Logger)
            {
                Logger.Warning(String.Format("_connectionModule_NetworkDeviceDetectedEvent: {0} - {1} - {2}", args.Name, args.Model, args.Description));
            }

            if (null != NetworkDeviceDetectedEventHandler)
            {
                NetworkDeviceDetectedEventHandler(this, args);
            }
        }

        #endregion

        /// <summary>
        /// Fixed answers: WinRas gives true and WinTapi gives false, while Wifi depends on what the
        /// module reports. Any other value, or a module already disposed, gives false.
        /// </summary>
        public bool IsComponentAvailable(ComponentEnums component)
        {
            if (null == connectionModule)
            {
                return false;
            }

            switch (component)
            {
                case ComponentEnums.WinRas:
                    return true;
                case ComponentEnums.WinTapi:
                    return false;
                case ComponentEnums.Wifi:

                    return connectionModule.IsWiFiComponentInstalled;
            }

            return false;
        }

        public IList<AccessPointInformation> GetAccessPoints(string deviceName)
        {
            // Returns null for a missing module or device name, and when the adapter or SSID
            // lookup throws WifiException. Otherwise it returns one entry per BSSID the adapter
            // reports.
            if (null == connectionModule || null == deviceName)
            {
                return null;
            }

            WifiModule.Information.AdapterInfo ai = null;
            ArrayList ssidListInfo = null;
            try
            {
                ai = connectionModule.GetWiFiInterface.GetAdapterFromDeviceName(deviceName);
                ssidListInfo = connectionModule.GetWiFiInterface.GetSsidList(ai);
            }
            catch (WifiModule.Exception.WifiException wifiEx)
            {
                if (Logger != null) Logger.Debug("UpdateAccessPointList: " + wifiEx.Message);
                return null;
            }

            IList<AccessPointInformation> deviceInformationList = null;
            try
            {
                deviceInformationList = new List<AccessPointInformation>();
            }
            catch (OutOfMemoryException oomEx)
            {
                if (Logger != null) Logger.Debug("UpdateAccessPointList: " + oomEx.Message);
                return null;
            }

            // Each encoding string joins an authentication prefix to a cipher name. TKIPenabled
            // with WPAPSK gives "WPA-PSK TKIP", and WEP with any other mode gives "WEP". An
            // unlisted cipher with WPA gives "WPA " with a trailing space, and neither listed
            // gives "".
            foreach (WifiModule.Information.BssidInformation bi in ssidListInfo)
            {
                AccessPointInformation deviceInformation;
                string encoding = "";

                switch (bi.EncryptionStatus)
                {
                    case WifiModule.EncryptionStatusEnumeration.WEP:
                    case WifiModule.EncryptionStatusEnumeration.WEPEnabled:
                        encoding = "WEP";
                        break;
                    case WifiModule.EncryptionStatusEnumeration.TKIP:
                    case WifiModule.EncryptionStatusEnumeration.TKIPenabled:
                        encoding = "TKIP";
                        break;
                    case WifiModule.EncryptionStatusEnumeration.AES:
                    case WifiModule.EncryptionStatusEnumeration.AESenabled:
                        encoding = "AES";
                        break;
                }

                switch (bi.AuthenticationMode)
                {
                    case WifiModule.AuthenticationModesEnumeration.WPA:
                        encoding = "WPA " + encoding;
                        break;
                    case WifiModule.AuthenticationModesEnumeration.WPAPSK:
                        encoding = "WPA-PSK " + encoding;
                        break;
                }

                deviceInformation = new AccessPointInformation(bi.Ssid, bi.BssidString, bi.Privacy,
                            bi.Hidden, encoding, (int)bi.InfraMode, bi.Rssi, bi.SignalStrength);
                // The adapter is looked up again for every access point, so n entries cost n extra
                // lookups. A lookup that throws WifiException leaves NetworkInterface null for
                // that entry.
                deviceInformation.NetworkInterface = GetNetworkInterface(deviceName);
                deviceInformationList.Add(deviceInformation);
            }

            return deviceInformationList;
        }

        public NetworkInterfaceInformation GetNetworkInterface(string deviceName)
        {
            // Returns null for a null or empty name, or when the adapter lookup throws
            // WifiException. Otherwise it returns a new NetworkInterfaceInformation built from the
            // adapter.
            if (null == deviceName || deviceName.Length == 0)
            {
                return null;
            }

            WifiModule.Information.AdapterInfo ai = null;

            try
            {
                ai = connectionModule.GetWiFiInterface.GetAdapterFromDeviceName(deviceName);
            }
            catch (WifiModule.Exception.WifiException wifiEx)
            {
                if (null != Logger) Logger.Debug("GetDeviceInformation: " + wifiEx.Message);
                return null;
            }

            NetworkInterfaceInformation networkInterfaceInformation = null;
            try
            {
                networkInterfaceInformation = new NetworkInterfaceInformation(ai);
            }
            catch (OutOfMemoryException oomEx)
            {
                if (null != Logger) Logger.Debug("GetDeviceInformation: " + oomEx.Message);
                return null;
            }

            return networkInterfaceInformation;
        }
        
        public void ForceDeAssociation(string deviceName)
        {
            // Returns without any error for an empty name or a failed adapter lookup. Exceptions
            // from the de-association call itself propagate.
            if (null == deviceName || deviceName.Length == 0)
            {
                return;
            }

            WifiModule.Information.AdapterInfo ai = null;
            try
            {
                ai = connectionModule.GetWiFiInterface.GetAdapterFromDeviceName(deviceName);
            }
            catch (WifiModule.Exception.WifiException wifiEx)
            {
                if (Logger != null) Logger.Debug("ForceDeAssociation: " + wifiEx.Message);
                return;
            }

            connectionModule.GetWiFiInterface.ForceDeAssociation(ai);
        }
                
        public IDictionary<string, NetworkInterfaceInformation> GetNetworkInterfaces()
        {
            // Returns null when Wi-Fi is unavailable, when the adapter list cannot be read, or
            // when the list is empty. Otherwise it returns the adapters that are not wireless,
            // keyed by HardMacAddress, and two adapters with the same address make Add throw
            // ArgumentException. A list holding only wireless adapters gives an empty dictionary,
            // not null.
            if (!IsComponentAvailable(ComponentEnums.Wifi))
            {
                return null;
            }

            ArrayList listAdapters = null;
            try
            {
                listAdapters = connectionModule.GetWiFiInterface.GetAdapterList();
            }
            catch (WifiModule.Exception.WifiException wifiEx)
            {
                if (null != Logger) Logger.Debug("EnumNetworkDevices: " + wifiEx.Message);
                return null;
            }

            if (listAdapters.Count != 0)
            {
                IDictionary<string, NetworkInterfaceInformation> networkInterfaceInformationList = null;
                try
                {
                    networkInterfaceInformationList = new Dictionary<string, NetworkInterfaceInformation>();
                }
                catch (OutOfMemoryException oomEx)
                {
                    if (null != Logger) Logger.Debug("EnumNetworkDevices: " + oomEx.Message);
                    return null;
                }
                foreach (WifiModule.Information.AdapterInfo ai in listAdapters)
                {
                    if (!ai.IsWirelessAdapter)
                    {
                        networkInterfaceInformationList.Add(ai.HardMacAddress, new NetworkInterfaceInformation(ai));
                    }
                }

                return networkInterfaceInformationList;
            }
            
            return null;
        }

        public IDictionary<string, NetworkInterfaceInformation> GetWirelessNetworkInterfaces()
        {
            // Follows GetNetworkInterfaces but keeps only wireless adapters, with the same null
            // cases and the same keying.
            if (!IsComponentAvailable(ComponentEnums.Wifi))
            {
                return null;
            }

            ArrayList listAdapters = null;
            try
            {
                listAdapters = connectionModule.GetWiFiInterface.GetAdapterList();
            }
            catch (WifiModule.Exception.WifiException wifiEx)
            {
                if (null != Logger) Logger.Debug("EnumWifiDevices: " + wifiEx.Message);
                return null;
            }

            if (listAdapters.Count != 0)
            {
                IDictionary<string, NetworkInterfaceInformation> networkInterfaceInformationList = null;
                try
                {
                    networkInterfaceInformationList = new Dictionary<string, NetworkInterfaceInformation>();
                }
                catch (OutOfMemoryException oomEx)
                {
                    if (null != Logger) Logger.Debug("EnumWifiDevices: " + oomEx.Message);
                    return null;
                }
                foreach (WifiModule.Information.AdapterInfo ai in listAdapters)
                {
                    if (ai.IsWirelessAdapter)
                    {
                        networkInterfaceInformationList.Add(ai.HardMacAddress, new NetworkInterfaceInformation(ai));
                    }
                }

                return networkInterfaceInformationList;
            }

            return null;
        }

        public bool IsWpaSupported(string deviceName)
        {
            // Returns false for an empty name or a failed adapter lookup, so "not supported" and
            // "adapter not found" look the same to the caller.
            if (string.IsNullOrEmpty(deviceName))
            {
                return false;
            }

            WifiModule.Information.AdapterInfo ai = null;
            try
            {
                ai = connectionModule.GetWiFiInterface.GetAdapterFromDeviceName(deviceName);
            }
            catch (WifiModule.Exception.WifiException wifiEx)
            {
                if (null != Logger) Logger.Debug("IsWpaSupported: " + wifiEx.Message);
                return false;
            }

            return connectionModule.GetWiFiInterface.IsWpaSupported(ai);
        }

        public bool IsWpa2Supported(string deviceName)
        {
            // Like IsWpaSupported, it returns false both for a missing adapter and for an adapter
            // without WPA2.
            if (string.IsNullOrEmpty(deviceName))
            {
                return false;
            }

            WifiModule.Information.AdapterInfo ai = null;

            try
            {
                ai = connectionModule.GetWiFiInterface.GetAdapterFromDeviceName(deviceName);
            }
            catch (WifiModule.Exception.WifiException wifiEx)
            {
                if (null != Logger) Logger.Debug("IsWpa2Supported: " + wifiEx.Message);
                return false;
            }

            return connectionModule.GetWiFiInterface.IsWpa2Supported(ai);
        }

        #region IConnectionManager Members


        /// <summary>
        /// deviceName is only checked and logged; the adapter is chosen by comparing its Id with
        /// model, ignoring case. The result is true only if a usable IPv4 address answers a ping to
        /// itself and one of the adapter's DNS servers then answers a ping, each with a 30 ms
        /// timeout. Every exception is caught and reported as false.
        /// </summary>
        public bool CheckForIPAddressUp(string deviceName, string model)
        {
            if (Logger != null) Logger.Warning("CheckForIPAddressUp.");

            if (String.IsNullOrEmpty(deviceName) || String.IsNullOrEmpty(model))
            {
                if (Logger != null) Logger.Debug("CheckForIPAddressUp: Wrong parameters.");
                return false;
            }
            if (null != Logger) Logger.Warning("CheckForIPAddressUp: 1.");
            try
            {
                System.Net.NetworkInformation.NetworkInterface device = null;

                // Interfaces are re-enumerated on every call, and the first adapter whose Id
                // matches wins.
                foreach (System.Net.NetworkInformation.NetworkInterface adapter in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (adapter.Id.ToLower() == model.ToLower())
                    {
                        if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            Logger.Info(String.Format("CheckForIPAddressUp: model found:{0}.", adapter.Id));
                        }
                        device = adapter;
                        break;
                    }
                }

                if (device != null)
                {
                    System.Net.NetworkInformation.IPInterfaceProperties adapterProperties = device.GetIPProperties();
                    System.Net.NetworkInformation.UnicastIPAddressInformationCollection unicastIPAddressesCollection =
                        adapterProperties.UnicastAddresses;

                    if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                    {
                        Logger.Info(String.Format("CheckForIPAddressUp: #GW:{0}.",
                            adapterProperties.GatewayAddresses.Count));
                    }

                    foreach (System.Net.NetworkInformation.UnicastIPAddressInformation address in unicastIPAddressesCollection)
                    {
                        // Addresses with no address or no IPv4 mask are skipped.
                        if (address.Address == null || address.IPv4Mask == null)
                        {
                            if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            {
                                Logger.Info("CheckForIPAddressUp: Invalid ip parameters.");
                            }
                            continue;
                        }

                        string ipAddress = address.Address.ToString();
                        string ipMask = address.IPv4Mask.ToString();

                        if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            Logger.Info(String.Format("CheckForIPAddressUp: Process IP address {0} - {1}.", ipAddress, ipMask));
                        }

                        if (!String.IsNullOrEmpty(ipAddress) && !String.IsNullOrEmpty(ipMask)
                            && !ipAddress.StartsWith("0.0") && !ipAddress.StartsWith("169.254")
                            && !ipMask.StartsWith("0.0"))
                        {
                            if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                            {
                                Logger.Info(String.Format("CheckForIPAddressUp: IP address {0}.", ipAddress));
                            }

                            System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                            // The adapter's own address is pinged first. Only if it answers are
                            // the DNS servers tried, in the order the adapter lists them, and the
                            // first one to answer returns true.
                            if (ping.Send(address.Address, 30).Status == System.Net.NetworkInformation.IPStatus.Success)
                            {
                                foreach (System.Net.IPAddress currentIpAddress in adapterProperties.DnsAddresses)
                                {
                                    string dnsAddress = currentIpAddress.ToString();
                                    if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                                    {
                                        Logger.Info(String.Format("CheckForIPAddressUp: DNS address {0}.", dnsAddress));
                                    }
                                    // DNS entries that begin with "0.0" or "169.254" are not
                                    // pinged.
                                    if (!String.IsNullOrEmpty(dnsAddress) && !dnsAddress.StartsWith("0.0") &&
                                        !dnsAddress.StartsWith("169.254"))
                                    {
                                        ping = new System.Net.NetworkInformation.Ping();
                                        if (ping.Send(currentIpAddress, 30).Status == System.Net.NetworkInformation.IPStatus.Success)
                                        {
                                            return true;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (null != Logger) Logger.Error(ex.Message + ex.StackTrace);
            }
            // Reached when no adapter matched, no address qualified, every ping failed, or an
            // exception was caught; the log text says no card was found in all of these cases.
            if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
            {
                Logger.Info(String.Format("CheckForIPAddressUp: No card found for {0}.", deviceName));
            }
            return false;
        }

        /// <summary>
        /// A lighter check with no ping. It returns true as soon as the adapter whose Id matches
        /// model has at least one gateway and any unicast address has a mask that does not begin
        /// with "0.0". Unlike CheckForIPAddressUp, it does not catch exceptions.
        /// </summary>
        public bool CheckForGatewayUp(string deviceName, string model)
        {
            if (Logger != null) Logger.Warning("CheckForGatewayUp.");
            if (String.IsNullOrEmpty(deviceName) || String.IsNullOrEmpty(model))
            {
                return false;
            }

            System.Net.NetworkInformation.NetworkInterface device = null;
            
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.Id.ToLower() == model.ToLower())
                {
                    if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                    {
                        Logger.Info(String.Format("CheckForGatewayUp: model found:{0}.", adapter.Id));
                    }
                    device = adapter;
                    break;
                }
            }

            if (device != null)
            {
                System.Net.NetworkInformation.IPInterfaceProperties adapterProperties = device.GetIPProperties();
                System.Net.NetworkInformation.UnicastIPAddressInformationCollection unicastIPAddressesCollection =
                    adapterProperties.UnicastAddresses;

                if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                {
                    Logger.Info(String.Format("CheckForGatewayUp: #GW:{0}.",
                        adapterProperties.GatewayAddresses.Count));
                }

                foreach (System.Net.NetworkInformation.UnicastIPAddressInformation address in unicastIPAddressesCollection)
                {
                    if (address.IPv4Mask == null)
                    {
                        if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            Logger.Info("CheckForGatewayUp: Invalid IP parameters.");
                        }
                        continue;
                    }

                    string ipMask = address.IPv4Mask.ToString();

                    if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                    {
                        Logger.Info(String.Format("CheckForGatewayUp: Process IP address {0} - {1}.", address.Address.ToString(), ipMask));
                    }

                    // The gateway test does not depend on the address being examined, so with a
                    // gateway present the first address with a usable mask decides the result;
                    // only the first gateway is logged.
                    if (adapterProperties.GatewayAddresses.Count != 0 && !String.IsNullOrEmpty(ipMask) && !ipMask.StartsWith("0.0"))
                    {
                        if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                        {
                            Logger.Info(String.Format("CheckForGatewayUp: IP address {0}.", adapterProperties.GatewayAddresses[0].Address));
                        }
                        return true;
                    }
                }
            }
            
            if (null != Logger && Logger.Severity == global::App.Ndis.LogLevel2.Debug)
            {
                Logger.Info(String.Format("CheckForGatewayUp: No card found for {0}.", deviceName));
            }
            return false;
        }

        public bool SmartClientLogin(string login, string password, string url)
        {
            // Passes straight through to the module with no null test.
            return connectionModule.SmartClientLogin(login, password, url);
        }

        public void SmartClientLogoff()
        {
            connectionModule.SmartClientLogoff();
        }

        #endregion

        public void GetVpnProfiles(out IList<ConnectionProfileVPN> rasVpnProfiles)
        {
            // The out parameter is null once Dispose has cleared the module; otherwise it holds
            // the module's list.
            if (null != connectionModule)
            {
                rasVpnProfiles = connectionModule.GetVpnProfiles();
            }
            else
            {
                rasVpnProfiles = null;
            }
        }
    }
}
