using System;
using System.Collections;
using System.IO;
using System.Text;

using App.Contacts;
using App.Contacts.Sim;

namespace App.Device
{
	/// <summary>
	/// One MIME part of an MMS in the WAP binary encoding (WSP): a content type with its
	/// parameters, header fields, and either a value or sub-parts (multipart types). It is read
	/// from the bytes of a message (the content-type value, then the body), or built and written
	/// with WriteTo.
	/// </summary>
	public class MimeBodyPart : IMimePart
	{
		#region WSP tables
		/// <summary>
		/// Well-known content types, indexed by their code.
		/// </summary>
		protected static readonly string[] WellKnownTypes =
		{
			"*/*", "text/*", "text/html", "text/plain", "text/x-hdml", "text/x-ttml", "text/x-vCalendar", "text/x-vCard",
			"text/vnd.wap.wml", "text/vnd.wap.wmlscript", "text/vnd.wap.wta-event", "multipart/*", "multipart/mixed", "multipart/form-data", "multipart/byterantes", "multipart/alternative",
			"application/*", "application/java-vm", "application/x-www-form-urlencoded", "application/x-hdmlc", "application/vnd.wap.wmlc", "application/vnd.wap.wmlscriptc", "application/vnd.wap.wta-eventc", "application/vnd.wap.uaprof",
			"application/vnd.wap.wtls-ca-certificate", "application/vnd.wap.wtls-user-certificate", "application/x-x509-ca-cert", "application/x-x509-user-cert", "image/*", "image/gif", "image/jpeg", "image/tiff",
			"image/png", "image/vnd.wap.wbmp", "application/vnd.wap.multipart.*", "application/vnd.wap.multipart.mixed", "application/vnd.wap.multipart.form-data", "application/vnd.wap.multipart.byteranges", "application/vnd.wap.multipart.alternative", "application/xml",
			"text/xml", "application/vnd.wap.wbxml", "application/x-x968-cross-cert", "application/x-x968-ca-cert", "application/x-x968-user-cert", "text/vnd.wap.si", "application/vnd.wap.sic", "text/vnd.wap.sl",
			"application/vnd.wap.slc", "text/vnd.wap.co", "application/vnd.wap.coc", "application/vnd.wap.multipart.related", "application/vnd.wap.sia", "text/vnd.wap.connectivity-xml", "application/vnd.wap.connectivity-wbxml", "application/pkcs7-mime",
			"application/vnd.wap.hashed-certificate", "application/vnd.wap.signed-certificate", "application/vnd.wap.cert-response", "application/xhtml+xml", "application/wml+xml", "text/css", "application/vnd.wap.mms-message"
		};

		/// <summary>
		/// Well-known parameters: code and name.
		/// </summary>
		protected static readonly object[] WellKnownParameters =
		{
			0x00, "Q", 0x01, "Charset", 0x02, "Level", 0x03, "Type", 0x05, "Name", 0x06, "Filename",
			0x07, "Differences", 0x08, "Padding", 0x09, "Type", 0x0A, "Start", 0x0B, "Start-info",
			0x17, "Name", 0x18, "Filename", 0x19, "Start", 0x1A, "Start-info"
		};

		/// <summary>
		/// Well-known header fields: code and name.
		/// </summary>
		protected static readonly object[] WellKnownFields =
		{
			0x0A, "Content-Base", 0x0B, "Content-Encoding", 0x0C, "Content-Language", 0x0D, "Content-Length",
			0x0E, "Content-Location", 0x0F, "Content-MD5", 0x10, "Content-Range", 0x11, "Content-Type",
			0x12, "Date", 0x2E, "Content-Disposition", 0x40, "Content-ID", 0x45, "Content-Disposition"
		};
		#endregion

		protected string mimeType = "";

		protected ArrayList parameters = new ArrayList();

		protected ArrayList fields = new ArrayList();

		protected ArrayList parts = new ArrayList();

		protected byte[] value;

		/// <summary>
		/// A new part of the given type, to be filled and written.
		/// </summary>
		public MimeBodyPart(string iMimeType)
		{
			mimeType = iMimeType;
		}

