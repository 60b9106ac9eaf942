namespace f
{
    public class ServiceInstaller
    {
    }
}
