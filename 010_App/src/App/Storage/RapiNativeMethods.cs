using System;
using System.Runtime.InteropServices;
using System.Text;

using App.Contacts.Phone;
using App.Obex;
using CountedFields;

namespace App.Storage
{
    /// <summary>
    /// The rapi.dll calls (Remote API of ActiveSync) that reach a connected handheld: session,
    /// files, registry, system information and remote invocation. rapi.dll is a Windows host;
    /// elsewhere these calls throw DllNotFoundException and no handheld is seen.
    /// </summary>
    public static class RapiNativeMethods
    {
        private const string Rapi = "rapi.dll";

        [DllImport(Rapi)]
        public static extern int CeRapiInitEx(ref RapiInit pRapiInit);

        [DllImport(Rapi)]
        public static extern int CeRapiUninit();

        [DllImport(Rapi)]
        public static extern int CeRapiGetError();

        [DllImport(Rapi)]
        public static extern int CeGetLastError();

        [DllImport(Rapi)]
        public static extern int CeRapiInvoke([MarshalAs(UnmanagedType.LPWStr)] string pDllPath, [MarshalAs(UnmanagedType.LPWStr)] string pFunctionName,
            int cbInput, IntPtr pInput, ref int pcbOutput, out IntPtr ppOutput, IntPtr ppIRAPIStream, int dwReserved);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern int CeCreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes,
            uint dwCreationDisposition, uint dwFlagsAndAttributes, int hTemplateFile);

        [DllImport(Rapi)]
        public static extern bool CeCloseHandle(int hObject);

        [DllImport(Rapi)]
        public static extern int CeReadFile(int hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, ref uint lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport(Rapi)]
        public static extern int CeWriteFile(int hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, ref uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport(Rapi)]
        public static extern uint CeGetFileSize(int hFile, out uint lpFileSizeHigh);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern uint CeGetFileAttributes(string lpFileName);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern bool CeDeleteFile(string lpFileName);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern int CeFindFirstFile(string lpFileName, out FindFileData lpFindFileData);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern bool CeFindNextFile(int hFindFile, ref FindFileData lpFindFileData);

        [DllImport(Rapi)]
        public static extern bool CeFindClose(int hFindFile);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern int CeGetTempPath(int nBufferLength, byte[] lpBuffer);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern int CeGetSpecialFolderPath(int nFolder, int nBufferLength, byte[] lpBuffer);

        [DllImport(Rapi)]
        public static extern bool CeGetVersionEx(out DataBlock lpVersionInformation);

        [DllImport(Rapi)]
        public static extern void CeGlobalMemoryStatus(out NativeBlock lpmst);

        [DllImport(Rapi)]
        public static extern bool CeGetStoreInformation(out Devices.VersionInfo lpsi);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern int CeRegOpenKeyEx(uint hKey, string lpszSubKey, int ulOptions, int samDesired, out uint phkResult);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern int CeRegCreateKeyEx(uint hKey, string lpszSubKey, int Reserved, string lpszClass, int ulOptions, int samDesired, IntPtr lpSecurityAttributes, out uint phkResult, out int lpdwDisposition);

        [DllImport(Rapi)]
        public static extern int CeRegCloseKey(uint hKey);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern int CeRegQueryValueEx(uint hKey, string lpValueName, IntPtr lpReserved, ref int lpType, StringBuilder lpData, ref int lpcbData);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern int CeRegQueryValueEx(uint hKey, string lpValueName, IntPtr lpReserved, ref int lpType, ref int lpData, ref int lpcbData);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern int CeRegSetValueEx(uint hKey, string lpValueName, IntPtr Reserved, int dwType, StringBuilder lpData, int cbData);

        [DllImport(Rapi, CharSet = CharSet.Unicode)]
        public static extern int CeRegSetValueEx(uint hKey, string lpValueName, IntPtr Reserved, int dwType, ref int lpData, int cbData);
    }

    /// <summary>
    /// RAPIINIT: the size of the structure, then the event signalled when the connection is made
    /// and its result.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RapiInit
    {
        public int Size;
        public IntPtr ConnectionHandle;
        public int Result;
    }

    /// <summary>
    /// A 64-bit file time in two halves.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FileTime
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }

    /// <summary>
    /// CE_FIND_DATA: one file found on the handheld.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FindFileData
    {
        public uint FileAttributes;
        public FileTime CreationTime;
        public FileTime LastAccessTime;
        public FileTime LastWriteTime;
        public uint FileSizeHigh;
        public uint FileSizeLow;
        public uint Reserved;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string FileName;
    }
}
