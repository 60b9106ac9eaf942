namespace Connections
{
    public class ByteArrayComparer
    {
    }
}
