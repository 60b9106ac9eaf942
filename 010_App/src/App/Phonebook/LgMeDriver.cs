/*
 * Phone-memory phonebook driver: only after base initialization succeeds does it create the
 * contact store and capabilities used by the inherited operations.
 */
using App.Connectivity;
using App.Contacts.Phone;
using App.Contacts2;
using App.Device;
using Devices;

namespace App.Phonebook
{
    public class LgMeDriver : VCardDriverBase
    {
        public LgMeDriver(PhoneFileDriver iDriver) : base(iDriver) { }

		public override bool Initialize(Channel iChannel)
		{
			bool retval = base.Initialize(iChannel);
			if ( retval )
			{
                this.contacts  = new MeContacts();
                this.capabilities = new DefaultContactCard("LG Me");
            }
			return retval;
		}
	}
}
