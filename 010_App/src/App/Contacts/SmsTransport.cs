/*
 * Stores and lists SMS messages through an object-sync client instead of a modem. Each message is
 * turned into vMessage text, written under a parent folder named in the SYNCML config section, and
 * parsed back from the client's cached data. The second SmsTransport constructor builds one
 * ObjectSyncClient over the SyncML driver and passes it to a MessageStore for phone memory, so
 * StoreSms and the store's save, delete and list calls all use the same client. Message2 is the
 * concrete message: its ToString writes the text its parsing constructor reads back. SaveMessage
 * and StoreSms cast the incoming ISmsMessage to Message2. MessageStore caches parsed messages by
 * object id.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using App.Configuration;
using App.Contacts.Sim;
using App.Contacts2;
using App.Device;
using App.Modem;
using App.SyncAt;
using ConnectionModel;
using CountedFields;
using DriveSwitching;
using smlW;

namespace App.Contacts
{
	/// <summary>
	/// Summary description for Drv_gsm.
	/// </summary>
	public class SmsTransport : Devices.ISmsService
	{
		// objets membres
		protected AtDriver driver;

        /// <summary>
        /// Session specific configuration file <see cref="IConfigStore"/>
        /// </summary>
		protected IConfigStore config;

		/// <summary>
		/// Set only by the SyncML constructor; syncClient wraps it with the SYNC_JOB8 flag and is
		/// the same instance handed to phoneMemory.
		/// </summary>
		private SyncMlDriver connector;
		private ObjectSyncClient syncClient;

        /// <summary>
        /// Phone memory storage class <see cref="MessageMemory"/>
        /// </summary>
        private MessageMemory phoneMemory;

		#region Conversion
		/// <summary>
		/// Maps a phonebook source to an AT memory name: None and Phone give "ME", Sim gives "SM",
		/// and any other value gives null.
		/// </summary>
		private static string ToMemoryName(PhonebookSource iMemory) 
		{
			switch (iMemory) 
			{
				case PhonebookSource.None : 
					// in case of no SMS PDU protocol available, we use phone mem for sms save
				case PhonebookSource.Phone : 
					return "ME";
				case PhonebookSource.Sim : 
					return "SM";
				default : return null;
			}
		}
		#endregion

        #region ISMLMobile Members

        /// <summary>
        /// There is no SIM store here; this property returns null, so callers must use PhoneMemory.
        /// </summary>
        public MessageMemory SimMemory
        {
            get
            {
                return null;
            }
        }

        public MessageMemory PhoneMemory
        {
            get
            {
                return this.phoneMemory;
            }
        }

        /// <summary>
        /// SMS backed by vMessage text; the public fields are written directly by MessageStore and
        /// SmsTransport, bypassing the properties.
        /// </summary>
        public class Message2 : ISmsMessage
        {

            #region Members

            public string id = "";			//ID
            public string text = "";			//Text
            public string sender = "";		//Sender
            public string recipient = "";		//Recipient
            public DateTime sendDate;			//SendDate
            public DateTime receiveDate;			//ReceiveDate
            public DateTime ackDate;			//AckDate
            public bool isAck = false;		//IsAck

            /// <summary>
            /// Raw IrMC status and box values as read from or written to the vMessage; the Status
            /// getter maps them to a different string form.
            /// </summary>
            public string status = "DRAFT";
            public string box = "INBOX";
            #endregion


            #region Public methods
            public Message2()
            {
            }

            /// <summary>
            /// Parses a vMessage line by line with flags for the message, envelope (VENV), body and
            /// card blocks; TEL lines go to sender or recipient depending on whether they appear
            /// inside an envelope.
            /// </summary>
            public Message2(string id, string iObjData)
            {
                this.id = id;
                string l = iObjData;
                // Splits on '\n' only, so with CRLF input every line keeps its trailing '\r'.
                string[] lines = l.Split('\n');


                bool isMessage = false;
                bool isSender = false;
                bool isRecipient = false;
                bool isBody = false;

                //Set default value in case of no SendDate has been loaded
                text = "";
                // receiveDate is not in the vMessage text, so a parsed message always gets the
                // current local time here; sendDate keeps its default unless a body Date line is
                // found.
                receiveDate = DateTime.Now;

                for (int i = 0; i < lines.Length; i++)
                {
                    string s = lines[i];

                    //Check if we have a message
                    Match m = Regex.Match(s, "BEGIN:VMSG");
                    if (m.Success)
                        isMessage = true;

                    //check the value of the state
                    m = Regex.Match(s, @"X-IRMC-STATUS:(?<status>.*)");
                    if (m.Success)
                    {
                        // Status and box are taken only outside an envelope, so nested X-IRMC
                        // lines inside VENV cannot override the top-level values.
                        if (isMessage && !isRecipient)
                            status = m.Groups["status"].Value;
                    }

                    //Check if this is an message in the INBOX, SENT, or more ...
                    m = Regex.Match(s, @"X-IRMC-BOX:(?<box>.*)");
                    if (m.Success)
                    {
                        if (isMessage && !isRecipient)
                            box = m.Groups["box"].Value;
                    }

                    //Check if the actual position is a recipient or every other thing of the layer
                    m = Regex.Match(s, "BEGIN:VENV");
                    if (m.Success)
                    {
                        isRecipient = true;
                    }

                    //check for the eand of a recipient
                    m = Regex.Match(s, "END:VENV");
                    if (m.Success)
                    {
                        isRecipient = false;
                    }

                    //Check if the actual position is in the body block
                    m = Regex.Match(s, "BEGIN:VBODY");
                    if (m.Success)
                    {
                        isBody = true;
                        // The BEGIN and END markers of the body are skipped, so they never land in
                        // the text.
                        continue;
                    }

                    m = Regex.Match(s, "END:VBODY");
                    if (m.Success)
                    {
                        isBody = false;
                        continue;
                    }

                    // Inside the body, a line matching the Date pattern sets sendDate; every other
                    // line is appended to text with no separator, so body lines "Hi" and "there"
                    // give "Hithere".
                    if (isBody)
                    {
                        //Check if we have a date defined or other informations in the body
                        m = Regex.Match(s, @"Date:(?<day>[0-9]+)\.(?<month>[0-9]+)\.(?<year>[0-9]+)\s+(?<hour>[0-9]+):(?<minute>[0-9]+):(?<second>[0-9]+)");
                        if (m.Success)
                        {
                            // The groups are read day.month.year hour:minute:second but passed
                            // year first; an out-of-range part such as month 13 makes the DateTime
                            // constructor throw out of this constructor.
                            this.sendDate = new DateTime(int.Parse(m.Groups["year"].Value), int.Parse(m.Groups["month"].Value), int.Parse(m.Groups["day"].Value), int.Parse(m.Groups["hour"].Value), int.Parse(m.Groups["minute"].Value), int.Parse(m.Groups["second"].Value));
                        }
                        else
                        {
                            //add line to text
                            text += s;
                        }
                    }


                    //Check if this is a sender
                    m = Regex.Match(s, "BEGIN:VCARD");
                    if (m.Success)
                        isSender = true;
                    m = Regex.Match(s, "END:VCARD");
                    if (m.Success)
                        isSender = true;


                    //Check if the telephone number of the message sender could be loaded
                    m = Regex.Match(s, @"TEL\s*:\s*(?<number>\+?[0-9]*)", RegexOptions.Singleline);
                    // A TEL line such as "TEL:+123" gives the sender when it is outside VENV and
                    // the recipient when it is inside one; the number group accepts only an
                    // optional plus followed by digits.
                    if (m.Success && isSender != false && !isRecipient)
                        sender = m.Groups["number"].Value;
                    else
                        if (m.Success)
                            if (isSender)
                                if (isRecipient)
                                    recipient = m.Groups["number"].Value;
                }
                    
            }

            /// <summary>
            /// Builds the vMessage: a sender card, then a VENV holding the recipient card and a
            /// second VENV holding the body, closed by two END:VENV lines.
            /// </summary>
            public override string ToString() 
            {
                string ret = "";
                ret += "BEGIN:VMSG\n";
                ret += "VERSION:1.1\n";
                ret += "X-IRMC-STATUS:" + status + "\n";
                ret += "X-IRMC-BOX:" + box + "\n";
                // X-NOK-DT is sendDate as yyyyMMddTHHmmss with a literal Z, whatever the DateTime
                // kind; StoreSms sets sendDate to UTC before this is written.
                ret += "X-NOK-DT:" + this.sendDate.ToString("yyyyMMdd") + "T" + this.sendDate.ToString("HHmmss") + "Z\n";
                ret += "X-MESSAGE-TYPE:SUBMIT" + "\n";
                ret += "BEGIN:VCARD\n";
                ret += "VERSION:3.0\n";
                ret += "N:\n";
                ret += "TEL:" + sender + "\n";
                ret += "END:VCARD\n";
                ret += "BEGIN:VENV\n";

                ret += "BEGIN:VCARD\n";
                ret += "VERSION:3.0\n";
                ret += "N:\n";
                ret += "TEL:" + this.Recipient + "\n";
                ret += "END:VCARD\n";
                ret += "BEGIN:VENV\n";

                ret += "BEGIN:VBODY\n";
                // Uses dd.MM.yyyy HH:mm:ss, the same layout the parsing constructor's Date regex
                // expects, so sendDate survives a round trip to whole seconds.
                ret += "Date:" + ((DateTime)this.sendDate).ToString("dd") + "." + ((DateTime)this.sendDate).ToString("MM") + "." + ((DateTime)this.sendDate).ToString("yyyy") + " " + ((DateTime)this.sendDate).ToString("HH") + ":" + ((DateTime)this.sendDate).ToString("mm") + ":" + ((DateTime)this.sendDate).ToString("ss") +"\n";
                ret += this.text + "\n";
                ret += "END:VBODY\n";

                ret += "END:VENV\n";
                ret += "END:VENV\n";

                ret += "END:VMSG\n";
                    
                return ret;
            }
            #endregion

            #region Accessors / Mutators
            public string ID
            {
                get 
                {
                    return id;
                }
                set 
                {
                    id = value;
                }
            }
            public string Text
            {
                get 
                {
                    return text;
                }
                set 
                {
                    text = value;
                }
            }
            public string Sender
            {
                get 
                {
                    return sender;
                }
                set 
                {
                    sender = value;
                }
            }
            public string Recipient
            {
                get 
                {
                    return recipient;
                }
                set 
                {
                    recipient = value;
                }
            }
            public DateTime SendDate
            {
                get 
                {
                    return sendDate;
                }
                set 
                {
                    sendDate = value;
                }
            }
            public DateTime ReceiveDate
            {
                get 
                {
                    return receiveDate;
                }
                set 
                {
                    receiveDate = value;
                }
            }
            public DateTime AckDate
            {
                get 
                {
                    return ackDate;
                }
                set 
                {
                    ackDate = value;
                }
            }
            public bool IsAck
            {
                get 
                {
                    return isAck;
                }
                set 
                {
                    isAck = value;
                }
            }

            public string Box
            {
                get
                {
                    return this.box;
                }
                set
                {
                    this.box = value;
                }
            }

            /// <summary>
            /// The getter maps box and status to storage-status text: SENT gives "STO SENT", INBOX
            /// with READ or UNREAD gives "REC READ" or "REC UNREAD", DRAFT gives "STO UNSENT", and
            /// anything else gives "ALL". The setter stores the raw value, so reading does not
            /// return what was written.
            /// </summary>
            public string Status
            {
                get
                {
                    if (this.box == "SENT")
                        return "STO SENT";
                    else if (this.box == "INBOX" && this.status == "READ")
                        return "REC READ";
                    else if (this.box == "INBOX" && this.status == "UNREAD")
                        return "REC UNREAD";
                    else if (this.box == "DRAFT")
                        return "STO UNSENT";

                    return "ALL";
                }
                set
                {
                    this.status = value;
                }

            }

            /// <summary>
            /// Any box whose lower-cased name contains "inbox" counts as received; every other box,
            /// DRAFT included, counts as sent.
            /// </summary>
            public Direction EnumStatus
            {
                get
                {
                    if (this.box.ToLower().Contains("inbox"))
                        return Direction.Receive;
                    else
                        return Direction.Send;
                } 
            }
            public bool ReqStatusRep
            {
                get
                {
                    return false;
                }
            }
            #endregion

            #region Interface ISmsMessage Members

            public bool IsValidFor(Channel channel)
            {
                return false;
            }

            #endregion
        }
       


        /// <summary>
        /// Implementation of MessageMemory
        /// </summary>
        public class MessageStore : MessageMemory
        {
            #region Members

            /// <summary>
            /// Session specific configuration file <see cref="IConfigStore"/>
            /// </summary>
            protected IConfigStore config;

            /// <summary>
            /// Memory Type definition
            /// </summary>
            protected PhonebookSource memoryType;

            /// <summary>
            /// Memory Used
            /// </summary>
            public int memoryUsed;

            /// <summary>
            /// Memory Total
            /// </summary>
            public int memoryTotal;

            /// <summary>
            /// The client shared with SmsTransport; all reads, writes and deletes go through it.
            /// </summary>
            private ObjectSyncClient syncClient;

            protected bool needToLoad = true;
            /// <summary>
            /// SMS messages contents
            /// </summary>
            private HybridDictionary messages = new HybridDictionary();
            #endregion

            #region Accessors/Mutators

            /// <summary>
            /// Bal container for all collected sms
            /// </summary>
            public ICollection Textos
            {
                get
                {
                    // A live view of the dictionary's values, so later loads and deletes show up
                    // in it.
                    return this.messages.Values;
                }
            }

            public bool NeedToLoadMessage
            {
                get
                {
                    return needToLoad;
                }
            }

            public int MemoryUsed
            {
                get
                {
                    return memoryUsed;
                }
            }

            public int MemoryTotal
            {
                get
                {
                    return memoryTotal;
                }
            }

            #endregion

            /// <summary>
            /// Default constructor
            /// </summary>
            /// <param name="iCfg"></param>
            /// <param name="iMem"></param>
            /// <param name="iObjApi"></param>
            public MessageStore(IConfigStore iCfg, PhonebookSource iMem, ObjectSyncClient iObjApi)
            {
                memoryType = iMem;
                config = iCfg;
                memoryUsed = 0;
                memoryTotal = 0;

                syncClient = iObjApi;
            }

            #region Interface ISMSMemory implementation

            /// <summary>
            /// Collect all SMSs contents
            /// </summary>
            /// <param name="iChannel"></param>
            public void SelectMemory(Channel iChannel)
            {
            }

            /// <summary>
            /// Does nothing; the ref message is returned unchanged.
            /// </summary>
            public void ReadMessage(Channel iChannel, bool ignoreTZ, ref ISmsMessage texto)
            {
            }

            /// <summary>
            /// Fetches the channel's object ids and parses cached data only for ids not already
            /// held. Existing entries are kept as they are, and ids no longer listed are not
            /// removed.
            /// </summary>
            public void ReadAllMessages(Channel iChannel, bool ignoreTZ)
            {
                needToLoad = true;

                ArrayList list = new ArrayList();
                // The third argument is passed as null.
                syncClient.ListIds(iChannel, list, null);
                foreach (string itemID in list)
                {
                    if (!this.messages.Contains(itemID))
                    {
                        // A cached item that is not valid vMessage text still produces a Message2
                        // with default fields, unless its Date line is out of range, which throws.
                        Message2 itemData = new Message2(itemID, syncClient.GetCachedData(itemID));
                        this.messages.Add(itemID, itemData);
                    }
                }
            }
            #endregion
            /// <summary>
            /// Delete a message from memory
            /// </summary>
            /// <param name="iChannel">SyncML channel</param>
            /// <param name="iTexto">Message to delete</param>
            public void DeleteMessage(Channel iChannel, ISmsMessage iTexto)
            {
                // The remote object is removed first; the local entry is dropped only if that call
                // returns without throwing.
                try 
                {
                    this.syncClient.RemoveObject(iChannel, iTexto.ID);

                    //if no error (exception), remove item
                    this.messages.Remove(iTexto.ID);
                }
                catch
                {
                    // Every failure becomes an ENOSYS ErrorException, and the original exception
                    // is not attached.
                    throw new ErrorException(FileErrorCode.ENOSYS,"operation failed");
                }
            }


            /// <summary>
            /// Save a SMS message in the local storage
            /// </summary>
            /// <param name="iChannel">SyncML channel definition</param>
            /// <param name="iTexto">Message to store</param>
            /// <param name="iStatus">SMS status <see cref="MessageStatus"/></param>
            /// <returns>The stored message</returns>
            public ISmsMessage SaveMessage(Channel iChannel, ISmsMessage iTexto, MessageStatus iStatus)
            {
                ((SmsTransport.Message2)iTexto).status = "READ";
                ((SmsTransport.Message2)iTexto).box = "DRAFT";

                //Set parent
                string parent = "";

                //Check for source id of the synchronization
                IConfigStore dconfig = iChannel.Driver.IniFile.GetSection("SYNCML");
                // With SMS_SUPPORT_TARGET_PARENT set to "YES", a draft folder id "D" gives parent
                // "D#0"; any other value gives "D0".
                if (dconfig.GetRawString("SMS_SUPPORT_TARGET_PARENT") == "YES")
                {
                    parent = dconfig.GetRawString("SMS_DB_DRAFT") + "#0";
                }
                else
                {
                    parent = dconfig.GetRawString("SMS_DB_DRAFT") + "0";
                }
                

                // The id returned by WriteObject replaces the message id before it is used as the
                // key, so a returned id already in the dictionary makes Add throw; that error is
                // then reported as ENOSYS.
                try
                {
                    //create the sms message in memory
                    ((SmsTransport.Message2)iTexto).id = this.syncClient.WriteObject(iChannel, iTexto.ToString(), parent);

                    //add the message to the memory collection
                    messages.Add(iTexto.ID, iTexto);
                }
                catch
                {
                    //rethrow error if ever appended
                    throw new ErrorException(FileErrorCode.ENOSYS,"operation failed");
                }

                // The same instance that was passed in, now carrying the new id and the DRAFT box.
                return iTexto;
            }

           /// <summary>
            /// Save a SMS message in the local storage
            /// </summary>
            /// <param name="iChannel">SyncML channel definition</param>
            /// <param name="iTexto">Message to store</param>
            /// <param name="iStatus">SMS status <see cref="MessageStatus"/></param>
            /// <param name="refId">ID of the protocol unit allowing association between Report and sent message</param>
            /// <returns>The stored message</returns>
            public ISmsMessage SaveMessageWithId(Channel iChannel, ISmsMessage iTexto, MessageStatus iStatus, out int refId)
            {
                refId = -1;
                return null;
            }

        }

        

        #endregion
        #region Constructor
        /// <summary>
        /// Constructs .
        /// </summary>
		public SmsTransport(AtDriver iDriver, IConfigStore iCfg)
        {
        }

        #endregion
        #region Constructor
        /// <summary>
        /// Constructs .
        /// </summary>
		public SmsTransport(IConfigStore iCfg, SyncMlDriver iConnector)
        {
            // syncClient must exist before the MessageStore is built, because the store keeps the
            // reference it is given.
            connector = iConnector;
            this.config = iCfg;
			syncClient = new ObjectSyncClient(iConnector, SyncFlags.SYNC_JOB8);
            phoneMemory = new MessageStore(iCfg, PhonebookSource.Phone, this.syncClient);
		}

		#endregion
		#region Propriétés

		/// <summary>
		/// Both limits are fixed at 160 characters, whatever the encoding.
		/// </summary>
		public int MaxGsmChars
		{
			get
			{
				return 160;
			}
		}
		
		public int MaxUnicodeChars
		{
			get
			{
				return 160;
			}
		}

		public IMessageStore StorageApi
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region Memory Selection functions

        /// <summary>
        /// Returns false only if SelectMemory throws; the phone store's SelectMemory has an empty
        /// body.
        /// </summary>
        public bool IsReady(Channel iChannel)
        {
            try
            {
                this.phoneMemory.SelectMemory(iChannel);
            }
            catch (Exception )
            {
                return false;
            }

            return true;
        }
		#endregion

		#region Constitution de SMSs
        /// <summary>
        /// Only recipient and text are set; box INBOX, status DRAFT and a default sendDate come
        /// from the Message2 field initializers.
        /// </summary>
        public ISmsMessage CreateMessage(string iRecipient, int iClass, string iText, bool iReqStatusRep)
		{
            SmsTransport.Message2 ret = new Message2();
            ret.Recipient = iRecipient;
            ret.Text = iText;

            return ret;
		}

        public ISmsMessage CreateMessageWithPeriod(string iRecipient, int iClass, int iPeriod, string SmsC, string iText, bool iReqStatusRep)
		{
            SmsTransport.Message2 ret = new Message2();
            ret.Recipient = iRecipient;
            ret.Text = iText;

            return ret;
		}
		#endregion

		#region Sending SMS functions

        /// <summary>
        /// Writes the message to the outbox folder as a received, read message stamped with the
        /// current UTC time, and sets its id from the client. Unlike SaveMessage, it does not add
        /// the message to phoneMemory's dictionary. It returns 0 on success.
        /// </summary>
        public int StoreSms(Channel iChannel, ISmsMessage iTexto)
		{
            ((SmsTransport.Message2)iTexto).status = "READ";
            ((SmsTransport.Message2)iTexto).box = "INBOX";
            ((SmsTransport.Message2)iTexto).sendDate = DateTime.Now.ToUniversalTime();

            //Set parent
            string parent = "";

            //Check for source id of the synchronization
            IConfigStore dconfig = iChannel.Driver.IniFile.GetSection("SYNCML");
            // The parent is built the same way as in SaveMessage, but from SMS_DB_OUTBOX.
            if (dconfig.GetRawString("SMS_SUPPORT_TARGET_PARENT") == "YES")
            {
                parent = dconfig.GetRawString("SMS_DB_OUTBOX") + "#0";
            }
            else
            {
                parent = dconfig.GetRawString("SMS_DB_OUTBOX") + "0";
            }

            try
            {
                ((SmsTransport.Message2)iTexto).id = syncClient.WriteObject(iChannel, iTexto.ToString(), parent);
            }
            catch
            {
                // Any write failure, including a non-Message2 argument failing the cast inside the
                // try, becomes ENOSYS without the original exception.
                throw new ErrorException(FileErrorCode.ENOSYS, "operation failed");
            }
            return 0;
        }

        #endregion
		#region Réception d'SMSs

		public ICollection ReadSmsList(Channel iChannel,  string memory, int index, bool ignoreTZ)
		{
            return null;
		}

		#endregion
    }

    
}
