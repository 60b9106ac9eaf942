/*
 * Holds one SMS or MMS message as named values in the inherited property bag, under the short
 * string keys declared below. It can turn a message into encoded SMS PDUs, splitting long content
 * into numbered parts, and it can rebuild messages from PDUs read off a phone by grouping the
 * parts by sender, reference and count. MMS messages are built from a decoded MMS PDU by walking
 * its MIME parts into text, SMIL and named enclosures. Nested adapter classes give MMS sending a
 * read-only view of the same stored values. One static reference byte is shared by every encoding
 * call and advances once for each multi-part message.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing;

using ActiveSync;
using App.Configuration;
using App.Contacts;
using App.Contacts.Sim;
using App.Contacts.Simulator;
using App.Contacts2;
using App.Ndis;
using App.SyncAt;
using Devices;
using DriveSwitching;
using SmartConnect;
using Slideshow;

namespace App.Core
{
	/// <summary>
	/// Every property stores its value in the inherited bag, so a value set through one accessor is
	/// read back by any other accessor or method that uses the same key.
	/// </summary>
	public class SmsMessage : PropertyBag, ISmilSource
	{
		/// <summary>
		/// Size limit in bytes for the checked enclosure paths; only data strictly smaller than
		/// this is accepted, so exactly 51200 bytes is refused.
		/// </summary>
		public const int MaxEnclosureSize = 51200;

		/// <summary>
		/// Bag keys for each field; some accessors pass the same text as a literal string instead
		/// of the constant, which names the same entry.
		/// </summary>
		private const string TypeKey = "type";
		private const string SmscKey = "smsc";
		private const string SmscEncodePlusCharKey = "smsc_encode_plus_char";
		private const string TextKey = "text";
		private const string DataKey = "data";
		private const string RecipientsKey = "rcpt";
		private const string CcsKey = "cc__";
		private const string BccsKey = "bcc_";
		private const string SenderKey = "sndr";
		private const string AckKey = "ack_";
		private const string RecvDateKey = "rdat";
		private const string SubjectKey = "subj";
		private const string EnclosuresKey = "encl";
		/// <summary>
		/// Enclosure bytes are stored under "@" plus the enclosure name, while the names and their
		/// byte counts are kept in two separate lists.
		/// </summary>
		private const string EnclosureSizesKey = "ecll";
		private const string SmilKey = "smil";
		private const string ClassKey = "clss";
		private const string PeriodKey = "period";
		private const string StorageKey = "storage";
		private const string ResultKey = "coderesult";
		private const string IncompleteKey = "incomplete_";

		/// <summary>
		/// Set only when the message was built by CreateFromTexts, where it keeps the phone-side
		/// object the message came from.
		/// </summary>
		protected ISmsMessage texto;

		/// <summary>
		/// Raw PDUs the message was parsed from, in the order they were added; encoding does not
		/// read this list.
		/// </summary>
		protected ArrayList pdus = new ArrayList();

		public SmsMessage()
		{
		}

		/// <summary>
		/// Stored as the enum's integer value under "type"; the Subject getter branches on it.
		/// </summary>
		public MessageType Type
		{
			get
			{
				return (MessageType)GetInt("type");
			}
			set
			{
				SetValue("type", (int) value);
			}
		}

		protected void AddPdu(ISmsPdu iPdu)
		{
			pdus.Add(iPdu);
		}

		public ISmsMessage Texto
		{
			get
			{
				return texto;
			}
			set
			{
				texto = value;
			}
		}

		public ISmsPdu[] Pdus
		{
			get
			{
				// Returns a new array each time, so changing the result does not change the stored
				// list.
				return (ISmsPdu[])pdus.ToArray(typeof(ISmsPdu));
			}

			set
			{
				// Replaces the whole list; a null value makes AddRange throw after the list has
				// already been cleared.
				pdus.Clear();
				pdus.AddRange(value);
			}
		}

		public string Smsc
		{
			get
			{
				return GetValue("smsc", (string)null);
			}
			set
			{
				SetValue("smsc", value);
			}
		}
        /// <summary>
        /// Passed to SetSmscNumber together with the SMSC number when PDUs are encoded; false when
        /// never set.
        /// </summary>
        public bool SmscEncodePlusChar
        {
            get
            {
                return GetValue("smsc_encode_plus_char", false);
            }
            set
            {
                SetValue("smsc_encode_plus_char", value);
            }
        }
		public string Text
		{
			get
			{
				// Unset reads as an empty string, not null.
				return GetValue(TextKey, "");
			}
			set
			{
				// Assigning null keeps the previous text; the same null rule holds for Smile,
				// Sender, Data and Subject.
				if (value!=null)
				{
					SetValue("text", value);
				}
			}
		}

		/// <summary>
		/// Adds the enclosure with no size limit and always reports success.
		/// </summary>
		public bool AddEnclosure(string iName, byte[] iData)
		{
			AppendString(EnclosuresKey, iName);
			AppendInt(EnclosureSizesKey, iData.Length);
			SetValue("@"+iName, iData);
			return true;
		}
		public bool TryAddEnclosure(string iName, byte[] iData)
		{
			// Same storage as AddEnclosure, but refuses data of MaxEnclosureSize bytes or more and
			// stores nothing in that case.
			if (iData.Length<MaxEnclosureSize)
			{
				AppendString(EnclosuresKey, iName);
				AppendInt(EnclosureSizesKey,iData.Length);
				SetValue("@"+iName, iData);
                return true;
			}
            return false;
		}
        /// <summary>
        /// Reads the whole file and stores it under its file name without the directory; false when
        /// the file is too large or TryAddEnclosure refuses it.
        /// </summary>
        public bool AddEnclosureFile(string iFilePath)
        {
            bool RetVal = false;
            FileStream fsin = new FileStream(iFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            if (fsin.Length < MaxEnclosureSize)
            {
                byte[] aByte = new byte[fsin.Length];
                // One Read call fills the buffer; the length check above keeps the file under
                // 51200 bytes.
                fsin.Read(aByte, 0, (int)fsin.Length);
                RetVal = TryAddEnclosure(Path.GetFileName(iFilePath), aByte);
            }
            fsin.Close();

            return RetVal;
        }
        /// <summary>
        /// An image that fits within iMaxSize on both axes is stored as the original file bytes; a
        /// larger one is scaled, re-encoded as JPEG and stored under the original file name.
        /// </summary>
        public bool AddImageEnclosure(string iFilePath, Size iMaxSize)
        {
            bool RetVal = false;
            Bitmap originalBmp;
            originalBmp = new Bitmap(iFilePath);
            if (originalBmp.Width <= iMaxSize.Width && originalBmp.Height <= iMaxSize.Height)
            {
                // The untouched file still goes through the size limit, so a small-dimension but
                // large file returns false.
                return AddEnclosureFile(iFilePath);
            }
            else
            {
                Size ns;
                ns = new Size(originalBmp.Width, originalBmp.Height);
                // The target size comes from ImageScaler.Fit, given the original dimensions and
                // the limit.
                ns = Animation.ImageScaler.Fit(ns, iMaxSize);

                Bitmap newBmp = new Bitmap(ns.Width, ns.Height);
                Graphics g = Graphics.FromImage(newBmp);
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.DrawImage(originalBmp, new Rectangle(0, 0, ns.Width, ns.Height), new Rectangle(0, 0, originalBmp.Width, originalBmp.Height), GraphicsUnit.Pixel);

                MemoryStream m = new MemoryStream();
                newBmp.Save(m, ImageFormat.Jpeg);
                // The JPEG bytes also have to be under MaxEnclosureSize, otherwise the method
                // returns false and nothing is stored.
                RetVal = TryAddEnclosure(Path.GetFileName(iFilePath), m.ToArray());
            }
            return RetVal;
        }

		public string[] Enclosures
		{
			get
			{
                // Missing list means no enclosures, which yields an empty array instead of null.
                ArrayList ls = GetList(EnclosuresKey);
                if (ls == null)
                {
                    return new string[0];
                }
                return (string[])ls.ToArray(typeof(string));
			}
			set
			{
                // Clears the name list and reloads each path through AddEnclosureFile, so names
                // are file names and files at or over the limit are left out.
                RemoveList(EnclosuresKey);
                foreach (string filePath in value)
                {
                    AddEnclosureFile(filePath);
                }
			}
		}

        /// <summary>
        /// Adds the character counts of Subject, Text and Smile to the byte counts of all
        /// enclosures; for an SMS the Subject is derived from Text, so its characters are counted
        /// twice in different forms.
        /// </summary>
        public int Size
        {
            get
            {
                int total = Subject.Length + Text.Length + Smile.Length;
                foreach (string filePath in Enclosures)
                {
                    total += GetEnclosureData(filePath).Length;
                }
                return total;
            }
        }
        public byte[] GetEnclosureData(string iName)
		{
			// Enclosure bytes are looked up by the "@" prefix plus the name, as written by the add
			// methods.
			return GetBytes("@"+iName);
		}

		public string Smile
		{
			get
			{
				return GetValue(SmilKey, "");
			}
			set
			{
				if (value!=null)
				{
					SetValue(SmilKey, value);
				}
			}
		}

		public int SmsClass
		{
			get
			{
				// Class 4 is returned when no class was stored.
				return GetValue(ClassKey, 4);
			}
			set
			{
				SetValue(ClassKey, value);
			}
		}

		public int SmsValidityPeriod
		{
			get
			{
				// Zero when never set; the value goes straight to SetValidityPeriod during
				// encoding.
				return GetValue(PeriodKey, 0);
			}
			set
			{
				SetValue(PeriodKey, value);
			}
		}

		public string Sender
		{
			get
			{
				return GetValue(SenderKey, (string)null);
			}
			set
			{
				if (value!=null)
				{
					SetValue(SenderKey, value);
				}
			}
		}

		public byte[] Data
		{
			get
			{
				// Binary payload, used for encoding only when Text is null.
				return GetBytes("data");
			}
			set
			{
				if (value!=null)
				{
					SetValue("data", value);
				}
			}
		}

		public bool RequireAck
		{
			get
			{
				return GetBool(AckKey);
			}
			set
			{
				SetValue(AckKey, value);
			}
		}

		public string[] Recipients
		{
			get
			{
                // Each list getter below returns an empty array when the list was never set, so
                // callers can loop without a null check.
                if (GetList(RecipientsKey) == null)
                {
                    return new string[0];
                }
                else
                {
                    return (string[])GetList(RecipientsKey).ToArray(typeof(string));
                }
			}
			set
			{
				// Stored as a string list under the recipient key; GetSubmitPdus encodes one full
				// set of PDUs for each entry.
				SetList(RecipientsKey, ValueKind.String, value);
			}
		}

		public string[] Ccs
		{
			get
			{
                if (GetList(CcsKey) == null)
                {
                    return new string[0];
                }
                else
                {
                    return (string[])GetList(CcsKey).ToArray(typeof(string));
                }
			}
			set
			{
                SetList(CcsKey, ValueKind.String, value);
			}
		}

		public string[] Bccs
		{
			get
			{
				if (GetList(BccsKey) == null)
                {
                    return new string[0];
                }
                else
                {
                    return (string[])GetList(BccsKey).ToArray(typeof(string));
				}
			}
			set
			{
                SetList(BccsKey, ValueKind.String, value);
			}
		}

		public string[] Storage
		{
			get
			{
				if (GetList(StorageKey)==null)
				{
					return new string[0];
				}
				else
				{
					return (string[])GetList(StorageKey).ToArray(typeof(string));
				}
			}
			set
			{
				SetList(StorageKey, ValueKind.String, value);
			}
		}

		public bool Incomplete
		{
			get
			{
				return GetBool(IncompleteKey);
			}
			set
			{
				SetValue(IncompleteKey, value);
			}
		}

		public DateTime RecvDate
		{
			get
			{
				// Ticks are stored as a long; an unset value reads as 0, which is
				// DateTime.MinValue's tick count.
				long ticks=GetValue(RecvDateKey, 0L);
				// Stored ticks outside the range DateTime accepts would make the constructor
				// throw, so they fall back to MinValue.
				if (ticks>=DateTime.MinValue.Ticks && ticks<=DateTime.MaxValue.Ticks)
				{
					return new DateTime(ticks);
				}
				return DateTime.MinValue;
			}
			set
			{
				SetValue(RecvDateKey, value.Ticks);
			}
		}

		/// <summary>
		/// Subject du message
		/// </summary>
		public string Subject
		{
			get
			{
				// Only MMS messages keep a stored subject; for SMS the subject is built from the
				// text.
				if (Type == MessageType.MMS)
				{
					return GetValue(SubjectKey, "");
				}

				string subject=Text;
				for (int i=0; i<subject.Length; i++)
				{
					// The text is cut at its first control character or after 121 characters; for
					// "Hello\nWorld" the subject is "Hello".
					if (subject[i]<' ' || i>120)
					{
						subject=subject.Substring(0, i);
						break;
					}
				}
				// When the text starts with a control character the cut leaves nothing, so control
				// characters are skipped and up to 120 printable ones are kept; "\nHi" gives "Hi".
				if (subject=="" && Text!="")
				{
					for (int i=0; i<Text.Length && subject.Length<120; i++)
					{
						if (Text[i]>=' ')
						{
							subject+=Text[i];
						}
					}
				}
                return subject;
			}
			set
			{
				// The stored subject is only read back for MMS messages.
				if (value != null)
				{
					SetValue(SubjectKey, value);
				}
			}
		}

		public string[] Result
		{
			get
			{
				if (GetList(ResultKey)==null)
				{
					return new string[0];
				}
				else
				{
					return (string[])GetList(ResultKey).ToArray(typeof(string));
				}
			}
			set
			{
				// Stored as a string list under the "coderesult" key.
				SetList(ResultKey, ValueKind.String, value);
			}
		}

        /// <summary>
        /// Encodes with the SMS-SUBMIT layout; the delivery variant below differs only in the
        /// submit flag.
        /// </summary>
        public static void EncodeSubmitPdus(SmsMessage iMsg, bool iReqAck, string iRecipient, bool iHasHeaderSupport, ArrayList oPdus)
        {
            EncodePdus(iMsg, iReqAck, iRecipient, iHasHeaderSupport, oPdus, true);
        }
        public static void EncodeDeliverPdus(SmsMessage iMsg, bool iReqAck, string iRecipient, bool iHasHeaderSupport, ArrayList oPdus)
        {
            EncodePdus(iMsg, iReqAck, iRecipient, iHasHeaderSupport, oPdus, false);
        }
        /// <summary>
        /// Appends one encoded PDU per part to oPdus, choosing the alphabet and part size first and
        /// then slicing the content into parts.
        /// </summary>
        protected static void EncodePdus(SmsMessage iMsg, bool iReqAck, string iRecipient, bool iHasHeaderSupport, ArrayList oPdus, bool submit)
        {
            SmsPdu.AlphabetType lan = SmsPdu.AlphabetType.None;
            int parts = 0;
            int size = 140; //Max length
            string text = iMsg.Text;
            byte[] data = iMsg.Data;
            bool use8BitIEI = false;
            // Runs once with the single-message sizes; when the content does not fit in one part
            // it runs a second and last time with the smaller sizes that leave room for a
            // concatenation header.
            while (true)
            {
                if (text != null)
                {
                    // Text that comes back unchanged after a GSM round trip can be sent in the
                    // 7-bit alphabet; anything else goes out as UCS2.
                    string convertedGsm = EncodingBase.GSM.GetString(EncodingBase.GSM.GetBytes(text));
                    if (text == convertedGsm)  // Is it GSM?
                    {
                        lan = SmsPdu.AlphabetType.GSM;
                        data = EncodingBase.GSM.GetBytes(text);
                        // Sizes count GSM bytes: 160 per single part, 153 per part of a multi-part
                        // message.
                        size = (use8BitIEI) ? 153 : 160;
                        parts = (data.Length + size - 1) / size;
                        if (parts > 1)
                        {
                            // Reduces the part size by one and adds a part when the last part
                            // would be full or nearly full; 306 bytes at 153 give an exact
                            // multiple, so three parts of 152 are used instead of two.
                            if (size - data.Length % size < parts || data.Length % size == 0)
                            {
                                size--;
                                parts++;
                            }
                        }
                        // Empty text still produces one PDU.
                        if (parts == 0)
                        {
                            parts = 1;
                        }
                    }
                    else
                    {
                        lan = SmsPdu.AlphabetType.UCS2;
                        size = (use8BitIEI) ? 134 : 140;
                        // UCS2 uses two bytes per character, so a part holds 70 characters alone
                        // or 67 in a multi-part message; 100 characters give two parts of 67 and
                        // 33.
                        size /= 2;
                        parts = (text.Length + size - 1) / size;
                    }
                }
                else
                {
                    lan = SmsPdu.AlphabetType.None;
                    size = (use8BitIEI) ? 134 : 140;
                    // Binary data is cut into 140-byte parts, or 134-byte parts when split.
                    parts = (data.Length + size - 1) / size;
                }
                if (parts == 1 || use8BitIEI)
                {
                    break;
                }

                // It was too big! Let's enlarge the SMS mechanism...
                use8BitIEI = true;
            }
            int ndata = 0;

            for (int i = 0; i < parts; i++)
            {
                SmsPdu pdu = new SmsPdu();
                // Requires acknowledgation
                pdu.SetStatusReportRequest((i == 0) ? iReqAck : false);
                // Recipient, then SMSC
                if (iRecipient != null)
                    pdu.SetDestination(iRecipient);

                if (iMsg.Smsc != null && iMsg.Smsc.Length > 0)
                    pdu.SetSmscNumber(iMsg.Smsc, iMsg.SmscEncodePlusChar);

                // Deliver PDUs carry the stored receive date as their timestamp; submit PDUs do
                // neither.
                if (!submit)
                {
                    pdu.SetMessageType(SmsPdu.MessageType.Deliver);
                    pdu.SetTimestamp(iMsg.RecvDate);
                }

                pdu.SetMessageClass(iMsg.SmsClass);
                pdu.SetValidityPeriod(iMsg.SmsValidityPeriod);


                // Single-part messages get no reference; split ones share one reference byte
                // across all of their parts.
                if (parts > 1)
                {
                    if (i == 0)//FirstPart
                    {
                        // The static byte wraps from 255 to 0, and 0 is skipped, so references
                        // cycle through 1 to 255.
                        concatRef++;
                        if (concatRef == 0)
                        {
                            concatRef++;
                        }
                    }
                    if (iHasHeaderSupport)
                    {
                        // Use the 16 bits version (if supported by the modem)
                        pdu.SetConcatenation(concatRef, (byte)(i + 1), (byte)parts);
                    }
                    else
                    {
                        // Without header support each part gets its own message reference, the
                        // shared reference plus its index.
                        pdu.SetMessageReference(concatRef + i);
                    }
                }
                if (lan == SmsPdu.AlphabetType.GSM)
                {
                    // Move to 7 bits
                    int length = size;
                    // The last part takes only the bytes that remain.
                    if (ndata + length > data.Length)
                    {
                        length = data.Length - ndata;
                    }
                    // If the slice does not survive a decode and re-encode with the same byte
                    // count, such as a two-byte GSM character cut in half, the part is shortened
                    // by one byte and that byte starts the next part.
                    if (EncodingBase.GSM.GetBytes(EncodingBase.GSM.GetString(data, ndata, length)).Length != length)
                    {
                        length--;
                    }
                    pdu.SetTextWithEncoding(EncodingBase.GSM.GetString(data, ndata, length), SmsPdu.AlphabetType.GSM);
                    // ndata is a byte offset into the GSM data here, a character offset in the
                    // UCS2 branch and a byte offset in the binary branch.
                    ndata += length;
                }
                else if (lan == SmsPdu.AlphabetType.UCS2)
                {
                    // Move to 16 bits
                    int length = size;
                    if (ndata + length > text.Length)
                    {
                        length = text.Length - ndata;
                    }
                    pdu.SetTextWithEncoding(text.Substring(ndata, length), SmsPdu.AlphabetType.UCS2);
                    ndata += length;
                }
                else
                {
                    // Dummy!
                    int length = size;
                    if (ndata + length > data.Length)
                    {
                        length = data.Length - ndata;
                    }
                    byte[] ndat = new byte[length];
                    System.Array.Copy(data, ndata, ndat, 0, length);
                    pdu.SetUserData(ndat);
                    ndata += length;
                }
                // Each PDU is encoded at once and only the encoded result is kept in the output
                // list.
                oPdus.Add(pdu.Encode());

            }
        }

        /// <summary>
        /// Encodes the full message once for each recipient, in recipient order, all into one list;
        /// each recipient's split message takes its own reference byte.
        /// </summary>
        public ArrayList GetSubmitPdus(bool iHasHeaderSupport)
        {
            ArrayList oPdus = new ArrayList();
            string[] recipients = Recipients;
            bool reqAck = RequireAck;
            // With no recipients one set of packets is encoded with an empty destination.
            if (recipients.Length < 1)
            {
                // The acknowledgement flag is turned off for the set encoded with an empty
                // destination.
                reqAck = false;
                EncodeSubmitPdus(this, reqAck, "", iHasHeaderSupport, oPdus);
            }
            for (int i = 0; i < recipients.Length; i++)
            {
                EncodeSubmitPdus(this, reqAck, recipients[i], iHasHeaderSupport, oPdus);
            }
            return oPdus;
        }
        /// <summary>
        /// Same as GetSubmitPdus but with the deliver layout, and a message with no recipients
        /// returns an empty list.
        /// </summary>
        public ArrayList GetDeliverPdus(bool iHasHeaderSupport)
        {
            ArrayList oPdus = new ArrayList();
            string[] recipients = Recipients;
            bool reqAck = RequireAck;
            if (recipients.Length < 1)
            {
                reqAck = false;
            }
            for (int i = 0; i < recipients.Length; i++)
            {
                EncodeDeliverPdus(this, reqAck, recipients[i], iHasHeaderSupport, oPdus);
            }
            return oPdus;
        }
        /// <summary>
        /// Read and unread messages are encoded once as received deliver PDUs with the sender as
        /// the address, never asking for a report; any other status is encoded per recipient.
        /// </summary>
        public ArrayList GetPdus(bool iHasHeaderSupport, MessageStatus status)
        {
            ArrayList list = new ArrayList();
            //Neu la tin doc
            if (status == MessageStatus.Read || status == MessageStatus.Unread)
            {
                EncodeDeliverPdus(this, false, Sender, iHasHeaderSupport, list);
            }
            else
            {
                list = GetDeliverPdus(iHasHeaderSupport);
            }
            return list;
        }

		public Stream Source
		{
			get
			{
				// The SMIL text as UTF-8 bytes; an unset SMIL gives an empty stream.
				return new MemoryStream(Encoding.UTF8.GetBytes(Smile));
			}
		}

		/// <summary>
		/// Resolves a file name used by the SMIL: "main.txt" maps to the message text, and any
		/// other name maps to the enclosure stored under that name.
		/// </summary>
		public Stream OpenRelative(string iName)
		{
            if (iName == "main.txt")
            {
                return new MemoryStream(Encoding.UTF8.GetBytes(Text));
            }
            return new MemoryStream(GetEnclosureData(iName));
		}

		public MmsTransaction.MmsMessage ToMessageData()
		{
			// Returns a live view: the adapter reads this message's values each time, so later
			// changes are visible through it.
			return new MessageAdapter(this);
		}

        /// <summary>
        /// Parse the PDUs received from the phone. (SMS)
        /// </summary>
        public static SmsMessage[] ParsePdus(ICollection iPdus, bool ignoreTZ, out ArrayList oAcks, out ArrayList oUseds, out ArrayList oOrphans, out ArrayList oUnsupported, out int msgCounter)
        {
            // Same as the memory-flag variant with the flag set to false.
            return ParsePdusWithMemoryFlag(iPdus, ignoreTZ, false, out oAcks, out oUseds, out oOrphans, out oUnsupported, out msgCounter);
        }
        /// <summary>
        /// Sorts each PDU into one of four outputs: messages, acknowledgements (oAcks), consumed
        /// PDUs (oUseds), parts of messages never rebuilt (oOrphans) and PDUs that failed to parse
        /// (oUnsupported). Multi-part messages are rebuilt in a second pass and partial ones in a
        /// third.
        /// </summary>
        public static SmsMessage[] ParsePdusWithMemoryFlag(ICollection iPdus, bool ignoreTZ, bool memoryFull, out ArrayList oAcks, out ArrayList oUseds, out ArrayList oOrphans, out ArrayList oUnsupported, out int msgCounter)
		{
			oAcks = new ArrayList();
			oUseds = new ArrayList();
			oOrphans = new ArrayList();
			oUnsupported = new ArrayList();

			ArrayList messages=new ArrayList();
			// Multi-part PDUs keyed by "sender-ref-count-seq"; firstParts and incompleteParts hold
			// the "sender-ref-count-" prefix with the part count.
			Hashtable parts=new Hashtable();
			// SortedList keeps the prefixes ordered, so rebuilt messages come out grouped by
			// sender and reference.
			SortedList firstParts=new SortedList();
			SortedList incompleteParts=new SortedList();
            msgCounter = 0;

			foreach (ISmsPdu pdu in iPdus)
			{
				try
				{
					// A PDU whose decoding throws, or a second PDU with the same sender,
					// reference, count and sequence (Hashtable.Add throws on a duplicate key), is
					// caught below and goes to oUnsupported.
					ParsedPdu parsed=new ParsedPdu(pdu, ignoreTZ);

					if (parsed.IsMultiPart) // Multi-part message, let's store it
					{
						parts.Add(parsed.Sender+"-"+parsed.MultiPartRef+"-"+parsed.MultiPartSeqCount+"-"+parsed.MultiPartSeqNum, parsed);
						if (parsed.MultiPartSeqNum==1)
						{
							firstParts.Add(parsed.Sender+"-"+parsed.MultiPartRef+"-"+parsed.MultiPartSeqCount+"-", parsed.MultiPartSeqCount);
						}
						else
						{
							string prefix=parsed.Sender+"-"+parsed.MultiPartRef+"-"+parsed.MultiPartSeqCount+"-";
							if (!incompleteParts.ContainsKey(prefix))
							{
								incompleteParts.Add(prefix, parsed.MultiPartSeqCount);
							}
						}

						// A multi-part message is counted once, when its last sequence number is
						// seen, whether or not the other parts arrived.
						if(parsed.MultiPartSeqNum==parsed.MultiPartSeqCount)
						{
                            msgCounter++;
						}
					}
                    else
                    {
                        // Single PDUs count one each, including acknowledgements.
                        msgCounter++;
						if (parsed.IsAck)
						{
							// Delivery reports become Obex message objects with the acknowledged
							// reference, value and both dates, and are returned apart from normal
							// messages.
							global::App.Obex.SmsMessage ack=new global::App.Obex.SmsMessage();
							ack.Sender=parsed.Sender;
							ack.Ref=parsed.AckRef;
							ack.Value=parsed.AckValue;
							ack.RecvDate=parsed.RecvDate;
							ack.AckDate=parsed.AckDate;
							ack.Pdus=new ISmsPdu[]{pdu};
							oAcks.Add(ack);
						}
						else
						{
                            SmsMessage message = new SmsMessage();
							message.Type=MessageType.SMS;
                            message.Smsc = parsed.Smsc;
                            message.Sender = parsed.Sender;
                            message.Incomplete = false;
                            if (parsed.Recipient != null && parsed.Recipient.Length > 0)
                            {
                                message.Recipients = new string[] { parsed.Recipient };
                            }
                            message.SmsClass = parsed.GetMessageClass();
                            // The parser skips the validity period, so none is kept (0, the
                            // longest, when the message is encoded again).
                            message.SmsValidityPeriod = 0;
                            message.RecvDate = parsed.RecvDate;
                            if (parsed.IsText)
                            {
                                message.Text = parsed.Text;
                            }
                            else
                            {
                                message.Data = parsed.Data;
                            }
                            // A single-PDU message keeps its PDU, which is also reported as
                            // consumed.
                            message.AddPdu(pdu);
                            messages.Add(message);
						}
                        oUseds.Add(pdu);
					}
				}
				catch (Exception)
				{
                    oUnsupported.Add(pdu);
				}
			}

            // Builds a message for each prefix whose first part arrived, reading parts 2 up to the
            // count; a Hashtable returns null for a missing key, which marks the message
            // incomplete.
            foreach (string key in firstParts.Keys)
            {
                // The boxed count is unboxed as a byte, so MultiPartSeqCount has to be a byte
                // value.
                byte count = (byte)firstParts[key];
                bool complete = true;

                ParsedPdu part = (ParsedPdu)parts[key + "1"];
                SmsMessage message = new SmsMessage();
                message.Smsc = part.Smsc;
                message.Sender = part.Sender;
                message.RecvDate = part.RecvDate;
                message.Incomplete = false;
                if (part.Recipient != null && part.Recipient.Length > 0)
                {
                    message.Recipients = new string[] { part.Recipient };
                }
                string text = null;
                MemoryStream data = new MemoryStream();
                // The first part decides whether the pieces are joined as text or as bytes.
                if (part.IsText)
                {
                    text = part.Text;
                }
                else
                {
                    data.Write(part.Data, 0, part.Data.Length);
                }
                for (int i = 2; i <= count; i++)
                {
                    part = (ParsedPdu)parts[key + i];
                    if (part != null)
                    {
                        if (text != null)
                        {
                            text += part.Text;
                        }
                        else
                        {
                            data.Write(part.Data, 0, part.Data.Length);
                        }
                    }
                    else
                    {
                        complete = false;
                        break;
                    }
                }
                if (complete)
                {
                    // Only a complete set is consumed: its PDUs are attached, reported as used and
                    // taken out of the table so they are neither orphans nor rebuilt again.
                    for (int i = 1; i <= count; i++)
                    {
                        message.AddPdu(((ParsedPdu)parts[key + i]).Pdu);
                        oUseds.Add(((ParsedPdu)parts[key + i]).Pdu);
                        parts.Remove(key + i);
                        // Keys in incompleteParts are prefixes without a number, so a prefix added
                        // by a later part stays there; the recovery pass then finds none of its
                        // parts and builds nothing for it.
                        if (incompleteParts.ContainsKey(key + i))
                        {
                            incompleteParts.Remove(key + i);
                        }
                    }
                    if (text != null)
                    {
                        message.Text = text;
                    }
                    else
                    {
                        message.Data = data.ToArray();
                    }
                    messages.Add(message);
                }
                else
                {
                    // An incomplete set keeps its parts in the table and is handed to the recovery
                    // pass with its count.
                    if (!incompleteParts.ContainsKey(key))
                    {
                        incompleteParts.Add(key, count);
                    }
                    // We don't remove the parts' content from the table, in case they are at the end of another part
                }
            }

            // Double-check (only if some multi-message were not received completely, to avoid performance impacts (heavy foreach))
            if (incompleteParts.Count > 0 && parts.Count > 0)
            {
                try
                {
                    // Builds partial messages from whatever parts of each incomplete prefix
                    // remain; any exception is logged and ends the pass, leaving the unprocessed
                    // parts as orphans.
                    foreach (string key in incompleteParts.Keys)
                    {
                        byte count = (byte)incompleteParts[key];
                        ParsedPdu part = null;
                        string text = null;
                        MemoryStream data = new MemoryStream();
                        SmsMessage message = new SmsMessage();

                        // Populate the sender, sent date, etc..
                        for (int i = 1; i <= count; i++)
                        {
                            if (parts.ContainsKey(key + i))
                            {
                                part = (ParsedPdu)parts[key + i];
                                if (part != null)
                                {
                                    message.Smsc = part.Smsc;
                                    message.Sender = part.Sender;
                                    message.RecvDate = part.RecvDate;
                                    message.Incomplete = true;
                                    if (part.Recipient != null && part.Recipient.Length > 0)
                                    {
                                        message.Recipients = new string[] { part.Recipient };
                                    }
                                    break;
                                }
                            }
                        }
                        if (part != null)
                        {
                            // Present parts are joined in sequence order, and each missing number
                            // adds "[...]" to the text; with parts 1 and 3 of 3 the text is part
                            // 1, "[...]", then part 3.
                            for (int i = 1; i <= count; i++)
                            {
                                ParsedPdu current = (ParsedPdu)parts[key + i];
                                if (current != null)
                                {
                                    if (current.IsText)
                                    {
                                        text += current.Text;
                                    }
                                    else
                                    {
                                        data.Write(current.Data, 0, current.Data.Length);
                                    }
                                }
                                else
                                {
                                    text += "[...]";
                                }
                            }

                            // The parts used here are removed as well, so the orphan list ends up
                            // holding only what no pass could use.
                            for (int i = 1; i <= count; i++)
                            {
                                if (parts.ContainsKey(key + i))
                                {
                                    message.AddPdu(((ParsedPdu)parts[key + i]).Pdu);
                                    oUseds.Add(((ParsedPdu)parts[key + i]).Pdu);
                                    parts.Remove(key + i);
                                }
                            }

                            if (text != null)
                            {
                                // Partial text is prefixed with "$(...)$ ".
                                message.Text = "$(...)$ " + text;
                            }
                            else
                            {
                                message.Data = data.ToArray();
                            }
                            messages.Add(message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LogError(ex.Message);
                }
            }

			// Whatever remains in the table after both passes is returned as orphans, as the
			// original PDUs.
			foreach (ParsedPdu orphan in parts.Values)
			{
				oOrphans.Add(orphan.Pdu);
			}

            return (SmsMessage[])messages.ToArray(typeof(SmsMessage));
		}

        /// <summary>
        /// Builds messages from message objects the phone has already decoded instead of from raw
        /// PDUs; each object is kept on the result through Texto or the acknowledgement's Texto.
        /// </summary>
        public static SmsMessage[] CreateFromTexts(ICollection iTextos, out ArrayList oAcks, out ArrayList oUseds, out ArrayList oOrphans, out ArrayList oUnsupported)
        {
            oAcks = new ArrayList();
            oUseds = new ArrayList();
            oOrphans = new ArrayList();
            oUnsupported = new ArrayList();

            ArrayList messages = new ArrayList();

            global::App.Obex.SmsMessage ack;
            SmsMessage message;
            foreach (ISmsMessage texto in iTextos)
            {
                try
                {
                    if (texto.IsAck)
                    {
                        ack = new global::App.Obex.SmsMessage();
                        ack.Sender = texto.Sender;
                        // A report counts as delivered (value 0) only when its text is "delivered"
                        // in any letter case; any other text gives -1.
                        if (texto.Text.ToLower() == "delivered")
                        {
                            ack.Value = 0;
                        }
                        else
                        {
                            ack.Value = -1;
                        }
                        ack.RecvDate = texto.ReceiveDate;
                        ack.AckDate = texto.AckDate;
                        ack.Texto = texto;

                        oAcks.Add(ack);
                    }
                    else
                    {
                        message = new SmsMessage();
                        message.Type = MessageType.SMS;
                        // These objects carry no SMSC, so an empty string is stored instead of
                        // leaving the value unset.
                        message.Smsc = "";
                        message.Sender = texto.Sender;
                        message.RecvDate = texto.ReceiveDate;
                        message.Text = texto.Text;
                        message.Texto = texto;
                        messages.Add(message);
                    }
                    oUseds.Add(texto);
                }
                catch (Exception)
                {
                    // An object whose reading throws, for example through a null Text, goes to
                    // oUnsupported, while earlier objects keep their results.
                    oUnsupported.Add(texto);
                }
            }

            return (SmsMessage[])messages.ToArray(typeof(SmsMessage));
		}

        /// <summary>
        /// Walks a MIME tree depth first; a container's children are added first and the
        /// container's own type is still checked afterwards.
        /// </summary>
        public void AddPart(IMimePart iPart)
        {
			if (iPart.IsMultiPart)
			{
				foreach (IMimePart part in iPart.Parts)
				{
					AddPart(part);
				}
			}

            // Parse SMIL content
            if (iPart.MimeType == "application/smil")
            {
                // SMIL is checked before the "text" prefix test and returns, so each part fills
                // one field at most.
                Smile = Encoding.UTF8.GetString(iPart.Value);
                return;
            }

            // Get the text
            if (iPart.MimeType.IndexOf("text") == 0)
            {
                // Any type starting with "text" sets the message text, so a later text part
                // replaces an earlier one.
                Text = Encoding.UTF8.GetString(iPart.Value);
                return;
            }

            if ((iPart.MimeType.IndexOf("image") == 0) || (iPart.MimeType.IndexOf("audio") == 0))
            {
                // The name comes from the part's fields: "Name" is used only while no name has
                // been found, "Content-Location" replaces it, and "Content-ID" without its angle
                // brackets wins and stops the search; Name "a.jpg" then Content-Location "b.jpg"
                // gives "b.jpg".
                string name = null;
                // Find the name (easy)
                foreach (INameValuePair field in iPart.Fields)
                {
                    if (field.Name.String == "Name" && name == null)
                    {
                        name = field.Value.String;
                    }
                    else if (field.Name.String == "Content-Location")
                    {
                        name = field.Value.String;
                    }
                    else if (field.Name.String == "Content-ID")
                    {
                        name = field.Value.String.Replace("<", "").Replace(">", "");
                        break;
                    }
                }

                // Image and audio parts with no name are dropped, and other media types are never
                // stored; named ones skip the enclosure size limit.
                if (name != null)
                {
                    AddEnclosure(name, iPart.Value);
                }
            }
		}

        /// <summary>
        /// Removes the "/TYPE=PLMN" suffix from each address in place and returns the same array.
        /// </summary>
        private static string[] StripAddressTypes(string[] ioAddresses)
        {
            for (int i = 0; i < ioAddresses.Length; i++)
            {
                ioAddresses[i] = ioAddresses[i].Replace("/TYPE=PLMN", "");
            }
            return ioAddresses;
        }

        public static SmsMessage FromMmsPdu(byte[] iPdu)
        {
            // The decoder's fields fill the message; Subject is stored directly because the type
            // is set to MMS first.
            MmsDecoder decoder = new MmsDecoder(iPdu);
            SmsMessage message = new SmsMessage();
            message.Type = MessageType.MMS;
            message.Sender = decoder.From.Replace("/TYPE=PLMN", "");
            // A send date later than the local clock is replaced by the current time.
            message.RecvDate = (decoder.Date > DateTime.Now) ? DateTime.Now : decoder.Date;
            message.Recipients = StripAddressTypes(decoder.To);
            message.Ccs = StripAddressTypes(decoder.Cc);
            message.Bccs = StripAddressTypes(decoder.Bcc);
            message.Subject = decoder.Subject;
            message.AddPart(decoder.Content);
            return message;
        }

        /// <summary>
        /// Starts at the low byte of the current tick count when the class is loaded and is shared
        /// by all encoding calls.
        /// </summary>
        private static byte concatRef = (byte)DateTime.Now.Ticks;

		/// <summary>
		/// Read-only MMS view of a message: each getter forwards to the source message and each
		/// setter does nothing.
		/// </summary>
		private class MessageAdapter : MmsTransaction.MmsMessage
		{
			private SmsMessage source;
			public MessageAdapter(SmsMessage iSource)
			{
				source=iSource;
			}
			public override string[] TOs
			{
				get
				{
					return source.Recipients;
				}
				set
				{
					return;
				}
			}
			public override string[] CCs
			{
				get
				{
					return source.Ccs;
				}
				set
				{
					return;
				}
			}
			public override string Text
			{
				get
				{
					return source.Text;
				}
				set
				{
					return;
				}
			}
			public override string Subject
			{
				get
				{
					return source.Subject;
				}
				set
				{
					return;
				}
			}
			public override string Smile
			{
				get
				{
					return source.Smile;
				}
				set
				{
					return;
				}
			}
			public override bool ReqAck
			{
				get
				{
					return source.RequireAck;
				}
				set
				{
					return;
				}
			}
			public override MmsTransaction.MmsEnclosure[] Enclosures
			{
				get
				{
					// Builds a new enclosure array on every read, pairing each stored name with
					// its bytes.
					MmsTransaction.MmsEnclosure[] el=new MmsTransaction.MmsEnclosure[source.Enclosures.Length];
                    for (int i = 0; i < source.Enclosures.Length; i++)
                    {
                        el[i] = new EnclosureAdapter(source.Enclosures[i], source.GetEnclosureData(source.Enclosures[i]));
                    }
					return el;
				}
				set
				{
					return;
				}
			}

            /// <summary>
            /// Holds a name and its bytes as given; its setters do nothing as well.
            /// </summary>
            private class EnclosureAdapter : MmsTransaction.MmsEnclosure
            {
                private string name;

                private byte[] data;

                public EnclosureAdapter(string iName, byte[] iData)
                {
                    name = iName;
                    data = iData;
                }

                public override string Name
                {
                    get
                    {
                        return name;
                    }
                    set
                    {
                        return;
                    }
                }

                public override byte[] Data
                {
                    get
                    {
                        return data;
                    }
                    set
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Decodes a PDU's content through the base decoder and keeps the original PDU, so the
        /// parser can report it as used, orphaned or attached.
        /// </summary>
        public class ParsedPdu : PduDecoder
        {
            protected ISmsPdu pdu;

            public ParsedPdu(ISmsPdu iPdu, bool ignoreTZ)
                : base(iPdu.Content, false, ignoreTZ)
            {
                pdu = iPdu;
            }

            /// <summary>
            /// The underlying pdu of the message.
            /// </summary>
            public ISmsPdu Pdu
            {
                get
                {
                    return pdu;
                }
            }
        }

		/// <summary>
		/// Stored as its integer value in the property bag, so the order of the members matters.
		/// </summary>
		public enum MessageType
		{
			SMS,
			MMS
		};
    }
}
