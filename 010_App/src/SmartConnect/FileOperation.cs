namespace App.Contacts
{
    /// <summary>
    /// Kind of a file transfer whose progress is reported.
    /// </summary>
    public enum FileOperation
    {
        Read,
        Write,
        DirdList
    }
}
