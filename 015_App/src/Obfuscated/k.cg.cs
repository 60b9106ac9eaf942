namespace k
{
    public class cg
    {
    }
}
