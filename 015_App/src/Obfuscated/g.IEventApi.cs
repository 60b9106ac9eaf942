namespace g
{
    public interface IEventApi
    {
    }
}
