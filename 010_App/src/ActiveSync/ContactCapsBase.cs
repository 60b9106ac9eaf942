/*
 * Abstract layer between ContactCapabilities and concrete capability sets; it passes the owner
 * label through.
 */
namespace ActiveSync
{
	using App.Contacts2;

	public abstract class ContactCapsBase : ContactCapabilities
	{
		public ContactCapsBase( string iOwner )
			: base( iOwner )
		{
		}
	}
}
