namespace App.Phonebook
{
    using System.ComponentModel;
   
    
    /// <summary>
    /// Event data for data received from a remote device.
    /// </summary>
    public class DeviceDataEventArgs : System.EventArgs
    {
        private string data;
        private global::ConnectionModel.ModemDevice device;
        
        #region constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DeviceDataEventArgs()
        {
            this.data = null;
            this.device = null;
        }

        /// <summary>
        /// Composite constructor
        /// </summary>
        /// <param name="data">received data to passes to external</param>
        /// <param name="device">associated device</param>
        public DeviceDataEventArgs(string data, global::ConnectionModel.ModemDevice device)
        {
            this.data = data;
            this.device = device;
        }
        #endregion

        #region Mutators/Accessors
        /// <summary>
        /// Accessor for the Data
        /// </summary>
        [ReadOnly(true)]
        public string Data
        {
            get { return data; }
        }

        /// <summary>
        /// Accessor for the Device
        /// </summary>
        [ReadOnly(true)]
        public global::ConnectionModel.ModemDevice Device
        {
            get { return device; }
        }
        #endregion
    }
}
