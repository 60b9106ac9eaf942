using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ActiveSync
{
    /// <summary>
    /// The setupapi and cfgmgr32 calls EjectModeSwitcher ejects a phone's CD-ROM with: the USB
    /// devices present, their ids, and the eject request. Windows host calls; elsewhere the device
    /// list stands in for a host without Windows devices: it is empty, so nothing is ejected.
    /// </summary>
    public static partial class EjectNativeMethods
    {
        /// <summary>
        /// SP_DEVINFO_DATA: A is the size of the structure, a the device instance.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SpDevInfoData
        {
            public int A;
            public Guid ClassGuid;
            public uint a;
            public IntPtr Reserved;
        }

        /// <summary>
        /// The handle of the empty device list where setupapi is not there.
        /// </summary>
        private static readonly IntPtr EmptyDeviceInfoSet = new IntPtr(1);

        private static bool HasSetupApi
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevs", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, IntPtr Enumerator, IntPtr hwndParent, int Flags);

        [DllImport("setupapi.dll", EntryPoint = "SetupDiEnumDeviceInfo", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, uint MemberIndex, ref SpDevInfoData DeviceInfoData);

        [DllImport("setupapi.dll", EntryPoint = "SetupDiDestroyDeviceInfoList", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        public static IntPtr GetClassDevs(ref Guid ClassGuid, IntPtr Enumerator, IntPtr hwndParent, int Flags)
        {
            return HasSetupApi ? SetupDiGetClassDevs(ref ClassGuid, Enumerator, hwndParent, Flags) : EmptyDeviceInfoSet;
        }

        public static bool EnumDeviceInfo(IntPtr DeviceInfoSet, uint MemberIndex, ref SpDevInfoData DeviceInfoData)
        {
            return HasSetupApi && SetupDiEnumDeviceInfo(DeviceInfoSet, MemberIndex, ref DeviceInfoData);
        }

        public static bool DestroyDeviceInfoList(IntPtr DeviceInfoSet)
        {
            return !HasSetupApi || SetupDiDestroyDeviceInfoList(DeviceInfoSet);
        }

        [DllImport("cfgmgr32.dll", EntryPoint = "CM_Get_Device_ID_Size")]
        public static extern int GetDeviceIdSize(out uint pulLen, uint dnDevInst, int ulFlags);

        [DllImport("cfgmgr32.dll", EntryPoint = "CM_Get_Device_ID", CharSet = CharSet.Auto)]
        public static extern int GetDeviceId(uint dnDevInst, StringBuilder Buffer, uint BufferLen, int ulFlags);

        [DllImport("cfgmgr32.dll", EntryPoint = "CM_Request_Device_Eject", CharSet = CharSet.Auto)]
        public static extern int RequestDeviceEject(uint dnDevInst, ref App.SetupApi.PnpVetoType pVetoType, StringBuilder pszVetoName, uint ulNameLength, int ulFlags);
    }
}
