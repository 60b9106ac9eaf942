using System.Runtime.InteropServices;
using System;
namespace App.Device 
{
    /// <summary>
    /// Explicit offsets: Header fills bytes 0 to 11, Function starts at 12 and Context at 16.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct ServiceTableEntry
    {
        [FieldOffset(0)]
        public global::App.Ndis.HandleRecord Header;
        [FieldOffset(12)]
        public IntPtr Function;
        [FieldOffset(16)]
        public IntPtr Context;
    }
}
