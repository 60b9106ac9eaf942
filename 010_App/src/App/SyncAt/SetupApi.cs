using System;

namespace App
{
    /// <summary>
    /// Device classes and values of the Windows setup API (setupapi, cfgmgr32) that the device
    /// scanners and mode switchers pass to it.
    /// </summary>
    public static class SetupApi
    {
        /// <summary>
        /// Interface classes the device lists are asked for (passed by reference).
        /// </summary>
        public static class DeviceSetupClass
        {
            /// <summary>
            /// USB devices.
            /// </summary>
            public static Guid UsbDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

            /// <summary>
            /// Disks, as Windows Vista and later list the disks of mass-storage phones.
            /// </summary>
            public static Guid RawInterfaceClassVista = new Guid("53F56307-B6BF-11D0-94F2-00A0C91EFB8B");

            /// <summary>
            /// Volumes, as earlier Windows lists them.
            /// </summary>
            public static Guid RawInterfaceClassLegacy = new Guid("53F5630D-B6BF-11D0-94F2-00A0C91EFB8B");
        }

        /// <summary>
        /// Why Windows refused to remove a device (CM_Request_Device_Eject).
        /// </summary>
        public enum PnpVetoType
        {
            PNP_VetoTypeUnknown = 0,
            PNP_VetoUnknow = PNP_VetoTypeUnknown,
            PNP_VetoLegacyDevice = 1,
            PNP_VetoPendingClose = 2,
            PNP_VetoWindowsApp = 3,
            PNP_VetoWindowsService = 4,
            PNP_VetoOutstandingOpen = 5,
            PNP_VetoDevice = 6,
            PNP_VetoDriver = 7,
            PNP_VetoIllegalDeviceRequest = 8,
            PNP_VetoInsufficientPower = 9,
            PNP_VetoNonDisableable = 10,
            PNP_VetoLegacyDriver = 11,
            PNP_VetoInsufficientRights = 12
        }
    }
}
