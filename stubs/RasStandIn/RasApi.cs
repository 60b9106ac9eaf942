// Stand-in for Windows Remote Access (rasapi32.dll), at the seam the connection module already has:
// a RasApiBase besides RasApiWrapper, created by the program as "WPII-RAS-Component" through its
// class-factory table. It keeps the RAS phone book of this program (entries, their properties and
// credentials), offers the TAPI modems as RAS devices, and dials an entry: the link goes through
// the usual RAS states to Connected, counts its time until it is hung up, and carries no data.
using System;
using System.Collections.Generic;
using System.Threading;

using ActiveSync;
using App.Contacts.Phone;
using App.Storage;
using CellBroadcast;
using ConnectionModel;
using CountedFields;

namespace RasStandIn
{
    /// <summary>
    /// The RAS API of the stand-in: one phone book, the modems as devices and the open links.
    /// </summary>
    internal class RasApi : RasApiBase
    {
        private class Link
        {
            public IntPtr Handle;
            public string EntryName;
            public PhoneBookEntry Entry;
            public DateTime Start;
            public RasConnectionState State;
        }

        private static readonly Dictionary<string, PhoneBookEntry> entries = new Dictionary<string, PhoneBookEntry>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, EntryCredentials> credentials = new Dictionary<string, EntryCredentials>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<Link> links = new List<Link>();
        private static int nextHandle = 1;

        /// <summary>
        /// Name check of RasApiWrapper.ValidateEntryName (RasValidateEntryName): Already_Exists for a
        /// name in the phone book, Invalid_Name for an empty name or one with a backslash.
        /// </summary>
        public override RasErrorCode ValidateEntryName(string phoneBookName, string entryName)
        {
            if (string.IsNullOrEmpty(entryName) || entryName.IndexOf('\\') >= 0)
            {
                return RasErrorCode.RasError_Invalid_Name;
            }
            lock (entries)
            {
                return entries.ContainsKey(entryName) ? RasErrorCode.RasError_Already_Exists : RasErrorCode.RasError_Success;
            }
        }

        /// <summary>
        /// Removal of RasApiWrapper.DeleteEntry (RasDeleteEntry).
        /// </summary>
        public override RasErrorCode DeleteEntry(string phoneBookName, string entryName)
        {
            lock (entries)
            {
                if (!entries.Remove(entryName ?? ""))
                {
                    return RasErrorCode.RasError_Cannot_Find_Phonebook_Entry;
                }
                credentials.Remove(entryName);
                return RasErrorCode.RasError_Success;
            }
        }

        public override bool EntryPropertiesDiffer(string phoneBookName, string entryName, PhoneBookEntry rasEntry)
        {
            return UpdateEntry(phoneBookName, entryName, rasEntry) == RasErrorCode.RasError_Success;
        }

        public override RasErrorCode UpdateEntry(string phoneBookName, string entryName, PhoneBookEntry rasEntry)
        {
            if (string.IsNullOrEmpty(entryName) || rasEntry == null)
            {
                return RasErrorCode.RasError_Invalid_Name;
            }
            lock (entries)
            {
                entries[entryName] = rasEntry;
            }
            return RasErrorCode.RasError_Success;
        }

        public override RasErrorCode RenameEntry(string phoneBookName, string oldEntryName, string newEntryName)
        {
            lock (entries)
            {
                PhoneBookEntry entry;
                if (!entries.TryGetValue(oldEntryName ?? "", out entry))
                {
                    return RasErrorCode.RasError_Cannot_Find_Phonebook_Entry;
                }
                if (entries.ContainsKey(newEntryName ?? ""))
                {
                    return RasErrorCode.RasError_Already_Exists;
                }
                entries.Remove(oldEntryName);
                entry.Name = newEntryName;
                entries[newEntryName] = entry;
                EntryCredentials credential;
                if (credentials.TryGetValue(oldEntryName, out credential))
                {
                    credentials.Remove(oldEntryName);
                    credentials[newEntryName] = credential;
                }
            }
            return RasErrorCode.RasError_Success;
        }

