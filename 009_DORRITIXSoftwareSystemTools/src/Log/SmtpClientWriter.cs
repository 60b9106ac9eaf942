#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Mail;
using System.Globalization;
using System.Text;
using System.Threading;

#endregion

namespace DORRITIX.Software.SystemTools.Log
{
    ///<summary>
    /// This class implements the writer for the SMTP protocol.
    ///</summary>
    public class SmtpClientWriter : SimpleTextWriter
    {
        #region Types and Constants

        ///<summary>
        /// A set of event argments fired when the SimpleTextFileWriter tries to append content to
        /// a zipped log archive
        ///</summary>
        public class ZipAttachmentEventArgs
        {
            ///<summary>
            /// The actual LogWriter object which will be a SimpleTextFileWriter if
            /// the caller registered many LogWriters of different types.
            ///</summary>
            public SimpleTextFileWriter LogWriter;

            ///<summary>
            /// If you set the Cancel property to true while the callback returns, the
            /// log file won't be appended and zipped to the target zip file.
            ///</summary>
            public bool Cancel;
        }

        ///<summary>
        /// The prototype of a callback delegate which can be registered to be called when the
        /// SimpleTextFileWriter might add a new log file to a zipped archive
        ///</summary>
        public delegate void ZipAttachmentEventHandler(SmtpClientWriter sender, ZipAttachmentEventArgs eventArgs);

        #endregion

        /// <summary>
        /// The default sender DORRITIXLog adress
        /// </summary>
        private static readonly MailAddress defaultFromAddress = new MailAddress("noreply@logmailer.example", "DORRITIXLog");

        /// <summary>
        /// The default subject to be used
        /// </summary>
        private const string defaultSubject = "DORRITIXLog : ";

        /// <summary>
        /// The file name prefix to be used for store the context info for the mail attachements
        /// </summary>
        private const string contextInfoTempFilePrefix = "ContextInfo";

        /// <summary>
        /// Xml prefix
        /// </summary>
        private const string xmlExtension = ".xml";

        /// <summary>
        /// Bin prefix
        /// </summary>
        private const string binaryExtension = ".bin";

        /// <summary>
        /// Zip prefix
        /// </summary>
        private const string zipExtension = ".gz";

        /// <summary>
        /// The SMTP client
        /// </summary>
        private SmtpClient smtpClient;

        /// <summary>
        /// The recipients
        /// </summary>
        private MailAddress[] recipients;

        /// <summary>
        /// The message model, formated with all the set elements except
        /// the log message.
        /// </summary>
        private MailMessage modelMessage;

        /// <summary>
        /// Indicates whether to include the context object as XML attachement.
        /// </summary>
        private bool xmlContextInfoAsAttachement = true;

        /// <summary>
        /// Indicates whether to include the context object as binary attachement.
        /// </summary>
        private bool binaryContextInfoAsAttachement = true;

        /// <summary>
        /// Indicates whether to incluse the log file as zipped attachement
        /// </summary>
        private bool zippedLogAsAttachement;

        /// <summary>
        /// Indicates whether to append a Severity information to the mail subject line
        /// </summary>
        private bool appendSeverityToSubject = true;

        /// <summary>
        /// Indicates whether to append the category information to the mail subject line
        /// </summary>
        private bool appendCategoryToSubject;

        /// <summary>
        /// The log message header, can be <see cref="String.Empty"/>, but not <see langword="null"/>.
        /// </summary>
        private string header = string.Empty;

        /// <summary>
        /// The log message footer, can be <see cref="String.Empty"/>, but not <see langword="null"/>.
        /// </summary>
        private string footer = string.Empty;

        /// <summary>
        /// Indicates whether to include the persistent entries into the SMTP
        /// mail, or if they should be sent as SMTP messages by themselves. The
        /// later is the default behavior.
        /// </summary>
        private bool includePersistantLogItems;

        /// <summary>
        /// The zip attachment event object being called when the SimpleTextFileWriter
        /// is about to append a log to a zip archive
        /// </summary>
        private event ZipAttachmentEventHandler onZipAttachment;

