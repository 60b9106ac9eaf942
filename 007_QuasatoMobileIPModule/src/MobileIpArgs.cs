/*
 * Immutable event payload carrying a status, a message and the home address, home agent and
 * foreign agent strings. All five are fixed in the constructor and exposed through read-only
 * properties.
 */
using System;

namespace Quasato.MobileIPModule
{
    /// <summary>
    /// The Event provide a string an a MobleIpStatus
    /// </summary>
    public class MobileIpArgs : EventArgs
    {
        private MobileIpStatus _status;

        private String _msg;

        private String _homeAddr;

        private String _homeAgent;
        
        private String _foreignAgent;

        /// <summary>
        /// Create a new MobileIpArgs
        /// </summary>
        /// <param name="status">The status</param>
        /// <param name="message">The message</param>
        public MobileIpArgs(MobileIpStatus status, string message, string homeAddress, string homeAgent, string foreignAgent)
        {
            _status = status;
            _msg = message;
            _homeAddr= homeAddress;
            _homeAgent = homeAgent;
            _foreignAgent = foreignAgent;
        }


        public MobileIpStatus Status
        {
            get { return _status; }
        }

        public String Message
        {
            get { return _msg; }
        }

        public String HomeAddress
        {
            get { return _homeAddr; }
        }

        public String HomeAgent
        {
            get { return _homeAgent; }
        }

        public String ForeignAgent
        {
            get { return _foreignAgent; }
        }

        /// <summary>
        /// Compares all five values, using string equality by value, so two separately built args
        /// with the same contents are equal. A null argument throws NullReferenceException. This
        /// overloads rather than overrides Object.Equals, so calls through Equals(object) still
        /// compare references.
        /// </summary>
        public bool Equals(MobileIpArgs args)
        {
            return ((args.Status == Status)
                && (args.Message == Message)
                && (args.HomeAgent == HomeAgent )
                && (args.HomeAddress == HomeAddress)
                && (args.ForeignAgent == ForeignAgent));
        }

    }
}
