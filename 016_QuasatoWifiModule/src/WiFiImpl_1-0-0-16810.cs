namespace Quasato.WifiModule
{
    #region Using

    using System;
    using System.IO;
    using System.Diagnostics;
    using SAF.ClassFactory;

    #endregion

    #region Factory

    /// <summary>
    /// Factory class used to get a valid reference that implements the IWifi interface.
    /// </summary>
    public class GetIWifi
    {
        #region Attributes

        /// <Summary>Instance of IWifi.</Summary>
        private static IWifi instance;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public GetIWifi()
        {
        }

        /// <summary>
        /// Finds the assembly that contains the componentName then instantiates or gets an existing instance of the class called "instance". 
        /// Make sure the dll has been found because it does not care if there's no instance created yet.
        /// </summary>
        /// <param name="componentName">Component name, i.e. the dll name (e.g.: symplicity.wifi)</param>
        /// <exception cref="System.NullReferenceException">Implementation is not found.</exception>
        /// <exception cref="System.IO.FileLoadException">Dll is not found.</exception>
        /// <returns>instance containing informations about the wifi stack class.</returns>
        public static IWifi GetInstance(string componentName)
        {
            // The lock, the null check and the assignment below make this a process-wide
            // singleton: the first componentName that loads successfully wins, and later calls
            // return that same instance whatever name they pass.
            IWifiLayer factory = null;
            try
            {
                // we use a critical section in multi-threading. The code inside will be shared by all threads.
                lock (typeof(GetIWifi))
                {
                    // Only the first successful load sets instance. A failed load leaves it null,
                    // so the next call tries the component again.
                    if (instance == null)
                    {
                        // call SAF to load the component
                        factory = (IWifiLayer)ClassFactory.GetFactory(componentName);

                        // if Saf ClassFactory doesn't find the dll, this test is just to avoid exceptions
                        if (factory == null) return null;
                        // instance is assigned only when the factory returned an implementation,
                        // so a null factory leaves the singleton unset and the call returns null
                        // from inside the lock.
                        instance = factory.GetInstance();
                    }
                }
            }
            catch (NullReferenceException e)
            {
                // Every handled failure is traced and turned into a null return rather than
                // rethrown, so callers must test the result for null.
                System.Diagnostics.Trace.WriteLine(e.Message + e.StackTrace);
                return null;
            }
            catch (FileLoadException e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message + e.StackTrace);
                return null;
            }
            catch (System.SystemException e)
            {
                // SystemException also covers the exception types caught above, so the earlier
                // handlers only keep their traces separate.
                System.Diagnostics.Trace.WriteLine(e.Message + e.StackTrace);
                return null;
            }

            // This is reached both after a fresh load and when an earlier call already set the
            // instance.
            return instance;
        }
    } // GetIWifi
    #endregion
} // namespace Quasato.WifiModule

namespace Quasato.WifiModule.Exception
{

    /// <summary>
    /// Lists all of the possibles errors.
    /// </summary>
    public sealed class WifiErrorLevel
    {
        /// <summary>
        /// Unknown return value.
        /// </summary>
        public const long Unknown = -1;
        /// <summary>
        /// Successful return value.
        /// </summary>
        public const long Successful = 0;
        /// <summary>
        /// Any memory operation fails.
        /// </summary>
        public const long MemoryFailure = 1;
        /// <summary>
        /// The Init has failed (resource allocation and requests, ...).
        /// </summary>
        public const long InitFailed = 2;
        /// <summary>
        /// Invalid parameters when entering in a method.
        /// </summary>
        public const long WrongParameters = 3;
        /// <summary>
        /// No driver was found.
        /// </summary>
        public const long DriversNotPresent = 4;
        /// <summary>
        /// Component not intialized.
        /// </summary>
        public const long NotInitialized = 5;
        /// <summary>
        /// Module already initialized.
        /// </summary>
        public const long AlreadyInitialized = 6;
        /// <summary>
        /// The module is not running on the right plateform.
        /// </summary>
        public const long PlatformNotSupported = 7;
        /// <summary>
        /// Invalid Oid query information.
        /// </summary>
        public const long ErrQueryInfo = 8;
        /// <summary>
        /// Invalid Oid set information.
        /// </summary>
        public const long ErrSetInfo = 9;
        /// <summary>
        /// Failed when opening an adapter.
        /// </summary>
        public const long ErrOpenAdapter = 10;
        /// <summary>
        /// Failed when the WEP access was needed.
        /// </summary>
        public const long WepAccessFailure = 11;
        /// <summary>
        /// Failed when an association is needed.
        /// </summary>
        public const long ErrNotAssociated = 12;
        /// <summary>
        /// Failed when tcp/ip access is needed.
        /// </summary>
        public const long IPFailure = 13;
        /// <summary>
        /// Failed when encryption was needed.
        /// </summary>
        public const long ErrWepNeeded = 14;
        /// <summary>
        /// Failed when an error occurs in one thread.
        /// </summary>
        public const long ErrThreadingException = 15;
        /// <summary>
        /// An IO operation is pending.
        /// </summary>
        public const long ErrIOPending = 16;
        /// <summary>
        /// Failed when filter service initialization.
        /// </summary>
        public const long ErrFSInitialization = 17;

        /// <summary>
        /// Definition of all messages returned depending on the error code. Do no change the order unless necessary.
        /// </summary>
        private static string[] error_messages_list =
			{
				"Operation succesful",                          // 0
				"Memory operation failed (array copy...)",		// 1
				"Initialization failed",						// 2
				"Invalid parameters when entering in a method", // 3
				"No drivers found",								// 4
				"Component not initialized",					// 5
				"Module already initialized",					// 6
				"Plateform not supported",						// 7
				"Oid query information failed",				// 8
				"Oid set information failed",					// 9
				"Failed to open an adapter",					// 10
				"WEP access failure",							// 11
				"No association",								// 12
				"TCP/IP access failure",						// 13
				"WEP encryption is needed",						// 14
				"Threading exception",							// 15
				"IO pending",									// 16
				"Unknown error"					                // 17
			};

        /// <summary>
        /// No instantiation allowed.
        /// </summary>
        private WifiErrorLevel() { }

        /// <summary>
        /// Returns the error message depending on the error code.
        /// </summary>
        /// <param name="errorCode">Error Code</param>
        /// <returns>Error message.</returns>
        public static string GetErrorMessage(long errorCode)
        {
            // Codes index error_messages_list directly, so the message table must stay in the same
            // order as the constants. Unknown (-1) and any code at or past the end of the table,
            // for example 42, return the last entry.
            if ((errorCode != Unknown) && (errorCode < error_messages_list.GetLength(0)))
                return error_messages_list[errorCode];
            else
                return error_messages_list[error_messages_list.GetUpperBound(0)];
        }
    } // WifiErrorLevel

    /// <summary>
    /// Event wrapper for passing information to event handlers during OnAssociationSuccesful and OnAssociationFailure events.
    /// </summary>
    public class WifiEventArgs : System.EventArgs
    {
        //Attributes
        /// <summary>Ssid.</summary>
        private string ssid;
        /// <summary>Error message.</summary>
        private string errorMsg;
        /// <summary>Error code.</summary>
        private long errCode;
        /// <summary>Status.</summary>
        private EventStatusEnumeration status;

