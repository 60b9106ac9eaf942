namespace Phone
{
    using System.Collections;
    using System.Collections.Generic;
    using k;

    /// <summary>
    /// Writing of messages in PDU form into the phone's memories (App.Phonebook.IMessageStore of
    /// 010).
    /// </summary>
    public class PduStore
    {
        private readonly App.Phonebook.IMessageStore store;

        public PduStore(App.Phonebook.IMessageStore iStore)
        {
            store = iStore;
        }

        /// <summary>Stores the PDUs in the first of the memories that takes them.</summary>
        public bool SaveMessages(ArrayList iPdus, string[] iMemories)
        {
            return store.SaveMessages(iPdus, iMemories);
        }

        /// <summary>The messages the last write stored.</summary>
        public IList<g.Pdu> ReadStoredMessages(ChannelHandle iChannel)
        {
            IList<SmartConnect.ISmsPdu> read = store.ReadStoredMessages(iChannel.Channel);
            if (read == null)
            {
                return null;
            }
            List<g.Pdu> r = new List<g.Pdu>();
            foreach (SmartConnect.ISmsPdu p in read)
            {
                r.Add(new g.Pdu(p));
            }
            return r;
        }
    
        /// <summary>Every message of the memories.</summary>
        public IList<g.Pdu> ReadAllMessages(ChannelHandle iChannel)
        {
            return Wrap(store.ReadAllMessages(iChannel.Channel));
        }

        /// <summary>The messages of one status.</summary>
        public IList<g.Pdu> ReadMessagesByStatus(ChannelHandle iChannel, SmsStatus iStatus)
        {
            return Wrap(store.ReadMessagesByStatus(iChannel.Channel, (App.SyncAt.MessageStatus)(int)iStatus));
        }

        private static IList<g.Pdu> Wrap(IList<SmartConnect.ISmsPdu> iRead)
        {
            if (iRead == null)
            {
                return null;
            }
            List<g.Pdu> r = new List<g.Pdu>();
            foreach (SmartConnect.ISmsPdu p in iRead)
            {
                r.Add(new g.Pdu(p));
            }
            return r;
        }
    }
}
