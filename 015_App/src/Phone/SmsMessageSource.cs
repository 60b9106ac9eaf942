namespace Phone
{
    using System.Collections.Generic;
    using k;

    /// <summary>
    /// A phone memory of messages in text form (App.Modem.MessageMemory of 010).
    /// </summary>
    public class SmsMessageSource
    {
        private readonly App.Modem.MessageMemory memory;

        public SmsMessageSource(App.Modem.MessageMemory iMemory)
        {
            memory = iMemory;
        }

        /// <summary>Reads every message of the memory.</summary>
        public void ReadAllMessages(ChannelHandle iChannel, bool iIgnoreTimeZone)
        {
            memory.SelectMemory(iChannel.Channel);
            memory.ReadAllMessages(iChannel.Channel, iIgnoreTimeZone);
        }

        /// <summary>The messages read.</summary>
        public SmsMessage[] GetMessages()
        {
            List<SmsMessage> r = new List<SmsMessage>();
            if (memory.Textos != null)
            {
                foreach (App.Contacts.ISmsMessage t in memory.Textos)
                {
                    r.Add(new SmsMessage(t));
                }
            }
            return r.ToArray();
        }

        /// <summary>True when messages were read from the memory.</summary>
        public bool HasMessages()
        {
            return memory.Textos != null && memory.Textos.Count > 0;
        }

        /// <summary>Messages held by the memory.</summary>
        public int GetMemoryUsed() { return memory.MemoryUsed; }

        /// <summary>Messages the memory can hold.</summary>
        public int GetMemoryTotal() { return memory.MemoryTotal; }

        /// <summary>Deletes a message.</summary>
        public void DeleteMessage(ChannelHandle iChannel, SmsMessage iMessage)
        {
            memory.DeleteMessage(iChannel.Channel, iMessage.Texto);
        }
    }
}
