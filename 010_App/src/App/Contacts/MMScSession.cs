/*
 * Runs one client session with an MMSC as WSP over WTP datagrams. The constructor binds a UDP
 * socket. Connect exchanges the connect invoke and reply to learn the session id and the segment
 * size. Post splits an MMS PDU into WTP segments and waits for the reply, and Disconnect sends the
 * disconnect PDU and closes the socket. Connect must come first, since Post segments with the size
 * Connect may lower and Disconnect sends the session id Connect stores. When SaveMMSToDisk is set
 * before Connect, every datagram sent or received is also logged as base64 in a temporary XML
 * file.
 */
namespace App.Contacts
{
	using System;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;
	using System.Xml;

	using App.Contacts.Sim;
	using App.Contacts2;
	using App.Device;
	using App.Hotspots;
	using App.Obex2;
	using App.Storage;
	using CountedFields;
	using SmartConnect;

	public class MmscSession
	{
		public const int WspPort = 9201;
		protected const string MmsContentType = "application/vnd.wap.mms-message";
		protected const int MaxReceiveBufferSize = 65536;				// Max message (M-Send.Req, ...) size
		protected const int DefaultSduSize = 1350;

		/// <summary>
		/// Connect opens the XML trace only when this is true, so set it before Connect; Write
		/// calls made while no trace is open do nothing.
		/// </summary>
		public bool SaveMMSToDisk { set { mSaveToDisk = value; } }

		protected Socket Transport;
		protected IPEndPoint MmscAddress;
		protected int SessionId;
		protected string Url;
		protected IPEndPoint LocalEndPoint;
		protected bool AbortRequested = false;
		/// <summary>
		/// Static, so all MmscSession instances share one transaction id sequence; Post and
		/// Disconnect increment it before use, while Connect and its ack reuse the current value.
		/// </summary>
		protected static int TransactionCounter;

		private XmlTextWriter mWriter = null;
		private bool mSaveToDisk = false;
		/// <summary>
		/// Writes the root element with the endpoints and URL as attributes and leaves it open
		/// until CloseFile. Failures are swallowed, so tracing problems never stop Connect.
		/// </summary>
		private void OpenFile()
		{
			try
			{
				string fileName = Environment.ExpandEnvironmentVariables("%Temp%") + "\\mms-" + DateTime.Now.Ticks.ToString() + ".xml";

				mWriter = new XmlTextWriter(fileName, null);
				mWriter.Indentation = 5;
				mWriter.Formatting  = Formatting.Indented;
				mWriter.IndentChar  = ' ';
				mWriter.WriteStartDocument();
				mWriter.WriteStartElement("mmsRoot", "");
				mWriter.WriteStartAttribute("localName");
				mWriter.WriteString(string.Format("{0}", LocalEndPoint));
				mWriter.WriteEndAttribute();
				mWriter.WriteStartAttribute("Mmsc");
				mWriter.WriteString(string.Format("{0}", MmscAddress));
				mWriter.WriteEndAttribute();
				mWriter.WriteStartAttribute("Url");
				mWriter.WriteString(Url);
				mWriter.WriteEndAttribute();
			}
			catch {}
		}

		/// <summary>
		/// Appends one element holding the first size bytes as base64; it does nothing without an
		/// open trace or with an empty name, and it swallows errors.
		/// </summary>
		private void Write(string nodeName, byte[] data, int size)
		{
			try
			{
				if (mWriter != null && !string.IsNullOrEmpty(nodeName))
				{
					mWriter.WriteStartElement(nodeName);
                    if(data == null || size == -1)
                    {
                        data = Encoding.ASCII.GetBytes("(null)");
                    }
					mWriter.WriteBase64(data, 0, size);
					mWriter.WriteEndElement();
				}
			}
			catch {}
		}

		/// <summary>
		/// Same as the other Write, plus a SessionId attribute; Post passes TransactionCounter
		/// here.
		/// </summary>
		private void Write(string nodeName, byte[] data, int size, int session)
		{
			try
			{
				if (mWriter != null && !string.IsNullOrEmpty(nodeName))
				{
					mWriter.WriteStartElement(nodeName);
					mWriter.WriteStartAttribute("SessionId");
					mWriter.WriteValue(session);
					mWriter.WriteEndAttribute();
                    if(data == null || size == -1)
                    {
                        data = Encoding.ASCII.GetBytes("(null)");
                    }
					mWriter.WriteBase64(data, 0, size);
					mWriter.WriteEndElement();
				}
			}
			catch {}
		}

