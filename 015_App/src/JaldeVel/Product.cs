/*
 * Holds one product's settings as read from or written to XML by XmlSerializer, and answers
 * feature questions by combining the SubProduct entries it contains. Plain settings live in
 * private fields that get their defaults at declaration. Each field is exposed through a property
 * that names the XML element or array it maps to, so an element missing from the XML leaves the
 * declared default in place. The SubProducts array is the only state the computed XmlIgnore
 * members read. Most of them return true as soon as one sub-product reports the feature, while a
 * few pick a minimum, join strings or take the first entry. Nothing is cached, so every read walks
 * the array again and reflects its current contents.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using Configuration;

namespace JaldeVel
{
	/// <summary>
	/// Serializable allows runtime serialization of the fields. XmlRoot fixes the root element name
	/// that XmlSerializer writes and expects when reading.
	/// </summary>
	[Serializable]
	[XmlRoot("Product")]
	public class Product
	{
		/// <summary>
		/// Starts as an empty array rather than null, so every scan below can enumerate it without
		/// a guard on a freshly built Product. It is protected so a derived class can reach it. The
		/// SubProducts setter stores the given array reference itself.
		/// </summary>
		protected SubProduct[] subProductList = new SubProduct[0];

		/// <summary>
		/// String settings default to empty strings rather than null, so a freshly constructed
		/// Product returns "" for them until XML or a caller supplies a value.
		/// </summary>
		private string m_dllName = "";
		/// <summary>
		/// The default keeps its leading dot. A value assigned through HelpExt replaces it exactly
		/// as given, with no normalisation.
		/// </summary>
		private string m_helpExt = ".chm";
		private string m_helpFileName = "";
		private string m_customProduct = "";
		private bool m_obfuscate = true;
		private string m_guid = "";
		private string m_name = "";
		private string m_masterVersion = "";
		private string m_copyrightTag = "Example Corp 2005-2008";
		/// <summary>
		/// The product's own Id defaults to 0. It is separate from the sub-product ids that
		/// FindSubProduct compares against.
		/// </summary>
		private int m_id;
		private string m_internalPath = "";
		private string m_installName = "";
		private string m_displayName = "";
		private string m_phoneExplorerDisplayName = "";
		private string m_smartSyncDisplayName = "";
		private string m_modemInternalName = "";
		private string m_vendor = "";
		private bool m_OEM;
		private string m_licensesServer = "";
		private string m_messageKey = "";
		private string m_messageIV = "";
		private int m_checkLicenceLevel;
		private bool m_displayAllsContacts;
		private bool m_datesCacheOnlineCheck = true;
		/// <summary>
		/// Array settings start as zero-length arrays so callers can enumerate them without a null
		/// check. m_forbiddenProductsOnInstall further down is the exception.
		/// </summary>
		private string[] m_logUsages = new string[0];
		private string[] m_includedSerialNumbers = new string[0];
		private string m_defaultSkin = "";
		private string m_uiStrategy = "";
		private string m_homeUrl = "";
		private string m_supportAddress = "";
		private bool m_findDefaultPhoneBook = true;
		private bool m_seamlessKeyHelp;
		private bool m_AskForDefaultAction = true;
		private bool m_askForPhonePinPuk = true;
		/// <summary>
		/// This int defaults to 1 rather than 0. The class passes it through unchanged and gives
		/// the number no meaning of its own.
		/// </summary>
		private int m_dateTimeSync = 1;
		private bool m_supportBackupRestore = true;
		private bool m_AllowToSelectForbiddenOwners;
		private bool m_systrayMode;
		private bool m_askForSwitch;
		private bool m_ignoreSwitchAction;
		private bool m_launchAtStartUp;
		private bool m_smartConnect;
		private bool m_alwaysShowSmartconnectWizard = true;
		private int m_defaultAction;
		private bool m_doNotUseSmartConnect = true;
		private bool m_usePoolOfConnection;
		private bool m_usePoolOfConnectionAsDefault;
		private bool m_connections;
		private bool m_VoiceFactory;
		private bool m_changeComputerDateTime = true;
		private bool m_functionsInSystray;
		private bool m_aboutInSystray;
		private bool m_contactsFieldsDisplaySelectionContacts;
		private bool m_settingsInSystray;
		private bool m_canModifySMSC;
		private bool m_ignoreTZForSMSDecoder;
		private bool m_splashScreen;
		private bool m_incomingSMSNotification;
		/// <summary>
		/// Defaults to int.MaxValue, the largest value an int can hold. This class only stores and
		/// returns it.
		/// </summary>
		private int m_incomingSMSNotificationDuration = int.MaxValue;
		private bool m_displayDetailedSMS;
		/// <summary>
		/// This field and the next default to -1 and are returned unchanged, so any reader must
		/// cope with a negative value as well as real counts.
		/// </summary>
		private int m_SMSRecipientsLimited = -1;
		private int m_maxPDUPerSMSSending = -1;
		private bool m_notifySmsFull;
		private bool m_supportCellBroadcastMessage;
		private bool m_desktopShortcut;
		private bool m_doesNotSupportGSM;
		private bool m_showReceiveMms = true;
		private bool m_displayQuasaToContactsHelp = true;
		/// <summary>
		/// The message preference defaults to 2, while the contact preference on the next line
		/// defaults to 0.
		/// </summary>
		private int m_messageSyncModeDefaultPref = 2;
		private int m_contactSyncModeDefaultPref;
		private bool m_displayMobileDetectionHelp = true;
		private bool m_displayModemDetectionHelp = true;
		private bool m_displayPCMCIAHelp = true;
		private bool m_displayMassStorageDeviceInMenu = true;
		private bool m_SMSAcknowledge = true;
		private bool m_cursorVolumeSlider;
		private bool m_cursorVolumeUpDown = true;
		private bool m_restoreSystemMode;
		private bool m_showEnableDisableSimFirst;
		private bool m_manageSimIndex;
		private bool m_manageATCommandsCache;
		private bool m_alcaltelFunctionalities;
		private bool m_sellavelFunctionalities;
		private bool m_supportWindowsFileExplorer;
		/// <summary>
		/// The default is 5000 and is returned as stored. This class applies no range check, so
		/// zero or negative values from XML pass straight through.
		/// </summary>
		private int m_discoveryTimeout = 5000;
		private bool m_massStorageDiscovery = true;
		/// <summary>
		/// Defaults to uint.MaxValue, all 32 bits set. The class neither masks nor checks the
		/// value.
		/// </summary>
		private uint m_discoveryConfiguration = uint.MaxValue;
		/// <summary>
		/// Created eagerly so the Evaluation property is non-null on a default Product.
		/// Deserialization or a caller can replace the whole object through the setter.
		/// </summary>
		private Evaluation m_evaluation = new Evaluation();
		private int m_secretKeysFirmwareUpgrade;
		private int m_secretKeysDiagnostic;
		private int m_secretKeysLiveLogViewer = 131148;
		/// <summary>
		/// Defaults to -1 and, like the other -1 defaults, is handed to callers as is.
		/// </summary>
		private int m_liveUpdateDuration = -1;
		private string m_liveUpdateURI = "";
		private string m_liveUpdateTestURI = "";
		private string m_statsServiceTestURI = "";
		private string m_liveUpdateLoggerURI = "";
		private bool m_liveContent;
		private bool m_canCloseLiveContent;
		private string m_liveContentURI = "";
		private string m_statsServiceURI = "";
		private bool m_statsService;
		private string m_liveContentTestURI = "";
		/// <summary>
		/// The default is 60000. It is stored and returned without unit conversion or bounds
		/// checking.
		/// </summary>
		private int m_liveContentRefreshTime = 60000;
		private string m_installerTemplate = "";
		private bool m_installerExternalFiles;
		private string m_installerSeamlessKeyFiles = "";
		private bool m_SKLauncherIsolateOnCD;
		/// <summary>
		/// This field backs the SKLauncherUseExternalFiles property, even though its name differs.
		/// Anyone looking for that property's storage must look here.
		/// </summary>
		private bool m_applicationAlreadyAppearanceInstaller;
		private string m_seamlessKeyCDROMName = "";
		private uint m_seamlessKeyCDROMSize;
		private int m_updateSeamlessKeyPartition;
		private string m_updateSeamlessKeyPartitionRepositoryFolder = "";
		private bool m_useVersionPrivatePart;
		private bool m_reScanCDROMDriveAtStartupIfNotFound;
		/// <summary>
		/// The only array with a non-empty default: a freshly constructed Product lists one
		/// language code, "en".
		/// </summary>
		private string[] m_languages = new string[]{"en"};
		private string[] m_mergeModules = new string[0];
		private string[] m_installThirdParties = new string[0];
		private string[] m_bootStrapperInstallThirdParties = new string[0];
		private bool m_bootStrapperAskLanguage;
		/// <summary>
		/// The default is the string "asInvoker", returned exactly as stored.
		/// </summary>
		private string m_bootStrapperExecutionLevel = "asInvoker";
		private bool m_useVendorInStartMenu;
		private bool m_desktopUninstallAppShortcut;
		private bool m_desktopStartAppShortcut;
		/// <summary>
		/// Unlike the other array fields, this one has no initializer and therefore starts as null.
		/// </summary>
		private int[] m_forbiddenProductsOnInstall;

		/// <summary>
		/// Each plain property below reads and writes its backing field with no validation or
		/// copying. The attribute gives the XML name, which must match the XML exactly because
		/// XmlSerializer compares element names case-sensitively.
		/// </summary>
		[XmlElement("Name")]
		public string Name
		{
			get { return this.m_name; }
			set { this.m_name = value; }
		}

		[XmlElement("MasterVersion")]
		public string MasterVersion
		{
			get { return this.m_masterVersion; }
			set { this.m_masterVersion = value; }
		}

		[XmlElement("CopyrightTag")]
		public string CopyrightTag
		{
			get { return this.m_copyrightTag; }
			set { this.m_copyrightTag = value; }
		}

		/// <summary>
		/// Id is written as an element, not an attribute. Non-numeric text in the XML makes
		/// deserialization fail rather than fall back to 0.
		/// </summary>
		[XmlElement("Id")]
		public int Id
		{
			get { return this.m_id; }
			set { this.m_id = value; }
		}

		[XmlElement("DllName")]
		public string DllName
		{
			get { return this.m_dllName; }
			set { this.m_dllName = value; }
		}

		[XmlElement("HelpExt")]
		public string HelpExt
		{
			get { return this.m_helpExt; }
			set { this.m_helpExt = value; }
		}

		[XmlElement("HelpFileName")]
		public string HelpFileName
		{
			get { return this.m_helpFileName; }
			set { this.m_helpFileName = value; }
		}

		[XmlElement("CustomProduct")]
		public string CustomProduct
		{
			get { return this.m_customProduct; }
			set { this.m_customProduct = value; }
		}

		[XmlElement("Obfuscate")]
		public bool Obfuscate
		{
			get { return this.m_obfuscate; }
			set { this.m_obfuscate = value; }
		}

		/// <summary>
		/// Inside this class the simple name Guid resolves to this string property. Any use of
		/// System.Guid within Product therefore has to be written fully qualified.
		/// </summary>
		[XmlElement("Guid")]
		public string Guid
		{
			get { return this.m_guid; }
			set { this.m_guid = value; }
		}

		[XmlElement("InternalPath")]
		public string InternalPath
		{
			get { return this.m_internalPath; }
			set { this.m_internalPath = value; }
		}

		[XmlElement("InstallName")]
		public string InstallName
		{
			get { return this.m_installName; }
			set { this.m_installName = value; }
		}

		[XmlElement("DisplayName")]
		public string DisplayName
		{
			get { return this.m_displayName; }
			set { this.m_displayName = value; }
		}

		[XmlElement("PhoneExplorerDisplayName")]
		public string PhoneExplorerDisplayName
		{
			get { return this.m_phoneExplorerDisplayName; }
			set { this.m_phoneExplorerDisplayName = value; }
		}

		[XmlElement("SmartSyncDisplayName")]
		public string SmartSyncDisplayName
		{
			get { return this.m_smartSyncDisplayName; }
			set { this.m_smartSyncDisplayName = value; }
		}

		[XmlElement("ModemInternalName")]
		public string ModemInternalName
		{
			get { return this.m_modemInternalName; }
			set { this.m_modemInternalName = value; }
		}

		/// <summary>
		/// Vendor is a free-form string. The class never checks that it is non-empty.
		/// </summary>
		[XmlElement("Vendor")]
		public string Vendor
		{
			get { return this.m_vendor; }
			set { this.m_vendor = value; }
		}

		[XmlElement("OEM")]
		public bool OEM
		{
			get { return this.m_OEM; }
			set { this.m_OEM = value; }
		}

		[XmlElement("SeamlessKeyHelp")]
		public bool SeamlessKeyHelp
		{
			get { return this.m_seamlessKeyHelp; }
			set { this.m_seamlessKeyHelp = value; }
		}

		[XmlElement("LicensesServer")]
		public string LicensesServer
		{
			get { return this.m_licensesServer; }
			set { this.m_licensesServer = value; }
		}

		[XmlElement("MessageKey")]
		public string MessageKey
		{
			get { return this.m_messageKey; }
			set { this.m_messageKey = value; }
		}

		[XmlElement("MessageIV")]
		public string MessageIV
		{
			get { return this.m_messageIV; }
			set { this.m_messageIV = value; }
		}

		/// <summary>
		/// The int is returned as stored. The class defines no allowed range for the level.
		/// </summary>
		[XmlElement("CheckLicenceLevel")]
		public int CheckLicenceLevel
		{
			get { return this.m_checkLicenceLevel; }
			set { this.m_checkLicenceLevel = value; }
		}

		[XmlElement("DatesCacheOnlineCheck")]
		public bool DatesCacheOnlineCheck
		{
			get { return this.m_datesCacheOnlineCheck; }
			set { this.m_datesCacheOnlineCheck = value; }
		}

		/// <summary>
		/// XmlArray together with XmlArrayItem produces a wrapper LogUsages element containing one
		/// LogUsage child per entry. The setter keeps the deserialized array reference.
		/// </summary>
		[XmlArray("LogUsages")]
		[XmlArrayItem("LogUsage")]
		public string[] LogUsages
		{
			get { return this.m_logUsages; }
			set { this.m_logUsages = value; }
		}

		[XmlArray("IncludedSerialNumbers")]
		[XmlArrayItem("IncludedSerialNumber")]
		public string[] IncludedSerialNumbers
		{
			get { return this.m_includedSerialNumbers; }
			set { this.m_includedSerialNumbers = value; }
		}

		[XmlElement("DefaultSkin")]
		public string DefaultSkin
		{
			get { return this.m_defaultSkin; }
			set { this.m_defaultSkin = value; }
		}

		[XmlElement("UIStrategy")]
		public string UIStrategy
		{
			get { return this.m_uiStrategy; }
			set { this.m_uiStrategy = value; }
		}

		[XmlElement("HomeUrl")]
		public string HomeUrl
		{
			get { return this.m_homeUrl; }
			set { this.m_homeUrl = value; }
		}

		[XmlElement("SupportAddress")]
		public string SupportAddress
		{
			get { return this.m_supportAddress; }
			set { this.m_supportAddress = value; }
		}

		/// <summary>
		/// The discovery settings here and below (timeout, mass-storage flag, configuration mask)
		/// are independent values. Setting one does not adjust the others.
		/// </summary>
		[XmlElement("DiscoveryTimeout")]
		public int DiscoveryTimeout
		{
			get { return this.m_discoveryTimeout; }
			set { this.m_discoveryTimeout = value; }
		}

		[XmlElement("MassStorageDiscovery")]
		public bool MassStorageDiscovery
		{
			get { return this.m_massStorageDiscovery; }
			set { this.m_massStorageDiscovery = value; }
		}

		/// <summary>
		/// Declared as uint, so a negative number in the XML cannot be deserialized into this
		/// element.
		/// </summary>
		[XmlElement("DiscoveryConfiguration")]
		public uint DiscoveryConfiguration
		{
			get { return this.m_discoveryConfiguration; }
			set { this.m_discoveryConfiguration = value; }
		}

		/// <summary>
		/// The property has the same name as its type. C# resolves Evaluation to the type or to
		/// this property depending on context, so inside Product it usually means the property.
		/// </summary>
		[XmlElement("Evaluation")]
		public Evaluation Evaluation
		{
			get { return this.m_evaluation; }
			set { this.m_evaluation = value; }
		}

		/// <summary>
		/// The LiveUpdate and LiveContent properties that follow come in pairs of production and
		/// test URIs. Each is returned as a raw string, with no URI parsing or validation.
		/// </summary>
		[XmlElement("LiveUpdateDuration")]
		public int LiveUpdateDuration
		{
			get { return this.m_liveUpdateDuration; }
			set { this.m_liveUpdateDuration = value; }
		}

		[XmlElement("LiveUpdateURI")]
		public string LiveUpdateURI
		{
			get { return this.m_liveUpdateURI; }
			set { this.m_liveUpdateURI = value; }
		}

		[XmlElement("LiveUpdateTestURI")]
		public string LiveUpdateTestURI
		{
			get { return this.m_liveUpdateTestURI; }
			set { this.m_liveUpdateTestURI = value; }
		}

		[XmlElement("StatsServiceTestURI")]
		public string StatsServiceTestURI
		{
			get { return this.m_statsServiceTestURI; }
			set { this.m_statsServiceTestURI = value; }
		}

		[XmlElement("LiveUpdateLoggerURI")]
		public string LiveUpdateLoggerURI
		{
			get { return this.m_liveUpdateLoggerURI; }
			set { this.m_liveUpdateLoggerURI = value; }
		}

		[XmlElement("LiveContent")]
		public bool LiveContent
		{
			get { return this.m_liveContent; }
			set { this.m_liveContent = value; }
		}

		[XmlElement("CanCloseLiveContent")]
		public bool CanCloseLiveContent
		{
			get { return this.m_canCloseLiveContent; }
			set { this.m_canCloseLiveContent = value; }
		}

		[XmlElement("LiveContentURI")]
		public string LiveContentURI
		{
			get { return this.m_liveContentURI; }
			set { this.m_liveContentURI = value; }
		}

		[XmlElement("StatsServiceURI")]
		public string StatsServiceURI
		{
			get { return this.m_statsServiceURI; }
			set { this.m_statsServiceURI = value; }
		}

		[XmlElement("StatsService")]
		public bool StatsService
		{
			get { return this.m_statsService; }
			set { this.m_statsService = value; }
		}

		[XmlElement("LiveContentTestURI")]
		public string LiveContentTestURI
		{
			get { return this.m_liveContentTestURI; }
			set { this.m_liveContentTestURI = value; }
		}

		/// <summary>
		/// Returned as stored. A zero or negative value is not replaced by the declared default.
		/// </summary>
		[XmlElement("LiveContentRefreshTime")]
		public int LiveContentRefreshTime
		{
			get { return this.m_liveContentRefreshTime; }
			set { this.m_liveContentRefreshTime = value; }
		}

		[XmlElement("InstallerTemplate")]
		public string InstallerTemplate
		{
			get { return this.m_installerTemplate; }
			set { this.m_installerTemplate = value; }
		}

		[XmlElement("InstallerExternalFiles")]
		public bool InstallerExternalFiles
		{
			get { return this.m_installerExternalFiles; }
			set { this.m_installerExternalFiles = value; }
		}

		[XmlElement("InstallerSeamlessKeyFiles")]
		public string InstallerSeamlessKeyFiles
		{
			get { return this.m_installerSeamlessKeyFiles; }
			set { this.m_installerSeamlessKeyFiles = value; }
		}

		[XmlElement("SKLauncherIsolateOnCD")]
		public bool SKLauncherIsolateOnCD
		{
			get { return this.m_SKLauncherIsolateOnCD; }
			set { this.m_SKLauncherIsolateOnCD = value; }
		}

		/// <summary>
		/// The XML element name and the backing field name differ. Renaming either side breaks the
		/// mapping between files on disk and the runtime value.
		/// </summary>
		[XmlElement("SKLauncherUseExternalFiles")]
		public bool SKLauncherUseExternalFiles
		{
			get { return this.m_applicationAlreadyAppearanceInstaller; }
			set { this.m_applicationAlreadyAppearanceInstaller = value; }
		}

		[XmlElement("SeamlessKeyCDROMName")]
		public string SeamlessKeyCDROMName
		{
			get { return this.m_seamlessKeyCDROMName; }
			set { this.m_seamlessKeyCDROMName = value; }
		}

		/// <summary>
		/// A uint like DiscoveryConfiguration, so the XML must hold a non-negative number that fits
		/// in 32 bits.
		/// </summary>
		[XmlElement("SeamlessKeyCDROMSize")]
		public uint SeamlessKeyCDROMSize
		{
			get { return this.m_seamlessKeyCDROMSize; }
			set { this.m_seamlessKeyCDROMSize = value; }
		}

		/// <summary>
		/// This partition setting is an int whose values this class does not interpret. The
		/// repository folder beside it is a separate string.
		/// </summary>
		[XmlElement("UpdateSeamlessKeyPartition")]
		public int UpdateSeamlessKeyPartition
		{
			get { return this.m_updateSeamlessKeyPartition; }
			set { this.m_updateSeamlessKeyPartition = value; }
		}

		[XmlElement("UpdateSeamlessKeyPartitionRepositoryFolder")]
		public string UpdateSeamlessKeyPartitionRepositoryFolder
		{
			get { return this.m_updateSeamlessKeyPartitionRepositoryFolder; }
			set { this.m_updateSeamlessKeyPartitionRepositoryFolder = value; }
		}

		[XmlElement("UseVersionPrivatePart")]
		public bool UseVersionPrivatePart
		{
			get { return this.m_useVersionPrivatePart; }
			set { this.m_useVersionPrivatePart = value; }
		}

		[XmlElement("ReScanCDROMDriveAtStartupIfNotFound")]
		public bool ReScanCDROMDriveAtStartupIfNotFound
		{
			get { return this.m_reScanCDROMDriveAtStartupIfNotFound; }
			set { this.m_reScanCDROMDriveAtStartupIfNotFound = value; }
		}

		/// <summary>
		/// The bootstrapper settings (ask-language flag, execution level and the third-party list
		/// further down) are plain values. This class does not combine or check them against each
		/// other.
		/// </summary>
		[XmlElement("BootStrapperAskLanguage")]
		public bool BootStrapperAskLanguage
		{
			get { return this.m_bootStrapperAskLanguage; }
			set { this.m_bootStrapperAskLanguage = value; }
		}

		[XmlElement("BootStrapperExecutionLevel")]
		public string BootStrapperExecutionLevel
		{
			get { return this.m_bootStrapperExecutionLevel; }
			set { this.m_bootStrapperExecutionLevel = value; }
		}

		[XmlElement("UseVendorInStartMenu")]
		public bool UseVendorInStartMenu
		{
			get { return this.m_useVendorInStartMenu; }
			set { this.m_useVendorInStartMenu = value; }
		}

		[XmlElement("DesktopStartAppShortcut")]
		public bool DesktopStartAppShortcut
		{
			get { return this.m_desktopStartAppShortcut; }
			set { this.m_desktopStartAppShortcut = value; }
		}

		[XmlElement("DesktopUninstallAppShortcut")]
		public bool DesktopUninstallAppShortcut
		{
			get { return this.m_desktopUninstallAppShortcut; }
			set { this.m_desktopUninstallAppShortcut = value; }
		}

		/// <summary>
		/// Returns null on a freshly built Product, unlike the other array properties, so callers
		/// must test for null before enumerating. XmlArrayItem gives each id its own
		/// ForbiddenProduct element inside a ForbiddenProductsOnInstall wrapper.
		/// </summary>
		[XmlArrayItem("ForbiddenProduct")]
		[XmlArray("ForbiddenProductsOnInstall")]
		public int[] ForbiddenProductsOnInstall
		{
			get { return this.m_forbiddenProductsOnInstall; }
			set { this.m_forbiddenProductsOnInstall = value; }
		}

		/// <summary>
		/// The getter hands out the stored array itself. Writing into it, for example Languages[0]
		/// = "fr", changes this Product's setting directly.
		/// </summary>
		[XmlArray("Languages")]
		[XmlArrayItem("Language")]
		public string[] Languages
		{
			get { return this.m_languages; }
			set { this.m_languages = value; }
		}

		[XmlArray("MergeModules")]
		[XmlArrayItem("MergeModule")]
		public string[] MergeModules
		{
			get { return this.m_mergeModules; }
			set { this.m_mergeModules = value; }
		}

		/// <summary>
		/// Third-party lists for the installer and for the bootstrapper are separate arrays. An
		/// entry in one is not implied in the other.
		/// </summary>
		[XmlArrayItem("InstallThirdParty")]
		[XmlArray("InstallThirdParties")]
		public string[] InstallThirdParties
		{
			get { return this.m_installThirdParties; }
			set { this.m_installThirdParties = value; }
		}

		[XmlArrayItem("BootStrapperInstallThirdParty")]
		[XmlArray("BootStrapperInstallThirdParties")]
		public string[] BootStrapperInstallThirdParties
		{
			get { return this.m_bootStrapperInstallThirdParties; }
			set { this.m_bootStrapperInstallThirdParties = value; }
		}

		/// <summary>
		/// XmlElement on an array, with no XmlArray, writes each sub-product as a repeated
		/// SubProduct element directly under Product, with no wrapper. Every aggregate below
		/// depends on this array being non-null, so assigning null through the setter would make
		/// them throw NullReferenceException.
		/// </summary>
		[XmlElement("SubProduct")]
		public SubProduct[] SubProducts
		{
			get
			{
				return this.subProductList;
			}
			set
			{
				this.subProductList = value;
			}
		}

		/// <summary>
		/// Asks each sub-product's MatchesSkin in array order and returns true at the first
		/// acceptance, without consulting the rest. An empty list returns false. How names are
		/// compared is decided by SubProduct.MatchesSkin, not here.
		/// </summary>
		public bool SupportsSkin(string iSkinName)
		{
			bool result;
			foreach (SubProduct subProduct in this.subProductList)
			{
				if (subProduct.MatchesSkin(iSkinName))
				{
					result = true;
					return result;
				}
			}
			result = false;
			return result;
		}

		/// <summary>
		/// Defaults to true, so the feature stays on unless the XML explicitly sets false.
		/// </summary>
		[XmlElement("FindDefaultPhoneBook")]
		public bool FindDefaultPhoneBook
		{
			get { return this.m_findDefaultPhoneBook; }
			set { this.m_findDefaultPhoneBook = value; }
		}

		/// <summary>
		/// The two sync preferences are plain ints with different defaults, message 2 and contact
		/// 0. Nothing here keeps them within a range.
		/// </summary>
		[XmlElement("MessageSyncModeDefaultPref")]
		public int MessageSyncModeDefaultPref
		{
			get { return this.m_messageSyncModeDefaultPref; }
			set { this.m_messageSyncModeDefaultPref = value; }
		}

		[XmlElement("ContactSyncModeDefaultPref")]
		public int ContactSyncModeDefaultPref
		{
			get { return this.m_contactSyncModeDefaultPref; }
			set { this.m_contactSyncModeDefaultPref = value; }
		}

		[XmlElement("ShowEnableDisableSimFirst")]
		public bool ShowEnableDisableSimFirst
		{
			get { return this.m_showEnableDisableSimFirst; }
			set { this.m_showEnableDisableSimFirst = value; }
		}

		[XmlElement("ManageSimIndex")]
		public bool ManageSimIndex
		{
			get { return this.m_manageSimIndex; }
			set { this.m_manageSimIndex = value; }
		}

		[XmlElement("ManageATCommandsCache")]
		public bool ManageATCommandsCache
		{
			get { return this.m_manageATCommandsCache; }
			set { this.m_manageATCommandsCache = value; }
		}

		[XmlElement("AlcaltelFunctionalities")]
		public bool AlcaltelFunctionalities
		{
			get { return this.m_alcaltelFunctionalities; }
			set { this.m_alcaltelFunctionalities = value; }
		}

		[XmlElement("SellavelFunctionalities")]
		public bool SellavelFunctionalities
		{
			get { return this.m_sellavelFunctionalities; }
			set { this.m_sellavelFunctionalities = value; }
		}

		[XmlElement("SupportWindowsFileExplorer")]
		public bool SupportWindowsFileExplorer
		{
			get { return this.m_supportWindowsFileExplorer; }
			set { this.m_supportWindowsFileExplorer = value; }
		}

		/// <summary>
		/// The XML element says Operator while the backing field says Owners. Both refer to the
		/// same stored bool.
		/// </summary>
		[XmlElement("AllowToSelectForbiddenOperator")]
		public bool AllowToSelectForbiddenOperator
		{
			get { return this.m_AllowToSelectForbiddenOwners; }
			set { this.m_AllowToSelectForbiddenOwners = value; }
		}

		/// <summary>
		/// DefaultAction is an int and AskForDefaultAction a bool. They are stored independently,
		/// so a default action can be set while asking is still enabled.
		/// </summary>
		[XmlElement("DefaultAction")]
		public int DefaultAction
		{
			get { return this.m_defaultAction; }
			set { this.m_defaultAction = value; }
		}

		[XmlElement("AskForDefaultAction")]
		public bool AskForDefaultAction
		{
			get { return this.m_AskForDefaultAction; }
			set { this.m_AskForDefaultAction = value; }
		}

		[XmlElement("AskForPhonePinPuk")]
		public bool AskForPhonePinPuk
		{
			get { return this.m_askForPhonePinPuk; }
			set { this.m_askForPhonePinPuk = value; }
		}

		[XmlElement("DateTimeSync")]
		public int DateTimeSync
		{
			get { return this.m_dateTimeSync; }
			set { this.m_dateTimeSync = value; }
		}

		[XmlElement("SystrayMode")]
		public bool SystrayMode
		{
			get { return this.m_systrayMode; }
			set { this.m_systrayMode = value; }
		}

		[XmlElement("SupportBackupRestore")]
		public bool SupportBackupRestore
		{
			get { return this.m_supportBackupRestore; }
			set { this.m_supportBackupRestore = value; }
		}

		[XmlElement("AskForSwitch")]
		public bool AskForSwitch
		{
			get { return this.m_askForSwitch; }
			set { this.m_askForSwitch = value; }
		}

		[XmlElement("IgnoreSwitchAction")]
		public bool IgnoreSwitchAction
		{
			get { return this.m_ignoreSwitchAction; }
			set { this.m_ignoreSwitchAction = value; }
		}

		[XmlElement("LaunchAtStartUp")]
		public bool LaunchAtStartUp
		{
			get { return this.m_launchAtStartUp; }
			set { this.m_launchAtStartUp = value; }
		}

		[XmlElement("SmartConnect")]
		public bool SmartConnect
		{
			get { return this.m_smartConnect; }
			set { this.m_smartConnect = value; }
		}

		/// <summary>
		/// AlwaysShowSmartconnectWizard and DoNotUseSmartConnect both default to true while
		/// SmartConnect defaults to false. The class does not reconcile these flags, so
		/// contradictory combinations can be loaded.
		/// </summary>
		[XmlElement("AlwaysShowSmartconnectWizard")]
		public bool AlwaysShowSmartconnectWizard
		{
			get { return this.m_alwaysShowSmartconnectWizard; }
			set { this.m_alwaysShowSmartconnectWizard = value; }
		}

		[XmlElement("DoNotUseSmartConnect")]
		public bool DoNotUseSmartConnect
		{
			get { return this.m_doNotUseSmartConnect; }
			set { this.m_doNotUseSmartConnect = value; }
		}

		/// <summary>
		/// UsePoolOfConnection and UsePoolOfConnectionAsDefault are independent bools. The second
		/// can be true while the first is false.
		/// </summary>
		[XmlElement("UsePoolOfConnection")]
		public bool UsePoolOfConnection
		{
			get { return this.m_usePoolOfConnection; }
			set { this.m_usePoolOfConnection = value; }
		}

		[XmlElement("UsePoolOfConnectionAsDefault")]
		public bool UsePoolOfConnectionAsDefault
		{
			get { return this.m_usePoolOfConnectionAsDefault; }
			set { this.m_usePoolOfConnectionAsDefault = value; }
		}

		[XmlElement("Connections")]
		public bool Connections
		{
			get { return this.m_connections; }
			set { this.m_connections = value; }
		}

		[XmlElement("VoiceFactory")]
		public bool VoiceFactory
		{
			get { return this.m_VoiceFactory; }
			set { this.m_VoiceFactory = value; }
		}

		[XmlElement("ChangeComputerDateTime")]
		public bool ChangeComputerDateTime
		{
			get { return this.m_changeComputerDateTime; }
			set { this.m_changeComputerDateTime = value; }
		}

		[XmlElement("FunctionsInSystray")]
		public bool FunctionsInSystray
		{
			get { return this.m_functionsInSystray; }
			set { this.m_functionsInSystray = value; }
		}

		[XmlElement("AboutInSystray")]
		public bool AboutInSystray
		{
			get { return this.m_aboutInSystray; }
			set { this.m_aboutInSystray = value; }
		}

		[XmlElement("DisplayAllsContacts")]
		public bool DisplayAllsContacts
		{
			get { return this.m_displayAllsContacts; }
			set { this.m_displayAllsContacts = value; }
		}

		[XmlElement("ContactsFieldsDisplaySelectionContacts")]
		public bool ContactsFieldsDisplaySelectionContacts
		{
			get { return this.m_contactsFieldsDisplaySelectionContacts; }
			set { this.m_contactsFieldsDisplaySelectionContacts = value; }
		}

		[XmlElement("SettingsInSystray")]
		public bool SettingsInSystray
		{
			get { return this.m_settingsInSystray; }
			set { this.m_settingsInSystray = value; }
		}

		[XmlElement("CanModifySMSC")]
		public bool CanModifySMSC
		{
			get { return this.m_canModifySMSC; }
			set { this.m_canModifySMSC = value; }
		}

		[XmlElement("IgnoreTZForSMSDecoder")]
		public bool IgnoreTZForSMSDecoder
		{
			get { return this.m_ignoreTZForSMSDecoder; }
			set { this.m_ignoreTZForSMSDecoder = value; }
		}

		[XmlElement("SplashScreen")]
		public bool SplashScreen
		{
			get { return this.m_splashScreen; }
			set { this.m_splashScreen = value; }
		}

		[XmlElement("IncomingSMSNotification")]
		public bool IncomingSMSNotification
		{
			get { return this.m_incomingSMSNotification; }
			set { this.m_incomingSMSNotification = value; }
		}

		/// <summary>
		/// Pairs with IncomingSMSNotification. The duration keeps its int.MaxValue default even
		/// when notifications are off.
		/// </summary>
		[XmlElement("IncomingSMSNotificationDuration")]
		public int IncomingSMSNotificationDuration
		{
			get { return this.m_incomingSMSNotificationDuration; }
			set { this.m_incomingSMSNotificationDuration = value; }
		}

		[XmlElement("DisplayDetailedSMS")]
		public bool DisplayDetailedSMS
		{
			get { return this.m_displayDetailedSMS; }
			set { this.m_displayDetailedSMS = value; }
		}

		/// <summary>
		/// Both SMS limits are returned exactly as stored, including their -1 defaults. The class
		/// applies no clamp.
		/// </summary>
		[XmlElement("SMSRecipientsLimited")]
		public int SMSRecipientsLimited
		{
			get { return this.m_SMSRecipientsLimited; }
			set { this.m_SMSRecipientsLimited = value; }
		}

		[XmlElement("MaxPDUPerSMSSending")]
		public int MaxPDUPerSMSSending
		{
			get { return this.m_maxPDUPerSMSSending; }
			set { this.m_maxPDUPerSMSSending = value; }
		}

		[XmlElement("NotifySmsFull")]
		public bool NotifySmsFull
		{
			get { return this.m_notifySmsFull; }
			set { this.m_notifySmsFull = value; }
		}

		[XmlElement("SupportCellBroadcastMessage")]
		public bool SupportCellBroadcastMessage
		{
			get { return this.m_supportCellBroadcastMessage; }
			set { this.m_supportCellBroadcastMessage = value; }
		}

		[XmlElement("DesktopShortcut")]
		public bool DesktopShortcut
		{
			get { return this.m_desktopShortcut; }
			set { this.m_desktopShortcut = value; }
		}

		[XmlElement("DoesNotSupportGSM")]
		public bool DoesNotSupportGSM
		{
			get { return this.m_doesNotSupportGSM; }
			set { this.m_doesNotSupportGSM = value; }
		}

		/// <summary>
		/// The three secret-key values are ints with fixed defaults, nonzero only for the live log
		/// viewer. The class does not check them against each other.
		/// </summary>
		[XmlElement("SecretKeysFirmwareUpgrade")]
		public int SecretKeysFirmwareUpgrade
		{
			get { return this.m_secretKeysFirmwareUpgrade; }
			set { this.m_secretKeysFirmwareUpgrade = value; }
		}

		[XmlElement("SecretKeysDiagnostic")]
		public int SecretKeysDiagnostic
		{
			get { return this.m_secretKeysDiagnostic; }
			set { this.m_secretKeysDiagnostic = value; }
		}

		[XmlElement("SecretKeysLiveLogViewer")]
		public int SecretKeysLiveLogViewer
		{
			get { return this.m_secretKeysLiveLogViewer; }
			set { this.m_secretKeysLiveLogViewer = value; }
		}

		[XmlElement("ShowReceiveMms")]
		public bool ShowReceiveMms
		{
			get { return this.m_showReceiveMms; }
			set { this.m_showReceiveMms = value; }
		}

		[XmlElement("DisplayQuasaToContactsHelp")]
		public bool DisplayQuasaToContactsHelp
		{
			get { return this.m_displayQuasaToContactsHelp; }
			set { this.m_displayQuasaToContactsHelp = value; }
		}

		[XmlElement("DisplayMobileDetectionHelp")]
		public bool DisplayMobileDetectionHelp
		{
			get { return this.m_displayMobileDetectionHelp; }
			set { this.m_displayMobileDetectionHelp = value; }
		}

		[XmlElement("DisplayModemDetectionHelp")]
		public bool DisplayModemDetectionHelp
		{
			get { return this.m_displayModemDetectionHelp; }
			set { this.m_displayModemDetectionHelp = value; }
		}

		[XmlElement("DisplayPCMCIAHelp")]
		public bool DisplayPCMCIAHelp
		{
			get { return this.m_displayPCMCIAHelp; }
			set { this.m_displayPCMCIAHelp = value; }
		}

		[XmlElement("DisplayMassStorageDeviceInMenu")]
		public bool DisplayMassStorageDeviceInMenu
		{
			get { return this.m_displayMassStorageDeviceInMenu; }
			set { this.m_displayMassStorageDeviceInMenu = value; }
		}

		/// <summary>
		/// Passes all three arguments unchanged to each sub-product's MatchesDetection in array
		/// order, returning true at the first match. With two sub-products where only the second
		/// matches, both are asked and the answer is true. An empty list yields false, so a Product
		/// without sub-products supports no device.
		/// </summary>
		public bool SupportsDevice(string iManufacturer, string iModel, int transportType)
		{
			bool result;
			foreach (SubProduct subProduct in this.subProductList)
			{
				if (subProduct.MatchesDetection(iManufacturer, iModel, transportType))
				{
					result = true;
					return result;
				}
			}
			result = false;
			return result;
		}

		[XmlElement("SMSAcknowledge")]
		public bool SMSAcknowledge
		{
			get { return this.m_SMSAcknowledge; }
			set { this.m_SMSAcknowledge = value; }
		}

		[XmlElement("CursorVolumeSlider")]
		public bool CursorVolumeSlider
		{
			get { return this.m_cursorVolumeSlider; }
			set { this.m_cursorVolumeSlider = value; }
		}

		[XmlElement("CursorVolumeUpDown")]
		public bool CursorVolumeUpDown
		{
			get { return this.m_cursorVolumeUpDown; }
			set { this.m_cursorVolumeUpDown = value; }
		}

		[XmlElement("RestoreSystemMode")]
		public bool RestoreSystemMode
		{
			get { return this.m_restoreSystemMode; }
			set { this.m_restoreSystemMode = value; }
		}

		/// <summary>
		/// This and the other XmlIgnore bool properties below are computed, have no setter and
		/// never appear in the XML. Each is true if at least one sub-product reports true. For
		/// sub-products reporting false, true and false, the scan stops at the second and returns
		/// true.
		/// </summary>
		[XmlIgnore]
		public bool Wifi
		{
			get
			{
				// Declaring result first and then returning it behaves the same as returning the
				// literal directly. The same shape repeats in every aggregate below.
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Wifi)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// Because the rule is OR, enabling a feature on a single sub-product turns it on for the
		/// whole product. Product itself offers no way to switch it back off.
		/// </summary>
		[XmlIgnore]
		public bool SyncML
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.SyncML)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool WpaSupport
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.WpaSupport)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool EapSimSupport
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.EapSimSupport)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool Wispr
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Wispr)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool ConfigureWisprAtInstall
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.ConfigureWisprAtInstall)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// VTodos here and VEvents further down are aggregated separately. Support for one says
		/// nothing about the other.
		/// </summary>
		[XmlIgnore]
		public bool VTodos
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.VTodos)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool MobileIP
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.MobileIP)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool Proxy
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Proxy)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// The network-related flags (WiFiLocator, VPN, LAN device support) each scan the array on
		/// their own. Reading several of them walks the sub-products once per property.
		/// </summary>
		[XmlIgnore]
		public bool WiFiLocator
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.WiFiLocator)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool VPN
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.VPN)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool SupportLANDevice
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.SupportLANDevice)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool Detection
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Detection)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool BindApplicationToExternalDevice
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.BindApplicationToExternalDevice)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// The three CheckHardwareLock timing flags are ORed independently. One sub-product asking
		/// for a startup check and another asking for a closure check makes both true at product
		/// level.
		/// </summary>
		[XmlIgnore]
		public bool CheckHardwareLockAtStartup
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.CheckHardwareLockAtStartup)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool CheckHardwareLockAtRunTime
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.CheckHardwareLockAtRunTime)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool CheckHardwareLockAtClosure
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.CheckHardwareLockAtClosure)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool CheckHardwareLockDisplayUI
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.CheckHardwareLockDisplayUI)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// Each storage feature flag and its DefaultPref counterpart are ORed separately. The
		/// product can report a default of true even when the sub-product supplying it is not the
		/// one that enables the feature.
		/// </summary>
		[XmlIgnore]
		public bool StorePrefsOnSeamlessKey
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.StorePrefsOnSeamlessKey)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool StorePrefsOnSeamlessKeyDefaultPref
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.StorePrefsOnSeamlessKeyDefaultPref)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool StoreCacheOnSeamlessKey
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.StoreCacheOnSeamlessKey)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool StoreCacheOnSeamlessKeyDefaultPref
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.StoreCacheOnSeamlessKeyDefaultPref)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// RemoveCacheFromHardDisk and its DefaultPref counterpart follow the same separate-OR rule
		/// as the storage flags above.
		/// </summary>
		[XmlIgnore]
		public bool RemoveCacheFromHardDisk
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.RemoveCacheFromHardDisk)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool RemoveCacheFromHardDiskDefaultPref
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.RemoveCacheFromHardDiskDefaultPref)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// True when any sub-product enables Bluetooth detection. BTDiscoveryDefaultPref below is
		/// computed independently of this flag.
		/// </summary>
		[XmlIgnore]
		public bool BluetoothDetect
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.BluetoothDetect)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool SupportReplyAllMms
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.SupportReplyAllMms)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool SupportPin2
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.SupportPin2)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// The dashboard and button visibility flags here and below are ORed like the rest. A
		/// button shows for the product if any sub-product asks for it.
		/// </summary>
		[XmlIgnore]
		public bool ShowEmailButton
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.ShowEmailButton)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool ShowBrowserButton
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.ShowBrowserButton)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool ShowHomeInDashboard
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.ShowHomeInDashboard)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool ShowHelpInDashboard
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.ShowHelpInDashboard)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// Concatenates every sub-product's locks in array order into a new array on each read,
		/// keeping duplicates. Sub-products holding 2 and 1 locks give a 3-element array with the
		/// first sub-product's locks first. Replacing elements of the returned array does not touch
		/// the sub-products' own arrays.
		/// </summary>
		[XmlIgnore]
		public HardwareLock[] HardwareLocks
		{
			get
			{
				ArrayList arrayList = new ArrayList();
				SubProduct[] subProducts = this.subProductList;
				for (int i = 0; i < subProducts.Length; i++)
				{
					SubProduct subProduct = subProducts[i];
					foreach (HardwareLock value in subProduct.HardwareLocks)
					{
						arrayList.Add(value);
					}
				}
				// The array is sized from the collected count, so a product whose sub-products
				// hold no locks gets a zero-length array, not null.
				HardwareLock[] array = new HardwareLock[arrayList.Count];
				arrayList.CopyTo(array);
				return array;
			}
		}

		[XmlIgnore]
		public bool BTDiscoveryDefaultPref
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.BTDiscoveryDefaultPref)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// Picks the smallest strictly positive interval among the sub-products, ignoring zero and
		/// negative values. Values 0, 30 and 10 give 10. If none is positive, including when the
		/// list is empty, the result is int.MaxValue, which callers must distinguish from a
		/// configured interval.
		/// </summary>
		[XmlIgnore]
		public int BTDiscoveryIntervalDefaultPref
		{
			get
			{
				int num = int.MaxValue;
				SubProduct[] subProducts = this.subProductList;
				for (int i = 0; i < subProducts.Length; i++)
				{
					SubProduct subProduct = subProducts[i];
					// The positive test comes first, so 0 and negative entries are never chosen
					// even though they are smaller than num.
					if (subProduct.BTDiscoveryIntervalDefaultPref > 0 && subProduct.BTDiscoveryIntervalDefaultPref < num)
					{
						num = subProduct.BTDiscoveryIntervalDefaultPref;
					}
				}
				return num;
			}
		}

		/// <summary>
		/// Outphone and OutphoneWelcomeScreen are aggregated separately. The welcome-screen flag
		/// can be true even if the sub-product that sets it does not enable Outphone.
		/// </summary>
		[XmlIgnore]
		public bool Outphone
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Outphone)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool OutphoneWelcomeScreen
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.OutphoneWelcomeScreen)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool Print
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Print)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// The messaging flags Sms and Mms, and Contacts below, each follow the same
		/// any-sub-product rule.
		/// </summary>
		[XmlIgnore]
		public bool Sms
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Sms)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool Mms
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Mms)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool Contacts
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Contacts)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool WindowsMobile
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.WindowsMobile)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool VEvents
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.VEvents)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// Calls and AllowIncomingCalls are ORed independently. Incoming calls can be allowed at
		/// product level without any single sub-product enabling both.
		/// </summary>
		[XmlIgnore]
		public bool Calls
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Calls)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool AllowIncomingCalls
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.AllowIncomingCalls)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// Prefixes every sub-product's value with a comma, so the result starts with a comma
		/// whenever any sub-product exists. Values "A" and "B" give ",A,B", a single empty value
		/// gives ",", and an empty list gives "". Splitting the result on commas therefore yields
		/// an empty first item.
		/// </summary>
		[XmlIgnore]
		public string LocalPhoneBooks
		{
			get
			{
				string str = "";
				SubProduct[] subProducts = this.subProductList;
				for (int i = 0; i < subProducts.Length; i++)
				{
					SubProduct subProduct = subProducts[i];
					// A null LocalPhoneBooks adds only the comma, because string concatenation
					// treats null as empty.
					str = str + "," + subProduct.LocalPhoneBooks;
				}
				return str;
			}
		}

		[XmlIgnore]
		public bool BackupPhotos
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.BackupPhotos)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool MultiMedia
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.MultiMedia)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool SyncMLDirectSync
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.SyncMLDirectSync)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool DateTimeSyncSettings
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.DateTimeSyncSettings)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool SupportCnxParametersQos
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.SupportCnxParametersQos)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool SupportCnxParametersSecurity
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.SupportCnxParametersSecurity)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool SupportCnxParametersAdvanced
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.SupportCnxParametersAdvanced)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// SmartSync is ORed like the other features. It is unrelated to SmartSyncDisplayName,
		/// which is a stored string.
		/// </summary>
		[XmlIgnore]
		public bool SmartSync
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.SmartSync)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// This is not an aggregate: the loop body returns on its first pass, so only the first
		/// sub-product's value counts. Values 3 and 0 give 3. With no sub-products the getter
		/// returns 1.
		/// </summary>
		[XmlIgnore]
		public int ShortcutSupport
		{
			get
			{
				int result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					result = subProduct.ShortcutSupport;
					return result;
				}
				result = 1;
				return result;
			}
		}

		[XmlIgnore]
		public bool LiveUpdate
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.LiveUpdate)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool Appearance
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.Appearance)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool OutlookSync
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.OutlookSync)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// The two driver-install flags are ORed separately. Hot-plug support can be true even when
		/// plain install support comes from no sub-product.
		/// </summary>
		[XmlIgnore]
		public bool DRVInstallSupport
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.DRVInstallSupport)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool DRVHotPlugAndInstallSupport
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.DRVHotPlugAndInstallSupport)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// Uses the same smallest-positive rule as BTDiscoveryIntervalDefaultPref. Values 5000, 0
		/// and 2000 give 2000, and no positive value at all gives int.MaxValue.
		/// </summary>
		[XmlIgnore]
		public int DRVTimeBetweenInstallationAndDiscovery
		{
			get
			{
				int num = int.MaxValue;
				SubProduct[] subProducts = this.subProductList;
				for (int i = 0; i < subProducts.Length; i++)
				{
					SubProduct subProduct = subProducts[i];
					if (subProduct.DRVTimeBetweenInstallationAndDiscovery > 0 && subProduct.DRVTimeBetweenInstallationAndDiscovery < num)
					{
						num = subProduct.DRVTimeBetweenInstallationAndDiscovery;
					}
				}
				return num;
			}
		}

		/// <summary>
		/// Joins sub-product values with commas, adding a separator only once something has been
		/// collected, then strips trailing commas. "1.0" and "2.0" give "1.0,2.0". "" followed by
		/// "2.0" gives "2.0". "1.0" followed by "" gives "1.0,", which the trim turns into "1.0".
		/// An empty value in the middle, as in "1", "", "3", still yields "1,,3".
		/// </summary>
		[XmlIgnore]
		public string DRVVersionToRedist
		{
			get
			{
				string str = "";
				SubProduct[] subProducts = this.subProductList;
				for (int i = 0; i < subProducts.Length; i++)
				{
					SubProduct subProduct = subProducts[i];
					// The check is on the accumulated text, not the index, so leading empty values
					// never produce a leading comma.
					if (str.Length != 0)
					{
						str += ",";
					}
					str += subProduct.DRVVersionToRedist;
				}
				// TrimEnd removes every trailing comma, not just one, so "1.0,," becomes "1.0".
				// The EndsWith test merely skips the call when there is nothing to trim.
				if (str.EndsWith(","))
				{
					str = str.TrimEnd(new char[]
					{
						','
					});
				}
				return str;
			}
		}

		[XmlIgnore]
		public bool UseCommutationService
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.UseCommutationService)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool UseQuasatoSCPService
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.UseQuasatoSCPService)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// Like the other aggregates, this flag is read-only here. Sub-products are the only place
		/// it can be changed.
		/// </summary>
		[XmlIgnore]
		public bool SaveUserParametersOnKey
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.SaveUserParametersOnKey)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		[XmlIgnore]
		public bool RemoveHistory
		{
			get
			{
				bool result;
				foreach (SubProduct subProduct in this.subProductList)
				{
					if (subProduct.RemoveHistory)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to create the object before
		/// filling it. All defaults come from the field initializers above, which run before this
		/// empty body.
		/// </summary>
		public Product()
		{
		}

		/// <summary>
		/// Returns the first sub-product whose Id equals iId, so when ids are duplicated the later
		/// entries are never returned. The result is null when nothing matches or the list is
		/// empty, and callers must check for that.
		/// </summary>
		public SubProduct FindSubProduct(int iId)
		{
			SubProduct result;
			foreach (SubProduct subProduct in this.subProductList)
			{
				if (subProduct.Id == iId)
				{
					result = subProduct;
					return result;
				}
			}
			result = null;
			return result;
		}
	}
}
