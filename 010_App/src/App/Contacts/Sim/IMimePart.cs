namespace App.Contacts.Sim {
    /// <summary>
    /// Params and Fields are separate arrays of name-value pairs, and each entry reads as a string,
    /// int or bytes.
    /// </summary>
    public interface IMimePart {
        string Serialize(string iIndent);

        IMimeValue GetParameter(string iName);
        
        IMimeValue GetFieldValue(string iName);
        
        /// <summary>
        /// Returns a MimeBodyPart, not IMimePart, so chained calls continue on that type.
        /// </summary>
        global::App.Device.MimeBodyPart AddField(string iFieldName, string iFieldValue);
        
        /// <summary>
        /// IsMultiPart
        /// </summary>
        bool IsMultiPart
        {
            get;
        }
        
        /// <summary>
        /// Value
        /// </summary>
        byte[] Value
        {
            get;
        }
        
        /// <summary>
        /// MimeType
        /// </summary>
        string MimeType
        {
            get;
        }
        
        /// <summary>
        /// Params
        /// </summary>
        global::App.Contacts.INameValuePair[] Params
        {
            get;
        }
        
        /// <summary>
        /// Fields
        /// </summary>
        global::App.Contacts.INameValuePair[] Fields
        {
            get;
        }
        
        /// <summary>
        /// Parts
        /// </summary>
        global::App.Device.MimeBodyPart[] Parts
        {
            get;
        }
    }
}
