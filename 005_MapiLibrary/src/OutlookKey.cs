using System.Text;

namespace MapiLibrary
{
	/// <summary>
	/// OutlookKey class.
	/// </summary>
	public class OutlookKey : BaseKey
	{
		private byte[] entryId;
		private byte[] parentEntryId;
		private byte[] msgStoreEntryId;
		/// <summary>
		/// One encoder is shared by all three id properties of this key.
		/// </summary>
		private BinHexEncoding encoding;

		/// <summary>
		/// Constructor.
		/// </summary>
		public OutlookKey()
		{
			encoding = new BinHexEncoding();			
		}		
 
		/// <summary>
		/// EntryId (in byte format).
		/// </summary>
		public byte[] EntryId
		{
			get
			{
				return this.entryId;
			}
			set
			{
				this.entryId = value;
			}
		}

		/// <summary>
		/// EntryId (in hexstring format).
		/// </summary>
		public override string EntryIdString 
		{
			get
			{
				// A null id reads back as an empty string, so an unset id and an empty one look
				// the same to callers.
				if (this.entryId != null)
				{
					return new string(encoding.GetChars(this.entryId));
				}
				else
				{
					return "";
				}
			}
			set
			{
				// The setter decodes the hex string through the encoder, so the byte form and the
				// string form always describe the same id.
				this.entryId = encoding.GetBytes(value);
			}
		}

		/// <summary>
		/// ParentEntryId (in byte format).
		/// </summary>
		public byte[] ParentEntryId
		{
			get
			{
				return this.parentEntryId;
			}
			set
			{
				this.parentEntryId = value;
			}
		}

		/// <summary>
		/// ParentEntryId (in hexstring format).
		/// </summary>
		public override string ParentEntryIdString 
		{
			get
			{
				if (this.parentEntryId != null)
				{
					return new string(encoding.GetChars(this.parentEntryId));
				}
				else
				{
					return "";
				}
			}
			set
			{
				this.parentEntryId = encoding.GetBytes(value);
			}
		}

		/// <summary>
		/// MsgStoreEntryId (in byte format).
		/// </summary>
		public byte[] MsgStoreEntryId
		{
			get
			{
				return this.msgStoreEntryId;
			}
			set
			{
				this.msgStoreEntryId = value;
			}
		}

		/// <summary>
		/// MsgStoreEntryId (in hexstring format).
		/// </summary>
		public string MsgStoreEntryIdString 
		{
			get
			{
				// MsgStoreEntryIdString is not an override; it is only available through an
				// OutlookKey reference, not through BaseKey.
				if (this.msgStoreEntryId != null)
				{
					return new string(encoding.GetChars(this.msgStoreEntryId));
				}
				else
				{
					return "";
				}
			}
			set
			{
				this.msgStoreEntryId = encoding.GetBytes(value);
			}
		}
	}
}
