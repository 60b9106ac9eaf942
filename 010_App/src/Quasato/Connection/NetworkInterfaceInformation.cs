using Quasato.WifiModule;
using Quasato.WifiModule.Information;

namespace Quasato.Connection
{
    /// <summary>
    /// A network interface
    /// </summary>
    public class NetworkInterfaceInformation
    {
        #region Private member variables

        /// <summary>
        /// Underlying adapter information
        /// </summary>
        private AdapterInfo netCore;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the vendor description of the network interface.
        /// </summary>
        public string VendorDescription
        {
            get { return netCore.VendorDescription; }
        }

        /// <summary>
        /// Gets the vendor driver version of the network interface.
        /// </summary>
        public string VendorDriverVersion
        {
            // Converted with ToString, so the text follows the underlying value's own formatting.
            get { return netCore.VendorDriverVersion.ToString(); }
        }

        /// <summary>
        /// Gets the name of the network interface.
        /// </summary>
        public string Name
        {
            get { return netCore.FriendlyName; }
        }

        /// <summary>
        /// Gets the model of hte network interface.
        /// </summary>
        public string Model
        {
            // Model is the adapter's Name, while Name below is its FriendlyName.
            get { return netCore.Name; }             
        }

        /// <summary>
        /// Gets the serial number of the network interface.
        /// </summary>
        public string SerialNumber
        {  
            // The serial number is the adapter's hardware MAC address, not a separate vendor
            // serial.
            get { return netCore.HardMacAddress; }          
        }

        /// <summary>
        /// Gets a value indicating whether the network interface is a wireless network card.
        /// </summary>
        public bool IsWirelessAdapter
        {
            get { return netCore.IsWirelessAdapter; }
        }

        /// <summary>
        /// Gets the hardware status of the network interface.
        /// </summary>
        public int HardwareStatus
        {
            // Cast to int so callers need no reference to the adapter's own status type.
            get { return (int)netCore.HardwareStatus; }      
        }

        /// <summary>
        /// Gets the link speed of the network interface.
        /// </summary>
        public int LinkSpeed
        {         
           // Cast to int; a value outside the int range would not survive the conversion
           // unchanged.
           get { return (int)netCore.LinkSpeed; }     
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a NetworkInterface instance
        /// </summary>
        /// <param name="adapter">Adapter information</param>
        public NetworkInterfaceInformation(AdapterInfo adapter)
        {
            // Every property reads through this adapter, so a null adapter makes each getter throw
            // NullReferenceException rather than return a default.
            this.netCore = adapter;

        }

        #endregion


    }
}
