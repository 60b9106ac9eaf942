/*
 * Declares the phonebook service contract. Contacts are loaded, saved, removed and created through
 * a channel, and the store exposes its contacts, capacity, per-field length limits, a name and a
 * validity flag. A parameterless delegate type is also declared.
 */
namespace App.Hotspots
{
	/// <summary>
	/// Interface to phone book service.
	/// </summary>
	public interface IPhonebook
	{
		void LoadContacts(App.Contacts2.Channel iChannel);

		void SaveContact(App.Contacts2.Channel iChannel, CellBroadcast.Contact iContact);
		void RemoveContact(App.Contacts2.Channel iChannel, CellBroadcast.Contact iContact);
		CellBroadcast.Contact CreateContact(App.Contacts2.Channel iChannel, string iName, string iNumber, string iId, string usimGroup, string usimNumber2,
		      string usimEMail, string usimNotes);
		CellBroadcast.Contact[] Contacts { get; }
		int MaxContacts { get; }
		int MaxNameLen { get; }
		int MaxUnicodeNameLen { get; }
		int MaxNumLen { get; }
		int MaxGroupLen { get; }
		int MaxTextLen { get; }
		int MaxEmailLen { get; }
		int MaxAdditionalNumLen { get; }
		string Name { get; }
		bool IsValid { get; }
	}

	public delegate void PhonebookChanged();
}
