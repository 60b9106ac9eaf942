using System.Collections.Generic;
using Xunit;

namespace Quasato.MobileIPModule.Tests
{
    public class GetIMobileIPTests
    {
        /// <summary>
        /// GetIMobileIP gets the Mobile IP component of the layer that the settings name, and
        /// activating a home network registers with its home agent.
        /// </summary>
        [Fact]
        public void GetsTheComponentByNameAndActivatesAHomeNetwork()
        {
            IMobileIP mobileIP = GetIMobileIP.GetInstance("WPII-MobileIP-Component");
            Assert.NotNull(mobileIP);
            List<MobileIpArgs> statuses = new List<MobileIpArgs>();
            mobileIP.StatusChange += (sender, args) => statuses.Add(args);

            Assert.Equal(0, mobileIP.Initialize());
            HomeNetworkInfo homeNet = new HomeNetworkInfo();
            homeNet.HomeAddress = "192.0.2.10";
            homeNet.Nai = "user@home.example";
            SecurityAssociation association = new SecurityAssociation();
            association.Spi = 256;
            association.Key = new byte[] { 1, 2, 3, 4 };
            homeNet.AddHomeAgent(new HomeAgent(association, "192.0.2.1", 32));
            mobileIP.Activate(homeNet);

            Assert.True(mobileIP.IsActivated);
            MobileIpArgs registered = statuses[statuses.Count - 1];
            Assert.Equal(MobileIpStatus.Registered, registered.Status);
            Assert.Equal("192.0.2.1", registered.HomeAgent);
            Assert.Equal("192.0.2.10", registered.HomeAddress);
            mobileIP.Dispose();
        }
    }
}
