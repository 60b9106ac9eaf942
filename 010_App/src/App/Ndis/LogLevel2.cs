namespace App.Ndis
{
    /// <summary>
    /// Severity of an App.Obex.ILogger: the level from which it writes. Callers test
    /// Severity == Debug before they build costly debug messages.
    /// </summary>
    public enum LogLevel2
    {
        Debug,
        Info,
        Warning,
        Error
    }
}
