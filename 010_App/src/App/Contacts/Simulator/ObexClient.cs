/*
 * Implements the client side of OBEX packet exchange over a Stream. Each operation builds a packet
 * in a Request and sends it with SendAndReceive, which reads one reply packet. Replies are parsed
 * through Response.TryGetHeader, and ProcessReply stores the result in the LastError and
 * LastErrorMsg state. Connect records the negotiated packet size and the server's ConnectionID,
 * and later requests attach both. Get and Put loop over several packets while the server answers
 * 0x90, and they poll AbortingEvent between packets so they can send an Abort.
 */
using System;
using System.IO;
using System.Text;
using DriveSwitching;
using App.Contacts.Sim;

namespace App.Contacts.Simulator
{
	public class ObexClient
	{
		/// <summary>
		/// 160 is 0xA0, the response byte that ProcessReply, Response.Success and the transfer
		/// loops treat as final success.
		/// </summary>
		public const int SuccessCode = 160;
		/// <summary>
		/// This is the largest value the two-byte packet length field can hold, and the constructor
		/// clamps the requested size to it.
		/// </summary>
		public const int MaxPacketSize = 65535;
		/// <summary>
		/// Every character is a hex digit, so Connect sends this target through
		/// WriteByteSequenceHeader as bytes rather than as text.
		/// </summary>
		public const string FtpTargetUuid = "F9EC7BC4953C11D2984E525400DC9E09";
		/// <summary>
		/// Contains characters that are not hex digits, so Connect writes it through Add as an
		/// ASCII Target header with no terminator.
		/// </summary>
		public const string SyncMlTarget = "SYNCML-SYNC";
		public const string IrmcTarget = "IRMC-SYNC";

		/// <summary>
		/// Polled through Aborting before Get and Put start and between their packets; returning
		/// true cancels the transfer.
		/// </summary>
		public delegate bool AbortCheck();
		public event AbortCheck AbortingEvent;

		/// <summary>
		/// The response byte of the most recent reply, or 0xFF when no reply arrived or the
		/// operation was canceled.
		/// </summary>
		public int LastError
		{
			get
			{
				return lastResultCode;
			}
		}

		public string LastErrorMsg
		{
			get
			{
				// Only an empty string is filled in lazily from ErrorText; a message taken from a
				// Description header is returned as stored.
				if (lastErrorMessage == "")
				{
					lastErrorMessage = ErrorText((int)lastResultCode);
				}
				return lastErrorMessage;
			}
		}

		public enum ResponseCode
		{
			NoContent = 0xA3,
			ResetContent = 0xA5,
			PartialContent = 0xA6,

			MultipleChoices = 0xB0,
			MovedPermanently = 0xB1,
			MovedTemporarily = 0xB2,
			SeeOther = 0xB3,
			NotModified = 0xB4,
			UseProxy = 0xB5,

			BadRequest = 0xC0,
			Unauthorized = 0xC1,
			PaymentRequired = 0xC2,
			Forbidden = 0xC3,
			NotFound = 0xC4,
			MethodNotAllowed = 0xC5,
			NotAcceptable = 0xC6,
			ProxyAuthenticationRequired = 0xC7,
			RequestTimeOut = 0xC8,
			Conflict = 0xC9,
			Gone = 0xCA,
			LengthRequired = 0xCB,
			PreconditionFailed = 0xCC,
			RequestedEntityTooLargev = 0xCD,
			RequestUrlToLarge = 0xCE,
			UnsupportedMediaType = 0xCF,
			
			InternalServerError = 0xD0,
			NotImplemented = 0xD1,
			BadGateway = 0xD2,
			ServiceUnavailable = 0xD3,
			GatewayTimeout = 0xD4,
			HttpVersionNotSupported = 0xD5,

			DatabaseFull = 0xE0,
			DatabaseLocked = 0xE1,
			Aborted = 0xFF
		}
		
		/// <summary>
		/// Opcodes with 0x80 set mark the final packet of a request; Put uses Put for intermediate
		/// packets and PutWithHighBitSet for the last one.
		/// </summary>
		public enum OpCode
		{
			Reserved					= 0x04,
			Connect						= 0x80,
			Disconnect					= 0x81,
			Put							= 0x02,
			PutWithHighBitSet			= 0x82,
			Get							= 0x03,		
			GetWithHighBitSet			= 0x83,
			ReservedWithHighBitSet		= 0x84,
			SetPath						= 0x85,
			Abort						= 0xFf,

