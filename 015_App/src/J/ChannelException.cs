namespace J
{
    using System;

    /// <summary>
    /// The channel to the phone failed (closed, timed out or unusable).
    /// </summary>
    public class ChannelException : Exception
    {
        public ChannelException()
        {
        }

        public ChannelException(string iMessage)
            : base(iMessage)
        {
        }

        public ChannelException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
