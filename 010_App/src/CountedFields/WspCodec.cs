/*
 * Holds the WSP PDU type codes, capability flags and capability codes. It adds two readers that
 * MmscSession uses to parse the connect reply: one for variable-length unsigned integers and one
 * for zero-terminated strings.
 */
using System;
using System.IO;
using System.Text;

namespace CountedFields
{
	/// <summary>
	/// This class is used for client-capabilities
	/// </summary>
	public class WspCodec
	{
		#region WSP's PDU TYPE
		public enum WspPduType
		{
			Connect				= 0x01,
			ConnectReply		= 0x02,
			Redirect			= 0x03,
			Reply				= 0x04,
			Disconnect			= 0x05,
			Push				= 0x06,
			ConfirmedPush		= 0x07,
			Suspend				= 0x08,
			Resume				= 0x09,

			Get					= 0x40,
			Options				= 0x41,
			Head				= 0x42,
			Delete				= 0x43,
			Trace				= 0x44,
			Post				= 0x60,
			Put					= 0x61
		}
		#endregion

		#region Connect Capabilities Flags
		//Capability Flags
		public enum WspCapabilityFlag
		{
			ConfirmedPushFacility				= 0x80,
			PushFacility						= 0x40,
			SessionResumeFacility				= 0x20,
			AcknowledgementHeaders				= 0x10
		}
		#endregion

		#region Capabilities Encoding (2.2.5.1)
		// Capability Encoding
		public enum WspCapabilityCode
		{
			ClientSDUSize			= 0x00,
			ServerSDUSize			= 0x01,
			ProtocolOptions			= 0x02,
			MethodMOR				= 0x03,
			PushMOR					= 0x04,
			ExtendedMethods			= 0x05,
			HeaderCodePages			= 0x06,
			Aliases					= 0x07
		}
		#endregion

		/// <summary>
		/// Takes seven bits per byte, most significant first, while the top bit is set: 0x81 0x23
		/// gives (1 &lt;&lt; 7) + 0x23 = 163. A stream that ends mid-value throws
		/// EndOfStreamException.
		/// </summary>
		public static int ReadUintVar(BinaryReader iStream)
		{
			int result = 0;
			byte tmp = iStream.ReadByte();
			while(tmp > 0x7F)
			{
				result = (result << 7) + (tmp & 0x7F);
				tmp = iStream.ReadByte();
			}
			result = (result << 7) + (tmp & 0x7F);
			return result;
		}

		/// <summary>
		/// Reads up to a 0x00 byte, which is consumed but not returned, and decodes UTF-8 in
		/// 1024-byte chunks so longer strings still fit.
		/// </summary>
		public static string ReadString(BinaryReader iStream)
		{
			int count = 0;
			byte[] tmp = new byte[1024];
			string result = "";

			byte b = iStream.ReadByte();
			while(b != 0x00)
			{
				tmp[count++] = b;
				if(count == tmp.Length)
				{
					result += Encoding.UTF8.GetString(tmp);
					count = 0;
				}
				b = iStream.ReadByte();
			}
			result += Encoding.UTF8.GetString(tmp, 0, count);
			
			return result;
		}
	}
}
