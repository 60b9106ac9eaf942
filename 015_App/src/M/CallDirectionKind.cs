namespace M
{
    /// <summary>
    /// Direction of a call.
    /// </summary>
    public enum CallDirectionKind
    {
        Undefined,
        Incoming,
        Outgoing
    }
}
