/*
 * Formats log items as text and, in the derived writer, sends them as e-mail. The abstract writer
 * holds display switches and format strings, each read and written under a lock on the instance.
 * It builds a line by appending the enabled fields in a fixed order, each followed by Separator,
 * and then escapes control characters with the byte format. The mail writer reuses those settings
 * with its own defaults, keeps messages flagged Persist in a synchronized list, and puts them
 * before the message in later mail bodies. Each sent item gets a fresh MailMessage copied from a
 * model message; context info can go into temporary XML and binary attachment files that are
 * deleted after sending.
 */
using System;
using System.Globalization;
using System.Text;
using System.Collections;
using DORRITIX.Software.SystemTools.Log;

namespace DORRITIX.Software.SystemTools.Log
{
	/// <summary>
	/// Each property takes lock(this) on its own. LogItemToString reads them one at a time without
	/// holding the lock throughout, so a setting changed by another thread during formatting can
	/// mix old and new values in one line.
	/// </summary>
	public abstract class SimpleTextWriter : LogWriter
	{
		//Boolean
		private bool	showDate	= true;
		private bool	showTime	= true;
		private bool	showSeverity	= true;
		private bool	showCategory	= true;
		private bool	showContextInfo	= true;
		private bool    showTrackInfo;
		private bool	showLoggerId;
		private bool	showCallingThreadName;
		private bool	showCallingThreadId;

		/// <summary>
		/// The synchronized wrapper makes single Add and Clear calls thread-safe, but enumeration
		/// still needs a lock on SyncRoot, as SmtpWriter.LogItemToString takes.
		/// </summary>
		private ArrayList	persistantLogItems	= ArrayList.Synchronized(new ArrayList());

		//Strings
		private string	separator	= "|";
		private string	dateFormat	= "yyyy/MM/dd";
		private string	timeFormat	= "HH:mm:ss.fff";
		/// <summary>
		/// StandardizeOutput uses this to escape control characters: a tab, code 9, becomes "[09]".
		/// </summary>
		private string	byteFormat	= "[{0:X2}]";
		/// <summary>
		/// Used for the thread id and logger id: an id of 1234 becomes "000004D2".
		/// </summary>
		private string	intFormat	= "{0:X8}";
		private string	longFormat	= "{0:X16}";
		private string	severityFormat;

		public SimpleTextWriter()
		{
			// The doubled braces become literal braces, so if MaxSeverityStringLength were 11 the
			// result is "{0,11:G}". That right-aligns severity names to a common width so the
			// columns line up.
			severityFormat = string.Format(CultureInfo.InvariantCulture, "{{0,{0}:G}}", MaxSeverityStringLength);
		}

		//Boolean properties
		public bool ShowTrackInfo
		{
			get
			{
				lock(this)
				{
					return showTrackInfo;
				}
			}
			set
			{
				lock(this)
				{
					this.showTrackInfo = value;
				}
			}
		}

		public bool ShowLoggerId
		{
			get
			{
				lock(this)
				{
					return showLoggerId;
				}
			}
			set
			{
				lock(this)
				{
					this.showLoggerId = value;
				}
			}
		}
		
		public bool ShowCallingThreadName
		{
			get
			{
				lock(this)
				{
					return showCallingThreadName;
				}
			}
			set
			{
				lock(this)
				{
					this.showCallingThreadName = value;
				}
			}
		}
		
		public bool ShowCallingThreadId
		{
			get
			{
				lock(this)
				{
					return showCallingThreadId;
				}
			}
			set
			{
				lock(this)
				{
					this.showCallingThreadId = value;
				}
			}
		}
		
		public bool ShowContextInfo
		{
			get
			{
				lock(this)
				{
					return showContextInfo;
				}
			}
			set
			{
				lock(this)
				{
					this.showContextInfo = value;
				}
			}
		}

		public bool ShowDate
		{
			get
			{
				lock(this)
				{
					return showDate;
				}
			}
			set
			{
				lock(this)
				{
					this.showDate = value;
				}
			}
		}
		
		public bool ShowTime
		{
			get
			{
				lock(this)
				{
					return showTime;
				}
			}
			set
			{
				lock(this)
				{
					this.showTime = value;
				}
			}
		}
		
