namespace J
{
    public class DriverCommandException : System.Exception
    {
    }
}
