using System.IO;

namespace App.Contacts
{
	/// <summary>
	/// Writing helpers of the WSP packets an MMS session sends.
	/// </summary>
	public static class Helper
	{
		/// <summary>
		/// Writes a WSP uintvar: 7 bits per byte, most significant first, the high bit set on
		/// every byte but the last. 128 gives 0x81 0x00.
		/// </summary>
		public static void WriteVariableByte(BinaryWriter iWriter, int iValue)
		{
			uint value = (uint)iValue;
			byte[] bytes = new byte[5];
			int count = 0;
			do
			{
				bytes[count++] = (byte)(value & 0x7F);
				value >>= 7;
			}
			while (value != 0);
			for (int i = count - 1; i >= 0; i--)
			{
				iWriter.Write((byte)(bytes[i] | (i > 0 ? 0x80 : 0)));
			}
		}
	}
}