			ReservedRangeStart			= 0x06,
			ReservedRangeEnd			= 0x0f,
			UserDefinedStart			= 0x10,
			UserDefinedEnd				= 0x1f
		}
		
		/// <summary>
		/// The top two bits of an ID select its wire form, and TryGetHeader masks with 192 to read
		/// them: 0x00 is Unicode text and 0x40 is a byte sequence, both with a two-byte length,
		/// while 0x80 has one value byte and 0xC0 has four.
		/// </summary>
		public enum HeaderId
		{
			Invalid						= 0x00,
			Name						= 0x01,
			Description					= 0x05,			
			ReservedRangeStart			= 0x10,
			ReservedRangeEnd			= 0x2f,
			UserDefinedRangeStart		= 0x30,
			UserDefinedRangeEnd			= 0x3f,
			Type						= 0x42,
			TimeISO						= 0x44,
			Target						= 0x46,
			HTTP						= 0x47,
			Body						= 0x48,
			EndOfBody					= 0x49,
			Who							= 0x4A,
			AppParameters				= 0x4C,
			AuthorizationChallenge		= 0x4D,
			AuthorizationResponse		= 0x4E,
			ObjectClass					= 0x4F,
			Count						= 0xc0,
			Length						= 0xc3,
			Time4Byte					= 0xc4,
			ConnectionID				= 0xcb
		}
		
		/// <summary>
		/// Value holds only the header's payload, without the ID and length bytes, exactly as
		/// TryGetHeader copies it.
		/// </summary>
		public struct Header
		{
			public HeaderId Id;
			public byte[] Value;
		}
		
		/// <summary>
		/// Accumulates one outgoing packet; the first three bytes are placeholders that Bytes
		/// overwrites with the opcode and the final length.
		/// </summary>
		protected class Request
		{
			protected System.IO.MemoryStream buffer;
			protected System.IO.BinaryWriter writer;
			protected byte opCode;
			
			public Request(OpCode iCode)
			{
				opCode = (byte)iCode;
				buffer = new System.IO.MemoryStream();
				writer = new System.IO.BinaryWriter( buffer);
				
				// write dummy packet length
				writer.Write((byte)0);
				writer.Write((byte)0);
				writer.Write((byte)0);
			}
			
			public void WriteByte(byte iValue)
			{
				writer.Write(iValue);
			}

			/// <summary>
			/// Counts the three-byte prefix as well, which Put relies on when it works out how much
			/// body still fits.
			/// </summary>
			public int Length
			{
				get
				{
					return (int)buffer.Length;
				}
			}

			public OpCode Code
			{
				get
				{
					return((OpCode)opCode);
				}

				// The setter lets Put switch to the final opcode after the headers are already
				// written.
				set
				{
					opCode = (byte)value;
				}
			}

			public void WriteBytes(byte[] iValue)
			{
				writer.Write(iValue);
			}
			
			/// <summary>
			/// Writes the ID followed by the low 32 bits of iValue, big-endian; for example
			/// 0x01020304 becomes 01 02 03 04. Used for the four-byte ConnectionID and Length
			/// headers.
			/// </summary>
			public void Add(HeaderId iCmd, long iValue)
			{
				writer.Write((byte)iCmd);
				writer.Write((byte)((iValue >> 24)&0xFF));
				writer.Write((byte)((iValue >> 16)&0xFF));
				writer.Write((byte)((iValue >> 8 )&0xFF));
				writer.Write((byte)((iValue       )&0xFF));
			}
			
			public void Add(HeaderId iCmd, string iValue)
			{
				writer.Write((byte)iCmd);
				
				//Unicode data is being stored Big-Endian
				if((iCmd & HeaderId.Count)==0)
				{
					byte[] v = Encoding.BigEndianUnicode.GetBytes(iValue);
					
					int len = v.Length +5;

					// writer header length
					writer.Write((byte)(len>>8));
					writer.Write((byte)(len&0xff));
					
					// write header
					writer.Write(v);
					
					// write terminating zeros
					writer.Write((short)0);
				}
					// Else its an ASCII string
				else
				{
					// Target is written without a terminator, so its length is v.Length+3; for
					// "IRMC-SYNC" that gives 12. Other ASCII headers get one trailing zero and
					// v.Length+4.
					bool padRequired = !(iCmd == HeaderId.Target);

					byte[] v = Encoding.ASCII.GetBytes(iValue);
		
					int len = v.Length + (padRequired ? 4 : 3);

					// writer header length
					writer.Write((byte)(len>>8));
					writer.Write((byte)(len&0xff));
					
					// write header
					writer.Write(v);
					
					// write terminating zeros
					if(padRequired) 
					{
						writer.Write((byte)0);
					}
				}

			}

