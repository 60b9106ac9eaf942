using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ActiveSync
{
    /// <summary>
    /// kernel32 and setupapi calls used to open devices, send them control codes and list the
    /// devices of a class.
    /// </summary>
    public static partial class NativeMethods
    {
        [Flags]
        public enum DesiredAccess : uint
        {
            GENERIC_READ = 0x80000000,
            GENERIC_WRITE = 0x40000000
        }

        /// <summary>
        /// FILE_ACTION_MODIFIED is the value 3: shared for reading and writing.
        /// </summary>
        [Flags]
        public enum ShareMode : uint
        {
            NONE = 0x0,
            FILE_SHARE_READ = 0x1,
            FILE_SHARE_WRITE = 0x2,
            FILE_ACTION_MODIFIED = 0x3
        }

        public enum CreationDisposition : uint
        {
            OPEN_EXISTING = 3
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SpDevinfoData
        {
            public int CbSize;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr CreateFile(string lpFileName, DesiredAccess dwDesiredAccess, ShareMode dwShareMode,
            IntPtr lpSecurityAttributes, CreationDisposition dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize,
            IntPtr lpOutBuffer, uint nOutBufferSize, ref uint lpBytesReturned, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, IntPtr Enumerator, IntPtr hwndParent, uint Flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, uint MemberIndex, ref SpDevinfoData DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetupDiGetDeviceInstanceId(IntPtr DeviceInfoSet, ref SpDevinfoData DeviceInfoData,
            StringBuilder DeviceInstanceId, uint DeviceInstanceIdSize, ref int RequiredSize);
    }

    /// <summary>
    /// The kernel32 calls that open a volume, send it a control code and close it: CreateFile,
    /// DeviceIoControl and CloseHandle.
    /// </summary>
    public static partial class EjectNativeMethods
    {
        [Flags]
        public enum DesiredAccess : uint
        {
            GENERIC_READ = 0x80000000,
            GENERIC_WRITE = 0x40000000
        }

        /// <summary>
        /// Share mode; FILE_ACTION_MODIFIED is the value 3, shared for reading and writing.
        /// </summary>
        [Flags]
        public enum ShareMode : uint
        {
            FILE_ACTION_MODIFIED = 0x3
        }

        public enum CreationDisposition : uint
        {
            OPEN_EXISTING = 3
        }

        public enum IoControlCode : uint
        {
            IOCTL_STORAGE_EJECT_MEDIA = 0x2D4808
        }

        [DllImport("kernel32.dll", EntryPoint = "CreateFile", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr CreateFile(string lpFileName, DesiredAccess dwDesiredAccess, ShareMode dwShareMode,
            IntPtr lpSecurityAttributes, CreationDisposition dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeviceIoControl(IntPtr hDevice, IoControlCode dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize,
            IntPtr lpOutBuffer, uint nOutBufferSize, ref uint lpBytesReturned, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseHandle(IntPtr hObject);
    }
}
