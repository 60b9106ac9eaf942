using App.CallLog;
using App.Telephony;

namespace Network
{
	// Renders a contact for printing.
	// It is based on the vCard renderer, since the item is Vcard
	public class FullNameRenderer : ChangeTracking.ContactRenderer
	{
		protected override string GetTitle()
		{
			// The full name (FN) property becomes the block title.
			return GetFieldText(FieldListRenderer.ContactField.FullName);
		}
	}
}
