namespace CellBroadcast {
    /// <summary>
    /// Hex literals whose decimal values match the names: 0x182 is 386, 0x24a is 586 and 0x21d8 is
    /// 8664.
    /// </summary>
    public enum ProcessorType : uint {
        /// <summary>
        /// PROCESSOR_INTEL_386 = 386
        /// </summary>
        PROCESSOR_INTEL_386 = 0x182,
        
        /// <summary>
        /// PROCESSOR_INTEL_486 = 486
        /// </summary>
        PROCESSOR_INTEL_486 = 0x1e6,
        
        /// <summary>
        /// PROCESSOR_INTEL_PENTIUM = 586
        /// </summary>
        PROCESSOR_INTEL_PENTIUM = 0x24a,
        
        /// <summary>
        /// PROCESSOR_INTEL_IA64 = 2200
        /// </summary>
        PROCESSOR_INTEL_IA64 = 0x898,
        
        /// <summary>
        /// PROCESSOR_AMD_X8664 = 8664
        /// </summary>
        PROCESSOR_AMD_X8664 = 0x21d8,
    }
}
