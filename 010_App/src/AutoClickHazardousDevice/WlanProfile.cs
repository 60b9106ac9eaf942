namespace AutoClickHazardousDevice {
    
    
    /// <summary>
    /// This class represents an informational access point.
    /// </summary>
    public class WlanProfile {
        
        private string profileName;
        
        private string ssid;
        
        private bool infraMode;
        
        private string password;
        
        private int securityType;
        
        private int wepKeyLength;
        
        private int wepKeyType;
        
        private int wepKeyToTransmit;
        
        /// <summary>
        /// Array references are kept as given; changing the caller's array later changes this
        /// profile.
        /// </summary>
        private byte[] wepKey;
        
        private int wpaProtocol;
        
        private byte[] wpaPskPassPhrase;
        
        private string wpaIdentity;
        
        private string wpaPassword;
        
        private string wpaCertificate;
        
        private string wpaSim;
        
        private string wisprLogin;
        
        private string wisprPassword;
        
        /// <summary>
        ///     Accessor for the profile name.
        /// </summary>
        public string ProfileName {
            get {
                return this.profileName;
            }
        }
        
        /// <summary>
        ///     Accessor for the access point SSID.
        /// </summary>
        public string Ssid {
            get {
                return this.ssid;
            }
        }
        
        /// <summary>
        ///     Accessor for the Infra mode.
        /// </summary>
        public bool InfraMode {
            get {
                return this.infraMode;
            }
        }
        
        /// <summary>
        ///     Accessor for the password.
        /// </summary>
        public string Password {
            get {
                return this.password;
            }
        }
        
        /// <summary>
        ///     Accessor for the security type.
        /// </summary>
        public int SecurityType {
            get {
                return this.securityType;
            }
        }
        
        /// <summary>
        ///     Accessor for the Wep Key Length.
        /// </summary>
        public int WepKeyLength {
            get {
                return this.wepKeyLength;
            }
        }
        
        /// <summary>
        ///     Accessor for the Wep Key Type.
        /// </summary>
        public int WepKeyType {
            get {
                return this.wepKeyType;
            }
        }
        
        /// <summary>
        ///     Accessor for the Key To Transmit.
        /// </summary>
        public int WepKeyToTransmit {
            get {
                return this.wepKeyToTransmit;
            }
        }
        
        /// <summary>
        ///     Accessor for the Wep Key.
        /// </summary>
        public byte[] WepKey {
            // Returns the stored array itself, so callers can change its contents.
            get {
                return this.wepKey;
            }
        }
        
        /// <summary>
        ///     Accessor for the WPA protocol.
        /// </summary>
        public int WpaProtocol {
            get {
                return this.wpaProtocol;
            }
        }
        
        /// <summary>
        ///     Accessor for the Pass Phrase.
        /// </summary>
        public byte[] WpaPskPassPhrase {
            get {
                return this.wpaPskPassPhrase;
            }
        }
        
        /// <summary>
        ///     Accessor for the identity.
        /// </summary>
        public string WpaIdentity {
            get {
                return this.wpaIdentity;
            }
        }
        
        /// <summary>
        ///     Accessor for the password.
        /// </summary>
        public string WpaPassword {
            get {
                return this.wpaPassword;
            }
        }
        
        /// <summary>
        ///     Accessor for the certificate.
        /// </summary>
        public string WpaCertificate {
            get {
                return this.wpaCertificate;
            }
        }
        
        /// <summary>
        ///     Accessor for the SIM.
        /// </summary>
        public string WpaSim {
            get {
                return this.wpaSim;
            }
        }
        
        /// <summary>
        ///     Accessor for the login.
        /// </summary>
        public string WisprLogin {
            get {
                return this.wisprLogin;
            }
        }
        
        /// <summary>
        ///     Accessor for the password.
        /// </summary>
        public string WisprPassword {
            get {
                return this.wisprPassword;
            }
        }
        
        /// <summary>
        ///     Default constructor
        /// </summary>
        public WlanProfile() {
        }
        
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="securityType">SecurityType value</param>
        /// <param name="wepKeyLength">WEP key length</param>
        /// <param name="wepKeyType">WEP key type</param>
        /// <param name="wepKeyToTransmit">Wep key to transmit</param>
        /// <param name="wepKey">WEP key</param>
        /// <param name="wpaProtocol">WPA protocol</param>
        /// <param name="wpaPskPassPhrase">WPA pass phrase</param>
        /// <param name="wpaIdentity">WPA identity</param>
        /// <param name="wpaPassword">WPA password</param>
        /// <param name="wpaCertificate">WPA certificate</param>
        /// <param name="wpaSim">WPA SIM</param>
        /// <param name="wisprLogin">Wispr login</param>
        /// <param name="wisprPassword">Wispr password</param>
        public WlanProfile(int securityType, int wepKeyLength, int wepKeyType, int wepKeyToTransmit, byte[] wepKey, int wpaProtocol, byte[] wpaPskPassPhrase, string wpaIdentity, string wpaPassword, string wpaCertificate, string wpaSim, string wisprLogin, string wisprPassword) {
            this.securityType = securityType;
            this.wepKeyLength = wepKeyLength;
            this.wepKeyType = wepKeyType;
            this.wepKeyToTransmit = wepKeyToTransmit;
            this.wepKey = wepKey;
            this.wpaProtocol = wpaProtocol;
            this.wpaPskPassPhrase = wpaPskPassPhrase;
            this.wpaIdentity = wpaIdentity;
            this.wpaPassword = wpaPassword;
            this.wpaCertificate = wpaCertificate;
            this.wpaSim = wpaSim;
            this.wisprLogin = wisprLogin;
            this.wisprPassword = wisprPassword;
        }
        
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="profileName">
        ///     Name of the Profile
        ///     (required)
        /// </param>
        /// <param name="ssid">
        ///     Network name to associate.
        ///     (required)
        /// </param>
        /// <param name="infraMode">
        ///     Infrastructure or Adhoc
        ///         true - Infrastructure
        ///         false - Adhoc
        ///     (required)
        /// </param>
        /// <param name="password">Password for this profile
        ///     (required)
        /// </param>
        /// <param name="securityType">
        ///     Security type
        ///     (required)
        /// </param>
        /// <param name="wepKeyLength">Length of the WEP key
        ///     (required)
        /// </param>
        /// <param name="wepKeyType">
        /// Format of the WEP key
        ///     (required)
        /// </param>
        /// <param name="wepKeyToTransmit">Index of the key to transmit (1-4)
        ///     (required)
        /// </param>
        /// <param name="wepKey">
        ///     WEP key
        ///     (optional
        ///         default :
        ///             from 4 to 13 bytes with the wepKeyLength attribute
        ///             at zero.
        ///     )
        /// </param>
        /// <param name="wpaProtocol">
        ///     WPA protocol
        ///     (optional
        ///         default 0)
        /// </param>
        /// <param name="wpaPskPassPhrase">
        ///     WPA pass phrase to use in the case of a WPA_PSK
        ///     Authentication
        ///     (optional
        ///         default :
        ///             blob of four bytes with all bytes set to 0.
        ///     )
        /// </param>
        /// <param name="wpaIdentity">
        ///     WPA identity to use
        ///     (optional
        ///         default :
        ///             empty string.
        ///     )
        /// </param>
        /// <param name="wpaPassword">
        ///     Password
        ///     (optional
        ///         default :
        ///             empty string.
        ///     )
        /// </param>
        /// <param name="wpaCertificate">
        ///     Certificate
        ///     (optional
        ///         default :
        ///             empty string.
        ///     )
        /// </param>
        /// <param name="wpaSim">
        ///     SIM
        ///     (optional
        ///         default :
        ///             empty string.
        ///     )
        /// </param>
        /// <param name="wisprLogin">Login (for Unwired operators)</param>
        /// <param name="wisprPassword">
        ///     Password (for Unwired operators)
        ///     (optional
        ///         default :
        ///             empty string.
        ///     )
        /// </param>
        public WlanProfile(string profileName, string ssid, bool infraMode, string password, int securityType, int wepKeyLength, int wepKeyType, int wepKeyToTransmit, byte[] wepKey, int wpaProtocol, byte[] wpaPskPassPhrase, string wpaIdentity, string wpaPassword, string wpaCertificate, string wpaSim, string wisprLogin, string wisprPassword) {
            this.profileName = profileName;
            this.ssid = ssid;
            this.infraMode = infraMode;
            this.password = password;
            this.securityType = securityType;
            this.wepKeyLength = wepKeyLength;
            this.wepKeyType = wepKeyType;
            this.wepKeyToTransmit = wepKeyToTransmit;
            this.wepKey = wepKey;
            this.wpaProtocol = wpaProtocol;
            this.wpaPskPassPhrase = wpaPskPassPhrase;
            this.wpaIdentity = wpaIdentity;
            this.wpaPassword = wpaPassword;
            this.wpaCertificate = wpaCertificate;
            this.wpaSim = wpaSim;
            this.wisprLogin = wisprLogin;
            this.wisprPassword = wisprPassword;
        }
        
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="profileName">
        ///     Use this field to set or get the profile name of this hotspot.
        /// </param>
        /// <param name="password">
        ///     Use this field to set or get the password of this hotspot.
        /// </param>
        public WlanProfile(string profileName, string password) {
            this.profileName = profileName;
            this.password = password;
        }
    }
}
