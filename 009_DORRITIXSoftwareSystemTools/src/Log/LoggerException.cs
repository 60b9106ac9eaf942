using System;

namespace DORRITIX.Software.SystemTools.Log
{
    /// <summary>
    /// Thrown by the <see cref="Logger"/> and its configuration when <see cref="Logger.EnableLogException"/> is set.
    /// </summary>
    [Serializable]
    public class LoggerException : Exception
    {
        /// <summary>
        /// Initializes a new exception.
        /// </summary>
        public LoggerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new exception with the exception that caused it.
        /// </summary>
        public LoggerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
