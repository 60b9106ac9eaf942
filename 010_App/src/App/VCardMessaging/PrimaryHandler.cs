/*
 * Extends the base vCard API: after base initialization on a channel succeeds, it picks its
 * repository identifier and DefaultCapabilities.
 */
using App.Configuration;
using App.Contacts2;

namespace App.VCardMessaging
{
    public class PrimaryHandler : RapiVCardApi
    {
        public PrimaryHandler(RapiDriver iDriver, IConfigStore iCfg) :
            base(iDriver, iCfg)
        {
        }

        public override bool Initialize(Channel iChannel)
        {
            bool r = base.Initialize(iChannel);

            if (r)
            {
                RepositoryId = "\0\u0002";
                ContactDevice = new DefaultCapabilities();
                // Runs only after both assignments above, and is skipped entirely when base
                // initialization fails.
                SaveEntries();
            }

            return r;
        }

    }
}
