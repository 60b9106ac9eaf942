namespace App.VCardMessaging {
    
    
    /// <summary>
    /// Numbering starts at 16, so these values are not zero-based indexes.
    /// </summary>
    internal enum MessageField {
        MSG_TYPE = 16,
        MSG_TO = 17,
        MSG_CC = 18,
        MSG_SUBJECT = 19,
        MSG_CONTENT = 20,
        MSG_SMIL = 21,
        MSG_CLASS = 22,
        MSG_ACK = 23,
        MSG_ATTACH = 24,
    }
}
