using ActiveSync;
using App.Contacts2;

namespace App.SyncAt
{
    /// <summary>
    /// Network technology service of a phone driver: which radio technology the modem is on.
    /// </summary>
    public interface IHotspotService
    {
        /// <summary>
        /// The technology found by the last GetNetworkTechnology.
        /// </summary>
        NetworkTechnology Network { get; }

        /// <summary>
        /// Whether the service can be used on the channel.
        /// </summary>
        bool IsHotspotEnabled(Channel iChannel);

        /// <summary>
        /// The technology that a modem's network name stands for (NETWORK_MAP of the driver).
        /// </summary>
        NetworkTechnology MapNetworkType(string val);

        NetworkTechnology GetNetworkTechnology(Channel iChannel);
    }
}
