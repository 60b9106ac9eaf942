namespace i
{
    public class M
    {
    }
}
