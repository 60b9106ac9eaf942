/*
 * SIM phonebook driver that fills in the inherited contact store and capabilities only when base
 * initialization succeeds.
 */
using App.Contacts.Sim;
using App.Contacts.Simulator;
using App.Contacts2;
using App.Device;

namespace Devices
{
    public class LgSimDriver : VCardDriverBase
    {
        public LgSimDriver( PhoneFileDriver iDriver ) : base ( iDriver ) { }

        public override bool Initialize( Channel iChannel )
        {
            bool retval = base.Initialize( iChannel );
            if ( retval )
            {
                // Inherited sync, read, write and delete calls all go through this store.
                this.contacts = new SimContacts();
                this.capabilities = new SimulatorCapabilities( "LG Sim" );
            }
            return retval;
        }
    }
}