			public void WriteByteSequenceHeader(HeaderId iCmd, string iValue)
			{
				Add(iCmd, DriveSwitching.EncodingBase.BinHex.GetBytes(iValue));			
			}

			/// <summary>
			/// Writes only the first iLen bytes of iValue, which lets Put pass its oversized read
			/// buffer. The length iLen+3 covers the ID and the two length bytes.
			/// </summary>
			public void WriteByteSequence(HeaderId iCmd, byte[] iValue, int iLen)
			{
				writer.Write((byte)iCmd);

				int len = iLen + 3;

				writer.Write((byte)(len >> 8));
				writer.Write((byte)(len&0xff));
				writer.Write(iValue, 0, iLen);
			}
			public void Add(HeaderId iCmd, byte[] iValue)
			{
				WriteByteSequence(iCmd, iValue, iValue.Length);
			}
			/// <summary>
			/// The opcode is patched in here because Code can change after the headers are written,
			/// as when Put sets the final-packet bit.
			/// </summary>
			public byte[] Bytes
			{
				get
				{
					// ToArray returns a copy, so the patching below never disturbs the buffer. A
					// 300-byte packet gets length bytes 1 and 44.
					byte[] bytes=buffer.ToArray();

					//update opCode
					bytes[0]=opCode;

					// write true packet length to its place
					bytes[1] = (byte)(bytes.Length/256);
					bytes[2] = (byte)(bytes.Length%256);

					return bytes;
				}
			}
		}

		/// <summary>
		/// Wraps one raw reply packet. dataLength comes from bytes 1 and 2, and header parsing
		/// starts three bytes after dataOffset.
		/// </summary>
		public class Response
		{
			protected byte[] data;
			protected int dataLength;
			protected int dataOffset;

			public Response(byte[] iBuf)
			{
				data = iBuf;
				// Callers pass either null or a packet of at least three bytes; a shorter array
				// would fail on the length read.
				dataLength = data != null ? (data[1]*256)+data[2] : 0;
				dataOffset = 0;
			}
			public Response(byte[] iBuf, int iOffset)
			{
				data = iBuf;
				dataLength = data != null ? (data[1]*256)+data[2] : 0;
				dataOffset = iOffset;
			}
			// Result code
			public byte Result
			{
				get 
				{ 
					// A missing packet reports 0xC8, the RequestTimeOut code.
					if(data==null) return 0xc8;
					return data[0]; 
				}
			}
			public bool Success { get { return data!=null && data[0]==0xa0; } }
			/// <summary>
			/// The index is relative to the end of the three-byte packet prefix.
			/// </summary>
			public byte GetByte(int iIndex)
			{
				return data[iIndex+3];
			}		
			/// <summary>
			/// Skips iIndex headers by their size class, then decodes the next one. Parsing stops
			/// at the smaller of the declared length and the array length. It returns false when it
			/// runs past that end, when a length field is below 3, or when the value would overrun
			/// the end.
			/// </summary>
			public bool TryGetHeader(int iIndex, out Header oHeader)
			{
				oHeader.Id = HeaderId.Invalid;
				oHeader.Value = null;

				int ValueOffset = 0;
				int ValueLength = 0;

				int end = data != null ? Math.Min(dataLength, data.Length) : 0;
				int curOffset = dataOffset+3;
				while ((curOffset<end) && (iIndex>0))
				{
					int hdrCode = data[curOffset++]&192;
					switch (hdrCode)
					{
						case 0:
						case 64:
							if (curOffset+1 >= end) return false;
							int len = data[curOffset];
							len = (len<<8)+data[curOffset+1];
							if (len < 3) return false;
							// curOffset is already past the ID byte, so adding len-1 lands on the
							// next ID. A 5-byte header whose ID is at offset 10 moves the offset
							// from 11 to 15.
							curOffset += len-1;
							break;
						case 128: // 1b - ignore
							curOffset++;
							break;
						case 192: // 4b - ignore
							curOffset += 4;
							break;
					}
					iIndex--;
				}

                if (curOffset >= end) return false;

				switch (data[curOffset]&192)
				{
					case 0:
					case 64:
						if (curOffset+2 >= end) return false;
						ValueOffset = curOffset+3;
						ValueLength = data[curOffset+1];
						// The declared length includes the three ID and length bytes. For Unicode
						// headers the value returned still includes the two terminator bytes.
						ValueLength = (ValueLength<<8)+data[curOffset+2]-3;
						if (ValueLength < 0) return false;
						break;
					case 128: // 1b
						ValueOffset = curOffset+1;
						ValueLength = 1;
						break;
					case 192: // 4b
						ValueOffset = curOffset+1;
						ValueLength = 4;
						break;
				}	
				
				if (ValueOffset + ValueLength > end) return false;

				oHeader.Id = (HeaderId)data[curOffset];
				oHeader.Value = new byte[ValueLength];
				Array.Copy(data, ValueOffset, oHeader.Value, 0, ValueLength);

				return true;
			}
			public string ErrorMsg
			{
				get 
				{
					int index=0;
					Header hdr;
					while(TryGetHeader(index++, out hdr))
					{
						if(hdr.Id==HeaderId.Description)
							return Encoding.BigEndianUnicode.GetString(hdr.Value, 0, Math.Max(0, hdr.Value.Length-2));
					}
					return "";					
				}
			}
			/// <summary>
			/// Returns only the first Body or EndOfBody header of this packet, or null if there is
			/// none.
			/// </summary>
			public byte[] Body
			{
				get 
				{
					int index = 0;
					Header hdr;
					while (TryGetHeader(index ++, out hdr))
					{
						switch (hdr.Id)
						{
							case HeaderId.Body:
							case HeaderId.EndOfBody:
								return hdr.Value;
						}
					}
					return null;
				}
			}
		}
				
