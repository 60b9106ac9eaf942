namespace DORRITIX.Software.SystemTools.Log
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// The TraceWriter class provides methods and properties that enable you to write messages to the
    /// trace listeners in the Listeners collection, such as DefaultTraceListener.
    /// </summary>
    public class TraceWriter : SimpleTextWriter
    {

        /// <summary>
        /// Returns a value indicating whether the <see cref="LogWriter">writer</see> should process a
        /// <see cref="LogWriter.LogItem">log item</see>.
        /// </summary>
        /// <param name="logItem">The <see cref="LogWriter.LogItem">log item</see> that is being Written.</param>
        /// <returns><b>true</b> if the writer process the item, <b>false</b> otherwise.</returns>
        protected override bool ShouldWrite(ref LogItem logItem)
        {
            bool shouldWrite = base.ShouldWrite(ref logItem);
		
		    // verifica se precisa escrever o evento
            shouldWrite = shouldWrite && !(logItem.ContextInfo is TraceWriter);
            // Items that the trace listener forwarded are skipped here. Sending them to
            // Trace.WriteLine would route them back into the listener and loop.
            shouldWrite = shouldWrite && !(logItem.ContextInfo is DORRITIXLogTraceListener);

		    // retorna se precisa escrever o evento
		    return shouldWrite;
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
                    // Trace.WriteLine is conditional on the TRACE symbol and goes to every
                    // registered listener, including any DORRITIXLogTraceListener.
                    Trace.WriteLine(this.LogItemToString(ref logItem));
                }
            }
            catch(LogWriterException)
            {
                throw;
            }
            catch(Exception ex)
            {
                throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High,
                    "Error writting the log item to the trace stream", ex);
            }
        }
    }
}
