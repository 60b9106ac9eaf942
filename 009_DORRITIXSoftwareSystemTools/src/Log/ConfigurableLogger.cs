/*
 * Builds the process-wide set of log writers from application configuration sections under
 * "DORRITIXLog/" and registers them on the shared Logger writer list. The first instance created
 * while that list is empty reads the "Logger" section for global settings, then one section per
 * writer kind; each enabled section creates a writer, applies its keys and adds it, and if nothing
 * ends up registered a NullWriter placeholder is added. Most values are strings parsed as
 * invariant-culture integers, where 0 means false and any other number true, or as enum names.
 * While reading, the current section and key are kept in two fields so a failure can be reported
 * precisely, and it is thrown only when EnableLogException is set. Writers holding resources are
 * collected in a static list that Dispose empties when no consumer thread is running.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Reflection;

namespace DORRITIX.Software.SystemTools.Log
{
	/// <summary>
	/// Provides a centralized, configurable and easy to use logging facility.
	/// </summary>	
	public class ConfigurableLogger : Logger, IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurableLogger"/> class.
		/// </summary>
		public ConfigurableLogger()
			: this(0)
		{
		}

		/// <summary>
		/// Name of the configuration section being read; kept so a parse failure can be reported
		/// with its location in the LoggerException message.
		/// </summary>
		private string sectionName = string.Empty;
		/// <summary>
		/// Key being read within sectionName. Each lookup assigns it inline, as in
		/// configuration[this.keyName = "Port"], so when an exception is thrown it names the exact
		/// key whose value failed. It is reset to empty at the start of each Configure method so a
		/// failure before the first lookup reports no stale key.
		/// </summary>
		private string keyName = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurableLogger"/> class.
		/// </summary>
		/// <param name="identifier">An integer identifying this instance of the <see cref="ConfigurableLogger"/> class.</param>
		public ConfigurableLogger(int identifier)
			: base(identifier)
		{
			// The lock covers both the emptiness test and the configuration, so two instances
			// constructed concurrently cannot both find the list empty and register every writer
			// twice. AddWriter, called during configuration, takes this same lock again, which is
			// allowed because Monitor locks are re-entrant on the owning thread.
			lock (LogWritersArray.SyncRoot)
			{
				// Configuration runs only while the shared writer list is empty; later instances
				// reuse whatever the first one registered and read no configuration.
				if (LogWritersArray.Count == 0)
					this.ConfigureAll();
				// Reached when no section was enabled, or when configuration failed silently with
				// EnableLogException off. The base AddWriter is called directly, so the
				// placeholder-removal logic of this class's AddWriter does not run.
				if (LogWritersArray.Count == 0)
					Logger.AddWriter(new NullWriter());
			}
		}
		/// <summary>
		/// The finalizer passes false, but Dispose(bool) in this class does the same work either
		/// way, so a collected instance can still dispose the shared writers if ConsumerThread is
		/// null at that moment.
		/// </summary>
		~ConfigurableLogger()
		{
			Dispose(false);
		}

		/// <summary>
		/// Releases resources held by the object.
		/// </summary>
		public void Dispose()
		{
			// Call the overridden Dispose method.
			Dispose(true);
			// Since resources are cleaned up, we can suppress the finalize method.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Set once the shared cleanup step has been attempted; guarded by lock(this) so repeated
		/// or concurrent Dispose calls run the body only once per instance.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// Static and synchronized, so the list is shared by all instances and additions from the
		/// configuration code are thread-safe. Only the console color, TCP, text file, client and
		/// event log writers are added here; the SMTP, console, trace and debug writers are
		/// registered but never placed in this list.
		/// </summary>
		private static ArrayList disposableLogWriters = ArrayList.Synchronized(new ArrayList());

		/// <summary>
		/// Releases resources held by the object.
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> release both managed and unmanaged resources; otherwise, release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Base cleanup runs first and on every call, before the disposed check.
			base.Dispose(disposing);

			lock (this)
			{
				if (!this.disposed)
				{
					// typeof(Logger) is held while ConsumerThread is read and the writers are
					// disposed, so the check and the cleanup form one step for other code locking
					// on the same type.
					lock (typeof(Logger))
					{
						// Cleanup the disposable resources only if we are the sole consumer thread.
						if (ConsumerThread == null)
							lock (disposableLogWriters.SyncRoot)
							{
								// The list is untyped, so each writer is tested for IDisposable
								// and its Dispose is then invoked by name through reflection. When
								// ConsumerThread is not null this block is skipped, yet disposed
								// still becomes true below, so this instance never retries and the
								// writers stay in the list.
								foreach (LogWriter logWriter in disposableLogWriters)
									if (logWriter is IDisposable)
										logWriter.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, logWriter, null);
								// Clearing makes later Dispose calls from other instances find
								// nothing, so each writer is disposed at most once through this
								// path.
								disposableLogWriters.Clear();
							}
					}
					// since we call dispose explicitely, we no longer need the destructor 
					// to run and thus, we call GC.SuppressFinalize(this) in the public Dispose() method
					this.disposed = true;
				}
			}
		}

		/// <summary>
		/// Order matters: ConfigureLogger runs first so that MaxLogItemQueueSize and especially
		/// EnableLogException are set before any writer section is parsed, since every later catch
		/// block consults that flag. Writers are then added in the order listed.
		/// </summary>
		private void ConfigureAll()
		{
			try
			{
				this.ConfigureLogger();
				this.ConfigureDORRITIXLogClientWriter();
				this.ConfigureTcpWriter();
				this.ConfigureSimpleTextFileWriter();
				this.ConfigureConsoleWriter();
				this.ConfigureEventLogWriter();
				this.ConfigureSmtpWriter();
				this.ConfigureConsoleColorWriter();
				this.ConfigureSmtpClientWriter();
				this.ConfigureTraceWriter();
				this.ConfigureDebugWriter();
			}
			catch (LoggerException)
			{
				// Each Configure method catches its own failures, so what reaches here is mostly
				// an exception thrown outside those try blocks, such as a writer constructor in
				// ConfigureDebugWriter, or a LoggerException already built by an inner method. It
				// is rethrown unchanged to keep its section and key text.
				if (EnableLogException)
					throw;
			}
			catch (Exception e)
			{
				// When the flag is off such a failure is swallowed and the Configure calls after
				// it in the try block are skipped. When it is on, the exception is wrapped without
				// section or key, because none is known at this level.
				if (EnableLogException)
					throw new LoggerException("There was an unhandled exception while configuring DORRITIXLog classes", e);
			}
		}

		/// <summary>
		/// Reads the global settings. For example EnableLogException="1" or "7" yields true and "0"
		/// false, while "yes" makes int.Parse throw FormatException, reported as section
		/// "DORRITIXLog/Logger", key "EnableLogException" when the flag is set.
		/// </summary>
		private void ConfigureLogger()
		{
			this.keyName = string.Empty;
			try
			{
				// GetSection returns null when the section is absent, and the as-cast also gives
				// null when the section is not a Hashtable; both cases leave the defaults
				// untouched.
				Hashtable configurationLogger = ConfigurationManager.GetSection(this.sectionName = "DORRITIXLog/Logger") as Hashtable;
				string valueRead;
				if (configurationLogger != null)
				{
					if ((valueRead = configurationLogger[this.keyName = "MaxLogItemQueueSize"] as string) != null)
						Logger.MaxLogItemQueueSize = int.Parse(valueRead, CultureInfo.InvariantCulture);
					if ((valueRead = configurationLogger[this.keyName = "EnableLogException"] as string) != null)
						Logger.EnableLogException = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
					if ((valueRead = configurationLogger[this.keyName = "TraceLoggerInstantiation"] as string) != null)
						Logger.TraceLoggerInstantiation = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
				}
			}
			catch (Exception e)
			{
				// The flag checked here may just have been changed by this same section: with
				// EnableLogException="0" followed by a malformed TraceLoggerInstantiation value,
				// the error is suppressed.
				if (EnableLogException)
					throw new LoggerException(string.Format(CultureInfo.InvariantCulture,
						"There was an unhandled exception while configuring DORRITIXLog classes in section \"{0}\", key \"{1}\"",
						this.sectionName, this.keyName), e);
			}
		}

		/// <summary>
		/// Debug, trace and console writers share ConfigureWriter; the writer object is created
		/// before its section is checked and is simply dropped when the section is missing or
		/// disabled.
		/// </summary>
		private void ConfigureDebugWriter()
		{
			this.ConfigureWriter(new DebugWriter(), "DORRITIXLog/DebugWriter");
		}

		private void ConfigureTraceWriter()
		{
			this.ConfigureWriter(new TraceWriter(), "DORRITIXLog/TraceWriter");
		}

		private void ConfigureConsoleWriter()
		{
			this.ConfigureWriter(new ConsoleWriter(), "DORRITIXLog/ConsoleWriter");
		}

		/// <summary>
		/// Every writer section uses the same gate: the Enabled key must exist and parse to a
		/// nonzero integer; a missing section or missing Enabled key means the writer is not
		/// created at all.
		/// </summary>
		private void ConfigureConsoleColorWriter()
		{
			this.keyName = string.Empty;
			try
			{
				Hashtable configurationConsoleColorWriter = ConfigurationManager.GetSection(this.sectionName = "DORRITIXLog/ConsoleColorWriter") as Hashtable;
				string valueRead;
				ConsoleColorWriter consoleColorWriter;
				if (configurationConsoleColorWriter != null)
					if ((valueRead = configurationConsoleColorWriter[this.keyName = "Enabled"] as string) != null && int.Parse(valueRead, CultureInfo.InvariantCulture) != 0)
					{
						// The writer enters the disposable list before its keys are read, so if a
						// later key fails it is still disposed at cleanup even though AddWriter
						// below is never reached.
						disposableLogWriters.Add(consoleColorWriter = new ConsoleColorWriter());
						// BackGroundColor and SeverityColor values are integers cast to
						// ConsoleColor, not color names; the cast itself accepts any integer.
						if ((valueRead = configurationConsoleColorWriter[this.keyName = "BackGroundColor"] as string) != null)
							consoleColorWriter.SetBackGroundColor((ConsoleColor) int.Parse(valueRead, CultureInfo.InvariantCulture));
						// One optional key per SeverityLevel member, named "SeverityColor."
						// followed by the member's ToString text.
						foreach (SeverityLevel severity in Enum.GetValues(typeof(SeverityLevel)))
							if ((valueRead = configurationConsoleColorWriter[this.keyName = "SeverityColor." + severity.ToString()] as string) != null)
								consoleColorWriter.SetSeverityColor(severity, (ConsoleColor) int.Parse(valueRead, CultureInfo.InvariantCulture));
						// An empty Title is ignored rather than clearing the console title.
						if ((valueRead = configurationConsoleColorWriter[this.keyName = "Title"] as string) != null && valueRead.Length > 0)
							Console.Title = valueRead;
						if ((valueRead = configurationConsoleColorWriter[this.keyName = "WindowHeight"] as string) != null)
						{
							int i = int.Parse(valueRead, CultureInfo.InvariantCulture);
							// Values outside 1..Console.LargestWindowHeight are ignored silently;
							// 0 or a height larger than the screen allows leaves the window height
							// unchanged. Width below follows the same rule with
							// LargestWindowWidth.
							if (i > 0 && i <= Console.LargestWindowHeight)
								Console.WindowHeight = i;
						}
						if ((valueRead = configurationConsoleColorWriter[this.keyName = "WindowWidth"] as string) != null)
						{
							int i = int.Parse(valueRead, CultureInfo.InvariantCulture);
							if (i > 0 && i <= Console.LargestWindowWidth)
								Console.WindowWidth = i;
						}
						if ((valueRead = configurationConsoleColorWriter[this.keyName = "BufferHeight"] as string) != null)
						{
							int i;
							// Buffer sizes are only checked for being positive; any further limit
							// is left to the Console setter, whose exception lands in the catch
							// below with key "BufferHeight" or "BufferWidth".
							if ((i = int.Parse(valueRead, CultureInfo.InvariantCulture)) > 0)
								Console.BufferHeight = i;
						}
						if ((valueRead = configurationConsoleColorWriter[this.keyName = "BufferWidth"] as string) != null)
						{
							int i;
							if ((i = int.Parse(valueRead, CultureInfo.InvariantCulture)) > 0)
								Console.BufferWidth = i;
						}
						// ConfigureSimpleTextWriter calls ConfigureLogWriter itself, so the base
						// writer keys are applied here and again on the next line with the same
						// values.
						this.ConfigureLogWriter(configurationConsoleColorWriter, consoleColorWriter);
						this.ConfigureSimpleTextWriter(configurationConsoleColorWriter, consoleColorWriter);
						// Adding comes last so the writer joins the shared list only once fully
						// configured.
						AddWriter(consoleColorWriter);
					}
			}
			catch (Exception e)
			{
				if (EnableLogException)
					throw new LoggerException(string.Format(CultureInfo.InvariantCulture,
						"There was an unhandled exception while configuring DORRITIXLog classes in section \"{0}\", key \"{1}\"",
						this.sectionName, this.keyName), e);
			}
		}

		/// <summary>
		/// Applies the base writer keys, then the text layout keys. sectionName is not set here, so
		/// a failure is reported under whatever section the caller is reading. Show* flags use the
		/// 0/nonzero rule; Separator and the format strings are taken verbatim, so an empty value
		/// replaces the writer's setting with an empty string.
		/// </summary>
		private void ConfigureSimpleTextWriter(Hashtable configurationSimpleTextWriter, SimpleTextWriter simpleTextWriter)
		{
			this.keyName = string.Empty;
			this.ConfigureLogWriter(configurationSimpleTextWriter, simpleTextWriter);
			try
			{
				string valueRead;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "ShowDate"] as string) != null)
					simpleTextWriter.ShowDate = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "ShowTime"] as string) != null)
					simpleTextWriter.ShowTime = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "ShowSeverity"] as string) != null)
					simpleTextWriter.ShowSeverity = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "ShowCategory"] as string) != null)
					simpleTextWriter.ShowCategory = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "ShowCallingThreadId"] as string) != null)
					simpleTextWriter.ShowCallingThreadId = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "ShowCallingThreadName"] as string) != null)
					simpleTextWriter.ShowCallingThreadName = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "ShowLoggerId"] as string) != null)
					simpleTextWriter.ShowLoggerId = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "ShowTrackInfo"] as string) != null)
					simpleTextWriter.ShowTrackInfo = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "ShowContextInfo"] as string) != null)
					simpleTextWriter.ShowContextInfo = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "Separator"] as string) != null)
					simpleTextWriter.Separator = valueRead;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "SeverityFormat"] as string) != null)
					simpleTextWriter.SeverityFormat = valueRead;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "DateFormat"] as string) != null)
					simpleTextWriter.DateFormat = valueRead;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "TimeFormat"] as string) != null)
					simpleTextWriter.TimeFormat = valueRead;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "ByteFormat"] as string) != null)
					simpleTextWriter.ByteFormat = valueRead;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "IntFormat"] as string) != null)
					simpleTextWriter.IntFormat = valueRead;
				if ((valueRead = configurationSimpleTextWriter[this.keyName = "LongFormat"] as string) != null)
					simpleTextWriter.LongFormat = valueRead;
			}
			catch (Exception e)
			{
				if (EnableLogException)
					throw new LoggerException(string.Format(CultureInfo.InvariantCulture,
						"There was an unhandled exception while configuring DORRITIXLog classes in section \"{0}\", key \"{1}\"",
						this.sectionName, this.keyName), e);
			}
		}

		/// <summary>
		/// The plain file writer and the client writer are read from different sections by the same
		/// method, selected by the flag.
		/// </summary>
		private void ConfigureSimpleTextFileWriter()
		{
			this.ConfigureSimpleTextFileWriter(false);
		}

		private void ConfigureDORRITIXLogClientWriter()
		{
			this.ConfigureSimpleTextFileWriter(true);
		}

		private void ConfigureTcpWriter()
		{
			this.keyName = string.Empty;
			try
			{
				Hashtable configurationTcpWriter = ConfigurationManager.GetSection(this.sectionName = "DORRITIXLog/TcpWriter") as Hashtable;
				string valueRead;
				IPAddress ipAddress;
				int port;
				TcpWriter tcpWriter;
				if (configurationTcpWriter != null)
					if ((valueRead = configurationTcpWriter[this.keyName = "Enabled"] as string) != null && int.Parse(valueRead, CultureInfo.InvariantCulture) != 0)
					{
						ipAddress = (valueRead = configurationTcpWriter[this.keyName = "IPAddress"] as string) != null ?
							(valueRead == "0.0.0.0" ? IPAddress.Any : IPAddress.Parse(valueRead)) : IPAddress.Any;
						// Port defaults to 0 when the key is absent and is passed unchecked to the
						// TcpWriter constructor.
						port = 0;
						if ((valueRead = configurationTcpWriter[this.keyName = "Port"] as string) != null)
							port = int.Parse(valueRead, CultureInfo.InvariantCulture);
						disposableLogWriters.Add(tcpWriter = new TcpWriter(ipAddress, port));
						if ((valueRead = configurationTcpWriter[this.keyName = "MaxWriteDelay"] as string) != null)
							tcpWriter.MaxWriteDelay = int.Parse(valueRead, CultureInfo.InvariantCulture);
						// TCP writers get only the base writer keys, none of the text layout keys.
						this.ConfigureLogWriter(configurationTcpWriter, tcpWriter);
						AddWriter(tcpWriter);
					}
			}
			catch (Exception e)
			{
				if (EnableLogException)
					throw new LoggerException(string.Format(CultureInfo.InvariantCulture,
						"There was an unhandled exception while configuring DORRITIXLog classes in section \"{0}\", key \"{1}\"",
						this.sectionName, this.keyName), e);
			}
		}

		/// <summary>
		/// isDORRITIXLogClientWriter picks both the section name and the concrete type; the client
		/// writer is created as a DORRITIXLogClientWriter but handled as a SimpleTextFileWriter for
		/// the shared keys.
		/// </summary>
		private void ConfigureSimpleTextFileWriter(bool isDORRITIXLogClientWriter)
		{
			this.keyName = string.Empty;
			try
			{
				Hashtable configurationSimpleTextFileWriter = ConfigurationManager.GetSection(this.sectionName =
					isDORRITIXLogClientWriter ? "DORRITIXLog/DORRITIXLogClientWriter" : "DORRITIXLog/SimpleTextFileWriter") as Hashtable;
				if (configurationSimpleTextFileWriter != null)
				{
					string valueRead;
					if ((valueRead = configurationSimpleTextFileWriter[this.keyName = "Enabled"] as string) != null && int.Parse(valueRead, CultureInfo.InvariantCulture) != 0)
					{
						// FilePathName defaults to an empty string, and append is true only when
						// the Append key exists and parses nonzero.
						string filePathName = (valueRead = configurationSimpleTextFileWriter[this.keyName = "FilePathName"] as string) != null ? valueRead : string.Empty;
						bool append = (valueRead = configurationSimpleTextFileWriter[this.keyName = "Append"] as string) != null &&
							int.Parse(valueRead, CultureInfo.InvariantCulture) != 0;
						SimpleTextFileWriter simpleTextFileWriter = isDORRITIXLogClientWriter ?
							new DORRITIXLogClientWriter(filePathName, append) : new SimpleTextFileWriter(filePathName, append);
						disposableLogWriters.Add(simpleTextFileWriter);
						// The client writer receives only the base writer keys, while the plain
						// file writer also gets the text layout keys.
						if (isDORRITIXLogClientWriter)
							this.ConfigureLogWriter(configurationSimpleTextFileWriter, simpleTextFileWriter);
						else
							this.ConfigureSimpleTextWriter(configurationSimpleTextFileWriter, simpleTextFileWriter);
						if ((valueRead = configurationSimpleTextFileWriter[this.keyName = "TimeoutIOException"] as string) != null)
							simpleTextFileWriter.TimeoutIOException = int.Parse(valueRead, CultureInfo.InvariantCulture);
						if ((valueRead = configurationSimpleTextFileWriter[this.keyName = "AutoRemove"] as string) != null)
							simpleTextFileWriter.AutoRemove = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						// For the size and archive limits an empty value maps to a fixed default:
						// MaximumSize becomes 0, MaximumAge and MaximumArchiveAge become
						// TimeSpan.MaxValue, and MaximumArchiveFiles becomes int.MaxValue. A value
						// such as "1.00:00:00" parses to one day; TimeSpan.Parse is called without
						// the invariant culture used for the integers.
						if ((valueRead = configurationSimpleTextFileWriter[this.keyName = "MaximumSize"] as string) != null)
							simpleTextFileWriter.MaximumSize = valueRead.Length == 0 ? 0L : long.Parse(valueRead, CultureInfo.InvariantCulture);
						if ((valueRead = configurationSimpleTextFileWriter[this.keyName = "MaximumAge"] as string) != null)
							simpleTextFileWriter.MaximumAge = valueRead.Length == 0 ? TimeSpan.MaxValue : TimeSpan.Parse(valueRead);
						if ((valueRead = configurationSimpleTextFileWriter[this.keyName = "MaximumArchiveFiles"] as string) != null)
							simpleTextFileWriter.MaximumArchiveFiles = valueRead.Length == 0 ? int.MaxValue : int.Parse(valueRead, CultureInfo.InvariantCulture);
						if ((valueRead = configurationSimpleTextFileWriter[this.keyName = "MaximumArchiveAge"] as string) != null)
							simpleTextFileWriter.MaximumArchiveAge = valueRead.Length == 0 ? TimeSpan.MaxValue : TimeSpan.Parse(valueRead);
						AddWriter(simpleTextFileWriter);
					}
				}
			}
			catch (Exception e)
			{
				if (EnableLogException)
					throw new LoggerException(string.Format(CultureInfo.InvariantCulture,
						"There was an unhandled exception while configuring DORRITIXLog classes in section \"{0}\", key \"{1}\"",
						this.sectionName, this.keyName), e);
			}
		}

		private void ConfigureEventLogWriter()
		{
			this.keyName = string.Empty;
			try
			{
				Hashtable configurationEventLogWriter = ConfigurationManager.GetSection(this.sectionName = "DORRITIXLog/EventLogWriter") as Hashtable;
				string valueRead;
				string source, logName, machineName;
				EventLogWriter eventLogWriter;
				if (configurationEventLogWriter != null)
					if ((valueRead = configurationEventLogWriter[this.keyName = "Enabled"] as string) != null && int.Parse(valueRead, CultureInfo.InvariantCulture) != 0)
					{
						// Source, LogName and MachineName default to empty strings when absent and
						// are passed to the EventLogWriter constructor as they are.
						source = (valueRead = configurationEventLogWriter[this.keyName = "Source"] as string) != null ? valueRead : string.Empty;
						logName = (valueRead = configurationEventLogWriter[this.keyName = "LogName"] as string) != null ? valueRead : string.Empty;
						machineName = (valueRead = configurationEventLogWriter[this.keyName = "MachineName"] as string) != null ? valueRead : string.Empty;
						disposableLogWriters.Add(eventLogWriter = new EventLogWriter(source, logName, machineName));
						this.ConfigureSimpleTextWriter(configurationEventLogWriter, eventLogWriter);
						if ((valueRead = configurationEventLogWriter[this.keyName = "DefaultEventId"] as string) != null)
							eventLogWriter.DefaultEventId = int.Parse(valueRead, CultureInfo.InvariantCulture);
						if ((valueRead = configurationEventLogWriter[this.keyName = "DefaultCategory"] as string) != null)
							eventLogWriter.DefaultCategory = short.Parse(valueRead, CultureInfo.InvariantCulture);
						if ((valueRead = configurationEventLogWriter[this.keyName = "EventIdMapper"] as string) != null)
							eventLogWriter.EventIdMapper = (EventLogWriter.EventIdMapping) Enum.Parse(typeof(EventLogWriter.EventIdMapping), valueRead, true);
						// Each "SeverityEquivalence." key maps one SeverityLevel to an
						// EventLogEntryType by case-insensitive name, for example "warning" or
						// "Error".
						foreach (SeverityLevel severity in Enum.GetValues(typeof(SeverityLevel)))
							if ((valueRead = configurationEventLogWriter[this.keyName = "SeverityEquivalence." + severity.ToString()] as string) != null)
								eventLogWriter[severity] = (EventLogEntryType) Enum.Parse(typeof(EventLogEntryType), valueRead, true);
						if ((valueRead = configurationEventLogWriter[this.keyName = "StoreContextInfoInRawData"] as string) != null)
							eventLogWriter.StoreContextInfoInRawData = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationEventLogWriter[this.keyName = "IncludePersistantLogItems"] as string) != null)
							eventLogWriter.IncludePersistantLogItems = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationEventLogWriter[this.keyName = "Header"] as string) != null)
							eventLogWriter.Header = valueRead;
						if ((valueRead = configurationEventLogWriter[this.keyName = "Footer"] as string) != null)
							eventLogWriter.Footer = valueRead;
						AddWriter(eventLogWriter);
					}
			}
			catch (Exception e)
			{
				if (EnableLogException)
					throw new LoggerException(string.Format(CultureInfo.InvariantCulture,
						"There was an unhandled exception while configuring DORRITIXLog classes in section \"{0}\", key \"{1}\"",
						this.sectionName, this.keyName), e);
			}
		}

		private void ConfigureSmtpWriter()
		{
			this.keyName = string.Empty;
			try
			{
				Hashtable configurationSmtpWriter = ConfigurationManager.GetSection(this.sectionName = "DORRITIXLog/SmtpWriter") as Hashtable;
				string valueRead;
				string smtpServer, recipientAddress;
				SmtpWriter smtpWriter;
				if (configurationSmtpWriter != null)
					if ((valueRead = configurationSmtpWriter[this.keyName = "Enabled"] as string) != null && int.Parse(valueRead, CultureInfo.InvariantCulture) != 0)
					{
						smtpServer = (valueRead = configurationSmtpWriter[this.keyName = "SmtpServer"] as string) != null ? valueRead : string.Empty;
						recipientAddress = (valueRead = configurationSmtpWriter[this.keyName = "RecipientAddress"] as string) != null ? valueRead : string.Empty;
						// Unlike the file, TCP and event log writers, the SMTP writer is not added
						// to disposableLogWriters.
						smtpWriter = new SmtpWriter(smtpServer, recipientAddress);
						this.ConfigureSimpleTextWriter(configurationSmtpWriter, smtpWriter);
						if ((valueRead = configurationSmtpWriter[this.keyName = "XmlContextInfoAsAttachement"] as string) != null)
							smtpWriter.XmlContextInfoAsAttachement = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpWriter[this.keyName = "BinaryContextInfoAsAttachement"] as string) != null)
							smtpWriter.BinaryContextInfoAsAttachement = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpWriter[this.keyName = "AppendSeverityToSubject"] as string) != null)
							smtpWriter.AppendSeverityToSubject = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpWriter[this.keyName = "AppendCategoryToSubject"] as string) != null)
							smtpWriter.AppendCategoryToSubject = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpWriter[this.keyName = "IncludePersistantLogItems"] as string) != null)
							smtpWriter.IncludePersistantLogItems = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpWriter[this.keyName = "Header"] as string) != null)
							smtpWriter.Header = valueRead;
						if ((valueRead = configurationSmtpWriter[this.keyName = "Footer"] as string) != null)
							smtpWriter.Footer = valueRead;
						if ((valueRead = configurationSmtpWriter[this.keyName = "Cc"] as string) != null)
							smtpWriter.ModelMessage.Cc = valueRead;
						if ((valueRead = configurationSmtpWriter[this.keyName = "Bcc"] as string) != null)
							smtpWriter.ModelMessage.Bcc = valueRead;
						if ((valueRead = configurationSmtpWriter[this.keyName = "From"] as string) != null)
							smtpWriter.ModelMessage.From = valueRead;
						// Priority uses System.Web.Mail.MailPriority, parsed case-insensitively by
						// name, while the SmtpClientWriter section below uses
						// System.Net.Mail.MailPriority.
						if ((valueRead = configurationSmtpWriter[this.keyName = "MailPriority"] as string) != null)
							smtpWriter.ModelMessage.Priority = (System.Web.Mail.MailPriority) Enum.Parse(typeof(System.Web.Mail.MailPriority), valueRead, true);
						if ((valueRead = configurationSmtpWriter[this.keyName = "Subject"] as string) != null)
							smtpWriter.ModelMessage.Subject = valueRead;
						if ((valueRead = configurationSmtpWriter[this.keyName = "UrlContentBase"] as string) != null)
							smtpWriter.ModelMessage.UrlContentBase = valueRead;
						if ((valueRead = configurationSmtpWriter[this.keyName = "UrlContentLocation"] as string) != null)
							smtpWriter.ModelMessage.UrlContentLocation = valueRead;
						AddWriter(smtpWriter);
					}
			}
			catch (Exception e)
			{
				if (EnableLogException)
					throw new LoggerException(string.Format(CultureInfo.InvariantCulture,
						"There was an unhandled exception while configuring DORRITIXLog classes in section \"{0}\", key \"{1}\"",
						this.sectionName, this.keyName), e);
			}
		}

		private void ConfigureSmtpClientWriter()
		{
			this.keyName = string.Empty;
			try
			{
				Hashtable configurationSmtpClientWriter = ConfigurationManager.GetSection(this.sectionName = "DORRITIXLog/SmtpClientWriter") as Hashtable;
				string valueRead;
				string smtpServer, recipientAddress;
				SmtpClientWriter smtpClientWriter;
				if (configurationSmtpClientWriter != null)
					if ((valueRead = configurationSmtpClientWriter[this.keyName = "Enabled"] as string) != null && int.Parse(valueRead, CultureInfo.InvariantCulture) != 0)
					{
						smtpServer = (valueRead = configurationSmtpClientWriter[this.keyName = "SmtpServer"] as string) != null ? valueRead : string.Empty;
						recipientAddress = (valueRead = configurationSmtpClientWriter[this.keyName = "RecipientAddress"] as string) != null ? valueRead : string.Empty;
						// RecipientAddress is a single string turned into addresses by
						// SplitRecipients, the same helper used for Cc and Bcc below.
						smtpClientWriter = new SmtpClientWriter(smtpServer, SmtpClientWriter.SplitRecipients(recipientAddress));
						this.ConfigureSimpleTextWriter(configurationSmtpClientWriter, smtpClientWriter);
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "XmlContextInfoAsAttachement"] as string) != null)
							smtpClientWriter.XmlContextInfoAsAttachement = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "BinaryContextInfoAsAttachement"] as string) != null)
							smtpClientWriter.BinaryContextInfoAsAttachement = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "ZippedLogAsAttachement"] as string) != null)
							smtpClientWriter.ZippedLogAsAttachement = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "AppendSeverityToSubject"] as string) != null)
							smtpClientWriter.AppendSeverityToSubject = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "AppendCategoryToSubject"] as string) != null)
							smtpClientWriter.AppendCategoryToSubject = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "IncludePersistantLogItems"] as string) != null)
							smtpClientWriter.IncludePersistantLogItems = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0 ? false : true;
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "Header"] as string) != null)
							smtpClientWriter.Header = valueRead;
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "Footer"] as string) != null)
							smtpClientWriter.Footer = valueRead;
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "Cc"] as string) != null)
						{
							// The collection is cleared before filling, so a configured Cc
							// replaces any addresses already on the model message instead of
							// adding to them; Bcc below works the same way.
							smtpClientWriter.ModelMessage.CC.Clear();
							foreach (System.Net.Mail.MailAddress mailAddress in SmtpClientWriter.SplitRecipients(valueRead))
								smtpClientWriter.ModelMessage.CC.Add(mailAddress);
						}
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "Bcc"] as string) != null)
						{
							smtpClientWriter.ModelMessage.Bcc.Clear();
							foreach (System.Net.Mail.MailAddress mailAddress in SmtpClientWriter.SplitRecipients(valueRead))
								smtpClientWriter.ModelMessage.Bcc.Add(mailAddress);
						}
						// The MailAddress constructor throws FormatException on malformed text,
						// reported under key "From".
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "From"] as string) != null)
							smtpClientWriter.ModelMessage.From = new System.Net.Mail.MailAddress(valueRead);
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "MailPriority"] as string) != null)
							smtpClientWriter.ModelMessage.Priority = (System.Net.Mail.MailPriority) Enum.Parse(typeof(System.Net.Mail.MailPriority), valueRead, true);
						if ((valueRead = configurationSmtpClientWriter[this.keyName = "Subject"] as string) != null)
							smtpClientWriter.ModelMessage.Subject = valueRead;
						AddWriter(smtpClientWriter);
					}
			}
			catch (Exception e)
			{
				if (EnableLogException)
					throw new LoggerException(string.Format(CultureInfo.InvariantCulture,
						"There was an unhandled exception while configuring DORRITIXLog classes in section \"{0}\", key \"{1}\"",
						this.sectionName, this.keyName), e);
			}
		}

		/// <summary>
		/// Applies the keys common to every writer. Without a Name key the name becomes
		/// this.GetType().FullName, the type name of this logger object, not of the writer.
		/// </summary>
		private void ConfigureLogWriter(Hashtable configurationLogWriter, LogWriter logWriter)
		{
			this.keyName = string.Empty;
			try
			{
				string valueRead;
				logWriter.Name = (valueRead = configurationLogWriter[this.keyName = "Name"] as string) != null ? valueRead : this.GetType().FullName;
				if ((valueRead = configurationLogWriter[this.keyName = "Priority"] as string) != null)
					logWriter.Priority = int.Parse(valueRead, CultureInfo.InvariantCulture);
				if ((valueRead = configurationLogWriter[this.keyName = "MaxFaults"] as string) != null)
					logWriter.MaxFaults = int.Parse(valueRead, CultureInfo.InvariantCulture);
				// Enum.Parse with ignoreCase accepts member names in any case and also plain
				// numeric strings.
				if ((valueRead = configurationLogWriter[this.keyName = "MinimalSeverity"] as string) != null)
					logWriter.MinimalSeverity = (SeverityLevel) Enum.Parse(typeof(SeverityLevel), valueRead, true);
				// The test is inverted here: a FilterSeverity value of "0" stores true in the
				// writer's indexer and any nonzero value stores false, the opposite of the
				// 0/nonzero reading used for the Show* and Enabled flags.
				foreach (SeverityLevel severity in Enum.GetValues(typeof(SeverityLevel)))
					if ((valueRead = configurationLogWriter[this.keyName = "FilterSeverity." + severity.ToString()] as string) != null)
						logWriter[severity] = int.Parse(valueRead, CultureInfo.InvariantCulture) == 0;
			}
			catch (Exception e)
			{
				if (EnableLogException)
					throw new LoggerException(string.Format(CultureInfo.InvariantCulture,
						"There was an unhandled exception while configuring DORRITIXLog classes in section \"{0}\", key \"{1}\"",
						this.sectionName, this.keyName), e);
			}
		}

		/// <summary>
		/// Generic path for writers that need only the text layout keys; simpleTextWriter is
		/// registered only when the Enabled key in configNode is present and nonzero.
		/// </summary>
		private void ConfigureWriter(SimpleTextWriter simpleTextWriter, string configNode)
		{
			this.keyName = string.Empty;
			try
			{
				Hashtable configurationSimpleTextWriter = ConfigurationManager.GetSection(this.sectionName = configNode) as Hashtable;
				if (configurationSimpleTextWriter != null)
				{
					string valueRead;
					if ((valueRead = configurationSimpleTextWriter[this.keyName = "Enabled"] as string) != null && int.Parse(valueRead, CultureInfo.InvariantCulture) != 0)
					{
						this.ConfigureSimpleTextWriter(configurationSimpleTextWriter, simpleTextWriter);
						AddWriter(simpleTextWriter);
					}
				}
			}
			catch (Exception e)
			{
				if (EnableLogException)
					throw new LoggerException(string.Format(CultureInfo.InvariantCulture,
						"There was an unhandled exception while configuring DORRITIXLog classes in section \"{0}\", key \"{1}\"",
						this.sectionName, this.keyName), e);
			}
		}

		/// <summary>
		/// Adds a <see cref="LogWriter"/> instance to the collection of objects associated with the Write method.
		/// </summary>
		/// <param name="logWriter">The <see cref="LogWriter"/> instance to be added. If it is a null reference no exception is thrown.</param>
		public static new void AddWriter(LogWriter logWriter)
		{
			// The "null" writer is used when no other writers are specified. 
			// It sends the log items to devnull. The writer doesn't need 
			// any resource cleanup after the life of the program
			lock (Logger.LogWritersArray.SyncRoot)
			{
				// When exactly one writer is registered and it is a NullWriter, it is removed
				// first so a real writer replaces the placeholder instead of joining it. With two
				// or more writers, any NullWriter among them is left in place.
				if (Logger.LogWritersArray.Count == 1)
				{
					// The "null" writer is used when no other writers are specified. 
					// It sends the log items to devnull.
					LogWriter nullWriter = Logger.GetWriter(typeof(NullWriter)) as LogWriter;
					if (nullWriter != null)
						Logger.LogWritersArray.Remove(nullWriter);
				}
				Logger.AddWriter(logWriter);
				// If the list is empty after adding, for example because the placeholder was
				// removed and nothing was added, Logger.RemoveWriter is called.
				if (Logger.LogWritersArray.Count == 0)
					Logger.RemoveWriter();
			}
		}

		/// <summary>
		/// Logs as a <see cref="DORRITIXLogAttachedConfigFile"/> the contents of the specified configuration file.
		/// </summary>
		/// <param name="machineName">Machine name where the file resides. If null or empty, the local machine name will be used.</param>
		/// <param name="localPathFileName">Full name and path on the local machine. If <paramref name="machineName"/> is null, empty or the local machine name, it will be used to read the configuration file attributes and contents.</param>
		/// <param name="remotePathFileName">Full name and path on the remote machine. It will only be used if <paramref name="machineName"/> is neither null or empty or equal to the local machine name..</param>
		public void DeclareConfigurationFile(string machineName, string localPathFileName, string remotePathFileName)
		{
			// Persist is forced on only for this one write and then set back to the caller's
			// value, so the attached file is written as persistent whatever the logger's own
			// setting.
			bool savedPersist = this.Persist;
			// All attached configuration files are persistant.
			this.Persist = true;
			this.Write(string.Empty, 0L, new DORRITIXLogAttachedConfigFile(machineName, localPathFileName, remotePathFileName), SeverityLevel.Command, string.Empty);
			this.Persist = savedPersist;
		}

	}
}
