namespace CellBroadcast {
    using System.Runtime.InteropServices;
    using System;
    
    
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
    public struct FileInfoStruct {
        
        public IntPtr Handle;
        
        public IntPtr OwnerHandle;
        
        public uint Size;
        
        /// <summary>
        /// These are inline Unicode buffers. At most 259 and 79 characters survive, because one
        /// slot holds the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
        public string FullPath;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=80)]
        public string ShortName;
    }
}
