using CountedFields;

namespace App.Obex2
{
    /// <summary>
    /// Represents exceptions with error code
    /// FileErrorCode.UNKNOWN
    /// </summary>
    public class UnknownException : global::App.Contacts.ErrorException
    {
        /// <summary>
        /// Constructor. Creates instance of class UnknownException.
        /// This constructor assumes that there is
        /// no specific error message. 
        /// </summary>
        public UnknownException() : base(FileErrorCode.UNKNOWN, "") { }

        /// <summary>
        /// Constructor. Creates instance of class UnknownException.
        /// </summary>
        /// <param name="error">
        /// General error code
        /// </param>
        /// <param name="message">
        /// Specific error message
        /// </param>
        public UnknownException(FileErrorCode error, string message) : base(error, message) { }
    }
}
