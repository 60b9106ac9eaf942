namespace ActiveSync
{
    /// <summary>
    /// Flags of a handheld's remote stream (IComStream.GetFlagValue and SetFlagValue).
    /// </summary>
    public enum StreamOperation : uint
    {
        /// <summary>
        /// Seconds a read waits for data.
        /// </summary>
        STREAM_TIMEOUT_READ = 0
    }
}
