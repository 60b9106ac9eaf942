using System.Runtime.InteropServices;
using System;
namespace App.Device 
{
    /// <summary>
    /// Sequential layout: Header fills bytes 0 to 11, Function starts at the next pointer
    /// boundary (12 in a 32-bit process, 16 in a 64-bit one) and Context follows it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct ServiceTableEntry
    {
        public global::App.Ndis.HandleRecord Header;
        public IntPtr Function;
        public IntPtr Context;
    }
}
