namespace L
{
    using System;
    using Microsoft.Win32;

    /// <summary>
    /// The DirectSync companion program as Windows knows it once its setup ran: its entry under
    /// HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\DirectSync (DisplayVersion,
    /// DisplayIcon = path of the program, UninstallString). Each getInstance reads it again.
    /// </summary>
    public class Client
    {
        /// <summary>
        /// Key that the DirectSync setup writes under HKLM.
        /// </summary>
        public const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\DirectSync";

        protected bool installed;

        protected string version;

        protected string path;

        protected string uninstallString;

        protected Client()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                if (key != null)
                {
                    installed = true;
                    version = key.GetValue("DisplayVersion") as string;
                    path = key.GetValue("DisplayIcon") as string;
                    uninstallString = key.GetValue("UninstallString") as string;
                }
            }
        }

        /// <summary>
        /// The state of DirectSync read now; never null.
        /// </summary>
        public static Client getInstance()
        {
            return new Client();
        }

        /// <summary>
        /// True when DirectSync is installed.
        /// </summary>
        public bool exists()
        {
            return installed;
        }

        /// <summary>
        /// The installed version; null when DirectSync is not installed or gives none.
        /// </summary>
        public Version getVersion()
        {
            try
            {
                return String.IsNullOrEmpty(version) ? null : new Version(version);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Path of the installed program; null when not installed.
        /// </summary>
        public string getPath()
        {
            return path;
        }

        /// <summary>
        /// Command that removes DirectSync; null when not installed.
        /// </summary>
        public string getUninstallString()
        {
            return uninstallString;
        }
    }
}
