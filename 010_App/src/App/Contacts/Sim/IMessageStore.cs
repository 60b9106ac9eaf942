namespace App.Contacts.Sim {
    using System.Collections.Generic;
    
    
    public interface IMessageStore {
        /// <summary>
        /// Initialize reports success as a bool; callers should test it before reading or saving
        /// messages.
        /// </summary>
        bool Initialize(global::App.Contacts2.Channel channel);

        bool SaveMessage(global::App.Contacts.ISmsMessage texto, string[] memories);

        IList<global::App.Contacts.ISmsMessage> ReadMessages(global::App.Contacts2.Channel iChannel);

        IList<global::App.Contacts.ISmsMessage> ReadMessagesByStatus(global::App.Contacts2.Channel iChannel, global::App.SyncAt.MessageStatus status);

        IList<global::App.Contacts.ISmsMessage> ReadStoredMessages(global::App.Contacts2.Channel iChannel);
    }
}
