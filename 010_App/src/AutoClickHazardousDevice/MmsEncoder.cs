/*
 * Collects the settings of an outgoing MMS through setters and Add methods, then WriteTo writes
 * them to a stream in one pass: first a binary header block, then a multipart body. Header values
 * use the forms MmsDecoder reads back: a field byte with its high bit set, null-terminated UTF-8
 * text, 128/129 for yes/no and length-prefixed encoded strings. The body always starts with a SMIL
 * part, followed by one part per attachment in the order they were added.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Windows.Forms;

using App.Obex2;

namespace AutoClickHazardousDevice
{
	public class MmsEncoder : global::App.Storage.MmsConstants
	{
		/// <summary>
		/// Flat list of pairs: recipient type at even indexes, address at the next one.
		/// </summary>
		protected     ArrayList	recipientEntries=new ArrayList();
		/// <summary>
		/// Flat list of triples: MIME type, name, content bytes.
		/// </summary>
		protected     ArrayList	attachmentEntries=new ArrayList();
		protected     string	subjectText;
		protected     string	fromText;
		protected     string	smileText=null;
		/// <summary>
		/// Zero means the setter was never called and the header is left out; otherwise 128 for yes
		/// or 129 for no.
		/// </summary>
		protected     byte	readReportValue;
		protected     byte	deliveryReportValue;
		protected     bool	senderVisibilityValue;
		protected     MessageClass	messageClassValue;
		protected     MessagePriority	priorityValue;
		public void AddRecipient(string iRecipient,RecipientType iType)
		{
			// An address with no "/TYPE=" suffix gets "/TYPE=PLMN" appended, so "12345" becomes
			// "12345/TYPE=PLMN".
			if(iRecipient.IndexOf("/TYPE=")==-1)
			{
				iRecipient+="/TYPE=PLMN";
			}
			recipientEntries.Add(iType);
			recipientEntries.Add(iRecipient);
		}
		public string Subject
		{
			set
			{
				subjectText=value;
			}
		}
		public string From
		{
			set
			{
				fromText=value;
			}
		}
		public MessageClass XMmsMessageClass
		{
			set
			{
				messageClassValue=value;
			}
		}
		public MessagePriority XMmsPriority
		{
			set
			{
				priorityValue=value;
			}
		}
		public bool XMmsSenderVisibility
		{
			set
			{
				senderVisibilityValue=value;
			}
		}
		public bool XMmsDeliveryReport
		{
			set
			{
				deliveryReportValue=(value)?((byte)128):((byte)129);;
			}
		}
		public bool XMmsReadReport
		{
			set
			{
				readReportValue=(value)?((byte)128):((byte)129);
			}
		}
		public string Smile 
		{
			set
			{
				smileText=value;
			}
		}
		public void AddAttachment(string iMimeType,string iName,byte[] iValue)
		{
			attachmentEntries.Add(iMimeType);
			attachmentEntries.Add(iName);
			attachmentEntries.Add(iValue);
		}


	
		/// <summary>
		/// WriteTo casts these values to HeaderField and writes them as the field codes of
		/// recipient headers.
		/// </summary>
		public enum RecipientType
		{
			To=0x17,
			Cc=0x02,
			Bcc=0x01
		}
	


		public MmsEncoder()
		{
		}

		/// <summary>
		/// Writes the field code with its high bit set, then UTF-8 text and a zero terminator, the
		/// form ReadString parses.
		/// </summary>
		protected void WriteTextHeader(BinaryWriter iBw, HeaderField iField, string iValue)
		{
			iBw.Write((byte)((int)iField|128));
			iBw.Write(Encoding.UTF8.GetBytes(iValue));
			iBw.Write((byte)0);
		}

		/// <summary>
		/// Writes a fixed leading byte, then a value length counting the 128 marker, the text and
		/// the terminator. Example: "abc" gives 5, 128, 61 62 63, 0. Lengths over 30 are written as
		/// 31 plus a uintvar; a null or empty value gives length 1 and the single byte 129.
		/// </summary>
		protected void WriteEncodedString(BinaryWriter iBw, string iValue)
		{
			iBw.Write((byte)137);
			if(iValue==null||iValue=="")
			{
				iBw.Write((byte)1);
				iBw.Write((byte)129);
				return;
			}
			
			byte[] bInput=Encoding.UTF8.GetBytes(iValue);
			int tLength=bInput.Length+2;
			if(tLength<=30)
			{
				iBw.Write((byte) tLength);
			}
			else
			{
				iBw.Write((byte) 31);
				WriteUintvar(iBw,(uint) tLength);
			}
			iBw.Write((byte) 128);
			iBw.Write(bInput);
			iBw.Write((byte) 0);
		}

		/// <summary>
		/// Fills a 5-byte buffer from the end in 7-bit groups, setting the high bit on every group
		/// but the last. Example: 300 gives 0x2C, then 2 becomes 0x82, so 82 2C is written.
		/// </summary>
		private static void WriteUintvar(BinaryWriter iBw, uint iValue)
		{
			byte[] tBuf=new byte[5];
			int tPos=4;
			tBuf[tPos]=(byte)(iValue&0x7F);
			iValue>>=7;
			while(iValue!=0)
			{
				tPos--;
				tBuf[tPos]=(byte)((iValue&0x7F)|0x80);
				iValue>>=7;
			}
			iBw.Write(tBuf,tPos,5-tPos);
		}

		protected void WriteByteHeader(BinaryWriter iBw, HeaderField iField, byte iValue)
		{
			iBw.Write((byte)((int)iField|128));
			iBw.Write(iValue);
		}

		protected void WriteBoolHeader(BinaryWriter iBw,HeaderField iField,bool iValue)
		{
			iBw.Write((byte)((int)iField|128));
			iBw.Write((byte)((iValue)?128:129));
		}
		/// <summary>
		/// Headers are written in a fixed order; class, priority, subject and both report fields
		/// are left out when unset.
		/// </summary>
		public void WriteTo(Stream iStream)
		{
			BinaryWriter	tBw=new BinaryWriter(iStream);
			WriteByteHeader(tBw,HeaderField.XMmsMessageType,128);
			// Made from the local clock to the hundredth of a second, so two messages built within
			// the same hundredth get the same ID.
			WriteTextHeader(tBw,HeaderField.XMmsTransactionId,DateTime.Now.ToString("yyMMddHHmmssff"));
			WriteByteHeader(tBw,HeaderField.XMmsMMSVersion,0x90);
			WriteEncodedString(tBw,fromText);
			for(int i=0;i<recipientEntries.Count;i+=2)
			{
				WriteTextHeader(tBw,(HeaderField)(int)recipientEntries[i],(string)recipientEntries[i+1]);
			}
			if(subjectText!=null&&subjectText!="")
			{
				WriteTextHeader(tBw,HeaderField.Subject,subjectText);
			}
			if(messageClassValue!=0)
			{
				WriteByteHeader(tBw,HeaderField.XMmsMessageClass,(byte)messageClassValue);
			}
			if(priorityValue!=0)
			{
				WriteByteHeader(tBw,HeaderField.XMmsPriority,(byte)priorityValue);
			}
			WriteBoolHeader(tBw,HeaderField.XMmsSenderVisibility,senderVisibilityValue);
			// Auto class always writes a delivery report of no, whatever value was set.
			if(messageClassValue==MessageClass.Auto)
			{
				WriteBoolHeader(tBw,HeaderField.XMmsDeliveryReport,false);
			}
			else if(deliveryReportValue!=0)
			{
				WriteByteHeader(tBw,HeaderField.XMmsDeliveryReport,deliveryReportValue);
			}
			

			
			if(readReportValue!=0)
			{
				WriteByteHeader(tBw,HeaderField.XMmsReadReport,readReportValue);
			}
			tBw.Write((byte)0x84);
			// Flushes the header bytes to the stream before the MIME body writes to it directly.
			tBw.Flush();


			App.Device.MimeBodyPart tDecoder=new App.Device.MimeBodyPart("application/vnd.wap.multipart.related");
			tDecoder.AddParameter("Type","application/smil");
			tDecoder.AddParameter("Start","<MAIN>");

			App.Device.MimeBodyPart tMediaDecoder=new App.Device.MimeBodyPart("application/smil");
			tMediaDecoder.AddParameter("Name","MAIN");
			tMediaDecoder.AddParameter("Charset",0x6A);
			tMediaDecoder.SetField("Content-ID","<MAIN>");
			tMediaDecoder.SetField("Content-Location","main.smil");
			// With no SMIL text set, the part is written with an empty value.
			tMediaDecoder.Value=Encoding.UTF8.GetBytes((smileText==null)?"":smileText);
			tDecoder.AddPart(tMediaDecoder);

			for(int i=0;i<attachmentEntries.Count;i+=3)
			{
				tMediaDecoder=new App.Device.MimeBodyPart((string)attachmentEntries[i]);
				string tName=(string)attachmentEntries[i+1];
				tMediaDecoder.Value=(byte[])attachmentEntries[i+2];
				tMediaDecoder.AddParameter("Name",tName);
				// Any MIME type containing "text" (case-sensitive) gets the same charset parameter
				// as the SMIL part.
				if(((string)attachmentEntries[i]).IndexOf("text")>=0)
				{
					tMediaDecoder.AddParameter("Charset",0x6A);
				}
				tMediaDecoder.SetField("Content-ID",("<"+tName+">"));
				tMediaDecoder.SetField("Content-Location",tName);
				tDecoder.AddPart(tMediaDecoder);
			}
			tDecoder.WriteTo(iStream);
		}

	}
}
