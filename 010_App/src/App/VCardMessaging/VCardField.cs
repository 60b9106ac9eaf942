namespace App.VCardMessaging
{
	/// <summary>
	/// Tags of the TLV elements exchanged with the handheld's contact store: the phonebook
	/// repository, a contact's id (as sent and as returned), its vCard and its integrity tag.
	/// </summary>
	internal enum VCardField : short
	{
		VCARD_ID = 1,
		VCARD_INTEGRITY = 2,
		PHONEBOOK_REPOSITORY = 3,
		ID_VCARD = 4,
		VCARD_VALUE = 5
	}
}
