namespace o
{
    public class ConnectionNotifier
    {
    }
}
