namespace P
{
    /// <summary>
    /// Which code the SIM of a phone waits for.
    /// </summary>
    public enum SecurityStatusCode
    {
        None,
        PinRequested,
        PukRequested,
        Pin2Requested,
        Puk2Requested,
        PhoneLockRequested,
        NetworkLockRequested,
        Blocked,
        Unknown
    }
}
