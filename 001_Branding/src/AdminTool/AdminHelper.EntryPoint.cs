using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Configuration;
using Failures;
using Installer;
using Restart;

namespace AdminTool
{
    public partial class AdminHelper
    {
        /// <summary>
        /// Runs the switch of the command line. The exit code tells the caller how it ended: 0
        /// done, then one code for each outcome that Run throws (a reboot or restart asked for is
        /// an outcome, not an error). Any other exception ends the process unhandled. Run may
        /// leave the dummy form of the installer's or the caller's window running its message
        /// loop on a background thread that nothing closes; the process ends here.
        /// </summary>
        [STAThread]
        public static int Main(string[] iArgs)
        {
            int lExitCode = RunSwitch(iArgs);
            Environment.Exit(lExitCode);
            return lExitCode;
        }

        private static int RunSwitch(string[] iArgs)
        {
            try
            {
                new AdminHelper().Run(new ArrayList(iArgs));
                return 0;
            }
            catch (AccessDeniedException)
            {
                return Exit(2, "administration privileges are needed");
            }
            catch (RestartRequestException)
            {
                return Exit(3, "a restart is requested");
            }
            catch (ServiceRestartException)
            {
                return Exit(4, "the application must be restarted");
            }
            catch (InstallFailedException)
            {
                return Exit(5, "the installation failed");
            }
            catch (RebootRequiredException)
            {
                return Exit(6, "a reboot is required");
            }
            catch (SwitchLogonException)
            {
                return Exit(7, "the logon account differs from the caller's");
            }
        }

        private static int Exit(int iCode, string iMessage)
        {
            AppInfo.LogInfo("AdminHelper ends: " + iMessage);
            Console.Error.WriteLine("AdminHelper: " + iMessage);
            return iCode;
        }

        /// <summary>
        /// Loads the skins of the Skins folder and selects the first one found.
        /// </summary>
        /// <returns>false when no skin is found.</returns>
        protected static bool LoadSkins()
        {
            string lSkinsPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\Skins";
            skins = new ArrayList(SkinInfo.LoadFromFolder(lSkinsPath, activeLocale, defaultLocale));
            if (skins.Count == 0)
            {
                AppInfo.LogError("No skin found in " + lSkinsPath);
                return false;
            }
            return SelectSkin(((SkinInfo)skins[0]).Name);
        }
    }
}
