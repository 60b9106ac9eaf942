using System;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using System.Diagnostics;

namespace DORRITIX.Software.SystemTools.Log
{
	/// <summary>
	/// Writes log items to the Windows event log.
	/// </summary>
	public class EventLogWriter : SimpleTextWriter, IDisposable
	{
		//Windows event viewer framework is implemented in .Net framework by the EventLog class
		//The WinEventViewer is the facade of the framework
		//This class allows to use easily the framework

		//Default settings for the constructor
		private const string defaultLogName = "Application";
		private const string defaultSource = "DORRITIXLog";
		private const string defaultMachineName = ".";

		//The event log 
		private EventLog eventLog;

		//Event id mapping
		public enum EventIdMapping { Writer, LoggerId, CallingThreadId, Severity, Category, TrackInfo, ContextInfo };

		//Severity equivalence
		private EventLogEntryType[] severityEquivalence = new EventLogEntryType[]{
																					  EventLogEntryType.Information, //Debug, 
																					  EventLogEntryType.Information, //Notice,
																					  EventLogEntryType.Warning, //Warning,
																					  EventLogEntryType.Warning, //MinorError,
																					  EventLogEntryType.Error, //MajorError
																					  EventLogEntryType.Error, //Critical
                                                                                      EventLogEntryType.Information,//InfoGeneral
																				  };

		//Event Id mapping
		private EventIdMapping eventIdMapper = EventIdMapping.LoggerId;

		//Default event id
		int defaultEventId = 0;
		short defaultCategory = 0;

		//The categories accepted on the log
        string acceptCategory = "EventLog";

		//Should we store rawData
		bool storeContextInfoInRawData = true;

		//Header and footer
		string header = string.Empty;
		string footer = string.Empty;

		//Should we include persistant log items
		bool includePersistantLogItems = false;

		///<summary>Default constructor</summary>
		public EventLogWriter() : this(defaultSource, defaultLogName, defaultMachineName) {}

		///<summary>Constructor with custom source</summary>
		public EventLogWriter(string source) : this(source, defaultLogName, defaultMachineName) {}

		///<summary>Constructor with custom source and logName</summary>
		public EventLogWriter(string source, string logName) : this(source, logName, defaultMachineName) {}

		///<summary>Constructeur principal :
		///- source : the source name by which the application is identified on the local computer.
		///- logName : the name of the log the source's entries are written to. "Application" is used if no log name is provided.
		///- machineName : the name of the computer on which to read or write events</summary>
		public EventLogWriter(string source, string logName, string machineName)
		{
			//Severity config
			this.MinimalSeverity = SeverityLevel.Error;

			//Some settings
			this.ShowDate = false;
			// MinimalSeverity is Error here, so lower-severity items reach the event log only
			// through the AcceptCategory match in ShouldWrite.
			this.ShowTime = false;
			this.ShowContextInfo = false;

			// Line breaks are used as the separator. IsControl exempts '\r' and '\n', so these
			// breaks are not treated as control characters.
			this.Separator = "\r\n";

			//To have a nice display on event viewer
			this.SeverityFormat = "{0}";
            			
			//Creating the LogEvent representation
			this.eventLog = new EventLog(logName == null || logName.Length == 0 ? defaultLogName : logName, machineName == null || machineName.Length == 0 ? defaultMachineName : machineName, source == null || source.Length == 0 ? defaultSource : source);
		}

		///<summary>Disposing of the object</summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		///<summary>Dispose partial</summary>
		protected virtual void Dispose(bool disposing)
		{
			// The EventLog is released only on the explicit Dispose path. The finalizer passes
			// false because other managed objects may already be finalized at that point.
			if(disposing && eventLog!=null)
			{
				eventLog.Dispose();
				eventLog = null;
			}
		}

		///<summary>The finalizer</summary>
		~EventLogWriter()
		{
			Dispose(false);
		}

        ///<summary>The categories accepted on the log</summary>
        public string AcceptCategory
        {
            get
            {
                lock (this)
                {
                    return this.acceptCategory;
                }
            }
            set
            {
                lock (this)
                {
                    this.acceptCategory = value;
                }
            }
        }

		///<summary>The event log</summary>
		public EventLog EventLog
		{
			get
			{
				lock(this)
				{
					return eventLog;
				}
			}
			set
			{
				lock(this)
				{
					eventLog = value;
				}
			}
		}

		///<summary>The way the LoggerId is mapped to the Windows EventId</summary>
		public EventIdMapping EventIdMapper
		{
			get
			{
				lock(this)
				{
					return eventIdMapper;
				}
			}
			set
			{
				lock(this)
				{
					eventIdMapper = value;
				}
			}
		}

