using System;
using System.Collections.Generic;
using Quasato.Connection;

namespace ConnectionParameters
{
    /// <summary>
    /// Settings page of the mobile (2G-3G) connections: the profiles that the connection manager
    /// keeps, less the VPN and wireless LAN ones, for the operator of the phone.
    /// </summary>
    public partial class DialupConnectionControl : ProfileManagerBase
    {
        private string currentOperator;

        /// <summary>
        /// Name of the phone's operator, shown above the list.
        /// </summary>
        public string CurrentOperator
        {
            get
            {
                return this.currentOperator;
            }
            set
            {
                this.currentOperator = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            List<ConnectionProfile> profiles = new List<ConnectionProfile>();
            if (Manager != null)
            {
                foreach (ConnectionProfile profile in Manager.ListProfiles())
                {
                    if (!(profile is ConnectionProfileVPN) && !(profile is ConnectionProfileWirelessLan))
                    {
                        profiles.Add(profile);
                    }
                }
            }
            FillProfiles(profiles);
        }
    }
}
