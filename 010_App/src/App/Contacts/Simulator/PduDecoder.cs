using System;
using System.Text;
using DriveSwitching;
using App.Contacts2;
using Channels;
using ConnectionModel;

namespace App.Contacts.Simulator
{
	/// <summary>
	/// Decodes one SMS PDU (DELIVER, SUBMIT or STATUS REPORT) into read-only fields at construction
	/// time.
	/// </summary>
	public class PduDecoder
	{
		#region SmsPduDecoder helpers
		protected const Byte InternationalFlag = 16;				// Type of number: international
		protected const Byte AlphanumericMask = 80;					// Type of number: alphanumeric
		protected const Int32 MaxNumberLength = 25;					// Max len of the decoded number
		protected const Int32 MaxUserDataLength = 160;				// Max len of the user data
		protected Boolean isSubmit;									// The PDU is a submit by the mobile
		protected Boolean requireAck;								// The PDU requests a status report
		protected String smsc;										// Msg SMSC
		protected String sender;									// Msg sender
		protected String recipient;									// Msg recipient
		protected Byte firstOctet;									// Type of PDU
		protected Byte tpMsgRef;									// TP-Message-Reference, same as in SMS SUBMIT, SMS COMMAND
		protected Byte ackRef;										// Reference of the acknowledged message
		protected Byte ackValue;									// Status of the acknowledged message
		protected Int32 dcsAlphabetBits;							// Alphabet bits of the data coding scheme
		protected Int32 classBits;									// Message class
		protected Byte protocolId;									// Value of the protocol identifier
		protected Byte dataCoding;									// Data Coding Scheme
		protected DateTime recvDate;								// Receipt Date of the SMS
		protected DateTime ackDate;									// Acknowledgement Date of the SMS
		protected Int32 multiPartRef;								// multi part reference number
		protected Byte multiPartSeqCount;							// total multi part messages
		protected Byte multiPartSeqNum;								// current sequence number in the multi part messages
		protected byte[] data;										// Binary user data
		protected String text;										// Decoded user text

		protected static Boolean IsByteValid(Byte iDcs)
		{
			return (iDcs & 0xFF) == iDcs;
		}

		/// <summary>
		/// DCS bits 2-3 select the alphabet: 00 default 7-bit, 01 8-bit, 10 UCS2, 11 reserved.
		/// </summary>
		protected static Boolean IsDefaultAlphabet(Byte iDcs)
		{
			return ((iDcs & 12) == 0);
		}

		protected static Boolean IsEightBitAlphabet(Byte iDcs)
		{
			return ((iDcs & 12) == 4);
		}

		protected static Boolean IsUcs2Alphabet(Byte iDcs)
		{
			return ((iDcs & 12) == 8);
		}

		protected static Boolean IsReservedAlphabet(Byte iDcs)
		{
			return ((iDcs & 12) == 12);
		}

		protected static Int32 GetAlphabetBit(Byte iDcs)
		{
			return (iDcs & 0x04);
		}

		/// <summary>
		/// Bit 6 of the first octet flags a user data header.
		/// </summary>
		protected static Boolean HasUserDataHeader(Byte iSmd)
		{
			return (iSmd & (1 << 6)) == (1 << 6);	// PDU_FLAGS_TP_UDHI
		}

		/// <summary>
		/// Bit 2 clear means more messages follow.
		/// </summary>
		protected static Boolean HasMoreMessages(Byte iSmd)
		{
			return ((iSmd & (1 << 2)) == 0);
		}

		protected enum ValidityFormat
		{
			None = 0,
			Enhanced = 1,
			Relative = 2,
			Absolute = 3
		}

		/// <summary>
		/// Bits 3-4 of the first octet: 0x10 gives 2, Relative.
		/// </summary>
		protected static ValidityFormat GetValidityFormat(Byte iSmd)
		{
			return (ValidityFormat)((iSmd & (3 << 3)) >> 3);
		}

