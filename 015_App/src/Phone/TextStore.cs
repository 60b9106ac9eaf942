namespace Phone
{
    using System.Collections.Generic;
    using k;

    /// <summary>
    /// Writing of messages in text form into the phone's memories (App.Contacts.Sim.IMessageStore
    /// of 010).
    /// </summary>
    public class TextStore
    {
        private readonly App.Contacts.Sim.IMessageStore store;

        public TextStore(App.Contacts.Sim.IMessageStore iStore)
        {
            store = iStore;
        }

        public bool SaveMessage(SmsMessage iMessage, string[] iMemories)
        {
            return store.SaveMessage(iMessage.Texto, iMemories);
        }

        public IList<SmsMessage> ReadStoredMessages(ChannelHandle iChannel)
        {
            IList<App.Contacts.ISmsMessage> read = store.ReadStoredMessages(iChannel.Channel);
            if (read == null)
            {
                return null;
            }
            List<SmsMessage> r = new List<SmsMessage>();
            foreach (App.Contacts.ISmsMessage t in read)
            {
                r.Add(new SmsMessage(t));
            }
            return r;
        }
    
        /// <summary>Every message of the memories.</summary>
        public IList<SmsMessage> ReadMessages(ChannelHandle iChannel)
        {
            return Wrap(store.ReadMessages(iChannel.Channel));
        }

        /// <summary>The messages of one status.</summary>
        public IList<SmsMessage> ReadMessagesByStatus(ChannelHandle iChannel, SmsStatus iStatus)
        {
            return Wrap(store.ReadMessagesByStatus(iChannel.Channel, (App.SyncAt.MessageStatus)(int)iStatus));
        }

        private static IList<SmsMessage> Wrap(IList<App.Contacts.ISmsMessage> iRead)
        {
            if (iRead == null)
            {
                return null;
            }
            List<SmsMessage> r = new List<SmsMessage>();
            foreach (App.Contacts.ISmsMessage t in iRead)
            {
                r.Add(new SmsMessage(t));
            }
            return r;
        }
    }
}