        public override RasErrorCode EnumEntries(string phoneBookName, out EntryIdentifier[] rasEntriesNames)
        {
            lock (entries)
            {
                List<EntryIdentifier> list = new List<EntryIdentifier>();
                foreach (string name in entries.Keys)
                {
                    EntryIdentifier id = new EntryIdentifier();
                    id.EntryName = name;
                    id.PhoneBookName = phoneBookName;
                    list.Add(id);
                }
                rasEntriesNames = list.ToArray();
            }
            return RasErrorCode.RasError_Success;
        }

        public override RasErrorCode GetEntryProperties(string phoneBookName, string entryName, ref PhoneBookEntry rasEntry)
        {
            lock (entries)
            {
                PhoneBookEntry entry;
                if (!entries.TryGetValue(entryName ?? "", out entry))
                {
                    return RasErrorCode.RasError_Cannot_Find_Phonebook_Entry;
                }
                rasEntry = entry;
            }
            return RasErrorCode.RasError_Success;
        }

        public override RasErrorCode GetCredentials(string phoneBookName, string entryName, ref EntryCredentials rasCredentials)
        {
            lock (entries)
            {
                EntryCredentials credential;
                if (!entries.ContainsKey(entryName ?? ""))
                {
                    return RasErrorCode.RasError_Cannot_Find_Phonebook_Entry;
                }
                rasCredentials = credentials.TryGetValue(entryName, out credential) ? credential : new EntryCredentials();
            }
            return RasErrorCode.RasError_Success;
        }

        public override RasErrorCode SetCredentials(string phoneBookName, string entryName, EntryCredentials rasCredentials, bool clearCredentials)
        {
            lock (entries)
            {
                if (!entries.ContainsKey(entryName ?? ""))
                {
                    return RasErrorCode.RasError_Cannot_Find_Phonebook_Entry;
                }
                if (clearCredentials)
                {
                    credentials.Remove(entryName);
                }
                else
                {
                    credentials[entryName] = rasCredentials;
                }
            }
            return RasErrorCode.RasError_Success;
        }

        /// <summary>
        /// The RAS devices: the modems that TAPI offers.
        /// </summary>
        public override RasErrorCode EnumDevices(out DeviceInfo[] rasDevInfos)
        {
            List<DeviceInfo> devices = new List<DeviceInfo>();
            if (ModemDevice.TapiManager != null)
            {
                LineCollection lines = ModemDevice.TapiManager.GetDeviceLines(ServiceType.DataModem);
                if (lines != null)
                {
                    foreach (LineDevice line in lines)
                    {
                        DeviceInfo info = new DeviceInfo();
                        info.DeviceName = line.LineName;
                        info.DeviceType = "modem";
                        devices.Add(info);
                    }
                }
            }
            rasDevInfos = devices.ToArray();
            return RasErrorCode.RasError_Success;
        }

        /// <summary>
        /// Dials an entry of the phone book. The link then goes through the RAS states on another
        /// thread, as RasDial reports them, and ends Connected.
        /// </summary>
        public override RasErrorCode DialEntry(string phoneBookName, string entryName, string user, string password, string domain, ref IntPtr hRasConn)
        {
            Link link = new Link();
            lock (entries)
            {
                if (!entries.TryGetValue(entryName ?? "", out link.Entry))
                {
                    return RasErrorCode.RasError_Cannot_Find_Phonebook_Entry;
                }
            }
            lock (links)
            {
                foreach (Link open in links)
                {
                    if (string.Equals(open.EntryName, entryName, StringComparison.OrdinalIgnoreCase))
                    {
                        return RasErrorCode.RasError_Port_Already_Open;
                    }
                }
                link.Handle = new IntPtr(nextHandle++);
                link.EntryName = entryName;
                link.State = RasConnectionState.RasOpenPort;
                links.Add(link);
            }
            hRasConn = link.Handle;
            ThreadPool.QueueUserWorkItem(delegate { Progress(link); });
            return RasErrorCode.RasError_Success;
        }

