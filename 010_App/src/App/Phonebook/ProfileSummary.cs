namespace App.Phonebook {
    
    
    /// <summary>
    ///     This class contains the data describing a hotspot.
    /// </summary>
    public class ProfileSummary {
        
        private int profileId;
        
        private int priority;
        
        /// <summary>
        /// Kept apart from Priority; the class never derives one from the other.
        /// </summary>
        private int order;
        
        private string profileName;
        
        private string bssid;
        
        /// <summary>
        ///     Accessor for the profile identifier of the hotspot
        /// </summary>
        public int ProfileId {
            get {
                return this.profileId;
            }
        }
        
        /// <summary>Accessor for the hotspot priority</summary>
        public int Priority {
            get {
                return this.priority;
            }
        }
        
        /// <summary>Accessor for the hotspot display order</summary>
        public int Order {
            get {
                return this.order;
            }
        }
        
        /// <summary>
        ///     Accessor for the profile name.
        /// </summary>
        public string ProfileName {
            get {
                return this.profileName;
            }
        }
        
        /// <summary>
        ///         Accessor for the BSSID
        ///     </summary>
        public string Bssid {
            get {
                return this.bssid;
            }
        }
        
        /// <summary>
        ///     Default constructor
        /// </summary>
        public ProfileSummary() {
        }
        
        /// <summary>
        ///     Constructor of the class
        /// </summary>
        /// <param name="profileId">
        ///     Identifier of the profile.  This value identifies the profile used to
        ///     connect to the access point.
        /// </param>
        /// <param name="priority">
        ///     Priority of the access point.
        /// </param>
        /// <param name="order">
        ///     "sorting value" of the access point.
        /// </param>
        /// <param name="profileName">
        ///     Profile name associated to the network.
        /// </param>
        /// <param name="bssid">
        ///     Unique identifier of the access point.
        /// </param>
        public ProfileSummary(int profileId, int priority, int order, string profileName, string bssid) {
            this.profileId = profileId;
            this.priority = priority;
            this.order = order;
            this.profileName = profileName;
            this.bssid = bssid;
        }
    }
}
