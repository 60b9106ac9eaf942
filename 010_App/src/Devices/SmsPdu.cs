/*
 * Builds the binary form of one SMS message in Submit or Deliver form, optionally preceded by the
 * SMSC address. The setters store encoded numbers, user data and flags in fields. Encode checks
 * the length limits, then writes the octets in a fixed order. GSM text is packed into 7-bit
 * septets, while other encodings copy the user data octets as they are. A concatenation header is
 * added whenever concatCount is nonzero.
 */
using System;
using System.IO;
using DriveSwitching;
using Channels;

namespace Devices
{
	public class SmsPdu
	{
		public const int MaxGsmLengthWithHeader = 25;
		public const int MaxGsmLength = 140;
		public const int MaxGsmLengthNoHeader = 160;
		public const int ProtocolId = 6;
		public const int DataCodingFlags = 7;
		public const int MaxUcs2LengthWithHeader = 153;
		public const int MaxUcs2Length = 134;

		public enum AlphabetType
		{
			Default = 0xFF,
			GSM = 0x00,
			None = 4,
			UCS2 = 0x08
		}

		public enum MessageType
		{
			Deliver = 0,
			Submit = 1,
			Ack = 2
		}

		/// <summary>
		/// When true and no SMSC is set, Encode writes no SMSC length byte at all.
		/// </summary>
		protected bool omitAddress = false;
		protected byte messageClass = 0;
		protected byte validityPeriod = 0;
		protected byte messageReference;	// TP-Message-Reference
		protected byte statusReportRequest = 0;

		protected byte[] userData = null;
		protected byte[] smscNumber = null;
		protected byte[] destinationNumber;

		protected AlphabetType encoding;

		// Concatenation header (6 or 7 octets)
		protected byte concatReference = 0;
		protected bool HasHeader
		{
			get { return (concatCount != 0); }
		}
		/// <summary>
		/// Zero means no concatenation header; HasHeader reads this field.
		/// </summary>
		protected byte concatCount = 0;
		protected byte concatIndex;

		protected MessageType messageType = MessageType.Submit;
		protected DateTime timestamp = DateTime.Now;
		protected string unusedText = null;

		public SmsPdu()
		{
			encoding = AlphabetType.GSM;
			userData = new byte[0];
		}
	
		/// <summary>
		/// Swaps the two decimal digits into the nibbles; for example 23 becomes 0x32. A negative
		/// value makes Convert.ToByte throw OverflowException.
		/// </summary>
		protected static  byte ToBcd(int val)
		{
			return(Convert.ToByte((val%10)*16 + val/10));
		}

		private static byte[] EncodeNumber(string iNumber) { return EncodeNumber(iNumber, false); }

		/// <summary>
		/// Writes the type byte, then the digits two per byte with the low nibble first, padding an
		/// odd count with 0xF. For example, "+123" gives 0x91, 0x21, 0xF3.
		/// </summary>
		private static byte[] EncodeNumber(string iNumber, bool SmscEncodePlusChar)
		{
			if (iNumber.Length == 0)
			{
				// An empty number is only the type byte, so the destination length written later
				// is 0.
				byte[] ret=new byte[1];
				ret[0]=0x81;
				return(ret);
			}

			System.IO.MemoryStream st=new System.IO.MemoryStream();
			System.IO.BinaryWriter bw=new System.IO.BinaryWriter(st);

			if (iNumber[0] == '+')	bw.Write((byte)0x91); 
			else					bw.Write((byte)0x81);
		
			int b=0; 
			bool odd=false; 
			int i;

			for (i=0; i<iNumber.Length; i++)
			{
				// The '+' takes a zero nibble position. Traced for "+123": 0x91, 0x10, 0x32.
				if (iNumber[i] == '+' && SmscEncodePlusChar)
				{
					b=0;
					odd=!odd;
				}
				if (iNumber[i] >= '0' && iNumber[i] <= '9') 
				{
					if (odd)	bw.Write((byte)(b|((iNumber[i]-'0')<<4)));
					else		b=iNumber[i]-'0';
					odd=!odd;
				}
			}
			if (odd)
			{
				bw.Write((byte)(((b|0xf0))&0xff));
			}

			return(st.ToArray());
		}

