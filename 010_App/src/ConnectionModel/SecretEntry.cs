namespace ConnectionModel {
    /// <summary>
    /// Payload is an array reference, so copying the struct shares the same bytes.
    /// </summary>
    public struct SecretEntry {
        
        public string Name;
        
        public byte[] Payload;
    }
}
