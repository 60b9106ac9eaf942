namespace App.Contacts.Phone
{
    /// <summary>
    /// Which radio a modem tries first when it looks for a network (the acquisition order of its
    /// system configuration command).
    /// </summary>
    public enum AcquisitionOrder
    {
        Automatic,
        GSMFirst,
        WCDMAFirst,
        Unknown
    }
}
