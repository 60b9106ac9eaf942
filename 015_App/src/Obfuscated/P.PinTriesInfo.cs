namespace P
{
    public class PinTriesInfo
    {
    }
}
