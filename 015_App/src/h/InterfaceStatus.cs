namespace h
{
    /// <summary>
    /// State of a network interface.
    /// </summary>
    public enum InterfaceStatus : short
    {
        INTERFACE_Disconnected = 0,
        INTERFACE_Connected = 1
    }
}
