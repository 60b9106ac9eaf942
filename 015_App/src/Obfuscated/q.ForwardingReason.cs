namespace q
{
    public enum ForwardingReason
    {
    }
}
