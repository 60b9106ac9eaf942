/*
 * Keeps a key's entry IDs as raw byte arrays and exposes string forms through BaseKey's overrides.
 * Conversion uses a BinHexEncoding created for each instance. Reading the string form of an unset
 * (null) array returns "" without calling the encoding.
 */
using System.Text;

namespace MapiLibrary
{
	/// <summary>
	/// Summary description for WabKey.
	/// </summary>
	public class WabKey: BaseKey
	{
		private byte[] entryId;
		private byte[] parentEntryId;

		// Added Encoding
		private BinHexEncoding encoding;

		public WabKey()
		{
			encoding = new BinHexEncoding();
		}

		#region BinKey members
		public byte[] EntryId
		{
			get { return this.entryId; }
			set { this.entryId = value; }
		}

		public override string EntryIdString
		{
			get 
			{ 
				if (this.entryId != null)
				{
                    
					return new string( encoding.GetChars(entryId));
				}
				else
					return "";
			}
			set 
			{ 
				// Replaces the byte array on each set. The string is converted by the encoding and
				// is not itself stored.
				this.entryId = encoding.GetBytes(value); 
			}
		}

		public byte[] ParentEntryId
		{
			get { return this.parentEntryId; }
			set { this.parentEntryId = value; }
		}

		public override string ParentEntryIdString
		{
			get 
			{ 
				if (this.parentEntryId != null)
				{
					return new string( encoding.GetChars(parentEntryId));
				}
				else
					return "";
			}
			set 
			{ 
				this.parentEntryId = encoding.GetBytes(value); 
			}
		}

		#endregion
	}
}
