/*
 * Follows the same flow as PrimaryHandler but sets a different repository identifier and
 * XmlCapabilities, only after base initialization over the channel succeeds.
 */
using App.Configuration;
using App.Contacts2;

namespace App.VCardMessaging
{
    public class SecondaryHandler : RapiVCardApi
    {
        public SecondaryHandler(RapiDriver iDriver, IConfigStore iCfg) :
            base(iDriver, iCfg)
        {
        }

        public override bool Initialize(Channel iChannel)
        {
            bool r = base.Initialize(iChannel);

            if (r)
            {
                RepositoryId = "p\u0002";
                ContactDevice = new XmlCapabilities();
                SaveEntries();
            }

            // Passes the base result through unchanged; on failure, none of the three steps above
            // run.
            return r;
        }
    }
}
