namespace Phone
{
    /// <summary>
    /// Folder of an MMS in the phone, with the values of AutoClickHazardousDevice.MessageFolder.
    /// </summary>
    public enum SmsFolderType
    {
        Inbox = 0,
        Outbox = 1,
        Sent = 2,
        Draft = 3,
        Trash = 4
    }
}
