namespace l
{
    using System;

    /// <summary>
    /// Base of the field capability tables: the kinds a list field (phone number, address, web
    /// page...) can take in a store.
    /// </summary>
    public class CapabilityBase
    {
        /// <summary>
        /// Kinds of list entries; several kinds combine into a mask.
        /// </summary>
        [Flags]
        public enum FieldKind
        {
            NONE = 0,
            TEL_INT_HOME = 0x0001,
            TEL_INT_BUS = 0x0002,
            TEL_INT_MOBILE = 0x0004,
            TEL_INT_FAX = 0x0008,
            TEL_INT_FAX_BUS = 0x0010,
            TEL_INT_OTHER = 0x0020,
            ADDR_NONE = 0x0100,
            ADDR_PERS = 0x0200,
            ADDR_BUS = 0x0400
        }
    }
}
