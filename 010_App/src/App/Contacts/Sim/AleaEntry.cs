namespace App.Contacts.Sim {
    
    
    /// <summary>
    /// Pairs a raw Pdu byte array with its MessageFolder location.
    /// </summary>
    public interface AleaEntry {
        
        /// <summary>
        /// Location
        /// </summary>
        global::AutoClickHazardousDevice.MessageFolder Location
        {
            get;
        }
        
        /// <summary>
        /// Pdu
        /// </summary>
        byte[] Pdu
        {
            get;
        }
    }
}
