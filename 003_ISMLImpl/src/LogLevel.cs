namespace ISMLImpl
{
    /// <summary>
    /// Values run from 0 (llDebug) to 3 (llError) in rising severity. TRACE, LOG, INFO and DEBUG
    /// are the same four levels under the names the SyncML driver uses.
    /// </summary>
    public enum LogLevel : uint
    {
        llDebug,
        llInfo,
        llWarning,
        llError,
        TRACE = llDebug,
        LOG = llInfo,
        INFO = llWarning,
        DEBUG = llError
    }
}
