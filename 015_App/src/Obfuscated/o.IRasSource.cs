namespace o
{
    public interface IRasSource
    {
    }
}