		/// <summary>
		/// Flushes and closes the writer in finally even if ending the elements failed; mWriter
		/// becomes null, so later Write calls do nothing.
		/// </summary>
		private void CloseFile()
		{
			try 
			{
				if (mWriter != null)
				{
					mWriter.WriteEndElement();
					mWriter.WriteEndDocument();
				}
			} 
			catch {}
			finally 
			{
				if (mWriter != null)
				{
					mWriter.Flush();
					mWriter.Close();
				}
				mWriter = null;
			}
		}

		/// <summary>
		/// Payload bytes per WTP segment in Post; starts at 1350, and Connect only replaces it with
		/// a server value that is not larger.
		/// </summary>
		protected int MaxSduSize = DefaultSduSize;

		/// <summary>
		/// Binding happens here, so a bind failure propagates from the constructor; receives time
		/// out after 60 seconds.
		/// </summary>
		public MmscSession(IPEndPoint iLocalEp, IPEndPoint iMmsc, string iUri)
		{
			LocalEndPoint = iLocalEp;
			Transport = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			Transport.Bind(iLocalEp);
			Transport.ReceiveTimeout = 60 * 1000;
			MmscAddress = iMmsc;
			Url = iUri;

			Log.LogInfo("MmscSession created.");
		}

		/// <summary>
		/// This method creates a session with the MMSC.
		/// </summary>
		public void Connect()
		{
			Log.LogInfo("MmscSession.Connect.");
			byte[] userData = { 0x01, 0x10, 0x11, 0x14,
								//OSP Version
								0x02, 0x82,	0x00, 0x02,
								//client-capability = &hB1 , sub-value = Client-SDU-Size , value=1024 bytes d130
								0x83, 0x04, 0x04, 0x81, 0x95, 0xEF,
								//Application-ID , format pour uri
								0x4E, 0x05, 0x80, 0x87, 0xF7, 0xCF, 0x4E,
								//server-capabilities
								0x80, 0x80,
								//Product Info
								0xA9,
								//Product name
								0x53, 0x6D, 0x61, 0x72, 0x74, 0x63, 0x6F, 0x6D, 0x20, 0x4D, 0x4D, 0x53, 0x20, 0x31, 0x2E, 0x30, 0x00,
							};
			if(mSaveToDisk)
			{
				OpenFile();
			}
			try 
			{
				// Send connect PDU
				WtpPdu packet = new WtpPdu();
				packet.Class = 2;
				packet.GtrTtrFlag = WtpPdu.SegmentFlag.LastPacketOfMsg;
				// Not incremented here, so the invoke and the ack below share the id left by the
				// previous Post or Disconnect.
				packet.TransactionId = TransactionCounter;
				packet.TypeOfPdu = WtpPdu.PduType.Invoke;
				packet.Data = userData;

				byte[] data = packet.Serialize();
				if(Log.IsDebug)
				{
					Log.LogDebug(string.Format("MmscSession.Connect: SendTo {0}.", MmscAddress));
				}
				if(mSaveToDisk)
				{
					Write("ConnectSend", data, data.Length);
				}
				Transport.SendTo(data, MmscAddress);

				byte[] response = new byte[MaxReceiveBufferSize + 1024];
				EndPoint iep = MmscAddress;
				if(Log.IsDebug)
				{
					Log.LogDebug(string.Format("MmscSession.Connect: Before ReceiveFrom {0}.", iep));
				}
				int receivedBytes = Transport.ReceiveFrom(response, ref iep);
				if(mSaveToDisk)
				{
					Write("ConnectRecv", response, receivedBytes);
				}
				if(Log.IsDebug)
				{
					Log.LogDebug(string.Format("MmscSession.Connect: ReceiveFrom returns {0} from {1}.", receivedBytes, iep));
				}

				packet = new WtpPdu(response);
				if(Log.IsDebug)
				{
					Log.LogDebug(string.Format("MmscSession.Connect: PDU type {0}.", packet.TypeOfPdu));
				}
				switch (packet.TypeOfPdu)
				{
					case WtpPdu.PduType.Abort:
						if (Log.IsDebug)
						{
							Log.LogDebug(string.Format("MmscSession.Connect: Error:{0} - {1}.", packet.TheAbortType, packet.TheAbortReason));
						}
						// Like every exception in this try block, this is logged and rethrown as
						// DeviceNotFoundException by the catch clauses below, and so is the
						// redirect.
						throw new ErrorCodeException(packet.TheAbortReason);
					case WtpPdu.PduType.Result:
						BinaryReader br = new BinaryReader(new MemoryStream(packet.Data));
						byte result = br.ReadByte();
						// 0x02 is ConnectReply in WspCodec.WspPduType: the session id, the
						// capabilities length and the headers length, followed by both blocks.
						if (result == 0x02)
						{
							SessionId = WspCodec.ReadUintVar(br);

							int length = WspCodec.ReadUintVar(br);
							int hpos = WspCodec.ReadUintVar(br);
							long cpos = br.BaseStream.Position;
							// Each capability is a length, an identifier byte with its top bit
							// masked off, and a value; the position then jumps to dpos + size, so
							// unknown identifiers and unread bytes are skipped.
							while (br.BaseStream.Position < cpos + length)
							{
								int size = WspCodec.ReadUintVar(br);
								long dpos = br.BaseStream.Position;
								// A zero length, or one running past the buffer, throws.
								if (size <= 0 || size > br.BaseStream.Length - dpos)
								{
									throw new InvalidDataException("Invalid capability length in connect reply.");
								}
								WspCodec.WspCapabilityCode capa = (WspCodec.WspCapabilityCode)(br.ReadByte() & 0x7F);
								switch (capa)
								{
									case WspCodec.WspCapabilityCode.ClientSDUSize:
										int clientPayload = WspCodec.ReadUintVar(br);
										break;
									case WspCodec.WspCapabilityCode.ServerSDUSize:
										MaxSduSize = WspCodec.ReadUintVar(br);
										// The server can only lower the size: 1000 stays 1000,
										// while 1400 is clamped to 1350.
										if (MaxSduSize > DefaultSduSize)
										{
											MaxSduSize = DefaultSduSize;
										}
										break;
									case WspCodec.WspCapabilityCode.ProtocolOptions:
										byte capabilityFlags = br.ReadByte();
										break;
									case WspCodec.WspCapabilityCode.MethodMOR:
									case WspCodec.WspCapabilityCode.PushMOR:
										byte moreCount = br.ReadByte();
										break;
									case WspCodec.WspCapabilityCode.ExtendedMethods:
										byte methodCount = br.ReadByte();
										WspCodec.ReadString(br);
										break;
									default:
										break;
								}
								br.BaseStream.Position = dpos + size;
							}
							long remainingBytes = br.BaseStream.Length - br.BaseStream.Position;
							// Takes at most hpos bytes and never more than the stream still holds,
							// so a short reply yields fewer header bytes instead of an error.
							byte[] headers = br.ReadBytes((int)Math.Min((long)hpos, Math.Max(0L, remainingBytes)));
							int i = 0;
							// Ends only when MimeBodyPart.FromByte moves i past the end of
							// headers.
							while (i < headers.Length)
							{
								INameValuePair token = MimeBodyPart.FromByte(headers, ref i);
								Console.WriteLine(token.ToString());
							}
						}
						else if (result == 0x03)
						{
							// 0x03 is Redirect: after one skipped byte, the flag byte's bit 0x80
							// skips another byte, bit 0x40 adds a two-byte big-endian port, and
							// the low six bits give the address length.
							br.ReadByte();
							byte newAddressData = br.ReadByte();
							bool newPort = (newAddressData & 0x80) == 0x80;
							bool fourBytes = (newAddressData & 0x40) == 0x40;
							newAddressData = (byte)(newAddressData & 0x3F);
							if (newPort)
							{
								br.ReadByte();
							}
							// Without bit 0x40 the local port is kept; with it, bytes 0x23 0xF1
							// give 35 * 256 + 241 = 9201.
							int remotePort = LocalEndPoint.Port;
							if (fourBytes)
							{
								remotePort = ((int)br.ReadByte()) * 256;
								remotePort += br.ReadByte();
							}
							byte[] newAddress = br.ReadBytes(newAddressData);
							throw new RedirectException(newAddress, remotePort);
						}
						else
						{
							Log.LogWarning(string.Format("MmscSession.Connect: cmd not supported:{0}.", result));
						}
						break;
					default:
						Log.LogWarning(string.Format("MmscSession.Connect: PDU type not supported:{0}.", packet.TypeOfPdu));
						break;
				}
				// Acks with the invoke's transaction id after a connect reply, an unsupported
				// result or an unsupported PDU type.
				packet = new WtpPdu();
				packet.TypeOfPdu = WtpPdu.PduType.Ack;
				packet.TransactionId = TransactionCounter;
				packet.TPI = new byte[2] {0x19, 0x00};
				if(Log.IsDebug)
				{
					Log.LogDebug(string.Format("MmscSession.Connect: Send packets to {0}.", MmscAddress.ToString()));
				}
				data = packet.Serialize();
				if(mSaveToDisk)
				{
					Write("ConnectResp", data, data.Length);
				}
				Transport.SendTo(data, MmscAddress);
			}
			catch (SocketException se)
			{
				Log.LogError("{0} {1}", se.Message, se.StackTrace);
				throw new DeviceNotFoundException();
			}
			catch (Exception e)
			{
				Log.LogError("{0} {1}", e.Message, e.StackTrace);
				throw new DeviceNotFoundException();
			}
		}

