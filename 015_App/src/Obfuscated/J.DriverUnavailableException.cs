namespace J
{
    public class DriverUnavailableException : System.Exception
    {
    }
}
