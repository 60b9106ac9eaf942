/*
 * Acts as a channel provider for a phone's driver, forwarding each connect and disconnect to the
 * base class's Driver as channel opened and closed notifications.
 */
namespace Drivers
{
    public class DriverBridge : O.ChannelProviderBase
    {
        public DriverBridge(App.CallLists.PhoneBase iPhone)
            : base(iPhone.Driver)
        {
        }

        public override void Connect(k.ChannelHandle iChannel)
        {
            base.Driver.NotifyChannelOpened(iChannel);
        }

        public override void Disconnect(k.ChannelHandle iChannel)
        {
            base.Driver.NotifyChannelClosed(iChannel);
        }
    }
}
