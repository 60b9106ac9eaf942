namespace M
{
    public class NotConnectedException : System.Exception
    {
    }
}
