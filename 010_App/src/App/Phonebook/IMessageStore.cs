using System.Collections;
using System.Collections.Generic;
using App.Contacts2;
using App.SyncAt;
using SmartConnect;

namespace App.Phonebook
{
    /// <summary>
    /// Store-and-send of an SMS API: PDUs queued per memory name (SM, ME, MT), written to the
    /// phone when they are read back.
    /// </summary>
    public interface IMessageStore
    {
        bool Open(Channel channel);

        /// <summary>
        /// Queues the PDUs of one message for each memory named.
        /// </summary>
        bool SaveMessages(ArrayList pdus, string[] memories);

        IList<ISmsPdu> ReadAllMessages(Channel channel);

        IList<ISmsPdu> ReadMessagesByStatus(Channel channel, MessageStatus status);

        IList<ISmsPdu> ReadStoredMessages(Channel channel);
    }
}
