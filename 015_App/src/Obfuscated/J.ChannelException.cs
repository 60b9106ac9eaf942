namespace J
{
    public class ChannelException : System.Exception
    {
    }
}
