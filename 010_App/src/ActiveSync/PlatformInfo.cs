using System;
using System.Security.Principal;
using System.Windows.Forms.VisualStyles;

namespace App.Obex2
{
    /// <summary>
    /// The operating system the program runs on, its version and the rights of the user.
    /// </summary>
    public static class PlatformInfo
    {
        private static bool IsWindows(PlatformID platform, int major, int minor)
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == platform && os.Version.Major == major && os.Version.Minor == minor;
        }

        private static bool IsNTAtLeast(int major, int minor)
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version >= new Version(major, minor);
        }

        public static bool IsWin9x
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32Windows; }
        }

        public static bool IsWin95
        {
            get { return IsWindows(PlatformID.Win32Windows, 4, 0); }
        }

        public static bool IsWinME
        {
            get { return IsWindows(PlatformID.Win32Windows, 4, 90); }
        }

        public static bool IsWinNT4
        {
            get { return IsWindows(PlatformID.Win32NT, 4, 0); }
        }

        public static bool IsWin2000
        {
            get { return IsWindows(PlatformID.Win32NT, 5, 0); }
        }

        public static bool IsWin2000OrAbove
        {
            get { return IsNTAtLeast(5, 0); }
        }

        public static bool IsWinXP
        {
            get { return IsWindows(PlatformID.Win32NT, 5, 1); }
        }

        public static bool IsWinXPOrAbove
        {
            get { return IsNTAtLeast(5, 1); }
        }

        public static bool IsWinVista
        {
            get { return IsWindows(PlatformID.Win32NT, 6, 0); }
        }

        public static bool IsWinVistaOrAbove
        {
            get { return IsNTAtLeast(6, 0); }
        }

        /// <summary>
        /// Major number of the installed service pack; 0 for none.
        /// </summary>
        public static int ServicePack
        {
            get
            {
                string text = Environment.OSVersion.ServicePack ?? "";
                int start = text.Length;
                while (start > 0 && Char.IsDigit(text[start - 1]))
                {
                    start--;
                }
                return start < text.Length ? Int32.Parse(text.Substring(start)) : 0;
            }
        }

        /// <summary>
        /// True when the user's desktop draws controls with visual styles.
        /// </summary>
        public static bool IsThemeActive
        {
            get { return VisualStyleInformation.IsSupportedByOS && VisualStyleInformation.IsEnabledByUser; }
        }

        /// <summary>
        /// True when the user runs as an administrator.
        /// </summary>
        public static bool HasAdministrationPrivileges
        {
            get
            {
                try
                {
                    return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
