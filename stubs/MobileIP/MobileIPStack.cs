// Stand-in for the Mobile IP stack (the host's network driver that registers the mobile node
// with its home agent). It sends nothing on the network: activating a home network "registers"
// with the first home agent given and reports the statuses through StatusChange, and ByPass turns
// it off again. The factory loads it by name, e.g.
// <add key="WPII-MobileIP-Component" value="Stubs.MobileIP.MobileIPLayer, MobileIPStandIn" />.
using System;
using Quasato.MobileIPModule;

namespace Stubs.MobileIP
{
    /// <summary>
    /// The layer that GetIMobileIP gets from the class factory.
    /// </summary>
    public class MobileIPLayer : IMobileIPLayer
    {
        public IMobileIP GetInstance()
        {
            return new MobileIPStack();
        }

        public IMobileIP GetInstance(MobileIPTechnoEnumeration mobileIPTechno)
        {
            return new MobileIPStack();
        }
    }

    /// <summary>
    /// A Mobile IP component that keeps its state and reports it, without a network.
    /// </summary>
    public class MobileIPStack : IMobileIP
    {
        private bool initialized;
        private HomeNetworkInfo homeNetwork;

        public long Initialize()
        {
            initialized = true;
            return 0;
        }

        public long Uninitialize()
        {
            if (IsActivated)
                ByPass();
            initialized = false;
            return 0;
        }

        public bool IsInitialized
        {
            get { return initialized; }
        }

        public void Activate(HomeNetworkInfo homeNet)
        {
            if (!initialized)
                throw new InvalidOperationException("The Mobile IP component is not initialized.");
            homeNetwork = homeNet;
            Report(MobileIpStatus.NotRegistered, "Registering " + homeNet.Nai, null);
            HomeAgent[] homeAgents = homeNet.HomeAgents;
            if (homeAgents.Length > 0)
                Report(MobileIpStatus.Registered, "Registered " + homeNet.Nai, homeAgents[0].Address);
        }

        public void ByPass()
        {
            homeNetwork = null;
            Report(MobileIpStatus.ByPassed, "Mobile IP bypassed", null);
        }

        public bool IsActivated
        {
            get { return homeNetwork != null; }
        }

        public EventHandler<MobileIpArgs> StatusChange { get; set; }

        public void Dispose()
        {
            Uninitialize();
        }

        private void Report(MobileIpStatus status, string message, string homeAgent)
        {
            EventHandler<MobileIpArgs> statusChange = StatusChange;
            if (statusChange != null)
                statusChange(this, new MobileIpArgs(status, message, homeNetwork == null ? null : homeNetwork.HomeAddress, homeAgent, null));
        }
    }
}
