/*
 * Defines an application exception that carries a numeric error code alongside its message. The
 * constructors that take no message get it from
 * AutoClickHazardousDevice.ErrorCatalog.GetErrorMessage for the code. Each constructor stores a
 * captured stack trace, and all but the serialization one also print it to the console. The code
 * stays -1 unless the long constructor sets it.
 */
namespace CountedFields
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    [Serializable]
    public class SmartConnectException : ApplicationException
    {
        private long errorCode;
        private string message;
        /// <summary>
        /// Captured when the constructor runs rather than when the exception is thrown, because new
        /// StackTrace(true) records the current call stack, with file and line details where
        /// available.
        /// </summary>
        private string stackTrace;

        public long ErrorCode
        {
            get
            {
                return errorCode;
            }
        }

        public SmartConnectException() : base(AutoClickHazardousDevice.ErrorCatalog.GetErrorMessage(-1L))
        {
            Console.WriteLine("Raise SmartConnectException: " + new StackTrace(true).ToString());
            this.stackTrace = new StackTrace(true).ToString();
            this.errorCode = -1L;
        }

        public SmartConnectException(string message) : base(message)
        {
            Console.WriteLine("Raise SmartConnectException: " + message + " - " + new StackTrace(true).ToString());
            this.stackTrace = new StackTrace(true).ToString();
            this.errorCode = -1L;
        }

        public SmartConnectException(long errorCode) : base(AutoClickHazardousDevice.ErrorCatalog.GetErrorMessage(errorCode))
        {
            Console.WriteLine("Raise SmartConnectException: " + errorCode + " -" + new StackTrace(true).ToString());
            this.stackTrace = new StackTrace(true).ToString();
            this.errorCode = errorCode;
        }

        public SmartConnectException(string message, Exception innerException) : base(message, innerException)
        {
            Console.WriteLine("Raise SmartConnectException (from " + innerException.ToString() + " - " + message + " - " + new StackTrace(true).ToString());
            // Only this constructor fills the private message field; the others leave it null.
            this.message = message;
            this.stackTrace = new StackTrace(true).ToString();
            this.errorCode = -1L;
        }

        /// <summary>
        /// Fields are not restored here, so a deserialized instance gets code -1 and the stack of
        /// the code that deserializes it.
        /// </summary>
        protected SmartConnectException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this.stackTrace = new StackTrace(true).ToString();
            this.errorCode = -1L;
        }

        /// <summary>
        /// Writes only the base data, so errorCode, message and stackTrace do not survive
        /// serialization.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
