namespace f
{
    using System;

    /// <summary>
    /// Windows version tests of the engine. Every test is false on another system, so the
    /// Windows-only steps they guard are skipped there.
    /// </summary>
    public class WindowsVersionChecker
    {
        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        private static Version Version
        {
            get { return Environment.OSVersion.Version; }
        }

        /// <summary>Windows 2000 (5.0).</summary>
        public static bool IsW2000()
        {
            return IsWindows && Version.Major == 5 && Version.Minor == 0;
        }

        /// <summary>Windows XP (5.1 or 5.2).</summary>
        public static bool IsXP()
        {
            return IsWindows && Version.Major == 5 && Version.Minor >= 1;
        }

        /// <summary>Windows Vista or later (6.0 and up).</summary>
        public static bool IsVistaOrLater()
        {
            return IsWindows && Version.Major >= 6;
        }

        /// <summary>Windows XP or later, the systems the compatibility files are for.</summary>
        public static bool IsXPOrLater()
        {
            return IsXP() || IsVistaOrLater();
        }

        /// <summary>Windows Vista or later, the systems the network tools are for.</summary>
        public static bool SupportsNetworkTools()
        {
            return IsVistaOrLater();
        }
    }
}
