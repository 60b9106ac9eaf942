namespace l
{
    using System;

    /// <summary>
    /// A contact or event store refused an operation; the code tells why.
    /// </summary>
    public class ContactException : Exception
    {
        private readonly q.ErrorCode code;

        public ContactException(q.ErrorCode iCode, string iMessage)
            : base(String.IsNullOrEmpty(iMessage) ? iCode.ToString() : iMessage)
        {
            code = iCode;
        }

        /// <summary>
        /// The error code.
        /// </summary>
        public q.ErrorCode GetErrorCode()
        {
            return code;
        }
    }
}
