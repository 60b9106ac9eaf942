namespace l
{
    using System;

    /// <summary>
    /// A synchronization with the phone was stopped (cancelled or lost); the remaining operations of the batch are skipped.
    /// </summary>
    public class SyncException : Exception
    {
        public SyncException()
        {
        }

        public SyncException(string iMessage)
            : base(iMessage)
        {
        }

        public SyncException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
