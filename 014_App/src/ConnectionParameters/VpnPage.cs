using System.Collections.Generic;
using Quasato.Connection;

namespace ConnectionParameters
{
    /// <summary>
    /// Settings page of the VPN connections: the VPN profiles that the connection manager keeps.
    /// </summary>
    public partial class VpnPage : ProfileManagerBase
    {
        /// <summary>
        /// Reads the VPN profiles again.
        /// </summary>
        public void RefreshProfiles()
        {
            IList<ConnectionProfileVPN> vpnProfiles = new List<ConnectionProfileVPN>();
            if (Manager != null)
            {
                Manager.GetVpnProfiles(out vpnProfiles);
            }
            List<ConnectionProfile> profiles = new List<ConnectionProfile>();
            foreach (ConnectionProfileVPN profile in vpnProfiles)
            {
                profiles.Add(profile);
            }
            FillProfiles(profiles);
        }
    }
}
