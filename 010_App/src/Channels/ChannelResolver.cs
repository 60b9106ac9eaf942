namespace Channels {
    
    
    /// <summary>
    /// Returns a plain object for each Channel, so callers must cast the result.
    /// </summary>
    public delegate object ChannelResolver(global::App.Contacts2.Channel iChannel);
}
