/* RI.cs
 * 
 * This is the entry point to the Virtual Private Network (VPN) module
 * of the Remote Interface application.
 */

using System;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using Quasato.Connection;

namespace App.Ndis
{
    /// <summary>
    /// This class provides an overview of the functionality that the VPN
    /// module of the Remote Interface can provide. In order to use the
    /// services of this module an instance of it needs to be created.
    /// </summary>
    public class VpnManager : global::App.Device.IVpnManager, IDisposable
    {
        #region - Private fields -

        /// <summary>
        /// True if VPN module is already initialized
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// True if Dispose has already been called.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Kept for use in Initialize, where the third-party handler is built from its RootPath.
        /// </summary>
        private Quasato.Connection.IConnectionManager connectionManager;

        /// <summary>
        /// The VPN handler
        /// </summary>
        private global::App.Phonebook.IVpnManager vpnHandler;

        /// <summary>
        /// Thread for asynchronous VPN module calls
        /// </summary>
        private Thread connectThread;

        /// <summary>
        /// If true use 3rd party VPN client
        /// </summary>
        private bool useCustomVpn;

        /// <summary>
        /// Logger for debug logs
        /// </summary>
        private static global::App.Obex.ILogger logger;

        /// <summary>
        /// Time to wait for the asynchronous connection thread (ms)
        /// </summary>
        private readonly int connectTimeout = 60000;

        /// <summary>
        /// Category for logger
        /// </summary>
        private static readonly string loggerCategory = "VPN";

        /// <summary>
        /// Identifier for logger
        /// </summary>
        private static readonly int loggerIdentifier = 250;

        #endregion

        #region - Public properties -

        /// <summary>
        /// Logger for debug logs
        /// </summary>
        public static global::App.Obex.ILogger Logger
        {
            get { return logger; }
        }
        /// <summary>
        /// Category for logger
        /// </summary>
        public static string LoggerCategory
        {
            get { return loggerCategory; }
        }
        /// <summary>
        /// Identifier for logger
        /// </summary>
        public static int LoggerIdentifier
        {
            get { return loggerIdentifier; }
        }

        #endregion

        #region - Constructor & destructor -

        /// <summary>
        /// Default constructor of the class.
        /// </summary>
        public VpnManager()
            : base()
        {
            useCustomVpn = false;
        }

        /// <summary>
        /// When useCustomVpn is true, Initialize builds an XmlVpnManager from the connection
        /// manager's RootPath instead of asking the factory for a handler. The flag is set only in
        /// the constructors and read only in Initialize.
        /// </summary>
        public VpnManager(bool useCustomVpn)
            : base()
        {
            this.useCustomVpn = useCustomVpn;
        }

        /// <summary>
        ///  Finalizer
        /// </summary>
        ~VpnManager()
        {
            //  Called by Finalizer
            Dispose(false);

            // Have the system remove the object from the finalization queue.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region - Public methods -

        /// <summary>
        /// Shutdown runs at most once per instance, because Dispose sets isDisposed after the
        /// first call.
        /// </summary>
        public void Dispose()
        {
            //  Called by user
            Dispose(true);

            // Have the system remove the object from the finalization queue.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region - Protected & private methods -

        /// <summary>
        /// Guarded by isDisposed, so the shutdown runs at most once whether it is reached from
        /// Dispose or from the finalizer. Both paths do the same work regardless of calledByUser.
        /// </summary>
        protected virtual void Dispose(bool calledByUser)
        {
            // Check to see if Dispose has already been called.
            if (!isDisposed)
            {
                // This calls Shutdown if the Remote Interface is initialized
                Shutdown();

                isDisposed = true;
            }
        }

        /// <summary>
        /// Fires VPN module events.
        /// </summary>
        private event EventHandler<global::CellBroadcast.VpnEventArgs> VPNManagerEvent;

        #endregion

        /// <summary>
        /// Exposes the backing delegate directly. Assigning replaces every current subscriber
        /// rather than adding one, so use += to add a handler.
        /// </summary>
        public EventHandler<global::CellBroadcast.VpnEventArgs> VPNManagerEventHandler
        {
            get
            {
                return VPNManagerEvent;
            }
            set
            {
                VPNManagerEvent = value;
            }
        }

        /// <summary>
        /// Derived from the concrete type of the handler. Returns None before Initialize and for
        /// any handler type not listed here.
        /// </summary>
        public global::App.SyncAt.VpnClientType VpnType
        {
            get
            {
                if (vpnHandler is global::CiscoVpn.CiscoVpnManager)
                {
                    return global::App.SyncAt.VpnClientType.CiscoVpnClient;
                }
                else if (vpnHandler is global::App.Obex.RasVpnModule)
                {
                    return global::App.SyncAt.VpnClientType.RASVpnClient;
                }
                else if (vpnHandler is global::App.Contacts.XmlVpnManager)
                {
                    return global::App.SyncAt.VpnClientType.ThirdPartyVpnClient;
                }

                return global::App.SyncAt.VpnClientType.None;
            }
        }

        /// <summary>
        /// Returns false before Initialize, when no handler exists yet.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (vpnHandler != null)
                {
                    return vpnHandler.IsConnected;
                }

                return false;
            }
        }


