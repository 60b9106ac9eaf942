using System;

namespace Quasato.MobileIPModule
{
    /// <summary>
    /// Class to interface the home agent address and its security assocation
    /// </summary>
    public class HomeAgent
    {
        private SecurityAssociation _secAssoc;

        private String _address;

        /// <summary>
        /// Stored as a prefix length, 32 meaning a single host; no range check is made.
        /// </summary>
        private int _mask;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="association">the security association</param>
        /// <param name="address">the adress of the home agent</param>
        /// <param name="mask">the mask of the home agent</param>
        public HomeAgent(SecurityAssociation association, String address, int mask)
        {
            // The association is kept by reference and may be null; no check is made.
            _secAssoc = association;
            _address = address;
            _mask = mask;
        }

        /// <summary>
        /// Constructor only with the Secutity Association
        /// </summary>
        /// <param name="association">the security association</param>
        public HomeAgent(SecurityAssociation association)
            : this(association, "0.0.0.0", 32)
        {
        }

        /// <summary>
        /// Get or set the SecurityAssociation
        /// </summary>
        public SecurityAssociation SecurityAssociation
        {
            get { return _secAssoc; }
            set { _secAssoc = value; }
        }

        /// <summary>
        /// Get or set the address of the Home Agent
        /// </summary>
        public String Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// Get or set the mask of the home agent
        /// </summary>
        public int Mask
        {
            get { return _mask; }
            set { _mask = value; }
        }


    }
}