		/// <summary>
		/// Reads a part: its content-type value at iOffset, then its body up to iOffset + iLength.
		/// </summary>
		public MimeBodyPart(byte[] iData, int iOffset, int iLength)
		{
			int position = iOffset;
			ReadContentType(iData, ref position);
			int end = iOffset + iLength;
			if (IsMultiPart)
			{
				ReadMultipart(iData, position, end);
			}
			else
			{
				value = new byte[end - position];
				Array.Copy(iData, position, value, 0, value.Length);
			}
		}

		protected MimeBodyPart()
		{
		}

		#region IMimePart
		public bool IsMultiPart
		{
			get
			{
				return mimeType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase)
					|| mimeType.StartsWith("application/vnd.wap.multipart.", StringComparison.OrdinalIgnoreCase);
			}
		}

		public byte[] Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public string MimeType
		{
			get { return mimeType; }
		}

		public INameValuePair[] Params
		{
			get { return (INameValuePair[])parameters.ToArray(typeof(INameValuePair)); }
		}

		public INameValuePair[] Fields
		{
			get { return (INameValuePair[])fields.ToArray(typeof(INameValuePair)); }
		}

		public MimeBodyPart[] Parts
		{
			get { return (MimeBodyPart[])parts.ToArray(typeof(MimeBodyPart)); }
		}

		/// <summary>
		/// The value of a parameter of the content type, or null.
		/// </summary>
		public IMimeValue GetParameter(string iName)
		{
			return Find(parameters, iName);
		}

		/// <summary>
		/// The value of a header field, else of a content-type parameter, or null.
		/// </summary>
		public IMimeValue GetFieldValue(string iName)
		{
			IMimeValue result = Find(fields, iName);
			return result != null ? result : Find(parameters, iName);
		}

