namespace DORRITIX.Software.SystemTools.Log
{
    /// <summary>
    /// The writer used when no other writer is configured: it drops every log item.
    /// </summary>
    public class NullWriter : LogWriter
    {
        /// <summary>
        /// Drops the log item.
        /// </summary>
        protected internal override void Write(ref LogItem logItem)
        {
        }
    }
}
