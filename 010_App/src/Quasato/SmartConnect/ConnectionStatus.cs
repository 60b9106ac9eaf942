namespace Quasato.SmartConnect
{
    /// <summary>
    /// State of the data connection that SmartConnect launched.
    /// </summary>
    public enum ConnectionStatus
    {
        StateDisconnected,
        StatePreparing,
        StateConnecting,
        StateConnected,
        StateDisconnecting,
        StateOnError
    }

    /// <summary>
    /// Kind of a wireless profile. The values are the ids of the WirelessProfileTypes rows, which
    /// are added in this order; None marks a profile that is not wireless.
    /// </summary>
    public enum HotspotType
    {
        None = -1,
        UserDefinedHotspots = 0,
        HotspotInTheAir = 1,
        FriendlyHotspots = 2
    }
}
