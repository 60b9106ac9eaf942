namespace H
{
    public class CapabilitySet
    {
    }
}
