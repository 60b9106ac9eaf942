namespace App.Contacts.Phone {
    /// <summary>
    /// Casting an integer outside 0 to 3 yields an unnamed value rather than throwing.
    /// </summary>
    public enum SmsStatus {
        
        /// <summary>
        /// ReceivedUnread = 0
        /// </summary>
        ReceivedUnread = 0,
        
        /// <summary>
        /// ReceiveRead = 1
        /// </summary>
        ReceiveRead = 1,
        
        /// <summary>
        /// StoredUnsent = 2
        /// </summary>
        StoredUnsent = 2,
        
        /// <summary>
        /// StoredSent = 3
        /// </summary>
        StoredSent = 3,
    }
}
