/*
 * Encodes and decodes WTP protocol data units as byte arrays. The byte constructor splits a
 * received PDU into header fields and a type-specific payload. The parameterless constructor plus
 * the setters are used to build an outgoing PDU, which Serialize turns into bytes. Serialize
 * handles only the Invoke, SegmentedInvoke and Ack layouts and returns null for every other type.
 */
using System;

namespace SmartConnect
{
	public class WtpPdu
	{
		protected bool		tveTokFlag;
		protected bool		tIdNewFlag;
		protected bool		reqAckFlag;
		protected bool		continueFlag;
		protected bool		retransmissionFlag;
		protected PduType		pduType;
		protected SegmentFlag		gtrTtrFlag;
		protected int		transactionId;
		protected int		pduClass;
		protected int		version;
		protected int		abortType;
		protected int		abortReason;
		protected byte[]	data;
		protected byte[]	tpi;
		protected byte[]	missingPackets;
		protected int		seqNum;

		public WtpPdu(byte[] iData)
		{
			// In byte 0, bit 7 is continue and bits 6-3 are the type. Bits 2-1 are GTR/TTR and bit
			// 0 is retransmission. For example, 0x0A gives type 1 (Invoke) and segment flag 1
			// (LastPacketOfMsg).
			continueFlag	=((iData[0]&128)!=0);
			pduType	=(PduType)((iData[0]>>3)&15);
			retransmissionFlag	=((iData[0]&1)!=0);
			gtrTtrFlag	=(SegmentFlag)((iData[0]>>1)&3);
			// The transaction id is big-endian over bytes 1-2, so 0x01 0x02 gives 258.
			transactionId	=iData[1]*256+iData[2];
			switch(pduType)
			{
				case PduType.Invoke:
				{
					version		=(iData[3]>>6)&3;
					tIdNewFlag		=((iData[3]&32)!=0);
					reqAckFlag		=((iData[3]&16)!=0);
					pduClass		=(iData[3]&3);
					// Invoke has a 4-byte header, and everything after it is payload.
					data		=new byte[iData.Length-4];
					System.Array.Copy(iData,4,data,0,(iData.Length-4));
					break;
				}
				case PduType.SegmentedInvoke:
				{
					seqNum		=iData[3];
					data		=new byte[iData.Length-4];
					System.Array.Copy(iData,4,data,0,(iData.Length-4));
					break;
				}
				case PduType.Ack:
				{
					// Bit 2 of byte 0 is read here as TveTok, but for Abort as the low bit of
					// abortType. The GTR/TTR value above is decoded from bits 2-1 for every type,
					// so bit 2 also feeds that field.
					tveTokFlag		=((iData[0]&4)!=0);
					break;
				}
				case PduType.Result:
				case PduType.SegmentedResult:
				{
					seqNum=-1;
					// Result has a 3-byte header. SegmentedResult adds a sequence byte, so its
					// payload starts at offset 4, and seqNum stays -1 for a plain Result.
					int start=3;
					if(pduType==PduType.SegmentedResult)
					{
						seqNum		=iData[3];
						start++;
					}
					data=new byte[iData.Length-start];
					System.Array.Copy(iData,start,data,0,iData.Length-start);
					break;
				}
				case PduType.NegativeAck:
				{
					// Byte 3 holds the number of missing packets, and that many bytes after it are
					// copied.
					missingPackets=new byte[iData[3]];
					System.Array.Copy(iData,4,missingPackets,0,missingPackets.Length);
					break;
				}
				case PduType.Abort:
				{
					abortType		=iData[0]&7;
					abortReason		=iData[3];
					break;
				}
			}
		}

		public WtpPdu()
		{
		}

		/// <summary>
		/// Byte 0 is assigned rather than OR-ed, so callers must set type-specific bits after this
		/// call. Only the low 7 bits of the transaction id's high byte are written, so 0x8005 is
		/// emitted as 0x00 0x05.
		/// </summary>
		protected void WriteHeader(byte[] oData)
		{
			oData[0]=(byte)(((int)pduType)<<3);
			if(continueFlag)
			{
				oData[0]|=128;
			}
			if(retransmissionFlag)
			{
				oData[0]|=1;
			}
			oData[1]=(byte)((transactionId>>8)&0x7F);
			oData[2]=(byte)(transactionId&0xFF);
		}