        /// <summary>
        /// Gets Ssid.
        /// </summary>
        /// <returns>Ssid.</returns>
        public string GetSsid
        {
            get { return ssid; }
        }

        /// <summary>
        /// Gets message.
        /// </summary>
        /// <returns>Message.</returns>
        public string GetMessage
        {
            get { return errorMsg; }
        }

        /// <summary>
        /// Gets error code.
        /// </summary>
        /// <returns>Error code.</returns>
        public long GetErrorCode
        {
            get { return errCode; }
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <returns>Status.</returns>
        public EventStatusEnumeration GetStatus
        {
            get { return status; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public WifiEventArgs()
        {
            // The default event carries an empty SSID and the Unknown code, so its message is the
            // last table entry.
            this.ssid = "";
            this.errCode = WifiErrorLevel.Unknown;
            this.errorMsg = WifiErrorLevel.GetErrorMessage(this.errCode);
            this.status = EventStatusEnumeration.Unknown;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ssid">Ssid.</param>
        /// <param name="errCode">Error code.</param>
        public WifiEventArgs(string ssid, long errCode)
        {
            this.ssid = ssid;
            this.errCode = errCode;
            this.errorMsg = WifiErrorLevel.GetErrorMessage(errCode);
            // A successful code yields status Unknown rather than a success status, and every
            // other code yields Error. Callers that need another status use the three-argument
            // overload.
            this.status = (errCode == WifiErrorLevel.Successful) ? EventStatusEnumeration.Unknown : EventStatusEnumeration.Error;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ssid">Ssid.</param>
        /// <param name="errCode">Error code.</param>
        /// <param name="status">Event status.</param>
        public WifiEventArgs(string ssid, long errCode, EventStatusEnumeration status)
        {
            this.ssid = ssid;
            this.errCode = errCode;
            // The message is always looked up from the code here, so it cannot disagree with
            // errCode.
            this.errorMsg = WifiErrorLevel.GetErrorMessage(errCode);
            this.status = status;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ssid">Ssid.</param>
        /// <param name="errCode">Error code.</param>
        /// <param name="message">Message.</param>
        public WifiEventArgs(string ssid, long errCode, string message)
        {
            this.ssid = ssid;
            // This overload keeps the caller's text as is and does no table lookup, so the message
            // can differ from what errCode maps to.
            this.errorMsg = message;
            this.errCode = errCode;
            // Status follows the same rule as the two-argument overload: Successful gives Unknown,
            // anything else gives Error.
            this.status = (errCode == WifiErrorLevel.Successful) ? EventStatusEnumeration.Unknown : EventStatusEnumeration.Error;
        }
    } // WifiEventArgs

     /// <summary>
    /// Event wrapper for passing informations to event handlers during a OnNetworkDeviceDetected event.
    /// </summary>
    public class NetworkDeviceDetectedEventArgs : System.EventArgs
    {
        // Attributes
        /// <summary>Device name.</summary>
        private string name;
        /// <summary>Device model.</summary>
        private string model;
        /// <summary>Device description.</summary>
        private string description;
        /// <summary>MacAddress.</summary>
        private byte[] macAddress;

        /// <summary>
        /// Gets device name.
        /// </summary>
        /// <returns>Device name.</returns>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets model.
        /// </summary>
        /// <returns>Model name.</returns>
        public string Model
        {
            get { return model; }
        }

        /// <summary>
        /// Gets description.
        /// </summary>
        /// <returns>Device description.</returns>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Gets mac address.
        /// </summary>
        /// <returns>Mac address.</returns>
        public byte[] MacAddress
        {
            get { return macAddress; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public NetworkDeviceDetectedEventArgs()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Device name.</param>
        /// <param name="model">Model name.</param>
        /// <param name="description">Device description.</param>
        /// <param name="macAddress">Mac Address.</param>
        public NetworkDeviceDetectedEventArgs(string name, string model, string description, byte[] macAddress)
        {
            this.name = name;
            this.model = model;
            this.description = description;
            // The array is stored as given, so the handler and the sender share the same MAC
            // buffer.
            this.macAddress = macAddress;
        }
    } // NetworkDeviceDetectedEventArgs
} // namespace Quasato.WifiModule.Exception

namespace Quasato.WifiModule.Information
{
    /// <summary>
    /// Gather all useful informations about an adapter. This class is used by the IWifi interface.
    /// </summary>
    public class AdapterInfo
    {
        // Private attributes
        /// <summary>Instance name.</summary>
        private string iName;
        /// <summary>Friendly name.</summary>
        private string fName;
        /// <summary>Name of the driver.</summary>
        private string dName;
        /// <summary>Vendor description.</summary>
        private string vDescription;
        /// <summary>Driver version.</summary>
        private long vDriverVersion;
        /// <summary>Adapter hardware status.</summary>
        private HardwareStatusEnumeration hwStatus;
        /// <summary>Link speed.</summary>
        private float lSpeed;
        /// <summary>Tells if the adapter is wireless.</summary>
        private bool isWirelessAdapter;
        /// <summary>MAC Address read by software.</summary>
        private string macAddress;
        /// <summary>MAC Address read by hardware.</summary>
        private string hwMacAddress;
        /// <summary>Informations about the current access point connected to.</summary>
        private BssidInformation curBasicSsid;

        /// <summary>
        /// Getter and setter for field name.
        /// </summary>
        public string InstanceName
        {
            get { return iName; }
            set { iName = value; }
        }

        /// <summary>
        /// Getter and setter for field name.
        /// </summary>
        public string FriendlyName
        {
            get { return fName; }
            set { fName = value; }
        }

        /// <summary>
        /// Getter and setter for field name.
        /// </summary>
        public string Name
        {
            get { return dName; }
            set { dName = value; }
        }

        /// <summary>
        /// Getter and setter for field vendorDescription.
        /// </summary>
        public string VendorDescription
        {
            get { return vDescription; }
            set { vDescription = value; }
        }

        /// <summary>
        /// Getter and setter for field vendorDriverVersion.
        /// </summary>
        public long VendorDriverVersion
        {
            get { return vDriverVersion; }
            set { vDriverVersion = value; }
        }

        /// <summary>
        /// Getter and setter for field hardwareStatus.
        /// </summary>
        public HardwareStatusEnumeration HardwareStatus
        {
            get { return hwStatus; }
            set { hwStatus = value; }
        }

        /// <summary>
        /// Getter and setter for field linkSpeed.
        /// </summary>
        public float LinkSpeed
        {
            get { return lSpeed; }
            set { lSpeed = value; }
        }

        /// <summary>
        /// Getter and setter for field isWirelessAdapter.
        /// </summary>
        public bool IsWirelessAdapter
        {
            get { return isWirelessAdapter; }
            set { isWirelessAdapter = value; }
        }

        /// <summary>
        /// Getter and setter for field SoftMacAddress.
        /// </summary>
        public string SoftMacAddress
        {
            get { return macAddress; }
            set { macAddress = value; }
        }

        /// <summary>
        /// Getter and setter for field HardMacAddress.
        /// </summary>
        public string HardMacAddress
        {
            get { return hwMacAddress; }
            set { hwMacAddress = value; }
        }

        /// <summary>
        /// Gets informations about the connected basic service set if it's a wireless adapter.
        /// It can contain default informations if the adapter is not connected.
        /// </summary>
        public BssidInformation CurrentBssid
        {
            get { return curBasicSsid; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AdapterInfo()
        {
            // Hardware status starts as Unknown until an implementation fills it in.
            this.hwStatus = HardwareStatusEnumeration.Unknown;

            try
            {
                // CurrentBssid has no setter, so this object exists for the adapter's whole
                // lifetime even when it is not connected.
                this.curBasicSsid = new BssidInformation();
            }
            catch (System.OutOfMemoryException)
            {
                // Allocation failure is reported as a WifiException carrying MemoryFailure, so
                // callers handle one exception type for this module.
                throw new Quasato.WifiModule.Exception.WifiException(Quasato.WifiModule.Exception.WifiErrorLevel.MemoryFailure);
            }
        }

        /// <summary>
        /// Gather all useful informations.
        /// </summary>
        /// <returns>All informations about the adapter in a string.</returns>
        public override string ToString()
        {
            return base.ToString() + ":\n" +
                "\tName: " + this.Name + "\n" +
                "\tFriendly dName: " + this.FriendlyName + "\n" +
                "\tVendorDesc: " + this.VendorDescription + "\n" +
                "\tHW status: " + this.HardwareStatus + "\n" +
                "\tMAC address (soft): " + this.SoftMacAddress + "\n" +
                "\tMAC address (hard): " + this.HardMacAddress + "\n";
        }
    } // AdapterInfo

    /// <summary>
    /// Gather all Service Set (Ssid) properties.
    /// </summary>
    public class BssidInformation
    {
        /// <summary>Radio frequence of the SSID.</summary>
        private long radio_frequence;
        /// <summary>Channel frequence of the SSID.</summary>
        private long radio_channel;
        /// <summary>Reseau infrastructure mode.</summary>
        private InfraModeEnumeration infra_mode;
        /// <summary>String representation of the service set.</summary>
        private string serviceSetId;
        /// <summary>Basic service set, i.e. mac address.</summary>
        private byte[] basic_service_set_id;
        /// <summary>Signal strength.</summary>
        private long receiveSignalInd;
        /// <summary>Range signal strength.</summary>
        private long rssi_trigger;
        /// <summary>String representation of the signal strength.</summary>
        private string signal_strength;
        /// <summary>Authentification mode.</summary>
        private AuthenticationModesEnumeration authentication_mode;
        /// <summary>Encryption status.</summary>
        private EncryptionStatusEnumeration encryption_status;
        /// <summary> Indicates if the SSID is hidden or not.</summary>
        private bool hidden;
        /// <summary>Indicates if wep privacy is enabled or not (smartclient use only).</summary>
        private bool wep_privacy;
        /// <summary>WEP configuration parameters.</summary>
        private WepEncryption wep_configuration;
        /// <summary>WPA_PSK configuration parameters.</summary>
        private WpaPskEncryption wpaPsk_configuration;
        /// <summary>WPA configuration parameters.</summary>
        private WpaEncryption wpa_configuration;
        /// <summary>Frame Statistics.</summary>
        private Statistics stats;
              
        /// <summary>
        /// Getter and setter for field infra_mode.
        /// </summary>
        public InfraModeEnumeration InfraMode
        {
            get { return infra_mode; }
            set { infra_mode = value; }
        }

        /// <summary>
        /// Getter and setter for field serviceSetId.
        /// </summary>
        public string Ssid
        {
            get { return serviceSetId; }
            set { serviceSetId = value; }
        }

        /// <summary>
        /// Gets basic_service_set_id in a string format. 
        /// </summary>
        public string BssidString
        {
            get
            {
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                // A BSSID needs at least six bytes here. A null Bssid gives null, and a six-byte
                // value such as 00 1A 2B 3C 4D 5E gives "00.1A.2B.3C.4D.5E".
                return (basic_service_set_id != null) ? 
                    string.Format(culture, "{0:X2}.{1:X2}.{2:X2}.{3:X2}.{4:X2}.{5:X2}", basic_service_set_id[0], basic_service_set_id[1], basic_service_set_id[2],
                                                                                         basic_service_set_id[3], basic_service_set_id[4], basic_service_set_id[5])
                                                                                         : null;
            }
        }

        /// <summary>
        /// Getter and setter for field basic_service_set_id.
        /// </summary>
        public byte[] Bssid
        {
            get { return basic_service_set_id; }
            set { basic_service_set_id = value; }
        }

        /// <summary>
        /// Getter and setter for field receiveSignalInd.
        /// </summary>
        public long Rssi
        {
            get { return receiveSignalInd; }
            set { receiveSignalInd = value; }
        }

        /// <summary>
        /// Getter and setter for field rssi_trigger.
        /// </summary>
        public long RssiTrigger
        {
            get { return rssi_trigger; }
            set { rssi_trigger = value; }
        }

        /// <summary>
        /// Getter and setter for field signal_strength.
        /// </summary>
        public string SignalStrength
        {
            get { return signal_strength; }
            set { signal_strength = value; }
        }

        /// <summary>
        /// Getter and setter for field radio_frequence.
        /// </summary>
        public long Radiofrequency
        {
            get { return radio_frequence; }
            set { radio_frequence = value; }
        }

        /// <summary>
        /// Getter and setter for field radio_channel.
        /// </summary>
        public long Channel
        {
            get { return radio_channel; }
            set { radio_channel = value; }
        }

        /// <summary>
        /// Getter and setter for field authentication_mode.
        /// </summary>
        public AuthenticationModesEnumeration AuthenticationMode
        {
            get { return authentication_mode; }
            set { authentication_mode = value; }
        }

        /// <summary>
        /// Getter and setter for field encryption_status.
        /// </summary>
        public EncryptionStatusEnumeration EncryptionStatus
        {
            get { return encryption_status; }
            set { encryption_status = value; }
        }

        /// <summary>
        /// Getter and setter for field hidden.
        /// </summary>
        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }

        /// <summary>
        /// Getter and setter for field wep_privacy.
        /// </summary>
        public bool Privacy
        {
            get { return wep_privacy; }
            set { wep_privacy = value; }
        }

        /// <summary>
        /// Getter for field wep_configuration.
        /// </summary>
        public WepEncryption WepConfiguration
        {
            get { return wep_configuration; }
        }

        /// <summary>
        /// Getter for field wpaPsk_configuration.
        /// </summary>
        public WpaPskEncryption WpaPskConfiguration
        {
            get { return wpaPsk_configuration; }
        }

        /// <summary>
        /// Getter for field wpa_configuration.
        /// </summary>
        public WpaEncryption WpaConfiguration
        {
            get { return wpa_configuration; }
        }

        /// <summary>
        /// Getter and setter for field stats.
        /// </summary>
        public Statistics WifiStatistics
        {
            get { return stats; }
            set { stats = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public BssidInformation()
        {
            try
            {
                // All three configurations are created up front, so their read-only getters never
                // return null after construction.
                this.wep_configuration = new WepEncryption();
                this.wpaPsk_configuration = new WpaPskEncryption();
                this.wpa_configuration = new WpaEncryption();
            }
            catch (System.OutOfMemoryException)
            {
                // Same translation as in AdapterInfo: an out-of-memory failure surfaces as
                // WifiException with MemoryFailure.
                throw new Quasato.WifiModule.Exception.WifiException(Quasato.WifiModule.Exception.WifiErrorLevel.MemoryFailure);
            }
        }

        /// <summary>
        /// Discard wep key configurations (smartclient use only).
        /// </summary>
        public void ResetWepConfiguration()
        {
            // Privacy is cleared together with the keys, so the entry no longer claims WEP after
            // its keys are dropped.
            this.Privacy = false;
            this.wep_configuration.Reset();
        }
        /// <summary>
        /// Discard wpa_psk key configurations (smartclient use only).
        /// </summary>
        public void ResetWpaPskConfiguration()
        {
            // This clears Privacy in the same way as the WEP reset, even though the WPA-PSK Reset
            // itself leaves the passphrase as it is.
            this.Privacy = false;
            this.wpaPsk_configuration.Reset();
        }

        /// <summary>
        /// Return a string with all useful informations together.
        /// </summary>
        /// <returns>All useful informations in a string.</returns>
        public override string ToString()
        {
            return base.ToString() + ": " +
                    "SSID: " + this.Ssid + " - " +
                    "BSSID: " + this.BssidString + " - " +
                    "Infra mode: " + this.InfraMode + " - " +
                    "Signal: " + this.SignalStrength + " - " +
                    "Privacy: " + this.Privacy + " - " +
                    "AuthenticationMode: " + this.AuthenticationMode + " - " +
                    "EncryptionStatus: " + this.EncryptionStatus;
        }

        /// <summary>
        /// Verify that an item is present in a SSID list.
        /// </summary>
        /// <param name="ssidList">List to test item on.</param>
        /// <param name="item">Item to be tested.</param>
        /// <returns>True if item found in list.</returns>
        public static bool IsItemPresent(System.Collections.ArrayList ssidList, BssidInformation item)
        {
            // A null list or a null item counts as not present.
            if (ssidList == null || item == null) return false;

            foreach (BssidInformation bi in ssidList)
            {
                // Entries are matched by BSSID text, not by SSID name. Two entries whose Bssid is
                // null both give null here and so match each other.
                if (bi.BssidString == item.BssidString) return true;
            }
            return false;
        }

        /// <summary>
        /// Merge one list to another.
        /// </summary>
        /// <param name="ssidReferenceList">Reference list.</param>
        /// <param name="ssidList">List to be merge to the reference.</param>
        /// <returns>Merged list, i.e. synchronised list.</returns>
        public static System.Collections.ArrayList MergeSsidList(System.Collections.ArrayList ssidReferenceList, System.Collections.ArrayList ssidList)
        {
            // A null source list gives null, not the reference list.
            if (ssidList == null) return null;
            // A null reference list is replaced by a new one, so the caller must use the returned
            // list.
            if (ssidReferenceList == null) ssidReferenceList = new System.Collections.ArrayList();

            foreach (BssidInformation bi in ssidList)
            {
                // Entries whose BSSID is already present are skipped, so the merge adds no
                // duplicates. New entries are appended and existing ones keep their objects.
                if (!IsItemPresent(ssidReferenceList, bi)) ssidReferenceList.Add(bi);
            }
            return ssidReferenceList;
        }

        /// <summary>
        /// Synchronize one list with another.
        /// </summary>
        /// <param name="ssidReferenceList">Reference list.</param>
        /// <param name="ssidCurrentList">List to be merge to the reference.</param>
        public static System.Collections.ArrayList SynchronizeList(System.Collections.ArrayList ssidReferenceList, System.Collections.ArrayList ssidCurrentList)
        {
            // Either list being null gives null, and nothing is merged.
            if (ssidReferenceList == null || ssidCurrentList == null) return null;

            // merge this two lists
            ssidReferenceList = MergeSsidList(ssidReferenceList, ssidCurrentList);
            // get index in our main list depending on the new list
            for (int j = 0; j < ssidReferenceList.Count; j++)
            {
                // The reference list is modified in place while it is walked by index, after the
                // merge has appended the new entries.
                BssidInformation tempBi = ssidReferenceList[j] as BssidInformation;
                // security check
                if (tempBi != null)
                {
                    if (!BssidInformation.IsItemPresent(ssidCurrentList, tempBi))
                    {// if an ssid is not present anymore, remove it
                        // Entries whose BSSID is missing from the current scan are removed from
                        // the reference list.
                        ssidReferenceList.Remove(tempBi);
                        j--;
                    }
                }
            }
            return ssidReferenceList;
        }
    } // BssidInformation

    /// <summary>
    /// Wep core class. Keys, etc ...
    /// </summary>
    public class WepEncryption
    {
        /// <summary>
        /// Contains the wep key length. It can be 64 or 128 bits.
        /// </summary>
        private int wep_key_length;
        /// <summary>Wep flag to decide between transmitting to Access Point or not.</summary>
        private WepKeyFlagsEnumeration wep_key_flag;
        /// <summary>Wep keys arrays. 4 arrays possibles.</summary>
        private byte[][] wepKey;
        /// <summary>Key index to transmit.</summary>
        private int keyIndexToTransmit;

        /// <summary>
        /// Getter and setter for field WepKeyFlag.
        /// </summary>
        public WepKeyFlagsEnumeration WepKeyFlag
        {
            get
            {
                return wep_key_flag;
            }
            set
            {
                wep_key_flag = value;
            }
        }

        /// <summary>
        /// Getter and setter for field keyIndexToTransmitt.
        /// </summary>
        public int WepKeyToTransmit
        {
            get
            {
                return keyIndexToTransmit;
            }
            set
            {
                // Only indexes 0 to 3 are accepted, matching the four key slots. A valid index
                // also forces the flag to TransmitAccessPoint.
                if ((value < 4) && (value >= 0))
                {
                    wep_key_flag = WepKeyFlagsEnumeration.TransmitAccessPoint;
                    this.keyIndexToTransmit = value;
                }
                else
                    this.keyIndexToTransmit = -1;

            }
        }

        /// <summary>
        /// Getter and setter for field wep_key_length.
        /// </summary>
        public int WepKeyLength
        {
            get { return wep_key_length; }
            set { wep_key_length = value; }
        }

        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public WepEncryption()
        {
            this.wep_key_flag = WepKeyFlagsEnumeration.TransmitAccessPoint;
            // There are four key slots, and each one stays null until a key is set.
            this.wepKey = new byte[4][];
        }

        /// <summary>
        /// Discard all wep key configurations (smartclient use only).
        /// </summary>
        public void Reset()
        {
            // The slots are cleared but the array keeps its four entries, so indexes stay valid
            // after a reset.
            for (int i = 0; i < this.wepKey.Length; i++)
            {
                this.wepKey[i] = null;
            }
        }

        /// <summary>
        /// Get wep key.
        /// </summary>
        /// <param name="keyNumber">Key to get.</param>
        /// <returns>The Wep key selected else null.</returns>
        public byte[] GetWepKey(int keyNumber)
        {
            // An out-of-range index returns null, just as an empty slot does.
            if (keyNumber >= this.wepKey.Length || keyNumber < 0) return null;
            return wepKey[keyNumber];
        }

        /// <summary>
        /// Set wep key.
        /// </summary>
        /// <param name="keyNumber">Key to set.</param>
        /// <param name="key">Key value.</param>
        /// <returns>True if no error else false.</returns>
        public bool SetWepKey(int keyNumber, byte[] key)
        {
            // An out-of-range index returns false and changes nothing.
            if (keyNumber >= this.wepKey.Length || keyNumber < 0) return false;
            // A null or empty key clears the slot but still returns false, so false can mean that
            // a slot was emptied.
            if (key == null || key.GetLength(0) == 0)
            {
                this.wepKey[keyNumber] = null;
                return false;
            }
            // The array is stored by reference, so later changes to the caller's buffer change the
            // stored key.
            this.wepKey[keyNumber] = key;
            return true;
        }

        #endregion
    } // WepEncryption

    /// <summary>
    /// Wpa Psk core class. Keys, etc ...
    /// </summary>
    public class WpaPskEncryption
    {
        private byte[] passPhrase;
        public byte[] PassPhrase
        {
            get
            {
                return this.passPhrase;
            }
            set
            {
                this.passPhrase = value;
            }
        }

        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public WpaPskEncryption()
        {
        }

        /// <summary>
        /// Discard all wpa psk key configurations (smartclient use only).
        /// </summary>
        public void Reset()
        {
        }

        #endregion
    }
    #region WpaEncryption


    /// <summary>
    /// Wpa core class.
    /// </summary>
    public class WpaEncryption
    {
        /// <summary>
        /// Contains the required protocol.
        /// </summary>
        private WpaProtocolEnum protocol;

        /// <summary>
        /// Contains the thumbprint of the server certificate for TLS connection.
        /// </summary>
        private string thumbprint;

        /// <summary>
        /// Contains identity (for example a login) for authentication.
        /// </summary>
        private string identity;

        /// <summary>
        /// Contains password for authentication.
        /// </summary>
        private string password;

        /// <summary>
        /// Contains EAP-SIM for authentication.
        /// </summary>
        private string eapSim;
        #region Properties

        /// <summary>
        /// Getter and setter for field protocol.
        /// </summary>
        public WpaProtocolEnum Protocol
        {
            get
            {
                return this.protocol;
            }
            set
            {
                this.protocol = value;
            }
        }

        /// <summary>
        /// Getter and setter for field thumbprint.
        /// </summary>
        public string Thumbprint
        {
            get
            {
                return this.thumbprint;
            }
            set
            {
                this.thumbprint = value;
            }
        }

        /// <summary>
        /// Getter and setter for field login.
        /// </summary>
        public string Identity
        {
            get
            {
                return this.identity;
            }
            set
            {
                this.identity = value;
            }
        }

        /// <summary>
        /// Getter and setter for field password.
        /// </summary>
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }

        /// <summary>
        /// Getter and setter for field EAP-SIM.
        /// </summary>
        public string EapSim
        {
            get
            {
                return this.eapSim;
            }
            set
            {
                this.eapSim = value;
            }
        }
        #endregion properties

        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public WpaEncryption()
        {
        }

        /// <summary>
        /// Discard all wpa key configurations (smartclient use only).
        /// </summary>
        public void Reset()
        {
        }

        #endregion // Methods
    }

    #endregion // WpaEncryption



    /// <summary>
    /// Gather all speed and wave transmission informations about an adapter. This class is used by the IWifi interface.
    /// Remember: received bytes are in rxData and transmitted bytes are in txData.
    /// </summary>
    public class Statistics
    {
        /// <summary>Transmetted fragment count.</summary>
        private long txFragmentCount;
        /// <summary>Received fragment count.</summary>
        private long rxFragmentCount;
        /// <summary>Multiple frame count transmetted.</summary>
        private long mltTxFrameCount;
        /// <summary>Multiple frame count received.</summary>
        private long mltRxFrameCount;
        /// <summary>Failed count.</summary>
        private long failedCount;
        /// <summary>Single retry count.</summary>
        private long retryCount;
        /// <summary>Multiple retry count.</summary>
        private long multipleRetryCount;
        /// <summary>RTS success count.</summary>
        private long rtsSuccessCount;
        /// <summary>RTS failure count.</summary>
        private long rtsFailureCount;
        /// <summary>ACK failure count.</summary>
        private long ackFailureCount;
        /// <summary>Fragmentation threshold.</summary>
        private long fragmentattionThreshold;
        /// <summary>Transmit data (in bytes).</summary>
        private long transmitData;
        /// <summary>Received data (in bytes).</summary>
        private long receiveData;

        /// <summary>
        /// Getter for field transmitData.
        /// </summary>
        public long txData
        {
            get { return transmitData; }
        }

        /// <summary>
        /// Getter for field receiveData.
        /// </summary>
        public long rxData
        {
            get { return receiveData; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Statistics() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="txFragmentCount">Transmetted fragment count.</param>
        /// <param name="rxFragmentCount">Received fragment count.</param>
        public Statistics(long txFragmentCount, long rxFragmentCount)
        {
            // This overload treats its two arguments as byte totals directly. The fragment counts
            // and the other counters stay zero.
            this.transmitData = txFragmentCount;
            this.receiveData = rxFragmentCount;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="txFragmentCount">Transmetted fragment count.</param>
        /// <param name="rxFragmentCount">Received fragment count.</param>
        /// <param name="mltTxFrameCount">Multiple frame count transmetted.</param>
        /// <param name="mltRxFrameCount">Multiple frame count received.</param>
        /// <param name="failedCount">Failed count.</param>
        /// <param name="retryCount">Single retry count.</param>
        /// <param name="multipleRetryCount">Multiple retry count.</param>
        /// <param name="rtsSuccessCount">RTS success count.</param>
        /// <param name="rtsFailureCount">RTS failure count.</param>
        /// <param name="ackFailureCount">ACK failure count.</param>
        /// <param name="fragmentattionThreshold">Fragmentation threshold.</param>
        public Statistics(long txFragmentCount, long rxFragmentCount, long mltTxFrameCount, long mltRxFrameCount, long failedCount, long retryCount,
            long multipleRetryCount, long rtsSuccessCount, long rtsFailureCount, long ackFailureCount, long fragmentattionThreshold)
        {
            this.txFragmentCount = txFragmentCount;
            this.rxFragmentCount = rxFragmentCount;
            this.mltTxFrameCount = mltTxFrameCount;
            this.mltRxFrameCount = mltRxFrameCount;
            this.failedCount = failedCount;
            this.retryCount = retryCount;
            this.multipleRetryCount = multipleRetryCount;
            this.rtsSuccessCount = rtsSuccessCount;
            this.rtsFailureCount = rtsFailureCount;
            this.ackFailureCount = ackFailureCount;
            this.fragmentattionThreshold = fragmentattionThreshold;

            // get data in bytes
            this.transmitData = this.fragmentattionThreshold * this.txFragmentCount;
            // Byte totals are estimated as fragmentation threshold times fragment count, for
            // example 2346 * 100 = 234600 bytes. They assume every fragment has the threshold
            // size, and a zero threshold gives zero.
            this.receiveData = this.fragmentattionThreshold * this.rxFragmentCount;
        }

        /// <summary>
        /// Gather all speed and wave transmission informations.
        /// </summary>
        /// <returns>All useful speed and wave transmission informations.</returns>
        public override string ToString()
        {
            // Only the fragment, frame, failure and retry counters are printed. The RTS, ACK,
            // threshold and byte totals are left out.
            return base.ToString() + ":\n" +
                                     "\tTransmetted fragment count: " + this.txFragmentCount + "\n" +
                                     "\tReceived fragment count: " + this.rxFragmentCount + "\n" +
                                     "\tMultiple transmetted frame count: " + this.mltTxFrameCount + "\n" +
                                     "\tMultiple received frame count: " + this.mltRxFrameCount + "\t" +
                                     "Failed count: " + this.failedCount + "\t" +
                                     "Retry count: " + this.retryCount + "\n";


        }
    } // Statistics
} // namespace Quasato.WifiModule.Information

namespace Quasato.WifiModule
{
    #region Enumerations

    #region AuthenticationModesEnumeration

    /// <summary>
    /// Available authentication modes for an Ssid.
    /// Indication : AutoSwitch is for shared key authentication and switch to open authentication if it fails.
    /// </summary>
    public enum AuthenticationModesEnumeration
    {
        #region Enumeration

        /// <summary>Open mode.</summary>
        Open = 0,
        /// <summary>Shared key mode.</summary>
        Shared = 1,
        /// <summary>Auto switch mode i.e open or shared.</summary>
        AutoSwitch = 2,
        /// <summary>WPA</summary>
        Wpa = 3,
        /// <summary>WPA-PSK</summary>
        WpaPreSharedKey = 4,
        /// <summary>WPA-NONE</summary>
        WpaNone = 5, 
        /// <summary>Unknown mode.</summary>
        Unknown = 6,

        // The names the connection module and manager use.
        /// <summary>Same as <see cref="Open"/>.</summary>
        WifiOpen = Open,
        /// <summary>Same as <see cref="Wpa"/> (WPA with 802.1x).</summary>
        WifiWpa8021x = Wpa,
        /// <summary>Same as <see cref="WpaPreSharedKey"/>.</summary>
        WifiWpaPsk = WpaPreSharedKey,
        /// <summary>Same as <see cref="Wpa"/>.</summary>
        WPA = Wpa,
        /// <summary>Same as <see cref="WpaPreSharedKey"/>.</summary>
        WPAPSK = WpaPreSharedKey

        #endregion
    }

    #endregion // AuthenticationModesEnumeration

    #region EncryptionStatusEnumeration

    /// <summary>
    /// Available status in Ssid wep encryption.
    /// </summary>
    public enum EncryptionStatusEnumeration
    {
        #region Enumeration

        /// <summary>Encryption is enabled.</summary>
        Enabled = 0,
        /// <summary>First Encryption is enabled.</summary>
        Encryption1Enabled = 0,
        /// <summary>Encryption is absent.</summary>
        Absent = 1,
        /// <summary>First Encryption is absent.</summary>
        Encryption1KeyAbsent = 1,
        /// <summary>Encryption is disabled</summary>
        Disabled = 2,
        /// <summary>Encryption function not implemented in the driver.</summary>
        NotSupported = 3,
        /// <summary>Second encryption is enabled.</summary>
        Encryption2Enabled = 4,
        /// <summary>Second encryption is absent.</summary>
        Encryption2KeyAbsent = 5,
        /// <summary>Third encryption is enabled.</summary>
        Encryption3Enabled = 6,
        /// <summary>Third encryption is absent.</summary>
        Encryption3KeyAbsent = 7,
        /// <summary>Status is unknown.</summary>
        Unknown = 8,

        // The names the connection module and manager use: the cipher of each encryption, with
        // its key set ("enabled") or not.
        /// <summary>Same as <see cref="Disabled"/>.</summary>
        WifiEncryptionOff = Disabled,
        /// <summary>Same as <see cref="Encryption1Enabled"/>.</summary>
        WifiEncryption1Enabled = Encryption1Enabled,
        /// <summary>WEP, key absent: same as <see cref="Encryption1KeyAbsent"/>.</summary>
        WEP = Encryption1KeyAbsent,
        /// <summary>WEP, key set: same as <see cref="Encryption1Enabled"/>.</summary>
        WEPEnabled = Encryption1Enabled,
        /// <summary>TKIP, key absent: same as <see cref="Encryption2KeyAbsent"/>.</summary>
        TKIP = Encryption2KeyAbsent,
        /// <summary>TKIP, key set: same as <see cref="Encryption2Enabled"/>.</summary>
        TKIPenabled = Encryption2Enabled,
        /// <summary>AES, key absent: same as <see cref="Encryption3KeyAbsent"/>.</summary>
        AES = Encryption3KeyAbsent,
        /// <summary>AES, key set: same as <see cref="Encryption3Enabled"/>.</summary>
        AESenabled = Encryption3Enabled

        #endregion
    }

    #endregion // EncryptionStatusEnumeration

    #region EventStatusEnumeration

    /// <summary>
    /// Lists different status for IWifi.
    /// </summary>
    public enum EventStatusEnumeration
    {
        /// <summary>Adaptater opening.</summary>
        Opening,
        /// <summary>Network infrastructure.</summary>
        Infra,
        /// <summary>Network power.</summary>
        Power,
        /// <summary>WEP encryption activated.</summary>
        WepAuthenticate,
        /// <summary>Device associating.</summary>
        Associate,
        /// <summary>Deassociating from a Basic Service Set (SSID).</summary>
        DeAssociating,
        /// <summary>Deassociated from a Basic Service Set (SSID).</summary>
        DeAssociated,
        /// <summary>Network activity.</summary>
        Network,
        /// <summary>IP address found.</summary>
        Established,
        /// <summary>An unknown error occurs.</summary>
        Unknown,
        /// <summary>An error occurs.</summary>
        Error,
        /// <summary>Operation cancelled by user.</summary>
        CancelledByUser,

        // The names the connection module uses.
        /// <summary>Same as <see cref="Opening"/>.</summary>
        WifiOpening = Opening,
        /// <summary>Same as <see cref="Infra"/>.</summary>
        WifiInfra = Infra,
        /// <summary>Same as <see cref="Power"/>.</summary>
        WifiPower = Power,
        /// <summary>Same as <see cref="WepAuthenticate"/>.</summary>
        WifiWepAuthenticate = WepAuthenticate,
        /// <summary>Same as <see cref="Associate"/>.</summary>
        WifiAssociate = Associate,
        /// <summary>Same as <see cref="DeAssociating"/>.</summary>
        WifiDeAssociating = DeAssociating,
        /// <summary>Same as <see cref="DeAssociated"/>.</summary>
        WifiDeAssociated = DeAssociated,
        /// <summary>Same as <see cref="Network"/>.</summary>
        WifiNetwork = Network,
        /// <summary>Same as <see cref="Established"/>.</summary>
        WifiEstablished = Established,
        /// <summary>Same as <see cref="Unknown"/>.</summary>
        WifiUnknown = Unknown,
        /// <summary>Same as <see cref="Error"/>.</summary>
        WifiError = Error,
        /// <summary>Same as <see cref="CancelledByUser"/>.</summary>
        WifiCancelled = CancelledByUser
    }

    #endregion // EventStatusEnumeration

    #region HardwareStatusEnumeration

    /// <summary>
    /// Enumerates possible output of the hardware status query for an adapter.
    /// </summary>
    public enum HardwareStatusEnumeration
    {
        /// <summary>Adapter is disconnected.</summary>
        Disconnected,
        /// <summary>Adapter is connected.</summary>
        Connected,
        /// <summary>Status is unknown.</summary>
        Unknown
    }

    #endregion // HardwareStatusEnumeration

    #region InfraModeEnumeration

    /// <summary>
    /// Available infrastructure reseau mode for a Ssid.
    /// </summary>
    public enum InfraModeEnumeration
    {
        #region Enumeration

        /// <summary>Association in ad hoc mode.</summary>
        AdHoc = 0,
        /// <summary>Association using an access point.</summary>
        Infrastructure = 1,
        /// <summary>Unknown mode.</summary>
        Unknown = 2

        #endregion
    }

    #endregion // InfraModeEnumeration

    #region PowerMode

    /// <summary>
    /// Enumerates all available power mode. 
    /// Note: only usable in smartclient context (no implementation in symplicity yet).
    /// </summary>
    public enum PowerMode : int
    {
        /// <summary>Continuous access mode.</summary>
        Cam = 0,
        /// <summary>Maximum power saving.</summary>
        MaxPsp = 1,
        /// <summary>Fast power saving.</summary>
        FastPsp = 2
    }

    #endregion // PowerMode

    #region WepKeyFlagsEnumeration

    /// <summary>
    /// Enumerates all available settings for Wep encryption.
    /// </summary>
    public enum WepKeyFlagsEnumeration
    {
        /// <summary>No Wep key setting specified.</summary>
        None = 0,
        /// <summary>For Tx and Rx.</summary>
        TransmitAccessPoint = 1,
        /// <summary>For Rx only.</summary>
        PerClient = 2
    }

    #endregion // WepKeyFlagsEnumeration

    #region WifiTechnoEnumeration

    /// <summary>
    /// This enumeration is used to specify the wifi technology we want to use in symplicity. It's also
    /// used in smartclient if Network Management is handle by wpa_supplicant and not Windows. 
    /// </summary>
    public enum WifiTechnoEnumeration
    {
        /// <summary>Use Windows XP implementation, i.e. Network Driver Interface Specification.</summary>
        WpaSupplicant = 0,
        /// <summary>Use Windows Vista implementation, i.e. WLAN Beta API with wpa_supplicant.</summary>
        VistaWlanAPIWpaSupplicant = 1
    }

    #endregion // WifiTechnoEnumeration

    #region WpaProtocolEnum

    /// <summary>
    /// Enumerates all available settings for Wpa encryption and its authentcation.
    /// </summary>
    public enum WpaProtocolEnum
    {
        /// <summary>EAP-MsChap-MD5</summary>
        PEAP = 0,
        /// <summary>EAP-TLS</summary>
        TLS = 1,
        /// <summary>EAP-TTLS-MD5</summary>
        TTLS = 2,
        /// <summary>EAP-SIM</summary>
        SIM = 3,
        /// <summary>EAP-MD5-Challenge</summary>
        MD5 = 4
    }

    #endregion // WpaProtocolEnum
    #endregion // Enumerations

    #region Interface
    
    /// <summary>
    /// This interface allow a lot of functions used in Windows XP NDIS or Vista contexts. It adds a layer
    /// between applicative programmer and the demand to work with OIDs. NDIS documentation can be found at:
    /// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/netvista/hh/netvista/lanwlan_83fc627d-36f6-4c27-96a3-a3e1e1545ab1.xml.asp
    /// </summary>
    public interface IWifi : System.IDisposable
    {
        /// <summary>SSID association result.</summary>
        System.EventHandler<Quasato.WifiModule.Exception.WifiEventArgs> AssociateResultComplete { get; set; }
        /// <summary>Deassociation result.</summary>
        System.EventHandler<Quasato.WifiModule.Exception.WifiEventArgs> DeAssociateResultComplete { get; set; }
        /// <summary>Network device detected.</summary>
        System.EventHandler<Quasato.WifiModule.Exception.NetworkDeviceDetectedEventArgs> NetworkDeviceDetected { get; set; }

        /// <summary>
        /// Initializes NIC, vpn, sockets, etc ...
        /// </summary>
        /// <param name="path">Path.</param>
        /// <returns>Error code.</returns>
        long Initialize(string path);

        /// <summary>
        /// Uninitializes NIC, vpn, sockets, etc ...
        /// </summary>
        /// <returns>Error code.</returns>
        long Uninitialize();
        
        /// <summary>
        /// Return true if the initialization was done otherwise false.
        /// </summary>
        bool IsInitialized
        {
            get;
        }

        /// <summary>
        /// Returns information (adapter information) obtained on Windows or Vista. 
        /// </summary>
        /// <returns>ArrayList with all Adapters.</returns>
        System.Collections.ArrayList GetAdapterList();

        /// <summary>
        /// Gets the hardware status of the adapter in the layer field.
        /// </summary>
        /// <param name="adapterInfo">AdapterInfo.</param>
        /// <returns>The hardware status of the adapter in the layer field.</returns>
        HardwareStatusEnumeration GetHardwareStatus(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Return the AdapterInfo depending on the device name.
        /// </summary>
        /// <param name="deviceName">Device Name.</param>
        /// <returns>AdapterInfo.</returns>
        Quasato.WifiModule.Information.AdapterInfo GetAdapterFromDeviceName(string deviceName);

        /// <summary>
        /// Force an  disassociation.
        /// </summary>
        /// <param name="adapterInfo">Adapter to update informations.</param>
        /// <returns>True if deAssociation done else false.</returns>
        bool ForceDeAssociation(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Scans the Service Set available depending on the selected adapter.
        /// </summary>
        /// <param name="adapterInfo">Adapter to scan.</param>
        /// <returns>Error code.</returns>
        long Scan(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Updates adapterInfo informations, i.e. signal strength, link speed, mac address (soft and hardware), etc.
        /// </summary>
        /// <param name="adapterInfo">Adapter to update informations.</param>
        /// <returns>Adapter to update informations.</returns>
        Quasato.WifiModule.Information.AdapterInfo UpdateAdapterInfo(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Associate the adapter with an SSID. To associate, the adapter has to listen for Ssid statuses first
        /// (done in the constructor using a new thread) to okay association, i.e. when notification was sent to
        /// linked control.
        /// </summary>
        /// <param name="adapterInfo">Adapter to be associated.</param>
        /// <exception cref="System.IO.FileLoadException">Adapter information is not valid.</exception>
        /// <exception cref="System.OutOfMemoryException">Memory allocation failure.</exception>
        /// <exception cref="Quasato.WifiModule.Exception.WifiException">Use Quasato.WifiModule.Exception.WifiErrorLevel.GetErrorMessage(long) to obtain error message.</exception>
        void Associate(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Associate the adapter with an SSID using given parameters.
        /// </summary>
        /// <param name="adapterInfo">Adapter to be associated.</param>
        /// <param name="ssid">Ssid to be associated with.</param>
        void Associate(Quasato.WifiModule.Information.AdapterInfo adapterInfo, Quasato.WifiModule.Information.BssidInformation ssid);

        /// <summary>
        /// Deassociate the Ssid.
        /// </summary>
        /// <param name="adapterInfo">Adapter to deAssociate.</param>
        /// <exception cref="System.IO.FileLoadException">Adapter information is not valid.</exception>
        void DeAssociate(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Tells if the card is associated is to an SSID or not.
        /// </summary>
        /// <param name="adapterInfo">Adapter to obtain information from.</param>
        /// <returns>True if associated else false.</returns>
        bool IsAssociated(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Get all Ssid names available. 
        /// </summary>
        /// <returns>Current SsidList.</returns>
        System.Collections.ArrayList GetSsidList(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Get frames statistics depending on the NIC.
        /// </summary>
        /// <param name="adapterInfo">AdapterInfo to respect.</param>
        /// <returns>Adapter with its statistics.</returns>
        Quasato.WifiModule.Information.AdapterInfo GetStats(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Get encryption status.
        /// </summary>
        /// <param name="adapterInfo">AdapterInfo to respect.</param>
        /// <exception cref="System.IO.FileLoadException">Adapter information is not valid.</exception>
        /// <exception cref="Quasato.WifiModule.Exception.WifiException">Use Quasato.WifiModule.Exception.WifiErrorLevel.GetErrorMessage(long) to obtain error message.</exception>
        /// <returns>Wep status.</returns>
        EncryptionStatusEnumeration GetEncryptionStatus(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Set the Wep status, i.e. activated, deactivated, ...
        /// </summary>
        /// <param name="adapterInfo">AdapterInfo to respect.</param>
        /// <param name="wepStatus">Status.</param>
        /// <exception cref="System.IO.FileLoadException">Adapter information is not valid.</exception>
        /// <exception cref="Quasato.WifiModule.Exception.WifiException">Use Quasato.WifiModule.Exception.WifiErrorLevel.GetErrorMessage(long) to obtain error message.</exception>
        /// <returns>Adapter modfied.</returns>
        Quasato.WifiModule.Information.AdapterInfo SetEncryptionStatus(Quasato.WifiModule.Information.AdapterInfo adapterInfo, EncryptionStatusEnumeration wepStatus);

        /// <summary>
        /// Configure wep keys.
        /// </summary>
        /// <param name="adapterInfo">AdapterInfo to respect.</param>
        /// <exception cref="System.IO.FileLoadException">Adapter information is not valid.</exception>
        /// <exception cref="Quasato.WifiModule.Exception.WifiException">Use Quasato.WifiModule.Exception.WifiErrorLevel.GetErrorMessage(long) to obtain error message.</exception>
        /// <returns>Adapter modfied.</returns>
        Quasato.WifiModule.Information.AdapterInfo SetWepKeys(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Says if WPA is supported on our client. 
        /// </summary>
        /// <param name="adapterInfo">Adapter information</param>
        /// <returns>True is yes otherwise no</returns>
        bool IsWpaSupported(Quasato.WifiModule.Information.AdapterInfo adapterInfo);
             
        /// <summary>
        /// Says if WPA2 is supported on our client. 
        /// </summary>
        /// <param name="adapterInfo">Adapter informations</param>
        /// <returns>True if yes otherwise no</returns>
        bool IsWpa2Supported(Quasato.WifiModule.Information.AdapterInfo adapterInfo);

        /// <summary>
        /// Installation of the hook. It allows your program to have easier default settings of wzcsvc than in windows xp wifi driver.
        /// </summary>
        /// <returns>true if success else false</returns>
        bool WzcHook();

        /// <summary>
        /// Uninstallation of the hook. It allows your program to have easier default settings of wzcsvc than in windows xp wifi driver.
        /// </summary>
        /// <returns>true if success else false</returns>
        bool WzcUnhook();

        #region Smart Client Management functions

        /// <summary>
        /// Login to smartclient to gain access to the network.
        /// </summary>
        /// <param name="login">Login to be used.</param>
        /// <param name="password">Password to be used.</param>
        /// <param name="defaultUrl">Default homepage to display.</param>
        /// <returns>True if login succeeded else false.</returns>
        bool SmartClientLogin(string login, string password, string defaultUrl);
        
        /// <summary>
        /// Logoff from smartclient.
        /// </summary>
        void SmartClientLogoff();

        #endregion // Smart Client Management functions
    }

    #endregion // Interface

    #region Main Interface

    /// <summary>
    /// This interface serves as factory to return a referenced implemented in IWifi. It also library using the technology chosen. For instance
    /// Windows XP has one implementation, Vista as another one and SymplicityWifi2-2 Smart Client is based on the Windows XP implementation.
    /// </summary>
    public interface IWifiLayer
    {
        /// <summary>
        /// Return an instance of IWifi. This instance is based on OIDs communicating with a driver depending on the operating system.
        /// </summary>
        /// <returns>Instance of IWifi and an effective implementation to communicate with the wireless card of the computer.</returns>
        /// <exception cref="System.IO.FileLoadException">Dll is not found.</exception>
        /// <exception cref="System.NullReferenceException">Implementation not found.</exception>
        IWifi GetInstance();

        /// <summary>
        /// Return an instance of IWifi. This instance is based on OIDs communicating with a driver depending on the operating system.
        /// This overloaded constructor is needed in smartclient use since Windows XP doesn't implement active network control 
        /// management itself through OIDs but a third party software. Usage:
        /// 1. GetInstance() --> WinXP mode
        /// 2. GetInstance(WifiTechnoEnumeration.WpaSupplicant) --> Windows XP mode using WPASupplicant (i.e. smartclient mode)
        /// 3. GetInstance(WifiTechnoEnumeration.VistaWlanAPIWpaSupplicant) --> Vista implementation in the future symplicity version.
        /// </summary>
        /// <param name="wifiTechno">Wifi technology to be used.</param>
        /// <returns>Instance of IWifi and an effective implementation to communicate with the wireless card of the computer.</returns>
        /// <exception cref="System.IO.FileLoadException">Dll is not found.</exception>
        /// <exception cref="System.NullReferenceException">Implementation not found.</exception>
        IWifi GetInstance(WifiTechnoEnumeration wifiTechno);
    }

    #endregion // Main Interface
} // namespace Quasato.WifiModule