		protected static Boolean IsSubmitType(Byte iSmd)
		{
			return ((iSmd & 3) == 1);
		}

		/// <summary>
		/// Bit 0 clear also matches a status report (type 2), so IsValidMessageType accepts types
		/// 0, 1 and 2 and rejects only 3.
		/// </summary>
		protected static Boolean IsDeliverType(Byte iSmd)
		{
			return ((iSmd & 1) == 0);
		}

		protected static Boolean IsStatusReportType(Byte iSmd)
		{
			return ((iSmd & 3) == 2);
		}

		protected static Boolean IsValidMessageType(Byte iSmd)
		{
			return IsDeliverType(iSmd) || IsSubmitType(iSmd);
		}

		/// <summary>
		/// True only for a SUBMIT with bit 5 set.
		/// </summary>
		protected static Boolean RejectDuplicates(Byte iSmd)
		{
			return IsSubmitType(iSmd) && ((iSmd & (1 << 5)) == (1 << 5));
		}

		/// <summary>
		/// Semi-octets are swapped: 0x21 decodes to 1*10 + 2 = 12.
		/// </summary>
		protected static Byte DecodeBcd(Byte iOctet)
		{
			return (Byte)(((iOctet & 0xF) * 10) + (iOctet >> 4));
		}

		protected static Boolean IsTimezoneNegative(Byte iOctect)
		{
			return ((iOctect & (1 << 3)) == (1 << 3));
		}

		/// <summary>
		/// Swaps the nibbles, then drops the sign bit. 0x4A becomes 0xA4 &amp; 0x7F = 0x24, which
		/// is 24 quarter hours.
		/// </summary>
		protected static Byte DecodeTimezone(Byte iOctet)
		{
			Byte temp = (Byte)((((iOctet & 0xF) << 4) + (iOctet >> 4)) & 0x7F);	// &0x7F is to discard the sign bit
			return (Byte)(((temp >> 4) * 10) + (temp & 0xF));
		}

		/// <summary>
		/// Address field is a type-of-address octet followed by semi-octet digits, low nibble
		/// first. iDataLen counts the type octet and must be at most 11 octets and no more than
		/// iRemainingLen.
		/// </summary>
		protected static String DecodeAddress(Byte[] iData, Int32 iIndex, Int32 iDataLen, Int32 iRemainingLen)
		{
			Char[] digits_table = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '*', '*', '*', '*', '*', '*' };
			Char[] Buffer = new Char[MaxNumberLength];
			Int32 BufferIndex = 0;

			// valid len ?
			if ((iDataLen * 2) > 22)
			{
				throw new RadioException();
			}

			// data len > remainign data len ?
			if (iDataLen > iRemainingLen)
			{
				throw new RadioException();
			}

