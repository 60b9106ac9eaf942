/*
 * Implements BaseKey's entry-ID properties by keeping both IDs as plain strings, initialised to
 * empty. EntryId and ParentEntryId are aliases that read and write the same fields as the
 * overridden string properties.
 */
namespace MapiLibrary
{
    /// <summary>
    /// Summary description for VistaKey.
    /// </summary>
    public class VistaKey : BaseKey
    {
        string ivarEntryId;
        string ivarParentEntryId;

		public VistaKey()
		{
            ivarEntryId = "";
            ivarParentEntryId = "";
		}

        #region BinKey members

        /// <summary>
        /// Goes through the virtual EntryIdString, so an override in a subclass would also apply
        /// here.
        /// </summary>
        public string EntryId
        {
            get { return this.EntryIdString; }
            set { this.EntryIdString = value; }
        }

        public override string EntryIdString
        {
            get { return this.ivarEntryId; }
            set { this.ivarEntryId = value; }
        }

        public string ParentEntryId
        {
            get { return this.ParentEntryIdString; }
            set { this.ParentEntryIdString = value; }
        }

        public override string ParentEntryIdString
        {
            get { return this.ivarParentEntryId; }
            set { this.ivarParentEntryId = value; }
        }

        #endregion
    }
}