        ///<summary>
        /// Initializes a SmtpClientWriter by instanciating an SMTP client using the specified string value
        /// as the mail server address.
        ///</summary>
        ///<param name="mailServerAddress">
        /// The mail server address
        ///</param>
        ///<param name="recipient">
        /// The recipient address
        ///</param>
        ///<exception cref="ArgumentException">
        /// Throwned in case the given mail server address is <see langword="null"/> or empty
        ///</exception>
        public SmtpClientWriter(string mailServerAddress, MailAddress recipient)
            : this(mailServerAddress, new MailAddress[] { recipient })
        {
        }

        ///<summary>
        /// Initializes a SmtpClientWriter with a SmtpClient and attaches MailWriters as event receivers for
        /// outgoing messages.
        ///</summary>
        ///<param name="smtpClient">
        /// The preset SMTP client
        ///</param>
        ///<param name="recipient">
        /// The recipient address
        ///</param>
        ///<exception cref="ArgumentNullException">
        /// Throwned in case the SMTP client is <see langword="null"/>
        ///</exception>
        public SmtpClientWriter(SmtpClient smtpClient, MailAddress recipient)
            : this(smtpClient, new MailAddress[] { recipient })
        {
        }

        ///<summary>
        /// Initializes a SmtpClientWriter by instanciating an SMTP client using the specified string value
        /// as the mail server address.
        ///</summary>
        ///<param name="mailServerAddress">
        /// The mail server address
        ///</param>
        ///<param name="recipients">
        /// The recipient addresses
        ///</param>
        ///<exception cref="ArgumentException">
        /// Throwned in case the given mail server address is <see langword="null"/> or empty or the recipients array is empty (has no elements)
        ///</exception>
        public SmtpClientWriter(string mailServerAddress, MailAddress[] recipients)
        {
            // Both null and an empty string are rejected before the SmtpClient is created.
            if (mailServerAddress == null || mailServerAddress.Length == 0)
                throw new ArgumentException("The parameter cannot be null or empty", "mailServerAddress");

            smtpClient = new SmtpClient(mailServerAddress);

            // At least one recipient is required so every mail has a To address.
            if (recipients == null || recipients.Length == 0)
                throw new ArgumentException("A least one recipient should be provided", "recipients");
            this.recipients = recipients;

            // Runs after validation so defaults are only applied to a writer that has a client and
            // recipients.
            this.SetDefaultWriterSettings();
        }

        ///<summary>
        /// Initializes a SmtpClientWriter with a SmtpClient and attaches MailWriters as event receivers for
        /// outgoing messages.
        ///</summary>
        ///<param name="smtpClient">
        /// The preset SMTP client
        ///</param>
        ///<param name="recipients">
        /// The recipient addresses
        ///</param>
        ///<exception cref="ArgumentNullException">
        /// Throwned in case the SMTP client is <see langword="null"/>
        ///</exception>
        ///<exception cref="ArgumentException">
        /// Throwned in case the recipients array is empty (has no elements)
        ///</exception>
        public SmtpClientWriter(SmtpClient smtpClient, MailAddress[] recipients)
        {
            if (smtpClient == null)
                throw new ArgumentNullException("smtpClient", "The SMTP client cannot be null");

            this.smtpClient = smtpClient;

            // Same recipient rule as the string-address constructor.
            if (recipients == null || recipients.Length == 0)
                throw new ArgumentException("A least one recipient should be provided", "recipients");
            this.recipients = recipients;

            this.SetDefaultWriterSettings();
        }

        //////////////////////////////////////////////////////////////////////////
        //
        // Function Name:   SetDefaultWriterSettings
        //
        // Description:     Initializes the message with the sensible values
        //
        //////////////////////////////////////////////////////////////////////////
        private void SetDefaultWriterSettings()
        {
            modelMessage = new MailMessage();
            modelMessage.Subject = defaultSubject;
            // Sender and From both use the fixed default address unless the caller changes the
            // model message.
            modelMessage.Sender = modelMessage.From = defaultFromAddress;

            // By default only Error and higher are mailed, and date, time and context info are
            // left out of the body.
            this.MinimalSeverity = SeverityLevel.Error;
            this.ShowDate = false;
            this.ShowTime = false;
            this.ShowContextInfo = false;
            // CRLF is used as separator because mail line endings are CRLF.
            this.Separator = "\r\n";
            // "{0}" writes the severity as its plain name.
            this.SeverityFormat = "{0}";
        }

        /// <summary>
        /// Gets the SMTP client
        /// </summary>
        public SmtpClient SmtpClient
        {
            get
            {
                // NOTE: Does not require synchronisation.
                // Because we cannot set a new SMTP client afterwards.
                return this.smtpClient;
            }
        }