        /// <summary>
        /// Returns 0 on success. Returns 6 if already initialized, without changing any state.
        /// Throws if connectMgr is null. The logger it obtains is static, so it is shared by every
        /// instance.
        /// </summary>
        public long Initialize(Quasato.Connection.IConnectionManager connectMgr)
        {
            if (isInitialized)
            {
                return 6L;
            }

            if (connectMgr == null)
            {
                throw new ArgumentNullException(global::CiscoVpn.VpnErrorCodes.GetErrorMessage(3L));
            }

            connectionManager = connectMgr;

            //  Set logger
            try
            {
                logger = global::App.Contacts2.Log.GetLogger("VPN");
            }
            catch
            {
                logger.Debug("Non-CLS compliant exception: " + new StackTrace(true).ToString());
            }


            //  Log
            logger.Warning("VPN component is initializing.");


            //  Create VPN handler object
            if (!useCustomVpn)
            {
                //  This is the standard VPN module handler
                try
                {
                    // The finally block runs even after the OutOfMemoryException catch. Its null
                    // check also covers a factory that returns null.
                    vpnHandler = new global::Channels.VpnManagerFactory().CreateManager();
                }
                catch (System.OutOfMemoryException ex)
                {
                    logger.Debug(ex.Message + ex.StackTrace);
                    throw new global::SmartConnect.VpnException(2L);
                }
                finally
                {
                    if (vpnHandler == null)
                    {
                        logger.Debug("Failed to create VPN module.");
                        throw new global::SmartConnect.VpnException(2L);
                    }
                }

                // Only the factory-built handler is given the connection manager here.
                vpnHandler.ConnectMgr = connectMgr;
            }
            else
            {
                //  This is the 3rd party VPN module handler
                vpnHandler = new global::App.Contacts.XmlVpnManager(connectionManager.RootPath);
            }


            // Handler events are relayed through VPNManagerEventHandlerProc, so subscribers
            // receive this object as the sender.
            vpnHandler.VPNManagerEventHandler += new EventHandler<global::CellBroadcast.VpnEventArgs>(VPNManagerEventHandlerProc);


            // Set only after the handler is created and subscribed. If an earlier step throws, the
            // instance stays uninitialized.
            isInitialized = true;


            //  Log
            logger.Warning("VPN component was initialized successfully.");


            return 0L;
        }

        /// <summary>
        /// Returns 5 when the instance is not initialized and 0 after teardown.
        /// </summary>
        public long Shutdown()
        {
            if (isInitialized == false)
            {
                if (logger != null)
                {
                    logger.Debug("Uninitialize: Not initialized");
                }
                return 5L;
            }


            //  Remove all callbacks
            if (VPNManagerEventHandler != null)
            {
                // Subtracting the delegate from itself leaves null, which drops all subscribers at
                // once.
                VPNManagerEventHandler -= VPNManagerEventHandler;
            }


            //  Dispose the VPN handler
            WaitForConnectionTerminated();
            vpnHandler.Dispose();


            //  Log
            if (logger != null)
            {
                logger.Warning("VPN component is un-initializing.");
            }


            //  Set flags
            isInitialized = false;
            // The logger is static, so clearing it affects every instance. Callers elsewhere check
            // Logger for null before using it.
            logger = null;

            return 0L;
        }


