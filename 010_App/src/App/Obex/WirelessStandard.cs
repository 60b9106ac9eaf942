namespace App.Obex {
    
    
    /// <summary>
    /// Wireless_None is 3, not 0, so a default-initialised value reads as Wireless_802_11_b.
    /// </summary>
    public enum WirelessStandard {
        
        /// <summary>
        /// Wireless_802_11_b = 0
        /// </summary>
        Wireless_802_11_b = 0,
        
        /// <summary>
        /// Wireless_802_11_g = 1
        /// </summary>
        Wireless_802_11_g = 1,
        
        /// <summary>
        /// Wireless_802_11_i = 2
        /// </summary>
        Wireless_802_11_i = 2,
        
        /// <summary>
        /// Wireless_None = 3
        /// </summary>
        Wireless_None = 3,
    }
}
