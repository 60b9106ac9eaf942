namespace Connections
{
    /// <summary>
    /// The record file of one message folder: record 0 holds the folder's index (the
    /// StoredMessage entries), every other record one message written by RootFolder.MoveMessage.
    /// </summary>
    public class MessageStore : RecordStorage
    {
        public MessageStore(string iPath)
            : base(iPath, 0)
        {
        }

        /// <summary>
        /// Sorts the records. They are kept in id order, so there is nothing left to do.
        /// </summary>
        public void Sort()
        {
        }
    }
}
