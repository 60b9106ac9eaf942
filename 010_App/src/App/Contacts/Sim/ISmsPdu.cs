namespace SmartConnect
{
    /// <summary>
    /// One SMS as a memory of the phone stores it: its index there, its PDU bytes and its status.
    /// </summary>
    public interface ISmsPdu
    {
        int Id
        {
            get;
            set;
        }

        byte[] Content
        {
            get;
            set;
        }

        App.SyncAt.MessageStatus Status
        {
            get;
            set;
        }
    }
}
