namespace Connections
{
    public class A
    {
    }
}
