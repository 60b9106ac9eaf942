namespace App.Contacts.Sim {
    /// <summary>
    /// Both 1 (home) and 5 (roaming) mean registered, so a test such as value &lt;= 1 misses
    /// roaming.
    /// </summary>
    public enum NetworkRegistrationState {
        
        /// <summary>
        /// NotRegistered = 0
        /// </summary>
        NotRegistered = 0,
        
        /// <summary>
        /// RegisteredHomeNetwork = 1
        /// </summary>
        RegisteredHomeNetwork = 1,
        
        /// <summary>
        /// NotRegisteredSearching = 2
        /// </summary>
        NotRegisteredSearching = 2,
        
        /// <summary>
        /// RegistrationDenied = 3
        /// </summary>
        RegistrationDenied = 3,
        
        /// <summary>
        /// Unknown = 4
        /// </summary>
        Unknown = 4,
        
        /// <summary>
        /// RegisteredRoaming = 5
        /// </summary>
        RegisteredRoaming = 5,
    }
}
