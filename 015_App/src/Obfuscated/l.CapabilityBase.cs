namespace l
{
    public class CapabilityBase
    {
    }
}
