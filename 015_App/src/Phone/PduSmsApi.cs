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
        public bool Initialize(ChannelHandle iChannel)
        {
            return api.Initialize(iChannel.Channel);
        }

        /// <summary>The SIM memory.</summary>
        public SmsProvider GetSimMemory()
        {
            return api.SimMemory == null ? null : new SmsProvider(api.SimMemory, "SM");
        }

        /// <summary>The phone memory.</summary>
        public SmsProvider GetPhoneMemory()
        {
            return api.PhoneMemory == null ? null : new SmsProvider(api.PhoneMemory, "ME");
        }

        /// <summary>Where sent messages are stored.</summary>
        public PduStore GetStore()
        {
            return api.StorageApi == null ? null : new PduStore(api.StorageApi);
        }

        /// <summary>Number of the service centre.</summary>
        public string GetSmscNumber()
        {
            return api.SMSCNumber;
        }

        /// <summary>1 when long messages can be split with a user data header, else 0.</summary>
        public int GetHeaderSupport()
        {
            return api.HasHeaderSupport ? 1 : 0;
        }
    
        /// <summary>Sends one submit PDU; returns the message reference the network gave.</summary>
        public int SendPdu(ChannelHandle iChannel, byte[] iPdu)
        {
            return api.SendPdu(iChannel.Channel, iPdu);
        }
    }
}