        private void Progress(Link link)
        {
            RasConnectionState[] states = {
                RasConnectionState.RasOpenPort, RasConnectionState.RasPortOpened,
                RasConnectionState.RasConnectDevice, RasConnectionState.RasDeviceConnected,
                RasConnectionState.RasAuthenticate, RasConnectionState.RasAuthenticated,
                RasConnectionState.RasConnected };
            foreach (RasConnectionState state in states)
            {
                lock (links)
                {
                    if (!links.Contains(link))
                    {
                        return;
                    }
                    link.State = state;
                    if (state == RasConnectionState.RasConnected)
                    {
                        link.Start = DateTime.Now;
                    }
                }
                OnRasApiEvent(new RasConnectionStateEventArgs(link.Handle, state, 0));
            }
        }

        public override RasErrorCode HangUp(IntPtr hRasConn)
        {
            Link link = Find(hRasConn);
            if (link == null)
            {
                return RasErrorCode.RasError_Invalid_Handle;
            }
            lock (links)
            {
                links.Remove(link);
            }
            OnRasApiEvent(new RasConnectionStateEventArgs(hRasConn, RasConnectionState.RasDisconnected, 0));
            return RasErrorCode.RasError_Success;
        }

        public override RasErrorCode EnumActiveConnections(out ActiveConnection[] rasConn)
        {
            List<ActiveConnection> list = new List<ActiveConnection>();
            lock (links)
            {
                foreach (Link link in links)
                {
                    ActiveConnection connection = new ActiveConnection();
                    connection.Handle = link.Handle;
                    connection.ProfileName = link.EntryName;
                    list.Add(connection);
                }
            }
            rasConn = list.ToArray();
            return RasErrorCode.RasError_Success;
        }

        /// <summary>
        /// The time since the link came up. No data goes through a stand-in link.
        /// </summary>
        public override RasErrorCode GetConnectionStatistics(IntPtr hRasConn, out ConnectionStats stats)
        {
            stats = new ConnectionStats();
            Link link = Find(hRasConn);
            if (link == null)
            {
                return RasErrorCode.RasError_Invalid_Handle;
            }
            if (link.State == RasConnectionState.RasConnected)
            {
                stats.ConnectDuration = (int)(DateTime.Now - link.Start).TotalMilliseconds;
            }
            return RasErrorCode.RasError_Success;
        }

        public override RasErrorCode GetConnectionEntryName(IntPtr hRasConn, out string entryName)
        {
            Link link = Find(hRasConn);
            entryName = link == null ? null : link.EntryName;
            return link == null ? RasErrorCode.RasError_Invalid_Handle : RasErrorCode.RasError_Success;
        }

        public override RasErrorCode FindConnectionHandle(string entryName, out IntPtr hRasConn)
        {
            hRasConn = IntPtr.Zero;
            lock (links)
            {
                foreach (Link link in links)
                {
                    if (string.Equals(link.EntryName, entryName, StringComparison.OrdinalIgnoreCase))
                    {
                        hRasConn = link.Handle;
                        return RasErrorCode.RasError_Success;
                    }
                }
            }
            return RasErrorCode.RasError_No_Connection;
        }

        public override RasErrorCode GetConnectionStatus(IntPtr hRasConn, out DeviceStatus connStatus)
        {
            connStatus = new DeviceStatus();
            Link link = Find(hRasConn);
            if (link == null)
            {
                connStatus.State = RasConnectionState.RasDisconnected;
                return RasErrorCode.RasError_Invalid_Handle;
            }
            connStatus.State = link.State;
            connStatus.DeviceName = link.Entry.DeviceName;
            connStatus.DeviceType = link.Entry.DeviceType;
            return RasErrorCode.RasError_Success;
        }

        public override RasErrorCode GetErrorString(int errorValue, out string errorDescription)
        {
            errorDescription = ((RasErrorCode)errorValue).ToString();
            return RasErrorCode.RasError_Success;
        }

        /// <summary>
        /// The address of the link; a stand-in link is not given one.
        /// </summary>
        public override RasErrorCode GetProjectedIpAddress(IntPtr hRasConn, out string ipAddress)
        {
            ipAddress = "0.0.0.0";
            return Find(hRasConn) == null ? RasErrorCode.RasError_Invalid_Handle : RasErrorCode.RasError_Cannot_Project_Client;
        }

        private static Link Find(IntPtr hRasConn)
        {
            lock (links)
            {
                foreach (Link link in links)
                {
                    if (link.Handle == hRasConn)
                    {
                        return link;
                    }
                }
            }
            return null;
        }
    }
}
