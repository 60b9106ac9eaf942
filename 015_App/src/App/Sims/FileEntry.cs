namespace App.Sims
{
    public class FileEntry
    {
    }
}