		/// <summary>
		/// Sends iPdu as one WSP Post to Url over WTP segments, then blocks until a Reply result
		/// arrives and acknowledges it. Only the result type is checked; the reply body is not
		/// returned.
		/// </summary>
		public void Post(byte[] iPdu)
		{
			Log.LogInfo("MmscSession.Post.");
			try
			{
				TransactionCounter++;

				// Ceiling division: 3000 bytes at 1350 give (3000 + 1349) / 1350 = 3 segments of
				// 1350, 1350 and 300; an empty PDU gives 0, so the method goes straight to
				// waiting.
				int totalPackets = (iPdu.Length + MaxSduSize - 1) / MaxSduSize;
				WtpPdu packet = new WtpPdu();
				packet.TransactionId = TransactionCounter;
				AbortRequested = false;
				int seq = 0;
				while (seq < totalPackets && !AbortRequested)
				{
					MemoryStream ms = new MemoryStream();
					BinaryWriter bw = new BinaryWriter(ms);
					packet.SeqNum = seq;
					if (seq == 0)
					{
						// WTP packet
						packet.TypeOfPdu = WtpPdu.PduType.Invoke;
						packet.GtrTtrFlag = WtpPdu.SegmentFlag.LastPacketOfGroup;
						packet.GtrTtrFlag = WtpPdu.SegmentFlag.NotLastPacket;
						packet.Class = 2;
						// WSP packet
						bw.Write((byte)0x60);									// Post
						// The first segment carries the Post header before its share of iPdu: URI
						// length, header length, URI and content type with a 0x00 terminator. Its
						// datagram is therefore larger than MaxSduSize.
						byte[] contentLocation = Encoding.UTF8.GetBytes(Url);
						Helper.WriteVariableByte(bw, contentLocation.Length);	// URI length
						byte[] mms = Encoding.UTF8.GetBytes(MmsContentType);
						Helper.WriteVariableByte(bw, mms.Length + 1);						// Headers length
						bw.Write(contentLocation);
						bw.Write(mms);
						bw.Write((byte)0x00);
					}
					else
					{
						// WTP packet
						packet.TypeOfPdu = WtpPdu.PduType.SegmentedInvoke;
						packet.GtrTtrFlag = WtpPdu.SegmentFlag.NotLastPacket;
						packet.Class = 0;
					}
					int segmentSize = MaxSduSize;
					// The last segment overrides the flags above; a single segment is both first
					// and last, so it keeps the header but goes out as a class 2 LastPacketOfMsg
					// invoke with all of iPdu.
					if (seq == totalPackets - 1)
					{
						packet.Class = 2;
						// The remainder: in the 3000-byte example, 3000 - 2 * 1350 = 300.
						segmentSize = iPdu.Length - (seq * MaxSduSize);
						packet.GtrTtrFlag = WtpPdu.SegmentFlag.LastPacketOfMsg;
					}
					bw.Write(iPdu, seq * MaxSduSize, segmentSize);
					bw.Flush();
					packet.Data = ms.ToArray();

					byte[] data = packet.Serialize();
					if (mSaveToDisk)
					{
						Write("PostSend", data, data.Length, TransactionCounter);
					}
					Transport.SendTo(data, MmscAddress);
					// A 500 ms pause after each segment means a 10-segment post spends at least 5
					// seconds sending.
					Thread.Sleep(500);
					seq++;
				}
				Transport.ReceiveTimeout = 60 * 1000;
				bool done = false;
				// Ack PDUs are ignored and reading goes on until a Result arrives. A receive
				// timeout becomes DeviceNotFoundException. An abort is seen only between receives,
				// or when Abort's delayed close makes the pending receive fail.
				while (!done && !AbortRequested)
				{
					byte[] response = new byte[MaxReceiveBufferSize + 1024];
					EndPoint iep = MmscAddress;
					int receivedBytes = Transport.ReceiveFrom(response, ref iep);
					if (receivedBytes == 0)
					{
						throw new DeviceNotFoundException();
					}
					if (mSaveToDisk)
					{
						Write("PostRecv", response, receivedBytes, TransactionCounter);
					}
					packet = new WtpPdu(response);
					if (Log.IsDebug)
					{
						Log.LogDebug("MmscSession.Post: PDU type:{0}.", packet.TypeOfPdu);
					}
					switch (packet.TypeOfPdu)
					{
						case WtpPdu.PduType.Abort:
							Log.LogError("MmscSession.Post: Error {0} - {1}.", packet.TheAbortType, packet.TheAbortReason);
							throw new ErrorCodeException(packet.TheAbortReason);
						case WtpPdu.PduType.Result:
							BinaryReader br = new BinaryReader(new MemoryStream(packet.Data));
							byte result = br.ReadByte();
							// 0x04 is Reply in WspCodec.WspPduType; any other result type is
							// raised as ECONNECT.
							if (result == 0x04)
							{
								packet = new WtpPdu();
								packet.TypeOfPdu = WtpPdu.PduType.Ack;
								packet.TransactionId = TransactionCounter;
								packet.TPI = new byte[2] { 0x19, 0x00 };
								byte[] data = packet.Serialize();
								if (mSaveToDisk)
								{
									Write("PostResp", data, data.Length, TransactionCounter);
								}
								Transport.SendTo(data, MmscAddress);
								done = true;
							}
							else
							{
								Log.LogError(string.Format("MmscSession.Post: Raise ATServerException on cmd{0}.", result));
								throw new ErrorCodeException(FileErrorCode.ECONNECT);
							}
							break;
						case WtpPdu.PduType.Ack:
							break;
						default:
							Log.LogWarning(string.Format("MmscSession.Connect: PDU type not supported:{0}.", packet.TypeOfPdu));
							break;
					}
				}
			}
			catch (SocketException se)
			{
				Log.LogError("{0} {1}", se.Message, se.StackTrace);
				throw new DeviceNotFoundException();
			}
			catch (Exception e)
			{
				Log.LogError("{0} {1}", e.Message, e.StackTrace);
				throw new DeviceNotFoundException();
			}
			// Reached when Abort set the flag and no exception ended the method first.
			if(AbortRequested)
			{
				Log.LogWarning("MmscSession.Connect: Abort flag is set, raise UserCanceledException.");
				throw new GsmOtherException();
			}
		}

