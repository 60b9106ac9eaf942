namespace N
{
    public class CacheFolderManager
    {
    }
}
