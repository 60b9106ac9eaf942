namespace g
{
    using System;

    /// <summary>
    /// No channel to the phone could be opened.
    /// </summary>
    public class ChannelOpenException : Exception
    {
        private readonly q.ErrorCode code;

        public ChannelOpenException(q.ErrorCode iCode)
            : base("Cannot open a channel to the phone (" + iCode + ")")
        {
            code = iCode;
        }

        public q.ErrorCode Code
        {
            get { return code; }
        }
    }
}
