using System;

namespace DiscoveryDecoration
{
    // The members and values of PortCaps, PortTransport and PortProtocol follow the port
    // capabilities, transports and protocols of the same native discovery that
    // DeviceCatalog (010_App) reads back.

    /// <summary>
    /// What a port can be used for; PortInfo keeps the port's caps and the caps the application set.
    /// </summary>
    [Flags]
    public enum PortCaps
    {
        PortCapsNone            = 0,
        PortCapsRAS             = 1,
        PortCapsObex            = 2,
        PortCapsATCmds          = 4,
        PortCapsMassStorage     = 8,
        PortCapsNdis            = 16,
        PortCapsFirmwareUpgrade = 32,
        /// <summary>
        /// RAS, Obex and AT commands.
        /// </summary>
        PortCapsAll             = 7
    }

    public enum PortTransport
    {
        PortTransportUnknow           = 0,
        PortTransportSerial           = 1,
        PortTransportUsb              = 2,
        PortTransportBluetoothMS      = 3,
        PortTransportBluetoothWidcomm = 4,
        PortTransportBluetoothToshiba = 5,
        PortTransportIrDA             = 6,
        PortTransportPCMCIA           = 7,
        PortTransportRaw              = 8,
        PortTransportBTSocket         = 9,
        PortTransportBTFtpWidcomm     = 10,
        PortTransportUsbMassStorage   = 14,
        PortTransportRapi             = 100,
        PortTransportWifi             = 101,
        PortTransportLan              = 102
    }

    public enum PortProtocol
    {
        PortProtocolUnknow            = 0,
        PortProtocolAT                = 1,
        PortProtocolObex              = 2,
        PortProtocolQualcommNdis      = 3,
        PortProtocolIceraATSwitchable = 4,
        PortProtocolIceraNdis         = 5,
        PortProtocolRapi              = 100
    }

    public enum DriverHack
    {
        DriverHackNone = 0
    }

    public enum PortSpeed
    {
        PortSpeedUnknow = 0
    }

    public enum BtStackType
    {
        BtStackTypeNone = 0
    }
}
