using System;
using App.Contacts;
using CountedFields;

namespace App.SyncAt
{
    /// <summary>
    /// General Exception
    /// </summary>
    public class UnknownException : ErrorException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UnknownException()
            : base(FileErrorCode.UNKNOWN, "")
        { }
    }
}
