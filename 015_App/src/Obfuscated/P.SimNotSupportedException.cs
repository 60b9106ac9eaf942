namespace P
{
    public class SimNotSupportedException : System.Exception
    {
    }
}