		private class AbortedResponse : Response
		{
			/// <summary>
			/// A three-byte packet with code 0xFF and length 3, so Result reads as Aborted and no
			/// headers are found.
			/// </summary>
			public AbortedResponse() : base(new byte[3] { 0xff, 0x00, 0x03})
			{ }
		}

		public ObexClient(Stream iStream, int iDefaultMaxSize)
		{
			transport = iStream;
			// connectionId starts at 0x7EADBEEF, the value that every request method treats as
			// having no ConnectionID to send.
			defaultMaxSize = iDefaultMaxSize>MaxPacketSize ? MaxPacketSize : iDefaultMaxSize;
			maxPacketSize = defaultMaxSize;
			connectionId = 0x7EADBEEF;
		}

		public ObexClient(Stream iStream)
		{
			transport = iStream;
			defaultMaxSize = MaxPacketSize;
			maxPacketSize = defaultMaxSize;
			connectionId = 0x7EADBEEF;
		}

		/// <summary>
		/// Records the reply's code. On failure the message comes from the reply's Description
		/// header; a null reply counts as 0xFF.
		/// </summary>
		protected bool ProcessReply(byte[] iReply)
		{
			if (iReply!=null)
			{
				Response iExtractor = new Response(iReply);
				lastResultCode = iExtractor.Result;
				if (lastResultCode==0xa0)
					lastErrorMessage = "";
				else
					lastErrorMessage = iExtractor.ErrorMsg;
			}
			else lastResultCode = 0xff; // Connection Failed
			return (lastResultCode == 0xa0);
		}

		private bool Aborting
		{
			get
			{
				// Reading this property has a side effect: when the event returns true, LastError
				// becomes 0xFF and the message becomes "Canceled".
				if ((AbortingEvent != null) && AbortingEvent())
				{
					lastResultCode = 0xff;
					lastErrorMessage = "Canceled";
					return true;
				}

				return false;
			}
		}

