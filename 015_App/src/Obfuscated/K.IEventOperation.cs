namespace K
{
    public interface IEventOperation
    {
    }
}
