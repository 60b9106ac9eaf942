namespace k
{
    public class ChannelHandle
    {
    }
}
