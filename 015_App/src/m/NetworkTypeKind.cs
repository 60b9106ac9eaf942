namespace m
{
    /// <summary>
    /// Radio technology of the network the phone uses, with the values of
    /// ActiveSync.NetworkTechnology.
    /// </summary>
    public enum NetworkTypeKind
    {
        Unknown = (int)ActiveSync.NetworkTechnology.NotDetermined,
        NoService = (int)ActiveSync.NetworkTechnology.NoService,
        Gsm = (int)ActiveSync.NetworkTechnology.Gsm,
        Gprs = (int)ActiveSync.NetworkTechnology.Gprs,
        Edge = (int)ActiveSync.NetworkTechnology.Edge,
        Wcdma = (int)ActiveSync.NetworkTechnology.Wcdma,
        Umts = (int)ActiveSync.NetworkTechnology.Umts,
        Hsdpa = (int)ActiveSync.NetworkTechnology.Hsdpa,
        Hsupa = (int)ActiveSync.NetworkTechnology.Hsupa,
        HsdpaHsupa = (int)ActiveSync.NetworkTechnology.Hsdpa_hsupa,
        ThreeG = (int)ActiveSync.NetworkTechnology.ThreeG,
        Unsupported = (int)ActiveSync.NetworkTechnology.Unsupported
    }
}