		///<summary>Should we store the Context Info in raw data</summary>
		public bool StoreContextInfoInRawData
		{
			get
			{
				lock(this)
				{
					return storeContextInfoInRawData;
				}
			}
			set
			{
				lock(this)
				{
					storeContextInfoInRawData = value;
				}
			}
		}

		///<summary>The text written before each entry</summary>
		public string Header
		{
			get
			{
				lock(this)
				{
					return header;
				}
			}
			set
			{
				lock(this)
				{
					header = value;
				}
			}
		}

		///<summary>The text written after each entry</summary>
		public string Footer
		{
			get
			{
				lock(this)
				{
					return footer;
				}
			}
			set
			{
				lock(this)
				{
					footer = value;
				}
			}
		}

		///<summary>The default event Id</summary>
		public int DefaultEventId
		{
			get
			{
				lock(this)
				{
					return defaultEventId;
				}
			}
			set
			{
				lock(this)
				{
					defaultEventId = value;
				}
			}
		}

		///<summary>The default category</summary>
		public short DefaultCategory
		{
			get
			{
				lock(this)
				{
					return defaultCategory;
				}
			}
			set
			{
				lock(this)
				{
					defaultCategory = value;
				}
			}
		}

		///<summary>Should we include persistant log items</summary>
		public bool IncludePersistantLogItems
		{
			get
			{
				lock(this)
				{
					return includePersistantLogItems;
				}
			}
			set
			{
				lock(this)
				{
					includePersistantLogItems = value;
				}
			}
		}

		///<summary>Indexer on the equivalence array beetween severity and equivalence windows event log entry type</summary>
		public EventLogEntryType this[SeverityLevel severity]
		{
			get
			{
				lock(this)
				{
					// The severity's integer value is the array index. The array holds seven
					// entries in order from Debug to InfoGeneral, and any other value throws
					// IndexOutOfRangeException.
					return severityEquivalence[(int)severity];
				}
			}
			set
			{
				lock(this)
				{
					severityEquivalence[(int)severity] = value;
				}
			}
		}

		///<summary>Explain how we detect if we should write </summary>
		protected override bool ShouldWrite(ref LogItem logItem)
		{
			// The category match is an exact, case-sensitive string comparison. It lets an item
			// through even when the base severity filter rejects it.
			return base.ShouldWrite(ref logItem) || logItem.Category == this.AcceptCategory;
		}

		///<summary>Convert a log item into a string</summary>
		protected string LogItemToString(ref LogItem logItem)
		{
			try
			{
				StringBuilder strBuilder = new StringBuilder();

				//Header
				strBuilder.Append(Header);

				//Date and time
				if(ShowDate)
				{
					strBuilder.Append(logItem.TimeStamp.ToString(DateFormat, CultureInfo.InvariantCulture));
					strBuilder.Append(this.Separator);
				}
				if(ShowTime)
				{
					strBuilder.Append(logItem.TimeStamp.ToString(TimeFormat, CultureInfo.InvariantCulture));
					strBuilder.Append(this.Separator);
				}

				//Displaying the calling thread id
				if(ShowCallingThreadId)
				{
					strBuilder.AppendFormat(IntFormat, logItem.CallingThreadId);
					strBuilder.Append(this.Separator);
				}

				//Displaying the logger id
				if(ShowLoggerId)
				{
					strBuilder.AppendFormat(IntFormat, logItem.LoggerId);
					strBuilder.Append(this.Separator);
				}

				//Displaying the track info
				if(ShowTrackInfo)
				{
					strBuilder.AppendFormat(LongFormat, logItem.TrackInfo);
					strBuilder.Append(this.Separator);
				}

				//Displaying the severity
				if(ShowSeverity)
				{
					strBuilder.AppendFormat(this.SeverityFormat, logItem.Severity);
					strBuilder.Append(this.Separator);
				}

				//Displaying the calling thread name
				if(logItem.CallingThreadName != null && logItem.CallingThreadName.Length > 0 && ShowCallingThreadName)
				{
					strBuilder.AppendFormat(logItem.CallingThreadName);
					strBuilder.Append(this.Separator);
				}

				//Displaying the category
				if(logItem.Category != null && logItem.Category.Length > 0 && ShowCategory)
				{
					strBuilder.Append(logItem.Category);
					strBuilder.Append(this.Separator);
				}

				//Including persistant log items
				if(IncludePersistantLogItems)
				{
					// The persistent lines are enumerated under the list's SyncRoot. Each is
					// followed by the separator and comes before the message.
					lock(this.PersistantLogItems.SyncRoot)
					{
						foreach(string item in this.PersistantLogItems)
						{
							strBuilder.Append(item);
							strBuilder.Append(this.Separator);
						}
					}
				}

				//The message
				strBuilder.Append(logItem.Message);
        
				//Displaying the context info
				if(logItem.ContextInfo != null && ShowContextInfo)
				{
					string xml = ToXml(logItem.ContextInfo);
					// The separator is added only when both the message and the XML are non-empty,
					// so an entry never starts or ends with a bare break.
					if(xml.Length != 0 && logItem.Message != null && logItem.Message.Length != 0)
                        strBuilder.Append(this.Separator);
					strBuilder.Append(xml);
				}

				//Footer
				strBuilder.Append(Footer);

				//Standardizing the output representation
				string res = (StandardizeOutput(strBuilder)).ToString();
            
				return res;
			}
			catch(LogWriterException)
			{
				throw;
			}
			catch(Exception ex)
			{
				throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High, "Error formatting the log item to string", ex);
			}
		}