		public void SetSmscNumber(string iNumber,bool SmscEncodePlusChar) { smscNumber = EncodeNumber(iNumber, SmscEncodePlusChar); }
		public void SetDestination(string iNumber) { destinationNumber = EncodeNumber(iNumber); }
		public void SetMessageClass(int iClass) { messageClass = (byte)iClass; }
		public void SetValidityPeriod(int iPeriod) { validityPeriod = (byte)iPeriod; }
		public void SetMessageReference(int iTPMessageReference) { messageReference = (byte)iTPMessageReference; }
		public void SetText(string iText) {this.SetTextWithEncoding(iText , AlphabetType.Default); }
		public void SetTextWithEncoding(string iText, AlphabetType iEncoding)
		{
			if(iEncoding==AlphabetType.Default || iEncoding==AlphabetType.None)
			{
				// Chooses GSM when the text survives a round trip through EncodingBase.GSM
				// unchanged, and UCS2 otherwise.
				if(iText == EncodingBase.GSM.GetString(EncodingBase.GSM.GetBytes(iText))) iEncoding=AlphabetType.GSM;
				else iEncoding=AlphabetType.UCS2;
			}
			byte[] iData;
			if(iEncoding==AlphabetType.UCS2) iData=System.Text.Encoding.BigEndianUnicode.GetBytes(iText);
			else iData=EncodingBase.GSM.GetBytes(iText);
			this.SetUserDataWithEncoding(iData, iEncoding);
		}
		public void SetUserDataWithEncoding(byte[] iData, AlphabetType iEncoding) { userData = iData; encoding = iEncoding; }
		/// <summary>
		/// With AlphabetType.None, Encode copies the bytes unpacked and writes 4 as the coding
		/// base.
		/// </summary>
		public void SetUserData(byte[] iData) { SetUserDataWithEncoding(iData, AlphabetType.None); }
		public void OmitAddress(bool iOmit) { omitAddress = iOmit; }
		public void SetConcatenation(byte iRef, byte iIndex, byte iCount)
		{
			concatReference = iRef;
			concatIndex = iIndex;
			concatCount = iCount;
		}
		 public void ClearConcatenation() { concatCount = 0; }	// remove Concatenation header if any
		public void SetStatusReportRequest(bool iRequire) { statusReportRequest = iRequire?(byte)0x20:(byte)0x00; }
		public void SetMessageType(MessageType mti) { messageType = mti; }
		public void SetTimestamp(DateTime timeStamp) { timestamp = timeStamp; }

		public byte[] Encode()
		{
			if (encoding == AlphabetType.GSM)
			{
				// The limits are 153 GSM characters or 134 octets with a header, and 160 or 140
				// without one.
				if (userData.Length > (HasHeader ? 153 : 160)) throw new RadioException();
			}
			else
			{
				if (userData.Length > (HasHeader ? 134 : 140)) throw new RadioException();
			}
			
			if (destinationNumber == null)
			{
				throw new RadioException() ;
			}

			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);

			if (smscNumber != null || !omitAddress)
			{
				if (smscNumber != null && smscNumber.Length>0)
				{
					// The length byte counts the type byte plus the packed digits.
					bw.Write((byte)smscNumber.GetLength(0));
					bw.Write(smscNumber);
				}
				else
				{
					bw.Write((byte)0);
				}
			}

			if (messageType == MessageType.Submit)
			{
				//TP-MTI,TP-MMS,TP-RD flags
				byte mti = (byte)(0x91 | statusReportRequest);
				// Bit 0x40 flags the user data header. Only Submit and Deliver write this first
				// octet.
				if (HasHeader) mti |= 0x40;
				bw.Write(mti);
			
				//TP-MR
				bw.Write((byte)0);
			}
			else if (messageType == MessageType.Deliver)
			{
				byte mti = 0x00;
				if (HasHeader) mti |= 0x40;
				bw.Write(mti);
			}

			//Writes Destination Length
			if ((destinationNumber[(destinationNumber.GetLength(0) - 1)] & 0xF0) == 0xF0)
			{
				// This is the number of digits: two per byte minus the type byte, and minus one
				// more when the last high nibble is the 0xF pad. "+123" in 3 bytes gives 3.
				bw.Write((byte)(destinationNumber.GetLength(0)*2-3));
			}
			else
			{
				bw.Write((byte)((destinationNumber.GetLength(0)*2-2)));
			}
			bw.Write(destinationNumber);

