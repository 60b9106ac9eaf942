using System;

namespace App.Contacts
{
    /// <summary>
    /// Class that defines a custom text message event.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Set once by a constructor and never changed after that.
        /// </summary>
        private string message;
        /// <summary>
        /// None until a constructor overrides it, so the default constructor reports the
        /// catalogue's fallback message.
        /// </summary>
        private long errorCode = AutoClickHazardousDevice.ErrorCatalog.None;

        /// <summary>
        /// Default constructor. Sets the message of the default error code.
        /// </summary>
        public ErrorEventArgs()
        {
            // None is negative and is never used as an index, so this lookup yields the last
            // catalogue entry.
            message = AutoClickHazardousDevice.ErrorCatalog.GetErrorMessage(errorCode);
        }

        /// <summary>
        /// Constructor that receives an error code.
        /// </summary>
        /// <param name="errCode">Error code.</param>
        public ErrorEventArgs(long errCode)
        {
            errorCode = errCode;
            // The code is stored as given, even when the catalogue has no message for it.
            message = AutoClickHazardousDevice.ErrorCatalog.GetErrorMessage(errCode);
        }

        /// <summary>
        /// Gets the message
        /// </summary>
        public string GetMessage
        {
            get { return message; }
        }

        /// <summary>
        /// Gets the error code
        /// </summary>
        public long GetErrorCode
        {
            get { return errorCode; }
        }
    }
}
