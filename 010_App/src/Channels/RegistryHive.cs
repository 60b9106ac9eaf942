/*
 * Exposes three static Logger2 objects, one for each registry root. Each is built with a null
 * name, which Logger2 stores as empty, so sub key names under a root get no leading separator.
 */
using App.Contacts2;
using CellBroadcast;

namespace Channels
{
    /// <summary>
    /// Access to the registry root keys of the remote device.
    /// </summary>
    public sealed class RegistryHive
    {
        private IChannelPort m_rapiSession;

        public RegistryHive(IChannelPort rapiSession)
        {
            m_rapiSession = rapiSession;
        }

        public static Logger2 ClassesRoot
        {
            get
            {
                return s_classesRoot;
            }
        }

        public static Logger2 LocalMachine
        {
            get
            {
                return s_localMachine;
            }
        }

        public static Logger2 CurrentUser
        {
            get
            {
                return s_currentUser;
            }
        }

        /// <summary>
        /// Each object is created once when the type loads and is shared by all callers. None is
        /// opened here, so keys are reached through GetSubKey, OpenSubKey or CreateSubKey.
        /// </summary>
        private static Logger2 s_classesRoot = new Logger2(global::App.Contacts2.RegistryHive.ClassesRoot, null);
        private static Logger2 s_localMachine = new Logger2(global::App.Contacts2.RegistryHive.LocalMachine, null);
        private static Logger2 s_currentUser = new Logger2(global::App.Contacts2.RegistryHive.CurrentUser, null);
    }
}