			// Type-of-address bits 4 and 6 both set selects GSM 7-bit packed alphanumeric text
			// instead of digits.
			if ((iData[iIndex] & 0x50) == 0x50)							// Alpha format
			{
				Int32 length = iDataLen;
				Byte[] newData = new Byte[length];
				Int32 newjj = 0, shift = 8;
				Int32 jj;

				for (jj = iIndex + 1; jj < iIndex + length; jj++)
				{
					if (shift == 8)
					{
						newData[newjj] = (Byte)(iData[jj] & 0x7F);
						shift = 1;
					}
					else
					{
						newData[newjj] = (Byte)((iData[jj - 1] >> (8 - shift)) & 0x7F);
						if (shift < 7)
						{
							newData[newjj] = (Byte)(((iData[jj] << shift) & 0x7F) | newData[newjj]);
						}
						else
						{
							// After 7 septets the 8th is the top 7 bits of the previous octet, so
							// the same octet is read again with shift reset to 8. 7 octets yield 8
							// septets.
							jj--;
						}
						shift++;
					}
					newjj++;
				}

				// take care of the last byte which, for sure, is complete
				if (shift == 7 && newjj < length)
				{
					newData[newjj++] = (Byte)((iData[jj - 1] >> 1) & 0x7F);
				}

				String sAddress = DriveSwitching.EncodingBase.GSM.GetString(newData, 0, newjj);

				if (Log.IsDebug)
				{
					Log.LogDebug("DecodeNumber: Decoded text: '{0}'.", sAddress);
				}

				return new String(sAddress.ToCharArray(), 0, sAddress.Length);
			}
			else
			{
				try
				{
					// Bit 4 of the type octet is the international flag, shown as a leading '+'.
					if ((iData[iIndex] & 0x10) == 0x10)
					{
						Buffer[BufferIndex++] = '+';
					}
					
					for (Int32 jj = iIndex + 1; jj < iIndex + iDataLen; jj++)
					{
						Buffer[BufferIndex++] = digits_table[iData[jj] & 0x0F];
						
						if ((iData[jj] >> 4) != 0x0F)	// On the very last byte, the last nibble could be set to F
						{
							Buffer[BufferIndex++] = digits_table[iData[jj] >> 4];
						}
					}				
				}
				catch (Exception)
				{
					// Reads past the end of iData become RadioException, like the length checks
					// above.
					throw new RadioException();
				}

				return new String(Buffer, 0, BufferIndex);
			}
		}
		#endregion

		#region SmsPduDecoder public methods
		public static Int32 GetPduLength(Byte[] iData, Boolean iOmitSMSC)
		{
			if (iOmitSMSC)
			{
				return iData.Length;
			}
			else
			{
				return GetSmscLength(iData);
			}
		}

		/// <summary>
		/// Returns the octets remaining after the SMSC prefix: 20 octets with a first octet of 7
		/// give 20 - 8 = 12.
		/// </summary>
		public static Int32 GetSmscLength(Byte[] iData)
		{
			return iData.Length - (iData[0] + 1);
		}

