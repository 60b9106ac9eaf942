namespace Quasato.Connection
{
    /// <summary>
    /// Connection state accord with RAS states
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Connection between Pocket PC and remote access server (RAS) has beeen terminated unintentionally,
        /// the connection is no longer usable and should be closed.
        /// </summary>
        Terminated = -3,

        /// <summary>
        /// Connection is in an unknown or an invalid state
        /// </summary>
        Unknown = -2,

        /// <summary>
        /// Connection has failed and is no longer available
        /// </summary>
        Failed = -1,

        /// <summary>
        /// Opening communications port before dialing
        /// </summary>
        OpeningCommunicationPort = 0,

        /// <summary>
        /// Opening device
        /// </summary>
        PreparingDevice = 1,

        /// <summary>
        /// Dialing has been initiated
        /// </summary>
        Dialing = 2,

        /// <summary>
        /// Remote access server (RAS) connection has been established
        /// </summary>
        ConnectionEstablished = 3,

        /// <summary>
        /// Remote access server (RAS) is in the process of authenticating the user credentials for this connection
        /// </summary>
        Authenticating = 4,

        /// <summary>
        /// Snapshot of the Authenticating state.
        /// </summary>
        Authenticated = 5,

        /// <summary>
        /// Connection with remote access server (RAS) established
        /// </summary>
        Connected = 6,

        /// <summary>
        /// Disconnecting remote access server (RAS) connection
        /// </summary>
        Disconnecting = 7,

        /// <summary>
        /// Disconnected from remote access server (RAS)
        /// </summary>
        Disconnected = 8,

        /// <summary>
        /// Associating state for Wifi connections
        /// </summary>
        Associating = 9,

        /// <summary>
        /// AcquieringIPAddress
        /// </summary>
        AcquieringIPAddress = 10,

        /// <summary>
        /// Cancelled by user, or the connection state monitor has been cancelled
        /// (<b>WIFI Connections only</b>)
        /// </summary>
        CancelledByUser = 11,

        NatEstablishmentStart = 12
    }
}
