namespace q
{
    /// <summary>
    /// Error codes of the engine's stores and phone services.
    /// </summary>
    public enum ErrorCode
    {
        DEFAULT = 0,
        Unexpected = 1,
        WB_ERROR_FOLDER = 2,
        IPHONECONNECT_E_HANDLE = 3
    }
}
