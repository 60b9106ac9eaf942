namespace MapiLibrary
{
	/// <summary>
	/// NotesKey class.
	/// </summary>
	public class NotesKey : BaseKey
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public NotesKey() : base()
		{
			// Both ids start empty, so ParentEntryIdString never returns null unless null is
			// assigned later; Folders.FindParent combines it with the folder name.
			this.entryId = "";
			this.parentEntryId = "";
		}
 
		private string entryId;
		/// <summary>
		/// EntryId (in hexstring format).
		/// </summary>
		public string EntryId
		{
			get
			{
				// EntryId and EntryIdString share one field, so the two names can never drift
				// apart.
				return this.EntryIdString;
			}
			set
			{
				this.EntryIdString = value;
			}
		}

		/// <summary>
		/// EntryId (in hexstring format).
		/// </summary>
		public override string EntryIdString 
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

		private string parentEntryId;

		/// <summary>
		/// ParentEntryId (in hexstring format).
		/// </summary>
		public string ParentEntryId
		{
			get
			{
				// ParentEntryId and ParentEntryIdString also share one field; unlike OutlookKey,
				// no hex conversion happens here.
				return ParentEntryIdString;
			}
			set
			{
				ParentEntryIdString = value;
			}
		}

		/// <summary>
		/// ParentEntryId (in hexstring format).
		/// </summary>
		public override string ParentEntryIdString 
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
	}
}
