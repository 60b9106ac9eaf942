/*
 * ToString yields EntryIdString; both virtual id properties here return empty and discard assigned
 * values.
 */
namespace MapiLibrary
{
	public class BaseKey
	{
		public override string ToString()
		{
			return EntryIdString;
		}

		public virtual string EntryIdString {
			get {
				return "";
			}
			set {
			}
		}

		public virtual string ParentEntryIdString {
			get {
				return "";
			}
			set {
			}
		}
	}
}