		public bool ShowCategory
		{
			get
			{
				lock(this)
				{
					return showCategory;
				}
			}
			set
			{
				lock(this)
				{
					this.showCategory = value;
				}
			}
		}
		
		public bool ShowSeverity
		{
			get
			{
				lock(this)
				{
					return showSeverity;
				}
			}
			set
			{
				lock(this)
				{
					this.showSeverity = value;
				}
			}
		}
		
		//String properties
		public string SeverityFormat
		{
			get
			{
				lock(this)
				{
					return severityFormat;
				}
			}
			set
			{
				lock(this)
				{
					this.severityFormat = value;
				}
			}
		}

		/// <summary>
		/// Separator
		/// <p>The string that is inserted between entries to separate them.</p>
		/// </summary>
		public string Separator
		{
			get
			{
				lock(this)
				{
					return separator;
				}
			}
			set
			{
				lock(this)
				{
					this.separator = value;
				}
			}
		}

		public string ByteFormat
		{
			get
			{
				lock(this)
				{
					return byteFormat;
				}
			}
			set
			{
				lock(this)
				{
					this.byteFormat = value;
				}
			}
		}

		public string IntFormat
		{
			get
			{
				lock(this)
				{
					return intFormat;
				}
			}
			set
			{
				lock(this)
				{
					this.intFormat = value;
				}
			}
		}

		public string LongFormat
		{
			get
			{
				lock(this)
				{
					return longFormat;
				}
			}
			set
			{
				lock(this)
				{
					this.longFormat = value;
				}
			}
		}

		public string DateFormat
		{
			get
			{
				lock(this)
				{
					return dateFormat;
				}
			}
			set
			{
				lock(this)
				{
					this.dateFormat = value;
				}
			}
		}

		public string TimeFormat
		{
			get
			{
				lock(this)
				{
					return timeFormat;
				}
			}
			set
			{
				lock(this)
				{
					this.timeFormat = value;
				}
			}
		}

		/// <summary>
		/// Returned without taking the instance lock; the list itself is the synchronized wrapper.
		/// </summary>
		protected ArrayList PersistantLogItems
		{
			get
			{
				return persistantLogItems;
			}
		}

		/// <exception cref="LogWriterException">General Exception</exception>
		protected string LogItemToString(ref LogItem logItem)
		{
			// Fields go in this order: date, time, thread id, logger id, track info, severity,
			// thread name, category, message, context XML. For example, with only severity and
			// category shown, SeverityFormat "{0}", severity Error, category "Db" and message
			// "fail", the result is "Error|Db|fail".
			StringBuilder outstr;
			string xml;

			try
			{
				outstr = new StringBuilder();
				
				if (ShowDate)
				{
					outstr.Append(logItem.TimeStamp.ToString(DateFormat, System.Globalization.CultureInfo.InvariantCulture));
					outstr.Append(this.Separator);
				}

				if (ShowTime)
				{
					outstr.Append(logItem.TimeStamp.ToString(TimeFormat, System.Globalization.CultureInfo.InvariantCulture));
					outstr.Append(this.Separator);
				}

				if (ShowCallingThreadId)
				{
					outstr.AppendFormat(CultureInfo.InvariantCulture, IntFormat, logItem.CallingThreadId);
					outstr.Append(this.Separator);
				}

				if (ShowLoggerId)
				{
					outstr.AppendFormat(CultureInfo.InvariantCulture, IntFormat, logItem.LoggerId);
					outstr.Append(this.Separator);
				}

				if (ShowTrackInfo)
				{
					outstr.AppendFormat(CultureInfo.InvariantCulture, LongFormat, logItem.TrackInfo);
					outstr.Append(this.Separator);
				}

				if (ShowSeverity)
				{
					outstr.AppendFormat(CultureInfo.InvariantCulture, SeverityFormat, logItem.Severity);
					outstr.Append(this.Separator);
				}

				// Thread name and category are skipped when null or empty even if their switch is
				// on, so no empty field and doubled separator appear.
				if (logItem.CallingThreadName != null && logItem.CallingThreadName.Length > 0 && ShowCallingThreadName)
				{
					outstr.Append(logItem.CallingThreadName);
					outstr.Append(this.Separator);
				}

				if (logItem.Category != null && logItem.Category.Length > 0 && ShowCategory)
				{
					outstr.Append(logItem.Category);
					outstr.Append(this.Separator);
				}

				// The message gets no trailing separator; a null message adds nothing.
				outstr.Append(logItem.Message);

				if (logItem.ContextInfo != null && ShowContextInfo)
				{
					xml = base.ToXml(logItem.ContextInfo);

					// The separator goes between message and XML only when both are non-empty, so
					// the line never starts or ends with a stray separator.
					if (xml.Length != 0 && logItem.Message != null && logItem.Message.Length != 0)
					{
						outstr.Append(this.Separator);
					}

					outstr.Append(xml);
				}

				// Escaping runs over the whole line, including separators and XML. A separator of
				// "\r\n" would therefore be escaped by this class's IsControl; SmtpWriter's
				// override keeps those two characters.
				return StandardizeOutput(outstr).ToString();
			}
			catch (Exception ex)
			{
				// Any failure during formatting is wrapped with High severity, and the original
				// exception is kept as the inner exception.
				throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High, "Error formatting the log item to string", ex);
			}
		}

