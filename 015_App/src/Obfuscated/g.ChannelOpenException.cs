namespace g
{
    public class ChannelOpenException : System.Exception
    {
    }
}
