namespace i
{
    using System;
    using System.IO;

    /// <summary>
    /// Where the driver installer works: the platform folder of the driver packages and the user's
    /// folder that keeps the driver table.
    /// </summary>
    public class DriverPaths
    {
        /// <summary>
        /// Platform of the running system, as the driver packages name their folders.
        /// </summary>
        public static string GetPlatform()
        {
            return Environment.Is64BitOperatingSystem ? "amd64" : "x86";
        }

        /// <summary>
        /// The current user's folder for the driver table; it may not exist yet.
        /// </summary>
        public static string getUserDirectory()
        {
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuasaTo"), "Drivers");
        }
    }
}