		/// <summary>
		/// Decodes the whole PDU in the constructor. Failures surface as RadioException or
		/// StackException after the retry.
		/// </summary>
		public PduDecoder(Byte[] iData, Boolean iOmitSMSC, Boolean ignoreTZ)
		{
			Int32 bytes_to_decode;
			Int32 index = 0;						// index of the next byte to decode
			Int32 octet_string_len = iData.GetLength(0);

			smsc = "";
			sender = "";
			recipient = "";

			if (Log.IsDebug)
			{
				Log.LogDebug("PduDecoder: iOmitSMSC:{0} - Pdu:{1} bytes", iOmitSMSC, iData.Length);
			}

			if (Log.IsDebug)
			{
				Int32 global_index = 0;
				Int32 local_index = 0;
				Int32 data_index = 0;
				Int32 octets_per_line = 16;
				// Dump line: 16 octets as "XX " (48 chars), a tab at 48, then 16 ASCII chars from
				// 49, 66 bytes in all.
				Int32 total_len = octets_per_line * 4 + 2;
				Int32 ascii_pos = octets_per_line * 3 + 1;
				Byte[] byte_buffer;

				do
				{
					byte_buffer = new Byte[total_len];

					// Clear the buffer, we don't access all the left bytes
					for (Int32 i = 0; i < total_len; i++)
					{
						byte_buffer[i] = (Byte)' ';
					}
			
					// Format the octets	
					local_index = (iData.Length - global_index > octets_per_line) ? octets_per_line : (iData.Length - global_index);

					for (Int32 i = 0; i < local_index; i++)
					{
						//Convert the byte into a string
						Byte b = (Byte)(iData[data_index] & 0xFF);

						data_index++;

						string buf = String.Format("{0:X2}", b);

						byte_buffer[i * 3] = (Byte)buf[0];
						byte_buffer[i * 3 + 1] = (Byte)buf[1];

						//Display it in readable ascii
						if (Char.IsLetterOrDigit((Char)b))
						{
							//Just display the byte as ascii
							byte_buffer[ascii_pos + i] = b;
						}
						else
						{
							//This byte can not be displayed, use a '.' 
							byte_buffer[ascii_pos + i] = (Byte)'.';
						}
						global_index++;
					}

					// 9 is the tab separating hex from ASCII.
					byte_buffer[ascii_pos - 1] = 9;

					if (Log.IsDebug)
					{
						Log.LogDebug(Encoding.ASCII.GetString(byte_buffer));
					}
				
				} while (global_index != iData.Length);
			}

			// Fewer than 4 octets cannot hold type, reference or address length, and address type.
			if ((octet_string_len - index) < 4)
			{
				throw new RadioException();
			}

			Boolean retry = false;

			// At most two passes. If the first throws, all fields are reset and the PDU is decoded
			// again as if it had no SMSC prefix. A second failure is rethrown.
			while (true)
			{

				try
				{
					// First decode the service center address (SMSC)
					if (iOmitSMSC == false)
					{
						bytes_to_decode = iData[index++];
						if (bytes_to_decode != 0)
						{
							smsc = DecodeAddress(iData, index, bytes_to_decode, octet_string_len - index);
							index += bytes_to_decode;
						}

						// we know ensure that there is at least 4 bytes left without it cannot be a valid PDU!
						if ((octet_string_len - index) < 4)
						{
							throw new RadioException();
						}
					}

					// Then decode flags
					firstOctet = iData[index++];

					if (IsValidMessageType(firstOctet) == false)
					{
						throw new StackException();
					}

					if (IsSubmitType(firstOctet))
					{
						isSubmit = true;
						requireAck = RejectDuplicates(firstOctet);
						tpMsgRef = iData[index++];
					}
					else if (IsStatusReportType(firstOctet))
					{
						ackRef = iData[index++];
					}

					// Get the sender/recipient
					bytes_to_decode = ((iData[index++] + 1) / 2) + 1;

					if (isSubmit)
					{
						recipient = DecodeAddress(iData, index, bytes_to_decode, octet_string_len - index);
					}
					else
					{
						sender = DecodeAddress(iData, index, bytes_to_decode, octet_string_len - index);
					}

					index += bytes_to_decode;

					// get the remaining information
					// we know ensure that there is at least 3 bytes left without it cannot be a valid PDU!
					if ((octet_string_len - index) < 3)
					{
						throw new RadioException();
					}

					// In a status report these two octets are the service centre timestamp's year
					// and month. The status report branch below uses them as such.
					protocolId = iData[index++];
					dataCoding = iData[index++];

					if (IsByteValid(dataCoding) == false)
					{
						throw new StackException();
					}

					dcsAlphabetBits = GetAlphabetBit(dataCoding);
					classBits = 0;

					// Validity period is skipped
					if (isSubmit)
					{
						// Validity period is skipped by size: relative is 1 octet, enhanced and
						// absolute are 7.
						switch (GetValidityFormat(firstOctet))
						{
							case ValidityFormat.None:
								break;
							case ValidityFormat.Relative:
								index++;
								break;
							case ValidityFormat.Enhanced:
								index += 7;
								break;
							case ValidityFormat.Absolute:
								index += 7;
								break;
						}
					}

					// message is not a status report
					if (IsStatusReportType(firstOctet) == false)
					{
						if (isSubmit == false)
						{
							// Now it's the date
							// we know ensure that there is at least 8 bytes with it cannot be a valid PDU!
							if ((octet_string_len - index) < 8)
							{
								throw new RadioException();
							}

							Int32 year;
							Int32 month;
							Int32 day;
							Int32 hour;
							Int32 minute;
							Int32 second;
							Byte timezone;
							Int32 tz;
		
							// Two-digit years are taken as 2000 to 2099.
							year = DecodeBcd(iData[index++]) + 2000;
							month = DecodeBcd(iData[index++]);
							day = DecodeBcd(iData[index++]);
							hour = DecodeBcd(iData[index++]);
							minute = DecodeBcd(iData[index++]);
							second = DecodeBcd(iData[index++]);
							timezone = (Byte)(iData[index++]);
							// In the default unchecked context, n * UInt32.MaxValue wraps to -n. 4
							// gives 0xFFFFFFFC, which casts to -4. Multiplying by 15 gives
							// minutes, so 0x4A gives -360.
							tz = (Int32)(IsTimezoneNegative(timezone) ? DecodeTimezone(timezone) * UInt32.MaxValue : DecodeTimezone(timezone));
							tz *= 15;

							if (Log.IsDebug)
							{
								Log.LogDebug("PduDecoder: Decoded receive date: y:{0} mo:{1} da:{2} ho:{3} mi:{4} de:{5} tz:{6} ig:{7}.", year, month, day, hour, minute, second, tz, ignoreTZ);
							}

							try {
								recvDate = new DateTime(year, month, day, hour, minute, second, 0);

								if (Log.IsDebug)
								{
									Log.LogDebug("PduDecoder: Created received date: {0}.", recvDate.ToString());
								}

								// ToUniversalTime treats this Unspecified-kind value as local
								// time. Otherwise the PDU offset is removed: +8 quarters turns
								// 12:00 into 10:00.
								if (ignoreTZ)
								{
									recvDate = recvDate.ToUniversalTime();
								}
								else
								{
									recvDate = recvDate.AddMinutes(-tz);
								}
							}
							catch (Exception e)
							{
								Log.LogWarning("PduDecoder: Bad Date {0}", e.ToString());
								// An impossible date leaves MinValue and decoding continues.
								recvDate = DateTime.MinValue;
							}

							if (Log.IsDebug)
							{
								Log.LogDebug("PduDecoder: Receive date: {0}.", recvDate.ToString());
							}
						}

						// reserved alphabet cannot be decoded
						if (IsReservedAlphabet(dataCoding))
						{
							throw new StackException();
						}

						// Get the real length and octect count
						Int32 user_data_length = iData[index++];
						// For the default alphabet the length is in septets. 160 septets take
						// (160*7+7)/8 = 140 octets, and 10 take 9.
						Int32 user_octets = user_data_length;

						if (IsDefaultAlphabet(dataCoding))
						{
							// For 7-bit encoding convert the number of
							// expected septets to the actual number of
							// octets that we'll be decoding.
							user_octets = (user_data_length * 7 + 7) / 8;
						}

						// Adust if user data has a user data header.
						if (HasUserDataHeader(firstOctet))
						{
							// Validate the user data length
							if (((user_octets + index - iData[index]) > octet_string_len) || ((user_octets) > MaxUserDataLength))
							{
								throw new RadioException();
							}
						}
						else
						{
							// Validate the user data length
							if (((user_octets + index) > iData.GetLength(0)) || ((user_octets) > MaxUserDataLength))
							{
								throw new RadioException();
							}

						}

						// SeqCount is the number of fill bits before the first septet after the
						// header.
						Int32 skipHead = 0;
						Int32 SeqCount = 0;

						if (HasUserDataHeader(firstOctet))
						{
							// index now points at the first information element. iei is an offset
							// from it, and each element is id, length, then length octets.
							Int32 user_data_header_len = iData[index++];	// Get the User Data Header length
							skipHead = user_data_header_len + 1;			// Total length of the header
							UInt32 iei;										// Information Element Identifier (accessed as an array)
							UInt32 iei_len;

							iei = iei_len = 0;
							do
							{
								Int32 num_value = iData[index + iei++];
								iei_len = iData[index + iei];

								// An element must end inside the header length declared above.
								if ((iei + iei_len + 1) > user_data_header_len)
								{
									// udl cannot match indicated data, otherwise buffer overrun could append
									throw new StackException();
								}

								if (Log.IsDebug)
								{
									Log.LogDebug("PduDecoder: User data: iei:{0}.", num_value);
								}

								switch (num_value)
								{
									case 0:
										// multi part sms with 8 bits ref
										multiPartRef = iData[index + iei + 1];
										multiPartSeqCount = iData[index + iei + 2];
										multiPartSeqNum = iData[index + iei + 3];
										// A header holding only this element is 6 octets (48
										// bits), so one fill bit pads it to 7 septets. The 16-bit
										// form is 7 octets (56 bits) and needs no fill, so
										// SeqCount stays 0.
										SeqCount = 1;

										if (Log.IsDebug)
										{
											Log.LogDebug("PduDecoder: User data: RefNum:{0} - m_SeqCount:{1} - m_SeqNum:{2}.", multiPartRef, multiPartSeqCount, multiPartSeqNum);
										}
										break;

									case 1:
										// special sms message indication
										multiPartSeqCount = iData[index + iei + 2];
										if (Log.IsDebug)
										{
											Log.LogDebug("PduDecoder: User data: m_SeqCount:{0}.", multiPartSeqCount);
										}
										break;

									case 8:
										// multi part sms with 16 bits ref
										multiPartRef = iData[index + iei + 1];
										// 16-bit reference, high octet first: 0x12, 0x34 gives
										// 4660.
										multiPartRef = multiPartRef * 256 + iData[index + iei + 2];

										multiPartSeqCount = iData[index + iei + 3];
										multiPartSeqNum = iData[index + iei + 4];

										if (Log.IsDebug)
										{
											Log.LogDebug("PduDecoder: User data: RefNum:{0} - m_SeqCount:{1} - m_SeqNum:{2}.", multiPartRef, multiPartSeqCount, multiPartSeqNum);
										}
										break;

									case 9:
										// application port addressing scheme, 8 bit address
										break;

									case 10:
										// application port addressing scheme, 16 bit address
										break;

								}

								iei += iei_len + 1;
							}
							while (iei < user_data_header_len);

							index += user_data_header_len;

							// If we have user data headers, adjust the count of user data octets
							user_octets -= skipHead;
							// The header plus its fill takes skipHead + 1 septets: UDHL 5 gives 6
							// octets, so 7 septets are removed.
							user_data_length -= (skipHead + 1);
						}

						// Extract the user data buffer
						if (IsEightBitAlphabet(dataCoding))
						{
							data = new byte[user_octets];
							Array.Copy(iData, index, data, 0, user_octets);
						}
						else if (IsUcs2Alphabet(dataCoding))
						{
							text = System.Text.Encoding.BigEndianUnicode.GetString(iData, index, user_octets);
							// Collapsing platform newlines to "\n" first, then expanding every
							// "\n", turns both forms into Environment.NewLine without doubling
							// them.
							text = text.Replace(Environment.NewLine, "\n").Replace("\n", Environment.NewLine);
						}
						else
						{
							// decode 7 bits string
							Byte[] newData = new Byte[user_data_length];
							// With one fill bit the loop starts one octet in at shift 7, taking
							// the first septet as the top 7 bits of the first octet, then re-reads
							// that octet at shift 8.
							Int32 newjj = 0, shift = (8 - SeqCount);
							
							for (Int32 jj = index + SeqCount; jj < index + user_octets; jj++)
							{
								if (shift == 8)
								{
									newData[newjj] = (Byte)(iData[jj] & 0x7F);
									shift = 1;
								}
								else
								{
									newData[newjj] = (Byte)((iData[jj - 1] >> (8 - shift)) & 0x7F);
									if (shift < 7)
									{
										newData[newjj] = (Byte)(((iData[jj] << shift) & 0x7F) | newData[newjj]);
									}
									else
									{
										jj--;
									}
									shift++;
								}
								newjj++;
							}

							// take care of the last byte which, for sure, is complete
							if (shift == 7 && newjj < user_data_length)
							{
								newData[newjj++] = (Byte)((iData[index + user_octets - 1] >> 1) & 0x7F);
							}

							text = DriveSwitching.EncodingBase.GSM.GetString(newData);
							text = text.Replace(Environment.NewLine, "\n").Replace("\n", Environment.NewLine);

							if (Log.IsDebug)
							{
								Log.LogDebug("PduDecoder: Decoded text: '{0}'.", text);
							}
						}
					}
					else
					{
						if ((octet_string_len - index) < 8)
						{
							throw new RadioException();
						}

						// Status report layout from here: rest of the service centre timestamp
						// (day, time, zone), then the discharge timestamp (year, month, day, time,
						// zone), then the status octet.
						int scDay = DecodeBcd(iData[index++]);

						int hour = DecodeBcd(iData[index++]);
						int minute = DecodeBcd(iData[index++]);
						int second = DecodeBcd(iData[index++]);
						Byte timezone = iData[index++];
						int tz = (Int32)(IsTimezoneNegative(timezone) ? DecodeTimezone(timezone) * UInt32.MaxValue : DecodeTimezone(timezone));
						tz *= 15;

						int year = DecodeBcd(iData[index++]) + 2000;
						int month = DecodeBcd(iData[index++]);
						int dayag = DecodeBcd(iData[index++]);

						if (Log.IsDebug)
						{
							Log.LogDebug("PduDecoder: Decoded received date: y:{0} mo:{1} da:{2} ho:{3} mi:{4} de:{5} tz:{6} ig:{7}.", year, month, dayag, hour, minute, second, tz, ignoreTZ);
						}

						try
						{
							// Year and month come from the octets stored in protocolId and
							// dataCoding.
							recvDate = new DateTime(DecodeBcd(protocolId) + 2000, DecodeBcd(dataCoding), scDay, hour, minute, second, 0);

							if (Log.IsDebug)
							{
								Log.LogDebug("PduDecoder: Created received date: {0}.", recvDate);
							}

							if (ignoreTZ)
							{
								recvDate = recvDate.ToUniversalTime();
							}
							else
							{
								recvDate = recvDate.AddMinutes(-tz);
							}
						}
						catch (Exception e)
						{
							Log.LogWarning("PduDecoder ack: Bad Date " + e.ToString());
							recvDate = DateTime.MinValue;
						}

						if (Log.IsDebug)
						{
							Log.LogDebug("PduDecoder: Receive date: {0}.", recvDate);
						}

						hour = DecodeBcd(iData[index++]);
						minute = DecodeBcd(iData[index++]);
						second = DecodeBcd(iData[index++]);
						timezone = iData[index++];
						tz = (Int32)(IsTimezoneNegative(timezone) ? DecodeTimezone(timezone) * UInt32.MaxValue : DecodeTimezone(timezone));
						tz *= 15;

						if (Log.IsDebug)
						{
							Log.LogDebug("PduDecoder: Decoded ack date: y:{0} mo:{1} da:{2} ho:{3} mi:{4} de:{5} tz:{6} ig:{7}.", year, month, dayag, hour, minute, second, tz, ignoreTZ);
						}

						try
						{
							ackDate = new DateTime(year, month, dayag, hour, minute, second, 0);

							if (Log.IsDebug)
							{
								Log.LogDebug("PduDecoder: Created Ack date: {0}.", ackDate);
							}

							if (ignoreTZ)
							{
								ackDate = ackDate.ToUniversalTime();
							}
							else
							{
								ackDate = ackDate.AddMinutes(-tz);
							}
						}
						catch (Exception e)
						{
							Log.LogWarning("PduDecoder ack: Bad Date {0}.", e.ToString());
							ackDate = DateTime.MinValue;
						}

						if (Log.IsDebug)
						{
							Log.LogDebug("PduDecoder: Ack date: {0}.", ackDate);
						}

						// get the status
						ackValue = iData[index++];
					}
				}
				catch (Exception e)
				{
					Log.LogWarning("{0} {1}", e.Message, e.StackTrace);
					if (retry == false)
					{
						index = 0;
						octet_string_len = iData.GetLength(0);

						smsc = "";
						sender = "";
						recipient = "";

						firstOctet = 0;
						isSubmit = false;
						requireAck = false;
						tpMsgRef = 0;
						ackRef = 0;
						ackValue = 0;
						multiPartRef = 0;
						multiPartSeqCount = 0;
						multiPartSeqNum = 0;
						recvDate = default(DateTime);
						ackDate = default(DateTime);
						data = null;
						text = null;

						// The retry reads the first octet as the PDU type rather than as the SMSC
						// length.
						iOmitSMSC = true;
						retry = true;
					}
					else
					{
						throw e;
					}
					continue;
				}
				break;
			}
		}
		#endregion

