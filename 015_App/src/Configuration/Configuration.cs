/*
 * Holds one feature and display profile that the standard XmlSerializer reads from or writes to
 * XML, plus a root container for a product list in a second namespace. SubProduct is a flat set of
 * properties, and each property passes straight through to a private field, so serialization only
 * copies values in and out. Defaults come from the field initializers, which run when the
 * parameterless constructor builds the object, before the serializer fills in whatever elements
 * the XML holds. Three matching methods test a loaded profile against a skin name, a device
 * identity with its transport type, and a SIM number; each scans a list of regular expressions and
 * stops at the first hit. No setter validates its value, so ranges and consistency between related
 * flags depend on the XML and on the code that reads these values.
 */
namespace Configuration
{
	/// <summary>
	/// Serializable only marks the class for runtime serialization; the XML layout comes from the
	/// XmlRoot and XmlElement attributes. XmlRoot names the element only when a SubProduct is the
	/// document root; when it is nested in another serialized type, that member's attribute decides
	/// the name.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlRoot("SubProduct")]
	public class SubProduct
	{
		/// <summary>
		/// Each property maps to a child element whose name is the string in its attribute.
		/// Renaming that string stops existing XML files from filling the property, while renaming
		/// only the C# property leaves the format unchanged.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Name")]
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
		/// <summary>
		/// Id is parsed as an int, so a non-numeric Id element makes deserialization throw instead
		/// of falling back to zero.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Id")]
		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}
		/// <summary>
		/// ShowHelpInDashboard and ShowHomeInDashboard start true through their field initializers,
		/// so an XML file without these elements leaves them on, while most other flags here
		/// default to false.
		/// </summary>
		[System.Xml.Serialization.XmlElement("ShowHelpInDashboard")]
		public bool ShowHelpInDashboard
		{
			get
			{
				return showHelpInDashboard;
			}
			set
			{
				showHelpInDashboard = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ShowHomeInDashboard")]
		public bool ShowHomeInDashboard
		{
			get
			{
				return showHomeInDashboard;
			}
			set
			{
				showHomeInDashboard = value;
			}
		}
		[System.Xml.Serialization.XmlElement("DoNotShowMobileOnMenu")]
		public bool DoNotShowMobileOnMenu
		{
			get
			{
				return doNotShowMobileOnMenu;
			}
			set
			{
				doNotShowMobileOnMenu = value;
			}
		}
		[System.Xml.Serialization.XmlElement("DoNotShowPhoneConnectedLink")]
		public bool DoNotShowPhoneConnectedLink
		{
			get
			{
				return doNotShowPhoneConnectedLink;
			}
			set
			{
				doNotShowPhoneConnectedLink = value;
			}
		}
		/// <summary>
		/// ShowEmailButton and ShowBrowserButton also default to true when their elements are
		/// absent.
		/// </summary>
		[System.Xml.Serialization.XmlElement("ShowEmailButton")]
		public bool ShowEmailButton
		{
			get
			{
				return showEmailButton;
			}
			set
			{
				showEmailButton = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ShowBrowserButton")]
		public bool ShowBrowserButton
		{
			get
			{
				return showBrowserButton;
			}
			set
			{
				showBrowserButton = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ShowOnlyOperator")]
		public bool ShowOnlyOperator
		{
			get
			{
				return showOnlyOperator;
			}
			set
			{
				showOnlyOperator = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ReplaceQuestionMarkByUnknown")]
		public bool ReplaceQuestionMarkByUnknown
		{
			get
			{
				return replaceQuestionMarkByUnknown;
			}
			set
			{
				replaceQuestionMarkByUnknown = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Wifi")]
		public bool Wifi
		{
			get
			{
				return wifi;
			}
			set
			{
				wifi = value;
			}
		}
		[System.Xml.Serialization.XmlElement("DisableWirelessComponent")]
		public bool DisableWirelessComponent
		{
			get
			{
				return disableWirelessComponent;
			}
			set
			{
				disableWirelessComponent = value;
			}
		}
		/// <summary>
		/// WirelessMinimumScanValue starts at 1, but the setter accepts any int, including zero and
		/// negatives.
		/// </summary>
		[System.Xml.Serialization.XmlElement("WirelessMinimumScanValue")]
		public int WirelessMinimumScanValue
		{
			get
			{
				return wirelessMinimumScanValue;
			}
			set
			{
				wirelessMinimumScanValue = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ShowHiddenSsid")]
		public bool ShowHiddenSsid
		{
			get
			{
				return showHiddenSsid;
			}
			set
			{
				showHiddenSsid = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ConnectHiddenSsid")]
		public bool ConnectHiddenSsid
		{
			get
			{
				return connectHiddenSsid;
			}
			set
			{
				connectHiddenSsid = value;
			}
		}
		/// <summary>
		/// ForceOperator has no initializer, so it stays null when the element is absent; readers
		/// must allow for null.
		/// </summary>
		[System.Xml.Serialization.XmlElement("ForceOperator")]
		public string ForceOperator
		{
			get
			{
				return forceOperator;
			}
			set
			{
				forceOperator = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Fax")]
		public bool Fax
		{
			get
			{
				return fax;
			}
			set
			{
				fax = value;
			}
		}
		[System.Xml.Serialization.XmlElement("SyncML")]
		public bool SyncML
		{
			get
			{
				return syncML;
			}
			set
			{
				syncML = value;
			}
		}
		[System.Xml.Serialization.XmlElement("SmartSync")]
		public bool SmartSync
		{
			get
			{
				return smartSync;
			}
			set
			{
				smartSync = value;
			}
		}
		/// <summary>
		/// The three SupportCnxParameters flags all default to true, so they have to be switched
		/// off explicitly in the XML.
		/// </summary>
		[System.Xml.Serialization.XmlElement("SupportCnxParametersQos")]
		public bool SupportCnxParametersQos
		{
			get
			{
				return supportCnxParametersQos;
			}
			set
			{
				supportCnxParametersQos = value;
			}
		}
		[System.Xml.Serialization.XmlElement("SupportCnxParametersSecurity")]
		public bool SupportCnxParametersSecurity
		{
			get
			{
				return supportCnxParametersSecurity;
			}
			set
			{
				supportCnxParametersSecurity = value;
			}
		}
		[System.Xml.Serialization.XmlElement("SupportCnxParametersAdvanced")]
		public bool SupportCnxParametersAdvanced
		{
			get
			{
				return supportCnxParametersAdvanced;
			}
			set
			{
				supportCnxParametersAdvanced = value;
			}
		}
		/// <summary>
		/// DateTimeSyncSettings defaults to true like the connection parameter flags above.
		/// </summary>
		[System.Xml.Serialization.XmlElement("DateTimeSyncSettings")]
		public bool DateTimeSyncSettings
		{
			get
			{
				return dateTimeSyncSettings;
			}
			set
			{
				dateTimeSyncSettings = value;
			}
		}
		[System.Xml.Serialization.XmlElement("UseFriendlyHotspots")]
		public bool UseFriendlyHotspots
		{
			get
			{
				return useFriendlyHotspots;
			}
			set
			{
				useFriendlyHotspots = value;
			}
		}
		[System.Xml.Serialization.XmlElement("WpaSupport")]
		public bool WpaSupport
		{
			get
			{
				return wpaSupport;
			}
			set
			{
				wpaSupport = value;
			}
		}
		[System.Xml.Serialization.XmlElement("EapSimSupport")]
		public bool EapSimSupport
		{
			get
			{
				return eapSimSupport;
			}
			set
			{
				eapSimSupport = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Wispr")]
		public bool Wispr
		{
			get
			{
				return wispr;
			}
			set
			{
				wispr = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ConfigureWisprAtInstall")]
		public bool ConfigureWisprAtInstall
		{
			get
			{
				return configureWisprAtInstall;
			}
			set
			{
				configureWisprAtInstall = value;
			}
		}
		[System.Xml.Serialization.XmlElement("WisprLoginUrl")]
		public string WisprLoginUrl
		{
			get
			{
				return wisprLoginUrl;
			}
			set
			{
				wisprLoginUrl = value;
			}
		}
		[System.Xml.Serialization.XmlElement("WisprCredentialsLabel")]
		public string WisprCredentialsLabel
		{
			get
			{
				return wisprCredentialsLabel;
			}
			set
			{
				wisprCredentialsLabel = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ForceWirelessDisconnection")]
		public bool ForceWirelessDisconnection
		{
			get
			{
				return forceWirelessDisconnection;
			}
			set
			{
				forceWirelessDisconnection = value;
			}
		}
		[System.Xml.Serialization.XmlElement("MobileIP")]
		public bool MobileIP
		{
			get
			{
				return mobileIP;
			}
			set
			{
				mobileIP = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Proxy")]
		public bool Proxy
		{
			get
			{
				return proxy;
			}
			set
			{
				proxy = value;
			}
		}
		[System.Xml.Serialization.XmlElement("WiFiLocator")]
		public bool WiFiLocator
		{
			get
			{
				return wiFiLocator;
			}
			set
			{
				wiFiLocator = value;
			}
		}
		[System.Xml.Serialization.XmlElement("VPN")]
		public bool VPN
		{
			get
			{
				return vpn;
			}
			set
			{
				vpn = value;
			}
		}
		[System.Xml.Serialization.XmlElement("SupportLANDevice")]
		public bool SupportLANDevice
		{
			get
			{
				return supportLANDevice;
			}
			set
			{
				supportLANDevice = value;
			}
		}
		[System.Xml.Serialization.XmlElement("TcpIpOptimise")]
		public bool TcpIpOptimise
		{
			get
			{
				return tcpIpOptimise;
			}
			set
			{
				tcpIpOptimise = value;
			}
		}
		[System.Xml.Serialization.XmlElement("EnableDataDialer")]
		public bool EnableDataDialer
		{
			get
			{
				return enableDataDialer;
			}
			set
			{
				enableDataDialer = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ChangePinCodeIsAction")]
		public bool ChangePinCodeIsAction
		{
			get
			{
				return changePinCodeIsAction;
			}
			set
			{
				changePinCodeIsAction = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Detection")]
		public bool Detection
		{
			get
			{
				return detection;
			}
			set
			{
				detection = value;
			}
		}
		[System.Xml.Serialization.XmlElement("BindApplicationToExternalDevice")]
		public bool BindApplicationToExternalDevice
		{
			get
			{
				return bindApplicationToExternalDevice;
			}
			set
			{
				bindApplicationToExternalDevice = value;
			}
		}
		[System.Xml.Serialization.XmlElement("CheckHardwareLockAtStartup")]
		public bool CheckHardwareLockAtStartup
		{
			get
			{
				return checkHardwareLockAtStartup;
			}
			set
			{
				checkHardwareLockAtStartup = value;
			}
		}
		[System.Xml.Serialization.XmlElement("CheckHardwareLockAtRunTime")]
		public bool CheckHardwareLockAtRunTime
		{
			get
			{
				return checkHardwareLockAtRunTime;
			}
			set
			{
				checkHardwareLockAtRunTime = value;
			}
		}
		[System.Xml.Serialization.XmlElement("CheckHardwareLockAtClosure")]
		public bool CheckHardwareLockAtClosure
		{
			get
			{
				return checkHardwareLockAtClosure;
			}
			set
			{
				checkHardwareLockAtClosure = value;
			}
		}
		[System.Xml.Serialization.XmlElement("CheckHardwareLockDisplayUI")]
		public bool CheckHardwareLockDisplayUI
		{
			get
			{
				return checkHardwareLockDisplayUI;
			}
			set
			{
				checkHardwareLockDisplayUI = value;
			}
		}
		/// <summary>
		/// ShowSeamlessKeySettings defaults to true. Each Store...OnSeamlessKey flag and its
		/// matching DefaultPref flag are independent fields, and nothing here keeps a pair
		/// consistent.
		/// </summary>
		[System.Xml.Serialization.XmlElement("ShowSeamlessKeySettings")]
		public bool ShowSeamlessKeySettings
		{
			get
			{
				return showSeamlessKeySettings;
			}
			set
			{
				showSeamlessKeySettings = value;
			}
		}
		[System.Xml.Serialization.XmlElement("StorePrefsOnSeamlessKey")]
		public bool StorePrefsOnSeamlessKey
		{
			get
			{
				return storePrefsOnSeamlessKey;
			}
			set
			{
				storePrefsOnSeamlessKey = value;
			}
		}
		[System.Xml.Serialization.XmlElement("StorePrefsOnSeamlessKeyDefaultPref")]
		public bool StorePrefsOnSeamlessKeyDefaultPref
		{
			get
			{
				return storePrefsOnSeamlessKeyDefaultPref;
			}
			set
			{
				storePrefsOnSeamlessKeyDefaultPref = value;
			}
		}
		[System.Xml.Serialization.XmlElement("StoreCacheOnSeamlessKey")]
		public bool StoreCacheOnSeamlessKey
		{
			get
			{
				return storeCacheOnSeamlessKey;
			}
			set
			{
				storeCacheOnSeamlessKey = value;
			}
		}
		[System.Xml.Serialization.XmlElement("StoreCacheOnSeamlessKeyDefaultPref")]
		public bool StoreCacheOnSeamlessKeyDefaultPref
		{
			get
			{
				return storeCacheOnSeamlessKeyDefaultPref;
			}
			set
			{
				storeCacheOnSeamlessKeyDefaultPref = value;
			}
		}
		[System.Xml.Serialization.XmlElement("SaveUserParametersOnKey")]
		public bool SaveUserParametersOnKey
		{
			get
			{
				return saveUserParametersOnKey;
			}
			set
			{
				saveUserParametersOnKey = value;
			}
		}
		[System.Xml.Serialization.XmlElement("UserParametersFile")]
		public string UserParametersFile
		{
			get
			{
				return userParametersFile;
			}
			set
			{
				userParametersFile = value;
			}
		}
		[System.Xml.Serialization.XmlElement("UseCommutationService")]
		public bool UseCommutationService
		{
			get
			{
				return useCommutationService;
			}
			set
			{
				useCommutationService = value;
			}
		}
		[System.Xml.Serialization.XmlElement("CommutationServiceName")]
		public string CommutationServiceName
		{
			get
			{
				return commutationServiceName;
			}
			set
			{
				commutationServiceName = value;
			}
		}
		[System.Xml.Serialization.XmlElement("CommutationActivePinMessage")]
		public int CommutationActivePinMessage
		{
			get
			{
				return commutationActivePinMessage;
			}
			set
			{
				commutationActivePinMessage = value;
			}
		}
		[System.Xml.Serialization.XmlElement("UseQuasatoSCPService")]
		public bool UseQuasatoSCPService
		{
			get
			{
				return useQuasatoSCPService;
			}
			set
			{
				useQuasatoSCPService = value;
			}
		}
		[System.Xml.Serialization.XmlElement("SupportDebugSettings")]
		public bool SupportDebugSettings
		{
			get
			{
				return supportDebugSettings;
			}
			set
			{
				supportDebugSettings = value;
			}
		}
		/// <summary>
		/// SupportExpertSettings defaults to true, while SupportDebugSettings defaults to false.
		/// </summary>
		[System.Xml.Serialization.XmlElement("SupportExpertSettings")]
		public bool SupportExpertSettings
		{
			get
			{
				return supportExpertSettings;
			}
			set
			{
				supportExpertSettings = value;
			}
		}
		[System.Xml.Serialization.XmlElement("SupportWindowsFileExplorer")]
		public bool SupportWindowsFileExplorer
		{
			get
			{
				return supportWindowsFileExplorer;
			}
			set
			{
				supportWindowsFileExplorer = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Ndis")]
		public bool Ndis
		{
			get
			{
				return ndis;
			}
			set
			{
				ndis = value;
			}
		}
		/// <summary>
		/// UseNdisDefaultPref defaults to true while Ndis defaults to false; setting one never
		/// changes the other.
		/// </summary>
		[System.Xml.Serialization.XmlElement("UseNdisDefaultPref")]
		public bool UseNdisDefaultPref
		{
			get
			{
				return useNdisDefaultPref;
			}
			set
			{
				useNdisDefaultPref = value;
			}
		}
		[System.Xml.Serialization.XmlElement("TransfertPhoneData")]
		public bool TransfertPhoneData
		{
			get
			{
				return transfertPhoneData;
			}
			set
			{
				transfertPhoneData = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ModeU3")]
		public bool ModeU3
		{
			get
			{
				return modeU3;
			}
			set
			{
				modeU3 = value;
			}
		}
		[System.Xml.Serialization.XmlElement("StoreDataInApplicationDrive")]
		public bool StoreDataInApplicationDrive
		{
			get
			{
				return storeDataInApplicationDrive;
			}
			set
			{
				storeDataInApplicationDrive = value;
			}
		}
		[System.Xml.Serialization.XmlElement("RemoveCacheFromHardDisk")]
		public bool RemoveCacheFromHardDisk
		{
			get
			{
				return removeCacheFromHardDisk;
			}
			set
			{
				removeCacheFromHardDisk = value;
			}
		}
		[System.Xml.Serialization.XmlElement("RemoveCacheFromHardDiskDefaultPref")]
		public bool RemoveCacheFromHardDiskDefaultPref
		{
			get
			{
				return removeCacheFromHardDiskDefaultPref;
			}
			set
			{
				removeCacheFromHardDiskDefaultPref = value;
			}
		}
		[System.Xml.Serialization.XmlElement("BluetoothDetect")]
		public bool BluetoothDetect
		{
			get
			{
				return bluetoothDetect;
			}
			set
			{
				bluetoothDetect = value;
			}
		}
		[System.Xml.Serialization.XmlElement("FirmwareUpdate")]
		public string FirmwareUpdate
		{
			get
			{
				return firmwareUpdate;
			}
			set
			{
				firmwareUpdate = value;
			}
		}
		[System.Xml.Serialization.XmlElement("BTDiscoveryDefaultPref")]
		public bool BTDiscoveryDefaultPref
		{
			get
			{
				return btDiscoveryDefaultPref;
			}
			set
			{
				btDiscoveryDefaultPref = value;
			}
		}
		[System.Xml.Serialization.XmlElement("BTDiscoveryIntervalDefaultPref")]
		public int BTDiscoveryIntervalDefaultPref
		{
			get
			{
				return btDiscoveryIntervalDefaultPref;
			}
			set
			{
				btDiscoveryIntervalDefaultPref = value;
			}
		}
		[System.Xml.Serialization.XmlElement("OutphoneWelcomeScreen")]
		public bool OutphoneWelcomeScreen
		{
			get
			{
				return outphoneWelcomeScreen;
			}
			set
			{
				outphoneWelcomeScreen = value;
			}
		}
		/// <summary>
		/// Print defaults to true when the element is missing.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Print")]
		public bool Print
		{
			get
			{
				return print;
			}
			set
			{
				print = value;
			}
		}
		[System.Xml.Serialization.XmlElement("MessagesReadDraftsSent")]
		public bool MessagesReadDraftsSent
		{
			get
			{
				return messagesReadDraftsSent;
			}
			set
			{
				messagesReadDraftsSent = value;
			}
		}
		[System.Xml.Serialization.XmlElement("MessagesStoreAndSend")]
		public bool MessagesStoreAndSend
		{
			get
			{
				return messagesStoreAndSend;
			}
			set
			{
				messagesStoreAndSend = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Outphone")]
		public bool Outphone
		{
			get
			{
				return outphone;
			}
			set
			{
				outphone = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Sms")]
		public bool Sms
		{
			get
			{
				return sms;
			}
			set
			{
				sms = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Mms")]
		public bool Mms
		{
			get
			{
				return mms;
			}
			set
			{
				mms = value;
			}
		}
		/// <summary>
		/// SupportReplyAllMms defaults to true even though Mms defaults to false; no coupling
		/// between the two is enforced.
		/// </summary>
		[System.Xml.Serialization.XmlElement("SupportReplyAllMms")]
		public bool SupportReplyAllMms
		{
			get
			{
				return supportReplyAllMms;
			}
			set
			{
				supportReplyAllMms = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Contacts")]
		public bool Contacts
		{
			get
			{
				return contacts;
			}
			set
			{
				contacts = value;
			}
		}
		[System.Xml.Serialization.XmlElement("BackupPhotos")]
		public bool BackupPhotos
		{
			get
			{
				return backupPhotos;
			}
			set
			{
				backupPhotos = value;
			}
		}
		[System.Xml.Serialization.XmlElement("WindowsMobile")]
		public bool WindowsMobile
		{
			get
			{
				return windowsMobile;
			}
			set
			{
				windowsMobile = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Calls")]
		public bool Calls
		{
			get
			{
				return calls;
			}
			set
			{
				calls = value;
			}
		}
		[System.Xml.Serialization.XmlElement("AllowIncomingCalls")]
		public bool AllowIncomingCalls
		{
			get
			{
				return allowIncomingCalls;
			}
			set
			{
				allowIncomingCalls = value;
			}
		}
		/// <summary>
		/// SimultaneousCalls starts at zero and has no bounds check.
		/// </summary>
		[System.Xml.Serialization.XmlElement("SimultaneousCalls")]
		public int SimultaneousCalls
		{
			get
			{
				return simultaneousCalls;
			}
			set
			{
				simultaneousCalls = value;
			}
		}
		[System.Xml.Serialization.XmlElement("VEvents")]
		public bool VEvents
		{
			get
			{
				return vEvents;
			}
			set
			{
				vEvents = value;
			}
		}
		[System.Xml.Serialization.XmlElement("VTodos")]
		public bool VTodos
		{
			get
			{
				return vTodos;
			}
			set
			{
				vTodos = value;
			}
		}
		[System.Xml.Serialization.XmlElement("DisconnectOnStatisticformClosed")]
		public bool DisconnectOnStatisticformClosed
		{
			get
			{
				return disconnectOnStatisticformClosed;
			}
			set
			{
				disconnectOnStatisticformClosed = value;
			}
		}
		[System.Xml.Serialization.XmlElement("LocalPhoneBooks")]
		public string LocalPhoneBooks
		{
			get
			{
				return localPhoneBooks;
			}
			set
			{
				localPhoneBooks = value;
			}
		}
		[System.Xml.Serialization.XmlElement("MultiMedia")]
		public bool MultiMedia
		{
			get
			{
				return multiMedia;
			}
			set
			{
				multiMedia = value;
			}
		}
		[System.Xml.Serialization.XmlElement("MultiMediaInMassStorage")]
		public bool MultiMediaInMassStorage
		{
			get
			{
				return multiMediaInMassStorage;
			}
			set
			{
				multiMediaInMassStorage = value;
			}
		}
		/// <summary>
		/// XmlElement on an array means each entry is a separate Skins element placed directly
		/// under SubProduct with no wrapper; two Skins elements produce a two-item array. The
		/// entries are regular expressions consumed by MatchesSkin, not literal skin names.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Skins")]
		public string[] Skins
		{
			get
			{
				return skins;
			}
			set
			{
				skins = value;
			}
		}
		[System.Xml.Serialization.XmlElement("SyncMLDirectSync")]
		public bool SyncMLDirectSync
		{
			get
			{
				return syncMLDirectSync;
			}
			set
			{
				syncMLDirectSync = value;
			}
		}
		/// <summary>
		/// ShortcutSupport defaults to 1, and nothing here ties it to MaximumShortcuts.
		/// </summary>
		[System.Xml.Serialization.XmlElement("ShortcutSupport")]
		public int ShortcutSupport
		{
			get
			{
				return shortcutSupport;
			}
			set
			{
				shortcutSupport = value;
			}
		}
		/// <summary>
		/// DetectionStrings repeats flatly in the same way as Skins. Its entries are patterns that
		/// MatchesDetection tests against the text "Manufacturer-Model".
		/// </summary>
		[System.Xml.Serialization.XmlElement("DetectionStrings")]
		public string[] DetectionStrings
		{
			get
			{
				return detectionStrings;
			}
			set
			{
				detectionStrings = value;
			}
		}
		/// <summary>
		/// IMSILocks entries are regular expressions that MatchesImsi tests against a SIM number;
		/// like Skins, they repeat as sibling elements.
		/// </summary>
		[System.Xml.Serialization.XmlElement("IMSILocks")]
		public string[] IMSILocks
		{
			get
			{
				return imsiLocks;
			}
			set
			{
				imsiLocks = value;
			}
		}
		/// <summary>
		/// Unlike the string lists, TransportLocks has a wrapper: one TransportLocks element
		/// containing TransportLock children, each holding an int. MatchesDetection uses these
		/// values to filter by transport type.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem("TransportLock")]
		[System.Xml.Serialization.XmlArray("TransportLocks")]
		public int[] TransportLocks
		{
			get
			{
				return transportLocks;
			}
			set
			{
				transportLocks = value;
			}
		}
		/// <summary>
		/// This array sits under a HardwareLocks wrapper element. No array item name is given, so
		/// each item uses the serializer's default element name for JaldeVel.HardwareLock.
		/// </summary>
		[System.Xml.Serialization.XmlArray("HardwareLocks")]
		public JaldeVel.HardwareLock[] HardwareLocks
		{
			get
			{
				return hardwareLocks;
			}
			set
			{
				hardwareLocks = value;
			}
		}
		[System.Xml.Serialization.XmlElement("LiveUpdate")]
		public bool LiveUpdate
		{
			get
			{
				return liveUpdate;
			}
			set
			{
				liveUpdate = value;
			}
		}
		[System.Xml.Serialization.XmlElement("Appearance")]
		public bool Appearance
		{
			get
			{
				return appearance;
			}
			set
			{
				appearance = value;
			}
		}
		[System.Xml.Serialization.XmlElement("OutlookSync")]
		public bool OutlookSync
		{
			get
			{
				return outlookSync;
			}
			set
			{
				outlookSync = value;
			}
		}
		[System.Xml.Serialization.XmlElement("DuplicatedContactRemoval")]
		public bool DuplicatedContactRemoval
		{
			get
			{
				return duplicatedContactRemoval;
			}
			set
			{
				duplicatedContactRemoval = value;
			}
		}
		[System.Xml.Serialization.XmlElement("SupportPin2")]
		public bool SupportPin2
		{
			get
			{
				return supportPin2;
			}
			set
			{
				supportPin2 = value;
			}
		}
		[System.Xml.Serialization.XmlElement("RemoveHistory")]
		public bool RemoveHistory
		{
			get
			{
				return removeHistory;
			}
			set
			{
				removeHistory = value;
			}
		}
		[System.Xml.Serialization.XmlElement("DRVInstallSupport")]
		public bool DRVInstallSupport
		{
			get
			{
				return drvInstallSupport;
			}
			set
			{
				drvInstallSupport = value;
			}
		}
		[System.Xml.Serialization.XmlElement("DRVPreinstallSupport")]
		public bool DRVPreinstallSupport
		{
			get
			{
				return drvPreinstallSupport;
			}
			set
			{
				drvPreinstallSupport = value;
			}
		}
		[System.Xml.Serialization.XmlElement("DRVHotPlugAndInstallSupport")]
		public bool DRVHotPlugAndInstallSupport
		{
			get
			{
				return drvHotPlugAndInstallSupport;
			}
			set
			{
				drvHotPlugAndInstallSupport = value;
			}
		}
		/// <summary>
		/// DRVTimeBetweenInstallationAndDiscovery defaults to 3000 and
		/// DRVTimeBeforeStopWindowsAnalysis defaults to zero; neither value is range-checked.
		/// </summary>
		[System.Xml.Serialization.XmlElement("DRVTimeBetweenInstallationAndDiscovery")]
		public int DRVTimeBetweenInstallationAndDiscovery
		{
			get
			{
				return drvTimeBetweenInstallationAndDiscovery;
			}
			set
			{
				drvTimeBetweenInstallationAndDiscovery = value;
			}
		}
		[System.Xml.Serialization.XmlElement("DRVTimeBeforeStopWindowsAnalysis")]
		public int DRVTimeBeforeStopWindowsAnalysis
		{
			get
			{
				return drvTimeBeforeStopWindowsAnalysis;
			}
			set
			{
				drvTimeBeforeStopWindowsAnalysis = value;
			}
		}
		[System.Xml.Serialization.XmlElement("DRVVersionToRedist")]
		public string DRVVersionToRedist
		{
			get
			{
				return drvVersionToRedist;
			}
			set
			{
				drvVersionToRedist = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ShowConnectAnimation")]
		public bool ShowConnectAnimation
		{
			get
			{
				return showConnectAnimation;
			}
			set
			{
				showConnectAnimation = value;
			}
		}
		[System.Xml.Serialization.XmlElement("PromptOnDisconnect")]
		public bool PromptOnDisconnect
		{
			get
			{
				return promptOnDisconnect;
			}
			set
			{
				promptOnDisconnect = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ReplaceQmarkByHelp")]
		public bool ReplaceQmarkByHelp
		{
			get
			{
				return replaceQmarkByHelp;
			}
			set
			{
				replaceQmarkByHelp = value;
			}
		}
		/// <summary>
		/// MinimalRefreshInfoFreq defaults to 60 and RefreshInfoExpiration defaults to -1. The
		/// negative default shows that this field is not limited to non-negative values, so
		/// consumers must handle -1.
		/// </summary>
		[System.Xml.Serialization.XmlElement("MinimalRefreshInfoFreq")]
		public int MinimalRefreshInfoFreq
		{
			get
			{
				return minimalRefreshInfoFreq;
			}
			set
			{
				minimalRefreshInfoFreq = value;
			}
		}
		[System.Xml.Serialization.XmlElement("RefreshInfoExpiration")]
		public int RefreshInfoExpiration
		{
			get
			{
				return refreshInfoExpiration;
			}
			set
			{
				refreshInfoExpiration = value;
			}
		}
		[System.Xml.Serialization.XmlElement("MassStorageAlert")]
		public bool MassStorageAlert
		{
			get
			{
				return massStorageAlert;
			}
			set
			{
				massStorageAlert = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ForceManualMode")]
		public bool ForceManualMode
		{
			get
			{
				return forceManualMode;
			}
			set
			{
				forceManualMode = value;
			}
		}
		[System.Xml.Serialization.XmlElement("HideWCDMAFirst")]
		public bool HideWCDMAFirst
		{
			get
			{
				return hideWCDMAFirst;
			}
			set
			{
				hideWCDMAFirst = value;
			}
		}
		[System.Xml.Serialization.XmlElement("HideOutphonesInMenu")]
		public bool HideOutphonesInMenu
		{
			get
			{
				return hideOutphonesInMenu;
			}
			set
			{
				hideOutphonesInMenu = value;
			}
		}
		[System.Xml.Serialization.XmlElement("ManualOperatorAttachFailedWarning")]
		public bool ManualOperatorAttachFailedWarning
		{
			get
			{
				return manualOperatorAttachFailedWarning;
			}
			set
			{
				manualOperatorAttachFailedWarning = value;
			}
		}
		[System.Xml.Serialization.XmlElement("CheckCompatibility")]
		public bool CheckCompatibility
		{
			get
			{
				return checkCompatibility;
			}
			set
			{
				checkCompatibility = value;
			}
		}
		[System.Xml.Serialization.XmlElement("CheckFirmware")]
		public bool CheckFirmware
		{
			get
			{
				return checkFirmware;
			}
			set
			{
				checkFirmware = value;
			}
		}
		/// <summary>
		/// MaximumShortcuts defaults to 20 and MaximumConnectionProfiles to 1000. These are only
		/// stored here; no code here enforces either limit.
		/// </summary>
		[System.Xml.Serialization.XmlElement("MaximumShortcuts")]
		public int MaximumShortcuts
		{
			get
			{
				return maximumShortcuts;
			}
			set
			{
				maximumShortcuts = value;
			}
		}
		[System.Xml.Serialization.XmlElement("MaximumConnectionProfiles")]
		public int MaximumConnectionProfiles
		{
			get
			{
				return maximumConnectionProfiles;
			}
			set
			{
				maximumConnectionProfiles = value;
			}
		}
		[System.Xml.Serialization.XmlElement("FlightMode")]
		public bool FlightMode
		{
			get
			{
				return flightMode;
			}
			set
			{
				flightMode = value;
			}
		}
		/// <summary>
		/// The color properties are kept as raw strings and never parsed here, so any text is
		/// accepted and a bad value only shows up where it is consumed.
		/// </summary>
		[System.Xml.Serialization.XmlElement("AlerteColor")]
		public string AlerteColor
		{
			get
			{
				return alerteColor;
			}
			set
			{
				alerteColor = value;
			}
		}
		[System.Xml.Serialization.XmlElement("InfoColor")]
		public string InfoColor
		{
			get
			{
				return infoColor;
			}
			set
			{
				infoColor = value;
			}
		}
		[System.Xml.Serialization.XmlElement("BlinkColor")]
		public string BlinkColor
		{
			get
			{
				return blinkColor;
			}
			set
			{
				blinkColor = value;
			}
		}
		/// <summary>
		/// XmlSerializer reads and writes only public members, so these private fields are reached
		/// only through the properties above, and their initializers are the defaults for absent
		/// elements.
		/// </summary>
		private int id;
		private string name;
		private bool showHelpInDashboard = true;
		private bool showHomeInDashboard = true;
		private bool flightMode;
		private bool doNotShowMobileOnMenu;
		private bool doNotShowPhoneConnectedLink;
		private bool showEmailButton = true;
		private bool showBrowserButton = true;
		private bool showOnlyOperator;
		private bool replaceQuestionMarkByUnknown;
		private bool proxy;
		private bool wifi;
		private bool disableWirelessComponent;
		private int wirelessMinimumScanValue = 1;
		private bool showHiddenSsid;
		private bool connectHiddenSsid;
		private string forceOperator;
		private bool syncML;
		private bool smartSync;
		private bool supportCnxParametersQos = true;
		private bool supportCnxParametersSecurity = true;
		private bool supportCnxParametersAdvanced = true;
		private bool dateTimeSyncSettings = true;
		private bool fax;
		private bool useFriendlyHotspots;
		private bool wpaSupport;
		private bool eapSimSupport;
		private bool wispr;
		private bool configureWisprAtInstall;
		private string wisprLoginUrl;
		private string wisprCredentialsLabel;
		private bool forceWirelessDisconnection;
		private bool mobileIP;
		private bool wiFiLocator;
		private bool vpn;
		private bool supportLANDevice;
		private bool tcpIpOptimise;
		private bool enableDataDialer;
		private bool changePinCodeIsAction;
		private bool detection;
		private bool bindApplicationToExternalDevice;
		private bool checkHardwareLockAtStartup;
		private bool checkHardwareLockAtRunTime;
		private bool checkHardwareLockAtClosure;
		private bool checkHardwareLockDisplayUI;
		private bool showSeamlessKeySettings = true;
		private bool storePrefsOnSeamlessKey;
		private bool storePrefsOnSeamlessKeyDefaultPref;
		private bool storeCacheOnSeamlessKey;
		private bool storeCacheOnSeamlessKeyDefaultPref;
		private bool saveUserParametersOnKey;
		private string userParametersFile;
		private string commutationServiceName;
		private int commutationActivePinMessage;
		private bool useCommutationService;
		private bool useQuasatoSCPService;
		private bool supportDebugSettings;
		private bool supportExpertSettings = true;
		private bool supportWindowsFileExplorer;
		private bool ndis;
		private bool useNdisDefaultPref = true;
		private bool transfertPhoneData;
		private bool modeU3;
		private bool storeDataInApplicationDrive;
		private bool removeCacheFromHardDisk;
		private bool removeCacheFromHardDiskDefaultPref;
		private bool bluetoothDetect;
		private string firmwareUpdate;
		private bool btDiscoveryDefaultPref;
		private int btDiscoveryIntervalDefaultPref;
		private bool syncMLDirectSync;
		private int shortcutSupport = 1;
		private bool appearance;
		private bool outlookSync;
		private bool duplicatedContactRemoval;
		private bool outphone;
		private bool outphoneWelcomeScreen;
		private bool print = true;
		private bool messagesReadDraftsSent;
		private bool messagesStoreAndSend;
		private bool sms;
		private bool mms;
		private bool supportReplyAllMms = true;
		private bool contacts;
		private bool backupPhotos;
		private bool windowsMobile;
		private bool calls;
		private bool allowIncomingCalls;
		private int simultaneousCalls;
		private bool vEvents;
		private bool vTodos;
		private bool disconnectOnStatisticformClosed;
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor. The body is empty, so every
		/// default comes from the field initializers.
		/// </summary>
		public SubProduct()
		{
		}
		/// <summary>
		/// Returns true as soon as iSkinName matches any pattern in Skins, ignoring case.
		/// Regex.Match searches anywhere in the input unless the pattern is anchored, so the
		/// pattern "blue" matches "DarkBlue". A null or empty list gives false. A malformed pattern
		/// throws only when this method runs, not when the XML is loaded.
		/// </summary>
		public bool MatchesSkin(string iSkinName)
		{
			if (skins != null)
			{
				foreach (string skinPattern in skins)
				{
					// With a non-empty list, a null iSkinName makes Regex.Match throw
					// ArgumentNullException instead of returning false.
					if (System.Text.RegularExpressions.Regex.Match(iSkinName, skinPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase).Success)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// A device matches when any detection pattern fits "Manufacturer-Model" and the transport
		/// type passes the TransportLocks filter. For example, manufacturer "Maker", model "M1" and
		/// transport 5, checked against pattern "^Maker-M" with locks {2, 5}, gives true.
		/// </summary>
		public bool MatchesDetection(string iManufacturer, string iModel, int transportType)
		{
			// The two parts are joined with a hyphen, so patterns must include it: "Maker" and
			// "M1" become "Maker-M1". C# concatenation treats a null part as empty, so a null
			// manufacturer yields "-M1".
			string deviceName = iManufacturer + "-" + iModel;
			if (detectionStrings != null)
			{
				foreach (string detectionPattern in detectionStrings)
				{
					// This match is case-sensitive, unlike MatchesSkin, so "maker-m1" does not
					// match the pattern "^Maker".
					if (System.Text.RegularExpressions.Regex.Match(deviceName, detectionPattern).Success)
					{
						// An empty TransportLocks list means no transport filter: the first
						// matching pattern accepts any transportType.
						if (transportLocks.Length == 0)
						{
							return true;
						}
						// With locks {2, 5}, transportType 5 returns true, while 3 falls through
						// to the next pattern. The lock check does not depend on which pattern
						// matched, so every later pattern hits the same check and the method ends
						// with false.
						foreach (int transportLock in transportLocks)
						{
							if (transportType == transportLock)
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Returns true when iSimNumber matches any IMSILocks pattern, case-sensitively and
		/// unanchored; the pattern "^123" matches "1234567", but "23" would match it too. A null or
		/// empty list returns false.
		/// </summary>
		public bool MatchesImsi(string iSimNumber)
		{
			if (imsiLocks != null)
			{
				foreach (string imsiPattern in imsiLocks)
				{
					if (System.Text.RegularExpressions.Regex.Match(iSimNumber, imsiPattern).Success)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// The array fields start as empty arrays rather than null, so a profile built without XML
		/// has usable lists. The setters can still store null, and the three Matches methods check
		/// their pattern list for null before looping.
		/// </summary>
		private string[] skins = new string[0];
		private string[] detectionStrings = new string[0];
		private string[] imsiLocks = new string[0];
		private int[] transportLocks = new int[0];
		private JaldeVel.HardwareLock[] hardwareLocks = new JaldeVel.HardwareLock[0];
		private string localPhoneBooks = "";
		private bool multiMedia;
		private bool multiMediaInMassStorage;
		private bool liveUpdate;
		private bool removeHistory;
		private bool supportPin2;
		private bool drvInstallSupport;
		private bool drvPreinstallSupport;
		private bool drvHotPlugAndInstallSupport;
		private int drvTimeBetweenInstallationAndDiscovery = 3000;
		private string drvVersionToRedist;
		private int drvTimeBeforeStopWindowsAnalysis;
		private bool showConnectAnimation = true;
		private bool promptOnDisconnect = true;
		private bool replaceQmarkByHelp;
		private int minimalRefreshInfoFreq = 60;
		private int refreshInfoExpiration = -1;
		private bool massStorageAlert;
		private bool forceManualMode;
		private bool hideWCDMAFirst;
		private bool hideOutphonesInMenu;
		private bool manualOperatorAttachFailedWarning;
		private bool checkCompatibility;
		private bool checkFirmware;
		private int maximumShortcuts = 20;
		private int maximumConnectionProfiles = 1000;
		private string alerteColor;
		private string infoColor;
		private string blinkColor;
	}
}
namespace JaldeVel
{
	/// <summary>
	/// Serializes as a Products root element that directly contains repeated Product elements with
	/// no inner wrapper; three Product children deserialize into a three-element Value array.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlRoot("Products")]
	public class Products
	{
		[System.Xml.Serialization.XmlElement("Product")]
		public Product[] Value
		{
			get
			{
				return products;
			}
			set
			{
				products = value;
			}
		}
		/// <summary>
		/// The parameterless constructor lets XmlSerializer create the object. The array field
		/// starts null, so Value stays null until it is set or filled from XML.
		/// </summary>
		public Products()
		{
		}
		/// <summary>
		/// Stores the caller's array reference as it is, without copying, so later changes to that
		/// array's elements are visible through Value.
		/// </summary>
		public Products(Product[] iProducts)
		{
			products = iProducts;
		}
		/// <summary>
		/// The field is protected, so derived types can reach the array directly; the serializer
		/// itself goes through the public Value property.
		/// </summary>
		protected Product[] products;
	}
}
