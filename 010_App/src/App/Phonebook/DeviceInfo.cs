/*
 * Holds a device's name, model and serial number and keeps a process-wide registry of these
 * entries keyed by serial number. GetOrAdd, FindEntry, RemoveEntry and ConnectedDevices all lock
 * the same static dictionary. Callers asking for one serial number therefore share a single
 * instance.
 */
using System.Collections.Generic;
using ConnectionModel;

namespace App.Phonebook
{
    public class DeviceInfo : IDeviceConnection
    {
        private string deviceName;
        private string name;
        private string macAddress;
        private bool isConnected;

        public string DeviceName
        {
            get
            {
                return deviceName;
            }
            set
            {
                deviceName = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string MacAddress
        {
            get
            {
                return macAddress;
            }
            set
            {
                macAddress = value;
            }
        }

        /// <summary>
        /// A null land constructor.
        /// </summary>
        public DeviceInfo()
        {
            isConnected = false;
        }

        public DeviceInfo(string name, string model, string serialNumber)
        {
            // The arguments are stored crosswise: model goes to DeviceName and serialNumber to
            // MacAddress, which is also the key GetOrAdd uses.
            this.deviceName = model;
            this.Name = name;
            this.MacAddress = serialNumber;
        }

        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
        }

        public void Disconnect()
        {
            // Only DeviceName is cleared; the registry entry and IsConnected are left unchanged.
            deviceName = null;
        }

        private static Dictionary<string, DeviceInfo> entries = new Dictionary<string, DeviceInfo>();

        public static DeviceInfo GetOrAdd(string name, string model, string serialNumber)
        {
            DeviceInfo nld;
            lock (entries)
            {
                // An existing entry is returned as it is, so a name and model passed on later
                // calls are ignored. A null serial number makes the dictionary throw
                // ArgumentNullException.
                if (entries.ContainsKey(serialNumber))
                {
                    nld = entries[serialNumber];
                }
                else
                {
                    nld = new DeviceInfo(name, model, serialNumber);
                    entries.Add(serialNumber, nld);
                }
            }
            return nld;
        }

        public static void RemoveEntry(string iSerialNumber)
        {
            DeviceInfo nle;

            lock (entries)
            {
                // An unknown serial number is ignored.
                if (entries.TryGetValue(iSerialNumber, out nle) && nle != null)
                {
                    entries.Remove(iSerialNumber);
                }
            }
        }

        public static DeviceInfo FindEntry(string iSerialNumber)
        {
            DeviceInfo nld = null;

            lock (entries)
            {
                if (entries.ContainsKey(iSerialNumber))
                {
                    nld = entries[iSerialNumber];
                }
            }

            return nld;
        }

        public static DeviceInfo[] ConnectedDevices
        {
            get
            {
                // Returns a copy of every registered entry, whatever its IsConnected value.
                // Callers can iterate the copy without holding the lock.
                List<DeviceInfo> list = new List<DeviceInfo>();

                lock (entries)
                {
                    foreach (DeviceInfo device in entries.Values)
                    {
                        list.Add(device);
                    }
                }

                return list.ToArray();
            }
        }
    }
}
