namespace ConnectionModel {
    /// <summary>
    /// Two uint fields, size then value, make an 8-byte struct.
    /// </summary>
    internal struct ValueBlock {
        
        private uint size;
        
        private uint value;
    }
}
