namespace I
{
    public class CallForwardingSetting
    {
    }
}
