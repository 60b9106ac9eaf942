namespace App.Telephony
{
	// Renders an appointment or a meeting for printing.
	// It is based on the contact renderer, since the item is Vcal
	public class SummaryRenderer : ChangeTracking.ContactRenderer
	{
		// return the subject
		protected override string GetTitle()
		{
			// The summary, formatted like any text field, becomes the block title.
			return GetFieldText(ContactField.Summary);
		}
	}
}
