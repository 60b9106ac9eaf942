using CountedFields;

namespace App.Contacts
{
    /// <summary>
    /// ErrorCodeException represents an ErrorException built from an error code.
    /// </summary>
    public class ErrorCodeException : ErrorException
    {
        /// <summary>
        /// A number outside the enum is kept as is.
        /// </summary>
        public ErrorCodeException(int iError)
            : base(iError)
        {
        }

        /// <summary>
        /// Gives an empty message, so Message shows only the code.
        /// </summary>
        public ErrorCodeException(FileErrorCode iError)
            : base(iError, "")
        {
        }
    }
}
