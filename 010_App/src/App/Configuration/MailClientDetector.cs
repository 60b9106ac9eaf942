/*
 * Reports whether mail clients are present by probing HKEY_LOCAL_MACHINE for per-version registry
 * keys and, for Outlook Express and CDO, by checking that files exist on disk. Each property
 * repeats its check on every read and caches nothing. Registry and file-system errors are
 * swallowed and reported as not installed. The aggregate properties OR together several version
 * checks.
 */
using System.IO;
using Microsoft.Win32;
using App.Obex2;

namespace App.Configuration {

    public class MailClientDetector {
        private const string Outlook98Key = @"Software\Microsoft\Office\8.0\Outlook";
        private const string Outlook2000Key = @"Software\Microsoft\Office\9.0\Outlook";
        private const string OutlookXPKey = @"Software\Microsoft\Office\10.0\Outlook";
        private const string Outlook2003Key = @"Software\Microsoft\Office\11.0\Outlook";
        private const string Outlook2007Key = @"Software\Microsoft\Office\12.0\Outlook";
        private const string Lotus5Key = @"Software\Lotus\Notes\5.0";
        private const string Lotus6Key = @"Software\Lotus\Notes\6.0";
        private const string Lotus7Key = @"Software\Lotus\Notes\7.0";
        private const string Lotus8Key = @"Software\Lotus\Notes\8.0";
        private const string WABKey = @"Software\Microsoft\WAB\DllPath";

        /// <summary>
        /// True only when the key opens under HKLM; a missing key, denied access or any other
        /// exception gives false. The key is opened read-only and closed at once.
        /// </summary>
        protected static bool RegistryKeyExists(string subKey) {
            bool installed = false;
            try {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey);
                if (key != null) {
                    installed = true;
                    key.Close();
                }
            }
            catch {

            }
            return installed;
        }

        public static bool OutlookExpressInstalled {
            get {
                if (PlatformInfo.IsWinVistaOrAbove) {
                    // Vista and above have Windows Mail, which does not allow us to read it
                    return false;
                }

                /* In 64-bit systems Outlook Express key is maintained in both, however while
                 * having the key exists, it won't run. Then it is better to check this way */
                bool installed = false;
                try {
                    // The key's default value holds a DLL path, and the client counts as installed
                    // only if that file exists. A leftover key whose file is gone gives false, as
                    // does a missing or non-string value, for which File.Exists(null) returns
                    // false.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(WABKey);
                    if (key != null) {
                        string fileName = key.GetValue("") as string;
                        if (File.Exists(fileName)) {
                            installed = true;
                        }
                        key.Close();
                    }
                }
                catch {

                }
                return installed;
            }
        }

        public static bool Outlook98Installed {
            get {
                return RegistryKeyExists(Outlook98Key);
            }
        }

        public static bool Outlook2000Installed {
            get {
                return RegistryKeyExists(Outlook2000Key);
            }
        }

        public static bool OutlookXPInstalled {
            get {
                return RegistryKeyExists(OutlookXPKey);
            }
        }

        public static bool Outlook2003Installed {
            get {
                return RegistryKeyExists(Outlook2003Key);
            }
        }
        public static bool Outlook2007Installed {
            get {
                return RegistryKeyExists(Outlook2007Key);
            }
        }

        public static bool Lotus5Installed {
            get {
                return RegistryKeyExists(Lotus5Key);
            }
        }

        public static bool Lotus6Installed {
            get {
                return RegistryKeyExists(Lotus6Key);
            }
        }

        public static bool Lotus7Installed {
            get {
                return RegistryKeyExists(Lotus7Key);
            }
        }
        public static bool Lotus8Installed {
            get {
                return RegistryKeyExists(Lotus8Key);
            }
        }


        public static bool OutlookInstalled {
            get {
                // Combines the 98, 2000, 2003 and XP checks and stops at the first that is true.
                return (Outlook98Installed || Outlook2000Installed || Outlook2003Installed || OutlookXPInstalled);
            }
        }

        public static bool LotusInstalled {
            get {
                // Combines the Notes 5 to 8 checks and stops at the first key found.
                return (Lotus5Installed || Lotus6Installed || Lotus7Installed || Lotus8Installed);
            }
        }

        /// <summary>
        /// Searches one level down, in each subfolder of System\MSMAPI under the common program
        /// files folder, for a file named CDO.DLL compared case-insensitively. A CDO.DLL placed
        /// directly in MSMAPI or deeper is not found. A missing MSMAPI folder or any I/O error
        /// gives false.
        /// </summary>
        public static bool CDOInstalled {
            get {
                bool installed = false;
                try {
                    string cdoPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles), "System\\MSMAPI");
                    if (Directory.Exists(cdoPath)) {
                        foreach (string langDir in Directory.GetDirectories(cdoPath)) {
                            foreach (string file in Directory.GetFiles(langDir)) {
                                FileInfo fi = new FileInfo(file);
                                if (string.Compare(fi.Name, "CDO.DLL", true) == 0) {
                                    installed = true;
                                    // The break leaves only the file loop of the current
                                    // subfolder; the outer loop keeps scanning, but installed
                                    // stays true.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch {
                }
                return installed;
            }
        }
    }

}
