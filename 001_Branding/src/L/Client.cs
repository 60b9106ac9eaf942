namespace L
{
    using System;
    using System.IO;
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

        protected string version;

        protected string path;

        protected string uninstallString;

        protected Client(RegistryKey iKey)
        {
            version = iKey.GetValue("DisplayVersion") as string;
            path = iKey.GetValue("DisplayIcon") as string;
            uninstallString = iKey.GetValue("UninstallString") as string;
        }

        /// <summary>
        /// DirectSync as installed now; null when it is not installed.
        /// </summary>
        public static Client getInstance()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                return key == null ? null : new Client(key);
            }
        }

        /// <summary>
        /// True when the installed program is on the disk.
        /// </summary>
        public bool exists()
        {
            return !String.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// The installed version; null when it gives none.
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
        /// Path of the installed program.
        /// </summary>
        public string getPath()
        {
            return path;
        }

        /// <summary>
        /// Command that removes DirectSync.
        /// </summary>
        public string getUninstallString()
        {
            return uninstallString;
        }
    }
}
