namespace App.Obex {
    using System;
    
    
    /// <summary>
    /// Only a container for the nested enum; it holds no members of its own.
    /// </summary>
    internal static class RegistryTypes {
        
        /// <summary>
        /// The values are sequential codes, not bits, so combining them yields another member:
        /// RegSZ | RegExpandSZ is 3, which is RegBinary. RegDword and RegDwordLittleEndian share 4,
        /// and ReqQword and ReqQwordLittleEndian share 11. For a shared value, ToString may print
        /// either name, so compare by value, not by name.
        /// </summary>
        [Flags()]
        public enum RegistryValueKind2 {
            
            /// <summary>
            /// RegNone = 0
            /// </summary>
            RegNone = 0,
            
            /// <summary>
            /// RegSZ = 1
            /// </summary>
            RegSZ = 1,
            
            /// <summary>
            /// RegExpandSZ = 2
            /// </summary>
            RegExpandSZ = 2,
            
            /// <summary>
            /// RegBinary = 3
            /// </summary>
            RegBinary = 3,
            
            /// <summary>
            /// RegDword = 4
            /// </summary>
            RegDword = 4,

            /// <summary>
            /// RegDwordLittleEndian = 4
            /// </summary>
            RegDwordLittleEndian = 4,
            
            /// <summary>
            /// RegDwordBigEndian = 5
            /// </summary>
            RegDwordBigEndian = 5,
            
            /// <summary>
            /// RegLink = 6
            /// </summary>
            RegLink = 6,
            
            /// <summary>
            /// RegMultiSZ = 7
            /// </summary>
            RegMultiSZ = 7,
            
            /// <summary>
            /// RegResourceList = 8
            /// </summary>
            RegResourceList = 8,
            
            /// <summary>
            /// RegFullResourceDescriptor = 9
            /// </summary>
            RegFullResourceDescriptor = 9,
            
            /// <summary>
            /// RegResourceRequirementsList = 10
            /// </summary>
            RegResourceRequirementsList = 10,
            
            /// <summary>
            /// ReqQword = 11
            /// </summary>
            ReqQword = 11,

            /// <summary>
            /// ReqQwordLittleEndian = 11
            /// </summary>
            ReqQwordLittleEndian = 11,
        }
    }
}
