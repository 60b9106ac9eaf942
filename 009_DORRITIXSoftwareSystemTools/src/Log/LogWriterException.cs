using System;

namespace DORRITIX.Software.SystemTools.Log
{
    /// <summary>
    /// Thrown by a <see cref="LogWriter"/> that could not write a log item. The logger drops
    /// <see cref="ExceptionSeverity.Soft"/> ones and logs the others as warnings.
    /// </summary>
    [Serializable]
    public class LogWriterException : Exception
    {
        /// <summary>
        /// How serious the failure is.
        /// </summary>
        public enum ExceptionSeverity
        {
            /// <summary>The failure is not reported.</summary>
            Soft,
            /// <summary>The failure is reported in the log.</summary>
            High
        }

        [NonSerialized]
        private LogWriter logWriter;
        private ExceptionSeverity severity;

        /// <summary>
        /// Initializes a new exception and counts it as a fault of the writer.
        /// </summary>
        /// <param name="logWriter">The writer that failed.</param>
        /// <param name="severity">How serious the failure is.</param>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The exception that caused the failure.</param>
        public LogWriterException(LogWriter logWriter, ExceptionSeverity severity, string message, Exception innerException)
            : base(message, innerException)
        {
            this.logWriter = logWriter;
            this.severity = severity;
            if (logWriter != null)
                logWriter.OnFault();
        }

        /// <summary>
        /// The writer that failed.
        /// </summary>
        public LogWriter LogWriter
        {
            get { return logWriter; }
        }

        /// <summary>
        /// How serious the failure is.
        /// </summary>
        public ExceptionSeverity Severity
        {
            get { return severity; }
        }
    }
}
