using System;

namespace Quasato.MobileIPModule
{
    /// <summary>
    ///  A struct of three fields:
    ///  SPI: the 32 bits Security Parameters Index
    /// AuthAlg: the Authentification Algorithm
    /// key: the byte array of the shared secret between the mobile node and teh home agent
    /// </summary>
    public class SecurityAssociation
    {
        private int _spi;

        private MobileIpAuthAlg _authAlg;

        private byte[] _key;
        
        private MobileIpReplayProtection _replayProtection;

        /// <summary>
        /// default constructor
        /// </summary>
        public SecurityAssociation()
        {
            // Spi is a signed int, so SPI values above 2147483647 appear here as negative numbers.
            _spi = 0;
            // An empty key rather than null, so readers can take Key.Length before a key is set.
            _key = new byte[0];
            _authAlg = MobileIpAuthAlg.HmacMd5;
            _replayProtection = MobileIpReplayProtection.None;
        }

        /// <summary>
        /// Security Parameter Index (SPI), 32 bits
        /// </summary>
        public int Spi
        {
            get { return _spi; }
            set { _spi = value; }
        }

        /// <summary>
        /// Authentication Algorithm
        /// </summary>
        public MobileIpAuthAlg AuthAlg
        {
            get { return _authAlg; }
            set { _authAlg = value; }
        }

        /// <summary>
        /// The shared secret, a byte array
        /// </summary>
        public byte[] Key
        {
            get { return _key; }
            // The array is stored and returned as is, so changes made through either reference
            // show in this association.
            set { _key = value; }
        }

        /// <summary>
        /// The replay protection 
        /// </summary>
        public MobileIpReplayProtection ReplayProtection
        {
            get { return _replayProtection; }
            set { _replayProtection = value; }
        }
    }
}