			//TP-PID
			bw.Write((byte)0x00);

			//TP-DCS
			byte dcs=(byte)encoding;
			// For example, UCS2 (0x08) with class 1 gives 0x08+0x10+1 = 0x19. A class of 4 or more
			// adds no 0x10.
			if (messageClass < Class3)
			{
				dcs += 0x10;
			}
			dcs += (byte)(messageClass % Class3);
			bw.Write(dcs);

			//TP-VP
			if (messageType == MessageType.Submit)
			{
				// Max. value
				byte hejVP = 0xff;

				if (validityPeriod != 0)
				{
					// Periods 1 to 3 select fixed codes; 0 or any other value keeps 0xFF.
					switch (validityPeriod)
					{
						case 1: hejVP = 173; break;
						case 2: hejVP = 167; break;
						case 3: hejVP = 71; break;
					}
				}

				bw.Write(hejVP);
			}
			else if (messageType == MessageType.Deliver)
			{
				// Year
				bw.Write(ToBcd(timestamp.Year-2000));

				// Month
				bw.Write(ToBcd(timestamp.Month));

				// Day
				bw.Write(ToBcd(timestamp.Day));

				// Hour
				bw.Write(ToBcd(timestamp.Hour));

				// Minute
				bw.Write(ToBcd(timestamp.Minute));

				// Second
				bw.Write(ToBcd(timestamp.Second));

				// Time Zone
				DateTime utc = timestamp.ToUniversalTime();
				// The zone is the offset from UTC in quarter hours, written with the same digit
				// swap. A negative offset is written as its magnitude with the sign bit 0x08 set.
				TimeSpan ts = (timestamp - utc);
				int tz = Convert.ToInt32(ts.TotalMinutes) / 15;
				// For example, +2 hours gives 8, written as 0x80, and -5 hours gives -20, written
				// as 0x02|0x08 = 0x0A.
				bw.Write((byte)(ToBcd(Math.Abs(tz)) | (tz < 0 ? 0x08 : 0x00)));
			}

			//TP-UD
			int udl = userData.Length;
			if (HasHeader)
			{
				if (encoding == AlphabetType.GSM)
				{
					// For GSM, the length counts septets: the 6 header octets are 48 bits, which
					// take 7 septets with one fill bit. For UCS2 the length counts octets, so the
					// header adds 6.
					udl += 7;
				}
				else
				{
					udl += 6;
				}
			}
			// Length
			bw.Write((byte)udl);

			// UserData
			if (HasHeader)
			{
				// The header length is 5, followed by an element with id 0 and length 3 that holds
				// the reference, count and index.
				bw.Write((byte)0x05);
				bw.Write((byte)0x00);
				bw.Write((byte)0x03);
				bw.Write(concatReference);
				bw.Write(concatCount);
				bw.Write(concatIndex);
			}

			if (encoding == AlphabetType.GSM)
			{
				int offset = (HasHeader) ? 1 : 0;
				byte b = 0;
				// With a header, tempOff starts at 7, so the first septet is written shifted left
				// by one, leaving the fill bit at bit 0.
				int tempOff = 8 - offset;
				for (int i = 0; i < userData.Length; i++)
				{
					// tempOff is the number of bits already pending in b. Each septet fills the
					// top of b, b is written, and the septet's leftover high bits start the next
					// byte. Eight septets fill seven bytes; "hi" alone gives two bytes.
					if (tempOff == 8)
					{
						b = userData[i];
						tempOff = 1;
					}
					else
					{
						b |= (byte)(userData[i] << (8 - tempOff));
						bw.Write(b);
						if (tempOff < 7)
						{
							b = (byte)(userData[i] >> tempOff);
						}
						tempOff++;
					}
				}
				// Writes the partial last byte when the septets did not end on a byte boundary.
				if (tempOff != 8)
				{
					bw.Write(b);
				}
			}
			else
			{
				bw.Write(userData);
			}
			return (ms.ToArray());
		}

		/// <summary>
		/// Bound used in the data coding byte: classes below 4 set the 0x10 class bit.
		/// </summary>
		const byte Class3 = 0x04;
	}
}
