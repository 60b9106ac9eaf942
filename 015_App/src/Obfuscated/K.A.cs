namespace K
{
    public class A
    {
    }
}
