/*
 * Parses a binary MMS header block into fields that callers read through getter-only properties.
 * The constructor walks the whole byte array, and each DecodeField call reads one header byte and
 * hands the cursor to the reader for that value's encoding: null-terminated text, charset-tagged
 * text, length-counted integers, dates or single bytes. All readers share the `data` array and the
 * `position` cursor, and each one leaves `position` just past the bytes it consumed. A ContentType
 * header hands every remaining byte to a MIME body part, so decoding ends there. ToString dumps
 * every field as one line of text.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

using App.Contacts.Sim;
using App.Device;

namespace ActiveSync
{
	/// <summary>
	/// Recipient headers add to lists in the order they appear; every other header overwrites its
	/// field, so a repeated header keeps its last value.
	/// </summary>
	public class MmsDecoder : global::App.Storage.MmsConstants
	{
		protected     ArrayList	toRecipients=new ArrayList();
		protected     ArrayList	ccRecipients=new ArrayList();
		protected     ArrayList	bccRecipients=new ArrayList();
		protected     string	responseTextValue;
		protected     string	retrieveTextValue;
		protected     string	subjectValue;
		protected     string	fromValue;
		/// <summary>
		/// Stays DateTime.MinValue until a Date header is parsed; ReadExpiry uses that to pick its
		/// base time.
		/// </summary>
		protected     DateTime	dateValue;
		protected     string	contentLocationValue;
		protected     string	contentTypeValue;
		protected     string	messageIdValue;
		protected     string	replyChargingIdValue;
		protected     string	transactionIdValue;
		protected     int	mmsVersionValue;
		protected     int	deliveryTimeValue;
		protected     int	expiryValue;
		protected     int	replyChargingDeadlineValue;
		protected     int	messageSizeValue;
		protected     int	replyChargingSizeValue;
		protected     bool	deliveryReportFlag;
		protected     bool	readReportFlag;
		protected     bool	readStatusFlag;
		protected     bool	reportAllowedFlag;
		protected     bool	senderVisibilityFlag;
		protected     MessageClass		messageClassValue;
		protected     MessageType		messageTypeValue;
		protected     MessagePriority		priorityValue;
		protected     byte	replyChargingValue;
		protected     ResponseStatus		responseStatusValue;
		protected     byte	retrieveStatusValue;
		protected     ReportStatus		statusValue;
		/// <summary>
		/// Null unless a ContentType header was decoded.
		/// </summary>
		protected     MimeBodyPart		contentPart;
		/// <summary>
		/// Input bytes and the read cursor shared by every Read method; index past the end of
		/// `data` throws IndexOutOfRangeException.
		/// </summary>
		protected     byte[]	data;
		protected     int	position;
		public string[] To
		{
			get
			{
				// Each call builds a new array, so changing it does not touch the decoder's list.
				return (string[])toRecipients.ToArray(typeof(string));
			}
		}
		public string[] Cc
		{
			get
			{
				return (string[])ccRecipients.ToArray(typeof(string));
			}
		}
		public string[] Bcc
		{
			get
			{
				return (string[])bccRecipients.ToArray(typeof(string));
			}
		}
		public string XMmsResponseText
		{
			get
			{
				return responseTextValue;
			}
		}
		public string XMmsRetrieveText
		{
			get
			{
				return retrieveTextValue;
			}
		}
		public string Subject
		{
			get
			{
				return subjectValue;
			}
		}
		public string From
		{
			get
			{
				return fromValue;
			}
		}
		public DateTime Date
		{
			get
			{
				return dateValue;
			}
		}
		public string XMmsContentLocation
		{
			get
			{
				return contentLocationValue;
			}
		}
		public string ContentType
		{
			get
			{
				return contentTypeValue;
			}
		}
		public string MessageID
		{
			get
			{
				return messageIdValue;
			}
		}
		public string XMmsReplyChargingID
		{
			get
			{
				return replyChargingIdValue;
			}
		}
		public string XMmsTransactionId
		{
			get
			{
				return transactionIdValue;
			}
		}
		public int XMmsMMSVersion
		{
			get
			{
				return mmsVersionValue;
			}
		}
		public int XMmsDeliveryTime
		{
			get
			{
				return deliveryTimeValue;
			}
		}
		public int XMmsExpiry
		{
			get
			{
				return expiryValue;
			}
		}
		public int XMmsReplyChargingDeadline
		{
			get
			{
				return replyChargingDeadlineValue;
			}
		}
		public int XMmsMessageSize
		{
			get
			{
				return messageSizeValue;
			}
		}
		public int XMmsReplyChargingSize
		{
			get
			{
				return replyChargingSizeValue;
			}
		}
		public bool XMmsDeliveryReport
		{
			get
			{
				return deliveryReportFlag;
			}
		}
		public bool XMmsReadReport
		{
			get
			{
				return readReportFlag;
			}
		}
		public bool XMmsReadStatus
		{
			get
			{
				return readStatusFlag;
			}
		}
		public bool XMmsReportAllowed
		{
			get
			{
				return reportAllowedFlag;
			}
		}
		public bool XMmsSenderVisibility
		{
			get
			{
				return senderVisibilityFlag;
			}
		}
		public MessageClass XMmsMessageClass
		{
			get
			{
				return messageClassValue;
			}
		}
		public MessageType XMmsMessageType
		{
			get
			{
				return messageTypeValue;
			}
		}
		public MessagePriority XMmsPriority
		{
			get
			{
				return priorityValue;
			}
		}
		public byte XMmsReplyCharging
		{
			get
			{
				return replyChargingValue;
			}
		}
		public ResponseStatus XMmsResponseStatus
		{
			get
			{
				return responseStatusValue;
			}
		}
		public byte XMmsRetrieveStatus
		{
			get
			{
				return retrieveStatusValue;
			}
		}
		public ReportStatus XMmsStatus
		{
			get
			{
				return statusValue;
			}
		}
		public IMimePart Content
		{
			get
			{
				return contentPart;
			}
		}
		/// <summary>
		/// Decoding happens fully here; an empty array decodes nothing and leaves every field at
		/// its default, while a truncated value throws from the array indexing.
		/// </summary>
		public MmsDecoder	(byte[] iData)
		{
			data=iData;
			position=0;
			while(position<data.Length)
			{
				DecodeField();
			}
		}
		protected void	DecodeField	()
		{
			// The field byte is consumed and its high bit masked off before the value is read, so
			// 0x97 and 0x17 select the same case.
			switch((HeaderField)(data[position++]&127))
			{
				case HeaderField.Bcc:
				{
					// MmsSend accepts both plain text and the length-and-charset form.
					bccRecipients.Add(this.MmsSend());
					break;
				}
				case HeaderField.Cc:
				{
					ccRecipients.Add(this.MmsSend());
					break;
				}
				case HeaderField.XMmsResponseText:
				{
					responseTextValue=this.MmsSend();
					break;
				}
				case HeaderField.XMmsRetrieveText:
				{
					retrieveTextValue=this.MmsSend();
					break;
				}
				case HeaderField.Subject:
				{
					subjectValue=this.MmsSend();
					break;
				}
				case HeaderField.To:
				{
					toRecipients.Add(this.MmsSend());
					break;
				}
				case HeaderField.XMmsContentLocation:
				{
					// These identifiers are read only as plain null-terminated text, never in
					// charset form.
					contentLocationValue=ReadString();
					break;
				}
				case HeaderField.MessageID:
				{
					messageIdValue=ReadString();
					break;
				}
				case HeaderField.XMmsReplyChargingID:
				{
					replyChargingIdValue=ReadString();
					break;
				}
				case HeaderField.XMmsTransactionId:
				{
					transactionIdValue=ReadString();
					break;
				}
				case HeaderField.XMmsDeliveryReport:
				{
					// Only the byte 128 means true; any other byte gives false.
					deliveryReportFlag=data[position++]==128;
					break;
				}
				case HeaderField.XMmsReadReport:
				{
					readReportFlag=data[position++]==128;
					break;
				}
				case HeaderField.XMmsReadStatus:
				{
					readStatusFlag=data[position++]==128;
					break;
				}
				case HeaderField.XMmsReportAllowed:
				{
					reportAllowedFlag=data[position++]==128;
					break;
				}
				case HeaderField.XMmsSenderVisibility:
				{
					senderVisibilityFlag=data[position++]==128;
					break;
				}
				case HeaderField.Date:
				{
					// Must precede any expiry-style header for those to be measured from the
					// message date instead of the current time.
					dateValue=ReadDate();
					break;
				}
				case HeaderField.XMmsDeliveryTime:
				{
					// Stored as seconds, either as given or converted from an absolute date by
					// ReadExpiry.
					deliveryTimeValue=ReadExpiry();
					break;
				}
				case HeaderField.XMmsExpiry:
				{
					expiryValue=ReadExpiry();
					break;
				}
				case HeaderField.XMmsReplyChargingDeadline:
				{
					replyChargingDeadlineValue=ReadExpiry();
					break;
				}
				case HeaderField.XMmsMMSVersion:
				{
					mmsVersionValue=data[position++];
					break;
				}
				case HeaderField.XMmsMessageSize:
				{
					messageSizeValue=(int)ReadLong();
					break;
				}
				case HeaderField.XMmsReplyChargingSize:
				{
					replyChargingSizeValue=(int)ReadLong();
					break;
				}
				case HeaderField.From:
				{
					// The value length is read and discarded; the token byte after it decides
					// whether an address follows.
					ReadLength();

					if(data[position++]==128)
					{
						fromValue=this.MmsSend();
					}
					else
					{
						// Only the token byte is consumed in this branch.
						fromValue="";
					}

					break;
				}
				case HeaderField.XMmsMessageClass:
				{
					messageClassValue=(MessageClass)data[position++];
					break;
				}
				case HeaderField.XMmsMessageType:
				{
					messageTypeValue=(MessageType)data[position++];
					break;
				}
				case HeaderField.XMmsPriority:
				{
					priorityValue=(MessagePriority)data[position++];
					break;
				}
				case HeaderField.XMmsReplyCharging:
				{
					replyChargingValue=data[position++];
					break;
				}
				case HeaderField.XMmsResponseStatus:
				{
					responseStatusValue=(ResponseStatus)data[position++];
					break;
				}
				case HeaderField.XMmsRetrieveStatus:
				{
					retrieveStatusValue=data[position++];
					break;
				}
				case HeaderField.XMmsStatus:
				{
					statusValue=(ReportStatus)data[position++];
					break;
				}
				case HeaderField.XMmsPreviouslySentBy:
				case HeaderField.XMmsPreviouslySentDate:
				{
					// Treated like unknown fields: the value is stepped over and nothing is
					// stored.
					SkipValue();
					break;
				}
				case HeaderField.ContentType:
				{
					// ReadContent swallows every remaining byte, so any header after ContentType
					// is taken as body data and the constructor loop ends.
					ReadContent();
					contentTypeValue=contentPart.MimeType;
					break;
				}
				default:
				{
					SkipValue();
					break;
				}
			}
		}
		/// <summary>
		/// Scans forward to the zero byte, decodes the bytes before it as UTF-8 and moves past the
		/// terminator; with no zero byte the scan runs off the array and throws.
		/// </summary>
		protected string	ReadString	()
		{
			int	tLen=0;
			while(data[position+tLen]!=0)
			{
				tLen++;
			}
			string	tString=Encoding.UTF8.GetString(data,position,tLen);
			position+=tLen+1;
			return tString;
		}
		/// <summary>
		/// A byte below 0x1F is the length itself; 0x1F is skipped and a uintvar follows; any
		/// higher byte is read as the start of a uintvar, seven bits per byte. Example: 1F 82 2C
		/// gives (2&lt;&lt;7)+44 = 300.
		/// </summary>
		protected int ReadLength	()
		{
			if(data[position]<0x1F)
			{
				return data[position++];
			}
			if(data[position]==0x1F)
			{
				position++;
			}
			int	tLen=0;
			while((data[position]&128)==128)
			{
				tLen=(tLen<<7)+(data[position++]&127);
			}
			tLen=(tLen<<7)+data[position++];
			return tLen;
		}
		/// <summary>
		/// Reads text that is either null-terminated or value-length, charset byte, text, zero.
		/// Example: 05 EA 61 62 63 00 gives length 5 and end six bytes on; EA&amp;127 is 0x6A so
		/// UTF-8 is chosen; 3 text bytes are copied, giving "abc", and the cursor lands on `end`.
		/// </summary>
		protected string MmsSend()
		{
			if(data[position]<=0x1F)
			{
				var length=ReadLength();
				var end=position+length;
				Encoding coding;
				switch(data[position++]&127)
				{
					case 0x6A:
						coding=Encoding.UTF8;
						break;
					default:
						coding=Encoding.ASCII;
						break;
				}
				// The length counts the charset and the text's end null.
				length=end-position-1;
				// Stops a length that would be negative or run past the array before the copy.
				if(length<0||length>data.Length-position)
				{
					throw new IndexOutOfRangeException();
				}
				var buffer=new byte[length];
				Array.Copy(data,position,buffer,0,length);
				position=end;
				return coding.GetString(buffer);
			}
			return ReadString();
		}
		/// <summary>
		/// A count byte, then that many big-endian bytes. Example: 02 01 2C gives 1*256+44 = 300; a
		/// count of zero gives 0.
		/// </summary>
		protected long ReadLong	()
		{
			long	tLen=0;
			int		tLength=data[position++];
			for (int i = 0; i < tLength; ++i)
			{
				tLen=tLen*256+data[position++];
			}
			return tLen;
		}
		protected int ReadByte()
		{
			return data[position++];
		}
		/// <summary>
		/// Skips one leading byte, then a 128 token means an absolute date follows and is turned
		/// into whole seconds from the message Date, or from UtcNow if no Date was seen yet;
		/// otherwise the value is read as a count of seconds. Example: Date 1000 s and absolute
		/// 4600 s give 3600.
		/// </summary>
		protected int ReadExpiry	()
		{
			byte	tHeader=data[position++];
			if(data[position++]==128)
			{
				DateTime dateTime=ReadDate();
				DateTime baseDate=dateValue==DateTime.MinValue?DateTime.UtcNow:dateValue;
				return (int)((dateTime.Ticks-baseDate.Ticks)/10000000);
			}
			else
			{
				return (int)ReadLong();
			}
		}
		/// <summary>
		/// Seconds counted from 1970-01-01 midnight; the result has DateTimeKind.Unspecified.
		/// </summary>
		protected DateTime ReadDate	()
		{
			long tSeconds=ReadLong();

			return new DateTime(1970,1,1).AddSeconds(tSeconds);
		}
		/// <summary>
		/// Big-endian base-128 integer whose bytes carry a set high bit until the last. Example: 81
		/// 00 gives 128.
		/// </summary>
		protected int ReadUintVar	()
		{
			int	tLen=0;
			while((data[position]&128)==128)
			{
				tLen=(tLen<<7)+(data[position++]&127);
			}
			tLen=(tLen<<7)+data[position++];
			return tLen;
		}
		/// <summary>
		/// Steps over a value by its first byte: at most 0x1F means a length-prefixed value, below
		/// 128 a null-terminated string, otherwise a single byte.
		/// </summary>
		private void SkipValue()
		{
			if(data[position]<=0x1F)
			{
				int len=ReadLength();
				position+=len;
			}
			else if(data[position]<128)
			{
				ReadString();
			}
			else
			{
				position++;
			}
		}
		protected void ReadContent	()
		{
			// The body part gets every byte from the cursor to the end of the array.
			contentPart=new MimeBodyPart (data,position,data.Length-position);
			position=data.Length;
		}
		/// <summary>
		/// Recipients are space-separated on one line each; the content part is added only when one
		/// was decoded.
		/// </summary>
		public override string ToString()
		{
			StringBuilder	toret=new StringBuilder();
			toret.Append("To:");
			foreach(string to in toRecipients)
			{
				toret.Append(to+" ");
			}
			toret.Append(Console.Out.NewLine);

			toret.Append("Cc:");
			foreach(string cc in ccRecipients)
			{
				toret.Append(cc+" ");
			}
			toret.Append(Console.Out.NewLine);

			toret.Append("Bcc:");
			foreach(string bcc in bccRecipients)
			{
				toret.Append(bcc+" ");
			}
			toret.Append(Console.Out.NewLine);

			toret.Append("From:"+fromValue+Console.Out.NewLine);
			toret.Append("Subject:"+subjectValue+Console.Out.NewLine);
			toret.Append("XMmsRetrieveText:"+retrieveTextValue+Console.Out.NewLine);
			toret.Append("XMmsResponseText:"+responseTextValue+Console.Out.NewLine);

			toret.Append("Date:"+dateValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsContentLocation:"+contentLocationValue+Console.Out.NewLine);
			toret.Append("ContentType:"+contentTypeValue+Console.Out.NewLine);
			toret.Append("MessageID:"+messageIdValue+Console.Out.NewLine);
			toret.Append("XMmsReplyChargingID:"+replyChargingIdValue+Console.Out.NewLine);
			toret.Append("XMmsTransactionId:"+transactionIdValue+Console.Out.NewLine);

			toret.Append("XMmsMMSVersion:"+mmsVersionValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsDeliveryTime:"+deliveryTimeValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsExpiry:"+expiryValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsReplyChargingDeadline:"+replyChargingDeadlineValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsMessageSize:"+messageSizeValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsReplyChargingSize:"+replyChargingSizeValue.ToString()+Console.Out.NewLine);

			toret.Append("XMmsDeliveryReport:"+deliveryReportFlag.ToString()+Console.Out.NewLine);
			toret.Append("XMmsReadReport:"+readReportFlag.ToString()+Console.Out.NewLine);
			toret.Append("XMmsReadStatus:"+readStatusFlag.ToString()+Console.Out.NewLine);
			toret.Append("XMmsReportAllowed:"+reportAllowedFlag.ToString()+Console.Out.NewLine);
			toret.Append("XMmsSenderVisibility:"+senderVisibilityFlag.ToString()+Console.Out.NewLine);

			toret.Append("XMmsMessageClass:"+messageClassValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsMessageType:"+messageTypeValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsPriority:"+priorityValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsReplyCharging:"+replyChargingValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsResponseStatus:"+responseStatusValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsRetrieveStatus:"+retrieveStatusValue.ToString()+Console.Out.NewLine);
			toret.Append("XMmsStatus:"+statusValue.ToString()+Console.Out.NewLine);

			if(contentPart!=null)
			{
				toret.Append("Content:"+Console.Out.NewLine+contentPart.ToString()+Console.Out.NewLine);
			}
			
			return toret.ToString();
		}
	}
}
