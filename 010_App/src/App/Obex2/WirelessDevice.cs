namespace App.Obex2 {
    
    
    /// <summary>
    ///     This class represents a device associated with a profile.
    /// </summary>
    public class WirelessDevice {
        
        private global::ActiveSync.DeviceTransport transportType;
        
        private string serialNumber;
        
        private string name;
        
        private int deviceId;
        
        private string imsi;
        
        private global::App.Obex.WirelessStandard wirelessDeviceTypeId;
        
        /// <summary>
        /// Accessor for the device transport type
        /// </summary>
        public global::ActiveSync.DeviceTransport TransportType {
            get {
                return this.transportType;
            }
            set {
                this.transportType = value;
            }
        }
        
        /// <summary>
        /// Accessor for the device serial number
        /// </summary>
        public string SerialNumber {
            get {
                return this.serialNumber;
            }
            set {
                this.serialNumber = value;
            }
        }
        
        /// <summary>
        /// Accessor for the device name
        /// </summary>
        public string Name {
            get {
                return this.name;
            }
            set {
                this.name = value;
            }
        }
        
        /// <summary>
        /// Accessor for the device identifier
        /// </summary>
        public int DeviceId {
            get {
                return this.deviceId;
            }
            set {
                this.deviceId = value;
            }
        }
        
        /// <summary>
        ///     Accessor for the Subscriber Identifier
        /// </summary>
        public string Imsi {
            get {
                return this.imsi;
            }
            set {
                this.imsi = value;
            }
        }
        
        /// <summary>
        ///     Accessor for the WirelessDevice Type Id
        /// </summary>
        public global::App.Obex.WirelessStandard WirelessDeviceTypeId {
            get {
                return this.wirelessDeviceTypeId;
            }
            set {
                this.wirelessDeviceTypeId = value;
            }
        }

        /// <summary>
        ///     Default constructor
        /// </summary>
        public WirelessDevice() {
        }
        
        /// <summary>
        /// Constructor wirelessDeviceTypeId added
        /// </summary>
        public WirelessDevice(string name, string serialNumber, global::ActiveSync.DeviceTransport transportType, string imsi, global::App.Obex.WirelessStandard wirelessDeviceTypeId) {
            // Used for a device with no id yet: DeviceId is set to 0.
            this.name = name;
            this.serialNumber = serialNumber;
            this.transportType = transportType;
            this.deviceId = 0;
            this.imsi = imsi;
            this.wirelessDeviceTypeId = wirelessDeviceTypeId;
        }
        
        /// <summary>
        /// Constructor wirelessDeviceTypeId added
        /// </summary>
        public WirelessDevice(string name, string serialNumber, global::ActiveSync.DeviceTransport transportType, int deviceId, string imsi, global::App.Obex.WirelessStandard wirelessDeviceTypeId) {
            this.name = name;
            this.serialNumber = serialNumber;
            this.transportType = transportType;
            this.deviceId = deviceId;
            this.imsi = imsi;
            this.wirelessDeviceTypeId = wirelessDeviceTypeId;
        }
    }
}
