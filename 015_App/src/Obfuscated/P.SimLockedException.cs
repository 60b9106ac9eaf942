namespace P
{
    public class SimLockedException : System.Exception
    {
    }
}
