namespace ActiveSync
{
    /// <summary>
    /// Id of a flag of a handheld's file stream (IComStream.GetFlagValue and SetFlagValue); the
    /// ids are the handheld's own, none is named here.
    /// </summary>
    public enum StreamOperation : uint
    {
    }
}