		///<summary>Write the log item</summary>
		protected internal override void Write(ref LogItem logItem)
		{	
	
			try
			{
                // Persistent items bypass the severity and category filter. They are never written
                // as entries; they are only kept for later ones.
                if (ShouldWrite(ref logItem) || logItem.Persist)
                {
                    if (logItem.Persist)
                    {
                        // The line is stored already standardized. It shows up in later entries
                        // only while IncludePersistantLogItems is true.
                        this.PersistantLogItems.Add(StandardizeOutput(new StringBuilder(logItem.Message)).ToString());
                    }
                    else
                    {
                        //Computing the event id
                        ushort eventId;
                        // Each cast to ushort keeps the low 16 bits in an unchecked context, for
                        // example LoggerId 70000 becomes 4464. Context info goes into the raw data
                        // unless it is an int already used as the event id under the ContextInfo
                        // mapping.
                        switch (EventIdMapper)
                        {
                            case EventIdMapping.LoggerId:
                                eventId = (ushort)logItem.LoggerId;
                                break;
                            case EventIdMapping.Writer:
                                eventId = (ushort)DefaultEventId;
                                break;
                            case EventIdMapping.CallingThreadId:
                                eventId = (ushort)logItem.CallingThreadId;
                                break;
                            case EventIdMapping.Category:
                                // A null Category throws here and is wrapped below. The id follows
                                // the runtime's string hash, so it is not a stable number.
                                eventId = (ushort)logItem.Category.GetHashCode();
                                break;
                            case EventIdMapping.ContextInfo:
                                // Only an int context value yields an id, and any other type gives
                                // 0.
                                eventId = (ushort)((logItem.ContextInfo is int) ? (int)logItem.ContextInfo : 0);
                                break;
                            case EventIdMapping.Severity:
                                eventId = (ushort)((int)logItem.Severity);
                                break;
                            case EventIdMapping.TrackInfo:
                                eventId = (ushort)logItem.TrackInfo;
                                break;
                            default:
                                eventId = 0;
                                break;
                        }

                        //Writting the entry to event log
                        if (StoreContextInfoInRawData && logItem.ContextInfo != null && (!(logItem.ContextInfo is int) || EventIdMapper != EventIdMapping.ContextInfo))
                            this.EventLog.WriteEntry(LogItemToString(ref logItem), this[logItem.Severity], eventId, DefaultCategory, ToBinary(logItem.ContextInfo));
                        else
                            this.EventLog.WriteEntry(LogItemToString(ref logItem), this[logItem.Severity], eventId, DefaultCategory);
                    }
                }
			}
			catch(LogWriterException)
			{
				throw;
			}
			catch(Exception ex)
			{
				throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High, "Error writting the log item to Windows log event", ex);
			}
		}

		///<summary>Is the character is a command displayable only in output via MultiLine properties</summary>
		protected override bool IsControl(char character)
		{
			// CR and LF are not reported as controls, so the multi-line entry text keeps its line
			// breaks.
			return base.IsControl(character) && character != '\r' && character != '\n';
		}

		///<summary>Close the log writer</summary>
		public void Close()
		{
			// The log is null after Dispose, so this must not be called after Dispose.
			this.eventLog.Close();
		}

		///<summary>Convert a object to XML</summary>
		protected override string ToXml(object paramObject, bool singleLine)
		{
			// The XML produced by the base class is tagged with UTF-8's web name.
			return LogWriter.SetEncoding(base.ToXml (paramObject, singleLine), System.Text.Encoding.UTF8.WebName);
		}
	}
}
