/*
 * A process-wide logging front end: every Logger instance builds log items from its own defaults
 * and puts them on one shared queue, and a single background consumer thread drains that queue
 * into a shared, priority-ordered list of LogWriter objects. The writer list, the queue, the wait
 * handles and the consumer thread are all static, so every instance feeds the same pipeline.
 * Adding the first writer starts the consumer. Removing the last writer, calling Abort or
 * disposing the last registered instance stops it. Callers can slow down through AutoSync, or wait
 * for the queue to drain with Flush. Writer failures come back through the same queue as Warning
 * items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;

using DORRITIX.Software.SystemTools.Reflection;
using DORRITIX.Software.SystemTools.Time;

namespace DORRITIX.Software.SystemTools.Log
{

#pragma warning disable 1591 // Suppress annoying warnings about comments not in correct XML syntax

    /// <summary>
    /// Instance members hold per-logger defaults and dump settings. Static members hold the shared
    /// pipeline and use their own locks, taken in this order: the instance, then
    /// instantiatedLoggers, then typeof(Logger), then logWriters.SyncRoot.
    /// </summary>
    public class Logger : IDisposable
    {
        #region Private fields

        /// <summary>
        /// Stored as the instantiation info when tracing is off or no outside stack frame is found;
        /// notAvailableInRelease replaces the file name or line number when the frame has no debug
        /// information.
        /// </summary>
        const string notAvailable = "N/A";
        const string notAvailableInRelease = "N/A in RELEASE";
        /// <summary>
        /// Shared by every Logger and kept sorted by descending writer Priority by AddWriter; the
        /// consumer holds its SyncRoot while it drains the queue.
        /// </summary>
        static ArrayList logWriters;
        /// <summary>
        /// Maps each live instance to the text recorded by its constructor. Keys hash through
        /// GetHashCode's random value and compare by reference. Dispose shuts the pipeline down
        /// when the count drops to zero.
        /// </summary>
        static Dictionary<Logger, string> instantiatedLoggers;

        static Random identifierGenerator;
        /// <summary>
        /// A synchronized Queue of LogWriter.LogItem values. Emit enqueues on caller threads, the
        /// consumer dequeues, and the consumer also enqueues its own warning items.
        /// </summary>
        static Queue logItemQueue;

        static bool traceLoggersInstantiation;

        /// <summary>
        /// Auto-reset signal raised by Emit after each enqueue. It wakes the consumer for a whole
        /// drain pass, not for one item.
        /// </summary>
        static AutoResetEvent onNewLogItem;
        /// <summary>
        /// Set by the consumer after each item has gone to all writers. Emit waits on it when
        /// AutoSync is on, and also uses it as a monitor so that synced callers take turns.
        /// </summary>
        static AutoResetEvent onLogItemWritten;
        /// <summary>
        /// Manual-reset, so it stays set after RemoveConsumer until CreateConsumer resets it for a
        /// new thread.
        /// </summary>
        static ManualResetEvent onAbort;
        static Thread consumerThread;
        /// <summary>
        /// Set when the consumer thread starts running and reset when it leaves. Emit and Flush
        /// poll it with a zero timeout before touching the thread's priority.
        /// </summary>
        static ManualResetEvent consumerThreadAlive;
        static bool autoFlush;
        static bool autoSync;
        /// <summary>
        /// Limits overrun warnings to one per episode. It is cleared only when Emit next sees an
        /// empty queue.
        /// </summary>
        static bool overrunNotified;
        static int maxLogItemQueueSize;
        static bool enableLogException;
        /// <summary>
        /// High-water mark of the queue length, read through MaxLogItemQueueCount and updated under
        /// the typeof(Logger) lock in Emit.
        /// </summary>
        static int maxLogItemQueueCount;

        SeverityLevel defaultSeverity = SeverityLevel.Info;
        string defaultCategory = string.Empty;
        long defaultTrackInfo;
        object defaultContextInfo;
        bool enabled = true;
        bool disposed;
        /// <summary>
        /// Per-instance, but guarded by the type-wide lock like the static settings. Emit copies it
        /// onto each item this instance queues.
        /// </summary>
        bool persist;
        object tag;
        /// <summary>
        /// Composite format used for each byte shown in hexadecimal; byte 10 is rendered as "[0A]".
        /// </summary>
        string dumpByteFormat = "[{0:X2}]";
        int dumpMaxBytes = 64;
        bool dumpAppendDataSize = true;
        bool dumpFullHexadecimal;
        /// <summary>
        /// ToData(string) uses this code page 1252 encoding to turn text into bytes before dumping
        /// it.
        /// </summary>
        Encoding dumpEncoding = Encoding.GetEncoding(1252);

        readonly int identifier;
        /// <summary>
        /// Random value drawn per constructed instance and returned by GetHashCode. Unlike
        /// identifier, it does not need to be unique for the dictionary to work, because keys still
        /// compare by reference.
        /// </summary>
        readonly int randomaticIdentifier;

        #endregion Private fields

        #region Constructors and destructor

        public Logger()
            : this(0)
        {
        }

        public Logger(int identifier)
        {
            // The instantiatedLoggers lock also guards traceLoggersInstantiation and
            // identifierGenerator; System.Random is not safe for concurrent use.
            lock (instantiatedLoggers)
            {
                // Normally, all Logger instances should call this constructor, so it is there that we create a different identifier for each one :

                this.randomaticIdentifier = identifierGenerator.Next();

                string info = notAvailable;
                if (traceLoggersInstantiation)
                {
                    // The stack walk runs only when TraceLoggerInstantiation is on. It records the
                    // first frame whose declaring type lives outside the module of this object's
                    // runtime type, which is normally the code that created the logger.
                    StackTrace instantiationTrace = new StackTrace(true);
                    foreach (StackFrame stackFrame in instantiationTrace.GetFrames())
                        if (stackFrame.GetMethod().ReflectedType.Module != GetType().Module)
                        {
                            info = string.Format(
                                CultureInfo.InvariantCulture,
                                "Module \"{0}\" from source \"{1}\" at line {2} in method {3}",
                                stackFrame.GetMethod().ReflectedType.Module.FullyQualifiedName,
                                string.IsNullOrEmpty(stackFrame.GetFileName()) ? notAvailableInRelease : stackFrame.GetFileName(),
                                stackFrame.GetFileLineNumber() <= 0 ? notAvailableInRelease : stackFrame.GetFileLineNumber().ToString(CultureInfo.InvariantCulture),
                                stackFrame.GetMethod().ReflectedType.FullName);
                            break;
                        }
                }
                // Registering here is what keeps the pipeline running. Dispose removes the entry
                // and stops the consumer when none remain.
                instantiatedLoggers.Add(this, info);
            }

            this.identifier = identifier;
        }

        public Logger(LogWriter logWriter)
            : this(0, logWriter)
        {
        }

        public Logger(int identifier, LogWriter logWriter)
            : this(identifier)
        {
            // Adding a writer here affects every Logger, because the writer list is static.
            AddWriter(logWriter);
        }

        public Logger(bool enabled)
            : this()
        {
            // When enabled is false, Emit returns at once, so every Write, Format and Dump call on
            // this instance does nothing.
            this.enabled = enabled;
        }

        #endregion Constructors and destructor

        #region Static constructor/destructor

        static Logger()
        {
            // Both collections are synchronized wrappers. Multi-step work on logWriters still
            // locks its SyncRoot explicitly.
            logWriters = ArrayList.Synchronized(new ArrayList());
            instantiatedLoggers = new Dictionary<Logger, string>(0);

            identifierGenerator = new Random();
            logItemQueue = Queue.Synchronized(new Queue());

            onNewLogItem = new AutoResetEvent(false);
            onLogItemWritten = new AutoResetEvent(false);
            onAbort = new ManualResetEvent(false);
            consumerThreadAlive = new ManualResetEvent(false);
            autoFlush = true;
            // The queue limit defaults to 128 * 1024 = 131072 items. AutoSync starts off and the
            // high-water mark starts at zero.
            maxLogItemQueueSize = 1024 * 128;
            enableLogException = true;
        }

        ~Logger()
        {
            // The finalizer takes the same shutdown path as Dispose, because Dispose(bool) does
            // not read disposing. The last finalized instance can therefore flush and join the
            // consumer on the finalizer thread.
            Dispose(false);
        }

        #endregion Static constructor/destructor

        #region Public methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing is idempotent per instance because of the disposed flag. Writers stay
        /// registered after shutdown; only the consumer thread is stopped.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (!disposed)
                {
                    lock (instantiatedLoggers)
                    {
                        instantiatedLoggers.Remove(this);
                        // Flush runs before RemoveConsumer because an abort makes the consumer
                        // stop with items still queued. Without it, pending items would not be
                        // written.
                        if (instantiatedLoggers.Count == 0)
                            lock (typeof(Logger))
                            {
                                if (AutoFlush)
                                    Flush();
                                lock (logWriters.SyncRoot)
                                    RemoveConsumer();
                            }
                    }
                    disposed = true;
                }
            }
        }

        /// <summary>
        /// Copies every field under the instance lock, including identifier, randomaticIdentifier,
        /// disposed and the defaults. The clone skips the constructors, so it is not added to
        /// instantiatedLoggers, and it shares the original's hash code while remaining a different
        /// key.
        /// </summary>
        public Logger MemberwiseClone()
        {
            Logger logFacilityClone;
            lock (this)
                logFacilityClone = base.MemberwiseClone() as Logger;
            return logFacilityClone;
        }

        #endregion Public methods

        #region Properties

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public Encoding DumpEncoding
        {
            get { return dumpEncoding; }
            set { dumpEncoding = value; }
        }

        public string DumpByteFormat
        {
            get { return dumpByteFormat; }
            set { dumpByteFormat = value; }
        }

        public int DumpMaxBytes
        {
            get { return dumpMaxBytes; }
            // Values of 1 or less become 2, so the truncated dump in ToData shows at least one
            // byte on each side of the ellipsis.
            set { dumpMaxBytes = (value > 1) ? value : 2; }
        }

        public bool DumpAppendDataSize
        {
            get { return dumpAppendDataSize; }
            set { dumpAppendDataSize = value; }
        }

        public bool DumpFullHexadecimal
        {
            get { return dumpFullHexadecimal; }
            set { dumpFullHexadecimal = value; }
        }

        public object Tag
        {
            get
            {
                lock (this)
                    return tag;
            }
            set
            {
                lock (this)
                    tag = value;
            }
        }

        public int Identifier
        {
            get { return identifier; }
        }

        public SeverityLevel DefaultSeverity
        {
            get
            {
                lock (this)
                    return defaultSeverity;
            }
            set
            {
                lock (this)
                    defaultSeverity = value;
            }
        }

        public string DefaultCategory
        {
            get
            {
                lock (this)
                    return defaultCategory;
            }
            set
            {
                // Null is stored as an empty string, so items never carry a null default category.
                lock (this)
                    defaultCategory = (value == null) ? string.Empty : value;
            }
        }

        public long DefaultTrackInfo
        {
            get
            {
                lock (this)
                    return defaultTrackInfo;
            }
            set
            {
                lock (this)
                    defaultTrackInfo = value;
            }
        }

        public object DefaultContextInfo
        {
            get
            {
                lock (this)
                    return defaultContextInfo;
            }
            set
            {
                lock (this)
                    defaultContextInfo = value;
            }
        }

        public bool Persist
        {
            get
            {
                lock (typeof(Logger))
                    return persist;
            }
            set
            {
                lock (typeof(Logger))
                    persist = value;
            }
        }

        /// <summary>
        /// Returns the live list. Unlike LogWriters, callers must lock its SyncRoot to iterate or
        /// change it.
        /// </summary>
        internal static ArrayList LogWritersArray
        {
            get { return logWriters; }
        }

        internal static Thread ConsumerThread
        {
            get { return consumerThread; }
        }

        #endregion Properties

        #region Static properties

        public static int MaxLogItemQueueSize
        {
            get
            {
                lock (typeof(Logger))
                    return maxLogItemQueueSize;
            }
            set
            {
                // Values below 1 are stored as 1. The limit is read in Emit for each item, so a
                // change applies to the next write.
                lock (typeof(Logger))
                    maxLogItemQueueSize = (value < 1) ? 1 : value;
            }
        }

        /// <summary>
        /// Read without a lock, so it is only a snapshot. The consumer and Emit may change it right
        /// away.
        /// </summary>
        public static int CurrentLogItemQueueCount
        {
            get { return logItemQueue.Count; }
        }

        /// <summary>
        /// Returns a shallow copy. Changing the copy does not register or remove writers, but the
        /// writer objects themselves are shared.
        /// </summary>
        public static ArrayList LogWriters
        {
            get { return logWriters.Clone() as ArrayList; }
        }

        public static bool AutoFlush
        {
            get
            {
                lock (typeof(Logger))
                    return autoFlush;
            }
            set
            {
                lock (typeof(Logger))
                    autoFlush = value;
            }
        }

        public static bool AutoSync
        {
            get
            {
                lock (typeof(Logger))
                    return autoSync;
            }
            set
            {
                lock (typeof(Logger))
                    autoSync = value;
            }
        }

        public static bool EnableLogException
        {
            get
            {
                lock (typeof(Logger))
                    return enableLogException;
            }
            set
            {
                lock (typeof(Logger))
                    enableLogException = value;
            }
        }

        /// <summary>
        /// Read-only: only Emit raises it, and nothing here lowers it.
        /// </summary>
        public static int MaxLogItemQueueCount
        {
            get
            {
                lock (typeof(Logger))
                    return maxLogItemQueueCount;
            }
        }

        /// <summary>
        /// Uses the same lock as the constructor, so a change takes effect for loggers constructed
        /// afterwards.
        /// </summary>
        public static bool TraceLoggerInstantiation
        {
            get
            {
                lock (instantiatedLoggers)
                    return traceLoggersInstantiation;
            }
            set
            {
                lock (instantiatedLoggers)
                    traceLoggersInstantiation = value;
            }
        }

        /// <summary>
        /// Returns a new list, so callers can iterate it while loggers are being created or
        /// disposed.
        /// </summary>
        public static List<Logger> InstantiatedLoggers
        {
            get
            {
                lock (instantiatedLoggers)
                    return new List<Logger>(instantiatedLoggers.Keys);
            }
        }

        #endregion Static properties

        #region Write log items to the log writers

        #region Common overloads

        /// <summary>
        /// Each Write overload fills the arguments it does not take from the Default properties of
        /// this instance, then passes the item to Emit.
        /// </summary>
        public virtual void Write(string message)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, message, DefaultSeverity, DefaultCategory, DefaultTrackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Write(SeverityLevel severity, string message)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, message, severity, DefaultCategory, DefaultTrackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Write(string category, SeverityLevel severity, string message)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, message, severity, category, DefaultTrackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Write(string category, long trackInfo, SeverityLevel severity, string message)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, message, severity, category, trackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Write(string category, long trackInfo, object contextInfo, SeverityLevel severity, string message)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, message, severity, category, trackInfo, contextInfo);
            Emit(ref logItem);
        }

        public virtual void WriteIf(bool condition, string message)
        {
            if (condition)
                Write(message);
        }

        public virtual void WriteIf(bool condition, SeverityLevel severity, string message)
        {
            if (condition)
                Write(severity, message);
        }

        public virtual void WriteIf(bool condition, string category, SeverityLevel severity, string message)
        {
            if (condition)
                Write(category, severity, message);
        }

        public virtual void WriteIf(bool condition, string category, long trackInfo, SeverityLevel severity, string message)
        {
            if (condition)
                Write(category, trackInfo, severity, message);
        }

        public virtual void WriteIf(bool condition, string category, long trackInfo, object contextInfo, SeverityLevel severity, string message)
        {
            if (condition)
                Write(category, trackInfo, contextInfo, severity, message);
        }

        #endregion Common overloads

        #region Object overloads

        /// <summary>
        /// The object overloads log paramObject.ToString(). A null paramObject throws
        /// NullReferenceException here, and these overloads do not catch it.
        /// </summary>
        public virtual void Write(object paramObject)
        {
            Write(paramObject.ToString());
        }

        public virtual void Write(SeverityLevel severity, object paramObject)
        {
            Write(severity, paramObject.ToString());
        }

        public virtual void Write(string category, SeverityLevel severity, object paramObject)
        {
            Write(category, severity, paramObject.ToString());
        }

        public virtual void Write(string category, long trackInfo, SeverityLevel severity, object paramObject)
        {
            Write(category, trackInfo, severity, paramObject.ToString());
        }

        public virtual void Write(string category, long trackInfo, object contextInfo, SeverityLevel severity, object paramObject)
        {
            Write(category, trackInfo, contextInfo, severity, paramObject.ToString());
        }

        public virtual void WriteIf(bool condition, object paramObject)
        {
            if (condition)
                Write(paramObject);
        }

        public virtual void WriteIf(bool condition, SeverityLevel severity, object paramObject)
        {
            if (condition)
                Write(severity, paramObject);
        }

        public virtual void WriteIf(bool condition, string category, SeverityLevel severity, object paramObject)
        {
            if (condition)
                Write(category, severity, paramObject);
        }

        public virtual void WriteIf(bool condition, string category, long trackInfo, SeverityLevel severity, object paramObject)
        {
            if (condition)
                Write(category, trackInfo, severity, paramObject);
        }

        public virtual void WriteIf(bool condition, string category, long trackInfo, object contextInfo, SeverityLevel severity, object paramObject)
        {
            if (condition)
                Write(category, trackInfo, contextInfo, severity, paramObject);
        }

        #endregion Object overloads

        #region Format overloads

        /// <summary>
        /// string.Format uses the invariant culture, so numbers and dates look the same on any
        /// machine. A bad format string or too few arguments throws FormatException, which is a
        /// SystemException and goes to OnWriteException together with the format text.
        /// </summary>
        public virtual void Format(string format, params object[] args)
        {
            try
            {
                Write(string.Format(CultureInfo.InvariantCulture, format, args));
            }
            catch (SystemException e)
            {
                OnWriteException(format, e);
            }
        }

        public virtual void Format(SeverityLevel severity, string format, params object[] args)
        {
            try
            {
                Write(severity, string.Format(CultureInfo.InvariantCulture, format, args));
            }
            catch (SystemException e)
            {
                OnWriteException(format, e);
            }
        }

        public virtual void Format(string category, SeverityLevel severity, string format, params object[] args)
        {
            try
            {
                Write(category, severity, string.Format(CultureInfo.InvariantCulture, format, args));
            }
            catch (SystemException e)
            {
                OnWriteException(format, e);
            }
        }

        public virtual void Format(string category, long trackInfo, SeverityLevel severity, string format, params object[] args)
        {
            try
            {
                Write(category, trackInfo, severity, string.Format(CultureInfo.InvariantCulture, format, args));
            }
            catch (SystemException e)
            {
                OnWriteException(format, e);
            }
        }

        public virtual void Format(string category, long trackInfo, object contextInfo, SeverityLevel severity, string format, params object[] args)
        {
            try
            {
                Write(category, trackInfo, contextInfo, severity, string.Format(CultureInfo.InvariantCulture, format, args));
            }
            catch (SystemException e)
            {
                OnWriteException(format, e);
            }
        }

        public virtual void FormatIf(bool condition, string format, params object[] args)
        {
            if (condition)
                Format(format, args);
        }

        public virtual void FormatIf(bool condition, SeverityLevel severity, string format, params object[] args)
        {
            if (condition)
                Format(severity, format, args);
        }

        public virtual void FormatIf(bool condition, string category, SeverityLevel severity, string format, params object[] args)
        {
            if (condition)
                Format(category, severity, format, args);
        }

        public virtual void FormatIf(bool condition, string category, long trackInfo, SeverityLevel severity, string format, params object[] args)
        {
            if (condition)
                Format(category, trackInfo, severity, format, args);
        }

        public virtual void FormatIf(bool condition, string category, long trackInfo, object contextInfo, SeverityLevel severity, string format, params object[] args)
        {
            if (condition)
                Format(category, trackInfo, contextInfo, severity, format, args);
        }

        #endregion Format overloads

        #region Exception overloads

        /// <summary>
        /// The item's message is exception.Message and its ContextInfo is a container wrapping the
        /// exception. A null exception throws NullReferenceException at exception.Message, which is
        /// caught and reported through OnWriteException.
        /// </summary>
        public virtual void Write(Exception exception)
        {
                try
                {
                        LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, exception.Message, DefaultSeverity, DefaultCategory, DefaultTrackInfo, new DORRITIXLogClientExceptionContainer(exception));
                    Emit(ref logItem);
                }
                catch (SystemException e)
                {
                    OnWriteException(e);
                }
        }

        public virtual void Write(SeverityLevel severity, Exception exception)
        {
                try
                {
                        LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, exception.Message, severity, DefaultCategory, DefaultTrackInfo, new DORRITIXLogClientExceptionContainer(exception));
                    Emit(ref logItem);
                }
                catch (SystemException e)
                {
                    OnWriteException(e);
                }
        }

        public virtual void Write(string category, SeverityLevel severity, Exception exception)
        {
                try
                {
                        LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, exception.Message, severity, category, DefaultTrackInfo, new DORRITIXLogClientExceptionContainer(exception));
                    Emit(ref logItem);
                }
                catch (SystemException e)
                {
                    OnWriteException(e);
                }
        }

        public virtual void Write(string category, long trackInfo, SeverityLevel severity, Exception exception)
        {
                try
                {
                        LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, exception.Message, severity, category, trackInfo, new DORRITIXLogClientExceptionContainer(exception));
                    Emit(ref logItem);
                }
                catch (SystemException e)
                {
                    OnWriteException(e);
                }
        }

        public virtual void Write(string category, long trackInfo, object contextInfo, SeverityLevel severity, Exception exception)
        {
                try
                {
                        // An item carries a single ContextInfo, so this overload emits two items
                        // with the same message: the first holds the wrapped exception and the
                        // second holds the caller's contextInfo.
                        LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, exception.Message, severity, category, trackInfo, new DORRITIXLogClientExceptionContainer(exception));
                    Emit(ref logItem);

                    logItem = new LogWriter.LogItem(Identifier, exception.Message, severity, category, trackInfo, contextInfo);
                    Emit(ref logItem);
                }
                catch (SystemException e)
                {
                    OnWriteException(e);
                }
        }

        public virtual void Write(string message, Exception exception)
        {
                try
                {
                        LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, message, DefaultSeverity, DefaultCategory, DefaultTrackInfo, new DORRITIXLogClientExceptionContainer(exception));
                    Emit(ref logItem);
                }
                catch (SystemException e)
                {
                    OnWriteException(e);
                }
        }

        public virtual void Write(SeverityLevel severity, string message, Exception exception)
        {
                try
                {
                        LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, message, severity, DefaultCategory, DefaultTrackInfo, new DORRITIXLogClientExceptionContainer(exception));
                    Emit(ref logItem);
                }
                catch (SystemException e)
                {
                    OnWriteException(e);
                }
        }

        public virtual void Write(string category, SeverityLevel severity, string message, Exception exception)
        {
                try
                {
                        LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, message, severity, category, DefaultTrackInfo, new DORRITIXLogClientExceptionContainer(exception));
                    Emit(ref logItem);
                }
                catch (SystemException e)
                {
                    OnWriteException(e);
                }
        }

        public virtual void Write(string category, long trackInfo, SeverityLevel severity, string message, Exception exception)
        {
                try
                {
                        LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, message, severity, category, trackInfo, new DORRITIXLogClientExceptionContainer(exception));
                    Emit(ref logItem);
                }
                catch (SystemException e)
                {
                    OnWriteException(e);
                }
        }

        public virtual void Write(string category, long trackInfo, object contextInfo, SeverityLevel severity, string message, Exception exception)
        {
                try
                {
                        LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, message, severity, category, trackInfo, new DORRITIXLogClientExceptionContainer(exception));
                    Emit(ref logItem);

                    logItem = new LogWriter.LogItem(Identifier, message, severity, category, trackInfo, contextInfo);
                    Emit(ref logItem);
                }
                catch (SystemException e)
                {
                    OnWriteException(e);
                }
        }

        #endregion Exception overloads

        #region Dump overloads

        public virtual void Dump(string message)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, ToData(message), DefaultSeverity, DefaultCategory, DefaultTrackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Dump(SeverityLevel severity, string message)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, ToData(message), severity, DefaultCategory, DefaultTrackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Dump(string category, SeverityLevel severity, string message)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, ToData(message), severity, category, DefaultTrackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Dump(string category, long trackInfo, SeverityLevel severity, string message)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, ToData(message), severity, category, trackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Dump(string category, long trackInfo, object contextInfo, SeverityLevel severity, string message)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, ToData(message), severity, category, trackInfo, contextInfo);
            Emit(ref logItem);
        }

        public virtual void Dump(byte[] data)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, ToData(data), DefaultSeverity, DefaultCategory, DefaultTrackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Dump(SeverityLevel severity, byte[] data)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, ToData(data), severity, DefaultCategory, DefaultTrackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Dump(string category, SeverityLevel severity, byte[] data)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, ToData(data), severity, category, DefaultTrackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Dump(string category, long trackInfo, SeverityLevel severity, byte[] data)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, ToData(data), severity, category, trackInfo, DefaultContextInfo);
            Emit(ref logItem);
        }

        public virtual void Dump(string category, long trackInfo, object contextInfo, SeverityLevel severity, byte[] data)
        {
            LogWriter.LogItem logItem = new LogWriter.LogItem(Identifier, ToData(data), severity, category, trackInfo, contextInfo);
            Emit(ref logItem);
        }

        /// <summary>
        /// A null string becomes an empty string, so only the quotes and, if enabled, the size
        /// suffix are produced.
        /// </summary>
        protected virtual string ToData(string data)
        {
            if (data == null)
                data = string.Empty;
            return ToData(DumpEncoding.GetBytes(data));
        }

        /// <summary>
        /// Renders bytes between double quotes. Printable bytes are cast straight to char, so each
        /// byte maps to the char with the same code point, without decoding through DumpEncoding.
        /// Control bytes, or every byte when DumpFullHexadecimal is set, go through DumpByteFormat.
        /// With the defaults, the bytes 0x41 0x0A give "A[0A]" inside the quotes.
        /// </summary>
        protected virtual string ToData(byte[] data)
        {
            if (data == null)
                data = new byte[] { };

            StringBuilder resultBuilder = new StringBuilder("\"");

            if (data.Length > DumpMaxBytes)
            {
                // Integer division. With DumpMaxBytes 64 and 100 bytes of data, indexes 0 to 31
                // are shown, then "...", then indexes 68 to 99. An odd maximum such as 65 still
                // shows 32 bytes on each side.
                int half = DumpMaxBytes / 2;

                for (int j = 0; j < half; j++)
                    if (DumpFullHexadecimal || IsControl(data[j]))
                        resultBuilder.AppendFormat(CultureInfo.InvariantCulture, DumpByteFormat, data[j]);
                    else
                        resultBuilder.Append((char)data[j]);
                resultBuilder.Append("...");

                // Starting at data.Length - half keeps the tail the same length as the head.
                // Because this branch runs only when the length exceeds DumpMaxBytes, the head and
                // tail do not overlap.
                for (int j = data.Length - half; j < data.Length; j++)
                    if (DumpFullHexadecimal || IsControl(data[j]))
                        resultBuilder.AppendFormat(CultureInfo.InvariantCulture, DumpByteFormat, data[j]);
                    else
                        resultBuilder.Append((char)data[j]);
            }
            else
                foreach (byte b in data)
                    if (DumpFullHexadecimal || IsControl(b))
                        resultBuilder.AppendFormat(CultureInfo.InvariantCulture, DumpByteFormat, b);
                    else
                        resultBuilder.Append((char)b);
            resultBuilder.Append('"');

            // The suffix reports data.Length, the full size before truncation, not the number of
            // bytes shown.
            if (DumpAppendDataSize)
                resultBuilder.AppendFormat(CultureInfo.InvariantCulture, " ({0})", new ByteVolume(data.Length).ToString("S$"));

            return resultBuilder.ToString();
        }

        /// <summary>
        /// char.IsControl is true for U+0000 to U+001F and U+007F to U+009F, so by default those
        /// byte values are shown in hexadecimal.
        /// </summary>
        protected virtual bool IsControl(byte character)
        {
            return char.IsControl((char)character);
        }

        #endregion Dump overloads

        #endregion Write log items to the log writers

        #region Private and internal methods

        /// <summary>
        /// Callers hold logWriters.SyncRoot, and AddWriter calls this only when the list goes from
        /// empty to one writer.
        /// </summary>
        private static void CreateConsumer()
        {
            consumerThread = new Thread(new ThreadStart(Consumer));
            // Both events are reset before the thread starts. Otherwise an abort still set from an
            // earlier consumer would end the new thread at once, and a stale alive signal would
            // let WaitOne return before the new thread runs.
            consumerThreadAlive.Reset();
            onAbort.Reset();
            consumerThread.Name = new MethodReflection().OwnerObjectFullName + ".Consumer";
            consumerThread.Start();
            // Blocks until the consumer has started its loop. Only then is the priority lowered,
            // and Emit's alive check succeeds from then on.
            consumerThreadAlive.WaitOne();
            consumerThread.Priority = ThreadPriority.Lowest;
        }

        /// <summary>
        /// The type lock is re-entrant, so this can be called from Dispose and RemoveWriter, which
        /// already hold it.
        /// </summary>
        private static void RemoveConsumer()
        {
            lock (typeof(Logger))
            {
                if (consumerThread != null)
                {
                    // WaitAny reports the lowest signaled index, and onAbort is index 0, so the
                    // consumer stops even when new items are pending. Items still queued stay in
                    // the queue unwritten.
                    onAbort.Set();
                    // Join waits for the consumer to leave. While a caller holds
                    // logWriters.SyncRoot, the consumer's TryEnter times out after 10 ms and the
                    // consumer loops back to see the abort, so the two threads do not block each
                    // other.
                    consumerThread.Join();
                    consumerThread = null;
                }
            }
        }

        /// <summary>
        /// All Write, Format and Dump paths end here. The item is checked against the queue limit,
        /// stamped with Persist, enqueued and signalled; the actual writing happens later on the
        /// consumer thread.
        /// </summary>
        private void Emit(ref LogWriter.LogItem logItem)
        {
            if (enabled)
            {
                bool autoSyncCopy;
                // The value is copied so that the finally block exits the monitor only when it was
                // entered, even if AutoSync changes during the call. The monitor lets only one
                // synced caller wait on onLogItemWritten at a time.
                if (autoSyncCopy = AutoSync)
                    Monitor.Enter(onLogItemWritten);
                try
                {
                    // One snapshot drives both the priority choice and the limit test, although
                    // other threads may change the real count in between.
                    int logItemQueueCount = logItemQueue.Count;

                    // The consumer priority is raised in steps as the queue grows past 32, 256,
                    // 1024 and 4096 items. For example, with 300 items queued and the consumer at
                    // Lowest, the first two tests fail and the priority is set to Normal.
                    if (consumerThread != null && consumerThreadAlive.WaitOne(0, false))
                    {
                        ThreadPriority priority = consumerThread.Priority;
                        if (logItemQueueCount < 32 && priority != ThreadPriority.Lowest)
                            consumerThread.Priority = ThreadPriority.Lowest;
                        else if (logItemQueueCount < 256 && priority != ThreadPriority.BelowNormal)
                            consumerThread.Priority = ThreadPriority.BelowNormal;
                        else if (logItemQueueCount < 1024 && priority != ThreadPriority.Normal)
                            consumerThread.Priority = ThreadPriority.Normal;
                        else if (logItemQueueCount < 4096 && priority != ThreadPriority.AboveNormal)
                            consumerThread.Priority = ThreadPriority.AboveNormal;
                        else if (priority != ThreadPriority.Highest)
                            consumerThread.Priority = ThreadPriority.Highest;
                    }

                    lock (typeof(Logger))
                    {
                        // Items whose ContextInfo is this logger may exceed the limit by up to 16
                        // more slots; all other items are dropped at the limit. With the default
                        // limit of 131072, an ordinary item is dropped from 131072 queued items
                        // onwards, and such an item from 131088 onwards.
                        if (logItemQueueCount >= MaxLogItemQueueSize && (logItem.ContextInfo != this || logItemQueueCount >= MaxLogItemQueueSize + 16))
                        {
                            // The overrun notice goes through OnWriteException, which writes again
                            // from inside this lock; the lock is re-entrant. That nested item
                            // meets the same full queue with overrunNotified already true, so it
                            // is dropped. With EnableLogException on, the notice reaches the
                            // caller as a LoggerException.
                            if (!overrunNotified)
                            {
                                overrunNotified = true;
                                OnWriteException(new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The log queue size reached the limit of {0} items, some of the next log messages will be missed", MaxLogItemQueueSize)));
                            }
                            return;
                        }

                        // An empty queue ends the overrun episode, so a later overrun produces a
                        // new notice.
                        if (logItemQueueCount == 0)
                            overrunNotified = false;

                        // Keeps a high-water mark that counts the item about to be added. If 5
                        // items are queued and the mark is 5, it becomes 6.
                        if (logItemQueue.Count >= maxLogItemQueueCount)
                            maxLogItemQueueCount = logItemQueue.Count + 1;

                        // Persist is stamped here on the caller's thread, so the item keeps the
                        // setting in force at write time.
                        logItem.Persist = Persist;
                    }

                    logItemQueue.Enqueue(logItem);
                    onNewLogItem.Set();
                }
                finally
                {
                    if (autoSyncCopy)
                    {
                        // Waits at most 100 ms for the consumer to finish an item. The signal
                        // comes from whichever item it finished, not necessarily this one, and on
                        // timeout the call continues anyway.
                        onLogItemWritten.WaitOne(100, false);
                        Monitor.Exit(onLogItemWritten);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the background thread created by CreateConsumer, and is the only code that
        /// passes items to the writers.
        /// </summary>
        private static void Consumer()
        {
            try
            {
                try
                {
                    consumerThreadAlive.Set();

                    WaitHandle[] handles = new WaitHandle[] { onAbort, onNewLogItem };
                    // WaitAny returns 0 for onAbort, which ends the loop, and 1 for a new item.
                    // The writer list is entered with a 10 ms timeout, so that RemoveWriter or
                    // RemoveConsumer holding it cannot block the consumer forever.
                    while (WaitHandle.WaitAny(handles) != 0)
                        if (Monitor.TryEnter(logWriters.SyncRoot, 10))
                        {
                            // Tracks the warning containers created during this pass only. It is
                            // used to stop a warning about a warning from being queued again.
                            List<object> writerWarnings = new List<object>();
                            while (logItemQueue.Count > 0)
                            {
                                // The loop keeps draining items that arrive while it runs,
                                // including the warnings it enqueues itself, until the queue is
                                // empty.
                                LogWriter.LogItem logItem = (LogWriter.LogItem)logItemQueue.Dequeue();
                                // Writers receive each item in list order, which is descending
                                // Priority. Writers that are disabled or unhealthy skip the item,
                                // and they do not get it later.
                                foreach (LogWriter logWriter in logWriters)
                                    if (logWriter.Enabled && logWriter.Healthy)
                                        try
                                        {
                                            logWriter.Write(ref logItem);
                                        }
                                        catch (LogWriterException logWriterException)
                                        {
                                            // Soft writer exceptions are dropped, as are those
                                            // raised while writing a warning made here. Other
                                            // LogWriterExceptions, and any other exception type,
                                            // become Warning items enqueued directly, bypassing
                                            // Emit: no queue limit, no Persist copy and no
                                            // AutoSync. They are picked up by this same drain
                                            // loop.
                                            if (logWriterException.Severity != LogWriterException.ExceptionSeverity.Soft && !writerWarnings.Contains(logItem.ContextInfo))
                                            {
                                                DORRITIXLogClientExceptionContainer warningContainer = new DORRITIXLogClientExceptionContainer(logWriterException);
                                                writerWarnings.Add(warningContainer);
                                                logItemQueue.Enqueue(new LogWriter.LogItem(logItem.LoggerId, logWriterException.Message, SeverityLevel.Warning, "LogWriterException", 0, warningContainer));
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            // A writer that throws anything other than
                                            // LogWriterException is marked unhealthy and receives
                                            // no further items until something sets Healthy back.
                                            logWriter.Healthy = false;
                                            logItemQueue.Enqueue(new LogWriter.LogItem(logItem.LoggerId, string.Format(CultureInfo.InvariantCulture, "The log writer \"{0}\" throwed an unhandled exception ({1})", logWriter.GetType().Name, e.Message), SeverityLevel.Warning, "LogWriterException", 0, new DORRITIXLogClientExceptionContainer(e)));
                                        }
                                // Raised once per item, after all writers have had it, for
                                // AutoSync callers waiting in Emit.
                                onLogItemWritten.Set();
                            }
                            Monitor.Exit(logWriters.SyncRoot);
                        }
                        else
                            // Ensure no other notification is missed
                            onNewLogItem.Set();
                }
                catch (Exception e)
                {
                    // When EnableLogException is off, the failure is swallowed and the thread
                    // simply ends. When it is on, the LoggerException is thrown on the consumer
                    // thread itself, not to any caller.
                    if (enableLogException)
                        throw new LoggerException("The log item consumer thread catched an unhandled exception", e);
                }
            }
            finally
            {
                // Runs on every exit path, so Emit and Flush stop treating the thread as alive
                // once the loop has ended.
                consumerThreadAlive.Reset();
            }
        }

        /// <summary>
        /// The message names the format text when one is given. With format "{0} {1}", one argument
        /// and Identifier 0, it reads: Logger.Write (Identifier = 0) failed to write the formatted
        /// log item (format string "{0} {1}" : the exception's message).
        /// </summary>
        private void OnWriteException(string format, SystemException exception)
        {
            string exceptionMessage = (string.IsNullOrEmpty(format)) ?
                string.Format(CultureInfo.InvariantCulture, "Logger.Write (Identifier = {1}) failed to write the log item ({0})", exception.Message, Identifier) :
                string.Format(CultureInfo.InvariantCulture, "Logger.Write (Identifier = {2}) failed to write the formatted log item (format string \"{0}\" : {1})", format, exception.Message, Identifier);

            // The failure is first queued as a Warning in the "LoggerException" category with
            // track info 0, so writers see it even when no exception is thrown.
            Write("LoggerException", 0, new DORRITIXLogClientExceptionContainer(exception), SeverityLevel.Warning, exceptionMessage);

            // Throwing happens after the warning has been queued. Callers therefore see the
            // LoggerException only when EnableLogException is true.
            if (EnableLogException)
                throw new LoggerException(exceptionMessage, exception);
        }

        private void OnWriteException(SystemException e)
        {
            OnWriteException(null, e);
        }

        /// <summary>
        /// Lets other code queue a prebuilt item through the normal path, with the enabled check,
        /// queue limit, Persist stamp and AutoSync wait.
        /// </summary>
        internal void Write(ref LogWriter.LogItem logItem)
        {
            Emit(ref logItem);
        }

        #endregion Private and internal methods

        #region Static utility methods

        /// <summary>
        /// Equals is not overridden, so dictionary lookups still compare by reference. The random
        /// value only spreads keys across buckets.
        /// </summary>
        public override int GetHashCode()
        {
            return randomaticIdentifier;
        }

        /// <summary>
        /// Flushes the logItemQueue
        /// </summary>
        public static void Flush(int millisecondsTimeout, int millisecondsWait)
        {
            // Does nothing unless a live consumer exists. With Flush(1000, 200), it first sleeps
            // 200 ms, then polls for at most the remaining 800 ms.
            lock (typeof(Logger))
                if (consumerThread != null && consumerThreadAlive.WaitOne(0, false))
                {
                    // The initial wait runs only when it is positive and shorter than a finite
                    // timeout. A wait that is equal to or longer than the timeout is skipped
                    // completely.
                    if (millisecondsWait > 0 &&
                        (millisecondsWait < millisecondsTimeout || millisecondsTimeout == Timeout.Infinite))
                    {
                        if (millisecondsTimeout != Timeout.Infinite)
                            millisecondsTimeout -= millisecondsWait;
                        Thread.Sleep(millisecondsWait);
                    }

                    // Priority is raised to Highest while waiting and restored afterwards, but
                    // only if the thread is still alive.
                    ThreadPriority consumerPriority = consumerThread.Priority;
                    consumerThread.Priority = ThreadPriority.Highest;

                    Chrono duration = new Chrono();
                    // Stops when the queue is empty, when the consumer stops, or when the Chrono's
                    // TotalMilliseconds reaches the timeout. An empty queue means every item has
                    // been dequeued, while the last one may still be going to the writers.
                    while (logItemQueue.Count > 0 && consumerThread != null && consumerThreadAlive.WaitOne(0, false) && (millisecondsTimeout == Timeout.Infinite || duration.TotalMilliseconds < (uint)millisecondsTimeout))
                    {
                        // The type lock is released during each 100 ms sleep so that Emit, the
                        // properties and RemoveConsumer can run while Flush waits.
                        Monitor.Exit(typeof(Logger));
                        Thread.Sleep(100);
                        Monitor.Enter(typeof(Logger));
                    }

                    if (consumerThreadAlive.WaitOne(0, false))
                        consumerThread.Priority = consumerPriority;
                }
        }

        /// <summary>
        /// Flushes the logItemQueue
        /// </summary>
        public static void Flush()
        {
            // Waits without a time limit until the queue is empty or the consumer stops.
            Flush(Timeout.Infinite, 0);
        }

        /// <summary>
        /// Flushes the logItemQueue
        /// </summary>
        public static void Flush(int millisecondsWait)
        {
            Flush(Timeout.Infinite, millisecondsWait);
        }

        /// <summary>
        /// Null and already-registered writers are ignored. The consumer is started only when the
        /// list goes from empty to one writer, so after Abort, adding a writer to a non-empty list
        /// does not restart it.
        /// </summary>
        public static void AddWriter(LogWriter logWriter)
        {
            lock (logWriters.SyncRoot)
                if (logWriter != null && logWriters.IndexOf(logWriter) < 0)
                {
                    // Finds the index of the first writer with a lower Priority, so the new writer
                    // goes after all writers of equal or higher Priority. With priorities 5, 3, 3,
                    // 1, a new writer of Priority 3 is inserted at index 3.
                    int numWriters = 0;
                    foreach (LogWriter alreadyPresentWriter in logWriters)
                    {
                        if (logWriter.Priority > alreadyPresentWriter.Priority)
                            break;
                        else
                            numWriters++;
                    }

                    logWriters.Insert(numWriters, logWriter);
                    if (logWriters.Count == 1)
                        CreateConsumer();
                }
        }

        public static void RemoveWriter(LogWriter logWriter)
        {
            // Takes the locks in the same order as Dispose, typeof(Logger) before SyncRoot, so the
            // two cannot deadlock each other.
            lock (typeof(Logger))
            lock (logWriters.SyncRoot)
            {
                logWriters.Remove(logWriter);
                // Once the last writer is removed the consumer is stopped without a flush, and any
                // queued items stay in the queue.
                if (logWriters.Count == 0)
                    RemoveConsumer();
            }
        }

        public static void RemoveWriter()
        {
            lock (typeof(Logger))
            lock (logWriters.SyncRoot)
            {
                logWriters.Clear();
                // Clears every writer and stops the consumer, even if no consumer is running.
                RemoveConsumer();
            }
        }

        /// <summary>
        /// Matches the exact runtime type, so a subclass of writerType is not found. Returns the
        /// first match in priority order, or null.
        /// </summary>
        public static object GetWriter(Type writerType)
        {
            lock (logWriters.SyncRoot)
                foreach (LogWriter logWriter in logWriters)
                    if (logWriter.GetType() == writerType)
                        return logWriter;
            return null;
        }

        /// <summary>
        /// Returns the first writer in priority order whose Name equals name, or null when none
        /// does.
        /// </summary>
        public static object GetWriter(string name)
        {
            lock (logWriters.SyncRoot)
                foreach (LogWriter logWriter in logWriters)
                    if (logWriter.Name == name)
                        return logWriter;
            return null;
        }

        public static void Abort()
        {
            // Unlike Dispose, this does not flush first and does not remove writers. Queued items
            // are left in the queue.
            RemoveConsumer();
        }

        public static string GetInstantiationInfo(Logger logger)
        {
            // Returns null for a null logger or for one that is not registered, such as a disposed
            // instance or a clone. Returns "N/A" when tracing was off at construction.
            string instanciationInfo = null;
            if (logger != null)
                lock (instantiatedLoggers)
                    instantiatedLoggers.TryGetValue(logger, out instanciationInfo);
            return instanciationInfo;
        }

        #endregion Static utility methods
    }

#pragma warning restore 1591 // Unsuppress warnings about comments not in correct XML syntax

}
