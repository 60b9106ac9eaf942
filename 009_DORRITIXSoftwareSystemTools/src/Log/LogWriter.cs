using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace DORRITIX.Software.SystemTools.Log
{
    /// <summary>
    /// Base class of the log writers. The logger's consumer thread hands each queued
    /// <see cref="LogItem">log item</see> to <see cref="Write"/> of every enabled and healthy
    /// writer, in descending <see cref="Priority"/>.
    /// </summary>
    public abstract class LogWriter
    {
        #region Log item

        /// <summary>
        /// One message, as built by the <see cref="Logger"/> in the calling thread and queued for
        /// the writers.
        /// </summary>
        [Serializable]
        public struct LogItem
        {
            /// <summary>
            /// Builds an item stamped with the current time and the calling thread.
            /// </summary>
            public LogItem(int loggerId, string message, SeverityLevel severity, string category, long trackInfo, object contextInfo)
            {
                TimeStamp = DateTime.Now;
                CallingThreadId = GetThreadId();
                CallingThreadName = Thread.CurrentThread.Name;
                LoggerId = loggerId;
                Message = message;
                Severity = severity;
                Category = category;
                TrackInfo = trackInfo;
                ContextInfo = contextInfo;
                Persist = false;
            }

            /// <summary>Local time at which the item was built.</summary>
            public DateTime TimeStamp { get; private set; }

            /// <summary>Managed id of the thread that built the item.</summary>
            public int CallingThreadId { get; private set; }

            /// <summary>Name of the thread that built the item, null when it has none.</summary>
            public string CallingThreadName { get; private set; }

            /// <summary>Identifier of the logger that built the item.</summary>
            public int LoggerId { get; private set; }

            /// <summary>The message text.</summary>
            public string Message { get; private set; }

            /// <summary>The severity.</summary>
            public SeverityLevel Severity { get; private set; }

            /// <summary>The category, may be null or empty.</summary>
            public string Category { get; set; }

            /// <summary>A number the caller uses to follow one job through the log.</summary>
            public long TrackInfo { get; private set; }

            /// <summary>An object attached to the message, may be null.</summary>
            public object ContextInfo { get; set; }

            /// <summary>Persistent items are kept by the writers that gather them for later items.</summary>
            public bool Persist { get; set; }

            /// <summary>
            /// Returns the managed id of the current thread.
            /// </summary>
            public static int GetThreadId()
            {
                return Thread.CurrentThread.ManagedThreadId;
            }
        }

        #endregion Log item

        #region Private fields

        /// <summary>
        /// Length of the longest severity name, so that text writers can pad severities to one width.
        /// </summary>
        protected static readonly int MaxSeverityStringLength = GetMaxSeverityStringLength();

        private string name;
        private int priority;
        private int maxFaults;
        private int faults;
        private SeverityLevel minimalSeverity = SeverityLevel.DebugError;
        private bool[] severityEnabled = { true, true, true, true, true, true, true };
        private bool enabled = true;
        private bool healthy = true;

        #endregion Private fields

        /// <summary>
        /// Initializes the writer, named after its type.
        /// </summary>
        protected LogWriter()
        {
            name = GetType().FullName;
        }

        #region Properties

        /// <summary>
        /// The name by which <see cref="Logger.GetWriter(string)"/> finds the writer.
        /// </summary>
        public string Name
        {
            get { lock (this) return name; }
            set { lock (this) name = value; }
        }

        /// <summary>
        /// Writers with a higher priority are given each item first.
        /// </summary>
        public int Priority
        {
            get { lock (this) return priority; }
            set { lock (this) priority = value; }
        }

        /// <summary>
        /// Number of faults (<see cref="LogWriterException"/>s raised for this writer) after which
        /// the writer is marked unhealthy and given no more items. 0, the default, sets no limit.
        /// </summary>
        public int MaxFaults
        {
            get { lock (this) return maxFaults; }
            set { lock (this) maxFaults = value; }
        }

        /// <summary>
        /// Items below this severity are not written.
        /// </summary>
        public SeverityLevel MinimalSeverity
        {
            get { lock (this) return minimalSeverity; }
            set { lock (this) minimalSeverity = value; }
        }

        /// <summary>
        /// A disabled writer is skipped by the logger.
        /// </summary>
        public bool Enabled
        {
            get { lock (this) return enabled; }
            set { lock (this) enabled = value; }
        }

        /// <summary>
        /// An unhealthy writer is skipped by the logger. The logger marks a writer unhealthy when
        /// it throws anything but a <see cref="LogWriterException"/>.
        /// </summary>
        public bool Healthy
        {
            get { lock (this) return healthy; }
            set { lock (this) healthy = value; }
        }

        /// <summary>
        /// Whether items of the given severity are written (true by default for every severity).
        /// </summary>
        public bool this[SeverityLevel severity]
        {
            get { lock (this) return severityEnabled[(int)severity]; }
            set { lock (this) severityEnabled[(int)severity] = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Writes the log item to the writer's output.
        /// </summary>
        /// <param name="logItem">The <see cref="LogItem">log item</see> that is being written.</param>
        protected internal abstract void Write(ref LogItem logItem);

        /// <summary>
        /// Returns a value indicating whether the writer should process a log item: its severity
        /// is at least <see cref="MinimalSeverity"/> and is not filtered out.
        /// </summary>
        protected virtual bool ShouldWrite(ref LogItem logItem)
        {
            return logItem.Severity >= MinimalSeverity && this[logItem.Severity];
        }

        /// <summary>
        /// Serializes an object to XML on a single line.
        /// </summary>
        protected string ToXml(object paramObject)
        {
            return ToXml(paramObject, true);
        }

        /// <summary>
        /// Serializes an object to XML. An object that the XML serializer does not take is written
        /// as an element named after its type, holding its ToString() text.
        /// </summary>
        protected virtual string ToXml(object paramObject, bool singleLine)
        {
            if (paramObject == null)
                return string.Empty;

            XmlSerializer serializer;
            try
            {
                serializer = new XmlSerializer(paramObject.GetType());
            }
            catch (InvalidOperationException)
            {
                serializer = null;
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = !singleLine;
            using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    if (serializer != null)
                        serializer.Serialize(xmlWriter, paramObject);
                    else
                    {
                        xmlWriter.WriteStartDocument();
                        xmlWriter.WriteElementString(XmlConvert.EncodeLocalName(paramObject.GetType().Name), paramObject.ToString());
                    }
                }
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Serializes an object with the binary formatter.
        /// </summary>
        protected byte[] ToBinary(object paramObject)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, paramObject);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Sets the encoding named in the XML declaration of a document.
        /// </summary>
        /// <param name="xml">The XML document.</param>
        /// <param name="encoding">The encoding's web name, e.g. "utf-8".</param>
        protected static string SetEncoding(string xml, string encoding)
        {
            return Regex.Replace(xml, "^(<\\?xml[^>]*encoding=\")[^\"]*", "${1}" + encoding);
        }

        /// <summary>
        /// Counts a fault of this writer; past <see cref="MaxFaults"/> the writer is unhealthy.
        /// </summary>
        internal void OnFault()
        {
            lock (this)
                if (maxFaults > 0 && ++faults >= maxFaults)
                    healthy = false;
        }

        private static int GetMaxSeverityStringLength()
        {
            int length = 0;
            foreach (string severityName in Enum.GetNames(typeof(SeverityLevel)))
                length = Math.Max(length, severityName.Length);
            return length;
        }

        #endregion Methods
    }
}
