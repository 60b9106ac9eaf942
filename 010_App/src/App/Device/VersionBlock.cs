namespace App.Device {
    /// <summary>
    /// Three uint fields in declared order make a 12-byte struct.
    /// </summary>
    internal struct VersionBlock {
        
        private uint major;

        private uint minor;
        
        private uint build;
    }
}
