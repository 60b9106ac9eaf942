namespace P
{
    public class SecurityCodeRequiredException : System.Exception
    {
    }
}
