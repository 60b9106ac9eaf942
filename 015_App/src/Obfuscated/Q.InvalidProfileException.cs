namespace Q
{
    public class InvalidProfileException : System.Exception
    {
    }
}