		public static string ErrorText(int iError)
		{
			switch (iError)
			{
				case 0x00: return "success";

				// ContinueCode is 144, which is 0x90, the code servers use for non-final replies.
				case ContinueCode: 				return "Continue";
				
				case SuccessCode: 					return "OK, Success";
				case 0xA1: 				return "Created";
				case 0xA2: 				return "Accepted";
				case 0xA3: return "Non-Authoritative Information";
				case 0xA4: 				return "No Content";
				case (byte)ResponseCode.ResetContent: 			return "Reset Content"; 
				case (byte)ResponseCode.PartialContent: 		return "Partial Content";
		
				case (byte)ResponseCode.MultipleChoices: 			return "Multiple Choices";
				case (byte)ResponseCode.MovedPermanently: 		return "Moved Permanently";
				case (byte)ResponseCode.MovedTemporarily: 		return "Moved temporarily";
				case (byte)ResponseCode.SeeOther: 				return "See Other";
				case (byte)ResponseCode.NotModified: 			return "Not modified";
				case (byte)ResponseCode.UseProxy: 				return "Use Proxy";

				case (byte)ResponseCode.BadRequest: 				return "Bad Request - server couldnÕt understand request";
				case (byte)ResponseCode.Unauthorized: 			return "Unauthorized";
				case (byte)ResponseCode.PaymentRequired: 		return "Payment required";
				case (byte)ResponseCode.Forbidden: 				return "Forbidden - operation is understood but refused";
				case (byte)ResponseCode.NotFound: 				return "Not Found";
				case (byte)ResponseCode.MethodNotAllowed: 		return "Method not allowed";
				case (byte)ResponseCode.NotAcceptable: 			return "Not Acceptable";
				case (byte)ResponseCode.ProxyAuthenticationRequired: 	return "Proxy Authentication required";
				case (byte)ResponseCode.RequestTimeOut: 			return "Request Time Out";
				case (byte)ResponseCode.Conflict: 				return "Conflict";
				case (byte)ResponseCode.Gone: 					return "Gone";
				case (byte)ResponseCode.LengthRequired: 			return "Length Required";
				case (byte)ResponseCode.PreconditionFailed: 		return "Precondition failed";
				case (byte)ResponseCode.RequestedEntityTooLargev: 	return "Requested entity too large";
				case (byte)ResponseCode.RequestUrlToLarge: 		return "Request URL too large";
				case (byte)ResponseCode.UnsupportedMediaType: 		return "Unsupported media type";
				
				case (byte)ResponseCode.InternalServerError: 		return "Internal Server Error";
				case (byte)ResponseCode.NotImplemented: 			return "Not Implemented";
				case (byte)ResponseCode.BadGateway: 				return "Bad Gateway";
				case (byte)ResponseCode.ServiceUnavailable: 		return "Service Unavailable";
				case (byte)ResponseCode.GatewayTimeout: 			return "Gateway Timeout";
				case (byte)ResponseCode.HttpVersionNotSupported: 		return "HTTP version not supported";
				
				case (byte)ResponseCode.DatabaseFull: 			return "Database Full";
				case (byte)ResponseCode.DatabaseLocked: 		return "Database Locked";
				
				case (byte)ResponseCode.Aborted: 					return "Aborted";
					
				// Codes with no case are shown as their decimal value; for example 0xE2 gives
				// "ERROR 226".
				default: return "ERROR " + iError;
			}
		}

		/// <summary>
		/// Writes the whole packet, then reads the three-byte reply header and the rest of the
		/// reply. It throws DeviceNotFoundException when fewer than 3 header bytes arrive. It
		/// returns null when the declared length is below 3, or when the single Read for the rest
		/// returns fewer than InLength-3 bytes.
		/// </summary>
		protected byte[] SendAndReceive(Request pktBuilder)
		{
			byte[] OutBytes;
			byte[] InBytes;

			OutBytes=pktBuilder.Bytes;
			
			transport.Write(OutBytes, 0,OutBytes.Length);

			// parse header			
			InBytes=new byte[3];

			if(transport.Read(InBytes,0,3)<3)
			{
				throw new DeviceNotFoundException();
			}

			int InLength=(InBytes[1]*256)+InBytes[2];
			byte[] InPacket=new byte[InLength];

			if (InLength < 3)
			{
				return null;
			}

			if(InLength>3)
			{
				int bytesRead = transport.Read(InPacket, 3, InLength-3);

				if(bytesRead!=InLength-3)
				{
					return null;
				}
			}

			// The header bytes are copied to the front so that Response finds the code and length
			// at offsets 0 to 2.
			InPacket[0]=InBytes[0];
			InPacket[1]=InBytes[1];
			InPacket[2]=InBytes[2];
		
			return InPacket;
		}

		/// <summary>
		/// An empty string passes this check, because the loop never runs.
		/// </summary>
		private static bool IsHex( string iStr )
		{
			string h = iStr.ToUpper();
			for (int i = 0 ; i < h.Length ; i++)
			{
				if ((iStr[i] < '0' || iStr[i] > '9') && (iStr[i] < 'A' || iStr[i] > 'F') && (iStr[i] < 'a' || iStr[i] > 'f'))
				{
					return(false);
				}
			}
			return(true);
		}