		/// <summary>
		/// Closes the transport socket after the given delay, without blocking the caller.
		/// </summary>
		private void ReleaseSocketThread(Object iParam)
		{
			int msDelay = (int)iParam;
			Thread.Sleep(msDelay);
			if (Transport != null)
			{
				// Closing makes a blocked ReceiveFrom in Post fail. With Transport null,
				// Disconnect's send lands in its catch, and its finally skips the close.
				Transport.Close();
				Transport = null;
			}
		}

		/// <summary>
		/// Cancel a current post. This provokes the 5 sec delay before closing the transport socket.
		/// </summary>
		public void Abort()
		{
			Log.LogInfo("MmscSession.Abort.");
			// Post checks this between segments and between receives and resets it when it starts.
			AbortRequested = true;
			// Release the transport socket after 5 sec.
			System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(this.ReleaseSocketThread), 5000);
		}

		/// <summary>
		/// This method is used to close (our side of) the session with the MMSC.
		/// </summary>
		public void Disconnect()
		{
			Log.LogInfo("MmscSession.Disconnect.");
			try
			{
				MemoryStream ms = new MemoryStream();
				BinaryWriter bw = new BinaryWriter(ms);
				bw.Write((byte)0x05);					// Disconnect
				Helper.WriteVariableByte(bw, SessionId);
            
				TransactionCounter++;
                
				WtpPdu discon = new WtpPdu();
				// The code does not wait for any reply to this invoke.
				discon.Class = 0;
				discon.GtrTtrFlag = WtpPdu.SegmentFlag.LastPacketOfMsg;
				discon.TransactionId = TransactionCounter;
				discon.TypeOfPdu = WtpPdu.PduType.Invoke;
				discon.Data = ms.ToArray();

				byte[] data = discon.Serialize();
				if(mSaveToDisk)
				{
					Write("Disconnect", data, data.Length);
				}
				Transport.SendTo(data, MmscAddress);
				if(mSaveToDisk)
				{
					CloseFile();
				}
			}
			catch (Exception e)
			{
				// Send failures are only logged, so Disconnect does not throw from here.
				Log.LogWarning("{0} {1}", e.Message, e.StackTrace);
			}
			finally
			{
				// Abort's delayed release may already have set Transport to null.
				if (Transport != null)
				{
					// The socket is closed in every case, so the session cannot be reused after
					// Disconnect.
					Transport.Close();
					Transport = null;
				}
			}
		}
	}
}
