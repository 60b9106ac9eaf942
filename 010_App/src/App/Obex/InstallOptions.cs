namespace App.Obex {
    using System;
    
    
    internal static class InstallOptions {
        
        /// <summary>
        /// Force is the only bit defined; a value of zero means no flag is set.
        /// </summary>
        [Flags()]
        public enum InstallFlags {
            
            /// <summary>
            /// Force = 1
            /// </summary>
            InstallFlagForce = 1,
        }
    }
}
