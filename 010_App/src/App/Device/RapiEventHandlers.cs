namespace App.Device
{
    /// <summary>
    /// Raised when a handheld connection becomes active.
    /// </summary>
    public delegate void SimpleNotification();

    /// <summary>
    /// Raised when the connection manager has answered a handheld.
    /// </summary>
    public delegate void CompletionCallback();

    /// <summary>
    /// Raised with the IP address given to the handheld.
    /// </summary>
    public delegate void IpAddressHandler(int iIpAddress);

    /// <summary>
    /// Raised when the connection manager terminates.
    /// </summary>
    public delegate void SignalCallback();
}
