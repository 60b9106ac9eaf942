namespace Channels
{
    /// <summary>
    /// Sets one named property of a phone driver on a channel (the counterpart of a
    /// ChannelResolver, which reads one).
    /// </summary>
    public delegate void SettingChangedHandler(global::App.Contacts2.Channel iChannel, object iValue);
}
