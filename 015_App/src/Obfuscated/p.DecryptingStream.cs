namespace p
{
    public class DecryptingStream
    {
    }
}
