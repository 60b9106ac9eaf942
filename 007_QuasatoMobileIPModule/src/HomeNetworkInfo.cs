using System;
using System.Collections.Generic;

namespace Quasato.MobileIPModule
{
    /// <summary>
    /// Class to interface the MobileIP parameters set by the user
    /// </summary>
    public class HomeNetworkInfo
    {
        private String _homeAddress;

        private List<HomeAgent> _homeAgents;

        private String _nai;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public HomeNetworkInfo()
        {
            // Defaults to the unspecified address until the user sets the real home address.
            _homeAddress = "0.0.0.0";
            _homeAgents = new List<HomeAgent>();
            // Nai stays null until set; nothing here checks the username@domain form.
            _nai = null;
        }

        /// <summary>
        /// The externally visible IP address of the mobile node.
        /// When not located towards its home network, datagrams sent to this address are forwarded
        /// by a nobile IP home agent.
        /// </summary>
        public String HomeAddress
        {
            get { return _homeAddress; }
            set { _homeAddress = value; }
        }

        /// <summary>
        /// The IP address of all potential mobile node home agent
        /// as well as their security association (SA) in order to
        /// identify the home agent and to be authentified.
        /// </summary>
        public HomeAgent[] HomeAgents
        {
            // Returns a copy, so changing the returned array does not change the stored agents.
            get { return _homeAgents.ToArray(); }
            // Copies the given array into a new list; a null value throws ArgumentNullException
            // and leaves the old list in place.
            set { _homeAgents = new List<HomeAgent>(value); }
        }

        /// <summary>
        /// The network access identifier (NAI) of the mobile node.
        /// This is the most common way of addressing the mobile node,
        /// and is the username the mobile node uses to log into remote computers
        /// The NAI have the form username@domain, and can use any character in the
        /// username except "@".
        /// </summary>
        public String Nai
        {
            get { return _nai; }
            set { _nai = value; }
        }

        /// <summary>
        /// Add a home agent to the end of the list
        /// </summary>
        /// <param name="agent">the home agent to add</param>
        public void AddHomeAgent(HomeAgent agent)
        {
            // No duplicate check: the same agent can be added twice and then appears twice in
            // HomeAgents.
            _homeAgents.Add(agent);
        }

        /// <summary>
        /// Remove a home agent from the list
        /// </summary>
        /// <param name="agent">the home agen to remove</param>
        public void RemoveHomeAgent(HomeAgent agent)
        {
            // Removes only the first match by reference equality, since HomeAgent does not
            // override Equals; a missing agent is ignored.
            _homeAgents.Remove(agent);
        }
    }
}
