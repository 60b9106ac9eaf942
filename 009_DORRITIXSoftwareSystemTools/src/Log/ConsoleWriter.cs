namespace DORRITIX.Software.SystemTools.Log
{
    using System;

    /// <summary>
    /// The ConsoleWriter class provides methods and properties that enable you to write messages to the
    /// Standard Output stream or Standard Error stream when it belongs to a console application.
    /// </summary>
    public class ConsoleWriter : SimpleTextWriter
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ConsoleWriter()
        {
            // Console output leaves out context info by default to keep each line short.
            this.ShowContextInfo = false;
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="LogWriter">writer</see> should process a
        /// <see cref="LogWriter.LogItem">log item</see>.
        /// </summary>
        /// <param name="logItem">The <see cref="LogWriter.LogItem">log item</see> that is being Written.</param>
        /// <returns><b>true</b> if the writer process the item, <b>false</b> otherwise.</returns>
        protected override bool ShouldWrite(ref LogItem logItem)
        {
		    // Only items logged by another console writer are skipped. Items that arrive through
		    // the trace listener are still printed.
		    return
                base.ShouldWrite(ref logItem) && !(logItem.ContextInfo is ConsoleWriter);
        }

        /// <summary>
        /// This function is called by <see cref="LogWriter"/> everytime a log item should be Written to
        /// the output.
        /// </summary>
        /// <param name="logItem">The <see cref="LogWriter.LogItem">log item</see> that is being Written.</param>
        protected internal override void Write(ref LogItem logItem)
        {
            try
            {
                if (this.ShouldWrite(ref logItem))
                {
                    // Severities above Debug go to standard error, while Debug and lower go to
                    // standard output. This relies on the declared order of SeverityLevel.
                    if (logItem.Severity > SeverityLevel.Debug)
                        Console.Error.WriteLine(this.LogItemToString(ref logItem));
                    else
                        Console.Out.WriteLine(this.LogItemToString(ref logItem));
                }
            }
            catch(LogWriterException)
            {
                throw;
            }
            catch(Exception ex)
            {
                throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High,
                    "Error writting the log item to the console standard or error output stream", ex);
            }
        }
    }
}
