namespace CiscoVpn
{
    /// <summary>
    /// A file of a phone folder was replaced (newFile for oldFile); bContentChanged tells whether
    /// its content changed or only its entry.
    /// </summary>
    public delegate void FileUpdatedHandler(CellBroadcast.IFileItem oldFile, CellBroadcast.IFileItem newFile, bool bContentChanged);
}