        /// <summary>
        /// Gets and sets the list of the recipients
        /// </summary>
        public MailAddress[] Recipients
        {
            get
            {
                lock (this)
                {
                    return this.recipients;
                }
            }
            set
            {
                lock (this)
                {
                    this.recipients = value;
                }
            }
        }

        /// <summary>
        /// Gets the message model
        /// </summary>
        public MailMessage ModelMessage
        {
            get
            {
                // NOTE: Does not require synchronisation.
                // But is also useless.
                return this.modelMessage;
            }
        }

        /// <summary>
        /// Gets and sets the header which will be prepended to each message.
        /// </summary>
        ///
        /// <value>
        /// The header string.
        /// </value>
        public string Header
        {
            get
            {
                lock (this)
                {
                    return this.header;
                }
            }
            set
            {
                lock (this)
                {
                    this.header = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the footer which will be appendend to each message
        /// </summary>
        ///
        /// <value>
        /// The footer string.
        /// </value>
        public string Footer
        {
            get
            {
                lock (this)
                {
                    return this.footer;
                }
            }
            set
            {
                lock (this)
                {
                    this.footer = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets a flag which tells whether to inlcude all Persistant log items into the
        /// SMTP mail upon a regular logger write, or if they should be send as dedicated
        /// SMTP mail.
        /// </summary>
        ///
        ///<remarks>
        /// This feature might be useful is it cannot be certified that no other Liogwriter will
        /// try to overwrite any unsaved previous log information.
        ///</remarks>
        public bool IncludePersistantLogItems
        {
            get
            {
                lock (this)
                {
                    return this.includePersistantLogItems;
                }
            }
            set
            {
                lock (this)
                {
                    this.includePersistantLogItems = value;
                }
            }
        }

        ///<summary>
        /// Gets and sets whether to append the severity of the log to the subject line.
        ///</summary>
        ///
        ///<value>
        /// The <see cref="System.Boolean">Boolean</see> value indicating whether to append the severity of the log to the subject line.
        ///</value>
        public bool AppendSeverityToSubject
        {
            get
            {
                lock (this)
                {
                    return this.appendSeverityToSubject;
                }
            }
            set
            {
                lock (this)
                {
                    this.appendSeverityToSubject = value;
                }
            }
        }

        ///<summary>
        /// Gets and sets whether to append the category of the log entry to the subject line.
        ///</summary>
        ///
        ///<value>
        /// The <see cref="System.Boolean">Boolean</see> value indicating whether to append the category to the subject line.
        ///</value>
        public bool AppendCategoryToSubject
        {
            get
            {
                lock (this)
                {
                    return this.appendCategoryToSubject;
                }
            }
            set
            {
                lock (this)
                {
                    this.appendCategoryToSubject = value;
                }
            }
        }

        ///<summary>
        /// Gets and sets whether to include the XML serialized version of the context info (if given) as an attachement.
        ///</summary>
        ///
        ///<value>
        /// The <see cref="System.Boolean">Boolean</see> value indicating whether to include the context info as an attachement.
        ///</value>
        public bool XmlContextInfoAsAttachement
        {
            get
            {
                lock (this)
                {
                    return this.xmlContextInfoAsAttachement;
                }
            }
            set
            {
                lock (this)
                {
                    this.xmlContextInfoAsAttachement = value;
                }
            }
        }

        ///<summary>
        /// Gets and sets whether to include the binary serialized version of the context info (if given) as an attachement.
        ///</summary>
        ///
        ///<value>
        /// The <see cref="System.Boolean">Boolean</see> value indicating whether to include the context info as an attachement.
        ///</value>
        public bool BinaryContextInfoAsAttachement
        {
            get
            {
                lock (this)
                {
                    return this.binaryContextInfoAsAttachement;
                }
            }
            set
            {
                lock (this)
                {
                    this.binaryContextInfoAsAttachement = value;
                }
            }
        }

        ///<summary>
        /// Gets and sets whether to include the possibly existing disk file as a zipped attachement to the mail.
        ///</summary>
        ///
        ///<remarks>
        /// This feature should be used with much care, since sending large amounts of files to the mail
        /// server can become very harm full, even if the file might be zipped before sending !
        ///</remarks>
        ///<value>
        /// The <see cref="System.Boolean">Boolean</see> value indicating whether to include the log file as an attachement.
        ///</value>
        public bool ZippedLogAsAttachement
        {
            get
            {
                lock (this)
                {
                    return this.zippedLogAsAttachement;
                }
            }
            set
            {
                lock (this)
                {
                    this.zippedLogAsAttachement = value;
                }
            }
        }

        ///<summary>
        /// An event which may be registered to be called just before the logger is about to append a log file to a zip file.
        ///</summary>
        ///
        ///<remarks>
        /// When the callback is entered, the caller may cancel this event to avoid from being added to
        /// a zipped log archive.
        ///</remarks>
        public event ZipAttachmentEventHandler OnZipAttachment
        {
            add
            {
                lock (this)
                {
                    this.onZipAttachment += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.onZipAttachment -= value;
                }
            }
        }

        ///<summary>
        /// Converts a semicolon or comma separated list of e-mail strings to a <see cref="MailAddress">MailAddress array</see>.
        ///</summary>
        ///
        ///<param name="value">
        /// The string value to convert
        ///</param>
        ///
        ///<returns>
        /// A <see cref="MailAddress">MailAddress array</see> value parsed from the specified string value
        ///</returns>
        public static MailAddress[] SplitRecipients(string value)
        {
            // Both commas and semicolons are accepted; empty pieces such as from "a@x;;b@x" or a
            // trailing separator are dropped.
            string[] addresses = value.Split(',', ';');
            List<MailAddress> addressesList = new List<MailAddress>(addresses.Length);
            foreach (String address in addresses)
            {
                string trimmedAddress = address.Trim();
                if (trimmedAddress.Length > 0)
                    addressesList.Add(new MailAddress(trimmedAddress));
            }

            // Returns an empty array for a string holding only separators or blanks; the
            // constructors reject such an array.
            return addressesList.ToArray();
        }

        ///<summary>
        /// Converts a ,-separated list of mail addresses to a SMTP recipient list.
        ///</summary>
        ///
        ///<param name="mailAddresses">
        /// The addresses to convert
        ///</param>
        ///
        ///<returns>
        /// The ,-separated list generated from the given <see cref="MailAddress"/>es.
        ///</returns>
        public static string GetRecipientList(MailAddress[] mailAddresses)
        {
            StringBuilder stringBuider = new StringBuilder();
            foreach (MailAddress address in mailAddresses)
            {
                // A comma is placed only between entries, never before the first; an empty array
                // gives an empty string.
                if (stringBuider.Length != 0)
                    stringBuider.Append(',');
                stringBuider.Append(address.ToString());
            }

            return stringBuider.ToString();
        }

        //////////////////////////////////////////////////////////////////////////
        //
        // Function Name:   LogItemToString
        //
        // Description:     Converts the given log item to string
        //
        //////////////////////////////////////////////////////////////////////////

        ///<summary>Converts the given <see cref="LogItem"/> to string.</summary>
        ///
        ///<remarks>
        ///Unprintable characters are converted to spaces.
        ///</remarks>
        ///
        ///<exception cref="LogWriterException">Throws a high severity exception upon 
        /// any failure while formatting the log item.</exception>
        protected string LogItemToString(ref LogWriter.LogItem logItem)
        {
            string retval;
            try
            {
                StringBuilder stringBuilder = new StringBuilder();

                // NOTE: Performance is key.
                // Concatenating strings can become ery slow, the StringBuilder turns out to work much faster.

                // Insert user specified header
                stringBuilder.Append(this.Header);

                if (ShowDate)
                {
                    stringBuilder.Append(logItem.TimeStamp.ToString(this.DateFormat, CultureInfo.InvariantCulture));
                    stringBuilder.Append(this.Separator);
                }

                if (ShowTime)
                {
                    stringBuilder.Append(logItem.TimeStamp.ToString(this.TimeFormat, CultureInfo.InvariantCulture));
                    stringBuilder.Append(this.Separator);
                }

                if (ShowCallingThreadId)
                {
                    stringBuilder.AppendFormat(IntFormat, logItem.CallingThreadId);
                    stringBuilder.Append(this.Separator);
                }

                if (ShowLoggerId)
                {
                    stringBuilder.AppendFormat(IntFormat, logItem.LoggerId);
                    stringBuilder.Append(this.Separator);
                }

                if (ShowTrackInfo)
                {
                    stringBuilder.AppendFormat(LongFormat, logItem.TrackInfo);
                    stringBuilder.Append(this.Separator);
                }

                if (ShowSeverity)
                {
                    stringBuilder.AppendFormat(SeverityFormat, logItem.Severity);
                    stringBuilder.Append(this.Separator);
                }

                if (logItem.CallingThreadName != null && logItem.CallingThreadName.Length > 0 && ShowCallingThreadName)
                {
                    stringBuilder.Append(logItem.CallingThreadName);
                    stringBuilder.Append(this.Separator);
                }

                if (logItem.Category != null && logItem.Category.Length > 0 && ShowCategory)
                {
                    stringBuilder.Append(logItem.Category);
                    stringBuilder.Append(this.Separator);
                }

                // The persistent list is read under its SyncRoot, the lock its Add takes, since
                // Write adds to it from other threads.
                if (IncludePersistantLogItems)
                {
                    lock (PersistantLogItems.SyncRoot)
                    {
                        foreach (object persistentEntry in PersistantLogItems)
                        {
                            stringBuilder.Append(persistentEntry.ToString());
                            stringBuilder.Append(this.Separator);
                        }
                    }
                }

                stringBuilder.Append(this.Separator);
                // The message is framed with '>' and '<' runs as long as the message, e.g. a
                // 5-character message gets ">>>>>" above it and "<<<<<" after it.
                stringBuilder.Append(new string('>', logItem.Message.Length));
                stringBuilder.Append(this.Separator);
                stringBuilder.Append(logItem.Message);
                stringBuilder.Append(new string('<', logItem.Message.Length));
                stringBuilder.Append(this.Separator);
                
                // NOTE: Only serialize context info if neccessary, its a very slow operation !
                if (logItem.ContextInfo != null && this.ShowContextInfo)
                {
                    String contextInfo = this.ToXml(logItem.ContextInfo);

                    // An extra separator is added only when both message and context info are
                    // non-empty, so they are not run together.
                    if (contextInfo.Length > 0 && logItem.Message != null && logItem.Message.Length > 0)
                        stringBuilder.Append(this.Separator);

                    stringBuilder.Append(contextInfo);
                }

                stringBuilder.Append(this.Separator);

                // Insert user specified footer
                stringBuilder.Append(this.Footer);

                // StandardizeOutput is applied to the whole body; IsControl decides which
                // characters it treats as unprintable.
                retval = this.StandardizeOutput(stringBuilder).ToString();
            }
            catch (LogWriterException)
            {
                // An already wrapped exception is rethrown as is.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure while formatting becomes a High severity LogWriterException.
                throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High,
                    "Error formatting the log item to string", ex);
            }

            return retval;
        }


        //////////////////////////////////////////////////////////////////////////
        //
        // Function Name:   Write
        //
        // Description:     Sends the log item to the SMTP server, but does not
        //                    clear the current logger message. If the message
        //                    does not respect the given minimum severity, then
        //                    the mail will not be sent either.
        //
        // Returns:              <none>
        //
        //////////////////////////////////////////////////////////////////////////
        internal protected override void Write(ref LogWriter.LogItem logItem)
        {
            try
            {
                // NOTE: Performance is key

                // First check whether the message should be sent by email
                if (this.ShouldWrite(ref logItem) || logItem.Persist)
                {
                    //Check if it is persistant. In this case we need to persist the Output string and store it 
                    if (logItem.Persist)
                    {
                        // Persistent items are only stored here and never mailed by themselves in
                        // this method; they reach a mail only through LogItemToString when
                        // IncludePersistantLogItems is set.
                        this.PersistantLogItems.Add(StandardizeOutput(new StringBuilder(logItem.Message)).ToString());
                    }
                    else
                    {
                        // Kept outside the try so the finally block can release the attachment
                        // streams even when building or sending fails part way.
                        MailMessage mailMessage = null;
                        try
                        {
                            mailMessage = this.FromModel(ref logItem);

                            try
                            {
                                // Send is synchronous, so the log call blocks until the server
                                // accepts or rejects the message.
                                this.smtpClient.Send(mailMessage);
                            }
                            catch (LogWriterException)
                            {
                                // An already wrapped exception is passed on unchanged so it is not
                                // wrapped a second time.
                                throw;
                            }
                            catch (Exception ex)
                            {
                                // Failures from the SMTP client are reported with High severity
                                // and the original exception kept as inner exception.
                                throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High,
                                 "Error while submiting the SMTP message to the server", ex);
                            }
                        }
                        catch (LogWriterException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High,
                                "Error while building the SMTP message", ex);
                        }
                        finally
                        {
                            // NOTE: The temporary attachment files are still open, so the streams
                            // must be closed explicitly before the files can be deleted.

                            if (mailMessage != null)
                            {
                                // Only FileStream attachments are backed by temporary files;
                                // string-based attachments such as the XML context info are
                                // skipped.
                                foreach (Attachment attachement in mailMessage.Attachments)
                                    if (attachement.ContentStream != null && attachement.ContentStream is FileStream)
                                    {
                                        // The name must be read before disposing, and the stream
                                        // disposed before deleting, because an open handle blocks
                                        // File.Delete.
                                        String fileName = (attachement.ContentStream as FileStream).Name;

                                        (attachement.ContentStream as FileStream).Dispose();

                                        // Deleting here, in the finally block, removes the
                                        // temporary files whether the send succeeded or failed.
                                        File.Delete(fileName);
                                    }
                            }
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
                throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High,
                    "Error sending the log item to the SMTP server", ex);
            }
        }


        //////////////////////////////////////////////////////////////////////////
        //
        // Function Name:   IsControl
        //
        // Description:     Determines whether the given character is a control character.
        //                    Carriage return and Newline are not considered as control 
        //                    characters for this writer.
        //
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Determines whether the given character a control character
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        protected override bool IsControl(char character)
        {
            // CR and LF are excluded from the control check so the line breaks of the mail body
            // survive StandardizeOutput.
            return Char.IsControl(character) && character != '\r' && character != '\n';
        }

        //////////////////////////////////////////////////////////////////////////
        //
        // Function Name:   FromModel
        //
        // Description:     Creates a SMTP message from the current threadsafe-defined
        //                    model message.
        //
        //////////////////////////////////////////////////////////////////////////

        ///<summary>
        /// Builds a <see cref="MailMessage"/> object from the properties defined by the current state of the <see cref="SmtpClientWriter"/>.
        ///</summary>
        ///
        ///<returns>
        /// A <see cref="MailMessage"/> object build from the properties of the log writer
        ///</returns>
        protected MailMessage FromModel(ref LogWriter.LogItem logItem)
        {
            MailMessage mailMessage = new MailMessage();

            // Add the serialized versions of the context info if required and provided
            if (logItem.ContextInfo != null)
            {
                // Built from a string in memory, so no temporary file is needed and the cleanup in
                // Write skips it.
                if (this.XmlContextInfoAsAttachement)
                {
                    // NOTE: Performance is key, so avoid as much string writing as possible

                    Attachment contextInfoXmlAttachement
                        = Attachment.CreateAttachmentFromString(this.ToXml(logItem.ContextInfo), contextInfoTempFilePrefix + ".xml");

                    mailMessage.Attachments.Add(contextInfoXmlAttachement);
                }

                if (this.BinaryContextInfoAsAttachement)
                {
                    String fileName;

                    //Create something like contextInfo00e2f0f1.bin file
                    using (FileStream stream = new FileStream(fileName = GetTempFileName(
                        contextInfoTempFilePrefix, binaryExtension), FileMode.Create, FileAccess.Write))
                    {
                        // The serialized bytes are written to a temporary file and the write
                        // stream closed before the file is reopened for the attachment.
                        byte[] bytes = this.ToBinary(logItem.ContextInfo);
                        stream.Write(bytes, 0, bytes.Length);
                    }

                    // The temporary file is reopened for reading and left open; the attachment
                    // reads from it at send time and Write closes and deletes it afterwards.
                    FileStream fileStream = File.OpenRead(fileName);

                    Attachment contextInfoBinAttachement = new Attachment(fileStream,
                        contextInfoTempFilePrefix + binaryExtension);

                    mailMessage.Attachments.Add(contextInfoBinAttachement);
                }
            }

            // Add the gzipped version of the physical log file if required and provided
            if (this.ZippedLogAsAttachement)
            {
                try
                {
                    // Now try to find any FileWriters registered with the logger
                    foreach (LogWriter logWriter in Logger.LogWriters)
                    {
                        // Only file writers have a log file on disk; every other writer is
                        // skipped.
                        if (logWriter is SimpleTextFileWriter)
                        {
                            String filePathName = (logWriter as SimpleTextFileWriter).FilePathName;
                            // A writer without a file path is skipped.
                            if (filePathName != null && filePathName.Length > 0)
                            {
                                // Notify any registered event receivers
                                if (this.onZipAttachment != null)
                                {
                                    ZipAttachmentEventArgs eventArgs = new ZipAttachmentEventArgs();
                                    eventArgs.LogWriter = logWriter as SimpleTextFileWriter;
                                    eventArgs.Cancel = false;

                                    // Handlers run in registration order on the logging thread;
                                    // any handler setting Cancel skips this writer's file.
                                    this.onZipAttachment(this, eventArgs);

                                    // Go with the next log writer in case the attachement should be canceled
                                    if (eventArgs.Cancel)
                                        continue;
                                }

                                // NOTE: Do not copy, but attach read-only, otherwise the original
                                // log could not be appended anymore
                                using (FileStream fileStream = new FileStream(filePathName,
                                        FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                                {
                                    String zippedFileName;
                                    FileStream intermediateFileStream;

                                    // Create a gzip file from the original and attach it
                                    using (intermediateFileStream = File.Create(zippedFileName
                                                = GetTempFileName(Path.GetFileNameWithoutExtension(filePathName), SmtpClientWriter.zipExtension)))
                                    {
                                        // The whole log is read into memory at once, so memory use
                                        // grows with the log file size.
                                        byte[] bytes = new byte[fileStream.Length];
                                        fileStream.Read(bytes, 0, bytes.Length);
                                        // The source is closed as soon as its bytes are copied so
                                        // the file writer is held up as briefly as possible.
                                        fileStream.Close();

                                        // Disposing the GZipStream flushes the compressed trailer;
                                        // the outer using then closes the temporary file before it
                                        // is reopened for reading.
                                        using (GZipStream gZipStream = new GZipStream(intermediateFileStream, CompressionMode.Compress))
                                            gZipStream.Write(bytes, 0, bytes.Length);
                                    }

                                    // The gzip file is reopened read-only for the attachment;
                                    // Write deletes it after the send.
                                    intermediateFileStream = File.OpenRead(zippedFileName);
                                    Attachment logAttachement = new Attachment(intermediateFileStream,
                                        Path.GetFileName(filePathName) + SmtpClientWriter.zipExtension);

                                    mailMessage.Attachments.Add(logAttachement);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while attaching logs does not stop the mail; the error text is
                    // sent as a text attachment instead, and attachments added before the failure
                    // remain.
                    mailMessage.Attachments.Add(Attachment.CreateAttachmentFromString(
                        "Could not attach log file to message : " + ex.Message, "LogFileAttachmentFailure.txt"));
                }
            }

            // Only the plain-text body is sent; no alternate views are carried over from the
            // model.
            mailMessage.AlternateViews.Clear();

            mailMessage.Bcc.Clear();
            foreach (MailAddress address in this.ModelMessage.Bcc)
                mailMessage.Bcc.Add(address);

            // NOTE: Performance is key
            mailMessage.Body = this.LogItemToString(ref logItem);
            mailMessage.BodyEncoding = this.ModelMessage.BodyEncoding;

            mailMessage.CC.Clear();
            foreach (MailAddress address in this.ModelMessage.CC)
                mailMessage.CC.Add(address);

            mailMessage.DeliveryNotificationOptions = this.ModelMessage.DeliveryNotificationOptions;
            mailMessage.From = this.ModelMessage.From;

            // The model's custom headers are copied onto the new message so each mail carries the
            // same headers.
            mailMessage.Headers.Clear();
            mailMessage.Headers.Add(this.ModelMessage.Headers);

            mailMessage.Priority = this.ModelMessage.Priority;

            // The body is always plain text regardless of the model setting.
            mailMessage.IsBodyHtml = false;
            mailMessage.Priority = this.ModelMessage.Priority;
            mailMessage.ReplyTo = this.ModelMessage.ReplyTo;
            mailMessage.Sender = this.ModelMessage.Sender;

            mailMessage.Subject = this.ModelMessage.Subject;

            // Now apply any modifications to the subject line, like severity or category level
            // NOTE: Performance is key, therefore try to avoid string concatenation wherever possible
            if (this.AppendSeverityToSubject)
                mailMessage.Subject += String.Format(CultureInfo.InvariantCulture, " [{0}]",
                                                     String.Format(this.SeverityFormat, logItem.Severity));

            // Empty or null categories are not appended, so no empty brackets appear in the
            // subject.
            if (this.AppendCategoryToSubject && logItem.Category != null && logItem.Category.Length > 0)
                mailMessage.Subject += String.Format(CultureInfo.InvariantCulture, " [{0}]", logItem.Category);

            mailMessage.SubjectEncoding = this.ModelMessage.SubjectEncoding;

            mailMessage.To.Clear();
            // Recipients are read through the locked property so a concurrent change to the list
            // is seen either whole or not at all.
            foreach (MailAddress address in this.Recipients)
                mailMessage.To.Add(address);

            return mailMessage;
        }


        //////////////////////////////////////////////////////////////////////////
        //
        // Function Name:   GetTempFileName
        //
        // Description:     Creates a new empty file with a random name in the
        //                    temporary directory.
        //
        // Returns:              The full path to the new temporary file.
        //
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Returns a new generated file name of a temporary file created somewhere in the
        /// temp directory.
        /// </summary>
        ///
        ///<remarks>
        /// The file name prefix as given by the caller is used as file name prefix for the
        /// new generated temporary file.
        ///</remarks>
        ///
        ///<param name="prefix">The prefix to use for the temporary file name</param>
        ///<param name="extension">The extension to use for the temporary file (note that the dot must be included !)</param>
        ///
        ///<returns>The full qualified file path name of the temp file, or <see langword="null"/>
        /// if no file name could be generated.</returns>
        protected static string GetTempFileName(string prefix, string extension)
        {
            // The format string becomes e.g. "C:\Temp\ContextInfo{0:X8}.bin"; the doubled braces
            // survive this first Format so each retry can fill in a new random number as eight hex
            // digits.
            String fileWithDirectoryAndExtension = Path.Combine(Path.GetTempPath(),
                prefix + String.Format(CultureInfo.InvariantCulture, "{{0:X8}}{0}", extension));

            // Seeding with the tick count mixed with the thread id keeps two threads that enter in
            // the same tick from producing the same sequence of names.
            Random autoRandom = new Random((int)DateTime.Now.Ticks ^ Thread.CurrentThread.ManagedThreadId);

            // Up to 1000 attempts are made; each collision with an existing file makes
            // FileMode.CreateNew throw and the loop tries the next random name.
            for (int i = 1000; i > 0; i--)
            {
                try
                {
                    String tempFileName;

                    // CreateNew both reserves the name and guarantees it did not exist; the file
                    // is left empty on disk for the caller to overwrite.
                    using (FileStream stream = new FileStream(
                        tempFileName = String.Format(CultureInfo.InvariantCulture, fileWithDirectoryAndExtension, autoRandom.Next()),
                        FileMode.CreateNew, FileAccess.Write)) { }

                    return tempFileName;
                }
                catch (Exception)
                {
                    // On the last attempt the exception is rethrown, so the caller sees the real
                    // cause instead of a null path.
                    if (i == 1)
                        throw;
                }
            }

            // Only reached if the loop body never runs, since the final failure rethrows.
            return null;
        }

        //////////////////////////////////////////////////////////////////////////
        //
        // Function Name:   ToXml
        //
        // Description:     Serializes the given object to an XML representation
        //
        // Returns:              The string representation of the serialized object
        //
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Serializes an object to XML format and declares it as UTF-8 encoded.
        /// </summary>
        ///
        ///<exception cref="LogWriterException">Will be thrown if the object cannot be serialized</exception>
        ///<param name="paramObject">The object to serialize.</param>
        ///<param name="singleLine">Whether the XML should be written on a single line.</param>
        ///<returns>The XML serialized object in string format.</returns>
        protected override string ToXml(object paramObject, bool singleLine)
        {
            // NOTE: Exceptions are handled by the caller function
            String retval = base.ToXml(paramObject, singleLine);

            // NOTE: Some mail clients cannot interpret unicode, so always fall-back to UTF-8 that they can display
            return LogWriter.SetEncoding(retval, Encoding.UTF8.WebName);
        }
    }
}
