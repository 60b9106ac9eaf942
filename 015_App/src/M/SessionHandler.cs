namespace M
{
    using System;
    using System.Collections.Generic;
    using App.Contacts;

    /// <summary>
    /// The engine's view of device discovery: the devices and ports found by the discovery of 010
    /// (App.Contacts.DeviceCatalog, over serialportLib), and its suspend and resume calls.
    /// </summary>
    public class SessionHandler
    {
        #region Types

        /// <summary>
        /// What a channel is opened for, as the port features of DeviceCatalog: a usage is
        /// available when every one of its bits is.
        /// </summary>
        [Flags]
        public enum ChannelUsageType
        {
            None = 0,
            RAS = (int)DeviceCatalog.PortFeatures.RAS,
            ContainerFileSystem = (int)DeviceCatalog.PortFeatures.Files,
            VCards = (int)DeviceCatalog.PortFeatures.VCards,
            STK = (int)DeviceCatalog.PortFeatures.ATCmds,
            CMUX = (int)DeviceCatalog.PortFeatures.ATCmds,
            CallCenter = (int)DeviceCatalog.PortFeatures.ATCmds,
            PropertyManager = (int)DeviceCatalog.PortFeatures.ATCmds,
            Contacts = (int)DeviceCatalog.PortFeatures.ATCmds,
            Sms = (int)DeviceCatalog.PortFeatures.ATCmds,
            PIMEvent = (int)DeviceCatalog.PortFeatures.VEvents,
            PIMTask = (int)DeviceCatalog.PortFeatures.VTodos,
            Messages = (int)DeviceCatalog.PortFeatures.VMessages,
            Ndis = (int)DeviceCatalog.PortFeatures.Ndis,
            FirmwareUpgrade = (int)DeviceCatalog.PortFeatures.FirmwareUpgrade,
            SyncML = (int)DeviceCatalog.PortFeatures.SyncML,
            IMRC = (int)DeviceCatalog.PortFeatures.IMRC
        }

        /// <summary>
        /// How a port reaches the device, as DeviceCatalog.TransportKind; the network kinds are
        /// the wired and wireless interfaces of the connection manager.
        /// </summary>
        public enum TransportKind
        {
            Undefined = (int)DeviceCatalog.TransportKind.Unknown,
            Serial = (int)DeviceCatalog.TransportKind.Serial,
            Usb = (int)DeviceCatalog.TransportKind.Usb,
            BluetoothMS = (int)DeviceCatalog.TransportKind.BluetoothMS,
            BluetoothWidcomm = (int)DeviceCatalog.TransportKind.BluetoothWidcomm,
            BluetoothToshiba = (int)DeviceCatalog.TransportKind.BluetoothToshiba,
            IrDA = (int)DeviceCatalog.TransportKind.IrDA,
            PCMCIA = (int)DeviceCatalog.TransportKind.PCMCIA,
            Raw = (int)DeviceCatalog.TransportKind.Raw,
            BTSocket = (int)DeviceCatalog.TransportKind.BTSocket,
            BTFtpWidcomm = (int)DeviceCatalog.TransportKind.BTFtpWidcomm,
            UsbMassStorage = (int)DeviceCatalog.TransportKind.UsbMassStorage,
            Rapi = (int)DeviceCatalog.TransportKind.Rapi,
            NetworkWireless = (int)DeviceCatalog.TransportKind.Wifi,
            NetworkWired = (int)DeviceCatalog.TransportKind.Lan
        }

        /// <summary>
        /// Discovery settings of a product, as DeviceCatalog.DiscoveryConfiguration.
        /// </summary>
        [Flags]
        public enum DiscoveryMode : uint
        {
            None = (uint)DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_None,
            QuickDetection = (uint)DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_QuickDetection,
            ModemDetection = (uint)DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_ModemDetection,
            ComPortDetection = (uint)DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_ComPortDetection,
            BluetoothPortChecking = (uint)DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_BluetoothPortChecking,
            ATPortChecking = (uint)DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_ATPortChecking,
            ObexPortChecking = (uint)DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_ObexPortChecking,
            EnableUnknownPorts = (uint)DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_EnableUnknownPorts,
            All = (uint)DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_All
        }

        /// <summary>
        /// A discovered device.
        /// </summary>
        public class DeviceInfo
        {
            private readonly DeviceCatalog.Device2 device;

            public DeviceInfo(DeviceCatalog.Device2 iDevice)
            {
                device = iDevice;
            }

            public DeviceCatalog.Device2 Device
            {
                get { return device; }
            }

            public string GetManufacturer()
            {
                return device.Manufacturer;
            }

            public string GetModel()
            {
                return device.Model;
            }

            public string GetSerialNumber()
            {
                return device.SerialNumber;
            }

            public string GetSimNumber()
            {
                return device.SimNumber;
            }

            /// <summary>
            /// Suffix added to the manufacturer when the driver file is searched (the interface of
            /// some devices); empty for most.
            /// </summary>
            public string GetInterfaceGuid()
            {
                return device.ManufacturerExtensionForDriverSearch ?? "";
            }

            public int GetPortCount()
            {
                return device.PortCount;
            }

            /// <summary>
            /// Number of ports the device must expose before it is used.
            /// </summary>
            public int GetRequiredPortCount()
            {
                return device.MinPortCount;
            }

            public PortInfo[] GetPorts()
            {
                List<PortInfo> r = new List<PortInfo>();
                foreach (DeviceCatalog.Port p in device.Ports)
                {
                    r.Add(new PortInfo(p));
                }
                return r.ToArray();
            }

            public override string ToString()
            {
                return device.ToString();
            }
        }

        /// <summary>
        /// A port of a discovered device.
        /// </summary>
        public class PortInfo
        {
            private readonly DeviceCatalog.Port port;

            public PortInfo(DeviceCatalog.Port iPort)
            {
                port = iPort;
            }

            public DeviceCatalog.Port Port
            {
                get { return port; }
            }

            public string GetPortName()
            {
                return port.Name;
            }

            public TransportKind GetTransport()
            {
                return (TransportKind)port.Transport;
            }

            public ChannelUsageType GetFeatures()
            {
                return (ChannelUsageType)port.Features;
            }

            public override string ToString()
            {
                return port.ToString();
            }
        }

        #endregion

        #region Devices

        /// <summary>
        /// True when the device list changed since the tag was taken; the tag is updated.
        /// </summary>
        public static bool CheckDevicesChanged(ref int ioTag)
        {
            EnsureStarted();
            return DeviceCatalog.HasChangesSince(ref ioTag);
        }

        public static DeviceInfo[] GetDevices()
        {
            EnsureStarted();
            List<DeviceInfo> r = new List<DeviceInfo>();
            foreach (DeviceCatalog.Device2 d in DeviceCatalog.Devices)
            {
                r.Add(new DeviceInfo(d));
            }
            return r.ToArray();
        }

        /// <summary>
        /// The device of that serial number, or null when it is not connected.
        /// </summary>
        public static DeviceInfo GetDevice(string iSerialNumber)
        {
            EnsureStarted();
            DeviceCatalog.Device2 d = DeviceCatalog.FindDevice(iSerialNumber);
            return d == null ? null : new DeviceInfo(d);
        }

        /// <summary>
        /// Starts the discovery with the product's settings (iTimeout in ms between scans).
        /// </summary>
        public static void Start(int iTimeout, DiscoveryMode iMode)
        {
            DeviceCatalog.Start(iTimeout, false, (DeviceCatalog.DiscoveryConfiguration)iMode);
        }

        public static void Stop()
        {
            DeviceCatalog.Stop();
        }

        private static bool started;

        /// <summary>
        /// The discovery runs from the first time the engine looks at the devices, with the
        /// loaded product's settings (DiscoveryTimeout, MassStorageDiscovery,
        /// DiscoveryConfiguration), until the process ends.
        /// </summary>
        private static void EnsureStarted()
        {
            lock (typeof(SessionHandler))
            {
                if (!started)
                {
                    started = true;
                    DeviceCatalog.Start(App.CallHistory.ProductSettings.DiscoveryTimeout, App.CallHistory.ProductSettings.MassStorageDiscovery, (DeviceCatalog.DiscoveryConfiguration)App.CallHistory.ProductSettings.DiscoveryConfiguration);
                }
            }
        }

        #endregion

        #region Suspend and resume

        /// <summary>
        /// Suspends the discovery and, with iDisableCom, the use of the ports, waiting at most
        /// iMaxWait ms for the ports to be released. Each call is balanced by Resume.
        /// </summary>
        public static void Suspend(bool iDisableCom, int iMaxWait)
        {
            DeviceCatalog.Suspend(iDisableCom, iMaxWait);
        }

        /// <summary>
        /// Ends a suspension started by Suspend.
        /// </summary>
        public static void Resume()
        {
            if (DeviceCatalog.GetSuspendCount() > 0)
            {
                DeviceCatalog.Resume();
            }
        }

        /// <summary>
        /// The system goes to sleep.
        /// </summary>
        public static void OnPowerSuspend()
        {
            DeviceCatalog.PowerSuspend();
        }

        /// <summary>
        /// The system woke up.
        /// </summary>
        public static void OnPowerResume()
        {
            DeviceCatalog.PowerResume();
        }

        /// <summary>
        /// Gives the ports of the devices to the program alone (iAllowed false) while it talks to
        /// the network side of a phone; true when this call took them, so the caller then calls
        /// ResetTelephonyAccessMode.
        /// </summary>
        public static bool SetTelephonyAccessMode(bool iAllowed, int iMaxWait)
        {
            if (iAllowed)
            {
                return false;
            }
            return DeviceCatalog.Suspend(true, iMaxWait);
        }

        public static void ResetTelephonyAccessMode()
        {
            Resume();
        }

        #endregion
    }
}
