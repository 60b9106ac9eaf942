/*
 * Keeps the SmartConnect settings in a typed DataSet that is saved as an XML file, and links it to
 * a connection manager whose events it subscribes to. Initialize must run first. It loads the
 * file, copies a bundled default from the working directory, or builds defaults through
 * ResetStrategy, then clears the per-session tables and marks the file as not saved properly.
 * Uninitialize, reached directly or through Dispose and the finalizer, copies pool rows into
 * PoolSettings, drops device rows, sets the saved flag and writes the file again. A file that
 * still carries the unsaved mark at the next Initialize is therefore rebuilt. The device methods
 * refuse to run before Initialize and find rows by serial number.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Management;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;
using System.Threading;

using Quasato.Connection;

using System.Security;

using ActiveSync;
using App.Connectivity;
using App.Contacts.Simulator;
using App.Contacts2;
using App.Hotspots;
using App.Modem;
using App.Obex;
using App.Obex2;
using App.Phonebook;
using App.Storage;
using AutoClickHazardousDevice;
using ConnectionModel;
using CountedFields;
using DriveSwitching;
using SmartConnect;

namespace Quasato.SmartConnect
{
    /// <summary>
    /// ***************************************************
    /// ****** Main class for QuasaToport component ******
    /// ***************************************************
    /// </summary>
    public partial class SmartConnectManager : IConnectionService, IDisposable, IEnumerable<NetworkProfile>
    {
        #region members

        /// <summary>
        /// Smartphone dependend network configuration method switch 
        /// True value: Use of NDIS wireless connection if available
        /// False value: User of stranded UI configuration method
        /// </summary>
        private           bool                              ndisEnabled;

        /// <summary>
        /// Thread used for the asynchronous connection
        /// </summary>
        private           System.Threading.Thread           asyncConnectionThread;

        /// <summary>
        /// Thread used for the asynchronous disconnection
        /// </summary>
        private           System.Threading.Thread           asyncDisconnectionThread;

        /// <summary>
        /// Flag indicating that SmartConnect component has been succesfully initialized
        /// </summary>
        private           bool                              isInitialized = false;

        /// <summary>
        /// Flag indicating that SmartConnect component has been disposed
        /// </summary>
        private           bool                              isDisposed = false;

        /// <summary>
        /// Reference to the Smartphone network manager utilized for the connections establishment
        /// </summary>
        private           Quasato.Connection.IConnectionManager connectionManager = null;

        /// <summary>
        /// Logger instance used for efficent tracing and logging
        /// </summary>
        private static ILogger logger                              = null;

        /// <summary>
        /// String value that represents the internal path to the database file
        /// </summary>
        private          string                            databasePath;

        /// <summary>
        /// Internal data source
        /// </summary>
        private          SmartConnectDataSet               dataSet           = null;

        private          SmartConnectDataSet.WirelessProfilesPriorityRow2[] cachedWirelessRows;

        private   int                              pendingCount = 0;

        private          String                            bookName;

        private          string                            wisprLogin;

        private          string                            wisprPassword;

        /// <summary>
        /// Selected profile type for auto connect feature.
        /// </summary>
        private SmartConnectDataSet.StrategyRow2          activeStrategy;

        /// <summary>
        /// Selected profile name for auto connect feature.
        /// </summary>
        private ConnectionProfile          currentProfile;

        /// <summary>
        /// Selected device for auto connect feature.
        /// </summary>
        private           WirelessDevice                   activeDevice;

        private           ConnectionStatus                 connectionState;

        /// <summary>
        /// Read back through MoreConnection; no method in this class part sets it.
        /// </summary>
        private             bool                             dataConnectionRequested;
        private             bool                             dataConnectionStarted;
        private             bool                             connectToSecureAccessPoints;

        /// <summary>
        /// Backs ShowHiddenSsid and is read by AddDevice, which skips hidden access points unless
        /// this is true when a network device is added.
        /// </summary>
        private             bool                             hiddenSsidVisible;
        private             bool                             poolEnabled;
        private             int                              currentPoolId;
        private             bool                             stoppedByUser;
        private             bool                             isStopping;
        #endregion

        #region Public members

        /// <summary>
        /// Switch for the additional Ndis network management capability
        /// </summary>
        public bool UseNdis
        {
            get                  { return ndisEnabled; }
            set                  { ndisEnabled = value; }
        }

        /// <summary>
        /// Internet
        /// </summary>
        public string Internet{ get{return internetCategoryKey;} }

        /// <summary>
        /// Home
        /// </summary>
        public string Home{ get{return homeCategoryKey;} }

        /// <summary>
        /// Work
        /// </summary>
        public string Work { get { return officeCategoryKey; } }

        private readonly int   retryIntervalMs = 1000;

        private readonly int disconnectTimeout= 90;

        private readonly int connectTimeoutMs = 10000;

        /// <summary>
        /// These three keys serve two purposes. ResetStrategy stores them as the Pools rows, and
        /// the Internet, Home and Work properties return them, so the values callers read match the
        /// stored pool names.
        /// </summary>
        private readonly string internetCategoryKey = "LB_CATEGORY_INTERNET";

        private readonly string homeCategoryKey = "LB_CATEGORY_HOME";

        private readonly string officeCategoryKey = "LB_CATEGORY_OFFICE";
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the currently selected manager device. 
        /// Currently selected device is the one the SmartConnect is configured with.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public WirelessDevice Device
        {
            get
            {
                return activeDevice; 
            }
        }
                 
        /// <summary>
        /// Gets the currently selected manager profile type. 
        /// Currently selected profile type is the one the SmartConnect is configured with.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public ProfileType ProfileType
        {
            get
            {
                // Initialize clears the Strategy table, so a row held from before can end up
                // removed from its table. Reading its column then throws RowNotInTableException.
                // The getter logs that and returns Unknown, the same result it gives when no
                // strategy is selected.
                try
                {
                    if (activeStrategy != null)
                    {
                        return (ProfileType)activeStrategy.ProfileTypeId;
                    }
                }
                catch (RowNotInTableException rex)
                {
                    logger.Debug(rex.Message + rex.StackTrace);
                }
                return ProfileType.Unknown;
            }
        }

        /// <summary>
        /// Gets the currently selected connection profile 
        /// Currently selected connection profile is the one the SmartConnect is configured with.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public ConnectionProfile Profile
        {
            get
            {
                return currentProfile;
            }
        }

        /// <summary>
        /// Gets the name of the currently selected profile book.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public string ProfileBook
        {
            get { return bookName; }
        }

        /// <summary>
        /// Determines if QuasaToport should try to connect to secure access points
        /// </summary>
        public   bool ConnectToSecureAccessPoints
        {
            set { connectToSecureAccessPoints = value; }
        }

        /// <summary>
        /// Determines if QuasaToport should try to connect to more than one connection
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool MoreConnection
        {
            get { return dataConnectionStarted; }
        }

        /// <summary>
        /// True if hidden SSID should be displayed.
        /// If false hidden SSID are not shown even if they are detected.
        /// </summary>
        public bool ShowHiddenSsid
        {
            get { return hiddenSsidVisible; }
            set { hiddenSsidVisible = value; }
        }

        /// <summary>
        /// If premium hotspot features (pool of connection and cascade) are available.
        /// </summary>
        public bool UsePoolOfConnections
        {
            get { return poolEnabled; }
            set { poolEnabled = value; }
        }

        /// <summary>
        /// If pool of connection are activated it would be the index of currently selected pool otherwise -1.
        /// </summary>
        public int CurrentPoolOfConnections 
        { 
            get    { return currentPoolId; }
            set    { currentPoolId = value;}
        }

        #endregion

        #region Constructors / Destructor

        /// <summary>
        /// Does no setup of its own; Initialize must be called before the device and database
        /// methods will run.
        /// </summary>
        public SmartConnectManager()
        {
        }

        /// <summary>
        /// Takes the same path as an explicit Dispose. An instance that was never disposed
        /// therefore still runs Uninitialize and its database write when it is collected, provided
        /// it was initialized.
        /// </summary>
        ~SmartConnectManager()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region <IDisposable implementation>
        /// <summary>
        /// Dispose the component.
        /// </summary>
        public void Dispose()
        {
            //To perform. If here, it means the Garbage Collector don't call finalize
            Dispose(true);
            //Tell to object that, if the Garbage Collector call finalize, it don't have do nothing.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Core of the Dispose pattern.
        /// </summary>
        /// <paramname="calledByUser">If true, the dispose method is called by a user.
        /// Else, it's called by finalizer.</param>
        protected virtual void Dispose(bool calledByUser)
        {
            // The isDisposed flag makes Uninitialize run once however often Dispose is called.
            // calledByUser is not consulted, so the user path and the finalizer path do the same
            // work.
            if (!isDisposed)
            {
                Uninitialize();
                isDisposed = true;
            }
        }
        #endregion

        #region Custom events declaration

        /// <summary>
        /// The private event accessors and the public ConnectionEventHandler property share this
        /// one delegate field, so subscribers added either way end up in the same invocation list.
        /// </summary>
        private EventHandler<ConnectionManagerEventArgs> connectionEventSubscribers;

        /// <summary>
        /// Event is firing when connection manager has published events. Client code has to subscribe for that event.
        /// </summary>
        private   event EventHandler<ConnectionManagerEventArgs> connectionManagerEvent
        {
            add { connectionEventSubscribers += value; }
            remove { connectionEventSubscribers -= value; }
        }
        
        /// <summary>
        /// EventHandler interface property 
        /// </summary>
        public    EventHandler<ConnectionManagerEventArgs> ConnectionEventHandler 
        {
            // The setter assigns the whole delegate, so it replaces every existing subscriber
            // instead of adding to them; assigning null removes all of them.
            get { return connectionEventSubscribers; }
            set { connectionEventSubscribers = value; }
        }

        /// <summary>
        /// Same pattern as above: the private event and the public ModemInstallFailureEventHandler
        /// property read and write this one field.
        /// </summary>
        private EventHandler<DeviceInstallEventArgs> modemInstallFailureSubscribers;

        /// <summary>
        /// Event is fired when the modem could not be installed or started.
        /// </summary>
        private event EventHandler<DeviceInstallEventArgs> modemInstallFailureEventHandler
        {
            add { modemInstallFailureSubscribers += value; }
            remove { modemInstallFailureSubscribers -= value; }
        }
        public EventHandler<DeviceInstallEventArgs> ModemInstallFailureEventHandler
        {
            get { return modemInstallFailureSubscribers; }
            set { modemInstallFailureSubscribers = value; }
        }

        /// <summary>
        /// Shared by the private uiMustBeUpdatedEventHandler event and the public
        /// UIMustBeUpdatedEventHandler property; setting the property replaces the whole invocation
        /// list.
        /// </summary>
        private SecurityPromptHandler<ProfileRequestEventArgs> securityPromptHandler;

        /// <summary>
        /// Event manager has to notify the UI that it need to redraw itselft from external thread.
        /// </summary>
        private event SecurityPromptHandler<ProfileRequestEventArgs> uiMustBeUpdatedEventHandler
        {
            add { securityPromptHandler += value; }
            remove { securityPromptHandler -= value; }
        }
        public SecurityPromptHandler<ProfileRequestEventArgs> UIMustBeUpdatedEventHandler
        {
            get { return securityPromptHandler; }
            set { securityPromptHandler = value; }
        }

        /// <summary>
        /// Shared by the private adminHelperNeededEventHandler event and the public
        /// AdminHelperNeededEventHandler property, in the same way as the handlers above.
        /// </summary>
        private GenericEventHandler<DeviceDataEventArgs> adminHelperNeeded;

        /// <summary>
        /// Event is fired when SmartConnect needs to ask the operating system to execute a process with a user have the right.
        /// Typically used to invoke a security process.
        /// </summary>
        private event GenericEventHandler<DeviceDataEventArgs> adminHelperNeededEventHandler
        {
            add { adminHelperNeeded += value; }
            remove { adminHelperNeeded -= value; }
        }

        /// <summary>
        /// Event is fired when SmartConnect needs to ask the operating system to execute a process with a user have the right.
        /// Typically used to invoke a security process.
        /// </summary>
        public GenericEventHandler<DeviceDataEventArgs> AdminHelperNeededEventHandler
        {
            get { return adminHelperNeeded; }
            set { adminHelperNeeded = value; }
        }
        #endregion

        #region <Public methods>
        /// <summary>
        /// Handle loading and initialization of SmartConnect component.
        /// </summary>
        public long Initialize(string internalPath, 
                               Quasato.Connection.IConnectionManager connectMgr,
                               ProfessionalColorTable colorTable)
        {            
            // A second call returns 6 and changes nothing, so the event subscription and the
            // database load happen once per initialized lifetime.
            if (isInitialized)
            {
                return 6L;
            }

            // Both the storage folder and the connection manager are required; the check runs
            // before any state is touched.
            if (string.IsNullOrEmpty(internalPath) || connectMgr == null)
            {
                throw new ArgumentNullException(ErrorCatalog.GetErrorMessage(3L));
            }
            
            // Get logger
            try
            {
                // The logger is static, so it is shared by every instance. Uninitialize and the
                // failure paths below set it back to null.
                logger = Log.GetLogger(ModuleName);
            }
            catch
            {
                logger.Debug("Non-CLS compliant exception: " + new StackTrace(true).ToString());
            }

            if (logger != null)
            {
                logger.Warning("SmartConnect component is initializing.");
            }

            // The handler attached here is detached again in Uninitialize, which builds an equal
            // delegate over the same target and method.
            connectionManager = connectMgr;
            connectionManager.ConnectionManagerEventHandler += new EventHandler<ConnectionManagerEventArgs>(this.OnConnectionManagerEvent);
                        
            try
            {                
                // The file sits in a Connect subfolder of internalPath; for example, "C:\Data"
                // gives "C:\Data\Connect\SmartConnect.xml".
                databasePath = System.IO.Path.Combine(internalPath, "Connect\\SmartConnect.xml");
                if (logger != null)
                {
                    logger.WarningFormat("Source DB: {0}.", new object[] { databasePath });
                }

                // Open database.
                if (System.IO.File.Exists(databasePath))
                {
                    try
                    {
                        dataSet = new SmartConnectDataSet();
                        // ReadXml loads every table the file contains into the fresh typed
                        // DataSet, including the per-session tables that are cleared further down.
                        dataSet.ReadXml(databasePath);
                        // The flag acts as a clean-shutdown marker. Initialize writes it as false
                        // at the end of this method, and Uninitialize writes it as true just
                        // before saving. A false value read here means the last session never
                        // reached Uninitialize, so the whole database is rebuilt.
                        if (!dataSet.SmartConnectParameters[0].IsSavedProperly)
                        {
                            if (logger!=null)
                            {
                                logger.Debug("Database not saved properly ==> reset it.");
                            }
                            
                            // ResetStrategy swaps in a new default DataSet. It keeps only the
                            // FriendlyHotspots rows read from the existing file, then overwrites
                            // that file.
                            ResetStrategy();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (logger != null)
                        {
                            logger.Debug(ex.Message + ex.StackTrace);
                        }
                        // A file that cannot be read or checked is discarded. The DataSet is
                        // dropped, the file is deleted and defaults are built.
                        dataSet = null;
                        try
                        {
                            // If the delete fails, the file is still present. ResetStrategy then
                            // tries to reload FriendlyHotspots from it under its own catch. If the
                            // delete succeeds, ResetStrategy finds no file and starts with an
                            // empty friendly list.
                            System.IO.File.Delete(databasePath);
                        }
                        catch (Exception exc)
                        {
                            if (logger!=null)
                            {
                                logger.Debug(exc.Message + exc.StackTrace);
                            }
                        }
                        // ResetStrategy assigns a new dataSet, so the later steps of this method
                        // do not act on the null set just above.
                        ResetStrategy();
                    }

                    // Needed check if friendly access points have been updated
                    CheckForFriendlyAccessPoint();
                }
                else // Database do not exist.
                {
                    if (logger != null)
                    {
                        logger.Error(string.Format("Source DB: {0} doesn't exidt.",databasePath));
                    }
                    
                    // Only the storage folder itself is created here.
                    if (!System.IO.Directory.Exists(internalPath))
                    {
                        System.IO.Directory.CreateDirectory(internalPath);
                    }

                    // To permit an update, CopyFile the database.
                    string sourcePath = Environment.CurrentDirectory;
                    // The default copy is looked up relative to the process working directory, not
                    // relative to internalPath; CheckForFriendlyAccessPoint uses the same
                    // location.
                    string orgFilePath = System.IO.Path.Combine(sourcePath, "SmartConnect\\SmartConnect.xml");
                    if (System.IO.File.Exists(orgFilePath))
                    {
                        try
                        {
                            // File.Copy without the overwrite flag throws if a file is already at
                            // the target, and that case lands in the catch below.
                            System.IO.File.Copy(orgFilePath, databasePath);

                            // The DataSet is loaded from the copied file, not from the source, so
                            // later writes go to the per-user copy.
                            dataSet = new SmartConnectDataSet();
                            dataSet.ReadXml(databasePath);
                        }
                        catch (Exception ex)
                        {
                            if (logger != null)
                            {
                                logger.Debug(ex.Message + ex.StackTrace);
                            }
                            dataSet = null;
                            try
                            {
                                System.IO.File.Delete(databasePath);
                            }
                            catch (Exception exc)
                            {
                                if (logger != null)
                                {
                                    logger.Debug(exc.Message + exc.StackTrace);
                                }
                            }
                            ResetStrategy();
                        }
                    }
                    else // Create it.
                    {
                        if (logger != null)
                        {
                            logger.Warning("SmartConnect: Create the database.");
                        }
                        // With neither a stored nor a bundled database, ResetStrategy builds every
                        // lookup table and priority list from scratch and writes the first file.
                        ResetStrategy();
                    }
                }

                // Strategy, Devices and ProfilesPools hold per-session state and are emptied on
                // every start. Pool membership survives between sessions through the PoolSettings
                // rows that Uninitialize writes.
                dataSet.Strategy.Clear();
                dataSet.Devices.Clear();
                dataSet.ProfilesPools.Clear();
                // From here until Uninitialize succeeds, the file on disk carries the unsaved
                // mark, so a crash makes the next Initialize reset the database.
                dataSet.SmartConnectParameters[0].IsSavedProperly = false;
                dataSet.AcceptChanges();                
                // AcceptChanges runs first so that the write starts from a committed state; the
                // written file then holds the cleared tables together with the false flag.
                dataSet.WriteXml(databasePath);
            }
            catch (ArgumentNullException ane)
            {
				if (logger != null)
                {
					logger.Debug(ane.Message + ane.StackTrace);
				}
                logger = null;
                isInitialized = false;
                // Each of these catches logs the error, drops the shared logger, leaves the
                // instance uninitialized and rethrows as SmartConnectException with code 4. The
                // caller sees a single failure code whatever the cause.
                throw new SmartConnectException(4L);
            }
            catch (ArgumentException ae)
            {
				if (logger != null)
                {
					logger.Debug(ae.Message + ae.StackTrace);
				}
				 logger = null;
                isInitialized = false;
                throw new SmartConnectException(4L);
            }
            catch (ObjectDisposedException ode)
            {
				if (logger != null)
                {
					logger.Debug(ode.Message + ode.StackTrace);
				}
				logger = null;
                isInitialized = false;
                throw new SmartConnectException(4L);
            }
            catch (SecurityException se)
            {
				if (logger != null)
                {
					logger.Debug(se.Message + se.StackTrace);
				}
				logger = null;
                isInitialized = false;
                throw new SmartConnectException(4L);
            }

            // Runs only after the database step has completed, so the selection is reset against
            // the freshly loaded data.
            ResetSelection();

            // Set last. Every public method that checks isInitialized therefore still refuses work
            // if anything above threw.
            isInitialized = true;
            if (logger != null)
            {
                logger.Warning("SmartConnect component was initialized successfully.");
            }

            // Returns 0 on success. The repeat-call path returns 6 instead, and argument or
            // database failures throw instead of returning.
            return 0L;
        }

        /// <summary>
        ///  Handle uninitialization and destruction of SmartConnect component.
        /// </summary>
        public long Uninitialize()
        {
            // Returns 5 without side effects when Initialize never succeeded. This is also what
            // Dispose reaches for an instance that was constructed but never initialized.
            if (!isInitialized)
            {
                if (logger != null)
                {
                    logger.Debug("Uninitialize: Not initialized.");
                }
                return 5L;
            }

            logger.Warning("SmartConnect component is un-initializing.");

            try
            {
                // Delegate removal matches on target and method, so this newly built delegate
                // removes the one added in Initialize.
                connectionManager.ConnectionManagerEventHandler -= new EventHandler<ConnectionManagerEventArgs>(this.OnConnectionManagerEvent);
                
                // Reference destruction
                connectionManager = null;

                // An empty filter with "PoolId" as the sort selects every pool row in ascending
                // PoolId order. That is the order in which the PoolSettings rows are appended.
                foreach (DataRow row in dataSet.ProfilesPools.Select("","PoolId"))
                {
                    SmartConnectDataSet.ProfilesPoolsRow pool = (SmartConnectDataSet.ProfilesPoolsRow)row;

                    // Each pool row is copied into a PoolSettings row. This lets pool membership,
                    // priority, order, profile name and BSSID survive the ProfilesPools clear that
                    // the next Initialize performs.
                    SmartConnectDataSet.PoolProfileRow settings = dataSet.PoolSettings.NewPoolSettingsRow();
                    settings.PoolId = pool.PoolId;
                    // ProfileId is written as -1, so the stored settings row keeps the profile by
                    // name and BSSID rather than by an id from this session.
                    settings.ProfileId = -1;
                    settings.Priority = pool.Priority;
                    settings.Order = pool.Order;
                    settings.ProfileName = pool.ProfileName;
                    settings.Bssid = pool.Bssid;

                    // Detailed per-row logging happens only when the logger severity is 0, the
                    // same gate used before DumpDatabase elsewhere in the class.
                    if((logger != null) && logger.Severity == 0)
                    {
                        logger.InfoFormat("Uninitialize: add Id:{0} - name:{1} - bssid:{2} - Pr:{3} - order:{4}.",
                                    new object[] {
                                    settings.PoolId, 
                                    (settings.ProfileName == null ? "(null)" : settings.ProfileName),
                                    (settings.Bssid == null ? "(null)" : settings.Bssid),
                                    settings.Priority,
                                    settings.Order });
                    }

                    dataSet.PoolSettings.Rows.Add(settings);
                }

                // Devices
                foreach (DataRow device in dataSet.Devices.Rows)
                {
                    // Each device row is passed to DeleteRowWithChildren, so no device rows from
                    // this session are written to the file below.
                    DeleteRowWithChildren(device);
                }

              	//Write SmartConnectParameters Table
                dataSet.SmartConnectParameters[0].IsSavedProperly = true;
                
                // This write stores the true IsSavedProperly flag set just above, which tells the
                // next Initialize that the session ended cleanly.
                dataSet.WriteXml(databasePath);
            }
            catch (System.IO.DirectoryNotFoundException dnfEx)
            {
                logger.Debug(dnfEx.Message + dnfEx.StackTrace);
            }
            catch (UnauthorizedAccessException uaEx)
            {
				logger.Debug(uaEx.Message + uaEx.StackTrace);
            }
            catch (Exception ex)
            {
                // Every failure during the save is logged and swallowed. The method still goes on
                // to clear the logger and the initialized flag, and returns 0.
                logger.Debug(ex.Message + ex.StackTrace);
			}

            // The static logger is cleared here, which also affects any other instance of this
            // class.
            logger = null;
            isInitialized = false;

            // Returns 0 even when the save above failed.
            return 0L;
        }

        /// <summary>
        /// Enable or disable SmartConnect.
        /// </summary>
        /// <paramname="enable">True to enable and false to disable</param>
        public void EnableSmartConnect(bool enable)
        {
            if (logger != null)
            {
                logger.Warning("EnableSmartConnect:" + enable.ToString());
            }

            // Throws SmartConnectException with code 5, the same code Uninitialize returns for an
            // instance that is not initialized.
            if (!isInitialized)
            {
                if (logger != null)
                {
                    logger.Debug("EnableSmartConnect: Not initialized.");
                }
                throw new SmartConnectException(5L);
            }

            // True adds another subscription of the same handler. A multicast delegate keeps
            // duplicates, so each true call adds one more invocation of OnConnectionManagerEvent
            // per event.
            if (enable)
            {
                connectionManager.ConnectionManagerEventHandler += new EventHandler<ConnectionManagerEventArgs>(this.OnConnectionManagerEvent);
            }
            else
            {
                // Removal takes out one matching entry per call, so each false call undoes one
                // subscription, including the one made in Initialize.
                connectionManager.ConnectionManagerEventHandler -= new EventHandler<ConnectionManagerEventArgs>(this.OnConnectionManagerEvent);
            }
        }

        /// <summary>
        /// Reset the database (useful for upgrade).
        /// </summary>
        public void ResetStrategy()
        {
            if (logger != null)
            {
                logger.Warning("ResetStrategy.");
            }

            try
            {
                // First reset the table in memory.
                dataSet = new SmartConnectDataSet();

                // Version.
                dataSet.Versions.Clear();
                dataSet.Versions.AddVersion("1.0.0.0");

                // ProfilesPool table: add item.
                dataSet.Pools.Clear();
                // The three category keys become the Pools rows, each added with true as its
                // second argument.
                dataSet.Pools.AddPools(internetCategoryKey, true);
                dataSet.Pools.AddPools(homeCategoryKey, true);
                dataSet.Pools.AddPools(officeCategoryKey, true);

                // Type of profile priority
                dataSet.ProfileTypes.Clear();
                dataSet.ProfileTypes.AddProfileTypes("LB_PROFILE_TYPE_WIRELESS");
                dataSet.ProfileTypes.AddProfileTypes("LB_PROFILE_TYPE_2G_3G");
                dataSet.ProfileTypes.AddProfileTypes("LB_PROFILE_TYPE_1G");
                dataSet.ProfileTypes.AddProfileTypes("LB_PROFILE_TYPE_MODEM");

                dataSet.ProfilesPriority.Clear();
                // Priorities are handed out in the order Select returns the rows: the first
                // profile type gets 0, the next 1, and so on, so the four types above get 0 to 3.
                // The same counter pattern follows for wireless profile types (0 to 2), transports
                // (0 to 5) and wireless device types (0 to 2).
                int count = 0;
                foreach (SmartConnectDataSet.ProfileTypesRow2 profileType in dataSet.ProfileTypes.Select())
                {
                    SmartConnectDataSet.ProfilesPriorityRow2 profilePriority = dataSet.ProfilesPriority.NewProfilesPriorityRow();
                    profilePriority.ProfileTypeId = profileType.ProfileTypeId;
                    profilePriority.Priority = count++;
                    dataSet.ProfilesPriority.AddProfilesPriorityRow(profilePriority);
                }

                // Type of wireless profile priority
                dataSet.WirelessProfileTypes.Clear();
                dataSet.WirelessProfileTypes.AddWirelessProfileTypes("LB_USER_DEFINED_HOTSPOTS");
                dataSet.WirelessProfileTypes.AddWirelessProfileTypes("LB_HOTSPOTS_IN_THE_AIR");
                dataSet.WirelessProfileTypes.AddWirelessProfileTypes("LB_FRIENDLY_HOTSPOTS");

                dataSet.WirelessProfilesPriority.Clear();
                count = 0;
                foreach (SmartConnectDataSet.WirelessProfileTypesRow2 wirelessProfileType in dataSet.WirelessProfileTypes.Select())
                {
                    SmartConnectDataSet.WirelessProfilesPriorityRow2 wirelessProfilePriority = dataSet.WirelessProfilesPriority.NewWirelessProfilesPriorityRow();
                    wirelessProfilePriority.WirelessProfileTypeId = wirelessProfileType.WirelessProfileTypeId;
                    wirelessProfilePriority.Priority = count++;
                    dataSet.WirelessProfilesPriority.AddWirelessProfilesPriorityRow(wirelessProfilePriority);
                }

                // Type of transport priority
                dataSet.TransportTypes.Clear();
                dataSet.TransportTypes.AddTransportTypes("LB_TRANSPORT_NETWORK");
                dataSet.TransportTypes.AddTransportTypes("LB_TRANSPORT_USB");
                dataSet.TransportTypes.AddTransportTypes("LB_TRANSPORT_PCMCIA");
                dataSet.TransportTypes.AddTransportTypes("LB_TRANSPORT_BLUETOOTH");
                dataSet.TransportTypes.AddTransportTypes("LB_TRANSPORT_IRDA");
                dataSet.TransportTypes.AddTransportTypes("LB_TRANSPORT_SERIAL");

                dataSet.TransportsPriority.Clear();
                count = 0;
                foreach (SmartConnectDataSet.Table1ChangingRow transportType in dataSet.TransportTypes.Select())
                {
                    SmartConnectDataSet.TransportsPriorityRow2 transportPriority = dataSet.TransportsPriority.NewTransportsPriorityRow();
                    transportPriority.TransportTypeId = transportType.TransportTypeId;
                    transportPriority.Priority = count++;
                    dataSet.TransportsPriority.AddTransportsPriorityRow(transportPriority);
                }

                // Wireless device types table & priorities
                dataSet.WirelessDeviceTypes.Clear();
                // These rows take their ids from the WirelessStandard enum, so a device row's
                // WirelessDeviceTypeId can be cast straight back to WirelessStandard, as
                // GetDeviceFromSN does.
                dataSet.WirelessDeviceTypes.AddWirelessDeviceTypes((int)WirelessStandard.Wireless_802_11_i, "LB_802_11_I");
                dataSet.WirelessDeviceTypes.AddWirelessDeviceTypes((int)WirelessStandard.Wireless_802_11_g, "LB_802_11_G");
                dataSet.WirelessDeviceTypes.AddWirelessDeviceTypes((int)WirelessStandard.Wireless_802_11_b, "LB_802_11_B");

                dataSet.WirelessDevicesPriority.Clear();
                count = 0;
                foreach (SmartConnectDataSet.Table4Row wirelessDeviceType in dataSet.WirelessDeviceTypes.Select())
                {
                    SmartConnectDataSet.WirelessDevicesPriorityRow2 wirelessDeviceTypePriority = dataSet.WirelessDevicesPriority.NewWirelessDevicesPriorityRow();
                    wirelessDeviceTypePriority.WirelessDeviceTypeId = wirelessDeviceType.WirelessDeviceTypeId;
                    wirelessDeviceTypePriority.Priority = count++;
                    dataSet.WirelessDevicesPriority.AddWirelessDevicesPriorityRow(wirelessDeviceTypePriority);
                }

                // Hot spot friendly class.
                dataSet.FriendlyHotspots.Clear();
                // Restore backup from default only if database exist.
                if (databasePath != null && System.IO.File.Exists(databasePath))
                {
                    // The friendly hotspot list is the only data carried over from an existing
                    // file; every other table comes from the defaults above.
                    if (logger != null)
                    {
                        logger.WarningFormat("Loading file {0}.", new object[] { databasePath });
                    }
                    try
                    {
                        // DataTable.ReadXml reads just this table's data from the whole-DataSet
                        // file. A failure is logged and the list stays empty, while the rest of
                        // the reset goes on.
                        dataSet.FriendlyHotspots.ReadXml(databasePath);
                    }
                    catch
                    {
                        if (logger != null)
                        {
                            logger.DebugFormat("Failed to load file {0}.", new object[] { databasePath });
                        }
                    }
                }
                else
                {
                    if (logger != null)
                    {
                        logger.WarningFormat("SmartConnect feature set but {0} doesn't exist.", new object[] { databasePath });
                    }
                }

                // Exactly one parameters row is created. Initialize and Uninitialize both read and
                // write it as SmartConnectParameters[0].
                dataSet.SmartConnectParameters.Clear();
                SmartConnectDataSet.SmartConnectParametersRow smartConnectParameters = dataSet.SmartConnectParameters.NewSmartConnectParametersRow();
                smartConnectParameters.DefaultCategory = 0;
                smartConnectParameters.LowSignalLevelThreshold = 50;
                // Set to true so a freshly reset file does not count as an unclean shutdown.
                // Initialize then sets it to false for the running session.
                smartConnectParameters.IsSavedProperly = true;

                dataSet.SmartConnectParameters.AddSmartConnectParametersRow(smartConnectParameters);

                dataSet.AcceptChanges();
                // Overwrites any existing file, which is why the friendly hotspots had to be read
                // from it first.
                dataSet.WriteXml(databasePath);
            }
            catch (ArgumentNullException ane)
            {
                if (logger != null)
                {
                    logger.Debug(ane.Message + ane.StackTrace);
                }
                // AcceptChanges above has not run on this path, so RejectChanges rolls back the
                // rows added in this call before the error is rethrown as SmartConnectException
                // with the original message.
                dataSet.RejectChanges();
                throw new SmartConnectException(ane.Message);
            }
            catch (ArgumentException ae)
            {
                if (logger != null)
                {
                    logger.Debug(ae.Message + ae.StackTrace);
                }
                dataSet.RejectChanges();
                throw new SmartConnectException(ae.Message);
            }
            catch (ObjectDisposedException ode)
            {
                if (logger != null)
                {
                    logger.Debug(ode.Message + ode.StackTrace);
                }
                dataSet.RejectChanges();
                throw new SmartConnectException(ode.Message);
            }
            catch (SecurityException se)
            {
                if (logger != null)
                {
                    logger.Debug(se.Message + se.StackTrace);
                }
                dataSet.RejectChanges();
                throw new SmartConnectException(se.Message);
            }
        }

        /// <summary>
        /// Check if a new version of friendly access points is available.
        /// </summary>
        private void CheckForFriendlyAccessPoint()
        {
            if (logger != null)
            {
                logger.Warning("CheckForFriendlyAccessPoint.");
            }

            try
            {
                string sourcePath = Environment.CurrentDirectory;
                // Same bundled location that Initialize copies from when no stored database
                // exists.
                string orgFilePath = System.IO.Path.Combine(sourcePath, "SmartConnect\\SmartConnect.xml");
                if (logger != null)
                {
                    logger.WarningFormat("CheckForFriendlyAccessPoint: org:{0}.", new object[] { orgFilePath });
                }

                if (System.IO.File.Exists(orgFilePath))
                {
                    // The bundled file is loaded into a separate DataSet only to read its version;
                    // the live DataSet is not touched unless an update is needed.
                    SmartConnectDataSet tmpDatba = new SmartConnectDataSet();
                    tmpDatba.ReadXml(orgFilePath);
                    // Select()[0] takes the first Versions row. An empty Versions table in either
                    // file throws here, which the outer catch turns into a full ResetStrategy.
                    SmartConnectDataSet.Table5ChangingRow currentVersion = (SmartConnectDataSet.Table5ChangingRow)dataSet.Versions.Select()[0];
                    SmartConnectDataSet.Table5ChangingRow newVersion = (SmartConnectDataSet.Table5ChangingRow)tmpDatba.Versions.Select()[0];

                    // Equal version strings leave the database as it is. Different ones go on to a
                    // numeric comparison, so that a bundle carrying an older number does not
                    // replace newer data.
                    if (currentVersion != null && newVersion != null && currentVersion.DBVersion != newVersion.DBVersion)
                    {
                        if (logger != null)
                        {
                            logger.WarningFormat("CheckForFriendlyAccessPoint: Different version number: {0} / {1}.", 
                                        new object[] {
                                        currentVersion.DBVersion, 
                                        newVersion.DBVersion });
                        }

                        string[] orgLines = currentVersion.DBVersion.Split(new char[] { '.' });
                        if (orgLines != null)
                        {
                            int iv1 = 0;
                            int count = orgLines.Length;
                            foreach (String v in orgLines)
                            {
                                iv1 += Int32.Parse(v) * (int)Math.Pow(10.0, count-- - 1);
                            }
                            string[] newLines = newVersion.DBVersion.Split(new char[] { '.' });
                            int iv2 = 0;
                            count = newLines.Length;
                            foreach (String v in newLines)
                            {
                                iv2 += Int32.Parse(v) * (int)Math.Pow(10.0, count-- - 1);
                            }
                            // Updates only when the bundled number is strictly greater.
                            if (iv2 > iv1)
                            {
                                // New version is available, update friendly hotspot list.
                                if (logger != null)
                                {
                                    logger.Warning("CheckForFriendlyAccessPoint: Update Friendly access points.");
                                }

                                dataSet.FriendlyHotspots.Clear();
                                // Reads just the FriendlyHotspots table from the bundled file.
                                // User tables such as devices, pools and priorities stay as
                                // loaded.
                                dataSet.FriendlyHotspots.ReadXml(orgFilePath);
                                foreach (SmartConnectDataSet.FriendlyHotspotsRow v in dataSet.FriendlyHotspots.Select())
                                {
                                    if (logger != null)
                                    {
                                        logger.WarningFormat("CheckForFriendlyAccessPoint: Friendly HP:{0}.", new object[] { v.Ssid });
                                    }
                                }

                                dataSet.Versions.Clear();
                                // The Versions table is replaced too, so on the next start both
                                // versions match and no update runs again.
                                dataSet.Versions.ReadXml(orgFilePath);
                                foreach (SmartConnectDataSet.Table5ChangingRow v in dataSet.Versions.Select())
                                {
                                    if (logger != null)
                                    {
                                        logger.WarningFormat("CheckForFriendlyAccessPoint: version:{0}.", new object[] { v.DBVersion });
                                    }
                                }
                                
                                dataSet.AcceptChanges();
                                // Saves at once. Initialize's own write a little later then sets
                                // the unsaved flag for the session.
                                dataSet.WriteXml(databasePath);

                                if ((logger != null) && logger.Severity == 0)
                                {
                                    // The full table dump runs only at logger severity 0, the most
                                    // detailed level used in this class.
                                    this.DumpDatabase();
                                }
                            }
                        }
                    }
                    else if (currentVersion == null)
                    {
                        if (logger != null)
                        {
                            logger.Warning("CheckForFriendlyAccessPoint: Force the copy of the database, the user might loose his settings.");
                        }
                        // This branch takes the whole bundled file as the database. Any failure to
                        // copy or read it falls back to deleting the file and running
                        // ResetStrategy, as in Initialize.
                        dataSet = null;
                        try
                        {
                            System.IO.File.Copy(orgFilePath, databasePath);

                            dataSet = new SmartConnectDataSet();
                            dataSet.ReadXml(databasePath);
                        }
                        catch (Exception ex)
                        {
                            if (logger != null)
                            {
                                logger.Debug(ex.Message + ex.StackTrace);
                            }
                            dataSet = null;
                            try
                            {
                                System.IO.File.Delete(databasePath);
                            }
                            catch (Exception exc)
                            {
                                if (logger != null)
                                {
                                    logger.Debug(exc.Message + exc.StackTrace);
                                }
                            }
                            ResetStrategy();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.Debug(ex.Message + ex.StackTrace);
                }
                // Any failure in the check, such as an unreadable bundle, a missing Versions row
                // or an unparsable version part, ends in a full reset to defaults.
                ResetStrategy();
            }
        }

        /// <summary>
        /// Add a device. If device already exist, replaced by new one.
        /// </summary>
        /// <paramname="deviceToAdd">Device to add.</param>
        public void AddDevice(ref WirelessDevice deviceToAdd)
        {
            if (logger != null)
            {
                logger.WarningFormat("AddDevice: {0}.", new object[] { deviceToAdd != null ? deviceToAdd.Name : "(null)" });
            }

            // Like the other device methods, this refuses to run before Initialize and throws code
            // 5.
            if (!isInitialized)
            {
                if (logger != null)
                {
                    logger.Debug("AddDevice: Not initialized.");
                }
                throw new SmartConnectException(5L);
            }

            // A null device is rejected with code 3, the same code Initialize uses in its
            // null-argument message.
            if (deviceToAdd == null)
            {
                if (logger != null)
                {
                    logger.Debug("AddDevice: Wrong parameters.");
                }
                throw new SmartConnectException(3L);
            }

            try
            {
                // Quotes in the serial number are doubled to form a valid DataTable filter
                // literal; for example, O'Neil becomes 'O''Neil'. A null serial number is searched
                // as an empty string.
                DataRow[] oldRows = dataSet.Devices.Select(string.Format("SerialNumber = '{0}'", (deviceToAdd.SerialNumber ?? string.Empty).Replace("'", "''")));

                if (oldRows != null && oldRows.Length != 0)
                {
                    // Only the first row with this serial number is removed, and the new row takes
                    // its place, so adding the same device again replaces its record.
                    dataSet.Devices.RemoveDevicesRow((SmartConnectDataSet.DevicesRow2)oldRows[0]);
                }

                // NewDevicesRow creates a detached row. Its DeviceId is read back below before the
                // row is added to the table.
                SmartConnectDataSet.DevicesRow2 device = dataSet.Devices.NewDevicesRow();
                device.Name = deviceToAdd.Name;
                device.SerialNumber = deviceToAdd.SerialNumber;
                device.Imsi = deviceToAdd.Imsi;
                device.TransportTypeId = (int)deviceToAdd.TransportType;
                device.WirelessDeviceTypeId = (int)deviceToAdd.WirelessDeviceTypeId;

                if ((logger != null) && logger.Severity == 0)
                {
                    logger.InfoFormat("{0}: Add Name:{1} - SN:{2} - xport:{3} - WirelessDeviceTypeId:{4}",
                                new object[] {
                                device.Table.TableName,
                                device.Name,
                                device.SerialNumber,
                                device.TransportTypeId,
                                device.WirelessDeviceTypeId });
                }

                // The caller's object receives the id of the new row, and the AddProfile calls
                // below use that same id to link profiles to the device.
                deviceToAdd.DeviceId = device.DeviceId;

                dataSet.Devices.AddDevicesRow(device);

                if (!string.IsNullOrEmpty(deviceToAdd.Imsi))
                {
                    // An IMSI already in AuthorizedImsi is not added again. A ConstraintException
                    // from a duplicate that the filter missed is logged and ignored.
                    SmartConnectDataSet.AuthorizedImsiRow2[] authDevs = (SmartConnectDataSet.AuthorizedImsiRow2[])dataSet.AuthorizedImsi.Select(string.Format("Imsi = '{0}'", deviceToAdd.Imsi.Replace("'", "''")));
                    if (authDevs == null || authDevs.Length == 0)
                    {
                        try
                        {
                            dataSet.AuthorizedImsi.AddAuthorizedImsiRow(device.Imsi);
                        }
                        catch (ConstraintException ce)
                        {
                            if (logger != null)
                            {
                                logger.Debug(ce.Message + ce.StackTrace);
                            }
                        }
                    }
                }

                // Only network-transport devices get profiles seeded from live interfaces; other
                // transports skip straight to AcceptChanges.
                if (deviceToAdd.TransportType == DeviceTransport.TransportNetwork)
                {
                    // To avoid access point to be found since cache may not have time to be built.

                    IDictionary<string, NetworkInterfaceInformation> tmpDevices = connectionManager.GetNetworkInterfaces();
                    // A serial number found among all network interfaces ends the method here.
                    // That is before AcceptChanges, so the device row stays in the Added state and
                    // no profiles are created.
                    if (tmpDevices != null && tmpDevices.Count != 0 && tmpDevices.ContainsKey(deviceToAdd.SerialNumber))
                    {
                        return;
                    }

                    // The serial number is matched as a key of the interface dictionary, so the
                    // method relies on devices being identified by the same key the connection
                    // manager uses.
                    tmpDevices = connectionManager.GetWirelessNetworkInterfaces();
                    // To avoid access point to be found since cache may not have time to be built.
                    if (tmpDevices != null && tmpDevices.Count != 0)
                    {
                        if (tmpDevices.ContainsKey(deviceToAdd.SerialNumber))
                        {

                            NetworkInterfaceInformation interfaceInfo = tmpDevices[deviceToAdd.SerialNumber];

                            // Access points are queried by the interface name from the dictionary
                            // entry, not by the serial number.
                            IList<AccessPointInformation> accessPoints = connectionManager.GetAccessPoints(interfaceInfo.Name);
                            if (accessPoints != null && accessPoints.Count != 0)
                            {
                                foreach (AccessPointInformation accessPoint in accessPoints)
                                {
                                    // Hidden access points are skipped unless ShowHiddenSsid is on
                                    // at the moment the device is added; changing that setting
                                    // later does not add the skipped ones.
                                    if (!accessPoint.Hidden || hiddenSsidVisible)
                                    {
                                        AddProfile(device.DeviceId, accessPoint, null);
                                    }

                                }
                            }
                            // This switches the connection manager's selected book to the personal
                            // phonebook, and it stays selected after the method returns.
                            connectionManager.SelectBook(connectionManager.PersonalPhonebook);

                            IList<ConnectionProfile> PersonalPhonebook = connectionManager.ListProfiles();
                            if (PersonalPhonebook != null)
                            {
                                foreach (ConnectionProfile wifiProfile in connectionManager.ListProfiles())
                                {
                                    // Only wireless LAN profiles from the personal phonebook are
                                    // linked to the new device; other profile types are ignored.
                                    if (wifiProfile is Quasato.Connection.ConnectionProfileWirelessLan)
                                    {
                                        AddProfile(device.DeviceId, wifiProfile, connectionManager.PersonalPhonebook, null);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Thrown when the connection manager reports no wireless interfaces at
                        // all. The catch below handles only ArgumentNullException, so this reaches
                        // the caller with the added rows still uncommitted.
                        throw new SmartConnectException(10L);
                    }
                }

                // Commits the device row, any new IMSI row and the profiles added above as one set
                // of changes.
                dataSet.AcceptChanges();

				if (logger != null)
                {
                    if (logger.Severity == 0)
                    {
						this.DumpDatabase();
					}
				}
            }
            catch (ArgumentNullException ae)
            {
                if (logger != null)
                {
                    logger.Debug(ae.Message + ae.StackTrace);
                }
                // RejectChanges works on the whole DataSet and rolls back every change since the
                // last AcceptChanges, including the device row and profiles added in this call.
                dataSet.RejectChanges();
                throw new SmartConnectException(ae.Message);
            }
        }

        /// <summary>
        /// Get a device from its serial number.
        /// </summary>
        /// <paramname="serialNumber">Device key.</param>
        public WirelessDevice GetDeviceFromSN(string deviceSN)
        {
            if (logger != null)
            {
                logger.WarningFormat("GetDeviceFromSN: {0}.", new object[] { deviceSN != null ? deviceSN : "(null)" });
            }

            // Throws code 5 before initialization, like AddDevice and RemoveDevice.
            if (!isInitialized)
            {
                if (logger != null)
                {
                    logger.Debug("GetDeviceFromSN: Not initialized.");
                }
                throw new SmartConnectException(5L);
            }

            // An empty or null serial number is rejected with code 3 rather than matched against
            // rows.
            if (string.IsNullOrEmpty(deviceSN))
            {
                if (logger != null)
                {
                    logger.Debug("GetDeviceFromSN: Wrong parameters.");
                }
                throw new SmartConnectException(3L);
            }

            try
            {
                // Quotes are doubled as in AddDevice, so serial numbers containing apostrophes
                // still form a valid filter.
                SmartConnectDataSet.DevicesRow2[] devices = (SmartConnectDataSet.DevicesRow2[])dataSet.Devices.Select(string.Format("SerialNumber = '{0}'", deviceSN.Replace("'", "''")));

                if (devices == null || devices.Length == 0)
                {
                    if (logger != null)
                    {
                        logger.DebugFormat("GetDeviceFromSN: {0} not found.", new object[] { deviceSN });
                    }
                    // A serial number not found returns null rather than throwing, so callers must
                    // check the result.
                    return null;
                }

                // Builds a new WirelessDevice from the first matching row. Enum ids are cast back
                // to DeviceTransport and WirelessStandard, and changing the returned object does
                // not update the table.
                return new WirelessDevice(devices[0].Name, devices[0].SerialNumber, (DeviceTransport)devices[0].TransportTypeId, devices[0].DeviceId, devices[0].Imsi, (WirelessStandard)devices[0].WirelessDeviceTypeId);
            }
            catch (OutOfMemoryException dOfEx)
            {
                if (logger != null)
                {
                    logger.Debug(dOfEx.Message + dOfEx.StackTrace);
                }
                // Only OutOfMemoryException is wrapped here; any other exception from the lookup
                // reaches the caller unchanged.
                throw new SmartConnectException(dOfEx.Message);
            }
        }

        /// <summary>
        /// Remove a device.
        /// </summary>
        /// <paramname="serialNumber">Device key.</param>
        public void RemoveDevice(string serialNumber)
        {
            if (logger != null)
            {
                logger.WarningFormat("RemoveDevice: {0}.", new object[] { serialNumber != null ? serialNumber : "(null)" });
            }

            // Throws code 5 before initialization, like the other device methods.
            if (!isInitialized)
            {
                if (logger != null)
                {
                    logger.Debug("RemoveDevice: Not initialized.");
                }
                throw new SmartConnectException(5L);
            }

            if (string.IsNullOrEmpty(serialNumber))
            {
                if (logger != null)
                {
                    logger.Debug("RemoveDevice: Wrong parameters.");
                }
                throw new SmartConnectException(3L);
            }

            try
            {
                // Matches the serial number with the same quote-doubling filter as AddDevice and
                // GetDeviceFromSN.
                DataRow[] devices = dataSet.Devices.Select(string.Format("SerialNumber = '{0}'", serialNumber.Replace("'", "''")));
                if (devices != null && devices.Length != 0)
                {
                    // Removes only the first match. AddDevice keeps at most one row per serial
                    // number by replacing the old row first.
                    dataSet.Devices.RemoveDevicesRow((SmartConnectDataSet.DevicesRow2)devices[0]);
                    // Commits only when a row was found; an unknown serial number is not an error
                    // and changes nothing.
                    dataSet.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
				if (logger != null)
                {
					logger.Debug(ex.Message + ex.StackTrace);
				}
                // RejectChanges covers the whole DataSet, so any other uncommitted change is
                // rolled back as well before the error is rethrown with its original message.
                dataSet.RejectChanges();
                throw new SmartConnectException(ex.Message);
            }
        }
#endregion
    }
}