		// --------------------------------------
		// Public API
		// --------------------------------------
		// Common
		// ------
		public String Reference
		{
			// Multi-part keys leave out the date so all parts with the same reference and count
			// share a prefix. For a SUBMIT, Sender is null and concatenates as an empty string.
			get
			{
				if (IsMultiPart)
				{
					return Sender + "-" + MultiPartRef + "-" + MultiPartSeqCount + "-" + MultiPartSeqNum;
				}
				else if (IsAck)
				{
					return "ack-" + Sender + "-" + AckRef;
				}
				else
				{
					return Sender + "-" + recvDate.Ticks;
				}
			}
		}

		// SMS_DELIVER / SMS_SUBMIT
		// ------------------------
		public Boolean IsSubmit
		{
			get
			{
				return isSubmit;
			}
		}

		public Boolean RequireAck
		{
			get
			{
				return requireAck;
			}
		}
		public Byte TPMsgRef
		{
			get
			{
				return tpMsgRef;
			}
		}

		public String Smsc
		{
			get
			{
				return smsc;
			}
		}

		public String Sender
		{
			get
			{
				// Only one of Sender and Recipient is non-null, depending on isSubmit.
				if (!isSubmit)
					return sender;
				else
					return null;
			}
		}

		public String Recipient
		{
			get
			{
				if (!isSubmit)
					return null;
				else
					return recipient;
			}
		}

