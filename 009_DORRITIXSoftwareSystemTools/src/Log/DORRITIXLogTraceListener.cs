namespace DORRITIX.Software.SystemTools.Log
{
    using System;
    using System.Diagnostics;


    /// <summary>
    /// Trace listener that forwards messages from the debug and trace streams into a logger.
    /// </summary>
    public class DORRITIXLogTraceListener : TraceListener, IDisposable
    {
        #region Private Fields
        private bool disposed = false;
        private Logger logger;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger">The <see cref="Logger">Logger</see> object to trace messages
        /// from the debug and trace stream into.</param>
        public DORRITIXLogTraceListener(Logger logger)
        {
            // The logger is shallow-cloned so that setting DefaultContextInfo below does not
            // change the caller's logger. Its writers and other references are still shared with
            // the original.
            this.logger = (Logger)logger.MemberwiseClone();

            // Set the DefaultContextInfo of the provided logger
            // to this instance of the listener, so it can filter
            // out its own messages to avoid infinite loops
            this.logger.DefaultContextInfo = this;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger">The <see cref="Logger">Logger</see> object to trace messages
        /// from the debug and trace stream into.</param>
        /// <param name="name">A name for this listener.</param>
        public DORRITIXLogTraceListener(Logger logger, string name) : base(name)
        {
            // Same shallow clone as the other constructor. The original logger keeps its own
            // DefaultContextInfo.
            this.logger = (Logger)logger.MemberwiseClone();

            // Set the DefaultContextInfo of the provided logger
            // to this instance of the listener, so it can filter
            // out its own messages to avoid infinite loops
            this.logger.DefaultContextInfo = this;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DORRITIXLogTraceListener()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// See <see cref="Dispose()"/>
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The base listener is disposed first. The disposed flag then guards the logger so it
            // is released only once, whether the call comes from Dispose or the finalizer.
            base.Dispose(disposing);

            // The lock is on the listener itself, so outside code that locks this instance can
            // block disposal.
            lock(this)
            {
                if (!this.disposed)
                {
                    // Nessecary so the logger wont hold the reference
                    // to this instance longer then needed.
                    this.Logger.Dispose();

                    // Set only after the logger is disposed, so if that call throws, a later
                    // Dispose will try again.
                    this.disposed = true;
                }
            }
        }

        #region IDisposable Members
        /// <summary>
        /// Releases the resources used by the listener.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // The logger has already been released, so the finalizer would have nothing left to
            // do.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the log writer where the events are registered.
        /// </summary>
        public Logger Logger
        {
            get {
                // The lock is taken on the current logger object, so a getter and a setter running
                // at the same time may lock different objects.
                lock(this.logger)
                {
                    return this.logger;
                }
            }
            set  {
                lock(this.logger)
                {
                    // An assigned logger is shallow-cloned and gets DefaultContextInfo set to
                    // this listener, so the writers' self-filters recognise its items.
                    this.logger = (Logger)value.MemberwiseClone();
                    this.logger.DefaultContextInfo = this;
                }
            }
        }
        #endregion

        #region TraceListener Members
        /// <summary>
        /// Summary description for Fail.
        /// </summary>
        /// <param name="message"></param>
        public override void Fail(string message)
        {		
            // Debug.Assert and Trace.Fail failures are logged at Failure severity and do not show
            // a dialog.
            this.logger.Write(SeverityLevel.Failure, message);
        }

        /// <summary>
        /// Summary description for Fail.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="detailMessage"></param>
        public override void Fail(string message, string detailMessage)
        {		
            // The two parts are joined with no separator between them.
            this.logger.Write(SeverityLevel.Failure, message + detailMessage);
        }
	
        /// <summary>
        /// Summary description for Flush.
        /// </summary>
        public override void Flush()
        {
            // Goes through the Logger property, so it waits on the same lock as the setter.
            Logger.Flush();
        }

        /// <summary>
        /// Summary description for Write.
        /// </summary>
        /// <param name="o"></param>
        public override void Write(object o)
        {
            this.logger.Write(o);
        }

        /// <summary>
        /// Summary description for Write.
        /// </summary>
        /// <param name="message"></param>
        public override void Write(string message)
        {
            this.logger.Write(message);
        }

        /// <summary>
        /// Summary description for Write.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="category"></param>
        public override void Write(object o, string category)
        {
            // TraceListener's Write(object, category) has no severity, so the logger's
            // DefaultSeverity is used for every item passed this way.
            this.logger.Write(category, logger.DefaultSeverity, o);
        }
	
        /// <summary>
        /// Summary description for Write.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="category"></param>
        public override void Write(string message, string category)
        {
            this.logger.Write(category, logger.DefaultSeverity, message);
        }

        /// <summary>
        /// Summary description for WriteLine.
        /// </summary>
        /// <param name="o"></param>
        public override void WriteLine(object o)
        {
            // WriteLine maps to the same logger call as Write. Any line breaking is left to the
            // writers, since each log item is written as its own line.
            this.logger.Write(o);
        }

        /// <summary>
        /// Summary description for WriteLine.
        /// </summary>
        /// <param name="message"></param>
        public override void WriteLine(string message)
        {
            this.logger.Write(message);
        }

        /// <summary>
        /// Summary description for WriteLine.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="category"></param>
        public override void WriteLine(object o, string category)
        {
            this.logger.Write(category, logger.DefaultSeverity, o);
        }
	
        /// <summary>
        /// Summary description for WriteLine.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="category"></param>
        public override void WriteLine(string message, string category)
        {
            this.logger.Write(category, logger.DefaultSeverity, message);
        }
        #endregion
    }
}