		public bool Connect(string iTarget, int iVersion)
		{
			Request iBuilder = new Request(OpCode.Connect);
			// The Connect body is the version, a zero flags byte and our two-byte maximum packet
			// size, followed by an optional Target header.
			iBuilder.WriteByte((byte)iVersion);
			iBuilder.WriteByte((byte)0);
			iBuilder.WriteByte((byte)(defaultMaxSize >> 8));
			iBuilder.WriteByte((byte)(defaultMaxSize & 0xff));
			if(iTarget != null)
			{
				if(IsHex(iTarget))
					iBuilder.WriteByteSequenceHeader(HeaderId.Target, iTarget);
				else
					iBuilder.Add(HeaderId.Target, iTarget);
			}
			byte[] iReply=SendAndReceive(iBuilder);
			if(iReply == null ) return(false);
			if(iReply[0]==0xA0 && iReply.Length >= 7)
			{
				obexVersion=iReply[3];
				obexFlags=iReply[4];
				// Reply bytes 3 to 6 hold the server's version, flags and maximum size. Header
				// parsing below therefore starts at offset 4, so headers are read from byte 7
				// onward.
				maxPacketSize=(iReply[5]<<8)+iReply[6];
				// Packet size is the smaller of the server's limit and our own, so Put never
				// builds a packet either side would refuse.
				if(maxPacketSize>defaultMaxSize) maxPacketSize=defaultMaxSize;
				// search for ConnectionID
				Response iExtractor = new Response(iReply, 4);
				Header iHeader;
				int i=0;
				while(iExtractor.TryGetHeader(i++, out iHeader))
				{
					HeaderId iField;
					iField=iHeader.Id;

					switch (iField)
					{
						case HeaderId.ConnectionID:
						{
							// Assembles the four value bytes big-endian into a 32-bit id.
							connectionId=iHeader.Value[0];
							connectionId=(connectionId<<8)+iHeader.Value[1];
							connectionId=(connectionId<<8)+iHeader.Value[2];
							connectionId=(connectionId<<8)+iHeader.Value[3];
						}
						break;
					}
				}
			}
			return ProcessReply(iReply);
		}

		/// <summary>
		/// Makes GetFromServer stop once the bytes received equal the Length header, even while the
		/// server still answers 0x90.
		/// </summary>
		public void MarkSingleResponse()
		{
			singleResponse=true;
		}

		/// <summary>
		/// After the first body arrives, GetFromServer repeats the request as a bare
		/// GetWithHighBitSet with no headers.
		/// </summary>
		public void UseGetForBody()
		{
			useGetForBody=true;
		}

		public void ResetConnection()
		{
			connectionId=0x7EADBEEF;
		}

		public bool Disconnect()
		{
			Request iBuilder = new Request(OpCode.Disconnect);
			if (connectionId!=0x7EADBEEF)
			{
				iBuilder.Add(HeaderId.ConnectionID, connectionId);
			}
			byte[] iReply=SendAndReceive(iBuilder);
			// The id is cleared whatever the reply, so later requests go out without a
			// ConnectionID.
			connectionId=0x7EADBEEF;
			return ProcessReply(iReply);
		}

		public bool SetPath(string iName)
		{
			Request iBuilder = new Request(OpCode.SetPath);
			// The flags byte is 0x03 for ".." and 0x02 otherwise, followed by a zero constants
			// byte. iName must not be null, because Length is read below.
			if (iName == "..")
			{
				iBuilder.WriteByte((byte)0x03);
			}
			else
			{
				iBuilder.WriteByte((byte)0x02);
			}
			iBuilder.WriteByte((byte)0);
			if (connectionId!=0x7EADBEEF)
			{
				iBuilder.Add(HeaderId.ConnectionID, connectionId);
			}
			if (iName.Length== 0)
			{
				// These raw bytes form a Name header (ID 0x01) of length 3, which means it carries
				// no value.
				iBuilder.WriteByte((byte)1);
				iBuilder.WriteByte((byte)0);
				iBuilder.WriteByte((byte)3);
			}
			else if (iName != "..")
			{
				iBuilder.Add(HeaderId.Name, iName);
			}
			return(ProcessReply(SendAndReceive(iBuilder)));
		}

		/// <summary>
		/// Only the result code is kept; any body in the reply is discarded.
		/// </summary>
		public bool GetNamed(string iName)
		{
			Request iBuilder = new Request(OpCode.GetWithHighBitSet);
			if (connectionId!=0x7EADBEEF)
			{
				iBuilder.Add(HeaderId.ConnectionID, connectionId);
			}
			iBuilder.Add(HeaderId.Name, iName);
			return ProcessReply(SendAndReceive(iBuilder));
		}