		/// <summary>
		/// The part (this one or one below it, depth first) whose field or parameter iFieldName
		/// reads iFieldValue, or null.
		/// </summary>
		public MimeBodyPart AddField(string iFieldName, string iFieldValue)
		{
			IMimeValue found = GetFieldValue(iFieldName);
			if (found != null && found.String == iFieldValue)
			{
				return this;
			}
			foreach (MimeBodyPart part in parts)
			{
				MimeBodyPart result = part.AddField(iFieldName, iFieldValue);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// A readable dump of the part and its sub-parts, each level indented by iIndent more.
		/// </summary>
		public string Serialize(string iIndent)
		{
			StringBuilder text = new StringBuilder();
			text.Append(iIndent).Append("Content-Type: ").Append(mimeType);
			foreach (INameValuePair pair in parameters)
			{
				text.Append("; ").Append(pair.ToString());
			}
			text.Append("\r\n");
			foreach (INameValuePair pair in fields)
			{
				text.Append(iIndent).Append(pair.ToString()).Append("\r\n");
			}
			if (value != null)
			{
				text.Append(iIndent).Append("[").Append(value.Length).Append(" bytes]\r\n");
			}
			foreach (MimeBodyPart part in parts)
			{
				text.Append(part.Serialize(iIndent + "  "));
			}
			return text.ToString();
		}
		#endregion

		#region Building
		/// <summary>
		/// Adds a parameter of the content type (a string or an int value).
		/// </summary>
		public void AddParameter(string iName, object iValue)
		{
			parameters.Add(new NameValuePair(iName, iValue));
		}

		/// <summary>
		/// Adds a header field (a string or an int value).
		/// </summary>
		public void SetField(string iName, object iValue)
		{
			fields.Add(new NameValuePair(iName, iValue));
		}

		public void AddPart(MimeBodyPart iPart)
		{
			parts.Add(iPart);
		}

		/// <summary>
		/// Writes the content-type value, then the body: the value, or for a multipart type the
		/// count of parts and each part with its headers.
		/// </summary>
		public void WriteTo(Stream iStream)
		{
			byte[] contentType = EncodeContentType();
			iStream.Write(contentType, 0, contentType.Length);
			byte[] body = EncodeBody();
			iStream.Write(body, 0, body.Length);
		}

		protected byte[] EncodeBody()
		{
			if (!IsMultiPart)
			{
				return value == null ? new byte[0] : value;
			}
			MemoryStream body = new MemoryStream();
			WriteUintVar(body, parts.Count);
			foreach (MimeBodyPart part in parts)
			{
				MemoryStream headers = new MemoryStream();
				byte[] contentType = part.EncodeContentType();
				headers.Write(contentType, 0, contentType.Length);
				foreach (NameValuePair field in part.fields)
				{
					EncodeField(headers, field);
				}
				byte[] data = part.EncodeBody();
				WriteUintVar(body, (int)headers.Length);
				WriteUintVar(body, data.Length);
				headers.WriteTo(body);
				body.Write(data, 0, data.Length);
			}
			return body.ToArray();
		}

		protected byte[] EncodeContentType()
		{
			MemoryStream media = new MemoryStream();
			int code = Array.IndexOf(WellKnownTypes, mimeType);
			if (code >= 0)
			{
				media.WriteByte((byte)(0x80 | code));
			}
			else
			{
				WriteText(media, mimeType);
			}
			if (parameters.Count == 0)
			{
				return media.ToArray();
			}
			foreach (NameValuePair parameter in parameters)
			{
				int token = Code(WellKnownParameters, parameter.Name.String, parameter.Name.String == "Type" ? 0x09 : -1);
				if (token >= 0)
				{
					media.WriteByte((byte)(0x80 | token));
				}
				else
				{
					WriteText(media, parameter.Name.String);
				}
				WriteValue(media, ((MimeValue)parameter.Value).Raw);
			}
			MemoryStream result = new MemoryStream();
			WriteValueLength(result, (int)media.Length);
			media.WriteTo(result);
			return result.ToArray();
		}

		protected static void EncodeField(Stream iStream, NameValuePair iField)
		{
			string name = iField.Name.String;
			int code = Code(WellKnownFields, name, -1);
			if (code >= 0)
			{
				iStream.WriteByte((byte)(0x80 | code));
			}
			else
			{
				WriteText(iStream, name);
			}
			object raw = ((MimeValue)iField.Value).Raw;
			if (name == "Content-ID" && raw is string)
			{
				// A quoted string.
				iStream.WriteByte(0x22);
				byte[] text = Encoding.UTF8.GetBytes((string)raw);
				iStream.Write(text, 0, text.Length);
				iStream.WriteByte(0);
			}
			else
			{
				WriteValue(iStream, raw);
			}
		}
		#endregion

		#region Reading
		/// <summary>
		/// Reads one header field at ioPosition and moves past it.
		/// </summary>
		public static INameValuePair FromByte(byte[] iData, ref int ioPosition)
		{
			string name;
			byte b = iData[ioPosition];
			if (b >= 0x80)
			{
				ioPosition++;
				name = Name(WellKnownFields, b & 0x7F, "X-Wsp-Field-" + (b & 0x7F));
			}
			else
			{
				name = ReadText(iData, ref ioPosition);
			}
			return new NameValuePair(name, ReadValue(iData, ref ioPosition));
		}

		protected void ReadContentType(byte[] iData, ref int ioPosition)
		{
			byte b = iData[ioPosition];
			if (b >= 0x80)
			{
				ioPosition++;
				mimeType = Name(WellKnownTypes, b & 0x7F);
				return;
			}
			if (b >= 0x20)
			{
				mimeType = ReadText(iData, ref ioPosition);
				return;
			}
			int length = ReadValueLength(iData, ref ioPosition);
			int end = ioPosition + length;
			b = iData[ioPosition];
			if (b >= 0x80)
			{
				ioPosition++;
				mimeType = Name(WellKnownTypes, b & 0x7F);
			}
			else if (b < 0x20)
			{
				// A well-known type coded as a long integer.
				mimeType = Name(WellKnownTypes, (int)Convert.ToInt64(ReadValue(iData, ref ioPosition)));
			}
			else
			{
				mimeType = ReadText(iData, ref ioPosition);
			}
			while (ioPosition < end)
			{
				string name;
				b = iData[ioPosition];
				if (b >= 0x80)
				{
					ioPosition++;
					name = Name(WellKnownParameters, b & 0x7F, "X-Wsp-Param-" + (b & 0x7F));
				}
				else
				{
					name = ReadText(iData, ref ioPosition);
				}
				parameters.Add(new NameValuePair(name, ReadValue(iData, ref ioPosition)));
			}
			ioPosition = end;
		}

		protected void ReadMultipart(byte[] iData, int iPosition, int iEnd)
		{
			int position = iPosition;
			if (position >= iEnd)
			{
				return;
			}
			int count = ReadUintVar(iData, ref position);
			for (int i = 0; i < count && position < iEnd; i++)
			{
				int headersLength = ReadUintVar(iData, ref position);
				int dataLength = ReadUintVar(iData, ref position);
				int headersEnd = position + headersLength;
				MimeBodyPart part = new MimeBodyPart();
				part.ReadContentType(iData, ref position);
				while (position < headersEnd)
				{
					part.fields.Add(FromByte(iData, ref position));
				}
				position = headersEnd;
				if (part.IsMultiPart)
				{
					part.ReadMultipart(iData, position, position + dataLength);
				}
				else
				{
					part.value = new byte[dataLength];
					Array.Copy(iData, position, part.value, 0, dataLength);
				}
				position += dataLength;
				parts.Add(part);
			}
		}

		/// <summary>
		/// A value: a short integer, a long integer (up to 8 bytes), bytes of another length, or a
		/// text (quoted or not).
		/// </summary>
		protected static object ReadValue(byte[] iData, ref int ioPosition)
		{
			byte b = iData[ioPosition];
			if (b >= 0x80)
			{
				ioPosition++;
				return b & 0x7F;
			}
			if (b < 0x20)
			{
				int length = ReadValueLength(iData, ref ioPosition);
				if (length <= 8)
				{
					long number = 0;
					for (int i = 0; i < length; i++)
					{
						number = (number << 8) | iData[ioPosition++];
					}
					return number <= int.MaxValue ? (object)(int)number : number;
				}
				byte[] bytes = new byte[length];
				Array.Copy(iData, ioPosition, bytes, 0, length);
				ioPosition += length;
				return bytes;
			}
			return ReadText(iData, ref ioPosition);
		}

		protected static int ReadValueLength(byte[] iData, ref int ioPosition)
		{
			byte b = iData[ioPosition++];
			if (b == 0x1F)
			{
				return ReadUintVar(iData, ref ioPosition);
			}
			return b;
		}

		protected static int ReadUintVar(byte[] iData, ref int ioPosition)
		{
			int result = 0;
			byte b;
			do
			{
				b = iData[ioPosition++];
				result = (result << 7) | (b & 0x7F);
			}
			while ((b & 0x80) != 0);
			return result;
		}

		/// <summary>
		/// A zero-terminated UTF-8 text; a leading quote (0x22) or escape (0x7F) is dropped.
		/// </summary>
		protected static string ReadText(byte[] iData, ref int ioPosition)
		{
			if (iData[ioPosition] == 0x22 || iData[ioPosition] == 0x7F)
			{
				ioPosition++;
			}
			int start = ioPosition;
			while (ioPosition < iData.Length && iData[ioPosition] != 0)
			{
				ioPosition++;
			}
			string text = Encoding.UTF8.GetString(iData, start, ioPosition - start);
			ioPosition++;
			return text;
		}
		#endregion

		#region Writing helpers
		protected static void WriteUintVar(Stream iStream, int iValue)
		{
			byte[] bytes = new byte[5];
			int count = 0;
			do
			{
				bytes[count++] = (byte)(iValue & 0x7F);
				iValue >>= 7;
			}
			while (iValue > 0);
			for (int i = count - 1; i >= 0; i--)
			{
				iStream.WriteByte((byte)(bytes[i] | (i > 0 ? 0x80 : 0)));
			}
		}

		protected static void WriteValueLength(Stream iStream, int iLength)
		{
			if (iLength < 0x1F)
			{
				iStream.WriteByte((byte)iLength);
			}
			else
			{
				iStream.WriteByte(0x1F);
				WriteUintVar(iStream, iLength);
			}
		}

		protected static void WriteText(Stream iStream, string iText)
		{
			byte[] text = Encoding.UTF8.GetBytes(iText);
			if (text.Length > 0 && text[0] >= 0x80)
			{
				iStream.WriteByte(0x7F);
			}
			iStream.Write(text, 0, text.Length);
			iStream.WriteByte(0);
		}

		/// <summary>
		/// An int as a short integer (below 128) or a long integer, anything else as text.
		/// </summary>
		protected static void WriteValue(Stream iStream, object iValue)
		{
			if (iValue is int && (int)iValue >= 0)
			{
				int number = (int)iValue;
				if (number < 0x80)
				{
					iStream.WriteByte((byte)(0x80 | number));
					return;
				}
				byte[] bytes = BitConverter.GetBytes(number);
				Array.Reverse(bytes);
				int skip = 0;
				while (skip < 3 && bytes[skip] == 0)
				{
					skip++;
				}
				iStream.WriteByte((byte)(4 - skip));
				iStream.Write(bytes, skip, 4 - skip);
				return;
			}
			WriteText(iStream, Convert.ToString(iValue));
		}

		protected static string Name(string[] iTable, int iCode)
		{
			return iCode < iTable.Length ? iTable[iCode] : "application/octet-stream";
		}

		protected static string Name(object[] iTable, int iCode, string iDefault)
		{
			for (int i = 0; i < iTable.Length; i += 2)
			{
				if ((int)iTable[i] == iCode)
				{
					return (string)iTable[i + 1];
				}
			}
			return iDefault;
		}

		/// <summary>
		/// The code of a name in a table (iPreferred when that code has the name), or -1.
		/// </summary>
		protected static int Code(object[] iTable, string iName, int iPreferred)
		{
			int found = -1;
			for (int i = 0; i < iTable.Length; i += 2)
			{
				if (string.Compare((string)iTable[i + 1], iName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					if ((int)iTable[i] == iPreferred)
					{
						return iPreferred;
					}
					if (found < 0)
					{
						found = (int)iTable[i];
					}
				}
			}
			return found;
		}

		protected static IMimeValue Find(ArrayList iPairs, string iName)
		{
			foreach (INameValuePair pair in iPairs)
			{
				if (string.Compare(pair.Name.String, iName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return pair.Value;
				}
			}
			return null;
		}
		#endregion

		#region Values
		/// <summary>
		/// A text, number or bytes value, read in any of the three forms.
		/// </summary>
		protected class MimeValue : IMimeValue
		{
			public readonly object Raw;

			public MimeValue(object iRaw)
			{
				Raw = iRaw;
			}

			public string String
			{
				get
				{
					if (Raw is byte[])
					{
						return Encoding.UTF8.GetString((byte[])Raw);
					}
					return Convert.ToString(Raw);
				}
			}

			public int Int
			{
				get
				{
					int result;
					if (Raw is int || Raw is long)
					{
						return Convert.ToInt32(Raw);
					}
					return int.TryParse(String, out result) ? result : 0;
				}
			}

			public byte[] Bytes
			{
				get
				{
					if (Raw is byte[])
					{
						return (byte[])Raw;
					}
					return Encoding.UTF8.GetBytes(String);
				}
			}

			public override string ToString()
			{
				return String;
			}
		}

		protected class NameValuePair : INameValuePair
		{
			protected MimeValue name;

			protected MimeValue value;

			public NameValuePair(string iName, object iValue)
			{
				name = new MimeValue(iName);
				value = new MimeValue(iValue);
			}

			public IMimeValue Name
			{
				get { return name; }
			}

			public IMimeValue Value
			{
				get { return value; }
			}

			public override string ToString()
			{
				return name.String + "=" + value.String;
			}
		}
		#endregion
	}
}
