namespace App.Contacts.Sim {
    
    
    /// <summary>
    /// Each capability is asked per Channel, so answers can differ between channels.
    /// </summary>
    public interface IChannelCapabilities {
        bool InitializeMux(global::App.Contacts2.Channel iChannel);

        bool SendMuxInitCommands(global::App.Contacts2.Channel iChannel);

        bool CanStore(global::App.Contacts2.Channel iChannel);
    }
}
