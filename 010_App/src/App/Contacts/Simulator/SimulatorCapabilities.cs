/*
 * Capability set with fixed limits, built on the shared contact capability base, with a default
 * owner name used when none is given.
 */
namespace App.Contacts.Simulator
{
	using App.Contacts2;
	using App.Storage;
	using ActiveSync;

	public class SimulatorCapabilities : ContactCapsBase
	{
		public SimulatorCapabilities( string iOwner )
			: base( ( iOwner == null ) ? "LG Sim" : iOwner )
		{
			SetMaxLength( ContactField.FullName, 15 );
			SetMaxCount( ContactField.Telephone, 1 );
			SetMinCount( ContactField.Telephone, 1 );
			SetMaxLength( ContactField.Telephone, 20 );
			// MaxCount 0 marks eMail unsupported, but the SetMaxLength call two lines below marks
			// it supported again.
			SetMaxCount( ContactField.eMail, 0 );
			SetMinCount( ContactField.eMail, 0 );
			SetMaxLength( ContactField.eMail, 128 );
			SetTypes( ContactField.Telephone, PhoneBookCapabilities.CapabilityFlags.Cell );
		}
	}
}
