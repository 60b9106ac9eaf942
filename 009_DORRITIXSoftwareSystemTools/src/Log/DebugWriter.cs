namespace DORRITIX.Software.SystemTools.Log
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// The DebugWriter class provides methods and properties that enable you to Write messages to the
    /// output windows of your debugger.
    /// </summary>
    public class DebugWriter : SimpleTextWriter
    {
        /// <summary>
        /// Returns a value indicating whether the <see cref="LogWriter">writer</see> should process a
        /// <see cref="LogWriter.LogItem">log item</see>.
        /// </summary>
        /// <param name="logItem">The <see cref="LogWriter.LogItem">log item</see> that is being Written.</param>
        /// <returns><b>true</b> if the writer process the item, <b>false</b> otherwise.</returns>
        protected override bool ShouldWrite(ref LogItem logItem)
        {
		    // The base filter runs first, and the checks below can only narrow its result.
		    bool shouldWrite = base.ShouldWrite(ref logItem);
		
		    // verifica se precisa escrever o evento
            shouldWrite = shouldWrite && !(logItem.ContextInfo is DebugWriter);
            // Items whose context is the trace listener came from Debug or Trace output in the
            // first place. Writing them back to Debug would feed them into the listener again and
            // loop without end.
            shouldWrite = shouldWrite && !(logItem.ContextInfo is DORRITIXLogTraceListener);

		    // retorna se precisa escrever o evento
		    return shouldWrite;
        }

        /// <summary>
        /// This function is called by <see cref="LogWriter"/> every time a log item should be Written to
        /// the output.
        /// </summary>
        /// <param name="logItem">The <see cref="LogWriter.LogItem">log item</see> that is being Written.</param>
        protected internal override void Write(ref LogItem logItem)
        {
            try
            {
                // verifica se precisa escrever o evento
                if (this.ShouldWrite(ref logItem))
                {
                    // Debug.WriteLine is conditional on the DEBUG symbol, so in builds without it
                    // this call emits nothing.
                    Debug.WriteLine(this.LogItemToString(ref logItem));
                }
            }
            catch(LogWriterException)
            {
                // Rethrown as is, so a writer error is not wrapped a second time in another
                // LogWriterException.
                throw;
            }
            catch(Exception ex)
            {
                // Any other failure is wrapped with this writer as the source, so callers only
                // need to handle LogWriterException.
                throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High,
                    "Error writting the log item to the debug stream", ex);
            }
        }
    }
}
