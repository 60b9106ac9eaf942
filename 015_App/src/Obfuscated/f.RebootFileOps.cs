namespace f
{
    public class RebootFileOps
    {
    }
}
