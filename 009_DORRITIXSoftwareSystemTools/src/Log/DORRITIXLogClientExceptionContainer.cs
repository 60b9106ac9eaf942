using System;

namespace DORRITIX.Software.SystemTools.Log
{
    /// <summary>
    /// The context info of a log item that reports an exception: the exception's type, message,
    /// source and stack trace, with its inner exceptions, in a form the XML and binary
    /// serializers take.
    /// </summary>
    [Serializable]
    public class DORRITIXLogClientExceptionContainer
    {
        /// <summary>
        /// Initializes an empty container (for the serializers).
        /// </summary>
        public DORRITIXLogClientExceptionContainer()
        {
        }

        /// <summary>
        /// Initializes a container holding the given exception.
        /// </summary>
        public DORRITIXLogClientExceptionContainer(Exception exception)
        {
            ExceptionType = exception.GetType().FullName;
            Message = exception.Message;
            Source = exception.Source;
            StackTrace = exception.StackTrace;
            if (exception.InnerException != null)
                InnerException = new DORRITIXLogClientExceptionContainer(exception.InnerException);
        }

        /// <summary>Full name of the exception's type.</summary>
        public string ExceptionType { get; set; }

        /// <summary>The exception's message.</summary>
        public string Message { get; set; }

        /// <summary>The exception's source.</summary>
        public string Source { get; set; }

        /// <summary>The exception's stack trace.</summary>
        public string StackTrace { get; set; }

        /// <summary>The inner exception, null when there is none.</summary>
        public DORRITIXLogClientExceptionContainer InnerException { get; set; }
    }
}
