namespace k
{
    public abstract class StorageBase
    {
    }
}
