namespace G
{
    public enum ForwardingClass
    {
    }
}
