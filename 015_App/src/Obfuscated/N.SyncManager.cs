namespace N
{
    public class SyncManager
    {
    }
}
