namespace Phone
{
    public class MmsStore
    {
    }
}
