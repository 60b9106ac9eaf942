namespace k
{
    public class Capabilities
    {
    }
}
