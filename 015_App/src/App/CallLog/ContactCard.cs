/*
 * Wraps a protected vCard field; every read of VCard first calls LoadCard, which passes that field
 * to ReadFromVCard.
 */
namespace App.CallLog
{
	public class ContactCard : global::Configuration.Contact
	{
		protected Connections.ContactVCard Card;

		protected void SaveCard()
		{
			this.WriteToVCard(Card);
		}

		protected void LoadCard()
		{
			this.ReadFromVCard(Card);
		}

		public new Connections.ContactVCard VCard
		{
			get
			{
				this.LoadCard();
				return Card;
			}
		}
	}
}
