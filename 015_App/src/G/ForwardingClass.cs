namespace G
{
    using System;

    /// <summary>
    /// Calls a forwarding applies to, with the values of CiscoVpn.BearerServices.
    /// </summary>
    [Flags]
    public enum ForwardingClass : uint
    {
        None = 0,
        Voice = 0x01,
        Data = 0x02,
        Fax = 0x04,
        ShortMessageService = 0x08,
        DataCircuitSync = 0x10,
        DataCircuitAsync = 0x20,
        DedicatedPacketAccess = 0x40,
        DedicatedPADAccess = 0x80
    }
}
