namespace App.Contacts.Phone {
    /// <summary>
    /// Unknown is 2, so a default-initialised value reads as MobileOriginated, not Unknown.
    /// </summary>
    public enum SmsDirection {
        
        /// <summary>
        /// MobileOriginated = 0
        /// </summary>
        MobileOriginated = 0,
        
        /// <summary>
        /// MobileTerminated = 1
        /// </summary>
        MobileTerminated = 1,
        
        /// <summary>
        /// Unknown = 2
        /// </summary>
        Unknown = 2,
    }
}
