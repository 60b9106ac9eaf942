namespace K
{
    public class FileSystemAccessAlt
    {
    }
}
