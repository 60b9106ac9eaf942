using System;
using CountedFields;

namespace App.Contacts
{
    /// <summary>
    /// ErrorException represents a special exception usage
    /// in the application environnement.
    /// It returns ErrorException.Message property as a concatenation
    /// of the message passed in the constructor, and ErrCode.ToString()
    /// value as a string.
    /// You could override the Message property (GsmErrorException, ...)
    /// for reimplementing this behaviour.
    /// </summary>
    public class ErrorException : ApplicationException
    {
        protected FileErrorCode errorCode;
        protected string message = "";

        /// <summary>
        /// The message may not be null, because Message calls Contains on it.
        /// </summary>
        public ErrorException(FileErrorCode iError, string iMessage)
            : base()
        {
            this.message = iMessage;
            this.errorCode = iError;
        }

        /// <summary>
        /// Constructs an exception from an iError number 
        /// </summary>
        /// <param name="iError">An error number</param>
        public ErrorException(int iError)
            : base()
        {
            // A cast from int to an enum never throws, so any value, even an undefined one, is
            // kept as is.
            try
            {
                this.errorCode = (FileErrorCode) iError;
            }
            catch (System.InvalidCastException)
            {
                // Also leaves the message empty, so Message shows only the code part.
                this.errorCode = FileErrorCode.UNKNOWN;
            }
        }


        /// <summary>
        /// Appends the error code to the message if not already done.
        /// If you override this method, call base.AppendErrCode().
        /// </summary>
        virtual protected void AppendErrCode()
        {
            // Append error description if not already
            if (!message.Contains("ExtErrCode = "))
                this.message += "ExtErrCode = " + this.errorCode + "; ";
        }

        /// <summary>
        /// Allow a user of this class to reassign the Message
        /// </summary>
        /// <param name="iMessage">The new message</param>
        public void SetMessage(string iMessage)
        {
            // A new message without the marker gets the code added again on the next read.
            this.message = iMessage;
        }

        /// <summary>
        /// Overrides the ApplicationException.Message to automatically
        /// append the error type amoung with the error message
        /// value.
        /// </summary>
        public override string Message
        {
            get
            {
                // Each read may change the stored message, so Message is not a pure getter.
                AppendErrCode();
                return this.message;
            }
        }

        /// <summary>
        /// Gets the QuasaTo C6 related error number
        /// </summary>
        public FileErrorCode ErrCode
        {
            get { return errorCode; }
        }

    }
}
