namespace Connections
{
    public class FileFolder
    {
    }
}
