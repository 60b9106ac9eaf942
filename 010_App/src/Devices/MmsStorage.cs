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
    /// <summary>
    /// MMS store on top of the MMS sync category. Item ids are "&lt;entryId&gt;-&lt;folder
    /// digit&gt;".
    /// </summary>
    public class MmsStorage : IMmsStorage
    {
        protected PhoneSyncClient Sync;

        public MmsStorage(SyncClientDriver iDriver)
        {
            Sync = iDriver.SyncAT;
        }

        public bool IsAvailable(Channel iChannel)
        {
            if (!Sync.IsCategorySupported("MMS"))
            {
                return false;
            }

            return true;
        }

        public string[] ListChanges(Channel iChannel, string iAlea)
        {
            System.Collections.ArrayList r = new System.Collections.ArrayList();

            if (!Sync.GetCategoryChanges((AtChannel)iChannel, "MMS", iAlea, r, null, null))
            {
                return null;
            }

            return (string[])r.ToArray(typeof(string));
        }

        /// <summary>
        /// Folder names not listed are treated as the inbox.
        /// </summary>
        protected MmsFolder ParseFolder(string iStr)
        {
            switch (iStr)
            {
                case "INBOX":
                    return MmsFolder.InBox;

                case "DRAFT":
                    return MmsFolder.Draft;

                case "OUTBOX":
                    return MmsFolder.OutBox;

                case "SENTBOX":
                    return MmsFolder.SentBox;

                case "TRASH":
                    return MmsFolder.Trash;

                default:
                    return MmsFolder.InBox;
            }
        }

        public string[] ListItems(Channel iChannel)
        {
            System.Collections.ArrayList r = new System.Collections.ArrayList();

            Sync.ListCategoryObjects((AtChannel)iChannel, "MMS", r);

            System.Collections.ArrayList s = new System.Collections.ArrayList();

            foreach (PhoneSyncClient.SyncEntry t in r)
            {
                MmsFolder u = this.ParseFolder(t.LocationCode);

                // Only inbox and draft messages are listed.
                if (u == MmsFolder.InBox || u == MmsFolder.Draft)
                {
                    s.Add(t.EntryId + "-" + (int)u);
                }
            }

            return  (string[])s.ToArray(typeof(string));
        }

        public IMmsMessage GetMessage(Channel iChannel, string iId)
        {
            // Removes the "-<digit>" suffix. This assumes the folder value is a single digit, for
            // example "12-0" becomes entry "12" in folder 0.
            string r = iId.Substring(0, iId.Length - 2);

            MmsFolder s = (MmsFolder)(iId[iId.Length - 1] - (sbyte)'0');

            System.IO.MemoryStream t = new System.IO.MemoryStream(Sync.ReadObjectData((AtChannel)iChannel, r));

            return new MmsMessage(s, t.ToArray());
        }

        public void DeleteMessage(Channel iChannel, string iId)
        {
            string r = iId.Substring(0, iId.Length - 2);

            Sync.DeleteObject((AtChannel)iChannel, r);
        }

        public string CreateItem(Channel iChannel)
        {
            return Sync.StartChangeSession((AtChannel)iChannel, "MMS");
        }

        public void ClearAll(Channel iChannel)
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

        protected class MmsMessage : IMmsMessage
        {
            protected MmsFolder FolderKind;

            protected byte[] PduData;

            public MmsMessage(MmsFolder iLocation, byte[] iPdu)
            {
                FolderKind = iLocation;

                PduData = iPdu;
            }

            public MmsFolder Location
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
