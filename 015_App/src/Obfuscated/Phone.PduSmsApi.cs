namespace Phone
{
    using k;

    /// <summary>
    /// The SMS service of a phone in PDU mode (AutoClickHazardousDevice.SmsApiBase of 010).
    /// </summary>
    public class PduSmsApi
    {
        private readonly AutoClickHazardousDevice.SmsApiBase api;

        public PduSmsApi(AutoClickHazardousDevice.SmsApiBase iApi)
        {
            api = iApi;
        }

        /// <summary>Readies the service on the channel.</summary>
        public bool B(ChannelHandle iChannel)
        {
            return api.Initialize(iChannel.Channel);
        }

        /// <summary>The SIM memory.</summary>
        public SmsProvider e()
        {
            return api.SimMemory == null ? null : new SmsProvider(api.SimMemory, "SM");
        }

        /// <summary>The phone memory.</summary>
        public SmsProvider F()
        {
            return api.PhoneMemory == null ? null : new SmsProvider(api.PhoneMemory, "ME");
        }

        /// <summary>Where sent messages are stored.</summary>
        public PduStore f()
        {
            return api.StorageApi == null ? null : new PduStore(api.StorageApi);
        }

        /// <summary>Number of the service centre.</summary>
        public string G()
        {
            return api.SMSCNumber;
        }

        /// <summary>1 when long messages can be split with a user data header, else 0.</summary>
        public int g()
        {
            return api.HasHeaderSupport ? 1 : 0;
        }
    
        /// <summary>Sends one submit PDU; returns the message reference the network gave.</summary>
        public int b(ChannelHandle iChannel, byte[] iPdu)
        {
            return api.SendPdu(iChannel.Channel, iPdu);
        }
    }
}
