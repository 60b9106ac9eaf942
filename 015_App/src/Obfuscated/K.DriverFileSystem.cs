namespace K
{
    public class DriverFileSystem
    {
    }
}
