/*
 * Static holder for connection settings. GuestOnly writes 1 or 0 as the value "GuestOnly" into the
 * key returned by LocalMachine.CreateSubKey. The two auto-start tables are plain stored references
 * that any caller can replace.
 */
using Microsoft.Win32;

namespace ActiveSync
{
    public static class ActiveSyncSettings
    {
        private static global::App.Ndis.SettingsTable autoStartOnConnect;
        private static global::App.Ndis.SettingsTable autoStartOnDisconnect;

        public static bool GuestOnly
        {
            set
            {
                // The flag is stored as an integer rather than a bool: true becomes 1 and false
                // becomes 0.
                int GuestOnly = value ? 1 : 0;
                global::CellBroadcast.Logger2 RAS = global::Channels.RegistryHive.LocalMachine.CreateSubKey("Software\\Microsoft\\Windows CE Services");
                RAS.SetValue("GuestOnly", GuestOnly);
            }
        }

        public static bool AutoConnect
        {
            set { }
        }

        public static global::App.Ndis.SettingsTable AutoStartOnConnect
        {
            get { return autoStartOnConnect; }
            set { autoStartOnConnect = value; }
        }

        public static global::App.Ndis.SettingsTable AutoStartOnDisconnect
        {
            get { return autoStartOnDisconnect; }
            set { autoStartOnDisconnect = value; }
        }
    }
}
