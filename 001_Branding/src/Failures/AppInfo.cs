using System;
using System.Diagnostics;
using App.Configuration;

namespace Failures
{
    /// <summary>
    /// The admin helper's log categories and what it knows of the program that started it (its
    /// parent process): the main program to restart and its version.
    /// </summary>
    public class AppInfo
    {
        public static readonly O.Logger MainLogger = k.Logger.A("AdminHelper");
        public static readonly O.Logger InstallLogger = k.Logger.A("Install");
        public static readonly O.Logger LiveUpdateLogger = k.Logger.A("LiveUpdate");
        public static readonly O.Logger TapiInstallModemLogger = k.Logger.A("TapiInstallModem");
        public static readonly O.Logger TcpIpOptimiseLogger = k.Logger.A("TcpIpOptimise");
        public static readonly O.Logger UtilsLogger = k.Logger.A("Utils");
        public static readonly O.Logger WirelessLogger = k.Logger.A("Wireless");

        private static bool callerLookedUp;

        private static Process callerProcess;

        private static string mainAppPath;

        /// <summary>
        /// The process that started the admin helper (its parent); null when it cannot be found.
        /// Its name and executable are read when it is found, as they are not known once it has
        /// ended.
        /// </summary>
        public static Process CallerProcess
        {
            get
            {
                if (!callerLookedUp)
                {
                    callerLookedUp = true;
                    try
                    {
                        int lCallerId = ProcessInspector.GetParentProcessId(Process.GetCurrentProcess().Id);
                        if (lCallerId != 0 && ProcessInspector.ProcessExists(lCallerId))
                        {
                            callerProcess = Process.GetProcessById(lCallerId);
                            MainLogger.C(string.Format("Caller process {0} ({1})", callerProcess.ProcessName, lCallerId));
                            mainAppPath = callerProcess.MainModule.FileName;
                        }
                    }
                    catch (Exception e)
                    {
                        MainLogger.E("Caller process not known: " + e.Message);
                    }
                }
                else if (callerProcess != null)
                {
                    // Mono goes on finding an ended process by its id (ProcessInspector.ProcessExists)
                    // while it holds a handle to it that no wait has seen end: this is that wait.
                    callerProcess.WaitForExit(0);
                }
                return callerProcess;
            }
        }

        /// <summary>
        /// The main program, that is the caller's executable; null without a caller.
        /// </summary>
        public static string MainAppPath
        {
            get
            {
                return CallerProcess != null ? mainAppPath : null;
            }
        }

        /// <summary>
        /// File version of the main program; null when it is not known.
        /// </summary>
        public static Version MainAppVersion
        {
            get
            {
                try
                {
                    return MainAppPath != null ? new Version(FileVersionInfo.GetVersionInfo(MainAppPath).FileVersion) : null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public static bool ISDEBUG
        {
            get { return MainLogger.IsDebug; }
        }

        /// <summary>Information message.</summary>
        public static void LogInfo(string iStr)
        {
            MainLogger.C(iStr);
        }

        /// <summary>Error message.</summary>
        public static void LogError(string iStr)
        {
            MainLogger.D(iStr);
        }

        /// <summary>Debug message.</summary>
        public static void LogDebug(string iStr)
        {
            MainLogger.B(iStr);
        }
    }
}
