namespace Quasato.Connection
{
    using System;

    /// <summary>
    /// Types of network connections supported
    /// </summary>
    [Flags()]
    public enum ConnectionTypes
    {
        /// <summary>
        /// None connection
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Circuit switching technology (GSM)
        /// </summary>
        Gsm = 0x00000001,

        NetworkLayer = 0x00000002,

        /// <summary>
        /// Packatge switching (GPRS)
        /// </summary>
        Gprs = 0x00000010,

        /// <summary>
        /// Edge connection
        /// </summary>
        Edge = 0x00000020,

        /// <summary>
        /// Universal Mobile Telecommunications Service connection
        /// </summary>
        Umts = 0x00000040,

        /// <summary>
        /// High-Speed Downlink Packet Access connection
        /// </summary>
        Hsdpa = 0x00000080,
        
        /// <summary>
        /// High-Speed Uplink Packet Access connection
        /// </summary>
        Hsupa = 0x00000100,

        /// <summary>
        /// Wireless Local Area Network
        /// </summary>
        WirelessLan = 0x00000400
    }
}
