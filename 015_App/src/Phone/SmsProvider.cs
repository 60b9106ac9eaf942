namespace Phone
{
    using System;
    using System.Collections.Generic;
    using k;

    /// <summary>
    /// A phone memory of messages in PDU form (SIM "SM" or phone "ME"), over the storage of the
    /// 010 SMS service (App.Storage.ISmsStorage).
    /// </summary>
    public class SmsProvider
    {
        private readonly App.Storage.ISmsStorage storage;

        private readonly string memory;

        public SmsProvider(App.Storage.ISmsStorage iStorage, string iMemory)
        {
            storage = iStorage;
            memory = iMemory;
        }

        /// <summary>Reads every message of the memory.</summary>
        public void ReadAll(ChannelHandle iChannel)
        {
            storage.ReadByStatus(iChannel.Channel, App.SyncAt.MessageStatus.All);
        }

        /// <summary>The messages read.</summary>
        public g.Pdu[] GetPdus()
        {
            List<g.Pdu> r = new List<g.Pdu>();
            if (storage.Pdus != null)
            {
                foreach (SmartConnect.ISmsPdu p in storage.Pdus)
                {
                    r.Add(new g.Pdu(p));
                }
            }
            return r.ToArray();
        }

        /// <summary>Messages in the memory.</summary>
        public int GetMemoryUsed() { return storage.MemoryUsed; }

        /// <summary>Room of the memory.</summary>
        public int GetMemoryTotal() { return storage.MemoryTotal; }

        /// <summary>True when the memory holds messages not read yet.</summary>
        public bool NeedsLoading() { return storage.NeedToLoadMessage; }

        /// <summary>
        /// Deletes a message read from the memory (+CMGD of 3GPP TS 27.005, through the 010
        /// storage, which makes its memory the active one first).
        /// </summary>
        public void DeletePdu(ChannelHandle iChannel, g.Pdu iPdu)
        {
            storage.DeletePdu(iChannel.Channel, iPdu.Source);
        }
    }
}
