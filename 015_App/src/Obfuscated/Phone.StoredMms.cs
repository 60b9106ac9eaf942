namespace Phone
{
    public class StoredMms
    {
    }
}
