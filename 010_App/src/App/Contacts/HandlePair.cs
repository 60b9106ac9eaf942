using System;
using System.Runtime.InteropServices;
namespace App.Contacts 
{
    /// <summary>
    /// The struct is 16 bytes in a 32-bit process and 24 bytes in a 64-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,Pack=4)]
    public struct HandlePair
    {
        public IntPtr Handle;
        public IntPtr OwnerHandle;
        public Int32 Offset;
        public Int32 Length;
    }
}
