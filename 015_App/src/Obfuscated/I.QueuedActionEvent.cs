namespace I
{
    public class QueuedActionEvent
    {
    }
}
