namespace Connections
{
    public class RecordStorage
    {
    }
}
