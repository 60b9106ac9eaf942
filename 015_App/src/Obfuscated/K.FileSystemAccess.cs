namespace K
{
    public class FileSystemAccess
    {
    }
}
