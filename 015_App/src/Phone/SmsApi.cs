namespace Phone
{
    using System;

    /// <summary>
    /// The SMS service of a phone in text mode (Devices.ISmsService of 010).
    /// </summary>
    public class SmsApi
    {
        private readonly Devices.ISmsService service;

        public SmsApi(Devices.ISmsService iService)
        {
            service = iService;
        }

        /// <summary>The SIM memory.</summary>
        public SmsMessageSource GetSimMemory()
        {
            return service.SimMemory == null ? null : new SmsMessageSource(service.SimMemory);
        }

        /// <summary>The phone memory.</summary>
        public SmsMessageSource GetPhoneMemory()
        {
            return service.PhoneMemory == null ? null : new SmsMessageSource(service.PhoneMemory);
        }

        /// <summary>Where messages are stored.</summary>
        public TextStore GetStore()
        {
            return service.StorageApi == null ? null : new TextStore(service.StorageApi);
        }

        /// <summary>
        /// Builds the message for one recipient; the copy lists are taken by the phone as
        /// further recipients of their own messages.
        /// </summary>
        public SmsMessage CreateMessage(string iRecipient, string[] iRecipients, string iText, DateTime iDate, string[] iCopies, string[] iBlindCopies)
        {
            return new SmsMessage(service.CreateMessage(iRecipient, 0, iText ?? "", false));
        }
    
        /// <summary>Sends a message built by B (AT+CMGS on an AT phone).</summary>
        public int StoreSms(k.ChannelHandle iChannel, SmsMessage iMessage)
        {
            return service.StoreSms(iChannel.Channel, iMessage.Texto);
        }
    }
}