		// SMS_STATUS_REPORT (Ack)
		// -----------------------
		public Boolean IsAck
		{
			get
			{
				return IsStatusReportType(firstOctet);
			}
		}

		public Byte AckRef
		{
			get
			{
				return ackRef;
			}
		}

		public Byte AckValue
		{
			get
			{
				return ackValue;
			}
		}

		// The data
		// --------
		public Boolean IsText
		{
			get
			{
				return (text != null);
			}
		}

		public Byte[] Data
		{
			get
			{
				return data;
			}
		}

		public String Text
		{
			get
			{
				return text;
			}
		}

		public Boolean IsMultiPart
		{
			get
			{
				// Set by information elements 0, 1 and 8, so element 1 alone also counts as
				// multi-part.
				return multiPartSeqCount != 0;
			}
		}

		public Int32 MultiPartRef
		{
			get
			{
				return multiPartRef;
			}
		}

		public Byte MultiPartSeqNum
		{
			get
			{
				return multiPartSeqNum;
			}
		}

		public Byte MultiPartSeqCount
		{
			get
			{
				return multiPartSeqCount;
			}
		}

		public DateTime RecvDate
		{
			get
			{
				return recvDate;
			}
		}

		public DateTime AckDate
		{
			get
			{
				return ackDate;
			}
		}

		public Int32 GetAlphabetCode()
		{
			return (dcsAlphabetBits % 4);
		}

		public Int32 GetMessageClass()
		{
			return classBits;
		}
	}
}
