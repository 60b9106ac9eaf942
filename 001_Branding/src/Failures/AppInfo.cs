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

        /// <summary>
        /// The process that started the admin helper; null when it has ended or cannot be found
        /// (the parent lookup is a Windows call).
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
                        }
                    }
                    catch (Exception e)
                    {
                        MainLogger.E("Caller process not found: " + e.Message);
                    }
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
                try
                {
                    return CallerProcess != null ? CallerProcess.MainModule.FileName : null;
                }
                catch (Exception)
                {
                    return null;
                }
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
        public static void A(string iStr)
        {
            MainLogger.C(iStr);
        }

        /// <summary>Error message.</summary>
        public static void B(string iStr)
        {
            MainLogger.D(iStr);
        }

        /// <summary>Debug message.</summary>
        public static void bf(string iStr)
        {
            MainLogger.B(iStr);
        }
    }
}
