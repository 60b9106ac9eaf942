namespace i
{
    public class CallTimeline
    {
    }
}
