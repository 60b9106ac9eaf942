/*
 * Drives a privileged helper process. Run first loads localized strings, artwork, skins and the
 * TAPI modem INF path. It then parents a hidden form to the installer or caller window, picks one
 * mode from the command-line flags and performs it. Outcomes other than plain success are reported
 * by throwing the exception types declared below. Locale, skin and string-source state lives in
 * static fields that LoadStrings, SetLocale and SelectSkin fill in that order.
 * DriverInstallProgress is the driver installer's callback and shows a marquee progress dialog on
 * its own thread while drivers are installed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using Branding;
using Failures;
using Installer;
using Restart;
using App.CallHistory;
using App.Configuration;
using App.Contacts.Phone;
using App.Obex2;
using Configuration;
using Quasato.Connection;

namespace AdminTool
{
    public partial class AdminHelper
    {
        /// <summary>
        /// Last locale passed to SetLocale, before the localizer resolves it to a best match.
        /// </summary>
        protected static string activeLocale;
        /// <summary>
        /// Tag the localizer resolved from activeLocale. SetLocale uses it to choose the thread
        /// cultures, and "pt" is further forced to pt-PT.
        /// </summary>
        protected static string languageTag;
        /// <summary>
        /// Fallback locale for every localizer SetLocale builds. LoadStrings sets it to "en" before
        /// its first SetLocale call.
        /// </summary>
        protected static string defaultLocale;

        /// <summary>
        /// Locale suffixes of the Strings_*.rc files found by LoadStrings. The list is cleared and
        /// refilled on each LoadStrings call, so entries from an earlier folder do not linger.
        /// </summary>
        protected static List<string> supportedLocales = new List<string>();

        /// <summary>
        /// Source of translated strings, built by LoadStrings from the text folder path plus the
        /// "Strings_" prefix. SetLocale hands it to each new localizer, so LoadStrings must run
        /// first.
        /// </summary>
        protected static App.Device.IResourceProvider stringsSource;

        /// <summary>
        /// Candidate skins searched by SelectSkin. The list must be filled before SelectSkin runs,
        /// because enumerating a null list throws.
        /// </summary>
        protected static ArrayList skins;

        /// <summary>
        /// Null until SelectSkin first finds a matching name.
        /// </summary>
        protected static SkinInfo currentSkin;

        /// <summary>
        /// Created once when the type is initialised and exposed unchanged through
        /// SystemColorTable.
        /// </summary>
        protected static DefaultColorTable systemColors = new DefaultColorTable();

        /// <summary>
        /// Rebuilt by SelectSkin whenever the selected skin's color table changes.
        /// </summary>
        protected static SkinRenderer skinRenderer;

        /// <summary>
        /// Gets the current artwork skin.
        /// </summary>
        /// <value>The cur skin.</value>
        public static SkinInfo CurSkin
        {
            get
            {
                return currentSkin;
            }
        }

        public static DefaultColorTable SystemColorTable
        {
            get { return systemColors; }
        }

        /// <summary>
        /// Gets the localizer.
        /// </summary>
        /// <value>The localizer.</value>
        public static App.Storage.Localizer Localizer
        {
            get
            {
                // Returns whatever localizer SetLocale last installed as the process-wide current
                // one. Run's Translate calls rely on Init having done this through LoadStrings.
                return App.Storage.Localizer.CurrentLocalizer;
            }
        }

        /// <summary>
        /// Gets the currentlocale.
        /// </summary>
        /// <value>The current locale.</value>
        public static String CurrentLocale
        {
            get
            {
                // Takes the first non-empty value in order: the locale provider's value, then the
                // DEFAULTLANGUAGE registry value, then the current UI culture name. For example,
                // with no provider value and no registry key, a UI culture of fr-FR yields
                // "fr-FR".
                string lLocale = e.LocaleProvider.GetLocale();
                if (string.IsNullOrEmpty(lLocale))
                {
                    try
                    {
                        // Any registry failure is swallowed by the empty catch, and the lookup
                        // falls through to the UI culture. This includes a DEFAULTLANGUAGE value
                        // that is not a string and so fails the cast.
                        using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine)
                        {
                            // The key is SOFTWARE\ plus ProductSettings.InternalPath under
                            // HKEY_LOCAL_MACHINE. A missing key gives null and leaves lLocale
                            // empty.
                            using (Microsoft.Win32.RegistryKey software = key.OpenSubKey(string.Format(@"SOFTWARE\{0}", ProductSettings.InternalPath)))
                            {
                                if (software != null)
                                {
                                    object lCommonDefLocv = software.GetValue("DEFAULTLANGUAGE");
                                    if (lCommonDefLocv != null)
                                    { lLocale = (string)lCommonDefLocv; }
                                }
                            }
                        }
                    }
                    catch { }
                }
                if (string.IsNullOrEmpty(lLocale)) { lLocale = CultureInfo.CurrentUICulture.Name; }
                return lLocale;
            }
        }

        /// <summary>
        /// One value per mode flag recognised in Run. FinalizeDriverInstallation is handled before
        /// the administrator check, every other mode after it.
        /// </summary>
        protected enum StartupMode
        {
            Installation,
            Uninstallation,
            LiveUpdate,
            LiveUpdateCancelPendingOperations,
            InstallModem,
            TcpIpOptimize,
            ChangeDateTime,
            DirectSyncInstallation,
            DirectSyncUpdate,
            RestartWPXT,
            InstallWirelessU3Mode,
            FinalizeDriverInstallation,
            SwitchSyncATSyncML,
            SetExtraInitCmds
        }

        /// <summary>
        /// The field is static and only assigned when a flag matches. With no mode flag, Run
        /// therefore uses Installation on the first call and the previous call's mode afterwards.
        /// </summary>
        protected static StartupMode startupMode = StartupMode.Installation;

        /// <summary>
        /// Performs one admin operation chosen from iArgs. A normal return means success. Outcomes
        /// the caller must act on (restart, reboot, service restart, logon switch, access denied,
        /// failure) are thrown as the exception types declared below. If Init fails, nothing is
        /// done and only a debug line is logged.
        /// </summary>
        public void Run(ArrayList iArgs)
        {
            if (Init())
            {
                // Hidden helper form, shown only when a target window handle is found. Its message
                // loop runs on a separate STA background thread, so Run's own thread carries on
                // with the operation.
                Form lDummyForm = new Form();
                try
                {
                    ///<summary>Messages to MSI installer can only be forwarded to an invisible, hidden window that was created on the primary thread of the
                    ///custom action process. Any windows created on any other thread, including the thread created for a modeless dialog, will not
                    ///receive MSI handled Windows messages.</summary>
                    NativeWindows.WindowHandle lWnd = NativeWindows.FindWindowByTitle(Localizer.Translate("LB_APP"));
                    // Prefers a window titled with the localized LB_APP text. If none exists, it
                    // falls back to the caller process's main window handle.
                    if (lWnd != null)
                    {
                        AppInfo.MainLogger.C("Handle of MSI Window found");
                    }
                    else if (AppInfo.CallerProcess != null)
                    {
                        lWnd = new NativeWindows.WindowHandle(AppInfo.CallerProcess.MainWindowHandle);
                        AppInfo.MainLogger.C("Handle of Caller Process found");
                    }
                    if (lWnd != null)
                    {
                        // A 1x1 borderless form whose transparency key equals the default control
                        // color and which stays off the taskbar, so it is effectively invisible.
                        lDummyForm.Size = new System.Drawing.Size(1, 1);
                        lDummyForm.FormBorderStyle = FormBorderStyle.None;
                        lDummyForm.TransparencyKey = System.Drawing.SystemColors.Control;
                        lDummyForm.ShowInTaskbar = false;
                        lDummyForm.Parent = Control.FromHandle(lWnd.Handle);
                        System.Threading.Thread lReadCommandLineThread = new System.Threading.Thread(
                            delegate()
                            {
                                System.Windows.Forms.Application.Run(lDummyForm);
                            }
                        );
                        // Windows Forms needs an STA thread for its message loop, so if the
                        // apartment state cannot be set the thread is never started and the form
                        // is not shown. The background flag keeps the thread from holding the
                        // process open after Run returns.
                        if (lReadCommandLineThread.TrySetApartmentState(System.Threading.ApartmentState.STA))
                        {
                            lReadCommandLineThread.IsBackground = true;
                            lReadCommandLineThread.Start();
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Failures here are only logged, so a missing or unusable window never stops
                    // the requested operation.
                    AppInfo.MainLogger.D("Exception on dummy form: " + exc);
                }
                // ArrayList.Contains uses Equals, so flags must match exactly, case included.
                // Option values further down are located with case-insensitive comparisons
                // instead.
                bool lSilentMode = iArgs.Contains("-silent");
                // The chain is checked top to bottom and the first flag present wins. For example,
                // arguments holding both "-install" and "-uninstall" select Installation.
                if (iArgs.Contains("-finalizedriverinstallation"))
                {
                    startupMode = StartupMode.FinalizeDriverInstallation;
                }
                else if (iArgs.Contains("-install"))
                {
                    startupMode = StartupMode.Installation;
                }
                else if (iArgs.Contains("-uninstall"))
                {
                    startupMode = StartupMode.Uninstallation;
                }
                else if (iArgs.Contains("-cancelpendingupdates"))
                {
                    startupMode = StartupMode.LiveUpdateCancelPendingOperations;
                }
                else if (iArgs.Contains("-liveupdate"))
                {
                    startupMode = StartupMode.LiveUpdate;
                }
                else if (iArgs.Contains("-installmodem"))
                {
                    startupMode = StartupMode.InstallModem;
                }
                else if (iArgs.Contains("-tcpipoptimise"))
                {
                    startupMode = StartupMode.TcpIpOptimize;
                }
                else if (iArgs.Contains("-changedatetime"))
                {
                    startupMode = StartupMode.ChangeDateTime;
                }
                else if (iArgs.Contains("-installdirectsync"))
                {
                    startupMode = StartupMode.DirectSyncInstallation;
                }
                else if (iArgs.Contains("-updatedirectsync"))
                {
                    startupMode = StartupMode.DirectSyncUpdate;
                }
                else if (iArgs.Contains("-restartwpxt"))
                {
                    startupMode = StartupMode.RestartWPXT;
                }
                else if (iArgs.Contains("-installwirelessu3mode"))
                {
                    startupMode = StartupMode.InstallWirelessU3Mode;
                }
                else if (iArgs.Contains("-switchSyncATSyncML"))
                {
                    startupMode = StartupMode.SwitchSyncATSyncML;
                }
                else if (iArgs.Contains("-setextrainitcmds"))
                {
                    startupMode = StartupMode.SetExtraInitCmds;
                }
                // This mode runs before the administrator check and returns without reaching it.
                // Drivers come from InstallDrivers\drivers beside the executable. The caller's
                // main window, when non-zero, becomes owner of the progress dialog.
                if (startupMode == StartupMode.FinalizeDriverInstallation)
                {
                    ///only used for finalize driver installation
                    ///that's why we do it here and not in the init
                    string lDriversToInstallPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), @"InstallDrivers\drivers");
                    string lPlatform = i.DriverPaths.GetPlatform();
                    AppInfo.LogInfo("Starting autoclic fo finalize drivers installation");
                    IntPtr lMainWindowHandle = AppInfo.CallerProcess.MainWindowHandle;
                    m.DriverInstaller lInstallDriver = new m.DriverInstaller(lDriversToInstallPath, lPlatform, ProductSettings.DRVTimeBetweenInstallationAndDiscovery, ProductSettings.DRVTimeBeforeStopWindowsAnalysis, false);
                    lInstallDriver.SetCallback(new DriverInstallProgress(lMainWindowHandle == System.IntPtr.Zero ? null : new OwnerWindow(lMainWindowHandle)));
                    // InstallWaitingDrivers is called only when the installer reports devices to
                    // install. In both cases the finalized message is logged and Run returns.
                    if (lInstallDriver.HasDevicesToInstall())
                    {
                        lInstallDriver.InstallWaitingDrivers();
                    }
                    AppInfo.LogInfo("Driver installation finalized");
                    return;
                }
                // Every mode below needs administrator rights. Without them a message box is shown
                // unless -silent was passed, and then AccessDeniedException is thrown.
                if (!PlatformInfo.HasAdministrationPrivileges)
                {
                    k.Logger.SetInstance(AppInfo.MainLogger);
                    k.Logger.B("Need administration privileges for running AdminHelper");
                    if (!lSilentMode)
                    {
                        ///Cannot use Melrarex.Messages classes here, 
                        ///not enought privileges to write into quasato section in HKLM
                        if (startupMode == StartupMode.Installation)
                        {
                            MessageBox.Show(Localizer.Translate("MG_ADMIN_REQUIRED"), Localizer.Translate("LB_ADMIN_REQUIRED_TITLE"));
                        }
                        else
                        {
                            MessageBox.Show(Localizer.Translate("MG_ADMINISTRATION_PRIVILEGES"), Localizer.Translate("LB_ADMIN_REQUIRED_TITLE"));
                        }
                    }
                    throw new AccessDeniedException();
                }
                // A shutdown reported by SetupActions.Install is turned into
                // RestartRequestException for the caller.
                if (startupMode == StartupMode.Installation)
                {
                    k.Logger.SetInstance(AppInfo.InstallLogger);
                    bool lShutdownRequired;
                    SetupActions.Install(iArgs, out lShutdownRequired);
                    if (lShutdownRequired)
                    {
                        throw new RestartRequestException();
                    }
                }
                else if (startupMode == StartupMode.Uninstallation)
                {
                    k.Logger.SetInstance(AppInfo.InstallLogger);
                    SetupActions.Uninstall(iArgs);
                }
                else if (startupMode == StartupMode.LiveUpdateCancelPendingOperations)
                {
                    k.Logger.SetInstance(AppInfo.LiveUpdateLogger);
                    LiveUpdater.CancelPendingUpdates();
                }
                else if (startupMode == StartupMode.LiveUpdate)
                {
                    k.Logger.SetInstance(AppInfo.LiveUpdateLogger);
                    /// check logon account change
                    if (AppInfo.CallerProcess != null)
                    {
                        IdentityReference callerIdentity = ProcessInspector.GetProcessOwner(AppInfo.CallerProcess);
                        IdentityReference currentIdentity = ProcessInspector.GetProcessOwner(Process.GetCurrentProcess());
                        if (callerIdentity != null)
                            k.Logger.GetInstance().C("IdentityReference Caller = " + callerIdentity);
                        if (currentIdentity != null)
                            k.Logger.GetInstance().C("IdentityReference of this process = " + currentIdentity);
                        if (currentIdentity != null && callerIdentity != null)
                        {
                            // The IdentityReference inequality operator compares the two
                            // identities by value through Equals, not by reference.
                            if (callerIdentity != currentIdentity)
                            {
                                k.Logger.GetInstance().E("IdentityReference of caller process and this process differs. Can not perform operation");
                                // Owners are translated to account names only for the message
                                // text; the comparison above used the raw identities.
                                NTAccount callerName = (NTAccount)callerIdentity.Translate(typeof(NTAccount));
                                NTAccount currentName = (NTAccount)currentIdentity.Translate(typeof(NTAccount));

                                string lMessage = Localizer.Translate("MG_SWITCH_LOGON_ACCOUNT").Replace("{accountname}", currentName.Value).Replace("{newaccountname}", callerName.Value);

                                MessageBox.Show(lMessage, Localizer.Translate("LB_APP"));

                                throw new SwitchLogonException();
                            }
                        }
                    }
                    // The parent window for the update UI defaults to the caller's main window. A
                    // "-parentformhandle" option overrides it with the decimal handle that
                    // follows, e.g. "-parentformhandle 131234" gives handle 131234. A non-numeric
                    // value makes Convert.ToInt64 throw out of Run.
                    IntPtr lParentFormWindowHandle = System.IntPtr.Zero;
                    if (AppInfo.CallerProcess != null)
                    {
                        lParentFormWindowHandle = AppInfo.CallerProcess.MainWindowHandle;
                    }
                    for (int i = 0; i < iArgs.Count; i++)
                    {
                        if (string.Compare(iArgs[i] as string, "-parentformhandle", true) == 0 && i + 1 < iArgs.Count)
                        {
                            lParentFormWindowHandle = new System.IntPtr(System.Convert.ToInt64(iArgs[i + 1] as string));
                            break;
                        }
                    }
                    bool lShutdownRequired;
                    bool lSwitchModem;

                    LiveUpdater.RunLiveUpdate(lParentFormWindowHandle, out lShutdownRequired, out lSwitchModem);

                    // A shutdown takes precedence: if both flags come back true, only
                    // RestartRequestException is thrown.
                    if (lShutdownRequired)
                    {
                        throw new RestartRequestException();
                    }
                    if (lSwitchModem)
                    {
                        throw new ServiceRestartException();
                    }
                }
                else if (startupMode == StartupMode.InstallModem)
                {
                    // Defaults are speed 115200 and port -1. Both options are read wherever they
                    // appear, and the last occurrence wins because the loop never breaks. For
                    // example, "-port 3 -speed 57600" gives port 3 at 57600. Without a positive
                    // port nothing is installed and Run returns normally.
                    int lModemSpeed = 115200;
                    int lModemPort = -1;
                    for (int i = 0; i < iArgs.Count; i++)
                    {
                        if (string.Compare(iArgs[i] as string, "-port", true) == 0 && i + 1 < iArgs.Count)
                        {
                            lModemPort = System.Convert.ToInt32(iArgs[i + 1] as string);
                        }
                        if (string.Compare(iArgs[i] as string, "-speed", true) == 0 && i + 1 < iArgs.Count)
                        { 
                            lModemSpeed = System.Convert.ToInt32(iArgs[i + 1] as string); 
                        }
                    }
                    if (lModemPort > 0 && lModemSpeed > 0)
                    {
                        k.Logger.SetInstance(AppInfo.TapiInstallModemLogger);
                        bool lbRebootRequired;
                        // The InstallFailedException thrown inside this try is caught by the
                        // general handler below, which logs again and throws a new
                        // InstallFailedException. An UnauthorizedAccessException is mapped to
                        // AccessDeniedException instead.
                        try
                        {
                            k.Logger.A("Trying to install modem {0} on port {1}", lModemSpeed, lModemPort);
                            // The speed integer is cast straight to BaudRate. A value with no
                            // matching enum member still passes the cast unchanged.
                            if (!TapiManager2.ConfigureModem(lModemPort, (AutoClickHazardousDevice.BaudRate)lModemSpeed, out lbRebootRequired))
                            {
                                k.Logger.B("Failed to install modem {0} on port {1}", lModemSpeed, lModemPort);
                                throw new InstallFailedException();
                            }
                        }
                        catch (App.Storage.ModemFailure)
                        {
                            k.Logger.B("Failed to attach modem {0} on port {1}", lModemSpeed, lModemPort);
                            throw new InstallFailedException();
                        }
                        catch (UnauthorizedAccessException)
                        {
                            k.Logger.B("Administration privileges are required for this operation");
                            throw new AccessDeniedException();
                        }
                        catch (Exception)
                        {
                            k.Logger.B("Failed to install modem {0} on port {1}", lModemSpeed, lModemPort);
                            throw new InstallFailedException();
                        }
                        // Reached only when ConfigureModem succeeded. A required reboot is
                        // reported through RebootRequiredException.
                        if (lbRebootRequired)
                        {
                            k.Logger.Info("Reboot is needed for finalizing installation of modem");
                            throw new RebootRequiredException();
                        }
                    }
                }
                else if (startupMode == StartupMode.TcpIpOptimize)
                {
                    k.Logger.SetInstance(AppInfo.TcpIpOptimiseLogger);
                    // The result starts as success, so arguments naming neither restore action end
                    // this branch without doing anything.
                    bool lResult = true;
                    bool lbRebootRequired = false;
                    // These sub-options have no leading dash and must match exactly through
                    // Contains. The backup path is then found case-insensitively as the value
                    // after "restorelastbackup".
                    if (iArgs.Contains("restoreosdefaultsettings"))
                    {
                        lResult = TcpIpOptimiser.CheckSystemOptimised(out lbRebootRequired);
                        
                    }
                    else if (iArgs.Contains("restorelastbackup"))
                    {
                        string lDestFile = "";
                        for (int i = 0; i < iArgs.Count; i++)
                        {
                            if (string.Compare(iArgs[i] as string, "restorelastbackup", true) == 0 && i + 1 < iArgs.Count)
                            {
                                lDestFile = iArgs[i + 1] as string;
                                break;
                            }
                        }
                        TcpIpOptimiser.TcpIpSettings lBackup;
                        DateTime lBackupTime;
                        // Evaluation short-circuits left to right: the backup must restore, be
                        // non-null, and then be applied by OptimiseTCPIP. Only OptimiseTCPIP sets
                        // the reboot flag in this branch.
                        lResult = TcpIpOptimiser.RestoreTCPIP(lDestFile, out lBackup, out lBackupTime) && lBackup != null && TcpIpOptimiser.OptimiseTCPIP(lBackup, out lbRebootRequired);
                    }
                    else
                    {
                        lbRebootRequired = false;
                    }                    
                    // On failure, a set reboot flag is reported as AccessDeniedException and
                    // anything else as InstallFailedException.
                    if (!lResult)
                    {
                        if (lbRebootRequired)
                        {
                            throw new AccessDeniedException();
                        }
                        else
                        {
                            throw new InstallFailedException();
                        }
                    }                                     
                }
                else if (startupMode == StartupMode.ChangeDateTime)
                {
                    k.Logger.SetInstance(AppInfo.UtilsLogger);
                    try
                    {
                        // The offset in seconds is the value after the flag and is added to the
                        // local time. For example, "-changedatetime 3600" targets one hour from
                        // now and "-changedatetime -60" one minute earlier. With no value after
                        // the flag, the offset stays 0.
                        long lSecondsToAdd = 0;
                        for (int i = 0; i < iArgs.Count; i++)
                        {
                            if (string.Compare(iArgs[i] as string, "-changedatetime", true) == 0 && i + 1 < iArgs.Count)
                            {
                                lSecondsToAdd = System.Convert.ToInt64(iArgs[i + 1] as string);
                                break;
                            }
                        }
                        DateTime SetDate = DateTime.Now.AddSeconds(lSecondsToAdd);
                        k.Logger.A("Changing system date time to :{0}", SetDate);
                        M.FileAcl.A(SetDate);
                    }
                    catch
                    {
                        throw new InstallFailedException();
                    }
                }
                else if (startupMode == StartupMode.DirectSyncInstallation)
                {
                    k.Logger.SetInstance(AppInfo.InstallLogger);
                    bool lbRebootRequired = false;
                    SetupActions.InstallDirectSync2(lSilentMode, out lbRebootRequired);
                    if (lbRebootRequired)
                    {
                        throw new RebootRequiredException();
                    }
                }
                else if (startupMode == StartupMode.DirectSyncUpdate)
                {
                    k.Logger.SetInstance(AppInfo.InstallLogger);
                    // An uninstall step runs first only when setup.ini exists in the package
                    // folder beside the executable and a client instance is available.
                    string newPackagePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), @"DirectSync");
                    string newPackageSetupini = Path.Combine(newPackagePath, "setup.ini");
                    bool lReinstallWPXT = false;
                    if (File.Exists(newPackageSetupini) && L.Client.getInstance() != null)
                    {
                        Version newPackageVersion = L.Client.getInstance().getVersion();
                        // Only versions up to 2.2.9999 are removed before installing. For example,
                        // 2.2.40 is uninstalled first and 2.3.0 is not.
                        if (newPackageVersion <= new Version("2.2.9999"))
                        {
                            bool lWpxtOperationReboot;
                            SetupActions.UninstallDirectSync(lSilentMode, out lWpxtOperationReboot);
                            if (lWpxtOperationReboot)
                            {
                                lReinstallWPXT = true;
                            }
                            L.Client.getInstance();
                            // If the client still reports that it exists after the uninstall, the
                            // update stops with InstallFailedException and the new package is not
                            // installed.
                            if (L.Client.getInstance() != null && L.Client.getInstance().exists())
                            {
                                throw new InstallFailedException();
                            }
                        }
                    }
                    bool lbRebootRequired = false;
                    SetupActions.InstallDirectSync2(lSilentMode, out lbRebootRequired);
                    // || binds tighter than ?:, so this is true when either the install or the
                    // earlier uninstall asked for a reboot.
                    bool lbAskReboot = lbRebootRequired || lReinstallWPXT ? true : false;
                    if (lbAskReboot)
                    {
                        throw new RebootRequiredException();
                    }
                }
                else if (startupMode == StartupMode.InstallWirelessU3Mode)
                {
                    k.Logger.SetInstance(AppInfo.WirelessLogger);
                    k.Logger.GetInstance().C("Install Wireless component in U3 Mode.");
                    App.CallLog.WirelessManager.InstallWirelessU3Mode();
                }
                else if (startupMode == StartupMode.RestartWPXT)
                {
                    k.Logger.SetInstance(AppInfo.WirelessLogger);
                    // Waits for the caller to exit before restarting the service, then relaunches
                    // the main application as a fresh process.
                    WaitForCallerProcess();
                    k.Logger.GetInstance().C("Restart WPXT Service.");
                    App.CallLog.WirelessManager.RestartWpxtService();
                    StartCallerProcess();
                }
                else if (startupMode == StartupMode.SwitchSyncATSyncML)
                {
                    // Expects the flag followed by two values: the sync mode, then the modem AT
                    // command. For example, "-switchSyncATSyncML SyncAT cmd" passes true with
                    // command cmd. If fewer than two values follow, both stay empty and false is
                    // passed.
                    string DataSynchronizationMode = "";
                    string szModemAtCommand = "";
                    for (int i = 0; i < iArgs.Count; i++)
                    {
                        if (string.Compare(iArgs[i] as string, "-switchSyncATSyncML", true) == 0 && i + 2 < iArgs.Count)
                        {
                            DataSynchronizationMode = iArgs[i + 1] as string;
                            szModemAtCommand = iArgs[i + 2] as string;
                            break;
                        }
                    }
                    if (!SetupActions.SwitchSyncAtToSyncMl(szModemAtCommand, string.Compare(DataSynchronizationMode, "SyncAT", true) == 0))
                    {
                        throw new InstallFailedException();
                    }                    
                }
                else if (startupMode == StartupMode.SetExtraInitCmds)
                {
                    // Needs exactly four arguments. The whole list, mode flag included, is passed
                    // as a string array, and any non-string element makes ToArray throw. Otherwise
                    // only an error is logged. Either way Run returns.
                    if (iArgs.Count == 4)
                    {
                        SetupActions.SetExtraInitCmds((string[])iArgs.ToArray(typeof(string)));
                    }
                    else
                    {
                        AppInfo.LogError("AdminHelper.Run: SetExtraInitCmds has wrong parameters.");
                    }
                    return;
                }
            }
            else
            {
                if (AppInfo.ISDEBUG)
                    AppInfo.LogDebug("AdminHelper.Run Disposing (bad init)");
            }
        }

        /// <summary>
        /// Polls once per second for the caller to exit. The do-while with post-increment performs
        /// at most 121 checks, about 121 seconds. Only when the caller is still alive after the
        /// last check does x reach 121 and the process get killed. The log line is written in both
        /// cases.
        /// </summary>
        private void WaitForCallerProcess()
        {
            if (AppInfo.CallerProcess != null)
            {
                int lMaxWait = 120;
                int x = 0;
                do
                {
                    Thread.Sleep(1000);
                    if (!ProcessInspector.ProcessExists(AppInfo.CallerProcess.Id))
                    {
                        break;
                    }
                } while (x++ < lMaxWait);

                k.Logger.GetInstance().C(string.Format("Process {0} terminated.", AppInfo.CallerProcess.ProcessName));

                if (x > lMaxWait)
                    AppInfo.CallerProcess.Kill();
            }
        }

        /// <summary>
        /// Relaunches AppInfo.MainAppPath through the shell "open" verb with no arguments. Launch
        /// errors are logged, with the native code for Win32Exception, and are not rethrown.
        /// </summary>
        private void StartCallerProcess()
        {
            Process lProcess = new Process();

            lProcess.StartInfo.FileName = AppInfo.MainAppPath;
            lProcess.StartInfo.UseShellExecute = true;
            lProcess.StartInfo.Verb = "open";

            k.Logger.A("Launch {0} {1}", lProcess.StartInfo.FileName, lProcess.StartInfo.Arguments);
            try
            {
                lProcess.Start();
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                k.Logger.B("{0} {1}", e.Message, e.NativeErrorCode.ToString());
            }
            catch (Exception e)
            {
                k.Logger.B(e.Message);
            }
        }

        /// <summary>
        /// Loads strings, artwork, skins and TAPI drivers in that order and stops at the first step
        /// that returns false. Strings come first because Run's later messages go through the
        /// localizer that LoadStrings installs.
        /// </summary>
        protected virtual bool Init()
        {
            if (AppInfo.ISDEBUG)
                AppInfo.LogDebug("AdminHelper.Init");
            if (AppInfo.ISDEBUG)
                AppInfo.LogDebug("AdminHelper.Init: InitLocale");
            if (!LoadStrings())
                return false;
            if (AppInfo.ISDEBUG)
                AppInfo.LogDebug("AppBase.Init: Load the artwork");
            if (!LoadArtwork())
                return false;
            if (AppInfo.ISDEBUG)
                AppInfo.LogDebug("AppBase.Init: Load the skins");
            if (!LoadSkins())
                return false;
            if (AppInfo.ISDEBUG)
                AppInfo.LogDebug("AppBase.Init: Load TAPI drivers");
            if (!LoadTapiDrivers())
                return false;
            return true;
        }

        /// <summary>
        /// Looks for the modem INF file in three places relative to the executable: a Tapi
        /// subfolder, then development source trees three and four levels up. The first existing
        /// file becomes TapiManager2.ModemInfPath. If none exists, the path is left as it was and
        /// false makes Init fail. Modem9xInstPath is reset in every case.
        /// </summary>
        protected static bool LoadTapiDrivers()
        {
            bool lModemInfLoaded = false;
            string lQuasatoModemInf = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\Tapi\\QUASATO.inf";
            if (File.Exists(lQuasatoModemInf))
            {
                TapiManager2.ModemInfPath = lQuasatoModemInf;
                lModemInfLoaded = true;
            }
            // ~ development environment
            else
            {
                lQuasatoModemInf = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\..\\..\\..\\Quasato\\TapiManager\\ModemInf\\QUASATO.inf";
                if (File.Exists(lQuasatoModemInf))
                {
                    TapiManager2.ModemInfPath = lQuasatoModemInf;
                    lModemInfLoaded = true;
                }
                // ~ development environment
                else
                {
                    lQuasatoModemInf = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\..\\..\\..\\..\\Quasato\\TapiManager\\ModemInf\\QUASATO.inf";
                    if (File.Exists(lQuasatoModemInf))
                    {
                        TapiManager2.ModemInfPath = lQuasatoModemInf;
                        lModemInfLoaded = true;
                    }
                }
            }

            TapiManager2.Modem9xInstPath = "";
            return lModemInfLoaded;
        }

        /// <summary>
        /// Matches the skin name case-insensitively. The renderer is rebuilt only when no skin is
        /// set yet or the candidate's ColorTable differs from the current one, so reselecting a
        /// skin with the same table keeps the old renderer and currentSkin. Returns true for any
        /// match and false, with nothing changed, otherwise.
        /// </summary>
        protected static bool SelectSkin(string iName)
        {
            foreach (SkinInfo lCandidate in skins)
            {
                if (String.Equals(lCandidate.Name, iName, StringComparison.OrdinalIgnoreCase))
                {
                    if (currentSkin == null || lCandidate.ColorTable != currentSkin.ColorTable)
                    {
                        currentSkin = lCandidate;
                        skinRenderer = new SkinRenderer(currentSkin.ColorTable);
                        // Skins flagged to recolor images get the same color table applied to
                        // images as well.
                        if (currentSkin.UseColorTableForImages)
                        {
                            skinRenderer.SetUseColorTableForImages(true);
                            skinRenderer.SetImageColorTable(currentSkin.ColorTable);
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches the Art folder beside the executable, then three and two levels up for
        /// development layouts. Only the first existing folder is passed to
        /// ArtworkLoader.LoadIcons. Returning false when none exists makes Init fail.
        /// </summary>
        protected static bool LoadArtwork()
        {
            string lArtPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\Art";
            if (!Directory.Exists(lArtPath))
            {
                // development environment
                lArtPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\..\..\..\Art";
                if (!Directory.Exists(lArtPath))
                {
                    lArtPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\..\..\Art";
                    if (!Directory.Exists(lArtPath))
                    {
                        AppInfo.LogError("Art Folder not found");
                        return false;
                    }
                }
            }
            ArtworkLoader.LoadIcons(lArtPath);
            return true;
        }

        /// <summary>
        /// Loads the localized strings and sets the current locale.
        /// </summary>
        /// <returns>true if the text folder was found, else false.</returns>
        protected static bool LoadStrings()
        {
            //	Text localization files must be in the Text folder.

            // Try mode default installation path of text folder
            string textFolder = Path.GetDirectoryName(Application.ExecutablePath) + @"\Text";
            if (!Directory.Exists(textFolder))
            {
                // development environment
                textFolder = Path.GetDirectoryName(Application.ExecutablePath) + @"\..\..\..\Text";
                if (!Directory.Exists(textFolder))
                {
                    // Try window binary path + development source folder path
                    textFolder = Path.GetDirectoryName(Application.ExecutablePath) + @"\..\..\Text";
                    if (!Directory.Exists(textFolder))
                    {
                        AppInfo.LogError("Text Folder not found");
                        return false;
                    }
                }
            }

            // Each Strings_*.rc file yields its suffix: the name without extension minus the
            // 8-character "Strings_" prefix, so "Strings_fr.rc" gives "fr". The unanchored pattern
            // only requires two consecutive lowercase letters somewhere in the suffix, so "enUS"
            // passes through its "en". An empty suffix from "Strings_.rc" is skipped.
            supportedLocales.Clear();
            foreach (string lFile in Directory.GetFiles(textFolder, "Strings_*.rc"))
            {
                string lLocale = Path.GetFileNameWithoutExtension(lFile).Substring(8);
                if (new Regex("[a-z][a-z]([a-z][a-z])?").Match(lLocale).Success)
                {
                    supportedLocales.Add(lLocale);
                }
            }

            // Registers the default form localizers, plus a list-view handler for AdminListView,
            // before any localized form is built.
            SmartConnect.FormLocalizer.RegisterDefaultHandlers();
            SmartConnect.FormLocalizer.RegisterHandler(typeof(Failures.AdminListView), new SmartConnect.FormLocalizer.LocalizeHandler(SmartConnect.FormLocalizer.LocalizeListView));

            // The prefix given here matches the Strings_*.rc names scanned above.
            stringsSource = new App.Modem.FileResourceResolver(textFolder + @"\Strings_");
            defaultLocale = "en";

            // Applies the locale resolved by CurrentLocale. defaultLocale and stringsSource must
            // already be set, since SetLocale uses both.
            SetLocale(CurrentLocale);

            return true;
        }

        /// <summary>
        /// Change the current locale.
        /// </summary>
        /// <param name="iLocale">The new locale to set.</param>
        public static void SetLocale(string iLocale)
        {
            // Each call installs a fresh localizer built from stringsSource and defaultLocale, so
            // LoadStrings must have run first. The tag the localizer reports as best match drives
            // the thread cultures, not iLocale itself.
            activeLocale = iLocale;

            App.Storage.Localizer.CurrentLocalizer = new App.Storage.Localizer(stringsSource, defaultLocale);
            App.Storage.Localizer.CurrentLocalizer.SetLocale(activeLocale);
            languageTag = App.Storage.Localizer.CurrentLocalizer.BestMatch;

            CultureInfo lNewCultureInfo = CultureInfo.GetCultureInfoByIetfLanguageTag(languageTag);
            if (lNewCultureInfo != null)
            {
                try
                {
                    // Picks the first specific culture, in enumeration order, whose own tag or
                    // whose parent's tag equals the best match, and sets both current and UI
                    // culture on this thread only. For example, "en-US" matches itself, while "de"
                    // takes the first specific culture whose parent is "de". Exceptions in the
                    // scan are swallowed and leave the cultures unchanged.
                    foreach (CultureInfo lCultureInfo in
                        CultureInfo.GetCultures(CultureTypes.AllCultures))
                    {
                        if (!lCultureInfo.IsNeutralCulture)
                        {
                            // En, en-us
                            if (lCultureInfo.IetfLanguageTag == lNewCultureInfo.IetfLanguageTag ||
                                lCultureInfo.Parent.IetfLanguageTag == lNewCultureInfo.IetfLanguageTag)
                            {
                                System.Threading.Thread.CurrentThread.CurrentCulture = lCultureInfo;
                                System.Threading.Thread.CurrentThread.CurrentUICulture = lCultureInfo;
                                break;
                            }
                        }
                    }
                }
                catch { }

                // Portuguese is then forced to pt-PT, replacing whatever pt culture the scan
                // chose.
                if (String.Compare(languageTag, "pt", true) == 0)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfoByIetfLanguageTag("pt-PT");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfoByIetfLanguageTag("pt-PT");
                }
            }
        }
    }

    /// <summary>
    /// A reboot is required
    /// </summary>
    public class RestartRequestException : ApplicationException
    {
    }

}

namespace Restart
{
    /// <summary>
    /// Thrown by Run when the live update asks for a modem switch and no shutdown.
    /// </summary>
    public class ServiceRestartException : ApplicationException
    {
    }
}

namespace Installer
{
    /// <summary>
    /// Thrown by Run in three cases: missing administrator rights, an UnauthorizedAccessException
    /// during modem configuration, and a failed TCP/IP restore with its reboot flag set.
    /// </summary>
    public class AccessDeniedException : ApplicationException
    {
    }
}

namespace Failures
{
    /// <summary>
    /// Thrown by Run when modem setup, TCP/IP restore, the date change, the package update or the
    /// sync switch fails.
    /// </summary>
    public class InstallFailedException : ApplicationException
    {
    }

    /// <summary>
    /// Thrown by Run when modem installation, or the package install or update, needs a reboot.
    /// </summary>
    public class RebootRequiredException : System.ApplicationException
    {
    }
}

namespace Installer
{
    /// <summary>
    /// Thrown by Run when the live-update caller runs under a different account than this process.
    /// </summary>
    public class SwitchLogonException : ApplicationException
    {
    }
}
namespace Installer
{
    /// <summary>
    /// Driver installer callback that shows an indeterminate progress dialog. Start launches the
    /// dialog thread, SetDeviceName updates its text, Stop ends the animation and the thread, and
    /// ShowFailure reports failure in a message box. The running flag and progressForm are shared
    /// between the dialog thread, the animation delegate and the installer's calls.
    /// </summary>
    public class DriverInstallProgress : m.DriverInstaller.IDriverInstallerCallback
    {
        /// <summary>
        /// Assigned on the dialog thread in RunDialog and cleared by Stop. The null checks in other
        /// members cover the time before and after that.
        /// </summary>
        private InstallDriversForm progressForm;
        private Thread uiThread = null;
        private IWin32Window owner = null;
        /// <summary>
        /// Set by Start and cleared by Stop. UpdateProgress loops while it is true.
        /// </summary>
        private bool running = false;

        public DriverInstallProgress(IWin32Window parent)
        {
            this.owner = parent;
        }

        public IWin32Window Parent
        {
            get { return owner; }
        }

        /// <summary>
        /// Starts the dialog thread only once; a later Start while uiThread is set does nothing. A
        /// failure to start is logged and leaves uiThread set.
        /// </summary>
        public void Start()
        {
            if (uiThread == null)
            {
                running = true;
                uiThread = new Thread(new ThreadStart(RunDialog));
                uiThread.IsBackground = true;
                uiThread.Name = "BeforeDriverInstallation";
                uiThread.IsBackground = true;
                try
                {
                    uiThread.Start();
                }
                catch (Exception e)
                {
                    k.Logger.a("Unable to start InstallDriversUI thread : {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Runs on the dialog thread. It builds the form with a marquee bar and UpdateProgress as
        /// its progress delegate, then shows it modally, owned by the parent window when one was
        /// given. An abort from Stop is caught and reset, so the thread ends without the abort
        /// propagating.
        /// </summary>
        public void RunDialog()
        {
            InstallDriversForm.ProgressUpdater lUtilsImplementation = null;
            try
            {
                if (lUtilsImplementation == null)
                {
                    lUtilsImplementation = new InstallDriversForm.ProgressUpdater(this.UpdateProgress);
                }
                this.progressForm = new InstallDriversForm(App.Storage.Localizer.CurrentLocalizer.Translate("LB_DRIVER_INSTALLATION"), App.Storage.Localizer.CurrentLocalizer.Translate("LB_INSTALLDRIVERS"), ProgressBarStyle.Marquee, false, lUtilsImplementation, null);

                progressForm.StartPosition = FormStartPosition.CenterParent;
                progressForm.TopMost = true;
                if (owner == null)
                {
                    progressForm.ShowModal();
                }
                else
                {
                    progressForm.ShowDialog(owner);
                }
            }
            catch (ThreadAbortException te)
            {
                k.Logger.a("InstallDriversUI thread being aborded : {0}", te.Message);
                Thread.ResetAbort();
            }
            catch (Exception e)
            {
                k.Logger.a("InstallDriversUI thread exception : {0}", e.Message);
            }
        }

        /// <summary>
        /// A name given before the dialog thread creates the form, or after Stop, is dropped.
        /// </summary>
        public void SetDeviceName(string deviceName)
        {
            if (progressForm != null)
            {
                this.progressForm.SetText(string.Format(App.Storage.Localizer.CurrentLocalizer.Translate("LB_UPDATING_0"), deviceName));
            }
        }

        /// <summary>
        /// Clears running, sleeps 500 ms, then polls every 500 ms while the form exists and is not
        /// disposed, for i from 0 to 3000. That is at most seven more sleeps, about 4 seconds in
        /// all. It then drops the form reference and aborts the dialog thread if it is still alive.
        /// </summary>
        public void Stop()
        {
            try
            {
                this.running = false;
                System.Threading.Thread.Sleep(500);
                for (int i = 0; this.progressForm != null && !progressForm.IsDisposed && i < 3500; i += 500)
                {
                    System.Threading.Thread.Sleep(500);
                }

            }
            catch (Exception ex)
            {
                k.Logger.a("Error during InstallDriverUI terminaison : {0}", ex.Message);
            }
            this.progressForm = null;
            if (uiThread != null)
            {
                try
                {
                    if (uiThread.IsAlive)
                    {
                        uiThread.Abort();
                    }

                }
                catch (Exception ex)
                {
                    k.Logger.a("Error during InstallDriverUI thread terminaison : {0}", ex.Message);
                }
                this.uiThread = null;
            }
        }

        /// <summary>
        /// The message box is owned by the parent window when one was given, otherwise unowned.
        /// </summary>
        public void ShowFailure()
        {
            if (this.owner != null)
            {
                MessageBox.Show(owner, App.Storage.Localizer.CurrentLocalizer.Translate("LB_DRIVER_INSTALLATION_FAILED"), App.Storage.Localizer.CurrentLocalizer.Translate("LB_APP"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(App.Storage.Localizer.CurrentLocalizer.Translate("LB_DRIVER_INSTALLATION_FAILED"), App.Storage.Localizer.CurrentLocalizer.Translate("LB_APP"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Driver installation cannot be cancelled through this callback.
        /// </summary>
        public bool CanCancel()
        {
            return false;
        }

        /// <summary>
        /// The main entry point for the background operation
        /// </summary>
        /// <param name="Params">Unused.</param>
        private object UpdateProgress(object[] Params)
        {
            // Advances the bar by 5 every 500 ms while running is true and wraps past 100 back to
            // 0. After 20 steps it shows 100, and the 21st step gives 105, which becomes 0, so one
            // cycle lasts about 10.5 seconds. Returns null once Stop clears running.
            int lPercentageDone = 0;
            while (this.running)
            {
                System.Threading.Thread.Sleep(500);
                lPercentageDone += 5;
                lPercentageDone = lPercentageDone > 100 ? 0 : lPercentageDone;
                if (this.progressForm != null)
                {
                    this.progressForm.SetProgress(lPercentageDone);
                }
            }
            return null;
        }

        private delegate void ProgressCallback();
        private delegate void StatusCallback();
    }
}
