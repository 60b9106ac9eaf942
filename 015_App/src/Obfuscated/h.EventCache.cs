namespace h
{
    public class EventCache
    {
    }
}
