namespace l
{
    /// <summary>
    /// State of the dashboard's connection, as the program's session (014 ConnectionBase) follows
    /// the connection manager: nothing up, being connected, up, being disconnected.
    /// </summary>
    public enum DashboardStatus
    {
        Idle = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3
    }
}
