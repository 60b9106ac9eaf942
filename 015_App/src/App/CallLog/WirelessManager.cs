/*
 * Starts and stops the library's runtime services and installs or removes the files, drivers and
 * services that ship beside its assembly. InitializeWireless, or Initialize, runs first: it
 * creates the static logger, loads product settings, shared native libraries, the connection
 * manager, drivers, TAPI modem detection and MAPI contacts, then subscribes to power and
 * session-switch notifications and forwards them to the static events. Shutdown releases the
 * repositories, modem installer, connection manager and per-process temp folder. Install2 and
 * Uninstall copy or remove bundled subfolders through ProcessFiles and report through an out flag
 * whether a reboot is needed. Shared use of a file is reference-counted in HKLM, either per
 * product by SharedFileCounter or in the Windows SharedDLLs key by UpdateSharedDllCounter.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using App.CallHistory;
using App.CallLists;
using ChangeTracking;
using Configuration;
using Connections;
using Drivers;
using f;
using g;
using G;
using i;
using K;
using l;
using M;
using Microsoft.Win32;
using N;
using p;
using Q;


namespace App.CallLog
{
    /// <summary>
    /// Internal init class for the WPLib.
    /// </summary>
    public partial class WirelessManager
    {
        #region members
        /// <summary>
        /// Fixed subfolder of Common Program Files that holds files shared across products;
        /// LoadSharedLibraries loads from it, and Install2 and Uninstall use it and its Services
        /// subfolder as targets.
        /// </summary>
        protected static string SharedInstallPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "QuasaTo");
        /// <summary>
        /// Set only after the three LoadLibrary calls finish without an exception, so later
        /// LoadSharedLibraries calls return at once.
        /// </summary>
        protected static bool SharedLibrariesLoaded = false;
        /// <summary>
        /// Every Log* helper and ISDEBUG checks this for null first, so all logging is silent until
        /// InitializeWireless, Install2 or Uninstall assigns it; Install2 and Uninstall set it back
        /// to null before returning.
        /// </summary>
        protected static O.Logger ActiveLogger;
        /// <summary>
        /// Holds ProductSettings.InternalPath once InitializeWithPath has loaded the product;
        /// InternalPath returns null before that.
        /// </summary>
        protected static string ProductPath;
        /// <summary>
        /// Invocation lists behind the static events below; a null field means no subscribers, so
        /// each raise site tests for null before invoking.
        /// </summary>
        private static SystemPowerHandler systemResume;
        private static SystemPowerHandler systemSuspend;
        private static SessionSwitchHandler sessionConnected;
        private static SessionSwitchHandler sessionDisconnected;
        /// <summary>
        /// Passed as the flags argument to RebootFileOps.MoveAtReboot, with a null target, when a
        /// locked file must be deleted later.
        /// </summary>
        private const int MoveFileDelayUntilReboot = 4;
        /// <summary>
        /// class for shared file
        /// </summary>
        public class SharedFileCounter
        {
            /// <summary>
            /// Registry path under HKLM that holds this file's counter value and its ":SharedBy"
            /// list value.
            /// </summary>
            private string registryKeyPath;
            private string fileName;

            /// <summary>
            /// Default key is HKLM\SOFTWARE\ followed by ProductSettings.InternalPath, so the
            /// product must already be loaded when this constructor runs.
            /// </summary>
            public SharedFileCounter(string iFile)
                : this(iFile, string.Format(@"SOFTWARE\{0}", ProductSettings.InternalPath))
            {
            }

            /// <summary>
            /// iFile is used as the registry value name, not opened as a file; only regKey is
            /// validated.
            /// </summary>
            public SharedFileCounter(string iFile, string regKey)
            {
                fileName = iFile;

                // A null or empty key path would put the values at the HKLM root, so it is
                // rejected with ArgumentNullException.
                if (String.IsNullOrEmpty(regKey))
                {
                    throw new ArgumentNullException("Call me without the last parameter as it is null or empty!");
                }
                registryKeyPath = regKey;
            }

            /// <summary>
            /// Reading returns the stored count, 0 when the value is absent, or -1 when the key
            /// cannot be opened. Writing does not store the given number: any positive value adds
            /// one and zero or a negative value removes one.
            /// </summary>
            public int Counter
            {
                get
                {
                    int iCounter = -1;
                    using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(registryKeyPath))
                    {
                        if (regKey != null)
                            iCounter = (int)regKey.GetValue(fileName, 0);
                        else
                            WirelessManager.LogError("SharedCounterFile : Registry OpenKey fails");
                    }

                    return iCounter;
                }

                // Example: stored 2, assigning 5 stores 3; stored 1, assigning 0 drops to 0 and
                // deletes the value, so the next read returns 0.
                set
                {
                    bool fileAlreadyRegistered = false;

                    // CreateSubKey opens the key with write access and creates it if needed,
                    // unlike the read-only OpenSubKey used by the getter.
                    using (RegistryKey regKey = Registry.LocalMachine.CreateSubKey(registryKeyPath))
                    {
                        if (regKey != null)
                        {
                            // A nonzero stored count is the only condition that allows a
                            // decrement, so a counter never goes below zero through this setter.
                            if ((int)regKey.GetValue(fileName, 0) != 0)
                                fileAlreadyRegistered = true;
                        }
                        else
                            WirelessManager.LogError("SharedCounterFile : Registry OpenKey fails");

                        // Read again as an object and converted, so a value stored as a string or
                        // other numeric form is still counted; missing means 0.
                        object onj = regKey.GetValue(fileName);
                        int iNbDll = 0;
                        if (onj != null)
                        {
                            iNbDll = Convert.ToInt32(onj);
                        }

                        // Each positive assignment counts once more, so repeated installs by the
                        // same caller keep raising the count.
                        if (value > 0)
                        {
                            ++iNbDll;
                            regKey.SetValue(fileName, iNbDll, RegistryValueKind.DWord);
                            WirelessManager.LogFormatted("SharedCounterFile: Increase the counter for file {0}. New value is {1}", fileName, iNbDll);
                        }
                        else if (value <= 0)
                        {
                            // With no stored count a removal is ignored and nothing is written.
                            if (fileAlreadyRegistered)
                            {
                                --iNbDll;

                                // At zero the value is deleted rather than stored as 0, which
                                // reads back the same as never counted.
                                if (iNbDll <= 0)
                                {
                                    regKey.DeleteValue(fileName);
                                    WirelessManager.LogFormatted("SharedCounterFile: Counter for file {0} removed", fileName);
                                }
                                else
                                {
                                    regKey.SetValue(fileName, iNbDll, RegistryValueKind.DWord);
                                    WirelessManager.LogFormatted("SharedCounterFile: Decrease the counter for file {0}. New value is {1}", fileName, iNbDll);
                                }

                            }
                        }

                    }
                }
            }

            /// <summary>
            /// The ":SharedBy" value is a concatenation of quoted names such as "a""b". Searching
            /// for the quoted form keeps "app" from matching inside "app2". Returns false when the
            /// key cannot be opened or the list is empty.
            /// </summary>
            public bool IsSharedBy(string who)
            {
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(registryKeyPath))
                {
                    string whoReg;
                    string whoStrToSearch = string.Format(@"""{0}""", who);

                    string fileNameValName = fileName + ":SharedBy";

                    if (regKey != null)
                        whoReg = (string)regKey.GetValue(fileNameValName, "");
                    else
                    {
                        WirelessManager.LogError("SharedCounterFile : Registry OpenKey fails");
                        return false;
                    }

                    return whoReg.Contains(whoStrToSearch);
                }
            }

            /// <summary>
            /// Counts the names in the ":SharedBy" list: 0 for an absent or empty list, -1 when the
            /// key cannot be opened.
            /// </summary>
            public int GetSharedByCount()
            {
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(registryKeyPath))
                {
                    string whoReg;
                    string fileNameValName = fileName + ":SharedBy";

                    if (regKey != null)
                        whoReg = (string)regKey.GetValue(fileNameValName, "");
                    else
                    {
                        WirelessManager.LogError("SharedCounterFile : Registry OpenKey fails");
                        return -1;
                    }

                    // Example: the stored text "a""b" (with outer quotes) trims to a""b, which the
                    // split below turns into two entries, so the result is 2; a single "a" trims
                    // to a and gives 1.
                    whoReg = whoReg.Trim("\"".ToCharArray());
                    if (string.IsNullOrEmpty(whoReg))
                        return 0;

                    string[] whoStr = whoReg.Split(new string[] { "\"\"" }, StringSplitOptions.None);

                    return whoStr == null ? 0 : whoStr.Length;
                }
            }

            /// <summary>
            /// Adds or removes one caller name in the file's ":SharedBy" list. An empty or null
            /// name throws InvalidDataException before the registry is touched. Adding a name
            /// already present, or removing one that is absent, only logs.
            /// </summary>
            public void SetShared(string who, bool shareIt)
            {
                if (String.IsNullOrEmpty(who))
                {
                    throw new System.IO.InvalidDataException("The data you provided is null or empty!");
                }


                using (RegistryKey regKey = Registry.LocalMachine.CreateSubKey(registryKeyPath))
                {
                    string whoStr;
                    // Names are always stored wrapped in double quotes so the list stays
                    // splittable by GetSharedByCount and matchable by IsSharedBy.
                    string whoStrToSearch = string.Format(@"""{0}""", who);

                    bool fileAlreadyShared;

                    string fileNameValName = fileName + ":SharedBy";

                    if (regKey != null)
                    {
                        whoStr = (string)regKey.GetValue(fileNameValName, "");
                        fileAlreadyShared = whoStr.Contains(whoStrToSearch);
                    }
                    else
                    {
                        WirelessManager.LogError("SharedCounterFile : Registry OpenKey fails");
                        whoStr = string.Empty;
                        fileAlreadyShared = false;
                    }

                    if (shareIt)
                    {
                        if (fileAlreadyShared)
                            WirelessManager.LogErrorFormat("SharedCounterFile : {0} is already shared by {1}", fileNameValName, whoStrToSearch);
                        else
                        {
                            // Appends at the end, e.g. "a" plus "b" gives "a""b".
                            string whoList = whoStr + whoStrToSearch;
                            regKey.SetValue(fileNameValName, whoList, RegistryValueKind.String);
                            WirelessManager.LogErrorFormat("SharedCounterFile : {0} is now shared by {1}", fileNameValName, whoStrToSearch);
                        }
                    }
                    else
                    {
                        if (fileAlreadyShared)
                        {
                            // Replace removes every occurrence of the quoted name, e.g. "a""b"
                            // minus "b" leaves "a".
                            string whoList = whoStr.Replace(whoStrToSearch, "");
                            if (!string.IsNullOrEmpty(whoList))
                                regKey.SetValue(fileNameValName, whoList, RegistryValueKind.String);
                            WirelessManager.LogErrorFormat("SharedCounterFile : {0} is not shared by {1} yet.", fileNameValName, whoStrToSearch);

                            // When the last name is removed the value itself is deleted instead of
                            // leaving an empty string.
                            if (string.IsNullOrEmpty(whoList))
                            {
                                regKey.DeleteValue(fileNameValName);
                                WirelessManager.LogErrorFormat("SharedCounterFile : {0} is deleted.", fileNameValName);
                            }
                        }
                        else
                            WirelessManager.LogErrorFormat("SharedCounterFile : Nothing to do: {0} was not shared by {1}", fileNameValName, whoStrToSearch);

                    }

                }
            }


        }

        /// <summary>
        /// Passed to ProcessFiles to choose between copying bundled files into a target folder and
        /// removing them from it.
        /// </summary>
        protected enum InstallAction
        {
            Install,
            UnInstall
        };
        #endregion

        #region custum DllImport
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the native error after these calls.
        /// Packet.dll is resolved by name when first called, which is why the service methods below
        /// extend PATH around each call.
        /// </summary>
        [DllImport("Packet.dll", SetLastError = true)]
        private static extern bool PacketInstallDriver();

        [DllImport("Packet.dll", SetLastError = true)]
        private static extern bool PacketStartDriver();

        [DllImport("Packet.dll", SetLastError = true)]
        private static extern bool PacketRestartDriver();

        [DllImport("Packet.dll", SetLastError = true)]
        private static extern bool PacketUninstallDriver();

        /// <summary>
        /// Used by LoadSharedLibraries with full paths; the returned module handle is not kept.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern IntPtr LoadLibrary(string lpszName);
        #endregion

        #region event
        /// <summary>
        /// Signature for the resume and suspend events; parameterless, so subscribers learn only
        /// that the transition happened.
        /// </summary>
        public delegate void SystemPowerHandler();
        public static event SystemPowerHandler OnSystemResume
        {
            add { systemResume += value; }
            remove { systemResume -= value; }
        }
        /// <summary>
        /// Signature for the session connect and disconnect events raised from OnSessionSwitch.
        /// </summary>
        public delegate void SessionSwitchHandler();
        public static event SystemPowerHandler OnSystemSuspend
        {
            add { systemSuspend += value; }
            remove { systemSuspend -= value; }
        }

        public static event SessionSwitchHandler OnSessionSwitchConnected
        {
            add { sessionConnected += value; }
            remove { sessionConnected -= value; }
        }
        public static event SessionSwitchHandler OnSessionSwitchDisconnected
        {
            add { sessionDisconnected += value; }
            remove { sessionDisconnected -= value; }
        }

        /// <summary>
        /// Logs, then runs every OnSystemResume subscriber synchronously on the caller's thread;
        /// OnPowerEvent invokes the same list directly without this log line.
        /// </summary>
        public static void RaiseSystemResume()
        {
            LogMessage("WPLib: SystemResume");
            if (systemResume != null)
                systemResume.Invoke();
        }

        /// <summary>
        /// Same as RaiseSystemResume but for OnSystemSuspend subscribers.
        /// </summary>
        public static void RaiseSystemSuspend()
        {
            LogMessage("WPLib: SystemSuspend");
            if (systemSuspend != null)
                systemSuspend.Invoke();
        }
        #endregion

        #region public methods        
        /// <summary>
        /// This and the following Log* helpers each forward to ActiveLogger and do nothing while it
        /// is null, so they are safe to call before InitializeWireless.
        /// </summary>
        public static void LogMessage(string iStr)
        {
            if (ActiveLogger != null)
                ActiveLogger.C(iStr);
        }

        public static void LogFormatted(string fmt, params object[] parms)
        {
            if (ActiveLogger != null)
                ActiveLogger.InfoFormat(fmt, parms);
        }

        public static void LogError(string iStr)
        {
            if (ActiveLogger != null)
                ActiveLogger.D(iStr);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            if (ActiveLogger != null)
                ActiveLogger.ErrorFormat(format, args);
        }

        public static void LogWarning(string iStr)
        {
            if (ActiveLogger != null)
                ActiveLogger.E(iStr);
        }

        public static void LogWarningFormat(string fmt, params object[] parms)
        {
            if (ActiveLogger != null)
                ActiveLogger.WarningFormat(fmt, parms);
        }

        public static void LogDebug(string iStr)
        {
            if (ActiveLogger != null)
                ActiveLogger.B(iStr);
        }

        /// <summary>
        /// False while no logger is set; callers use it to skip building debug strings when the
        /// logger is not at DEBUG level.
        /// </summary>
        public static bool ISDEBUG
        {
            get
            {
                if (ActiveLogger == null)
                    return false;

                return ActiveLogger.GetLevel() == j.LogLevel.DEBUG;
            }
        }

        /// <summary>
        /// Returns the value captured by InitializeWithPath, or null before initialization.
        /// </summary>
        public static string InternalPath
        {
            get { return ProductPath; }
        }


        /// <summary>
        /// Points the modem installer at an INF file, starts modem detection and registers the
        /// connection and operator managers. InitializeWireless calls it after the connection
        /// manager and drivers are set up.
        /// </summary>
        protected static void InitializeTapi()
        {
            // First choice is the INF in the Tapi folder next to this assembly.
            string iInfPath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Tapi\QUASATO.inf";
            if (File.Exists(iInfPath))
            {
                ModemInfInstaller.SetInfPath(iInfPath);
            }
            else
            {
                // Fallback is a path three folders above the assembly directory; if neither file
                // exists SetInfPath is never called and the installer keeps whatever path it had.
                iInfPath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\..\..\..\Quasato\TapiManager\ModemInf\QUASATO.inf";
                if (File.Exists(iInfPath))
                {
                    ModemInfInstaller.SetInfPath(iInfPath);
                }
            }

            // The Win9x install path is set to an empty string on every call.
            ModemInfInstaller.SetWin9xInstallPath("");

            // The installer must be registered before GetModemInstaller is called, or the next
            // line would get no installer to start; Shutdown later disposes this same instance.
            RasDeviceInfo.SetModemInstaller(new ModemInfInstaller());
            RasDeviceInfo.GetModemInstaller().StartDetection();

            // Hands the default connection manager and the operator manager to ManagerRegistry.
            ManagerRegistry.SetConnectionManager(ConnectionManagerHolder.GetDefaultConnectionManager());
            ManagerRegistry.SetOperatorManager(OperatorManagerHolder.GetOperatorManager());
        }

        /// <summary>
        /// Preloads three native libraries by full path from SharedInstallPath. Skipped in U3 mode
        /// and after a successful run. An exception is logged and leaves SharedLibrariesLoaded
        /// false, so the next call tries again.
        /// </summary>
        public static void LoadSharedLibraries()
        {
            if (SharedLibrariesLoaded || ProductSettings.ModeU3)
                return;

            if (ISDEBUG)
                LogDebug("JaldeVel.LoadSharedLibraries:  Loading shared librairies from " + SharedInstallPath);

            try
            {
                LoadLibrary(Path.Combine(SharedInstallPath, "bluetooth.dll"));
                LoadLibrary(Path.Combine(SharedInstallPath, "SerialPortLib.dll"));
                LoadLibrary(Path.Combine(SharedInstallPath, "DragnDropCopyHook.dll"));
                SharedLibrariesLoaded = true;
            }
            catch (Exception e)
            {
                LogError("JaldeVel.Init:  Cannot Load librairies inside " + SharedInstallPath + " - Exception : " + e);
            }

        }

        /// <summary>
        /// Initializes with the wireless flag off and no internal path override.
        /// </summary>
        public static void Initialize(int iProductId)
        {
            InitializeWireless(iProductId, false, null);
        }

        /// <summary>
        /// Loads product settings by id and throws ApplicationException if that fails; every other
        /// step in InitializeWireless that reads ProductSettings depends on this having run.
        /// </summary>
        public static void InitializeWithPath(int iProductId, string iInternalPath)
        {
            if (!ProductSettings.TryLoadProduct(iProductId))
                throw new ApplicationException("Could not load features");
            // Captured so InternalPath keeps returning the product path.
            ProductPath = ProductSettings.InternalPath;


            AppPaths.A(ProductSettings.InstallName);
            AppPaths.a(ProductSettings.Vendor);

            // An empty or null iInternalPath falls back to the product's own internal path.
            AppPaths.B(string.IsNullOrEmpty(iInternalPath) ? ProductSettings.InternalPath : iInternalPath);

            AppPaths.A(ProductSettings.StoreDataInApplicationDrive);
        }

        /// <summary>
        /// Full startup sequence; the order matters because later steps read state set by earlier
        /// ones. Failing to load the product or the drivers throws ApplicationException and leaves
        /// the remaining steps undone.
        /// </summary>
        public static void InitializeWireless(int iProductId, bool loadWirelesss, string iInternalPath)
        {
            // Assigned first so every later step can log.
            ActiveLogger = k.Logger.A("WPLib");

            // The per-process temp folder is created up front; Shutdown deletes it recursively.
            string iPath = CacheFolderManager.GetProcessTempFolder();
            if (!Directory.Exists(iPath))
            {
                Directory.CreateDirectory(iPath);
            }
            LoadSharedLibraries();
            InitializeWithPath(iProductId, iInternalPath);

            // Reads ProductSettings.SyncML only after InitializeWithPath has loaded the product.
            SyncManager.SetSyncMLSupported(ProductSettings.SyncML);


            if (ISDEBUG)
                LogDebug("JaldeVel.Init:  Initialize the connect manager module");
            // Creates or fetches the connection manager, passing loadWirelesss through;
            // InitializeTapi later registers the default connection manager with ManagerRegistry.
            ConnectionManagerHolder.GetConnectionManager(loadWirelesss);

            if (ISDEBUG)
                LogDebug("JaldeVel.Init:  Load the drivers");
            // LoadDrivers returns false on failure, which aborts startup before TAPI, MAPI and the
            // power handlers are set up.
            if (!LoadDrivers())
            {
                throw new ApplicationException("Could not load drivers");
            }
            if (ISDEBUG)
                LogDebug("JaldeVel.Init:  Init Tapi");
            InitializeTapi();
            if (ISDEBUG)
                LogDebug("JaldeVel.Init:  Init Mapi");
            MapiContactRepository.Initialize2();

            FolderRepository.RegisterStatus();

            // The contacts cache file sits in PhoneBase.GlobalCacheFolder; Shutdown removes it
            // through Contact.DeleteSharedCacheFile.
            Contact.SetSharedCacheFile(PhoneBase.GlobalCacheFolder + @"\contacts.cache");

            // declare for resume/suspend event
            PowerEventSource.AddHandler(new PowerEventSource.PowerEventHandler(OnPowerEvent));

            // Session-switch notifications are subscribed only on XP or Vista and later; a failure
            // to subscribe is logged and startup continues.
            if (WindowsVersionChecker.IsXP() || WindowsVersionChecker.IsVistaOrLater())
            {
                try
                {
                    Microsoft.Win32.SystemEvents.SessionSwitch += new Microsoft.Win32.SessionSwitchEventHandler(OnSessionSwitch);
                }
                catch (Exception ex)
                {
                    LogErrorFormat("SystemEvents.SessionSwitch exception: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Connects and disconnects mirror each other: on connect subscribers run before
        /// SessionHandler.Resume, on disconnect SessionHandler.Suspend runs before subscribers.
        /// Other reasons such as lock, unlock or logon are ignored here; lock and unlock arrive
        /// through OnPowerEvent.
        /// </summary>
        private static void OnSessionSwitch(object sender, Microsoft.Win32.SessionSwitchEventArgs e)
        {
            switch (e.Reason)
            {
                // Remote and console connects take the same path.
                case Microsoft.Win32.SessionSwitchReason.RemoteConnect:
                    {
                        LogMessage("Session switch: RemoteConnect");
                        if (sessionConnected != null)
                            sessionConnected.Invoke();

                        SessionHandler.Resume();
                    }
                    break;

                case Microsoft.Win32.SessionSwitchReason.ConsoleConnect:
                    {
                        LogMessage("Session switch: ConsoleConnect");
                        if (sessionConnected != null)
                            sessionConnected.Invoke();

                        SessionHandler.Resume();
                    }
                    break;

                // Remote and console disconnects take the same path, each calling
                // SessionHandler.Suspend with the same arguments.
                case Microsoft.Win32.SessionSwitchReason.RemoteDisconnect:
                    LogMessage("Session switch: RemoteDisconnect");
                    SessionHandler.Suspend(true, 100);
                    if (sessionDisconnected != null)
                        sessionDisconnected.Invoke();

                    break;

                case Microsoft.Win32.SessionSwitchReason.ConsoleDisconnect:
                    LogMessage("Session switch: ConsoleDisconnect");
                    SessionHandler.Suspend(true, 100);
                    if (sessionDisconnected != null)
                        sessionDisconnected.Invoke();
                    break;
            }

        }

        /// <summary>
        /// Receives PowerEventSource notifications registered in InitializeWireless; only LOCK and
        /// UNLOCK are handled and any other type is ignored.
        /// </summary>
        private static void OnPowerEvent(PowerEventSource.PowerEventType iEvent)
        {
            switch (iEvent)
            {
                // On lock, subscribers hear the suspend before SessionHandler.OnPowerSuspend runs. On unlock,
                // SessionHandler.OnPowerResume runs before subscribers hear the resume.
                case PowerEventSource.PowerEventType.LOCK:
                    LogMessage("Received Suspend event");
                    if (systemSuspend != null)
                        systemSuspend.Invoke();

                    SessionHandler.OnPowerSuspend();

                    break;
                case PowerEventSource.PowerEventType.UNLOCK:
                    LogMessage("Received Resume event");

                    SessionHandler.OnPowerResume();

                    if (systemResume != null)
                        systemResume.Invoke();


                    break;
            }

        }

        /// <summary>
        /// Releases what InitializeWireless set up. Exceptions from the four repository and cache
        /// calls are swallowed, and one failure skips the calls after it in that block; disposal of
        /// the modem installer and connection manager and deletion of the temp folder still follow.
        /// </summary>
        public static void Shutdown()
        {
            // A new delegate for the same static method compares equal to the one added, so this
            // removes the handler registered at startup.
            PowerEventSource.RemoveHandler(new PowerEventSource.PowerEventHandler(OnPowerEvent));

            try
            {
                MapiContactRepository.Uninitialize();
                FolderRepository.UnregisterStatus();
                ComponentManager.Dispose2();
                Contact.DeleteSharedCacheFile();
            }
            catch (System.Exception)
            {
            }

            // Each getter is null-checked before Dispose so Shutdown also works when
            // initialization stopped early.
            if (RasDeviceInfo.GetModemInstaller() != null)
                RasDeviceInfo.GetModemInstaller().Dispose();

            if (ConnectionManagerHolder.GetDefaultConnectionManager() != null)
                ConnectionManagerHolder.GetDefaultConnectionManager().Dispose();

            // Deletes the per-process temp folder created in InitializeWireless, with the second
            // argument true.
            string tempFolder = CacheFolderManager.GetProcessTempFolder();
            CacheFolderManager.DeleteFolder(tempFolder, true);
        }

        /// <summary>
        /// UnInstall all of the files that were previously installed by WPLib.Static.Install.
        /// </summary>
        public static void Uninstall(bool forceRemove, out bool oRequireReboot)
        {

            // Uninstall can run without InitializeWireless, so it creates its own logger and
            // clears it before returning.
            if (ActiveLogger == null)
                ActiveLogger = k.Logger.A("WPLib");

            // Starts false; the driver index, ProcessFiles and special-file steps below can only
            // set it to true.
            oRequireReboot = false;

            LogMessage("WPLib.UnInstall");

            //Deleting file driver.idx
            string file = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Drivers\" + DeviceDriver.GetDriversIndexFileName();
            // The driver index file in the Drivers folder is deleted first; its name comes from
            // DeviceDriver.GetDriversIndexFileName.
            if (File.Exists(file))
            {
                LogMessage("Deleting driver.idx file");
                try
                {
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    // Exact type comparison: only IOException and UnauthorizedAccessException
                    // themselves lead to a reboot-time delete, while derived types such as
                    // FileNotFoundException fall to the warning branch.
                    if (e.GetType() == typeof(System.IO.IOException) || e.GetType() == typeof(System.UnauthorizedAccessException))
                    {
                        // With forceRemove the locked file is queued for deletion at reboot and
                        // the caller is told a reboot is required; without it the file stays and
                        // only a log line is written.
                        if (forceRemove)
                        {
                            LogFormatted("Must reboot for {0}", file);
                            RebootFileOps.MoveAtReboot(file, null, MoveFileDelayUntilReboot);
                            oRequireReboot = true;
                        }
                        else
                        {
                            LogFormatted("File {0} deletion must not be delayed until reboot", file);
                        }
                    }
                    else
                    {
                        LogWarningFormat("Failed to delete file {0}", file);
                    }
                }
            }



            //Removing all files from System32
            string system32SourcePath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\System32";
            // Removes from the system directory what the bundled System32 folder lists, passing
            // forceRemove on and letting ProcessFiles raise oRequireReboot through the ref
            // argument.
            ProcessFiles(InstallAction.UnInstall, true, forceRemove, system32SourcePath, Environment.GetFolderPath(Environment.SpecialFolder.System), ref oRequireReboot);

            //Removing all files from Service
            system32SourcePath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Services";
            // Same for the Services folder against SharedInstallPath\Services, then for Shared
            // against SharedInstallPath itself.
            ProcessFiles(InstallAction.UnInstall, true, forceRemove, system32SourcePath, SharedInstallPath + @"\Services", ref oRequireReboot);

            //Removing all files from Shared
            system32SourcePath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Shared";
            ProcessFiles(InstallAction.UnInstall, true, forceRemove, system32SourcePath, SharedInstallPath, ref oRequireReboot);

            //Removing files from Special folder
            string assemblyDirectory = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location);
            string fileName = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Special\AppHelp.dll";
            // A special DLL next to the assembly is deleted only when its Special source exists,
            // Windows is XP or later, and the installed copy is present, so files copied by
            // CopySpecialFiles are the ones removed.
            if (File.Exists(fileName) && WindowsVersionChecker.IsXPOrLater() && File.Exists(assemblyDirectory + @"\AppHelp.dll"))
            {
                LogFormatted("Deleting file {0} in {1}", fileName, assemblyDirectory);
                try
                {
                    File.Delete(assemblyDirectory + @"\AppHelp.dll");
                }
                catch (Exception e)
                {
                    // Same exception handling as the driver index file: exact IOException or
                    // UnauthorizedAccessException with forceRemove schedules a reboot-time delete.
                    if (e.GetType() == typeof(System.IO.IOException) || e.GetType() == typeof(System.UnauthorizedAccessException))
                    {
                        if (forceRemove)
                        {
                            LogFormatted("Must reboot for {0}\\AppHelp.dll", assemblyDirectory);
                            RebootFileOps.MoveAtReboot(assemblyDirectory + @"\AppHelp.dll", null, MoveFileDelayUntilReboot);
                            oRequireReboot = true;
                        }
                        else
                        {
                            LogFormatted("File {0}\\AppHelp.dll deletion must not be delayed until reboot", assemblyDirectory);
                        }
                    }
                    else
                    {
                        LogWarningFormat("Failed to delete file {0} in {1}", fileName, assemblyDirectory);
                    }
                }
            }

            // NppTools.dll follows the same rules as AppHelp.dll above.
            fileName = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Special\NppTools.dll";
            if (File.Exists(fileName) && WindowsVersionChecker.IsXPOrLater() && File.Exists(assemblyDirectory + @"\NppTools.dll"))
            {
                LogFormatted("Deleting file {0} in {1}", fileName, assemblyDirectory);
                try
                {
                    File.Delete(assemblyDirectory + @"\NppTools.dll");
                }
                catch (Exception e)
                {
                    if (e.GetType() == typeof(System.IO.IOException) || e.GetType() == typeof(System.UnauthorizedAccessException))
                    {
                        if (forceRemove)
                        {
                            LogFormatted("Must reboot for {0}\\NppTools.dll", assemblyDirectory);
                            RebootFileOps.MoveAtReboot(assemblyDirectory + @"\NppTools.dll", null, MoveFileDelayUntilReboot);
                            oRequireReboot = true;
                        }
                        else
                        {
                            LogFormatted("File {0}\\NppTools.dll deletion must not be delayed until reboot", assemblyDirectory);
                        }
                    }
                    else
                    {
                        LogWarningFormat("Failed to delete file {0} in {1}", fileName, assemblyDirectory);
                    }
                }
            }
            LogFormatted("WPLib.UnInstall done (oRequireReboot = {0}", oRequireReboot);

            // Logging stops here, so any Log* call after Uninstall is silent until a logger is
            // assigned again.
            ActiveLogger = null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="oRequireReboot"></param>
        public static void Install2(out bool oRequireReboot)
        {
            // Like Uninstall, Install2 creates its own logger if none is set and clears it before
            // returning.
            if (ActiveLogger == null)
                ActiveLogger = k.Logger.A("WPLib");

            oRequireReboot = false;

            LogMessage("WPLib.Install");


            LogMessage("Creating MachineId");

            // When MachineIdentity.a() returns 0, installation stops with
            // UnauthorizedAccessException before any file is copied.
            if (MachineIdentity.a() == 0)
            {
                throw new UnauthorizedAccessException();
            }

            //Create file driver.idx
            string file = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Drivers";
            // The Drivers folder next to the assembly is passed to DeviceDriver.SetDriversFolder;
            // if it is missing only a warning is logged and installation continues.
            if (Directory.Exists(file))
            {
                LogMessage("Creating driver.idx file");
                DeviceDriver.SetDriversFolder(file);
            }
            else
                LogWarning("Failed to create driver.idx file from " + file);

            //Copying all files to System32
            file = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\System32";
            // Copies the bundled System32 folder into the system directory and the Shared folder
            // into SharedInstallPath; ProcessFiles may set oRequireReboot through the ref
            // argument.
            ProcessFiles(InstallAction.Install, true, true, file, Environment.GetFolderPath(Environment.SpecialFolder.System), ref oRequireReboot);

            //Copying all files to Shared
            file = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Shared";
            ProcessFiles(InstallAction.Install, true, true, file, SharedInstallPath, ref oRequireReboot);


            // Copies the Special DLLs next to the assembly.
            CopySpecialFiles();

            //Copying all files to Services
            if ((ProductSettings.UseCommutationService) || (ProductSettings.UseQuasatoSCPService))
            {
                LogMessage("Installing services");
                try
                {
                    string servicePath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Services";
                    string directoryDest = SharedInstallPath + @"\Services";
                    if (!Directory.Exists(directoryDest))
                    {
                        Directory.CreateDirectory(directoryDest);
                    }

                    // Services are copied only when the product uses one of the two service flags;
                    // here the third argument is false, unlike the other install calls.
                    ProcessFiles(InstallAction.Install, true, false, servicePath, directoryDest, ref oRequireReboot);

                    //Install services in SCM
                    {
                        // Every .exe found in the services folder and its subfolders is registered
                        // with the service control manager, whether or not it was copied just now.
                        string[] directories = System.IO.Directory.GetFiles(directoryDest, "*.exe", System.IO.SearchOption.AllDirectories);
                        foreach (string directory in directories)
                        {
                            ServiceInstaller.Install(directory, true, true);
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception anywhere in the services step stops the remaining service
                    // installs and is logged, but Install2 still finishes and reports its reboot
                    // flag.
                    k.Logger.B("Exception during service install: {0}", e.Message);
                }
            }


            LogFormatted("WPLib.Install done (oRequireReboot = {0})", oRequireReboot);

            ActiveLogger = null;
        }

        /// <summary>
        /// Copies AppHelp.dll and NppTools.dll from the Special folder next to the assembly, each
        /// only when the source exists, the OS check passes and no copy is already present. Returns
        /// false on the first failed copy, so a failed AppHelp.dll copy skips NppTools.dll; true
        /// otherwise.
        /// </summary>
        public static bool CopySpecialFiles()
        {
            string assemblyDirectory = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location);
            string fileName = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Special\AppHelp.dll";
            // The existence check on the target means File.Copy never has to overwrite, and an
            // existing copy is left untouched.
            if (File.Exists(fileName) && WindowsVersionChecker.IsXPOrLater() && !File.Exists(assemblyDirectory + @"\AppHelp.dll"))
            {
                LogFormatted("Copying file {0} in {1}", fileName, assemblyDirectory);
                try
                {
                    File.Copy(fileName, assemblyDirectory + @"\AppHelp.dll");
                }
                catch
                {
                    LogWarningFormat("Failed to copy file {0} in {1}", fileName, assemblyDirectory);
                    return false;
                }
            }

            fileName = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Special\NppTools.dll";
            // NppTools.dll is gated by WindowsVersionChecker.SupportsNetworkTools instead of the
            // XP check used for AppHelp.dll.
            if (File.Exists(fileName) && WindowsVersionChecker.SupportsNetworkTools() && !File.Exists(assemblyDirectory + @"\NppTools.dll"))
            {
                LogFormatted("Copying file {0} in {1}", fileName, assemblyDirectory);
                try
                {
                    File.Copy(fileName, assemblyDirectory + @"\NppTools.dll");
                }
                catch
                {
                    LogWarningFormat("Failed to copy file {0} in {1}", fileName, assemblyDirectory);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Increment/decrement the counter for the passed file.
        ///  Increment Rules:  Only increment once per file per app 
        ///  Decrement Rules: Only decrement when the last app removes the file
        /// </summary>
        /// <param name="iFile">full path with the file name</param>
        /// <param name="fileAlreadyRegistered">Set this variable to true if file was already registered</param>
        /// <param name="increment">true : we add the file , false : we remove the file</param>
        /// <returns>the number of apps that share this file : -1 if there is an error</returns>
        public static int UpdateSharedDllCounter(string iFile, bool increment, out bool fileAlreadyRegistered)
        {
            // Two registry values work together: a marker of 1 under the product's own HKLM key
            // records that this product counted the file, and the SharedDLLs key holds the count
            // across all products. Returns the count after the update, the unchanged count when
            // nothing is done, or -1 when the file is missing, a key cannot be opened or an
            // exception occurs.
            int iCounter = -1;
            fileAlreadyRegistered = false;

            LogFormatted("UpdateSharedDllCounterFile({0},{1}) ", iFile, increment);
            if (!File.Exists(iFile))
            {
                LogErrorFormat("File {0} does not exist.", iFile);
                return -1;
            }
            try
            {
                // The product key is created if absent; the SharedDLLs key must already exist and
                // is opened for writing.
                using (RegistryKey regKey = Registry.LocalMachine.CreateSubKey(String.Format(@"SOFTWARE\{0}", ProductSettings.InternalPath)))
                {
                    using (RegistryKey sharedDllKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs", true))
                    {
                        if ((regKey != null) && (sharedDllKey != null))
                        {
                            // The file's full path is the value name in both keys.
                            int iFileAlreadyRegistered = (int)regKey.GetValue(iFile, 0);

                            if (iFileAlreadyRegistered != 0)
                            {
                                fileAlreadyRegistered = true;
                                LogFormatted("File {0} has already been marked as installed", iFile);
                            }

                            object onj = sharedDllKey.GetValue(iFile);
                            int iNbDll = 0;
                            if (onj != null)
                            {
                                iNbDll = Convert.ToInt32(onj);
                            }

                            // Example: SharedDLLs holds 2 and the product has no marker; an
                            // increment writes 3 and marker 1 and returns 3. A second increment
                            // finds the marker, changes nothing and returns 3 with
                            // fileAlreadyRegistered true.
                            if ((increment) && (!fileAlreadyRegistered))
                            {
                                ++iNbDll;
                                sharedDllKey.SetValue(iFile, iNbDll);
                                regKey.SetValue(iFile, 1, RegistryValueKind.DWord);
                                LogFormatted("UpdateSharedDllCounterFile: Counter for file {0} increased to {1}", iFile, iNbDll);
                            }
                            else if (!increment)
                            {
                                if (fileAlreadyRegistered)
                                {
                                    --iNbDll;
                                    // Example: count 1 with a marker; the decrement reaches 0, so
                                    // the SharedDLLs value is deleted and 0 is returned. From
                                    // count 3 it would store 2.
                                    if (iNbDll <= 0)
                                    {
                                        sharedDllKey.DeleteValue(iFile);
                                        LogFormatted("UpdateSharedDllCounterFile: Counter for file {0} removed", iFile);
                                    }
                                    else
                                    {
                                        sharedDllKey.SetValue(iFile, iNbDll);
                                        LogFormatted("UpdateSharedDllCounterFile: Counter for file {0} decreased to {1}", iFile, iNbDll);
                                    }

                                    // The marker is removed so a later increment by this product
                                    // counts again; the false argument avoids an exception if it
                                    // is already gone.
                                    regKey.DeleteValue(iFile, false);
                                }
                            }
                            iCounter = iNbDll;
                        }
                        else
                            LogError("UpdateSharedDllCounterFile : Registry OpenKey fails");
                    }
                }
            }
            catch (Exception e)
            {
                // An exception after the marker check leaves fileAlreadyRegistered as found and
                // the result at -1.
                LogWarningFormat("UpdateSharedDllCounterFile Exception: {0}", e);
            }

            LogFormatted("UpdateSharedDllCounterFile Returns: {0} - fileAlreadyRegisted = {1}", iCounter, fileAlreadyRegistered);
            return iCounter;
        }

        /// <summary>
        /// Increment/decrement the counter for the passed file.
        ///  Increment Rules:  Only increment once per file per app 
        ///  Decrement Rules: Only decrement when the last app removes the file
        /// </summary>
        /// <param name="iFile">full path with the file name</param>
        /// <param name="fileAlreadyRegistered">Set this variable to true if file was already registered</param>
        /// <param name="increment">true : we add the file , false : we remove the file</param>
        /// <returns>the number of apps that share this file : -1 if there is an error</returns>
        protected static int UpdateSharedDllCounterInternal(string iFile, bool increment, out bool fileAlreadyRegistered)
        {
            int iCounter = -1;
            fileAlreadyRegistered = false;

            LogFormatted("UpdateSharedDllCounterFile({0},{1}) ", iFile, increment);
            if (!File.Exists(iFile))
            {
                LogErrorFormat("File {0} does not exist.", iFile);
                return -1;
            }
            try
            {
                using (RegistryKey regKey = Registry.LocalMachine.CreateSubKey(String.Format(@"SOFTWARE\{0}", ProductSettings.InternalPath)))
                {
                    using (RegistryKey sharedDllKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs", true))
                    {
                        if ((regKey != null) && (sharedDllKey != null))
                        {
                            int iFileAlreadyRegistered = (int)regKey.GetValue(iFile, 0);

                            if (iFileAlreadyRegistered != 0)
                            {
                                fileAlreadyRegistered = true;
                                LogFormatted("File {0} has already been marked as installed", iFile);
                            }

                            object onj = sharedDllKey.GetValue(iFile);
                            int iNbDll = 0;
                            if (onj != null)
                            {
                                iNbDll = Convert.ToInt32(onj);
                            }

                            if ((increment) && (!fileAlreadyRegistered))
                            {
                                ++iNbDll;
                                sharedDllKey.SetValue(iFile, iNbDll);
                                regKey.SetValue(iFile, 1, RegistryValueKind.DWord);
                                LogFormatted("UpdateSharedDllCounterFile: Counter for file {0} increased to {1}", iFile, iNbDll);
                            }
                            else if (!increment)
                            {
                                if (fileAlreadyRegistered)
                                {
                                    --iNbDll;
                                    if (iNbDll <= 0)
                                    {
                                        sharedDllKey.DeleteValue(iFile);
                                        LogFormatted("UpdateSharedDllCounterFile: Counter for file {0} removed", iFile);
                                    }
                                    else
                                    {
                                        sharedDllKey.SetValue(iFile, iNbDll);
                                        LogFormatted("UpdateSharedDllCounterFile: Counter for file {0} decreased to {1}", iFile, iNbDll);
                                    }

                                    regKey.DeleteValue(iFile, false);
                                }
                            }
                            iCounter = iNbDll;
                        }
                        else
                            LogError("UpdateSharedDllCounterFile : Registry OpenKey fails");
                    }
                }
            }
            catch (Exception e)
            {
                LogWarningFormat("UpdateSharedDllCounterFile Exception: {0}", e);
            }

            LogFormatted("UpdateSharedDllCounterFile Returns: {0} - fileAlreadyRegisted = {1}", iCounter, fileAlreadyRegistered);
            return iCounter;
        }

        /// <summary>
        /// Asks Packet.dll to restart its driver and returns that call's result. The assembly
        /// directory is appended to the process PATH only for the duration of the call and the
        /// original PATH is put back in finally, even when the native call throws.
        /// </summary>
        public static bool RestartWpxtService()
        {
            LogMessage("RestartWPXTService.");

            //Extend the environment variable PATH because the P/Invoke Packet call doesn't look where the global variable PATH is defined.
            string p = Environment.GetEnvironmentVariable("PATH");

            try
            {
                string path = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location);
                string fullPath = p;
                // Avoids a double separator: a PATH ending in ";" gets the directory appended
                // directly, otherwise ";" is added first.
                if (fullPath.EndsWith(";"))
                    fullPath += path;
                else
                {
                    fullPath += ";";
                    fullPath += path;
                }

                // Udpate the PATH environment variable to contain the wpxt services
                Environment.SetEnvironmentVariable("PATH", fullPath);

                LogFormatted("RestartWPXTService: New path: {0}.", fullPath);
            }
            catch (Exception e)
            {
                // A failure to extend PATH is only logged, so the native call still runs with the
                // unchanged PATH.
                LogWarningFormat("{0} {1}", e.Message, e.StackTrace);
            }

            // Restart the wpxt service.
            bool fResult = false;

            try
            {
                //Call P/Invoke Packet to restart driver.
                LogMessage("RestartWPXTService: Call PacketRestartDriver function.");

                // If Packet.dll or the entry point cannot be found, the P/Invoke throws; the
                // exception is logged and the method returns false.
                fResult = PacketRestartDriver();

                LogFormatted("RestartWPXTService: Call PacketRestartDriver function returns {0}.", fResult);
            }
            catch (Exception e)
            {
                LogWarningFormat("{0} {1}", e.Message, e.StackTrace);
            }
            finally
            {
                // Restore the path
                Environment.SetEnvironmentVariable("PATH", p);
                LogFormatted("RestartWPXTService: Reset path: {0}.", p);
            }

            return fResult;
        }

        /// <summary>
        /// Copies the bundled System32 and Special folders into the system directory, then installs
        /// and starts the packet driver. The reboot flag from ProcessFiles is kept in a local and
        /// dropped, so the result reflects only InstallWPXTService.
        /// </summary>
        public static bool InstallWirelessU3Mode()
        {
            LogMessage("InstallWirelessU3Mode.");

            // first copy files from System32 and Special into the system folder
            bool oRequireReboot = false;
            string file = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\System32";
            ProcessFiles(InstallAction.Install, true, true, file, Environment.GetFolderPath(Environment.SpecialFolder.System), ref oRequireReboot);
            file = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location) + @"\Special";
            ProcessFiles(InstallAction.Install, true, true, file, Environment.GetFolderPath(Environment.SpecialFolder.System), ref oRequireReboot);


            // install service
            return InstallWPXTService();
        }

        /// <summary>
        /// Installs the packet driver through Packet.dll with the same temporary PATH extension and
        /// restore as RestartWpxtService.
        /// </summary>
        private static bool InstallWPXTService()
        {
            LogMessage("InstallWPXTService.");

            //Extend the environment variable PATH because the P/Invoke Packet call doesn't look where the global variable PATH is defined.
            string p = Environment.GetEnvironmentVariable("PATH");

            try
            {
                string path = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location);
                string fullPath = p;
                if (fullPath.EndsWith(";"))
                    fullPath += path;
                else
                {
                    fullPath += ";";
                    fullPath += path;
                }

                // Udpate the PATH environment variable to contain the wpxt services
                Environment.SetEnvironmentVariable("PATH", fullPath);

                LogFormatted("InstallWPXTService: New path: {0}.", fullPath);
            }
            catch (Exception e)
            {
                LogWarningFormat("{0} {1}", e.Message, e.StackTrace);
            }

            // Install the wpxt service.
            bool fResult = false;

            try
            {
                //Call P/Invoke Packet to install driver.
                LogMessage("InstallWPXTService: Call PacketInstallDriver function.");

                // The driver is started only when installation reports success; the start call's
                // return value is not part of the result.
                fResult = PacketInstallDriver();

                LogFormatted("InstallWPXTService: Call PacketInstallDriver function returns {0}.", fResult);

                // Start the wpxt service
                if (fResult)
                {
                    LogMessage("InstallWPXTService: Call PacketStartDriver function.");
                    PacketStartDriver();
                }
            }
            catch (Exception e)
            {
                LogWarningFormat("{0} {1}", e.Message, e.StackTrace);
            }
            finally
            {
                // Restore the path
                Environment.SetEnvironmentVariable("PATH", p);
                LogFormatted("InstallWPXTService: Reset path: {0}.", p);
            }

            return fResult;

        }

        /// <summary>
        /// Uninstalls the packet driver through Packet.dll, with the same temporary PATH extension
        /// and restore as the install and restart methods, and returns the native call's result or
        /// false if it throws.
        /// </summary>
        private static bool UninstallWPXTService()
        {
            LogMessage("UninstallWPXTService.");

            //Extend the environment variable PATH because the P/Invoke Packet call doesn't look where the global variable PATH is defined.
            string p = Environment.GetEnvironmentVariable("PATH");

            try
            {
                string path = Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location);
                string fullPath = p;
                if (fullPath.EndsWith(";"))
                    fullPath += path;
                else
                {
                    fullPath += ";";
                    fullPath += path;
                }

                // Udpate the PATH environment variable to contain the wpxt services
                Environment.SetEnvironmentVariable("PATH", fullPath);

                LogFormatted("UninstallWPXTService: New path: {0}.", fullPath);
            }
            catch (Exception e)
            {
                LogWarningFormat("{0} {1}", e.Message, e.StackTrace);
            }

            // Uninstall the wpxt service.
            bool fResult = false;

            try
            {
                //Call P/Invoke Packet to uninstall driver.
                LogMessage("UninstallWPXTService: Call PacketUninstallDriver function.");

                fResult = PacketUninstallDriver();

                LogFormatted("UninstallWPXTService: Call PacketUninstallDriver function returns {0}.", fResult);
            }
            catch (Exception e)
            {
                LogWarningFormat("{0} {1}", e.Message, e.StackTrace);
            }
            finally
            {
                // Restore the path
                Environment.SetEnvironmentVariable("PATH", p);
                LogFormatted("UninstallWPXTService: Reset path: {0}.", p);
            }

            return fResult;

        }

        #endregion
    }
}
