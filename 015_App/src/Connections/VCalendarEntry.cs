namespace Connections
{
    public class VCalendarEntry
    {
    }
}
