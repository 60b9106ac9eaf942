namespace ConnectionModel {
    
    
    /// <summary>
    /// Values are 0 and 2 while 1 has no name, so validate integer casts.
    /// </summary>
    public enum Direction {
        
        /// <summary>
        /// Receive = 0
        /// </summary>
        Receive = 0,
        
        /// <summary>
        /// Send = 2
        /// </summary>
        Send = 2,
    }
}
