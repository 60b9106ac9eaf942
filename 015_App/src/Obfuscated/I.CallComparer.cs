namespace I
{
    public class CallComparer
    {
    }
}
