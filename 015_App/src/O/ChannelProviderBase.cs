namespace O
{
    using k;
    using M;

    /// <summary>
    /// Hands out the channels of a phone's driver and gives them back; Connect and Disconnect
    /// tell the driver that a handed-out channel is in use or given back.
    /// </summary>
    public abstract class ChannelProviderBase
    {
        private readonly g.DeviceDriver driver;

        protected ChannelProviderBase(g.DeviceDriver iDriver)
        {
            driver = iDriver;
        }

        /// <summary>
        /// The driver the channels come from.
        /// </summary>
        protected g.DeviceDriver Driver
        {
            get { return driver; }
        }

        public abstract void Connect(ChannelHandle iChannel);

        public abstract void Disconnect(ChannelHandle iChannel);

        /// <summary>
        /// Opens a channel for a usage; throws M.NotConnectedException without a driver.
        /// </summary>
        public ChannelHandle OpenChannel(SessionHandler.ChannelUsageType iUsage, string iOwnerName)
        {
            if (driver == null)
            {
                throw new NotConnectedException();
            }
            ChannelHandle ch = driver.OpenChannel(iUsage, iOwnerName);
            Connect(ch);
            return ch;
        }

        /// <summary>
        /// Gives a channel back; null is ignored.
        /// </summary>
        public void CloseChannel(ChannelHandle iChannel)
        {
            if (iChannel == null)
            {
                return;
            }
            try
            {
                Disconnect(iChannel);
            }
            finally
            {
                iChannel.Close();
            }
        }

        public ChannelHandle Acquire(SessionHandler.ChannelUsageType iUsage, string iOwnerName)
        {
            return OpenChannel(iUsage, iOwnerName);
        }

        public void Release(ChannelHandle iChannel)
        {
            CloseChannel(iChannel);
        }

        public ChannelHandle B(SessionHandler.ChannelUsageType iUsage, string iOwnerName)
        {
            return OpenChannel(iUsage, iOwnerName);
        }

        public void B(ChannelHandle iChannel)
        {
            CloseChannel(iChannel);
        }
    }
}
