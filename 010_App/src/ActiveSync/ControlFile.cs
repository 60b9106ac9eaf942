namespace ActiveSync {
    
    
    /// <summary>
    /// This class holds the attributes common to pools.
    /// </summary>
    public class ControlFile {
        
        private int poolId;
        
        private string label;
        
        private bool read_only;
        
        /// <summary>
        ///      Accessor for the poolId.
        /// </summary>
        public int PoolId {
            get {
                return this.poolId;
            }
        }
        
        /// <summary>
        ///      Accessor for the label.
        /// </summary>
        public string Label {
            get {
                return this.label;
            }
        }
        
        /// <summary>
        ///      Accessor for the read only flag.
        /// </summary>
        public bool ReadOnly {
            get {
                return this.read_only;
            }
        }
        
        /// <summary>
        ///     Default constructor
        /// </summary>
        public ControlFile() {
        }
        
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="poolId">Pool identifier</param>
        /// <param name="label">Label of the pool</param>
        /// <param name="readonly">Specifies if the pool is read only</param>
        public ControlFile(int poolId, string label, bool @readonly) {
            this.poolId = poolId;
            this.label = label;
            this.read_only = @readonly;
        }
    }
}
