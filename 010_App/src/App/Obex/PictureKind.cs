namespace App.Obex {
    
    
    /// <summary>
    /// Picture and Avatar are bits 24 and 25: 16777216 and 33554432.
    /// </summary>
    public enum PictureKind {
        
        /// <summary>
        /// None = 0
        /// </summary>
        None = 0,
        
        /// <summary>
        /// Picture = 1 &lt;&lt; 24
        /// </summary>
        Picture = 16777216,
        
        /// <summary>
        /// Avatar = 1 &lt;&lt; 25
        /// </summary>
        Avatar = 33554432,
    }
}
