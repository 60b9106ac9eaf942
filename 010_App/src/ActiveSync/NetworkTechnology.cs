namespace ActiveSync
{
    /// <summary>
    /// Radio technology of the network a modem is registered on, as the modem reports it.
    /// </summary>
    public enum NetworkTechnology
    {
        NotDetermined,
        NoService,
        Gsm,
        Gprs,
        Edge,
        Wcdma,
        Umts,
        Hsdpa,
        Hsupa,
        Hsdpa_hsupa,
        ThreeG,
        Unsupported
    }
}
