namespace i
{
    public class AppPaths
    {
    }
}
