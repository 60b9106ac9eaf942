namespace j
{
    /// <summary>
    /// Severity of a category logger, in the order of App.Ndis.LogLevel2 so that one casts to the
    /// other.
    /// </summary>
    public enum LogLevel
    {
        DEBUG,
        INFO,
        WARNING,
        ERROR
    }
}
