using System;
using System.Runtime.InteropServices;

namespace App.Modem
{
    /// <summary>
    /// kernel32 calls that load a library at run time and find its functions (a Windows host
    /// API; elsewhere LoadLibrary throws DllNotFoundException), and the names of file types.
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

        /// <summary>
        /// The name of a file's type as the viewer shows it. The Windows shell's names of
        /// registered types are not on this host: every type gets the name the shell gives a type
        /// that no program registered, its extension in capitals and "File" ("WAV File").
        /// </summary>
        public static string GetName(string fileName)
        {
            string extension = System.IO.Path.GetExtension(fileName).TrimStart('.').ToUpperInvariant();
            return extension.Length == 0 ? "File" : extension + " File";
        }
    }
}
