namespace N
{
    public class PowerEventSource
    {
    }
}