		/// <summary>
		/// Sends iCmd and writes each Body or EndOfBody value to oStream, re-sending the request
		/// while replies are 0x90. The first reply is scanned for a Length header so that oStream
		/// can be sized in advance. If the transfer is canceled mid-way, an Abort is sent.
		/// </summary>
		protected bool GetFromServer(Request iCmd, Stream oStream)
		{
			if (Aborting)
			{
				return false;
			}
			bool iBody=false;
			byte[] InBuffer=SendAndReceive(iCmd);
			int cnt=0;
			int remain=-1;
			if(InBuffer == null) return false ;
			if (InBuffer[0]==0x90 || InBuffer[0]==0xA0)
			{
				Response Extractor = new Response(InBuffer);
				Header Hdr;
				int i=0;
				while(Extractor.TryGetHeader(i++, out Hdr))
				{
					HeaderId iField;
					iField=Hdr.Id;

					switch (iField)
					{
						case HeaderId.Length:
							// Big-endian 32-bit length; streams that cannot change their length
							// are simply left unsized.
							remain=Hdr.Value[0];
							remain=(remain<<8)+Hdr.Value[1];
							remain=(remain<<8)+Hdr.Value[2];
							remain=(remain<<8)+Hdr.Value[3];

							try
							{
								oStream.SetLength((long)remain);
							}
							catch (NotSupportedException)
							{
							}
							break;
					}
				}
			}
			while (InBuffer[0]==0x90 || InBuffer[0]==0xA0)
			{
				if (Aborting)
				{
					AbortOperation();
					return false;
				}
				Response Extractor = new Response(InBuffer);

				byte[] Buffer=Extractor.Body;
				if(Buffer != null)
				{
					if(!iBody)
					{
						// The first body sizes oStream again: to the Length header if there was
						// one, otherwise to this body's size when the reply is already final.
						if(remain>=0)
						{
							oStream.SetLength((long)remain);
						}
						else if(InBuffer[0]==0xA0)
						{
							oStream.SetLength((long)Buffer.Length);
						}

						iBody=true;
						if(useGetForBody)
						{
							iCmd = new Request(OpCode.GetWithHighBitSet);
						}
					}
					oStream.Write(Buffer,0,Buffer.Length);
					cnt+=Buffer.Length;
				}
				// For example, with a Length of 100 and MarkSingleResponse, two 50-byte bodies in
				// 0x90 replies end the loop without a third request.
				if(InBuffer[0]==0xA0 || (cnt==remain && singleResponse))
				{
					break;
				}
				InBuffer = SendAndReceive(iCmd);
				if(InBuffer == null) return false ;
			}
			// A loop that stopped on the single-response rule ends on a 0x90 reply; rewriting it
			// to 0xA0 makes ProcessReply report success.
			if(InBuffer[0]==0x90) InBuffer[0]=0xA0;
			return ProcessReply(InBuffer);
		}

		public bool Get(string iName, Stream oStream)
		{
			return GetTyped(null, iName, oStream);
		}

		/// <summary>
		/// The Type and Name headers are added only when the strings are non-empty, so Get sends no
		/// Type.
		/// </summary>
		public bool GetTyped(string iType, string iName, Stream oStream)
		{
			Request iBuilder = new Request(OpCode.GetWithHighBitSet);
			if (connectionId!=0x7EADBEEF)
			{
				iBuilder.Add(HeaderId.ConnectionID, connectionId);
			}
			if (!string.IsNullOrEmpty(iType))
			{
				iBuilder.Add(HeaderId.Type, iType);
			}
			if (!string.IsNullOrEmpty(iName))
			{
				iBuilder.Add(HeaderId.Name, iName);
			}
			return GetFromServer(iBuilder, oStream);
		}

		public bool GetFolderListing(Stream oStream)
		{
			Request iBuilder = new Request(OpCode.GetWithHighBitSet);
			if (connectionId!=0x7EADBEEF)
			{
				iBuilder.Add(HeaderId.ConnectionID, connectionId);
			}
			iBuilder.Add(HeaderId.Type, "x-obex/folder-listing");
			return GetFromServer(iBuilder, oStream);
		}

		public bool GetCapabilities(Stream oStream)
		{
			Request iBuilder = new Request(OpCode.GetWithHighBitSet);
			if (connectionId!=0x7EADBEEF)
			{
				iBuilder.Add(HeaderId.ConnectionID, connectionId);
			}
			iBuilder.Add(HeaderId.Type, "x-obex/capability");
			if (GetFromServer(iBuilder, oStream))
			{
				return true;
			}
			// The second attempt writes into the same oStream, which may already hold data from
			// the first.
			iBuilder = new Request(OpCode.GetWithHighBitSet);
			if (connectionId!=0x7EADBEEF)
			{
				iBuilder.Add(HeaderId.ConnectionID, connectionId);
			}
			iBuilder.Add(HeaderId.Type, "x-obex/object-profile");
			return GetFromServer(iBuilder, oStream);
		}

