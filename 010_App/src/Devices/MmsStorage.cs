/*
 * Exposes the phone's MMS category as message storage with change tracking. Message ids carry the
 * folder as a trailing digit. Messages are read back as raw PDUs and can be deleted. Change
 * queries and sessions go straight to the PhoneSyncClient taken from the driver at construction.
 */
using App.Storage;
using App.Core;
using AutoClickHazardousDevice;
using App.Contacts;
using App.Contacts.Sim;
using App.Contacts2;
using CellBroadcast;
using DriveSwitching;

namespace Devices
{
    public class MmsStorage : IMmsStorage
    {
        protected PhoneSyncClient Sync;

        public MmsStorage(SyncClientDriver iDriver)
        {
            Sync = iDriver.SyncAT;
        }

        /// <summary>
        /// Enabled only when the phone supports the MMS category; the channel is not used.
        /// </summary>
        public bool Enable(Channel iChannel)
        {
            if (!Sync.IsCategorySupported("MMS"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the ids of new objects since the given change marker, or null when the query
        /// fails. Removed and updated lists are not requested.
        /// </summary>
        public string[] GetAleaEntries(Channel iChannel, string iAlea)
        {
            System.Collections.ArrayList r = new System.Collections.ArrayList();

            if (!Sync.GetCategoryChanges((AtChannel)iChannel, "MMS", iAlea, r, null, null))
            {
                return null;
            }

            return (string[])r.ToArray(typeof(string));
        }

        /// <summary>
        /// Any unknown location code is treated as the inbox.
        /// </summary>
        protected MessageFolder ParseFolder(string iStr)
        {
            switch (iStr)
            {
                case "INBOX":
                    return MessageFolder.InBox;

                case "DRAFT":
                    return MessageFolder.Draft;

                case "OUTBOX":
                    return MessageFolder.OutBox;

                case "SENTBOX":
                    return MessageFolder.SentBox;

                case "TRASH":
                    return MessageFolder.Trash;

                default:
                    return MessageFolder.InBox;
            }
        }

        /// <summary>
        /// Lists inbox and draft messages only. Each id is the entry id, a dash, and the folder's
        /// numeric value, so entry A7 in a folder whose value is 3 gives "A7-3".
        /// </summary>
        public string[] ListAleaIds(Channel iChannel)
        {
            System.Collections.ArrayList r = new System.Collections.ArrayList();

            Sync.ListCategoryObjects((AtChannel)iChannel, "MMS", r);

            System.Collections.ArrayList s = new System.Collections.ArrayList();

            foreach (PhoneSyncClient.SyncEntry t in r)
            {
                MessageFolder u = this.ParseFolder(t.LocationCode);

                if (u == MessageFolder.InBox || u == MessageFolder.Draft)
                {
                    s.Add(t.EntryId + "-" + (int)u);
                }
            }

            return  (string[])s.ToArray(typeof(string));
        }

        public AleaEntry GetAleaEntry(Channel iChannel, string iId)
        {
            // Undoes the format from ListAleaIds: dropping the last two characters gives the entry
            // id, and the final digit gives the folder. So "A7-3" reads object A7 with folder
            // value 3. This holds only for single-digit folder values.
            string r = iId.Substring(0, iId.Length - 2);

            MessageFolder s = (MessageFolder)(iId[iId.Length - 1] - (sbyte)'0');

            System.IO.MemoryStream t = new System.IO.MemoryStream(Sync.ReadObjectData((AtChannel)iChannel, r));

            return new MmsMessage(s, t.ToArray());
        }

        public void RemoveAlea(Channel iChannel, string iId)
        {
            // Strips the same two-character folder suffix before deleting.
            string r = iId.Substring(0, iId.Length - 2);

            Sync.DeleteObject((AtChannel)iChannel, r);
        }

        public string GetAleaStatus(Channel iChannel)
        {
            // Starts a change session on the MMS category and returns the client's result.
            return Sync.StartChangeSession((AtChannel)iChannel, "MMS");
        }

        public void ResetAlea(Channel iChannel)
        {
            Sync.ResetChanges((AtChannel)iChannel);
        }

        public bool HasAleaSupport
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// One message as handed to callers: its folder and the raw PDU bytes.
        /// </summary>
        protected class MmsMessage : AleaEntry
        {
            protected MessageFolder FolderKind;

            protected byte[] PduData;

            public MmsMessage(MessageFolder iLocation, byte[] iPdu)
            {
                FolderKind = iLocation;

                PduData = iPdu;
            }

            public MessageFolder Location
            {
                get
                {
                    return FolderKind;
                }
            }

            public byte[] Pdu
            {
                get
                {
                    return PduData;
                }
            }
        }
    }
}