		protected StringBuilder StandardizeOutput(StringBuilder output)
		{
			StringBuilder outStandard;

			// The initial capacity is the input length; each escaped character grows the output,
			// by three characters with the default "[{0:X2}]".
			outStandard = new StringBuilder(output.Length);

			for (int i=0; i < output.Length; i++)
			{
				if (IsControl(output[i]))
				{
					// The cast keeps only the low byte. Char.IsControl covers U+0000 to U+001F and
					// U+007F to U+009F, which all fit, so '\n' becomes "[0A]".
					outStandard.AppendFormat(CultureInfo.InvariantCulture, byteFormat, (byte) output[i]);
				}
				else
				{
					outStandard.Append(output[i]);
				}
			}

			return outStandard;
		}

		/// <summary>
		/// Virtual so a derived writer can decide which characters survive unescaped.
		/// </summary>
		protected virtual bool IsControl(char character)
		{
			return Char.IsControl(character);
		}

		public virtual void ClearPeristantItems()
		{
			PersistantLogItems.Clear();
		}
	}

	/// <summary>
	/// Every item passing ShouldWrite and not flagged Persist becomes one mail; Persist items are
	/// only stored and appear in later mails.
	/// </summary>
	public class SmtpWriter : SimpleTextWriter
	{
		private System.Web.Mail.MailMessage modelMessage;
		private string recipientAddress;
		private string smtpServer;
		private string header = "";
		private string footer = "";
		private bool xmlContextInfoAsAttachement = true;
		private bool binaryContextInfoAsAttachement = true;
		private bool appendSeverityToSubject = true;
		private bool appendCategoryToSubject;
		private bool includePersistantLogItems;

		private const string defaultSubject = "DORRITIXLog : ";
		private const string defaultFromAddress = "noreply@logmailer.example";
		private const string contextInfoTempFilePrefix = "ContextInfo_";
		private const string xmlExtension = ".xml";
		private const string binaryExtension = ".bin";

		public SmtpWriter(string smtpServer, string recipientAddress)
		{
			// A null server throws ArgumentNullException, but an empty one is accepted. The
			// recipient must be non-null and non-empty.
			if (smtpServer == null)
			{
				throw new ArgumentNullException("smtpServer");
			}

			this.smtpServer			= smtpServer;
			this.recipientAddress	= recipientAddress;

			if (recipientAddress == null || recipientAddress.Length == 0)
			{
				throw new ArgumentException("A valid target mail address must be provided to the Smtpwriter", "recipientAddress");
			}

			// The model message supplies the subject, From and other fields that FromModel copies
			// into each outgoing mail. Callers can change them through ModelMessage.
			modelMessage			= new System.Web.Mail.MailMessage();
			modelMessage.Subject	= defaultSubject;
			modelMessage.From		= defaultFromAddress;
			MinimalSeverity			= SeverityLevel.Error;
			// The body drops date, time and context XML by default; context info can still reach
			// the mail as attachments, whose flags are independent of ShowContextInfo.
			ShowDate				= false;
			ShowTime				= false;
			ShowContextInfo			= false;

			// CRLF puts each field on its own body line; the IsControl override keeps these
			// characters from being escaped.
			Separator				= "\r\n";

			// Replaces the padded format from the base constructor, so the severity appears
			// without alignment spaces.
			SeverityFormat			= "{0}";
		}

		public string SmtpServer
		{
			get
			{
				lock(this)
				{
					return smtpServer;
				}
			}
			set
			{
				lock(this)
				{
					this.smtpServer = value;
				}
			}
		}

		public string RecipientAddress
		{
			get
			{
				lock(this)
				{
					return recipientAddress;
				}
			}
			set
			{
				lock(this)
				{
					this.recipientAddress = value;
				}
			}
		}

		/// <summary>
		/// Returned without the lock; changes made to it affect every mail built afterwards.
		/// </summary>
		public System.Web.Mail.MailMessage ModelMessage
		{
			get
			{
				return modelMessage;
			}
		}

		public string Header
		{
			get
			{
				lock(this)
				{
					return this.header;
				}
			}
			set
			{
				lock(this)
				{
					this.header = value;
				}
			}
		}

		public string Footer
		{
			get
			{
				lock(this)
				{
					return this.footer;
				}
			}
			set
			{
				lock(this)
				{
					this.footer = value;
				}
			}
		}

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
					this.includePersistantLogItems = value;
				}
			}
		}

		public bool AppendSeverityToSubject
		{
			get
			{
				lock(this)
				{
					return appendSeverityToSubject;
				}
			}
			set
			{
				lock(this)
				{
					this.appendSeverityToSubject = value;
				}
			}
		}

		public bool AppendCategoryToSubject
		{
			get
			{
				lock(this)
				{
					return appendCategoryToSubject;
				}
			}
			set
			{
				lock(this)
				{
					this.appendCategoryToSubject = value;
				}
			}
		}

		public bool XmlContextInfoAsAttachement
		{
			get
			{
				lock(this)
				{
					return xmlContextInfoAsAttachement;
				}
			}
			set
			{
				lock(this)
				{
					this.xmlContextInfoAsAttachement = value;
				}
			}
		}

		public bool BinaryContextInfoAsAttachement
		{
			get
			{
				lock(this)
				{
					return binaryContextInfoAsAttachement;
				}
			}
			set
			{
				lock(this)
				{
					this.binaryContextInfoAsAttachement = value;
				}
			}
		}
        
		/// <exception cref="LogWriterException">General Exception</exception>
		protected string LogItemToString(ref LogItem logItem)
		{
			StringBuilder al;
			string strContextInfo;

			try
			{
				al = new StringBuilder();
				
				// Header and Footer are added with no separator, so any line breaks around them
				// must be part of their own text. With Header "H", only severity shown, one stored
				// item "p" and message "m", the body starts "HError\r\np\r\nm".
				al.Append(this.Header);

				if (ShowDate)
				{
					al.Append(logItem.TimeStamp.ToString(DateFormat, System.Globalization.CultureInfo.InvariantCulture));
					al.Append(this.Separator);
				}

				if (ShowTime)
				{
					al.Append(logItem.TimeStamp.ToString(TimeFormat, System.Globalization.CultureInfo.InvariantCulture));
					al.Append(this.Separator);
				}

				if (ShowCallingThreadId)
				{
					al.AppendFormat(IntFormat, logItem.CallingThreadId);
					al.Append(this.Separator);
				}

				if (ShowLoggerId)
				{
					al.AppendFormat(IntFormat, logItem.LoggerId);
					al.Append(this.Separator);
				}

				if (ShowTrackInfo)
				{
					al.AppendFormat(LongFormat, logItem.TrackInfo);
					al.Append(this.Separator);
				}

				if (ShowSeverity)
				{
					al.AppendFormat(SeverityFormat, logItem.Severity);
					al.Append(this.Separator);
				}

				if (logItem.CallingThreadName != null && logItem.CallingThreadName.Length > 0 && ShowCallingThreadName)
				{
					al.AppendFormat(logItem.CallingThreadName);
					al.Append(this.Separator);
				}

				if (logItem.Category != null && logItem.Category.Length > 0 && ShowCategory)
				{
					al.Append(logItem.Category);
					al.Append(this.Separator);
				}

				// Stored persistent items come before the current message, each followed by the
				// separator. The list is read under its SyncRoot while it is enumerated.
				if (IncludePersistantLogItems)
				{
					lock(PersistantLogItems.SyncRoot)
					{
						foreach (string item in PersistantLogItems)
						{
							al.Append(item);
							al.Append(this.Separator);
						}
					}
				}

				al.Append(logItem.Message);

				if (logItem.ContextInfo != null && ShowContextInfo)
				{
					strContextInfo = base.ToXml(logItem.ContextInfo);

					if (strContextInfo.Length != 0 && logItem.Message != null && logItem.Message.Length != 0)
					{
						al.Append(this.Separator);
					}

					al.Append(strContextInfo);
				}

				al.Append(Footer);

				// Header, Footer and stored items pass through escaping too; their CR and LF
				// survive because of the IsControl override.
				return this.StandardizeOutput(al).ToString();
			}
			catch (LogWriterException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High, "Error formatting the log item to string", ex);
			}
		}

		/// <exception cref="LogWriterException">General Exception</exception>
		protected internal override void Write(ref LogItem logItem)
		{
			System.Web.Mail.MailMessage msg = null;

			try
			{
				// ShouldWrite is evaluated first on every call, but a Persist item is taken
				// whatever it returns.
				if (ShouldWrite(ref logItem) || logItem.Persist)
				{
					if (logItem.Persist)
					{
						// Only the message text is kept, already escaped, without date or
						// severity. The list grows until ClearPeristantItems is called.
						PersistantLogItems.Add(StandardizeOutput(new StringBuilder(logItem.Message)).ToString());
					}
					else
					{
						try
						{
							msg = this.FromModel(ref logItem);
						}
						catch (LogWriterException)
						{
							throw;
						}
						catch (Exception ex)
						{
							throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High, "Error while building the SMTP message", ex);
						}

						try
						{
							// SmtpMail.SmtpServer is a static setting shared by every sender in
							// the process, so it is assigned just before each send.
							System.Web.Mail.SmtpMail.SmtpServer = SmtpServer;
							System.Web.Mail.SmtpMail.Send(msg);
						}
						catch (LogWriterException)
						{
							throw;
						}
						catch (Exception ex)
						{
							throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High, "Error while submiting the SMTP message to the server", ex);
						}
					}
				}
			}
			catch (LogWriterException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High, "Error sending the log item to the SMTP server", ex);
			}
			finally
			{
				// Runs after success or failure alike, deleting the temporary attachment files so
				// they do not remain in the temp folder.
				if (msg != null)
				{
					foreach (System.Web.Mail.MailAttachment attachment in msg.Attachments)
					{
						if (attachment.Filename != null && attachment.Filename.Length != 0)
						{
							System.IO.File.Delete(attachment.Filename);
						}
					}
				}
			}
		}

		protected override bool IsControl(char character)
		{
			// CR and LF are kept so the CRLF separator and multi-line messages stay real line
			// breaks; a tab is still escaped to "[09]".
			return Char.IsControl(character) && character != '\r' && character != '\n';
		}

		/// <exception cref="Exception">General Exception.</exception>
		protected System.Web.Mail.MailMessage FromModel(ref LogItem logItem)
		{
			System.Web.Mail.MailMessage tmpMessage;

			// A new message is built per item so attachments and the appended subject never
			// accumulate on the model.
			tmpMessage = new System.Web.Mail.MailMessage();

			if (logItem.ContextInfo != null)
			{
				string filename;

				if (XmlContextInfoAsAttachement)
				{
					System.Web.Mail.MailAttachment attachment;
					System.IO.StreamWriter streamWriter;

					// GetTempFileName has already created the empty file; CreateText overwrites it
					// with the XML text.
					streamWriter = System.IO.File.CreateText(filename = GetTempFileName(contextInfoTempFilePrefix, xmlExtension));

					streamWriter.Write(this.ToXml(logItem.ContextInfo));

					streamWriter.Close();

					tmpMessage.Attachments.Add(attachment = new System.Web.Mail.MailAttachment(filename));
				}

				if (BinaryContextInfoAsAttachement)
				{
					System.Web.Mail.MailAttachment attachment;
					System.IO.FileStream fileStream;
					byte[] binaryContextInfo;

					fileStream = System.IO.File.Create(filename = GetTempFileName(contextInfoTempFilePrefix, binaryExtension));

					binaryContextInfo = this.ToBinary(logItem.ContextInfo);

					fileStream.Write(binaryContextInfo, 0, binaryContextInfo.Length);

					fileStream.Close();

					tmpMessage.Attachments.Add(attachment = new System.Web.Mail.MailAttachment(filename));
				}
			}

			// Headers are copied entry by entry into the new message's own collection instead of
			// sharing the model's.
			tmpMessage.Bcc				= this.ModelMessage.Bcc;
			tmpMessage.Body				= this.LogItemToString(ref logItem);
			tmpMessage.BodyEncoding		= this.ModelMessage.BodyEncoding;
			tmpMessage.BodyFormat		= this.ModelMessage.BodyFormat;
			tmpMessage.Cc				= this.ModelMessage.Cc;
			tmpMessage.From				= this.ModelMessage.From;
	
			foreach (DictionaryEntry header in this.ModelMessage.Headers)
			{
				tmpMessage.Headers.Add(header.Key, header.Value);
			}
			
			tmpMessage.Priority			= this.ModelMessage.Priority;
			tmpMessage.Subject			= this.ModelMessage.Subject;

			// Severity is appended before category, giving a subject ending such as "[Error]
			// [Db]".
			if (this.AppendSeverityToSubject)
			{
				// The subject gets the severity in brackets, formatted with SeverityFormat. With
				// the constructor's "{0}" this gives "DORRITIXLog :  [Error]", with no padding.
				tmpMessage.Subject += string.Format(CultureInfo.InvariantCulture, " [{0}]", string.Format(this.SeverityFormat, logItem.Severity));
			}

			if (this.AppendCategoryToSubject && logItem.Category != null && logItem.Category.Length != 0)
			{
				tmpMessage.Subject += string.Format(CultureInfo.InvariantCulture, " [{0}]", logItem.Category);
			}

			// The recipient always comes from RecipientAddress, not from the model message.
			tmpMessage.To				= this.RecipientAddress;
			tmpMessage.UrlContentBase	= this.ModelMessage.UrlContentBase;

			tmpMessage.UrlContentLocation = this.ModelMessage.UrlContentLocation;
            
			return tmpMessage;
		}

		protected static string GetTempFileName(string prefix, string extension)
		{
			string tryFilename, seedString;
			Random random;
			int loopCount;
			System.IO.FileStream fileStream;

			// The doubled braces leave an "{0:X8}" placeholder, so a random value of 305419896
			// gives "ContextInfo_12345678.xml" in the temp folder.
			seedString = string.Format(CultureInfo.InvariantCulture, "{0}{{0:X8}}{1}", System.IO.Path.Combine(System.IO.Path.GetTempPath(), prefix), extension);

			// Mixing clock ticks with the thread id gives threads that start in the same tick
			// different sequences.
			random = new Random((int)DateTime.Now.Ticks ^ LogItem.GetThreadId());

			for (loopCount = 1000; loopCount > 0; loopCount--)
			{
				try
				{
					// CreateNew fails if the file already exists, so a name is claimed only when
					// this call actually creates it. The empty file is closed and its name
					// returned.
					fileStream = new System.IO.FileStream(tryFilename = string.Format(CultureInfo.InvariantCulture, seedString, random.Next()), System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
					
					fileStream.Close();

					return tryFilename;
				}
				catch (Exception)
				{
					// Failures are retried up to 1000 times; the last failure's exception is
					// rethrown to the caller.
					if (loopCount == 1)
					{
						throw;
					}
				}
			}
			
			return null;
		}

		protected override string ToXml(object paramObject, bool singleLine)
		{
			// The XML from the base is passed through SetEncoding with "utf-8", the web name of
			// Encoding.UTF8.
			return SetEncoding(base.ToXml(paramObject, singleLine), System.Text.Encoding.UTF8.WebName);
		}
	}
}
