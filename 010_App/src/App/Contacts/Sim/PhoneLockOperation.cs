namespace App.Contacts.Sim {
    
    
    /// <summary>
    /// Unknown is 5, so a default-initialised value reads as Disable, not Unknown.
    /// </summary>
    public enum PhoneLockOperation {
        
        /// <summary>
        /// Disable = 0
        /// </summary>
        Disable = 0,
        
        /// <summary>
        /// Enable = 1
        /// </summary>
        Enable = 1,
        
        /// <summary>
        /// QueryStatus = 2
        /// </summary>
        QueryStatus = 2,
        
        /// <summary>
        /// Registration = 3
        /// </summary>
        Registration = 3,
        
        /// <summary>
        /// Erasure = 4
        /// </summary>
        Erasure = 4,
        
        /// <summary>
        /// Unknown = 5
        /// </summary>
        Unknown = 5,
    }
}
