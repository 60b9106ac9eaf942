namespace ISMLImpl
{
    /// <summary>
    /// Values run from 0 (llDebug) to 3 (llError) in rising severity.
    /// </summary>
    public enum LogLevel : uint
    {
        llDebug,
        llInfo,
        llWarning,
        llError
    }
}
