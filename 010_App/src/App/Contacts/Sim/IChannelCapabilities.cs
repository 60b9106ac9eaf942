namespace App.Contacts.Sim {
    
    
    /// <summary>
    /// Each capability is asked per Channel, so answers can differ between channels.
    /// </summary>
    public interface IChannelCapabilities {
        bool CanSend(global::App.Contacts2.Channel iChannel);

        bool CanReceive(global::App.Contacts2.Channel iChannel);

        bool CanStore(global::App.Contacts2.Channel iChannel);
    }
}