        /// <summary>
        /// This method and the profile methods below need a successful Initialize first, because
        /// vpnHandler is only assigned there.
        /// </summary>
        public void AddProfile(ConnectionProfileVPN profileToAdd)
        {
            if (profileToAdd == null)
            {
                throw new ArgumentNullException("Parameter is null");
            }

            vpnHandler.AddVpnProfile(profileToAdd);
        }


        public void RemoveProfile(string profileNameToRemove)
        {
            if (string.IsNullOrEmpty(profileNameToRemove))
            {
                throw new ArgumentNullException("Null or empty string");
            }

            vpnHandler.RemoveVpnProfile(profileNameToRemove);
        }


        public ConnectionProfileVPN FindProfile(string profileToFind)
        {
            if (string.IsNullOrEmpty(profileToFind))
            {
                throw new ArgumentNullException("Null or empty string");
            }

            return vpnHandler.FindVpnProfile(profileToFind);
        }


        public List<ConnectionProfileVPN> ListProfiles()
        {
            return vpnHandler.GetVpnProfiles();
        }


        public void ConnectProfile(string vpnProfileToConnect)
        {
            if (string.IsNullOrEmpty(vpnProfileToConnect))
            {
                throw new ArgumentNullException("Null or empty string");
            }

            // The connect runs on its own thread, so this call returns before the connection
            // completes. The outcome arrives through VPNManagerEventHandler.
            connectThread = new Thread(new ParameterizedThreadStart(ConnectAsyncCallback));

            connectThread.Name = "VPN Connection thread";
            // Made a background thread so a pending connect does not keep the process alive at
            // exit.
            connectThread.IsBackground = true;
            // Only the most recent thread is tracked. A second ConnectProfile call replaces the
            // reference to the first thread.
            connectThread.Start(vpnProfileToConnect);
        }


        public void DisconnectProfile(string vpnProfileToDisconnect)
        {
            if (string.IsNullOrEmpty(vpnProfileToDisconnect))
            {
                throw new ArgumentNullException("Null or empty string");
            }

            // Waits for a pending connect to finish first, so the disconnect does not run
            // alongside it.
            WaitForConnectionTerminated();

            vpnHandler.DisconnectVpn(vpnProfileToDisconnect);
        }

        private void VPNManagerEventHandlerProc(object sender, global::CellBroadcast.VpnEventArgs args)
        {
            if (Logger != null)
            {
                Logger.Info(string.Format("VPNManager.VPNManagerEventHandlerProc: {0} - {1} - {2}", args.Name, args.State.ToString(), args.ErrorDescription));
            }

            if (VPNManagerEvent != null)
            {
                // Re-wraps the state, name and error description in new arguments, with this
                // manager as the sender.
                VPNManagerEvent(this, new global::CellBroadcast.VpnEventArgs(args.State, args.Name, args.ErrorDescription));
            }
        }


        // Callback procedure for the asynchronous connect call
        private void ConnectAsyncCallback(object param)
        {
            // The parameter is always the profile name passed to Start in ConnectProfile.
            string profile = (string)param;

            try
            {
                vpnHandler.ConnectVpn(profile);
            }
            catch (ApplicationException e)
            {
                logger.Debug(e.Message + e.StackTrace);
            }
        }


        private void WaitForConnectionTerminated()
        {
            if (connectThread != null)
            {
                if (connectThread.IsAlive)
                {
                    if (global::App.Contacts2.Log.IsDebug)
                    {
                        global::App.Contacts2.Log.LogDebug("WaitForConnectionTerminated: wait for asyncConnection - " + connectTimeout.ToString());
                    }

                    // Join waits at most connectTimeout (60000 ms, that is 60 s). After that the
                    // reference is dropped whether or not the thread has ended.
                    connectThread.Join(connectTimeout);
                }

                connectThread = null;
            }
        }
    }
}
