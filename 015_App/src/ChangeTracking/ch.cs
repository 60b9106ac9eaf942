namespace ChangeTracking
{
    public class ch
    {
    }
}
