namespace Phone
{
    public class MmsDriver
    {
    }
}
