namespace I
{
    public class QueuedAction
    {
    }
}
