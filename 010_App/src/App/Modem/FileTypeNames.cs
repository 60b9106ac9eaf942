using System;
using System.Runtime.InteropServices;

namespace App.Modem
{
    /// <summary>
    /// kernel32 calls that load a library at run time and find its functions (a Windows host
    /// API; elsewhere LoadLibrary throws DllNotFoundException).
    /// </summary>
    internal static class FileTypeNames
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FreeLibrary(IntPtr hModule);
    }
}
