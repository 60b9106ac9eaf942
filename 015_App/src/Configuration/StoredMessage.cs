/*
 * Holds one stored SMS, MMS or delivery receipt and persists it in a fixed binary field order.
 * Forward fills the fields from a device message and derives the lookup key, and the BinaryReader
 * constructor reads what Save writes. Save writes nothing for receipts, so only messages
 * round-trip. Reading may rewrite an older key format and reports each old-to-new pair through the
 * caller's dictionary.
 */
namespace Configuration
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Text;
	using System.Text.RegularExpressions;

	using App.CallHistory;
	using App.Sims;
	using App.Telephony;
	using g;
	
	public class StoredMessage : IMmsMessage
	{
		#region Members	

		/// <summary>
		/// Size value that marks an SMS received only in part; IsIncomplete tests for it.
		/// </summary>
		private const int IncompleteSmsIndicator = -1234;

		protected int messageId;
		protected int size = 0;
		protected string key;
		protected string sender;
		protected string[] storage;
		protected string recipients;
		protected string subject;
		protected string meId;
		protected string ackRef;
		protected bool isMms = false;
		protected bool isAck = false;
		protected bool isRead = true;
		protected DateTime date;
		protected DateTime ackDate;
		protected Pdu[] pdus;
		protected StorageLocation location;
		#endregion

		#region Constructors

		// Deserialize
		internal StoredMessage(BinaryReader iBr, Dictionary<string, string> oConvertedKeys)
		{
			messageId = iBr.ReadInt32();
			size = iBr.ReadInt32();
			key = iBr.ReadString();
			sender = iBr.ReadString();
			recipients = iBr.ReadString();
			subject = iBr.ReadString();
			long ticks = iBr.ReadInt64();
			// Out-of-range ticks become MinValue instead of making the DateTime constructor throw.
			if (ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks)
			{
				date = new DateTime(ticks);
			}
			else
			{
				date = DateTime.MinValue;
			}
			meId = iBr.ReadString();
			ackRef = iBr.ReadString();
			isMms = iBr.ReadBoolean();
			isRead = iBr.ReadBoolean();

			// The storage string may be missing at the end of the stream. On end of stream, the
			// position saved here is restored and storage stays null.
			long streamPosition = iBr.BaseStream.Position;
			try
			{
				string sTempStorage = iBr.ReadString();
				// Only a string that contains ';' is split, matching the format Save writes:
				// "a;b;" trims to "a;b" and gives two names. "<empty>", or text with no ';',
				// leaves storage null.
				if (!string.IsNullOrEmpty(sTempStorage) && sTempStorage != "<empty>" && sTempStorage.LastIndexOf(';') != -1)
				{
					storage = sTempStorage.Trim(';').Split(';');
				}
			}
			catch (EndOfStreamException)
			{
				storage = null;
				iBr.BaseStream.Seek(streamPosition, SeekOrigin.Begin);
			}

			// A key not prefixed by subject@ that ends in digits@digits followed by six zeros gets
			// "-" and the subject's hash in eight hex digits appended. Only the first old-to-new
			// mapping for each old key is kept in oConvertedKeys.
			if (!key.StartsWith(subject + "@"))
			{
				Match mTmp = Regex.Match(key, @"\d+@\d+000000$");
				if (mTmp.Success)
				{
					string sTemp = key;
					key += ("-" + subject.GetHashCode().ToString("X8"));
					if (!oConvertedKeys.ContainsKey(sTemp))
					{
						oConvertedKeys.Add(sTemp, key);
					}
				}
			}
		}

		internal StoredMessage(IDeviceMessage iMsg, int iId)
		{
			Forward(iMsg);
			messageId = iId;
		}
		#endregion

		#region Public method

		internal void Save(BinaryWriter iWr)
		{
			// Receipts write nothing at all. Messages write their fields in the exact order the
			// reading constructor expects; ackDate, pdus and location are not persisted.
			if (!isAck)
			{
				iWr.Write(messageId);
				iWr.Write(size);
				iWr.Write(key);
				iWr.Write(sender);
				iWr.Write(recipients);
				iWr.Write(subject);
				iWr.Write(date.Ticks);
				// A message read from the phone has no MeId (MMS only) and no receipt reference yet.
				iWr.Write(meId ?? string.Empty);
				iWr.Write(ackRef ?? string.Empty);
				iWr.Write(isMms);
				iWr.Write(isRead);

				StringBuilder oStorage = new StringBuilder();
				if (storage == null || storage.Length == 0)
				{
					oStorage.Append("<empty>");
				}
				else
				{
					foreach (string s in storage) { oStorage.AppendFormat("{0};", s); }
				}
				iWr.Write(oStorage.ToString());
			}
		}

		#endregion

		#region In messages callback and functionality.
		public static string GetUnknownSymbol
		{
			get
			{
				if (ProductSettings.ReplaceQuestionMarkByUnknown)
				{
					return "LB_UNKNOWN_MARK";
				}

				return "<?>";
			}
		}

		public void Forward(IDeviceMessage iMsg)
		{
			if (!iMsg.IsAck)
			{
				date = iMsg.Msg.Date;

				// A zero date gives a key of the sender, "@", and each recipient followed by "-":
				// sender s with recipients r1 and r2 gives "s@r1-r2-". Any other date gives
				// originator@ticks, "-", and the sender's hash in eight hex digits.
				if (date.Ticks == 0)
				{
					key = iMsg.Msg.Sender + "@";
					foreach (string s in iMsg.Msg.Recipients)
					{
						key += s + "-";
					}
				}
				else
				{
					key = iMsg.Msg.Originator + "@" + date.Ticks + "-" + iMsg.Msg.Sender.GetHashCode().ToString("X8");
				}

				sender = string.IsNullOrEmpty(iMsg.Msg.Originator) ? GetUnknownSymbol : Contact.Normalize(iMsg.Msg.Originator);
				recipients = string.IsNullOrEmpty(iMsg.RecipientsText) ? GetUnknownSymbol : iMsg.RecipientsText;
				meId = iMsg.MeId;
				subject = iMsg.Msg.Sender; // I know it's weird but it keeps compatibility for message serialization before Digital MMS development. Until now subject comes from iMsg.Msg.Subject.

				ackRef = iMsg.AckRef;
				isMms = (iMsg.Msg.Type == MessageContent.MessageKind.MS_Message);
				storage = iMsg.Msg.Storage;
				isAck = false;
				// size is set only for a partial SMS. Otherwise it keeps its previous value, which
				// is 0 on a new object.
				if (!isMms && iMsg.Msg.IsPartial)
				{
					size = IncompleteSmsIndicator;
				}
			}
			else
			{
				date = iMsg.MsgAck.Date;
				ackDate = iMsg.MsgAck.AckDate;
				// Receipt keys join the sender with the ticks of both dates, so two receipts from
				// one sender get distinct keys when either date differs.
				key = iMsg.MsgAck.Sender + "@" + date.Ticks + "-" + ackDate.Ticks;

				sender = string.IsNullOrEmpty(iMsg.MsgAck.Sender) ? GetUnknownSymbol : Contact.Normalize(iMsg.MsgAck.Sender);
				recipients = GetUnknownSymbol;
				meId = string.Empty;
				subject = string.Empty;
				ackRef = iMsg.MsgAck.Token.ToString();
				isMms = false;
				storage = null;
				isAck = true;
			}
		}
		#endregion

		#region Public Properties

		public int MessageId
		{
			get { return messageId; }
			set { messageId = value; }
		}

		public int Size
		{
			get { return size; }
			set { size = value; }
		}

		public string Sender
		{
			get { return sender; }
			set { sender = value; }
		}

		public string[] Storage
		{
			get { return storage; }
			set { storage = value; }
		}

		public string Recipients
		{
			get { return recipients; }
			set { recipients = value; }
		}

		public string Subject
		{
			get { return subject; }
			set { subject = value; }
		}

		public bool IsMms
		{
			get { return isMms; }
		}

		public bool IsAck
		{
			get { return isAck; }
		}

		public bool IsIncomplete
		{
			get
			{
				return !isMms && size == IncompleteSmsIndicator;
			}
		}

		public bool IsRead
		{
			get { return isRead; }
			set { isRead = value; }
		}

		public DateTime Date
		{
			get { return date; }
			set { date = value; }
		}

		public DateTime AckDate
		{
			get { return ackDate; }
			set { ackDate = value; }
		}

		internal string MeId
		{
			get { return meId; }
			set { meId = value; }
		}

		internal Pdu[] Pdus
		{
			get { return pdus; }
			set { pdus = value; }
		}

		public string Key
		{
			get { return this.key; }
			set { this.key = value; }
		}

		public StorageLocation Location
		{
			get { return location; }
			set { location = value; }
		}

		#endregion
	}
}
