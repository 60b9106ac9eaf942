namespace App.Contacts.Sim {
    
    
    /// <summary>
    /// Special is ReadOnly | System, which is 3, so a test for Special needs both bits set.
    /// </summary>
    [global::System.Flags()]
    public enum FileFlags {
        
        /// <summary>
        /// None = 0
        /// </summary>
        None = 0,
        
        /// <summary>
        /// ReadOnly = 1
        /// </summary>
        ReadOnly = 1,
        
        /// <summary>
        /// System = 2
        /// </summary>
        System = 2,
        
        /// <summary>
        /// Special = ReadOnly | System
        /// </summary>
        Special = 3,
    }
}
