using System;
using App.CallLists;
using App.Sims;
using Configuration;

namespace App.Common
{
	/// <summary>
	/// The phone books of one phone as the dashboard hands them to the dialer and the message
	/// windows: the phone's own contacts, looked up by number.
	/// </summary>
	public class PluginHandler
	{
		private PhoneBase phone;

		public PluginHandler(PhoneBase iPhone)
		{
			this.phone = iPhone;
		}

		public PhoneBase Phone
		{
			get
			{
				return this.phone;
			}
		}

		/// <summary>
		/// The phone's contacts; empty when the phone has none or no longer answers.
		/// </summary>
		public Contact[] Contacts
		{
			get
			{
				ContactsStore store = this.phone.PhoneContacts;
				if (store == null)
				{
					return new Contact[0];
				}
				return store.Contacts;
			}
		}

		/// <summary>
		/// The contact that has the phone number iNumber; null if none has it. Numbers are
		/// compared on their digits, so "+33 6 12" finds "+33612".
		/// </summary>
		public Contact FindContact(string iNumber)
		{
			string wanted = PluginHandler.Digits(iNumber);
			if (wanted.Length == 0)
			{
				return null;
			}
			foreach (Contact contact in this.Contacts)
			{
				foreach (Contact.TypedValue number in contact.PhoneNumbers)
				{
					if (PluginHandler.Digits(number.Value) == wanted)
					{
						return contact;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The recipients iRecipients ("number;" each) with the name of the contact that has each
		/// number: "number&lt;name&gt;;", or "number;" for a number no contact has.
		/// </summary>
		public string ResolveNames(string iRecipients)
		{
			string text = "";
			string[] numbers = global::App.Logging.PhoneNumberParser.SplitNumbers(iRecipients ?? "");
			foreach (string number in numbers ?? new string[0])
			{
				Contact contact = this.FindContact(number);
				text += contact != null ? number + "<" + contact.FullName + ">;" : number + ";";
			}
			return text;
		}

		/// <summary>
		/// Lets the phone's contacts go.
		/// </summary>
		public void ReleaseContacts()
		{
			ContactsStore store = this.phone.PhoneContacts;
			if (store != null)
			{
				store.ReleaseContacts();
			}
		}

		private static string Digits(string iNumber)
		{
			if (iNumber == null)
			{
				return "";
			}
			System.Text.StringBuilder digits = new System.Text.StringBuilder();
			foreach (char c in iNumber)
			{
				if (char.IsDigit(c) || c == '+')
				{
					digits.Append(c);
				}
			}
			return digits.ToString();
		}
	}
}
