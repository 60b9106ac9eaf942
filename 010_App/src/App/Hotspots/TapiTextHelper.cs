using System;
using System.Globalization;
using System.Text;
using App.Contacts.Phone;
using CellBroadcast;
using CountedFields;


namespace App.Hotspots
{
	/// <summary>
	/// Helper methods for TAPI text fields and line keys.
	/// </summary>
	internal class TapiTextHelper
	{
		private TapiTextHelper()
		{
		}

		/// <summary>
		/// Creates a decoder for the given TAPI string format.
		/// </summary>
		public static Decoder CreateDecoder(TapiBase.TextEncoding format)
		{
			Encoding encoding;
			Decoder decoder = null;

			switch (format)
			{
				case TapiBase.TextEncoding.Ascii:
					encoding = new ASCIIEncoding();
					decoder = encoding.GetDecoder();
					break;
				case TapiBase.TextEncoding.Dbcs:
					// Code page 1252 is a single-byte Windows code page; it is used here for the
					// Dbcs format.
					encoding = Encoding.GetEncoding(1252);
					decoder = encoding.GetDecoder();
					break;
				case TapiBase.TextEncoding.Unicode:
					encoding = new UnicodeEncoding();
					decoder = encoding.GetDecoder();
					break;
				// Binary data has no decoder, so DecodeText returns null for this format.
				case TapiBase.TextEncoding.Binary:
					break;
			}
			return decoder;
		}

		/// <summary>
		/// Decodes the text in the given bytes up to the first control character.
		/// </summary>
		public static string DecodeText(byte[] arr, int offset, int len, Decoder dec)
		{
			// Returns null, not an empty string, for empty input or a missing decoder, so callers
			// must handle null.
			if (len == 0 || arr.Length == 0)
				return null;
			if (dec == null)
				return null;

			StringBuilder text = new StringBuilder(len);
			// This assumes offset and len lie within arr; if they do not, the decoder throws.
			int charCount = dec.GetCharCount(arr, offset, len);
			char[] chars = new char[charCount];
			dec.GetChars(arr, offset, len, chars, 0);

			for (int i = 0; i < charCount; i++)
			{
				char c = chars[i];
				// Stops at the first control character, which drops a trailing NUL terminator and
				// everything after it.
				if (char.GetUnicodeCategory(c) != UnicodeCategory.Control)
					text.Append(c.ToString());
				else
					return text.ToString();
			}
			return text.ToString();
		}

		/// <summary>
		/// Builds the unique key of a line device.
		/// </summary>
		public static string BuildDeviceKey(LineDevice device)
		{
			string key = null;
			// For example PermanentLineId 5 and name " Modem " give "5Modem". This must stay in
			// step with BuildLineKey, because the monitor looks lines up by the device key.
			if (device != null)
				key = device.PermanentLineId.ToString().Trim() + device.LineName.Trim();
			return key;
		}

		/// <summary>
		/// Builds the unique key of a TAPI line.
		/// </summary>
		public static string BuildLineKey(LineBase line)
		{
			string key = null;
			if (line != null)
				key = line.PermanentLineId.ToString().Trim() + line.LineName.Trim();
			return key;
		}
	}
}
