namespace l
{
    public class SyncException : System.Exception
    {
    }
}
