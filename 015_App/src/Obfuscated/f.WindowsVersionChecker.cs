namespace f
{
    public class WindowsVersionChecker
    {
    }
}
