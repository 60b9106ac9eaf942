namespace g
{
    using k;

    /// <summary>
    /// Multiplexing of the phone's serial link (3GPP TS 27.010, +CMUX), so that several channels
    /// share it.
    /// </summary>
    public class MuxInterface
    {
        private readonly App.Contacts.Sim.IChannelCapabilities capabilities;

        public MuxInterface(App.Contacts.Sim.IChannelCapabilities iCapabilities)
        {
            capabilities = iCapabilities;
        }

        /// <summary>
        /// Switches the link to multiplexed mode; false when the phone refuses.
        /// </summary>
        public bool SetCmux(ChannelHandle iChannel)
        {
            App.Contacts.AtChannel at = iChannel.Channel as App.Contacts.AtChannel;
            if (at == null || !capabilities.InitializeMux(iChannel.Channel))
            {
                return false;
            }
            string reply = at.SendCommand("AT+CMUX=0", 5000);
            return reply != null && reply.Trim().EndsWith("OK");
        }
    }
}
