namespace g
{
    using k;

    /// <summary>
    /// The radio technology a phone uses, over the network service of its 010 driver
    /// (App.SyncAt.IHotspotService).
    /// </summary>
    public class NetworkProvider
    {
        private readonly App.SyncAt.IHotspotService service;

        public NetworkProvider(App.SyncAt.IHotspotService iService)
        {
            service = iService;
        }

        public m.NetworkTypeKind GetNetworkType(ChannelHandle iChannel)
        {
            return (m.NetworkTypeKind)(int)service.GetNetworkTechnology(iChannel.Channel);
        }
    }
}
