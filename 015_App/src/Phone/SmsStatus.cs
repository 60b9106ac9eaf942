namespace Phone
{
    /// <summary>
    /// Status of a message in a phone memory, with the values of App.SyncAt.MessageStatus.
    /// </summary>
    public enum SmsStatus
    {
        Unread = (int)App.SyncAt.MessageStatus.Unread,
        Read = (int)App.SyncAt.MessageStatus.Read,
        Unsent = (int)App.SyncAt.MessageStatus.Unsent,
        Sent = (int)App.SyncAt.MessageStatus.Sent,
        All = (int)App.SyncAt.MessageStatus.All
    }
}