		public byte[] Serialize()
		{
			switch(pduType)
			{
				case PduType.Invoke:
				{
					byte[]	tData=new byte[data.Length+4];
					WriteHeader(tData);
					
					tData[0]|=(byte)(((int)gtrTtrFlag)<<1);
				
					// The version field in bits 7-6 is never written, so it is always 0 on output.
					tData[3]=(byte)(pduClass&3);
					if(tIdNewFlag)
					{
						tData[3]|=32;
					}
					if(reqAckFlag)
					{
						tData[3]|=16;
					}

					System.Array.Copy(data,0,tData,4,data.Length);
					return tData;
				}
				case PduType.SegmentedInvoke:
				{
					byte[]	tData=new byte[data.Length+4];
					WriteHeader(tData);
					
					tData[0]|=(byte)(((int)gtrTtrFlag)<<1);
				
					tData[3]=(byte)seqNum;

					System.Array.Copy(data,0,tData,4,data.Length);
					return tData;
				}
				case PduType.Ack:
				{
					// This overwrites ContinueFlag from the TPI: any nonempty TPI sets it, and a
					// null or empty TPI clears it, whatever value was set before.
					continueFlag=(tpi!=null&&tpi.Length!=0);
					
					// A 3-byte header plus the TPI bytes, so a 4-byte TPI yields a 7-byte PDU.
					byte[]	tData=new byte[(continueFlag)?(tpi.Length+3):3];
					WriteHeader(tData);
					if(tveTokFlag)
					{
						tData[0]|=4;
					}
					if(continueFlag)
					{
						System.Array.Copy(tpi,0,tData,3,tpi.Length);
					}
					
					return tData;
				}
			}
			return null;
		}
		public byte[] TPI
		{
			set
			{
				tpi = value;
			}
			get
			{
				return tpi;
			}
		}

		public byte[] Data
		{
			set
			{
				data = value;
			}
			get
			{
				return data;
			}
		}


		public byte[] MissingPackets
		{
			set
			{
				missingPackets = value;
			}
			get
			{
				return missingPackets;
			}
		}


		public bool ContinueFlag
		{
			set
			{
				continueFlag = value;
			}
			get
			{
				return continueFlag;
			}
		}


		public bool RetransmissionFlag
		{
			set
			{
				retransmissionFlag = value;
			}
			get
			{
				return retransmissionFlag;
			}
		}

		public PduType TypeOfPdu
		{
			set
			{
				pduType = value;
			}
			get
			{
				return pduType;
			}
		}

		public SegmentFlag GtrTtrFlag
		{
			set
			{
				gtrTtrFlag = value;
			}
			get
			{
				return gtrTtrFlag;
			}
		}
		

		public int TransactionId
		{
			set
			{
				transactionId = value;
			}
			get
			{
				return transactionId;
			}
		}

		public bool TIdNew
		{
			set
			{
				tIdNewFlag = value;
			}
			get
			{
				return tIdNewFlag;
			}
		}

		public bool ReqAck
		{
			set
			{
				reqAckFlag = value;
			}
			get
			{
				return reqAckFlag;
			}
		}


		public bool TveTok
		{
			set
			{
				tveTokFlag = value;
			}
			get
			{
				return tveTokFlag;
			}
		}



		public int Class
		{
			set
			{
				pduClass = value;
			}
			get
			{
				return pduClass;
			}
		}

		/// <summary>
		/// Read-only, because only parsing an Invoke sets it.
		/// </summary>
		public int Version
		{
			get
			{
				return version;
			}
		}

		public int TheAbortType
		{
			get
			{
				return abortType;
			}
		}

		public int TheAbortReason
		{
			get
			{
				return abortReason;
			}
		}

		public int SeqNum
		{
			set
			{
				seqNum = value;
			}
			get
			{
				return seqNum;
			}
		}

		/// <summary>
		/// The values are the 4-bit type code held in bits 6-3 of byte 0.
		/// </summary>
		public enum PduType
		{
			Invoke=1,
			Result=2,
			Ack=3,
			Abort=4,
			SegmentedInvoke=5,
			SegmentedResult=6,
			NegativeAck=7
		}

		public enum AbortOrigin
		{
			Provider=0,
			User=1
		}

		/// <summary>
		/// The values are the 2-bit field in bits 2-1 of byte 0.
		/// </summary>
		public enum SegmentFlag
		{
			NotLastPacket=0,
			LastPacketOfMsg=1,
			LastPacketOfGroup=2,
			SegmentationNotSupported=3
		}

		public enum AbortCode
		{
			UNKNOWN=0,
			PROTOCOLERR=1,
			INVALIDTID=2,
			NOTIMPLEMENTEDCL2=3,
			NOTIMPLEMENTEDSAR=4,
			NOTIMPLEMENTEDUACK=5,
			WTPVERSIONZERO=6,
			CAPTEMPEXCEEDED=7,
			NORESPONSE=8,
			MESSAGETOOLARGE=9,
			PROTOERR=0xE0,
			DISCONNECT=0xE1,
			SUSPEND=0xE2,
			RESUME=0xE3,
			CONGESTION=0xE4,
			CONNECTERR=0xE5,
			MRUEXCEEDED=0xE6,
			MOREXCEEDED=0xE7,
			PEERREQ=0xE8,
			NETERR=0xE9,
			USERREQ=0xEA,
			USERRFS=0xEB,
			USERPND=0xEC,
			USERDCR=0xED,
			USERDCU=0xEE
		}
	}
}
