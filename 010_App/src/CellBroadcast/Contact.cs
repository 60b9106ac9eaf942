namespace CellBroadcast {
    
    
    /// <summary>
    /// All properties are read-write, Id included, so implementers decide whether changing Id is
    /// allowed. Number and AdditionalNumber are separate strings, and nothing here ties them to a
    /// format.
    /// </summary>
    public interface Contact {
        
        /// <summary>
        /// Name
        /// </summary>
        string Name
        {
            get;
            set;
        }
        
        /// <summary>
        /// Number
        /// </summary>
        string Number
        {
            get;
            set;
        }
        
        /// <summary>
        /// AdditionalNumber
        /// </summary>
        string AdditionalNumber
        {
            get;
            set;
        }
        
        /// <summary>
        /// Text
        /// </summary>
        string Text
        {
            get;
            set;
        }
        
        /// <summary>
        /// Group
        /// </summary>
        string Group
        {
            get;
            set;
        }
        
        /// <summary>
        /// Email
        /// </summary>
        string Email
        {
            get;
            set;
        }
        
        /// <summary>
        /// Hidden
        /// </summary>
        bool Hidden
        {
            get;
            set;
        }
        
        /// <summary>
        /// Id
        /// </summary>
        int Id
        {
            get;
            set;
        }
    }
}
