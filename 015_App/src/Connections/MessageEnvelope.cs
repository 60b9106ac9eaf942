/*
 * Wraps either a message or a delivery receipt, together with recipient text, a receipt reference
 * and MeId, and serializes it as a versioned cache record. WriteRecord and ReadRecord must list
 * fields in the same order. ReadRecord rebuilds the inner message or receipt first, then restores
 * the three envelope values.
 */
namespace Connections
{
	using System;
	using System.IO;

	using App.CallHistory;
	using App.Sims;
	using O;

	/// <summary>
	/// IsAck depends on which constructor ran: only the receipt constructor sets ackMessage.
	/// </summary>
	public class MessageEnvelope : IDeviceMessage
	{
		#region Constants
		
		private const string XMlKeyRecipients = "ToTxt";
		private const string XMlKeyMeId = "MeId";
		private const string XMlKeyAckRef = "AckRef";
		protected MessageContent message = null;
		protected AckMessage ackMessage = null;
		#endregion

		#region Constructors

		public MessageEnvelope()
		{
			message = new MessageContent();
		}

		internal MessageEnvelope(AckMessage iMsg)
		{
			ackMessage = iMsg;
		}

		internal MessageEnvelope(MessageContent iMsg)
		{
			message = iMsg;
			// RecipientsText is still unset here, so recipients are joined with ";": a and b give
			// "a;b". A null or empty array leaves it null.
			if (string.IsNullOrEmpty(RecipientsText) && message.Recipients != null && message.Recipients.Length > 0)
			{
				string Recipients = "";
				foreach (string sRecipient in message.Recipients)
				{
					Recipients += sRecipient + ";";
				}

				RecipientsText = Recipients.TrimEnd(';');
			}
		}
		#endregion

		#region Public properties
		public string RecipientsText
		{
			get;
			set;
		}

		public string AckRef
		{
			get;
			set;
		}

		public string MeId
		{
			get;
			set;
		}

		public bool IsAck
		{
			get { return ackMessage != null; }
		}

		public MessageContent Msg
		{
			get { return message; }
		}
	
		public AckMessage MsgAck
		{
			get { return ackMessage; }
		}
	
		#endregion
	
		#region Cache record

		/// <summary>Format number of a cached message record.</summary>
		private const int RecordFormat = 1;

		private static void WriteStrings(BinaryWriter iWr, string[] iValues)
		{
			// A count of -1 marks null, so ReadStrings returns null rather than an empty array.
			// Null elements are written, and read back, as empty strings.
			iWr.Write(iValues == null ? -1 : iValues.Length);
			if (iValues != null)
			{
				foreach (string s in iValues)
				{
					iWr.Write(s ?? "");
				}
			}
		}

		private static string[] ReadStrings(BinaryReader iBr)
		{
			int n = iBr.ReadInt32();
			if (n < 0)
			{
				return null;
			}
			string[] r = new string[n];
			for (int i = 0; i < n; i++)
			{
				r[i] = iBr.ReadString();
			}
			return r;
		}

		/// <summary>
		/// Writes the message as one record of the folder's cache file (see RootFolder): the
		/// envelope values, then either the receipt or the message with its enclosures.
		/// </summary>
		internal void WriteRecord(BinaryWriter iWr)
		{
			iWr.Write(RecordFormat);
			iWr.Write(RecipientsText ?? "");
			iWr.Write(AckRef ?? "");
			// A flag comes before MeId so that null and empty survive the round trip as different
			// values.
			iWr.Write(MeId != null);
			iWr.Write(MeId ?? "");
			iWr.Write(IsAck);
			if (IsAck)
			{
				iWr.Write(ackMessage.Sender ?? "");
				iWr.Write(ackMessage.Token);
				iWr.Write(ackMessage.Value);
				iWr.Write(ackMessage.Date.Ticks);
				iWr.Write(ackMessage.AckDate.Ticks);
				return;
			}
			App.Core.SmsMessage m = message.Message;
			iWr.Write((int)m.Type);
			iWr.Write(m.RecvDate.Ticks);
			iWr.Write(m.Sender ?? "");
			WriteStrings(iWr, m.Recipients);
			WriteStrings(iWr, m.Ccs);
			WriteStrings(iWr, m.Bccs);
			iWr.Write(m.Text ?? "");
			iWr.Write(m.Subject ?? "");
			iWr.Write(m.Smile ?? "");
			WriteStrings(iWr, m.Storage);
			WriteStrings(iWr, m.Result);
			iWr.Write(m.Incomplete);
			iWr.Write(m.RequireAck);
			string[] names = m.Enclosures ?? new string[0];
			iWr.Write(names.Length);
			foreach (string name in names)
			{
				byte[] data = m.GetEnclosureData(name) ?? new byte[0];
				iWr.Write(name);
				iWr.Write(data.Length);
				iWr.Write(data);
			}
		}

		/// <summary>Reads a record written by WriteRecord; null for an unknown format.</summary>
		internal static MessageEnvelope ReadRecord(BinaryReader iBr)
		{
			// A format mismatch returns null after consuming only the four-byte number, leaving
			// the stream in the middle of the record.
			if (iBr.ReadInt32() != RecordFormat)
			{
				return null;
			}
			string recipientsText = iBr.ReadString();
			string ackRef = iBr.ReadString();
			bool hasMeId = iBr.ReadBoolean();
			string meId = iBr.ReadString();
			MessageEnvelope r;
			if (iBr.ReadBoolean())
			{
				// Token and Value go back into Ref and Value, and the two dates into RecvDate and
				// AckDate, in the order WriteRecord wrote them.
				App.Obex.SmsMessage ack = new App.Obex.SmsMessage();
				ack.Sender = iBr.ReadString();
				ack.Ref = iBr.ReadInt32();
				ack.Value = iBr.ReadInt32();
				ack.RecvDate = new DateTime(iBr.ReadInt64());
				ack.AckDate = new DateTime(iBr.ReadInt64());
				r = new MessageEnvelope(new AckMessage(ack));
			}
			else
			{
				App.Core.SmsMessage m = new App.Core.SmsMessage();
				m.Type = (App.Core.SmsMessage.MessageType)iBr.ReadInt32();
				m.RecvDate = new DateTime(iBr.ReadInt64());
				m.Sender = iBr.ReadString();
				m.Recipients = ReadStrings(iBr);
				m.Ccs = ReadStrings(iBr);
				m.Bccs = ReadStrings(iBr);
				m.Text = iBr.ReadString();
				m.Subject = iBr.ReadString();
				string smil = iBr.ReadString();
				// An empty SMIL string, which WriteRecord also writes for null, leaves Smile
				// unset.
				if (smil.Length > 0)
				{
					m.Smile = smil;
				}
				m.Storage = ReadStrings(iBr);
				m.Result = ReadStrings(iBr);
				m.Incomplete = iBr.ReadBoolean();
				m.RequireAck = iBr.ReadBoolean();
				int n = iBr.ReadInt32();
				for (int i = 0; i < n; i++)
				{
					string name = iBr.ReadString();
					// Each enclosure is a name, a byte count and that many bytes; missing data was
					// written as zero bytes.
					byte[] data = iBr.ReadBytes(iBr.ReadInt32());
					m.AddEnclosure(name, data);
				}
				r = new MessageEnvelope(new MessageContent(m));
			}
			r.RecipientsText = recipientsText;
			r.AckRef = ackRef;
			r.MeId = hasMeId ? meId : null;
			return r;
		}

		#endregion
	}
}
