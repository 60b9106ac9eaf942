namespace App.Modem
{
    using System.ComponentModel;

    /// <summary>
    ///     Defines a specific type of EventArgs used for device installation
    ///     event notification.
    /// </summary>
    public class DeviceInstallEventArgs : System.EventArgs
    {
        private string serialNumber;
        private global::ConnectionModel.ModemDevice.AttachFailure info;
        private bool installed;
        #region constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public DeviceInstallEventArgs(string serialNumber, global::ConnectionModel.ModemDevice.AttachFailure info)
        {
            this.serialNumber = serialNumber;
            this.info = info;
            this.installed = false;
        }

        #endregion

        #region Mutators/Accessors
        /// <summary>
        ///     Accessor for the Serial Number
        /// </summary>
        [ReadOnly(true)]
        public string SerialNumber
        {
            get { return serialNumber; }
        }

        /// <summary>
        ///     Accessor for the serial number information
        /// </summary>
        [ReadOnly(true)]
        public global::ConnectionModel.ModemDevice.AttachFailure Info
        {
            get { return info; }
        }
       
        /// <summary>
        /// Accessor for indicate that device is installed
        /// </summary>
        public bool Installed
        {
            get { return this.installed; }
            // Settable so that a handler can report back that the device was installed.
            set { this.installed = value; }
        }
        #endregion
    }
}
