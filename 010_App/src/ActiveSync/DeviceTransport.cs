namespace ActiveSync
{
    /// <summary>
    /// How a wireless device is attached. The values are the ids of the SmartConnect
    /// TransportTypes rows, which are added in this order.
    /// </summary>
    public enum DeviceTransport
    {
        TransportNetwork = 0,
        USB = 1,
        PCMCIA = 2,
        Bluetooth = 3,
        IrDA = 4,
        Serial = 5,

        /// <summary>
        /// A GSM phone, reached over its serial line.
        /// </summary>
        Gsm = Serial
    }
}