		/// <summary>
		/// Sends iStream in packets no larger than maxPacketSize. Callers read the outcome from the
		/// returned Response, because LastError changes only when an intermediate reply ends the
		/// transfer early.
		/// </summary>
		public Response Put(string iName, Stream iStream, byte[] iAppParans)
		{		
			if (Aborting)
			{
				return new AbortedResponse();
			}

			Request iBuilder = new Request(OpCode.Put);

			if (connectionId!=0x7EADBEEF)
			{
				iBuilder.Add(HeaderId.ConnectionID, connectionId);
			}
			if(iStream!=null)
			{
				try
				{
					// Streams without a Length throw NotSupportedException; that is skipped and no
					// Length header is sent.
					iBuilder.Add(HeaderId.Length, (int)iStream.Length);
				}
				catch (NotSupportedException)
				{
				}
			}
			iBuilder.Add(HeaderId.Name, iName);

			if(iAppParans!=null)
			{
				// These bytes are appended as they are, so they must already be complete encoded
				// headers.
				iBuilder.WriteBytes(iAppParans);
			}
				
			if(iStream!=null)
			{				
				// This is the room left for body data after the current packet and a three-byte
				// Body header prefix. With maxPacketSize 1024 and 40 bytes already written, maxlen
				// is 981.
				int maxlen = maxPacketSize-iBuilder.Length-3;
				byte[] temp=new byte[maxPacketSize];
				int len=iStream.Read(temp, 0, maxlen);
				// A full read sends a non-final Put and expects 0x90. A short read, including 0
				// bytes, becomes the final EndOfBody. A stream whose length is an exact multiple
				// of maxlen therefore ends with an empty EndOfBody.
				while (len==maxlen)
				{
					iBuilder.WriteByteSequence(HeaderId.Body, temp, len);

					byte[] InBuffer=SendAndReceive(iBuilder);
					if (InBuffer == null || InBuffer[0]!=0x90)
					{
						ProcessReply(InBuffer);
						return new Response(InBuffer);
					}
					else if (Aborting)
					{
						AbortOperation();
						return new AbortedResponse();
					}
					else
					{
						// Follow-up packets carry only body data, without ConnectionID, Length or
						// Name.
						iBuilder = new Request(OpCode.Put);
						maxlen = maxPacketSize-iBuilder.Length-3;
						len=iStream.Read(temp, 0, maxlen);
					}
				}

				iBuilder.Code = OpCode.PutWithHighBitSet;
				iBuilder.WriteByteSequence(HeaderId.EndOfBody, temp, len);
			}
			else
			{
				iBuilder.Code = OpCode.PutWithHighBitSet;
			}
			return new Response(SendAndReceive(iBuilder));
		}

		/// <summary>
		/// A final Put with a Name and no body.
		/// </summary>
		public bool Delete(string iName)
		{
			Request iBuilder = new Request(OpCode.PutWithHighBitSet);
			if (connectionId!=0x7EADBEEF)
			{
				iBuilder.Add(HeaderId.ConnectionID, connectionId);
			}
			iBuilder.Add(HeaderId.Name, iName);
			return(ProcessReply(SendAndReceive(iBuilder)));
		}

		public bool AbortOperation()
		{
			Request iBuilder = new Request(OpCode.Abort);
			if (connectionId!=0x7EADBEEF)
			{
				iBuilder.Add(HeaderId.ConnectionID, connectionId);
			}

			// A successful Abort still leaves LastError at 0xFF with "Canceled", so the
			// interrupted operation never reads as a success.
			if(ProcessReply(SendAndReceive(iBuilder)))
			{
				lastResultCode=0xff;
				lastErrorMessage=lastErrorMessage="Canceled";
				return true;
			}

			return false;
		}

		/// <summary>
		/// Our own limit, sent in Connect and used to cap the size the server offers.
		/// </summary>
		protected int defaultMaxSize;
		/// <summary>
		/// The packet size Put works with, reduced by Connect to the smaller of the two limits.
		/// </summary>
		protected int maxPacketSize;
		/// <summary>
		/// 0x7EADBEEF here means no ConnectionID is sent; Connect replaces it, and Disconnect and
		/// ResetConnection restore it.
		/// </summary>
		protected int connectionId;
		protected bool singleResponse;
		protected bool useGetForBody;
		protected byte lastResultCode;
		protected string lastErrorMessage;
		protected Stream transport;
		protected const int ContinueCode = 144;
		/// <summary>
		/// Set from reply bytes 3 and 4 of a successful Connect.
		/// </summary>
		protected byte obexVersion;
		protected byte obexFlags;
	}
}
