// Stand-in for Windows Telephony (tapi32.dll), at the seam the TAPI monitor already has: a
// TapiProviderBase besides WinTapiService, created by the program as "WPII-TAPI-Component" through
// its class-factory table where Windows is not there. Each modem port (RAS capable) of the phones
// that the device catalog has found is a data-modem line of the Unimodem provider, whose device
// class "comm/datamodem/portname" gives the COM port, and whose modem driver key (the line's
// device-specific field) holds the modem's UserInit string in the registry.
using System;
using System.Collections;
using Microsoft.Win32;

using App.Contacts;
using App.Contacts.Phone;
using App.Hotspots;
using AutoClickHazardousDevice;
using CountedFields;

namespace TapiStandIn
{
    /// <summary>
    /// The TAPI provider: its lines are read again at each Initialize.
    /// </summary>
    internal class TapiProvider : TapiProviderBase
    {
        /// <summary>
        /// Registry key of the modem drivers (the Modem device class).
        /// </summary>
        internal const string ModemClassKey = @"SYSTEM\CurrentControlSet\Control\Class\{4D36E96D-E325-11CE-BFC1-08002BE10318}";

        private Hashtable lines = new Hashtable();

        public override TapiError Initialize()
        {
            Hashtable found = new Hashtable();
            uint id = 0;
            foreach (DeviceCatalog.Device2 device in DeviceCatalog.Devices)
            {
                foreach (DeviceCatalog.Port port in device.Ports)
                {
                    if ((port.Features & DeviceCatalog.PortFeatures.RAS) == 0)
                    {
                        continue;
                    }
                    ModemLine line = new ModemLine(id++, device, port);
                    found[TapiTextHelper.BuildLineKey(line)] = line;
                }
            }
            lines = found;
            return TapiError.Ok;
        }

        public override TapiError Shutdown()
        {
            return TapiError.Ok;
        }

        public override TapiError ReleaseCall(IntPtr callHandle)
        {
            return TapiError.Ok;
        }

        public override void Dispose()
        {
            lines = new Hashtable();
        }

        public override uint NumberDevices
        {
            get { return (uint)lines.Count; }
        }

        public override Hashtable Lines
        {
            get { return lines; }
        }
    }

    /// <summary>
    /// The data-modem line of one modem port.
    /// </summary>
    internal class ModemLine : LineBase
    {
        private readonly uint id;
        private readonly string name;
        private readonly string portName;
        private readonly int speed;
        private readonly string driverKey;
        private bool valid = true;

        public ModemLine(uint iId, DeviceCatalog.Device2 iDevice, DeviceCatalog.Port iPort)
        {
            id = iId;
            name = iDevice.Manufacturer + " " + iDevice.Model + " Modem";
            // "\\.\COM5" is COM5 for TAPI.
            portName = iPort.Name.StartsWith(@"\\.\") ? iPort.Name.Substring(4) : iPort.Name;
            speed = iPort.Speed > 0 ? iPort.Speed : 115200;
            // The modem's driver key, as the modem installation leaves it, with the UserInit
            // value the line's extra initialization commands go to.
            driverKey = TapiProvider.ModemClassKey + @"\" + iId.ToString("0000");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(driverKey))
            {
                if (key.GetValue("UserInit") == null)
                {
                    key.SetValue("UserInit", "");
                }
                key.SetValue("FriendlyName", name);
                key.SetValue("AttachedTo", portName);
            }
        }

        public override TapiError ReadDeviceCaps()
        {
            return TapiError.Ok;
        }

        public override TapiError GetDeviceId(uint address, IntPtr callHandle, string deviceClass, out string deviceIdInfo)
        {
            deviceIdInfo = null;
            if (deviceClass != "comm/datamodem/portname")
            {
                return TapiError.Invaldeviceclass;
            }
            deviceIdInfo = portName;
            return TapiError.Ok;
        }

        public override TapiError NegotiateExtVersion()
        {
            return TapiError.Ok;
        }

        public override TapiError NegotiateApiVersion()
        {
            return TapiError.Ok;
        }

        public override TapiError Open(OwnershipMode priv, MediaMode mode)
        {
            return TapiError.Ok;
        }

        public override TapiError Close()
        {
            return TapiError.Ok;
        }

        public override TapiError ShowConfigDialog(IntPtr owner)
        {
            return TapiError.Ok;
        }

        public override bool SupportsVoice()
        {
            return true;
        }

        public override bool SupportsData()
        {
            return true;
        }

        /// <summary>
        /// Calls are placed by RAS on the modem port, not through the line.
        /// </summary>
        public override int MakeCall(string dialNumber, out IntPtr callHandle)
        {
            callHandle = IntPtr.Zero;
            return unchecked((int)TapiError.Operationunavail);
        }

        public override uint PermanentLineId
        {
            get { return id; }
        }

        public override string ProviderInfo
        {
            get { return "Unimodem"; }
        }

        public override string SwitchInfo
        {
            get { return ""; }
        }

        public override string LineName
        {
            get { return name; }
        }

        public override uint NumAddresses
        {
            get { return 1; }
        }

        public override BearerMode BearerModes
        {
            get { return BearerMode.Voice | BearerMode.Data; }
        }

        public override uint MaxRate
        {
            get { return (uint)speed; }
        }

        public override MediaMode MediaModes
        {
            get { return MediaMode.Datamodem | MediaMode.Interactivevoice; }
        }

        public override PhoneFeature Features
        {
            get { return 0; }
        }

        public override IntPtr TapiApp
        {
            get { return IntPtr.Zero; }
        }

        public override uint TapiNegotiatedVer
        {
            get { return 0x00020000; }
        }

        public override string DevSpecificField
        {
            get { return driverKey; }
        }

        public override bool LineValid
        {
            get { return valid; }
            set { valid = value; }
        }
    }
}
