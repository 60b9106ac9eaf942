/*
 * Keeps the user preferences in one static PreferenceData instance and exposes each setting as a
 * static property that reads or writes that instance directly. The static constructor fills the
 * instance with defaults, LoadPreferences replaces it with what preferences.xml holds, and
 * SavePreferences writes it back. Until LoadPreferences runs, callers see defaults, and changes
 * are lost unless SavePreferences is called. Saving flattens the profile dictionaries into
 * "name/value" arrays and DES-encrypts two secrets; loading reverses both steps in the opposite
 * order.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Drawing;
using JaldeVel;
using App.CallHistory;
using i;
using k;

namespace App.Sims
{
    /// <summary>
    /// This class contains all the properties managing the user preferences
    /// </summary>
    public class UserPreferences
    {
        ////The loaded preferences
        protected static PreferenceData settingsStore;

        #region Event

        ////Event managing the local phone book listenner
        public static event System.EventHandler LocalPhoneBookChanged;

        ////Event managing the local event Pim listenner
        public static event System.EventHandler LocalEventPimChanged;
        #endregion
        #region Property

        #region Interface A dependent

        ////The Default Mobile Serial number
        public static string DefaultMobileSN
        {
            // Every static property here passes straight through to settingsStore with no checks
            // and no copying. If the static constructor failed and left settingsStore null, any of
            // them throws NullReferenceException. A value set here lives only in memory until
            // SavePreferences serializes the whole store.
            get
            {
                return settingsStore.DefaultMobileSN;
            }
            set
            {
                settingsStore.DefaultMobileSN = value;
            }
        }

        ////The Default Mobile name
        public static string DefaultMobileName
        {
            // The backing field has no initializer, so a fresh store, or a file without a
            // DefaultMobileName element, yields null rather than an empty string.
            get
            {
                return settingsStore.DefaultMobileName;
            }
            set
            {
                settingsStore.DefaultMobileName = value;
            }
        }

        ////The Default Wireless Serial number
        public static string DefaultWirelessSN
        {
            get
            {
                return settingsStore.DefaultWirelessSN;
            }
            set
            {
                settingsStore.DefaultWirelessSN = value;
            }
        }

        ////The Default Wireless name
        public static string DefaultWirelessName
        {
            get
            {
                return settingsStore.DefaultWirelessName;
            }
            set
            {
                settingsStore.DefaultWirelessName = value;
            }
        }

        ////The "DoNotShowAPSelector" value
        public static bool DoNotShowAPSelector
        {
            // Bool preferences whose backing field has no initializer start false. That holds for
            // this flag, DisableWirelessComponent, DoNotUseRasAsDefault and the reconnect and
            // VPN-failure flags below, unless the file sets them.
            get
            {
                return settingsStore.DoNotShowAPSelector;
            }
            set
            {
                settingsStore.DoNotShowAPSelector = value;
            }
        }

        ////The "DisableWirelessComponent" value
        public static bool DisableWirelessComponent
        {
            get
            {
                return settingsStore.DisableWirelessComponent;
            }
            set
            {
                settingsStore.DisableWirelessComponent = value;
            }
        }

        ////The default VPN
        public static string DefaultVPN
        {
            get
            {
                return settingsStore.DefaultVPN;
            }
            set
            {
                settingsStore.DefaultVPN = value;
            }
        }

        ////The "DoNotUseVPN" value
        public static bool DoNotUseVPN
        {
            // Unlike the neighbouring flags, this one defaults to true, because its backing field
            // is initialized to true in PreferenceData.
            get
            {
                return settingsStore.DoNotUseVPN;
            }
            set
            {
                settingsStore.DoNotUseVPN = value;
            }
        }

        ////The "DoNotUseRasAsDefault" value
        public static bool DoNotUseRasAsDefault
        {
            get
            {
                return settingsStore.DoNotUseRasAsDefault;
            }
            set
            {
                settingsStore.DoNotUseRasAsDefault = value;
            }
        }

        ////The "DoNotUseSmartConnect" value
        public static bool DoNotUseSmartConnect
        {
            // The default comes from ProductSettings.DoNotUseSmartConnect, read each time a
            // PreferenceData is constructed, including during deserialization.
            get
            {
                return settingsStore.DoNotUseSmartConnect;
            }
            set
            {
                settingsStore.DoNotUseSmartConnect = value;
            }
        }

        ////The "UsePoolOfConnection" value
        public static bool UsePoolOfConnection
        {
            // Defaults to true only when both ProductSettings.UsePoolOfConnection and
            // ProductSettings.UsePoolOfConnectionAsDefault are true. For example, true and false
            // gives false.
            get
            {
                return settingsStore.UsePoolOfConnection;
            }
            set
            {
                settingsStore.UsePoolOfConnection = value;
            }
        }

        ////The "ConnectToSecureAccessPoints" value
        public static bool ConnectToSecureAccessPoints
        {
            get
            {
                return settingsStore.ConnectToSecureAccessPoints;
            }
            set
            {
                settingsStore.ConnectToSecureAccessPoints = value;
            }
        }

        ////The "ReconnectOnDiconnection" value
        public static bool ReconnectOnDiconnection
        {
            get
            {
                return settingsStore.ReconnectOnDiconnection;
            }
            set
            {
                settingsStore.ReconnectOnDiconnection = value;
            }
        }

        ////The "DiconnectOnVPNFailure" value
        public static bool DiconnectOnVPNFailure
        {
            get
            {
                return settingsStore.DiconnectOnVPNFailure;
            }
            set
            {
                settingsStore.DiconnectOnVPNFailure = value;
            }
        }


        /// <summary>
        /// Represent the list of possible profile available.  (key, value).
        /// The key is the Profile name and the value is the 
        /// associated string value.
        /// </summary>
        public static StringDictionary DefaultMobileProfiles
        {
            // Returns the live dictionary held by settingsStore, so entries added or removed
            // through it change the stored profiles at once. Those entries reach the file only
            // when SavePreferences runs PackProfiles and flattens them into the
            // DefaultMobileProfile array.
            get
            {
                return settingsStore.DefaultMobileProfiles;
            }
            // Assigning null here makes PackProfiles skip the mobile array. The file then receives
            // whatever that array last held, from the previous load or save.
            set
            {
                settingsStore.DefaultMobileProfiles = value;
            }
        }

        /// <summary>
        /// Represent the list of possible profile available.  (key, value).
        /// The key is the Profile name and the value is the 
        /// associated string value.
        /// </summary>
        public static StringDictionary DefaultWirelessProfiles
        {
            // Same sharing rule as DefaultMobileProfiles: the dictionary is returned by reference
            // and is rebuilt from the DefaultWirelessProfile array by RestoreProfiles on every
            // load.
            get
            {
                return settingsStore.DefaultWirelessProfiles;
            }
            set
            {
                settingsStore.DefaultWirelessProfiles = value;
            }
        }

        #region WirelessParameters

        ////Active / Desactive Wi-Fi on the device
        public static bool EnableWiFi
        {
            // Defaults to true through the enableWiFiValue initializer.
            get
            {
                return settingsStore.EnableWiFi;
            }
            set
            {
                settingsStore.EnableWiFi = value;
            }
        }

        ////The end user "Refresh Network" Timeout value
        public static int WirelessRefreshTimeout
        {
            // Defaults to 45 through the wirelessRefreshTimeoutValue initializer. The unit is not
            // fixed by this code.
            get
            {
                return settingsStore.WirelessRefreshTimeout;
            }

            set
            {
                settingsStore.WirelessRefreshTimeout = value;
            }
        }

        ////The Wireless Security Type: 0: Open, 1: WEP, 2: WPA
        public static int WirelessSecurityType
        {
            // With no initializer on the backing field, the default is 0, which is the first value
            // in the mapping given above.
            get
            {
                return settingsStore.WirelessSecurityType;
            }

            set
            {
                settingsStore.WirelessSecurityType = value;
            }
        }

        ////The WEP Key Number
        public static int WepKeyNumber
        {
            get
            {
                return settingsStore.WepKeyNumber;
            }

            set
            {
                settingsStore.WepKeyNumber = value;
            }
        }

        ////The WEP Key Type: 0: Hexadecimal, 1: ASCII
        public static int WepKeyType
        {
            get
            {
                return settingsStore.WepKeyType;
            }

            set
            {
                settingsStore.WepKeyType = value;
            }
        }

        ////The WEP Key Size: 0: 64 bits, 1: 128 bits
        public static int WepKeySize
        {
            get
            {
                return settingsStore.WepKeySize;
            }

            set
            {
                settingsStore.WepKeySize = value;
            }
        }

        /// <summary>
        /// The Wep key values
        /// </summary>
        public static byte[] WepKeyValue
        {
            // The byte array is handed out by reference, so changing its elements in place alters
            // the stored key without passing through the setter. It is null until something
            // assigns it or a file supplies it.
            get
            {
                return settingsStore.WepKeyValue;
            }

            set
            {
                settingsStore.WepKeyValue = value;
            }
        }

        ////The WPA Protocol: 0: Choose Automatically, 1: WPA, 2: WPA-NONE
        public static int WpaProtocol
        {
            get
            {
                return settingsStore.WpaProtocol;
            }

            set
            {
                settingsStore.WpaProtocol = value;
            }
        }

        /// <summary>
        /// The WPA Passphrase: Needed only for WPA-NONE
        /// </summary>
        public static byte[] WpaPskPassPhrase
        {
            // Shares the array by reference like WepKeyValue. The default is null because the
            // backing field has no initializer.
            get
            {
                return settingsStore.WpaPskPassPhrase;
            }

            set
            {
                settingsStore.WpaPskPassPhrase = value;
            }
        }

        ////The WPA identity
        public static string WpaIdentity
        {
            get
            {
                return settingsStore.WpaIdentity;
            }

            set
            {
                settingsStore.WpaIdentity = value;
            }
        }

        ////The WPA password
        public static string WpaPassword
        {
            get
            {
                return settingsStore.WpaPassword;
            }

            set
            {
                settingsStore.WpaPassword = value;
            }
        }

        ////The WPA certificate
        public static string WpaCertificate
        {
            get
            {
                return settingsStore.WpaCertificate;
            }

            set
            {
                settingsStore.WpaCertificate = value;
            }
        }

        /// <summary>
        /// The Sim value for WPA
        /// </summary>
        public static string WpaSim
        {
            // Holds plain text in memory only. PreferenceData suppresses its XML element through
            // ShouldSerializeWpaSim, so the file carries just the ciphertext that EncryptSecrets
            // builds from this value, and DecryptSecrets restores it after LoadPreferences.
            get
            {
                return settingsStore.WpaSim;
            }

            set
            {
                settingsStore.WpaSim = value;
            }
        }
        #endregion

        #region MobileIPParameters        
        ////The Home IP address
        public static string MobileIPHomeAddress
        {
            get
            {
                return settingsStore.MobileIPHomeAddress;
            }

            set
            {
                settingsStore.MobileIPHomeAddress = value;
            }
        }

        ////The Home agents
        public static string[] MobileIPHomeAgents
        {
            get
            {
                // The array is shared by reference and starts null, since mobileIpHomeAgentsValue
                // has no initializer.
                return settingsStore.MobileIPHomeAgents;
            }

            set
            {
                settingsStore.MobileIPHomeAgents = value;
            }
        }

        ////The NAI
        public static string MobileIPNai
        {
            get
            {
                return settingsStore.MobileIPNai;
            }

            set
            {
                settingsStore.MobileIPNai = value;
            }
        }

        ////The Secure association key
        public static string MobileIPAssociationKey
        {
            get
            {
                return settingsStore.MobileIPAssociationKey;
            }

            set
            {
                settingsStore.MobileIPAssociationKey = value;
            }
        }
        #endregion

        #region WisprParameters
        /// <summary>
        /// The Wispr login
        /// </summary>
        public static string WisprLogin
        {
            get
            {
                return settingsStore.WisprLogin;
            }
            set
            {
                settingsStore.WisprLogin = value;
            }

        }

        /// <summary>
        /// Wispr Setup flag
        /// </summary>
        public static bool WisprSetupDone
        {
            get
            {
                return settingsStore.WisprSetupDone;
            }
            set
            {
                settingsStore.WisprSetupDone = value;
            }
        }

        ////Wispr password
        public static string WisprPassword
        {
            // In PreferenceData the plain value is marked XmlIgnore. SavePreferences writes only
            // the CypheredWisprPassword bytes produced by EncryptSecrets, and LoadPreferences
            // fills this value again through DecryptSecrets.
            get
            {
                return settingsStore.WisprPassword;
            }
            set
            {
                settingsStore.WisprPassword = value;
            }
        }
        #endregion

        #region SmartConnect and pool of CnxMgr Connections

        ////The size of the pool of CnxMgr opened connections
        public static int PoolOfConnection
        {
          // poolOfConnectionValue has no initializer, so a fresh store, or a file without a
          // PoolOfConnection element, gives 0.
          get
          {
             return settingsStore.PoolOfConnection;
          }
          set
          {
             settingsStore.PoolOfConnection = value;
          }
        }

        ////The alwayShowSmartconnectWizardPref flag
        public static bool AlwaysShowSmartconnectWizard
        {
          // The default is copied from ProductSettings.AlwaysShowSmartconnectWizard whenever a
          // PreferenceData is built.
          get
          {
             return settingsStore.AlwaysShowSmartconnectWizard;
          }
          set
          {
             settingsStore.AlwaysShowSmartconnectWizard = value;
          }
        }

        ////The configureSecuritiesParms pref flag
        public static bool SCConfigureSecuritiesParms
        {
          // Both SmartConnect configuration flags, this one and SCConfigureNetworkParms, default
          // to true.
          get
          {
             return settingsStore.SCConfigureSecuritiesParms;
          }
          set
          {
             settingsStore.SCConfigureSecuritiesParms = value;
          }
        }

        ////The configureNetworkParms pref flag
        public static bool SCConfigureNetworkParms
        {
          get
          {
             return settingsStore.SCConfigureNetworkParms;
          }
          set
          {
             settingsStore.SCConfigureNetworkParms = value;
          }
        }
        #endregion
        #endregion

        #region Interface A Independent
        ////The "DiagnosticMode" value
        public static bool DiagnosticMode
        {
            get
            {
                return settingsStore.DiagnosticMode;
            }
            set
            {
                settingsStore.DiagnosticMode = value;
            }
        }

        ////The "UseLanDevice" value
        public static bool UseLanDevice
        {
            get
            {
                return settingsStore.UseLanDevice;
            }
            set
            {
                settingsStore.UseLanDevice = value;
            }
        }

        ////"HasAlreadyAskToUseLanDevice" value
        public static bool HasAlreadyAskToUseLanDevice
        {
            get
            {
                return settingsStore.HasAlreadyAskToUseLanDevice;
            }
            set
            {
                settingsStore.HasAlreadyAskToUseLanDevice = value;
            }
        }

        ////"ReStartMode" value
        ////Used to indicate when we are in a Sync that have been stop due to a communication problem
        public static bool ReStartMode
        {
            get
            {
                return settingsStore.ReStartMode;
            }
            set
            {
                settingsStore.ReStartMode = value;
            }
        }

        ////"SyncUse" value
        public static PrefSyncUse SyncUse
        {
            // The default is chosen when PreferenceData is built. SmartSync if
            // ProductSettings.SmartSync is set, otherwise DirectSync if
            // ProductSettings.SyncMLDirectSync is set, otherwise NotAvailable.
            get
            {
                return settingsStore.SyncUse;
            }
            set
            {
                settingsStore.SyncUse = value;
            }
        }

        #region SmartSync
        ////Smart Sync Synchronization mode
        public static int SmartSyncSynchronizationMode
        {
            // Defaults to 4 and SmartSyncResolutionOfConflict defaults to 2. Their meaning is
            // decided by the code that reads them.
            get
            {
                return settingsStore.SmartSyncSynchronizationMode;
            }
            set
            {
                settingsStore.SmartSyncSynchronizationMode = value;
            }
        }

        ////Smart Sync resolution of conflict
        public static int SmartSyncResolutionOfConflict
        {
            get
            {
                return settingsStore.SmartSyncResolutionOfConflict;
            }
            set
            {
                settingsStore.SmartSyncResolutionOfConflict = value;
            }
        }

        ////Smart Sync flag indicating its quiet mode
        public static bool SmartSyncQuietMode
        {
            get
            {
                return settingsStore.SmartSyncQuietMode;
            }
            set
            {
                settingsStore.SmartSyncQuietMode = value;
            }
        }

        ////Smart Sync flag indicating that it ignores reports
        public static bool SmartSyncIgnoreReport
        {
            get
            {
                return settingsStore.SmartSyncIgnoreReport;
            }
            set
            {
                settingsStore.SmartSyncIgnoreReport = value;
            }
        }

        ////Smart Sync flag indicating that it safe ignores reports
        public static bool SmartSyncSafeIgnoreReport
        {
            get
            {
                return settingsStore.SmartSyncSafeIgnoreReport;
            }
            set
            {
                settingsStore.SmartSyncSafeIgnoreReport = value;
            }
        }

        ////The list of folders the user wants to synchronize between his mobile and his PC
        public static SmartSyncFolder[] SmartSyncFolders
        {
            // Starts as an empty array, not null, so callers can enumerate it before any folder is
            // configured. The array is shared by reference with the store.
            get
            {
                return settingsStore.SmartSyncFolders;
            }
            set
            {
                settingsStore.SmartSyncFolders = value;
            }
        }

        ////Smart Sync flag indicating that the user wants to automatically set date for event after the sync
        public static bool SmartSyncEnableEventDate
        {
            get
            {
                return settingsStore.SmartSyncEnableEventDate;
            }
            set
            {
                settingsStore.SmartSyncEnableEventDate = value;
            }
        }

        ////The user flag indicating how many intervals (month or year) before the current date to set the event date
        public static int SmartSyncEventDateBefore
        {
            // This count pairs with SmartSyncEventDateBeforeType. The defaults are 1 and Month
            // before, and 1 and Year after. Unchanged preferences therefore describe one month
            // before and one year after the current date.
            get
            {
                return settingsStore.SmartSyncEventDateBefore;
            }
            set
            {
                settingsStore.SmartSyncEventDateBefore = value;
            }
        }

        ////The user flag indicating the interval (month or year) before the current date to set the event date
        public static SmartSyncDateType SmartSyncEventDateBeforeType
        {
            get
            {
                return settingsStore.SmartSyncEventDateBeforeType;
            }
            set
            {
                settingsStore.SmartSyncEventDateBeforeType = value;
            }
        }

        ////The user flag indicating how many intervals (month or year) after the current date to set the event date
        public static int SmartSyncEventDateAfter
        {
            get
            {
                return settingsStore.SmartSyncEventDateAfter;
            }
            set
            {
                settingsStore.SmartSyncEventDateAfter = value;
            }
        }

        ////The user flag indicating the interval (month or year) after the current date to set the event date
        public static SmartSyncDateType SmartSyncEventDateAfterType
        {
            get
            {
                return settingsStore.SmartSyncEventDateAfterType;
            }
            set
            {
                settingsStore.SmartSyncEventDateAfterType = value;
            }
        }

        ////Smart Sync flag indicating that the user wants to set a filter date for ToDos
        public static bool SmartSyncEnableToDosDate
        {
            get
            {
                return settingsStore.SmartSyncEnableToDosDate;
            }
            set
            {
                settingsStore.SmartSyncEnableToDosDate = value;
            }
        }

        ////The user flag indicating how many intervals (month or year) before the current date to set the task date
        public static int SmartSyncToDosDateBefore
        {
            get
            {
                return settingsStore.SmartSyncToDosDateBefore;
            }
            set
            {
                settingsStore.SmartSyncToDosDateBefore = value;
            }
        }

        ////The user flag indicating the interval (month or year) before the current date to set the task date
        public static SmartSyncDateType SmartSyncToDosDateBeforeType
        {
            get
            {
                return settingsStore.SmartSyncToDosDateBeforeType;
            }
            set
            {
                settingsStore.SmartSyncToDosDateBeforeType = value;
            }
        }

        ////The user flag indicating how many intervals (month or year) after the current date to set the task date
        public static int SmartSyncToDosDateAfter
        {
            get
            {
                return settingsStore.SmartSyncToDosDateAfter;
            }
            set
            {
                settingsStore.SmartSyncToDosDateAfter = value;
            }
        }

        ////The user flag indicating the interval (month or year) after the current date to set the task date
        public static SmartSyncDateType SmartSyncToDosDateAfterType
        {
            get
            {
                return settingsStore.SmartSyncToDosDateAfterType;
            }
            set
            {
                settingsStore.SmartSyncToDosDateAfterType = value;
            }
        }

        ////Smart Sync preference indicating how contacts should be synchronized
        public static int SmartSyncContactMethod
        {
            // Maps to the store property SSyncContactMethod, whose XML element is also named
            // SSyncContactMethod. The default is 4, as for the event and task methods below.
            get
            {
                return settingsStore.SSyncContactMethod;
            }
            set
            {
                settingsStore.SSyncContactMethod = value;
            }
        }

        ////Smart Sync preference indicating how events should be synchronized
        public static int SmartSyncEventMethod
        {
            get
            {
                return settingsStore.SSyncEventMethod;
            }
            set
            {
                settingsStore.SSyncEventMethod = value;
            }
        }

        ////Smart Sync preference indicating how tasks should be synchronized
        public static int SmartSyncTaskMethod
        {
            get
            {
                return settingsStore.SSyncTaskMethod;
            }
            set
            {
                settingsStore.SSyncTaskMethod = value;
            }
        }

        ////Smart Sync preference indicating if the user wants to erase all the data of a contact during the synchronization
        public static bool SmartSyncContactEnableEraseData
        {
            get
            {
                return settingsStore.SSyncContactEnableEraseData;
            }
            set
            {
                settingsStore.SSyncContactEnableEraseData = value;
            }
        }

        ////Smart Sync preference indicating if the user wants to erase the alea data of a contact during the synchronization
        public static bool SmartSyncContactEnableEraseAlea
        {
            get
            {
                return settingsStore.SSyncContactEnableEraseAlea;
            }
            set
            {
                settingsStore.SSyncContactEnableEraseAlea = value;
            }
        }

        ////Smart Sync preference indicating wich concact syncho filter mode is selected
        public static string SmartSyncContactSelectedFilterId
        {
            // Defaults to an empty string, not null, through the sSyncContactSelectedFilterIdValue
            // initializer.
            get
            {
                return settingsStore.SSyncContactSelectedFilterId;
            }
            set
            {
                settingsStore.SSyncContactSelectedFilterId = value;
            }
        }

        ////Smart Sync preference indicating if the user wants to erase the data of an event during the synchronization
        public static bool SmartSyncEventEnableEraseData
        {
            get
            {
                return settingsStore.SSyncEventEnableEraseData;
            }
            set
            {
                settingsStore.SSyncEventEnableEraseData = value;
            }
        }

        ////Smart Sync preference indicating if the user wants to erase the alea data of an event during the synchronization
        public static bool SmartSyncEventEnableEraseAlea
        {
            get
            {
                return settingsStore.SSyncEventEnableEraseAlea;
            }
            set
            {
                settingsStore.SSyncEventEnableEraseAlea = value;
            }
        }

        ////Smart Sync preference indicating if the user wants to erase the data of a task during the synchronization
        public static bool SmartSyncTaskEnableEraseData
        {
            get
            {
                return settingsStore.SSyncTaskEnableEraseData;
            }
            set
            {
                settingsStore.SSyncTaskEnableEraseData = value;
            }
        }

        ////Smart Sync preference indicating if the user wants to erase the alea data of a task during the synchronization
        public static bool SmartSyncTaskEnableEraseAlea
        {
            get
            {
                return settingsStore.SSyncTaskEnableEraseAlea;
            }
            set
            {
                settingsStore.SSyncTaskEnableEraseAlea = value;
            }
        }
        #endregion
        #endregion

        #region Interface B
        ////Set if ATLogViewer must be used
        [XmlElement("SetATLogViewer")]
        public static bool SetATLogViewer
        {
            get
            {
                return settingsStore.SetATLogViewer;
            }
            set
            {
                settingsStore.SetATLogViewer = value;
            }
        }
        ////Identifiant LiveContent
        public static int LiveContentId
        {
            // The LiveContent id and revision default to 0, and the string fields default to null,
            // because their backing fields have no initializers.
            get
            {
                return settingsStore.LiveContentId;
            }
            set
            {
                settingsStore.LiveContentId = value;
            }
        }

        ////Date debut LiveContent
        public static DateTime LiveContentStartDate
        {
            // A DateTime backing field without an initializer holds DateTime.MinValue until it is
            // set or loaded. LiveContentStopDate behaves the same way.
            get
            {
                return settingsStore.LiveContentStartDate;
            }
            set
            {
                settingsStore.LiveContentStartDate = value;
            }
        }

        ////Date fin LiveContent
        public static DateTime LiveContentStopDate
        {
            get
            {
                return settingsStore.LiveContentStopDate;
            }
            set
            {
                settingsStore.LiveContentStopDate = value;
            }
        }

        ////Numero revision LiveContent
        public static int LiveContentRevision
        {
            get
            {
                return settingsStore.LiveContentRevision;
            }
            set
            {
                settingsStore.LiveContentRevision = value;
            }
        }

        ////Message LiveContent
        public static string LiveContentMessage
        {
            get
            {
                return settingsStore.LiveContentMessage;
            }
            set
            {
                settingsStore.LiveContentMessage = value;
            }
        }

        ////Titre message LiveContent
        public static string LiveContentMessageTitle
        {
            get
            {
               return settingsStore.LiveContentMessageTitle;
            }
            set
            {
               settingsStore.LiveContentMessageTitle = value;
            }
        }

        ////Code langue LiveContent
        public static string LiveContentLanguageCode
        {
            get
            {
                return settingsStore.LiveContentLanguageCode;
            }
            set
            {
                settingsStore.LiveContentLanguageCode = value;
            }
        }

        ////Langue LiveContent
        public static string LiveContentLanguageName
        {
            get
            {
                return settingsStore.LiveContentLanguageName;
            }
            set
            {
                settingsStore.LiveContentLanguageName = value;
            }
        }

        ////Cacher le formulaire LiveContent
        public static bool HideLiveContentForm
        {
            get
            {
                return settingsStore.HideLiveContentForm;
            }
            set
            {
                settingsStore.HideLiveContentForm = value;
            }
        }

        /// <summary>
        /// LiveContent refresh time in seconds.
        /// </summary>
        public static int LiveContentRefreshTime
        {
            // Defaults to ProductSettings.LiveContentRefreshTime, captured when the store is
            // constructed.
            get
            {
                return settingsStore.LiveContentRefreshTime;
            }

            set
            {
                settingsStore.LiveContentRefreshTime = value;
            }
        }

        ////The "ForceManualMode" pref value
        public static bool ForceManualMode
        {
            get
            {
                return settingsStore.ForceManualMode;
            }
            set
            {
                settingsStore.ForceManualMode = value;
            }
        }

        ////The "UserStatsId" pref value
        public static string UserStatsId
        {
            // Defaults to an empty string through userStatsIdValue.
            get
            {
                return settingsStore.UserStatsId;
            }
            set
            {
                settingsStore.UserStatsId = value;
            }
        }

        ////The "UserStatsTimeout" pref value
        public static int UserStatsTimeout
        {
            // Defaults to 3600000 through userStatsTimeoutValue.
            get
            {
                return settingsStore.UserStatsTimeout;
            }
            set
            {
                settingsStore.UserStatsTimeout = value;
            }
        }

        #region GUI
        ////Flag that is set to true the firt time the application is launched to be able
        ////to propose the user to familiarize with (AboutFirstForm)
        public static bool FirstInitApp
        {
            // Defaults to true, as does FirstLaunch further down. Either stays true across runs
            // until code sets it false and SavePreferences writes the file.
            get
            {
                return settingsStore.FirstInitApp;
            }
            set
            {
                settingsStore.FirstInitApp = value;
            }
        }

        ////Flag that is set to true if the Statistics window must be expanded
        public static bool StatisticsWindowExpanded
        {
            get
            {
                return settingsStore.StatisticsWindowExpanded;
            }
            set
            {
                settingsStore.StatisticsWindowExpanded = value;
            }
        }

        ////The "System Mode" pref value
        public static SystemMode SystemModeBck
        {
            // Defaults to SystemMode.Modem.
            get
            {
                return settingsStore.SystemModeBck;
            }

            set
            {
                settingsStore.SystemModeBck = value;
            }
        }

        ////The flag indicating whether we prompt the user to insert the device or not
        public static bool PromptUserToInsertDevice
        {
            get
            {
                return settingsStore.PromptUserToInsertDevice;
            }

            set
            {
                settingsStore.PromptUserToInsertDevice = value;
            }
        }
        #endregion GUI

        ////Skin preference option
        public static string Skin
        {
            // Stored under the XML element SkinV2, not Skin, and defaults to an empty string.
            get
            {
                return settingsStore.Skin;
            }

            set
            {
                settingsStore.Skin = value;
            }
        }
        ////UserHasChangedSkin flag
        public static bool UserHasChangedSkin
        {
            get
            {
                return settingsStore.UserHasChangedSkin;
            }

            set
            {
                settingsStore.UserHasChangedSkin = value;
            }
        }


        ////Language preference option
        public static string Locale
        {
            // Defaults to an empty string, not null.
            get
            {
                return settingsStore.Locale;
            }

            set
            {
                settingsStore.Locale = value;
            }
        }

        /// <summary>
        /// Most of the Ask flags in this group default to true, so the prompt shows until the user
        /// turns it off. This flag's backing field has no initializer, so it starts false.
        /// </summary>
        public static bool AskForRasNotSupportedMsgBox
        {
            get
            {
                return settingsStore.AskForRasNotSupportedMsgBox;
            }

            set
            {
                settingsStore.AskForRasNotSupportedMsgBox = value;
            }
        }

        public static bool AskForMassStorage
        {
            get
            {
                return settingsStore.AskForMassStorage;
            }

            set
            {
                settingsStore.AskForMassStorage = value;
            }
        }

        public static bool AskForIntelDriversUpgrade
        {
            get
            {
                return settingsStore.AskForIntelDriversUpgrade;
            }

            set
            {
                settingsStore.AskForIntelDriversUpgrade = value;
            }
        }

        public static bool AskForAcerStopApp
        {
            get
            {
                return settingsStore.AskForAcerStopApp;
            }

            set
            {
                settingsStore.AskForAcerStopApp = value;
            }
        }

        public static bool AskForWirelessConflictResolution
        {
            get
            {
                return settingsStore.AskForWirelessConflictResolution;
            }

            set
            {
                settingsStore.AskForWirelessConflictResolution = value;
            }
        }

        ////The default PIM
        public static string DefaultPim
        {
            get
            {
                return settingsStore.DefaultPim;
            }

            set
            {
                settingsStore.DefaultPim = value;
            }
        }

        ////Ask for default action flag
        public static bool AskUserWhenPhoneDiscovered
        {
            // Defaults to ProductSettings.AskForDefaultAction.
            get
            {
                return settingsStore.AskUserWhenPhoneDiscovered;
            }

            set
            {
                settingsStore.AskUserWhenPhoneDiscovered = value;
            }
        }

        ////Value for default action flag
        public static int ActionWhenPhoneDiscovered
        {
            // Defaults to -1 through actionWhenPhoneDiscoveredValue.
            get
            {
                return settingsStore.ActionWhenPhoneDiscovered;
            }

            set
            {
                settingsStore.ActionWhenPhoneDiscovered = value;
            }
        }

        ////Value for UseMobileIP
        public static bool UseMobileIP
        {
            get
            {
                return settingsStore.UseMobileIP;
            }

            set
            {
                settingsStore.UseMobileIP = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to handle Messages matching between source and destination
        /// </summary>
        public static SyncMode MessageSyncMode
        {
            // Persisted under the element MessageSyncModeV2. Its default, like ContactSyncMode's,
            // comes from ProductSettings.
            get
            {
                return settingsStore.MessageSyncMode;
            }
            set
            {
                settingsStore.MessageSyncMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to handle Contacts matching between source and destination
        /// </summary>
        public static SyncMode ContactSyncMode
        {
            get
            {
                return settingsStore.ContactSyncMode;
            }
            set
            {
                settingsStore.ContactSyncMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to handle Calls History matching between source and destination
        /// </summary>
        public static SyncMode CallsHistorySyncMode
        {
            // The backing field has no initializer, so until it is set or loaded it holds the
            // SyncMode value numbered 0. The same applies to the File, Task and Event sync modes
            // and to every switch mode below.
            get
            {
                return settingsStore.CallsHistorySyncMode;
            }
            set
            {
                settingsStore.CallsHistorySyncMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to handle Files matching between source and destination
        /// </summary>
        public static SyncMode FileSyncMode
        {
            get
            {
                return settingsStore.FileSyncMode;
            }
            set
            {
                settingsStore.FileSyncMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to handle Tasks matching between source and destination
        /// </summary>
        public static SyncMode TaskSyncMode
        {
            get
            {
                return settingsStore.TaskSyncMode;
            }
            set
            {
                settingsStore.TaskSyncMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to handle Events matching between source and destination
        /// </summary>
        public static SyncMode EventSyncMode
        {
            get
            {
                return settingsStore.EventSyncMode;
            }
            set
            {
                settingsStore.EventSyncMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to switch Messages between source and destination
        /// </summary>
        public static SyncMode MessageSwitchMode
        {
            get
            {
                return settingsStore.MessageSwitchMode;
            }
            set
            {
                settingsStore.MessageSwitchMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to switch Contacts between source and destination
        /// </summary>
        public static SyncMode ContactSwitchMode
        {
            get
            {
                return settingsStore.ContactSwitchMode;
            }
            set
            {
                settingsStore.ContactSwitchMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to switch Calls History between source and destination
        /// </summary>
        public static SyncMode CallsHistorySwitchMode
        {
            get
            {
                return settingsStore.CallsHistorySwitchMode;
            }
            set
            {
                settingsStore.CallsHistorySwitchMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to switch Files between source and destination
        /// </summary>
        public static SyncMode FileSwitchMode
        {
            get
            {
                return settingsStore.FileSwitchMode;
            }
            set
            {
                settingsStore.FileSwitchMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to switch Tasks between source and destination
        /// </summary>
        public static SyncMode TaskSwitchMode
        {
            get
            {
                return settingsStore.TaskSwitchMode;
            }
            set
            {
                settingsStore.TaskSwitchMode = value;
            }
        }

        /// <summary>
        /// User Preference regarding the way to switch Events between source and destination
        /// </summary>
        public static SyncMode EventSwitchMode
        {
            get
            {
                return settingsStore.EventSwitchMode;
            }
            set
            {
                settingsStore.EventSwitchMode = value;
            }
        }

        ////AskTcpIpOptimiseCheck flag
        public static bool AskTcpIpOptimiseCheck
        {
            // Stored under the XML element TcpIpOptimiseCheck and defaults to true.
            get
            {
                return settingsStore.AskTcpIpOptimiseCheck;
            }

            set
            {
                settingsStore.AskTcpIpOptimiseCheck = value;
            }
        }

        /// <summary>
        /// Default local backup directory used when Backuping file in SmartSync.
        /// </summary>
        public static string FilesBackupDir
        {
            // Defaults to an empty string. No directory is created or checked here.
            get
            {
                return settingsStore.FilesBackupDir;
            }

            set
            {
                settingsStore.FilesBackupDir = value;
            }
        }
        #endregion

        #region Local Content
        ////LocalPhoneBook preference option
        ////Signed event that tells our client one of these values just changed.
        public static string LocalPhoneBook
        {
          get
          {
             return settingsStore.LocalPhoneBook;
          }

          // The comparison uses string value equality. Assigning the text already stored does
          // nothing, while any different value, including a change to or from null, is stored and
          // then announced. For example, "A" to "A" raises nothing, and "A" to "B" raises the
          // event once.
          set
          {
             if (settingsStore.LocalPhoneBook != value)
             {
                 settingsStore.LocalPhoneBook = value;
                 // The null check keeps the setter from throwing when no handler is attached.
                 // Handlers receive null as both sender and arguments, so they must read the new
                 // value back from this property.
                 if (LocalPhoneBookChanged != null)
                   LocalPhoneBookChanged(null, null);
             }
          }
        }

        ////LocalEventPim preference option
        ////Signed event that tells our client one of these values just changed.
        public static string LocalEventPim
        {
          get
          {
             return settingsStore.LocalEventPim;
          }

          // Follows the same change test as LocalPhoneBook: an unchanged value is neither stored
          // again nor announced.
          set
          {
             if (settingsStore.LocalEventPim != value)
             {
                settingsStore.LocalEventPim = value;
                if (LocalEventPimChanged != null)
                  LocalEventPimChanged(null, null);
             }
          }
        }

        ////LocalTaskPim preference option
        ////Signed event that tells our client one of these values just changed.
        public static string LocalTaskPim
        {
          get
          {
             return settingsStore.LocalTaskPim;
          }

          // The value is stored and a notification is raised only when it differs from what is
          // held. Repeating the same assignment is silent.
          set
          {
             if (settingsStore.LocalTaskPim != value)
             {
                settingsStore.LocalTaskPim = value;
                if (LocalEventPimChanged != null)
                  LocalEventPimChanged(null, null);
             }
          }
        }

        ////Check the file format or not
        public static bool CheckForFileFormat
        {
            // Defaults to true, while DisplayHiddenFilesAndFolders below defaults to false.
            get
            {
                return settingsStore.CheckForFileFormat;
            }
            set
            {
                settingsStore.CheckForFileFormat = value;
            }
        }

        ////Display Hidden Files and Folders
        public static bool DisplayHiddenFilesAndFolders
        {
            get
            {
                return settingsStore.DisplayHiddenFilesAndFolders;
            }
            set
            {
                settingsStore.DisplayHiddenFilesAndFolders = value;
            }
        }

        /// <summary>
        /// Determine if we use the Driver mode (NDIS) or not.
        /// The default value comes from the product setting "UseNdisDefaultPref".
        /// </summary>
        public static bool UseNdis
        {
            get
            {
                return settingsStore.UseNdis;
            }
            set
            {
                settingsStore.UseNdis = value;
            }
        }
        #endregion

        ////Want to configure options for bluetooth component
        public static bool BTDiscovery
        {
            // Defaults to true only when both ProductSettings.BluetoothDetect and
            // ProductSettings.BTDiscoveryDefaultPref are true.
            get
            {
                return settingsStore.BTDiscovery;
            }

            set
            {
                settingsStore.BTDiscovery = value;
            }
        }

        ////Discovery option for BT connection
        public static int BTDiscoveryInterval
        {
            // Defaults to ProductSettings.BTDiscoveryIntervalDefaultPref.
            get
            {
                return settingsStore.BTDiscoveryInterval;
            }

            set
            {
                settingsStore.BTDiscoveryInterval = value;
            }
        }

        ////The user flag indicating that he wants to reset preferences when its key is unplungged
        public static bool StorePrefsOnSeamlessKey
        {
            // This flag and the two cache flags below take their defaults from the matching
            // ProductSettings "DefaultPref" values.
            get
            {
                return settingsStore.StorePrefsOnSeamlessKey;
            }
            set
            {
                settingsStore.StorePrefsOnSeamlessKey = value;
            }
        }

        ////The user flag indicating that he wants to reset cache when its key is unplungged
        public static bool StoreCacheOnSeamlessKey
        {
            get
            {
                return settingsStore.StoreCacheOnSeamlessKey;
            }
            set
            {
                settingsStore.StoreCacheOnSeamlessKey = value;
            }
        }

        ////The user flag indicating that he wants to reset remove cache from hard disk
        public static bool RemoveCacheFromHardDisk
        {
            get
            {
                return settingsStore.RemoveCacheFromHardDisk;
            }
            set
            {
                settingsStore.RemoveCacheFromHardDisk = value;
            }
        }

        ////The applications whose parameters must be saved
        public static string[] AppToSaveParameters
        {
            // Starts as an empty array, not null. The array is shared by reference.
            get
            {
                return settingsStore.AppToSaveParameters;
            }
            set
            {
                settingsStore.AppToSaveParameters = value;
            }
        }

        #region MMS
        ////The multimedia message size
        public static int MMSSize
        {
            // The MMS defaults are size 5, delay 1, maximum files 2, Mids "50" and Dcss "0-256",
            // all from the PreferenceData initializers.
            get
            {
                return settingsStore.MMSSize;
            }

            set
            {
                settingsStore.MMSSize = value;
            }
        }


        ////The multimedia message slide delay
        public static int MMSDelay
        {
            get
            {
                return settingsStore.MMSDelay;
            }

            set
            {
                settingsStore.MMSDelay = value;
            }
        }

        ////The multimedia message number of files
        public static int MMSMaxFiles
        {
            get
            {
                return settingsStore.MMSMaxFiles;
            }

            set
            {
                settingsStore.MMSMaxFiles = value;
            }
        }

        ////The multimedia message image parameters
        public static string Mids
        {
            get
            {
                return settingsStore.Mids;
            }

            set
            {
                settingsStore.Mids = value;
            }
        }

        ////The multimedia message picture parameters
        public static string Dcss
        {
            get
            {
                return settingsStore.Dcss;
            }

            set
            {
                settingsStore.Dcss = value;
            }
        }
        #endregion

        #region Melrarex
        ////The Call Forward number on unconditional service
        public static string CallFwdNumUnconditional
        {
            // All four call forward numbers default to the string "-1", not null or empty, so code
            // reading them should expect that text on a fresh store.
            get
            {
                return settingsStore.CallFwdNumUnconditional;
            }

            set
            {
                settingsStore.CallFwdNumUnconditional = value;
            }
        }

        ////The Call Forward number on busy service
        public static string CallFwdNumBusy
        {
            get
            {
                return settingsStore.CallFwdNumBusy;
            }

            set
            {
                settingsStore.CallFwdNumBusy = value;
            }
        }

        ////The Call Forward number on noreply service
        public static string CallFwdNumNoReply
        {
            get
            {
                return settingsStore.CallFwdNumNoReply;
            }

            set
            {
                settingsStore.CallFwdNumNoReply = value;
            }
        }

        ////The Call Forward number on no reachable service
        public static string CallFwdNumNoReachable
        {
            get
            {
                return settingsStore.CallFwdNumNoReachable;
            }

            set
            {
                settingsStore.CallFwdNumNoReachable = value;
            }
        }

        ////The "CallFwdUnconditionalEnabled" preference
        public static bool CallFwdUnconditionalEnabled
        {
            // All four call forward enable flags default to false.
            get
            {
                return settingsStore.CallFwdUnconditionalEnabled;
            }
            set
            {
                settingsStore.CallFwdUnconditionalEnabled = value;
            }
        }

        ////The "CallFwdBusyEnabled" preference
        public static bool CallFwdBusyEnabled
        {
            get
            {
                return settingsStore.CallFwdBusyEnabled;
            }
            set
            {
                settingsStore.CallFwdBusyEnabled = value;
            }
        }

        ////The "CallFwdNoreplyEnabled" preference
        public static bool CallFwdNoreplyEnabled
        {
            get
            {
                // This facade property is spelled CallFwdNoreplyEnabled but reads and writes the
                // store property CallFwdNoReplyEnabled.
                return settingsStore.CallFwdNoReplyEnabled;
            }
            set
            {
                settingsStore.CallFwdNoReplyEnabled = value;
            }
        }

        ////The "CallFwdNoReachableEnabled" preference
        public static bool CallFwdNoReachableEnabled
        {
            get
            {
                return settingsStore.CallFwdNoReachableEnabled;
            }
            set
            {
                settingsStore.CallFwdNoReachableEnabled = value;
            }
        }

        ////The delay representing amount of seconds to wait before forwarding call to no reply number
        public static int CallFwdNoReplyDelay
        {
            // Defaults to 20 through callFwdNoReplyDelayValue.
            get
            {
                return settingsStore.CallFwdNoReplyDelay;
            }
            set
            {
                settingsStore.CallFwdNoReplyDelay = value;
            }
        }

        ////The user flag indicating that he wants to reset not sent message when Csq=0
        public static bool RemoveNotSentMessages
        {
            // Defaults to false.
            get
            {
                return settingsStore.RemoveNotSentMessages;
            }
            set
            {
                settingsStore.RemoveNotSentMessages = value;
            }
        }
        #endregion

        #region GUI
        ////The user flag indicating that he wants to run the tutorial the next time the application starts
        public static bool FirstLaunch
        {
            get
            {
                return settingsStore.FirstLaunch;
            }
            set
            {
                settingsStore.FirstLaunch = value;
            }
        }

        ////User files view mode
        public static View FilesViewMode
        {
            // Defaults to View.Details, the Windows Forms list view mode.
            get
            {
                return settingsStore.FilesViewMode;
            }

            set
            {
                settingsStore.FilesViewMode = value;
            }
        }

        ////The user calendar view mode
        public static CalendarView CalendarViewMode
        {
            // Defaults to CalendarView.Week.
            get
            {
                return settingsStore.CalendarViewMode;
            }
            set
            {
                settingsStore.CalendarViewMode = value;
            }
        }

        ////Converts a color to its stored text form
        private static string ColorToString(Color color)
        {
            // A color made from a known or named color keeps its name, so Color.White becomes
            // "NamedColor:White". Any other color is written as its four components. For example,
            // Color.FromArgb(255, 10, 20, 30) becomes "ARGBColor:255:10:20:30". Color.Empty is not
            // a named color, so it becomes "ARGBColor:0:0:0:0".
            if (color.IsNamedColor)
                return string.Format("{0}:{1}", ColorFormat.NamedColor, color.Name);

            return string.Format("{0}:{1}:{2}:{3}:{4}", ColorFormat.ARGBColor,
                                 color.A, color.R, color.G, color.B);
        }

        ////Converts the stored text form back to a color
        private static Color ColorFromString(string color)
        {
            // A null or empty string skips parsing and falls through to Color.Empty.
            if (color != null && color.Length > 0)
            {
                // Splitting on ':' turns "NamedColor:White" into ["NamedColor", "White"] and
                // "ARGBColor:255:10:20:30" into five parts.
                string[] parts = color.Split(new char[] { ':' });
                // The prefix is parsed case-insensitively, so "namedcolor" also matches. An
                // unknown prefix throws ArgumentException, which this method does not catch, so it
                // reaches the caller of the BackColorImage getter.
                ColorFormat format = (ColorFormat)Enum.Parse(typeof(ColorFormat), parts[0], true);
                switch (format)
                {
                    case ColorFormat.NamedColor:
                        // Color.FromName does not reject unknown names; it returns a color whose
                        // ARGB components are all 0.
                        return Color.FromName(parts[1]);
                    case ColorFormat.ARGBColor:
                        // Tracing "ARGBColor:255:10:20:30" gives alpha 255, red 10, green 20 and
                        // blue 30. A component above 255 makes byte.Parse throw OverflowException,
                        // and fewer than five parts throws IndexOutOfRangeException. Neither is
                        // caught here.
                        byte alpha = byte.Parse(parts[1]);
                        byte red = byte.Parse(parts[2]);
                        byte green = byte.Parse(parts[3]);
                        byte blue = byte.Parse(parts[4]);
                        return Color.FromArgb(alpha, red, green, blue);
                }
            }
            // Reached for empty input and for any ColorFormat value other than the two cases
            // handled above.
            return Color.Empty;
        }

        ////The user Forms background color
        public static Color BackColorImage
        {
            get
            {
                // The stored text is parsed again on every read. The default "NamedColor:White"
                // yields Color.White.
                return ColorFromString(settingsStore.BackColorImage);
            }

            set
            {
                // Writing Color.Empty stores "ARGBColor:0:0:0:0", which reads back as
                // Color.FromArgb(0, 0, 0, 0), a transparent color that is not equal to
                // Color.Empty.
                settingsStore.BackColorImage = ColorToString(value);
            }
        }

        ////The Multiplatform check flag
        public static int DateCheck
        {
            // Stored under the element DateCheckV3 and defaulted from
            // ProductSettings.DateTimeSync.
            get
            {
                return settingsStore.DateCheck;
            }
            set
            {
                settingsStore.DateCheck = value;
            }
        }

        ////HelpToDownloadQT preference option
        public static bool HelpToDownloadQT
        {
            get
            {
                return settingsStore.HelpToDownloadQT;
            }

            set
            {
                settingsStore.HelpToDownloadQT = value;
            }
        }

        /// <summary>
        /// Refresh info parameter
        /// </summary>
        public static bool RefreshInfo
        {
            get
            {
                return settingsStore.RefreshInfo;
            }
            set
            {
                settingsStore.RefreshInfo = value;
            }
        }

        ////The "AutoCheckUpdates" flag
        public static bool AutoCheckUpdates
        {
            get
            {
                return settingsStore.AutoCheckUpdates;
            }
            set
            {
                settingsStore.AutoCheckUpdates = value;
            }
        }

        ////The "AutoCheckUpdatesInterval" flag
        public static int AutoCheckUpdatesInterval
        {
            // Defaults to 2 * 60 * 60 * 1000 = 7,200,000, which the initializer marks as two
            // hours.
            get
            {
                return settingsStore.AutoCheckUpdatesInterval;
            }
            set
            {
                settingsStore.AutoCheckUpdatesInterval = value;
            }
        }

        ////RefreshInfoFreqInSeq parameter
        public static int RefreshInfoFeqInSeq
        {
            // Stored under the element RefreshInfoFeqInSeqV2 and defaulted from
            // ProductSettings.MinimalRefreshInfoFreq.
            get
            {
                return settingsStore.RefreshInfoFeqInSeq;
            }
            set
            {
                settingsStore.RefreshInfoFeqInSeq = value;
            }
        }

        /// <summary>
        /// The flag indicating whether we want the system tray popup to be displayed.
        /// </summary>
        public static bool DoNotShowPopupMessage
        {
            get
            {
                return settingsStore.DoNotShowPopupMessage;
            }

            set
            {
                settingsStore.DoNotShowPopupMessage = value;
            }
        }

        ////Max Logs parameter
        public static bool MaxLogs
        {
            get
            {
                return settingsStore.MaxLogs;
            }
            set
            {
                settingsStore.MaxLogs = value;
            }
        }

        ////The "AlwaysOnTop" preference
        public static bool AlwaysOnTop
        {
            get
            {
                return settingsStore.AlwaysOnTop;
            }
            set
            {
                settingsStore.AlwaysOnTop = value;
            }
        }
        #region SMS
        ////Message acknowledgement message parameter
        public static bool MessageAcknowledgement
        {
            get
            {
                return settingsStore.MessageAcknowledgement;
            }
            set
            {
                settingsStore.MessageAcknowledgement = value;
            }
        }

        ////Message class messages parameter
        public static int MessageClass
        {
            // Defaults to 4. ValidityPeriod below defaults to 0 because its field has no
            // initializer.
            get
            {
                return settingsStore.MessageClass;
            }
            set
            {
                settingsStore.MessageClass = value;
            }
        }

        ////Validity period messages parameter
        public static int ValidityPeriod
        {
            get
            {
                return settingsStore.ValidityPeriod;
            }
            set
            {
                settingsStore.ValidityPeriod = value;
            }
        }
        #endregion

        ////Print Style parameter
        public static int PrintStyle
        {
            // Defaults to 1.
            get
            {
                return settingsStore.PrintStyle;
            }
            set
            {
                settingsStore.PrintStyle = value;
            }
        }

        ////Show the system tray icon or not
        public static bool DisplayShowInSystray
        {
            // Defaults to true.
            get
            {
                return settingsStore.DisplayShowInSystray;
            }
            set
            {
                settingsStore.DisplayShowInSystray = value;
            }
        }
        #endregion GUI
        #endregion

        #region General_method

        /// <summary>
        /// Gets the user preferences file path.
        /// </summary>
        public static string PreferencesPath
        {
            get
            {
                // The path is rebuilt on each access by joining the directory from AppPaths.b()
                // with "preferences.xml". Reading this property does not create the directory.
                return (Path.Combine(AppPaths.b(), "preferences.xml"));
            }
        }

        /// <summary>
        /// Gets the user preferences backup file path.
        /// </summary>
        public static string PreferencesBackupPath
        {
            get
            {
                // Unlike PreferencesPath, this getter creates the directory if it is missing, so
                // merely reading the property has a side effect on disk.
                string dir = AppPaths.b();
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                dir = Path.Combine(dir, "preferences.bak");
                return dir;
            }
        }

        ////deserialize user Prefs
        public static void LoadPreferences()
        {
            // When the file is absent, the store keeps whatever the static constructor or an
            // earlier load put there.
            string filename = PreferencesPath;

            ////read the xml containing the userprefs
            if (File.Exists(filename))
            {
                // Any exception inside is swallowed. If Deserialize throws, settingsStore keeps
                // its previous instance. If RestoreProfiles throws afterwards (an entry without
                // '/', or a duplicate profile name), settingsStore already points at the newly
                // read object and DecryptSecrets never runs, so the WPA sim and Wispr password
                // stay unset.
                try
                {
                    ////if a xmlfile already exists, read in the userprefs object , included serialized objects inside.
                    XmlTextReader reader = new XmlTextReader(@filename);
                    // A DOCTYPE in the file is skipped, and with no resolver no external resource
                    // is fetched while the file is read.
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    reader.XmlResolver = null;
                    try
                    {
                        // XmlSerializer builds the object through PreferenceData's parameterless
                        // constructor before filling it. Field initializers therefore supply the
                        // value of every element missing from the file, and messageKey and
                        // messageIv are loaded before DecryptSecrets needs them.
                        XmlSerializer ser = new XmlSerializer(typeof(PreferenceData));
                        settingsStore = (PreferenceData)ser.Deserialize(reader);
                        // This order is required. RestoreProfiles turns the "name/value" arrays
                        // read from XML into the dictionaries the properties expose, and
                        // DecryptSecrets turns the ciphertext arrays back into plain WpaSim and
                        // WisprPassword values, which have no XML element of their own.
                        settingsStore.RestoreProfiles();
                        settingsStore.DecryptSecrets();
                    }
                    finally
                    {
                        // Closing in finally releases the file even when deserialization throws,
                        // before the outer catch absorbs the error.
                        reader.Close();
                    }
                }
                catch (Exception)
                {
                }
            }

            // This is null only if the static constructor failed and the load did not produce a
            // store. It guarantees that a store exists after the call.
            if (settingsStore == null)
                settingsStore = new PreferenceData();

        }

        ////Serialize user Prefs
        public static bool SavePreferences()
        {
            // Creates the folder that holds preferences.xml before writing.
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(PreferencesPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(PreferencesPath));
            }
            catch (Exception e)
            {
                // A failure to create the folder shows the exception text and stack trace in an
                // error message box, then execution continues. If the folder is still missing, the
                // write below throws and the method returns false.
                MessageBox.Show(e.Message + e.StackTrace, "MelraRex XT",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ////serialize it
            try
            {
                // The XML is built completely in memory first. The file on disk is replaced only
                // after serialization has succeeded, so an exception during serialization leaves
                // the previous preferences.xml untouched.
                using (MemoryStream stream = new MemoryStream())
                {
                    // UTF8Encoding(false) writes UTF-8 without a byte-order mark.
                    XmlTextWriter xmlwriter = new XmlTextWriter(stream, new UTF8Encoding(false));
                    XmlSerializer serxml = new XmlSerializer(typeof(PreferenceData));
                    xmlwriter.Formatting = Formatting.Indented;
                    // Both preparation steps must run before Serialize. Without PackProfiles, the
                    // file would receive the profile arrays from the last load or save. Without
                    // EncryptSecrets, the ciphertext elements would hold stale values, because the
                    // plain WpaSim and WisprPassword are never written.
                    settingsStore.PackProfiles();
                    settingsStore.EncryptSecrets();
                    serxml.Serialize(xmlwriter, settingsStore);
                    // Flushing pushes all buffered text into the MemoryStream before its bytes are
                    // copied out.
                    xmlwriter.Flush();
                    // WriteAllBytes overwrites the whole file in one call.
                    File.WriteAllBytes(@PreferencesPath, stream.ToArray());
                    return true;
                }
            }
            catch (Exception e)
            {
                // On any serialization or write error, the message goes to Logger.B and the method
                // returns false, leaving the in-memory store as it is.
                Logger.B("UserPrefs save error : {0}", new object[] { e.Message });
            }

            return false;
        }

        ////Creates the default preferences
        static UserPreferences()
        {
            // The static constructor runs once, before the first access to any static member, so
            // every property has a default store even if LoadPreferences is never called. If
            // construction throws, the error goes to Logger.B and settingsStore stays null.
            try
            {
                settingsStore = new PreferenceData();
            }
            catch (Exception e)
            {
                Logger.B("UserPrefs initialization error : {0}", new object[] { e.Message });
            }
        }

        /// <summary>
        /// Instances carry no state; all preferences live in the static settingsStore.
        /// </summary>
        public UserPreferences()
        {
        }
        #endregion

        /// <summary>
        /// The serializable storage of the user preferences.
        /// </summary>
        [Serializable]
        [XmlRoot("UserPrefs")]
        public class PreferenceData
        {
            /// <summary>
            /// PreferenceData is written as the XML root element UserPrefs. XmlSerializer reads and
            /// writes only its public read/write properties, so the protected and private fields
            /// below are reached through those properties, and fields without a public property,
            /// such as messageKey and messageIv, never appear in the file. The integer constants
            /// give the codes 0 to 3 under sync-related names.
            /// </summary>
            public const int SyncUseNone = 0;
            public const int SyncUseDirect = 1;
            public const int SyncUseSmart = 2;
            public const int SyncUseReserved = 3;

            #region Fields
            /// <summary>
            /// Fields without initializers start at the type default: null for strings and arrays,
            /// false, 0, the enum value numbered 0, or DateTime.MinValue. The file overrides these
            /// only for elements it actually contains.
            /// </summary>
            protected string defaultPimValue;
            protected bool askForRasNotSupportedMsgBoxValue;
            protected string defaultMobileSnValue;
            protected string defaultWirelessSnValue;
            protected bool doNotShowApSelectorValue;
            protected bool disableWirelessComponentValue;
            protected string defaultVpnValue;
            protected bool doNotUseRasAsDefaultValue;
            protected bool connectToSecureAccessPointsValue;
            protected bool reconnectOnDiconnectionValue;
            protected bool diconnectOnVpnFailureValue;
            protected string defaultMobileNameValue;
            protected string defaultWirelessNameValue;
            /// <summary>
            /// Holds the flattened "name/value" form of the mobile profiles. It reaches XML through
            /// the public DefaultMobileProfile property, is filled by PackProfiles before saving,
            /// and is read by RestoreProfiles after loading.
            /// </summary>
            [XmlArrayItem(typeof(string))]
            [XmlArray]
            protected string[] defaultMobileProfileValue;
            /// <summary>
            /// Wireless counterpart of defaultMobileProfileValue, reached in XML through
            /// DefaultWirelessProfile.
            /// </summary>
            [XmlArrayItem(typeof(string))]
            [XmlArray]
            protected string[] defaultWirelessProfileValue;
            protected int wirelessSecurityTypeValue;
            protected int wepKeyTypeValue;
            protected int wepKeySizeValue;
            protected int wepKeyNumberValue;
            [XmlArrayItem(typeof(byte))]
            [XmlArray]
            protected byte[] wepKeyValueBytes;
            protected int wpaProtocolValue;
            [XmlArrayItem(typeof(byte))]
            [XmlArray]
            protected byte[] wpaPskPassPhraseBytes;
            protected string wpaIdentityValue;
            protected string wpaPasswordValue;
            protected string wpaCertificateValue;
            /// <summary>
            /// The plain WPA sim value. Its property is kept out of the XML by
            /// ShouldSerializeWpaSim, so only encryptedWpaSim below carries it to disk.
            /// </summary>
            protected string wpaSimValue;
            /// <summary>
            /// DES ciphertext of wpaSimValue, produced by EncryptSecrets and read by
            /// DecryptSecrets. It is written under the element EncryptedWpaSim.
            /// </summary>
            protected byte[] encryptedWpaSim;
            protected string wisprLoginValue;
            protected bool wisprSetupDoneValue;
            /// <summary>
            /// The plain Wispr password, kept out of the XML by XmlIgnore on its property.
            /// </summary>
            protected string wisprPasswordValue;
            /// <summary>
            /// DES ciphertext of wisprPasswordValue, written under the element
            /// CypheredWisprPassword.
            /// </summary>
            protected byte[] cypheredWisprPasswordBytes;
            private int poolOfConnectionValue;
            private string mobileIpHomeAddressValue;
            [XmlArray]
            [XmlArrayItem(typeof(string))]
            private string[] mobileIpHomeAgentsValue;
            private string mobileIpNaiValue;
            private string mobileIpAssociationKeyValue;
            protected bool statisticsWindowExpandedValue;
            protected bool doNotShowPopupMessageValue;
            protected bool alwaysOnTopValue;
            protected bool diagnosticModeValue;
            protected bool useLanDeviceValue;
            protected bool hasAlreadyAskToUseLanDeviceValue;
            protected bool reStartModeValue;
            protected bool smartSyncQuietModeValue;
            protected bool smartSyncIgnoreReportValue;
            protected bool smartSyncSafeIgnoreReportValue;
            protected bool sSyncContactEnableEraseDataValue;
            protected bool sSyncContactEnableEraseAleaValue;
            protected bool sSyncEventEnableEraseDataValue;
            protected bool sSyncEventEnableEraseAleaValue;
            protected bool sSyncTaskEnableEraseDataValue;
            protected bool sSyncTaskEnableEraseAleaValue;
            private bool forceManualModeValue;
            protected bool maxLogsValue;
            protected bool messageAcknowledgementValue;
            protected int validityPeriodValue;
            protected int phoneNumberModeValue;
            protected bool callFwdUnconditionalEnabledValue;
            protected bool callFwdBusyEnabledValue;
            protected bool callFwdNoReplyEnabledValue;
            protected bool callFwdNoReachableEnabledValue;
            /// <summary>
            /// SupportIncomingCall, PhoneNumberMode and lastCallDaysValue have XML properties in
            /// this class but no static wrapper in UserPreferences. They still round-trip through
            /// the file.
            /// </summary>
            protected bool supportIncomingCallValue;
            protected bool removeNotSentMessagesValue;
            protected bool userHasChangedSkinValue;
            protected bool useMobileIpValue;
            protected SyncMode callsHistorySyncModeValue;
            protected SyncMode fileSyncModeValue;
            protected SyncMode taskSyncModeValue;
            protected SyncMode eventSyncModeValue;
            protected SyncMode messageSwitchModeValue;
            protected SyncMode contactSwitchModeValue;
            protected SyncMode callsHistorySwitchModeValue;
            protected SyncMode fileSwitchModeValue;
            protected SyncMode taskSwitchModeValue;
            protected SyncMode eventSwitchModeValue;
            protected bool setAtLogViewerValue;
            protected int liveContentIdValue;
            protected DateTime liveContentStartDateValue;
            protected DateTime liveContentStopDateValue;
            protected int liveContentRevisionValue;
            protected string liveContentMessageValue;
            protected string liveContentMessageTitleValue;
            protected string liveContentLanguageCodeValue;
            protected string liveContentLanguageNameValue;
            protected bool hideLiveContentFormValue;
            protected bool displayHiddenFilesAndFoldersValue;

            ////The excryption/decryption key
            private byte[] messageKey;

            ////The excryption/decryption vector
            private byte[] messageIv;

            /// <summary>
            /// The initializers from here on run on every construction, including the one
            /// XmlSerializer performs while loading. They define what a preference ends up as when
            /// its element is absent from preferences.xml.
            /// </summary>
            protected bool askForMassStorageValue = true;
            protected bool doNotUseVpnValue = true;
            protected bool doNotUseSmartConnectValue = ProductSettings.DoNotUseSmartConnect;
            /// <summary>
            /// True only when both product switches are true. With UsePoolOfConnection true and
            /// UsePoolOfConnectionAsDefault false, the pool is off by default.
            /// </summary>
            protected bool usePoolOfConnectionValue = ProductSettings.UsePoolOfConnection && ProductSettings.UsePoolOfConnectionAsDefault;
            /// <summary>
            /// Both dictionaries start empty, not null, so the UserPreferences wrappers can add
            /// profiles to a fresh store. RestoreProfiles replaces them with new instances on load.
            /// </summary>
            protected StringDictionary defaultMobileProfilesValue = new StringDictionary();
            protected StringDictionary defaultWirelessProfilesValue = new StringDictionary();
            protected bool enableWiFiValue = true;
            protected int wirelessRefreshTimeoutValue = 45;
            private bool alwaysShowSmartconnectWizardValue = ProductSettings.AlwaysShowSmartconnectWizard;
            private bool scConfigureSecuritiesParmsValue = true;
            private bool scConfigureNetworkParmsValue = true;
            protected bool autoCheckUpdatesValue = true;
            /// <summary>
            /// 2 * 60 * 60 * 1000 evaluates to 7,200,000.
            /// </summary>
            protected int autoCheckUpdatesIntervalValue = 2 * 60 * 60 * 1000; //2 hours
            protected int refreshInfoFeqInSeqValue = ProductSettings.MinimalRefreshInfoFreq;
            protected bool btDiscoveryValue = ProductSettings.BluetoothDetect && ProductSettings.BTDiscoveryDefaultPref;
            protected int btDiscoveryIntervalValue = ProductSettings.BTDiscoveryIntervalDefaultPref;
            protected bool storePrefsOnSeamlessKeyValue = ProductSettings.StorePrefsOnSeamlessKeyDefaultPref;
            protected bool storeCacheOnSeamlessKeyValue = ProductSettings.StoreCacheOnSeamlessKeyDefaultPref;
            protected bool removeCacheFromHardDiskValue = ProductSettings.RemoveCacheFromHardDiskDefaultPref;
            protected string[] appToSaveParametersValue = new string[0];
            protected bool firstInitAppValue = true;
            protected bool firstLaunchValue = true;
            /// <summary>
            /// The first true switch wins. SmartSync true gives SmartSync whatever SyncMLDirectSync
            /// says; SmartSync false with SyncMLDirectSync true gives DirectSync; both false give
            /// NotAvailable.
            /// </summary>
            protected PrefSyncUse syncUseValue = (ProductSettings.SmartSync) ?
                                                    PrefSyncUse.SmartSync :
                                                    ((ProductSettings.SyncMLDirectSync) ?
                                                    PrefSyncUse.DirectSync : PrefSyncUse.NotAvailable);
            protected int smartSyncSynchronizationModeValue = 4;
            protected int smartSyncResolutionOfConflictValue = 2;
            protected bool smartSyncEnableEventDateValue = true;
            protected int smartSyncEventDateBeforeValue = 1;
            protected SmartSyncDateType smartSyncEventDateBeforeTypeValue = SmartSyncDateType.Month;
            protected int smartSyncEventDateAfterValue = 1;
            protected SmartSyncDateType smartSyncEventDateAfterTypeValue = SmartSyncDateType.Year;
            protected bool smartSyncEnableToDosDateValue = true;
            protected int smartSyncToDosDateBeforeValue = 1;
            protected SmartSyncDateType smartSyncToDosDateBeforeTypeValue = SmartSyncDateType.Month;
            protected int smartSyncToDosDateAfterValue = 1;
            protected SmartSyncDateType smartSyncToDosDateAfterTypeValue = SmartSyncDateType.Year;
            /// <summary>
            /// An empty array rather than null, so enumeration works before any folder is added.
            /// </summary>
            protected SmartSyncFolder[] smartSyncFoldersValue = new SmartSyncFolder[0];
            protected int sSyncContactMethodValue = 4;
            protected int sSyncEventMethodValue = 4;
            protected int sSyncTaskMethodValue = 4;
            protected string sSyncContactSelectedFilterIdValue = "";
            private string userStatsIdValue = "";
            private int userStatsTimeoutValue = 3600000;
            protected bool refreshInfoValue = true;
            protected int messageClassValue = 4;
            protected int mmsSizeValue = 5;
            protected int mmsDelayValue = 1;
            protected int mmsMaxFilesValue = 2;
            protected string midsValue = "50";
            protected string dcssValue = "0-256";
            protected int lastCallDaysValue = 30;
            /// <summary>
            /// The four forward numbers start as the text "-1" and the matching enable flags start
            /// false.
            /// </summary>
            protected string callFwdNumUnconditionalValue = "-1";
            protected string callFwdNumBusyValue = "-1";
            protected string callFwdNumNoReplyValue = "-1";
            protected string callFwdNumNoReachableValue = "-1";
            protected int callFwdNoReplyDelayValue = 20;
            protected int printStyleValue = 1;
            protected bool helpToDownloadQtValue = true;
            protected bool displayShowInSystrayValue = true;
            protected string skinValue = "";
            protected string localeValue = "";
            /// <summary>
            /// Only the message and contact sync modes take product defaults. The other sync and
            /// switch modes keep the enum's zero value.
            /// </summary>
            protected SyncMode messageSyncModeValue = ProductSettings.MessageSyncModeDefaultPref;
            protected SyncMode contactSyncModeValue = ProductSettings.ContactSyncModeDefaultPref;
            protected string filesBackupDirValue = "";
            protected bool useNdisValue = ProductSettings.UseNdisDefaultPref;
            protected bool askTcpIpOptimiseCheckValue = true;
            protected string localPhoneBookValue = "";
            protected string localEventPimValue = "";
            protected string localTaskPimValue = "";
            protected int liveContentRefreshTimeValue = ProductSettings.LiveContentRefreshTime;
            protected bool checkForFileFormatValue = true;
            protected bool askUserWhenPhoneDiscoveredValue = ProductSettings.AskForDefaultAction;
            protected bool askForIntelDriversUpgradeValue = true;
            protected bool askForWirelessConflictResolutionValue = true;
            protected bool askForAcerStopAppValue = true;
            protected int actionWhenPhoneDiscoveredValue = -1;
            protected View filesViewModeValue = View.Details;
            /// <summary>
            /// Built in the same "format:name" shape that ColorToString produces for a named color,
            /// so ColorFromString parses this default back to Color.White.
            /// </summary>
            protected string backColorImageValue = string.Format("{0}:{1}", ColorFormat.NamedColor,
                                                                 Color.White.Name);
            protected int dateCheckValue = ProductSettings.DateTimeSync;
            protected bool promptUserToInsertDeviceValue = true;
            protected CalendarView calendarViewModeValue = CalendarView.Week;
            protected SystemMode systemModeBckValue = SystemMode.Modem;
            #endregion

            #region Private method

            ////Constructor to initialiaze variables
            public PreferenceData()
            {
                ////Load Message Key and Vector.
                try
                {
                    // The key and IV are stored in ProductSettings as text holding one hexadecimal
                    // byte per space-separated token.
                    string[] sKeys;

                    // messageIv has no initializer, so on a new instance this test depends only on
                    // ProductSettings.MessageIV being present. When it is absent, the IV stays
                    // null.
                    if (messageIv == null && ProductSettings.MessageIV != null)
                    {
                        // Each token becomes one byte, so the array length equals the token count.
                        // For example, "0A 1B" gives two tokens and the bytes 0x0A and 0x1B.
                        sKeys = ProductSettings.MessageIV.Split(' ');
                        messageIv = new byte[sKeys.Length];
                        int i = 0;
                        foreach (string s in sKeys)
                            messageIv[i++] = Convert.ToByte(s, 16);
                    }

                    if (messageKey == null && ProductSettings.MessageKey != null)
                    {
                        // Same parsing as the IV, applied to ProductSettings.MessageKey.
                        sKeys = ProductSettings.MessageKey.Split(' ');
                        messageKey = new byte[sKeys.Length];
                        int i = 0;
                        foreach (string s in sKeys)
                            messageKey[i++] = Convert.ToByte(s, 16);
                    }
                }
                catch (Exception e)
                {
                    // A parsing failure is passed to Logger.B and the constructor still completes,
                    // so defaults and deserialization go ahead with whatever key and IV state was
                    // reached.
                    Logger.B("{0} {1}", new object[] { e.Message, e.StackTrace });
                }
            }

            /// <summary>
            /// Deserialize the profile list.
            /// </summary>
            public void RestoreProfiles()
            {
                ////Extract parameter saved in the array.
                this.DefaultMobileProfiles = new StringDictionary();
                // The dictionary is rebuilt from scratch on every call, discarding its current
                // contents. A null array, as when the file has no DefaultMobileProfile element,
                // leaves it empty.
                if (this.defaultMobileProfileValue != null)
                {
                    for (int i = 0; i < this.defaultMobileProfileValue.Length; ++i)
                    {
                        string strParam = this.defaultMobileProfileValue[i];

                        ////We know the separator used so there is no need to
                        ////complexify it with a high tec parsing.
                        string [] strValue = strParam.Split(new char [] {'/'});
                        // The message is formatted only when Logger.A() returns true, so the
                        // string work is skipped otherwise.
                        if (Logger.A())
                            Logger.b(String.Format("UserPrefs: Deserialize: {0} - {1}.", strValue[0], strValue[1]));
                        // StringDictionary lower-cases keys, so two entries whose names differ
                        // only in case count as duplicates. Add throws ArgumentException on the
                        // second one, ending the restore.
                        this.DefaultMobileProfiles.Add(strValue[0], strValue[1]);
                    }
                }

                // Same rebuild, split and duplicate rules as for the mobile profiles, applied to
                // the wireless array.
                this.DefaultWirelessProfiles = new StringDictionary();
                if (this.defaultWirelessProfileValue != null)
                {
                    for (int i = 0; i < this.defaultWirelessProfileValue.Length; ++i)
                    {
                        string strParam = this.defaultWirelessProfileValue[i];

                        ////We know the separator used so there is no need to
                        ////complexify it with a high tec parsing.
                        string [] strValue = strParam.Split(new char [] {'/'});
                        if (Logger.A())
                            Logger.b(String.Format("UserPrefs: Deserialize: {0} - {1}.", strValue[0], strValue[1]));
                        this.DefaultWirelessProfiles.Add(strValue[0], strValue[1]);
                    }
                }
            }

            /// <summary>
            /// Serialize the list of profiles
            /// </summary>
            public void PackProfiles()
            {
                // A null dictionary skips this block, so the array keeps its previous contents and
                // those are what get serialized.
                if (this.defaultMobileProfilesValue != null)
                {
                    // The array is sized to the dictionary's count and filled in enumeration
                    // order. For example, {home: x, work: y} becomes two entries such as "home/x"
                    // and "work/y". Names come out lower-cased because StringDictionary stores its
                    // keys that way.
                    this.defaultMobileProfileValue = new string[DefaultMobileProfiles.Count];

                    int index = 0;
                    foreach (string profileName in this.defaultMobileProfilesValue.Keys)
                    {
                        // No escaping is applied. A name "a/b" with value "v" is written as
                        // "a/b/v", which RestoreProfiles reads back as name "a" with value "b".
                        this.defaultMobileProfileValue[index] =
                            profileName + "/" + DefaultMobileProfiles[profileName];
                        if (Logger.A())
                            Logger.b(String.Format("UserPrefs: Serialize: {0}.", this.defaultMobileProfileValue[index]));
                        index++;
                    }
                }

                // Wireless counterpart. It is sized from DefaultWirelessProfiles.Count and written
                // in the same "name/value" form.
                if (this.defaultWirelessProfilesValue != null)
                {
                    this.defaultWirelessProfileValue = new string[DefaultWirelessProfiles.Count];

                    int index = 0;
                    foreach (string profileName in this.defaultWirelessProfilesValue.Keys)
                    {
                        this.defaultWirelessProfileValue[index] =
                            profileName + "/" + DefaultWirelessProfiles[profileName];
                        if (Logger.A())
                            Logger.b(String.Format("UserPrefs: Serialize: {0}.", this.defaultWirelessProfileValue[index]));
                        index++;
                    }
                }
            }

            /// <summary>
            /// Encrypt the WPA sim value and the wispr password.
            /// </summary>
            public void EncryptSecrets()
            {
                ////Encrypt the credentials.
                if (!String.IsNullOrEmpty(this.wpaSimValue))
                {
                    // Each secret is encrypted on its own with the same DES key and IV taken from
                    // ProductSettings in the constructor.
                    try
                    {
                        DESCryptoServiceProvider dcsPrefer = new DESCryptoServiceProvider();
                        // The text is encrypted as UTF-8 bytes, so DecryptSecrets must decode with
                        // UTF-8 as well.
                        byte[] toEncodeArray = Encoding.UTF8.GetBytes(this.wpaSimValue);
                        MemoryStream memEncodedStreamW = new MemoryStream();
                        CryptoStream cryptEncodedStreamW = new CryptoStream(memEncodedStreamW,
                                                                       dcsPrefer.CreateEncryptor(messageKey, messageIv),
                                                                       CryptoStreamMode.Write);

                        cryptEncodedStreamW.Write(toEncodeArray, 0, toEncodeArray.Length);
                        // FlushFinalBlock applies the default PKCS7 padding and writes the last
                        // block. DES works on 8-byte blocks, so 3 bytes of text become 8 bytes of
                        // ciphertext and 8 bytes become 16.
                        cryptEncodedStreamW.FlushFinalBlock();

                        // The ciphertext replaces any earlier one, so the next Serialize call
                        // writes the current value.
                        this.encryptedWpaSim = memEncodedStreamW.ToArray();
                    }
                    catch (Exception e)
                    {
                        // On failure the message goes to Logger.a and encryptedWpaSim keeps its
                        // earlier contents, which are then written by the save that follows.
                        Logger.a("{0} {1}", new object[] { e.Message, e.StackTrace });
                    }
                }
                else
                    this.encryptedWpaSim = null;

                // Same encryption steps for the Wispr password, with the result stored in
                // cypheredWisprPasswordBytes.
                if (!String.IsNullOrEmpty(this.wisprPasswordValue))
                {
                    try
                    {
                        DESCryptoServiceProvider dcsPrefer = new DESCryptoServiceProvider();
                        byte[] toEncodeArray = Encoding.UTF8.GetBytes(this.wisprPasswordValue);
                        MemoryStream memEncodedStreamW = new MemoryStream();
                        CryptoStream cryptEncodedStreamW = new CryptoStream(memEncodedStreamW,
                                                                       dcsPrefer.CreateEncryptor(messageKey, messageIv),
                                                                       CryptoStreamMode.Write);

                        cryptEncodedStreamW.Write(toEncodeArray, 0, toEncodeArray.Length);
                        cryptEncodedStreamW.FlushFinalBlock();

                        this.cypheredWisprPasswordBytes = memEncodedStreamW.ToArray();
                    }
                    catch (Exception e)
                    {
                        Logger.a("{0} {1}", new object[] { e.Message, e.StackTrace });
                    }
                }
                else
                    this.cypheredWisprPasswordBytes = null;
            }

            /// <summary>
            /// Decrypt and set the WPA sim value and the wispr password.
            /// </summary>
            public void DecryptSecrets()
            {
                // Missing or empty ciphertext skips decryption and leaves wpaSimValue as it is.
                // After a load that value is normally null, because no WpaSim element is ever
                // written.
                if (this.encryptedWpaSim != null &&
                    this.encryptedWpaSim.Length > 0)
                {
                    try
                    {
                        DESCryptoServiceProvider dcsPrefer = new DESCryptoServiceProvider();
                        MemoryStream memDecodedStreamW = new MemoryStream();
                        // The decryptor runs in write mode. Ciphertext is pushed in, and plain
                        // bytes collect in memDecodedStreamW.
                        CryptoStream cryptDecodedStreamW = new CryptoStream(memDecodedStreamW,
                                                                            dcsPrefer.CreateDecryptor(messageKey, messageIv),
                                                                            CryptoStreamMode.Write);

                        cryptDecodedStreamW.Write(this.encryptedWpaSim, 0, this.encryptedWpaSim.Length);
                        // FlushFinalBlock checks and strips the padding. Ciphertext made with a
                        // different key or IV typically fails here with a CryptographicException,
                        // which is caught below and leaves the plain value unchanged.
                        cryptDecodedStreamW.FlushFinalBlock();

                        // UTF-8 decoding mirrors the encoding used in EncryptSecrets. The
                        // ciphertext array is kept, and the next save rebuilds it from this plain
                        // value.
                        this.wpaSimValue = Encoding.UTF8.GetString(memDecodedStreamW.ToArray());
                    }
                    catch (Exception e)
                    {
                        Logger.a("{0} {1}", new object[] { e.Message, e.StackTrace });
                    }
                }

                // Same decryption for the Wispr password. Its plain property is XmlIgnore, so this
                // is the only way it is filled after a load.
                if (this.cypheredWisprPasswordBytes != null &&
                    this.cypheredWisprPasswordBytes.Length > 0)
                {
                    try
                    {
                        DESCryptoServiceProvider dcsPrefer = new DESCryptoServiceProvider();
                        MemoryStream memDecodedStreamW = new MemoryStream();
                        CryptoStream cryptDecodedStreamW = new CryptoStream(memDecodedStreamW,
                                                                            dcsPrefer.CreateDecryptor(messageKey, messageIv),
                                                                            CryptoStreamMode.Write);

                        cryptDecodedStreamW.Write(this.cypheredWisprPasswordBytes, 0, this.cypheredWisprPasswordBytes.Length);
                        cryptDecodedStreamW.FlushFinalBlock();

                        this.wisprPasswordValue = Encoding.UTF8.GetString(memDecodedStreamW.ToArray());
                    }
                    catch (Exception e)
                    {
                        Logger.a("{0} {1}", new object[] { e.Message, e.StackTrace });
                    }
                }
            }
            #endregion

            #region Private properties
            /// <summary>
            /// The element name SkinV2 differs from the property name. A file element named Skin is
            /// not bound to this property, and renaming the element changes which stored value
            /// existing files load.
            /// </summary>
            [XmlElement("SkinV2")]
            public string Skin
            {
                get { return skinValue; }
                set { skinValue = value; }
            }

            [XmlElement("AlwaysOnTop")]
            public bool AlwaysOnTop
            {
                get { return alwaysOnTopValue; }
                set { alwaysOnTopValue = value; }
            }

            [XmlElement("UserHasChangedSkin")]
            public bool UserHasChangedSkin
            {
                get { return userHasChangedSkinValue; }
                set { userHasChangedSkinValue = value; }
            }

            [XmlElement("Locale")]
            public string Locale
            {
                get { return localeValue; }
                set { localeValue = value; }
            }

            [XmlElement("AskUserWhenPhoneDiscovered")]
            public bool AskUserWhenPhoneDiscovered
            {
                get { return askUserWhenPhoneDiscoveredValue; }
                set { askUserWhenPhoneDiscoveredValue = value; }
            }

            [XmlElement("ActionWhenPhoneDiscovered")]
            public int ActionWhenPhoneDiscovered
            {
                get { return actionWhenPhoneDiscoveredValue; }
                set { actionWhenPhoneDiscoveredValue = value; }
            }

            [XmlElement("UseMobileIP")]
            public bool UseMobileIP
            {
                get { return useMobileIpValue; }
                set { useMobileIpValue = value; }
            }

            /// <summary>
            /// Bound to the element MessageSyncModeV2, so an element named MessageSyncMode in a
            /// file is not read here.
            /// </summary>
            [XmlElement("MessageSyncModeV2")]
            public SyncMode MessageSyncMode
            {
                get { return messageSyncModeValue; }
                set { messageSyncModeValue = value; }
            }

            [XmlElement("ContactSyncMode")]
            public SyncMode ContactSyncMode
            {
                get { return contactSyncModeValue; }
                set { contactSyncModeValue = value; }
            }

            [XmlElement("CallsHistorySyncMode")]
            public SyncMode CallsHistorySyncMode
            {
                get { return callsHistorySyncModeValue; }
                set { callsHistorySyncModeValue = value; }
            }

            [XmlElement("FileSyncMode")]
            public SyncMode FileSyncMode
            {
                get { return fileSyncModeValue; }
                set { fileSyncModeValue = value; }
            }

            [XmlElement("TaskSyncMode")]
            public SyncMode TaskSyncMode
            {
                get { return taskSyncModeValue; }
                set { taskSyncModeValue = value; }
            }

            [XmlElement("EventSyncMode")]
            public SyncMode EventSyncMode
            {
                get { return eventSyncModeValue; }
                set { eventSyncModeValue = value; }
            }

            [XmlElement("MessageSwitchMode")]
            public SyncMode MessageSwitchMode
            {
                get { return messageSwitchModeValue; }
                set { messageSwitchModeValue = value; }
            }

            [XmlElement("ContactSwitchMode")]
            public SyncMode ContactSwitchMode
            {
                get { return contactSwitchModeValue; }
                set { contactSwitchModeValue = value; }
            }

            [XmlElement("CallsHistorySwitchMode")]
            public SyncMode CallsHistorySwitchMode
            {
                get { return callsHistorySwitchModeValue; }
                set { callsHistorySwitchModeValue = value; }
            }

            [XmlElement("FileSwitchMode")]
            public SyncMode FileSwitchMode
            {
                get { return fileSwitchModeValue; }
                set { fileSwitchModeValue = value; }
            }

            [XmlElement("TaskSwitchMode")]
            public SyncMode TaskSwitchMode
            {
                get { return taskSwitchModeValue; }
                set { taskSwitchModeValue = value; }
            }

            [XmlElement("EventSwitchMode")]
            public SyncMode EventSwitchMode
            {
                get { return eventSwitchModeValue; }
                set { eventSwitchModeValue = value; }
            }

            ////Need this flag to remind if we need to switch on driver mode or not
            [XmlElement("TcpIpOptimiseCheck")]
            public bool AskTcpIpOptimiseCheck
            {
                get { return askTcpIpOptimiseCheckValue; }
                set { askTcpIpOptimiseCheckValue = value; }
            }

            [XmlElement("LocalPhoneBook")]
            public string LocalPhoneBook
            {
                get { return localPhoneBookValue; }
                set { localPhoneBookValue = value; }
            }

            [XmlElement("CheckForFileFormat")]
            public bool CheckForFileFormat
            {
                get { return checkForFileFormatValue; }
                set { checkForFileFormatValue = value; }
            }

            [XmlElement("FilesBackupDir")]
            public string FilesBackupDir
            {
                get { return filesBackupDirValue; }
                set { filesBackupDirValue = value; }
            }

            [XmlElement("UseNdis")]
            public bool UseNdis
            {
                get { return useNdisValue; }
                set { useNdisValue = value; }
            }

            /// <summary>
            /// The element name is singular ("Folder") while the property is plural. Files are
            /// matched on the singular form.
            /// </summary>
            [XmlElement("DisplayHiddenFilesAndFolder")]
            public bool DisplayHiddenFilesAndFolders
            {
                get { return displayHiddenFilesAndFoldersValue; }
                set { displayHiddenFilesAndFoldersValue = value; }
            }

            [XmlElement("LocalEventPim")]
            public string LocalEventPim
            {
                get { return localEventPimValue; }
                set { localEventPimValue = value; }
            }

            [XmlElement("LocalTaskPim")]
            public string LocalTaskPim
            {
                get { return localTaskPimValue; }
                set { localTaskPimValue = value; }
            }

            [XmlElement("SetATLogViewer")]
            public bool SetATLogViewer
            {
                get { return setAtLogViewerValue; }
                set { setAtLogViewerValue = value; }
            }

            [XmlElement("LiveContentId")]
            public int LiveContentId
            {
                get { return liveContentIdValue; }
                set { liveContentIdValue = value; }
            }

            /// <summary>
            /// DateTime values are written in XML date-time form. Unset values go out as
            /// DateTime.MinValue.
            /// </summary>
            [XmlElement("LiveContentStartDate")]
            public DateTime LiveContentStartDate
            {
                get { return liveContentStartDateValue; }
                set { liveContentStartDateValue = value; }
            }

            [XmlElement("LiveContentStopDate")]
            public DateTime LiveContentStopDate
            {
                get { return liveContentStopDateValue; }
                set { liveContentStopDateValue = value; }
            }

            [XmlElement("LiveContentRevision")]
            public int LiveContentRevision
            {
                get { return liveContentRevisionValue; }
                set { liveContentRevisionValue = value; }
            }

            [XmlElement("LiveContentMessage")]
            public string LiveContentMessage
            {
                get { return liveContentMessageValue; }
                set { liveContentMessageValue = value; }
            }

            [XmlElement("LiveContentMessageTitle")]
            public string LiveContentMessageTitle
            {
                get { return liveContentMessageTitleValue; }
                set { liveContentMessageTitleValue = value; }
            }

            [XmlElement("LiveContentLanguageCode")]
            public string LiveContentLanguageCode
            {
                get { return liveContentLanguageCodeValue; }
                set { liveContentLanguageCodeValue = value; }
            }

            [XmlElement("LiveContentLanguageName")]
            public string LiveContentLanguageName
            {
                get { return liveContentLanguageNameValue; }
                set { liveContentLanguageNameValue = value; }
            }

            [XmlElement("HideLiveContentForm")]
            public bool HideLiveContentForm
            {
                get { return hideLiveContentFormValue; }
                set { hideLiveContentFormValue = value; }
            }

            [XmlElement("LiveContentRefreshTime")]
            public int LiveContentRefreshTime
            {
                get { return liveContentRefreshTimeValue; }
                set { liveContentRefreshTimeValue = value; }
            }

            [XmlElement("FilesViewMode")]
            public View FilesViewMode
            {
                get { return filesViewModeValue; }
                set { filesViewModeValue = value; }
            }

            /// <summary>
            /// Holds the text form from ColorToString. The Color conversion happens only in the
            /// UserPreferences wrapper.
            /// </summary>
            [XmlElement("BackColorImage")]
            public string BackColorImage
            {
                get { return backColorImageValue; }
                set { backColorImageValue = value; }
            }

            [XmlElement("CalendarViewMode")]
            public CalendarView CalendarViewMode
            {
                get { return calendarViewModeValue; }
                set { calendarViewModeValue = value; }
            }

            [XmlElement("RefreshInfo")]
            public bool RefreshInfo
            {
                get { return refreshInfoValue; }
                set { refreshInfoValue = value; }
            }

            [XmlElement("MaxLogs")]
            public bool MaxLogs
            {
                get { return maxLogsValue; }
                set { maxLogsValue = value; }
            }

            /// <summary>
            /// Bound to the element RefreshInfoFeqInSeqV2.
            /// </summary>
            [XmlElement("RefreshInfoFeqInSeqV2")]
            public int RefreshInfoFeqInSeq
            {
                get { return refreshInfoFeqInSeqValue; }
                set { refreshInfoFeqInSeqValue = value; }
            }

            [XmlElement("BTDiscovery")]
            public bool BTDiscovery
            {
                get { return btDiscoveryValue; }
                set { btDiscoveryValue = value; }
            }

            [XmlElement("BTDiscoveryInterval")]
            public int BTDiscoveryInterval
            {
                get { return btDiscoveryIntervalValue; }
                set { btDiscoveryIntervalValue = value; }
            }

            /// <summary>
            /// Bound to the element DateCheckV3.
            /// </summary>
            [XmlElement("DateCheckV3")]
            public int DateCheck
            {
                get { return dateCheckValue; }
                set { dateCheckValue = value; }
            }

            [XmlElement("PromptUserToInsertDevice")]
            public bool PromptUserToInsertDevice
            {
                get { return promptUserToInsertDeviceValue; }
                set { promptUserToInsertDeviceValue = value; }
            }

            [XmlElement("StorePrefsOnSeamlessKey")]
            public bool StorePrefsOnSeamlessKey
            {
                get { return storePrefsOnSeamlessKeyValue; }
                set { storePrefsOnSeamlessKeyValue = value; }
            }

            [XmlElement("StoreCacheOnSeamlessKey")]
            public bool StoreCacheOnSeamlessKey
            {
                get { return storeCacheOnSeamlessKeyValue; }
                set { storeCacheOnSeamlessKeyValue = value; }
            }

            [XmlElement("RemoveCacheFromHardDisk")]
            public bool RemoveCacheFromHardDisk
            {
                get { return removeCacheFromHardDiskValue; }
                set { removeCacheFromHardDiskValue = value; }
            }

            /// <summary>
            /// Written as an array with one string item per application. An empty array produces an
            /// empty element, and loading it gives an empty array.
            /// </summary>
            [XmlArrayItem(typeof(string))]
            [XmlArray]
            public string[] AppToSaveParameters
            {
                get { return appToSaveParametersValue; }
                set { appToSaveParametersValue = value; }
            }

            [XmlElement("HelpToDownloadQT")]
            public bool HelpToDownloadQT
            {
                get { return helpToDownloadQtValue; }
                set { helpToDownloadQtValue = value; }
            }

            [XmlElement("DisplayShowInSystray")]
            public bool DisplayShowInSystray
            {
                get { return displayShowInSystrayValue; }
                set { displayShowInSystrayValue = value; }
            }

            [XmlElement("PrintStyle")]
            public int PrintStyle
            {
                get { return printStyleValue; }
                set { printStyleValue = value; }
            }

            [XmlElement("MessageAcknowledgement")]
            public bool MessageAcknowledgement
            {
                get { return messageAcknowledgementValue; }
                set { messageAcknowledgementValue = value; }
            }

            [XmlElement("MessageClass")]
            public int MessageClass
            {
                get { return messageClassValue; }
                set { messageClassValue = value; }
            }

            [XmlElement("ValidityPeriod")]
            public int ValidityPeriod
            {
                get { return validityPeriodValue; }
                set { validityPeriodValue = value; }
            }

            [XmlElement("MMSSize")]
            public int MMSSize
            {
                get { return mmsSizeValue; }
                set { mmsSizeValue = value; }
            }

            [XmlElement("MMSDelay")]
            public int MMSDelay
            {
                get { return mmsDelayValue; }
                set { mmsDelayValue = value; }
            }

            [XmlElement("MMSMaxFiles")]
            public int MMSMaxFiles
            {
                get { return mmsMaxFilesValue; }
                set { mmsMaxFilesValue = value; }
            }

            [XmlElement("Mids")]
            public string Mids
            {
                get { return midsValue; }
                set { midsValue = value; }
            }

            [XmlElement("Dcss")]
            public string Dcss
            {
                get { return dcssValue; }
                set { dcssValue = value; }
            }

            [XmlElement("RemoveNotSentMessages")]
            public bool RemoveNotSentMessages
            {
                get { return removeNotSentMessagesValue; }
                set { removeNotSentMessagesValue = value; }
            }

            /// <summary>
            /// Has no UserPreferences wrapper; defaults to false and still round-trips through the
            /// file.
            /// </summary>
            [XmlElement("SupportIncomingCall")]
            public bool SupportIncomingCall
            {
                get { return supportIncomingCallValue; }
                set { supportIncomingCallValue = value; }
            }

            /// <summary>
            /// Has no UserPreferences wrapper; the backing field has no initializer, so it defaults
            /// to 0.
            /// </summary>
            [XmlElement("PhoneNumberMode")]
            public int PhoneNumberMode
            {
                get { return phoneNumberModeValue; }
                set { phoneNumberModeValue = value; }
            }

            /// <summary>
            /// Stored under the element NumberOfDaysSaved, not LastCallDays, and defaults to 30. It
            /// has no UserPreferences wrapper.
            /// </summary>
            [XmlElement("NumberOfDaysSaved")]
            public int LastCallDays
            {
                get { return lastCallDaysValue; }
                set { lastCallDaysValue = value; }
            }

            [XmlElement("CallFwdNumUnconditional")]
            public string CallFwdNumUnconditional
            {
                get { return callFwdNumUnconditionalValue; }
                set { callFwdNumUnconditionalValue = value; }
            }

            [XmlElement("CallFwdNumBusy")]
            public string CallFwdNumBusy
            {
                get { return callFwdNumBusyValue; }
                set { callFwdNumBusyValue = value; }
            }

            [XmlElement("CallFwdNumNoReply")]
            public string CallFwdNumNoReply
            {
                get { return callFwdNumNoReplyValue; }
                set { callFwdNumNoReplyValue = value; }
            }

            [XmlElement("CallFwdNumNoReachable")]
            public string CallFwdNumNoReachable
            {
                get { return callFwdNumNoReachableValue; }
                set { callFwdNumNoReachableValue = value; }
            }

            [XmlElement("CallFwdUnconditionalEnabled")]
            public bool CallFwdUnconditionalEnabled
            {
                get { return callFwdUnconditionalEnabledValue; }
                set { callFwdUnconditionalEnabledValue = value; }
            }

            [XmlElement("CallFwdBusyEnabled")]
            public bool CallFwdBusyEnabled
            {
                get { return callFwdBusyEnabledValue; }
                set { callFwdBusyEnabledValue = value; }
            }

            [XmlElement("CallFwdNoReplyEnabled")]
            public bool CallFwdNoReplyEnabled
            {
                get { return callFwdNoReplyEnabledValue; }
                set { callFwdNoReplyEnabledValue = value; }
            }

            [XmlElement("CallFwdNoReachableEnabled")]
            public bool CallFwdNoReachableEnabled
            {
                get { return callFwdNoReachableEnabledValue; }
                set { callFwdNoReachableEnabledValue = value; }
            }

            [XmlElement("CallFwdNoReplyDelay")]
            public int CallFwdNoReplyDelay
            {
                get { return callFwdNoReplyDelayValue; }
                set { callFwdNoReplyDelayValue = value; }
            }

            [XmlElement("AskForRasNotSupportedMsgBox")]
            public bool AskForRasNotSupportedMsgBox
            {
                get { return askForRasNotSupportedMsgBoxValue; }
                set { askForRasNotSupportedMsgBoxValue = value; }
            }

            [XmlElement("AskForMassStorage")]
            public bool AskForMassStorage
            {
                get { return askForMassStorageValue; }
                set { askForMassStorageValue = value; }
            }

            [XmlElement("AskForIntelDriversUpgrade")]
            public bool AskForIntelDriversUpgrade
            {
                get { return askForIntelDriversUpgradeValue; }
                set { askForIntelDriversUpgradeValue = value; }
            }

            [XmlElement("AskForAcerStopApp")]
            public bool AskForAcerStopApp
            {
                get { return askForAcerStopAppValue; }
                set { askForAcerStopAppValue = value; }
            }

            [XmlElement("AskForWirelessConflictResolution")]
            public bool AskForWirelessConflictResolution
            {
                get { return askForWirelessConflictResolutionValue; }
                set { askForWirelessConflictResolutionValue = value; }
            }

            [XmlElement("DefaultPim")]
            public string DefaultPim
            {
                get { return defaultPimValue; }
                set { defaultPimValue = value; }
            }

            [XmlElement("DefaultMobileName")]
            public string DefaultMobileName
            {
                get { return defaultMobileNameValue; }
                set { defaultMobileNameValue = value; }
            }

            /// <summary>
            /// The element is DefaultMobileSerialNumber, spelled out, while the property uses SN.
            /// DefaultWirelessSN follows the same pattern.
            /// </summary>
            [XmlElement("DefaultMobileSerialNumber")]
            public string DefaultMobileSN
            {
                get { return defaultMobileSnValue; }
                set { defaultMobileSnValue = value; }
            }

            [XmlElement("DefaultWirelessName")]
            public string DefaultWirelessName
            {
                get { return defaultWirelessNameValue; }
                set { defaultWirelessNameValue = value; }
            }

            [XmlElement("DefaultWirelessSerialNumber")]
            public string DefaultWirelessSN
            {
                get { return defaultWirelessSnValue; }
                set { defaultWirelessSnValue = value; }
            }

            [XmlElement("DoNotShowAPSelector")]
            public bool DoNotShowAPSelector
            {
                get { return doNotShowApSelectorValue; }
                set { doNotShowApSelectorValue = value; }
            }

            [XmlElement("DisableWirelessComponent")]
            public bool DisableWirelessComponent
            {
                get { return disableWirelessComponentValue; }
                set { disableWirelessComponentValue = value; }
            }

            [XmlElement("DefaultVPN")]
            public string DefaultVPN
            {
                get { return defaultVpnValue; }
                set { defaultVpnValue = value; }
            }

            [XmlElement("DoNotUseVPN")]
            public bool DoNotUseVPN
            {
                get { return doNotUseVpnValue; }
                set { doNotUseVpnValue = value; }
            }

            [XmlElement("DoNotUseRasAsDefault")]
            public bool DoNotUseRasAsDefault
            {
                get { return doNotUseRasAsDefaultValue; }
                set { doNotUseRasAsDefaultValue = value; }
            }

            [XmlElement("DiconnectOnVPNFailure")]
            public bool DiconnectOnVPNFailure
            {
                get { return diconnectOnVpnFailureValue; }
                set { diconnectOnVpnFailureValue = value; }
            }

            [XmlElement("DiagnosticMode")]
            public bool DiagnosticMode
            {
                get { return diagnosticModeValue; }
                set { diagnosticModeValue = value; }
            }

            [XmlElement("UseLanDevice")]
            public bool UseLanDevice
            {
                get { return useLanDeviceValue; }
                set { useLanDeviceValue = value; }
            }

            [XmlElement("SyncUseV2")]
            public PrefSyncUse SyncUse
            {
                get { return syncUseValue; }
                set { syncUseValue = value; }
            }

            [XmlElement("HasAlreadyAskToUseLanDevice")]
            public bool HasAlreadyAskToUseLanDevice
            {
                get { return hasAlreadyAskToUseLanDeviceValue; }
                set { hasAlreadyAskToUseLanDeviceValue = value; }
            }

            [XmlElement("ReStartMode")]
            public bool ReStartMode
            {
                get { return reStartModeValue; }
                set { reStartModeValue = value; }
            }

            [XmlElement("DoNotUseSmartConnect")]
            public bool DoNotUseSmartConnect
            {
                get { return doNotUseSmartConnectValue; }
                set { doNotUseSmartConnectValue = value; }
            }

            [XmlElement("UsePoolOfConnection")]
            public bool UsePoolOfConnection
            {
                get { return usePoolOfConnectionValue; }
                set { usePoolOfConnectionValue = value; }
            }

            [XmlElement("ConnectToSecureAccessPoints")]
            public bool ConnectToSecureAccessPoints
            {
                get { return connectToSecureAccessPointsValue; }
                set { connectToSecureAccessPointsValue = value; }
            }

            [XmlElement("ReconnectOnDiconnection")]
            public bool ReconnectOnDiconnection
            {
                get { return reconnectOnDiconnectionValue; }
                set { reconnectOnDiconnectionValue = value; }
            }

            /// <summary>
            /// XmlIgnore keeps the dictionary out of the file. Its contents travel through the
            /// DefaultMobileProfile array instead, converted by PackProfiles and RestoreProfiles.
            /// </summary>
            [XmlIgnore()]
            public StringDictionary DefaultMobileProfiles
            {
                get { return defaultMobileProfilesValue; }
                set { defaultMobileProfilesValue = value; }
            }

            /// <summary>
            /// This array is what XmlSerializer actually reads and writes for mobile profiles.
            /// After a load it must be turned back into the dictionary by RestoreProfiles before
            /// the profiles are visible.
            /// </summary>
            [XmlArrayItem(typeof(string))]
            [XmlArray]
            public string[] DefaultMobileProfile
            {
                get { return defaultMobileProfileValue; }
                set { defaultMobileProfileValue = value; }
            }

            /// <summary>
            /// Excluded from XML like the mobile dictionary; it is carried by
            /// DefaultWirelessProfile.
            /// </summary>
            [XmlIgnore()]
            public StringDictionary DefaultWirelessProfiles
            {
                get { return defaultWirelessProfilesValue; }
                set { defaultWirelessProfilesValue = value; }
            }

            /// <summary>
            /// The serialized wireless profile entries, each in "name/value" form.
            /// </summary>
            [XmlArrayItem(typeof(string))]
            [XmlArray]
            public string[] DefaultWirelessProfile
            {
                get { return defaultWirelessProfileValue; }
                set { defaultWirelessProfileValue = value; }
            }

            [XmlElement("EnableWiFi")]
            public bool EnableWiFi
            {
                get { return enableWiFiValue; }
                set { enableWiFiValue = value; }
            }

            [XmlElement("WirelessRefreshTimeout")]
            public int WirelessRefreshTimeout
            {
                get { return wirelessRefreshTimeoutValue; }
                set { wirelessRefreshTimeoutValue = value; }
            }

            [XmlElement("WirelessSecurityType")]
            public int WirelessSecurityType
            {
                get { return wirelessSecurityTypeValue; }
                set { wirelessSecurityTypeValue = value; }
            }

            [XmlElement("WepKeyNumber")]
            public int WepKeyNumber
            {
                get { return wepKeyNumberValue; }
                set { wepKeyNumberValue = value; }
            }

            [XmlElement("WepKeyType")]
            public int WepKeyType
            {
                get { return wepKeyTypeValue; }
                set { wepKeyTypeValue = value; }
            }

            [XmlElement("WepKeySize")]
            public int WepKeySize
            {
                get { return wepKeySizeValue; }
                set { wepKeySizeValue = value; }
            }

            /// <summary>
            /// The key bytes are written under the element WepKeyValue, with item elements named
            /// "byte".
            /// </summary>
            [XmlArray("WepKeyValue")]
            [XmlArrayItem("byte")]
            public byte[] WepKeyValue
            {
                get { return wepKeyValueBytes; }
                set { wepKeyValueBytes = value; }
            }

            [XmlElement("WpaProtocol")]
            public int WpaProtocol
            {
                get { return wpaProtocolValue; }
                set { wpaProtocolValue = value; }
            }

            /// <summary>
            /// Stored under WpaPskPassPhrase with "byte" items, like the WEP key.
            /// </summary>
            [XmlArrayItem("byte")]
            [XmlArray("WpaPskPassPhrase")]
            public byte[] WpaPskPassPhrase
            {
                get { return wpaPskPassPhraseBytes; }
                set { wpaPskPassPhraseBytes = value; }
            }

            [XmlElement("WpaIdentity")]
            public string WpaIdentity
            {
                get { return wpaIdentityValue; }
                set { wpaIdentityValue = value; }
            }

            [XmlElement("WpaPassword")]
            public string WpaPassword
            {
                get { return wpaPasswordValue; }
                set { wpaPasswordValue = value; }
            }

            [XmlElement("WpaCertificate")]
            public string WpaCertificate
            {
                get { return wpaCertificateValue; }
                set { wpaCertificateValue = value; }
            }

            /// <summary>
            /// The element name is declared, but ShouldSerializeWpaSim below keeps this property
            /// out of every saved file.
            /// </summary>
            [XmlElement("WpaSim")]
            public string WpaSim
            {
                get { return wpaSimValue; }
                set { wpaSimValue = value; }
            }

            /// <summary>
            /// XmlSerializer calls a public ShouldSerialize method named after a property to decide
            /// whether to write it. Returning false means WpaSim is never written, and its value
            /// reaches disk only as EncryptedWpaSim.
            /// </summary>
            public bool ShouldSerializeWpaSim()
            {
                return false;
            }

            /// <summary>
            /// The ciphertext form of WpaSim, filled by EncryptSecrets before saving and decrypted
            /// by DecryptSecrets after loading.
            /// </summary>
            [XmlArrayItem("byte")]
            [XmlArray("EncryptedWpaSim")]
            public byte[] EncryptedWpaSim
            {
                get { return encryptedWpaSim; }
                set { encryptedWpaSim = value; }
            }

            [XmlElement("WisprLogin")]
            public string WisprLogin
            {
                get { return wisprLoginValue; }
                set { wisprLoginValue = value; }
            }

            [XmlElement("WisprSetupDone")]
            public bool WisprSetupDone
            {
                get { return wisprSetupDoneValue; }
                set { wisprSetupDoneValue = value; }
            }

            /// <summary>
            /// The ciphertext form of the Wispr password. It is the only place the password appears
            /// in the file.
            /// </summary>
            [XmlArrayItem("byte")]
            [XmlArray("CypheredWisprPassword")]
            public byte[] CypheredWisprPassword
            {
                get { return cypheredWisprPasswordBytes; }
                set { cypheredWisprPasswordBytes = value; }
            }

            /// <summary>
            /// Defaults to 0, as its backing field has no initializer.
            /// </summary>
            [XmlElement("PoolOfConnection")]
            public int PoolOfConnection
            {
                get { return poolOfConnectionValue; }
                set { poolOfConnectionValue = value; }
            }

            [XmlElement("MobileIPHomeAddress")]
            public string MobileIPHomeAddress
            {
                get { return mobileIpHomeAddressValue; }
                set { mobileIpHomeAddressValue = value; }
            }

            /// <summary>
            /// Written as an array of "string" items under MobileIPHomeAgents. It stays null when
            /// neither set nor loaded.
            /// </summary>
            [XmlArrayItem("string")]
            [XmlArray("MobileIPHomeAgents")]
            public string[] MobileIPHomeAgents
            {
                get { return mobileIpHomeAgentsValue; }
                set { mobileIpHomeAgentsValue = value; }
            }

            [XmlElement("MobileIPNai")]
            public string MobileIPNai
            {
                get { return mobileIpNaiValue; }
                set { mobileIpNaiValue = value; }
            }

            [XmlElement("MobileIPAssociationKey")]
            public string MobileIPAssociationKey
            {
                get { return mobileIpAssociationKeyValue; }
                set { mobileIpAssociationKeyValue = value; }
            }

            [XmlElement("AlwaysShowSmartconnectWizard")]
            public bool AlwaysShowSmartconnectWizard
            {
                get { return alwaysShowSmartconnectWizardValue; }
                set { alwaysShowSmartconnectWizardValue = value; }
            }

            [XmlElement("SCConfigureSecuritiesParms")]
            public bool SCConfigureSecuritiesParms
            {
                get { return scConfigureSecuritiesParmsValue; }
                set { scConfigureSecuritiesParmsValue = value; }
            }

            [XmlElement("SCConfigureNetworkParms")]
            public bool SCConfigureNetworkParms
            {
                get { return scConfigureNetworkParmsValue; }
                set { scConfigureNetworkParmsValue = value; }
            }

            [XmlElement("FirstInitApp")]
            public bool FirstInitApp
            {
                get { return firstInitAppValue; }
                set { firstInitAppValue = value; }
            }

            [XmlElement("StatisticsWindowExpanded")]
            public bool StatisticsWindowExpanded
            {
                get { return statisticsWindowExpandedValue; }
                set { statisticsWindowExpandedValue = value; }
            }

            [XmlElement("AutoCheckUpdates")]
            public bool AutoCheckUpdates
            {
                get { return autoCheckUpdatesValue; }
                set { autoCheckUpdatesValue = value; }
            }

            /// <summary>
            /// Defaults to 7,200,000.
            /// </summary>
            [XmlElement("AutoCheckUpdatesInterval")]
            public int AutoCheckUpdatesInterval
            {
                get { return autoCheckUpdatesIntervalValue; }
                set { autoCheckUpdatesIntervalValue = value; }
            }

            [XmlElement("DoNotShowPopupMessage")]
            public bool DoNotShowPopupMessage
            {
                get { return doNotShowPopupMessageValue; }
                set { doNotShowPopupMessageValue = value; }
            }

            /// <summary>
            /// XmlIgnore keeps the plain password out of the file. Its value is restored by
            /// DecryptSecrets from CypheredWisprPassword.
            /// </summary>
            [XmlIgnore()]
            public string WisprPassword
            {
                get { return wisprPasswordValue; }
                set { wisprPasswordValue = value; }
            }

            [XmlElement("FirstLaunch")]
            public bool FirstLaunch
            {
                get { return firstLaunchValue; }
                set { firstLaunchValue = value; }
            }

            /////Smart Sync Preference
            [XmlElement("SmartSyncSynchronizationMode")]
            public int SmartSyncSynchronizationMode
            {
                get { return smartSyncSynchronizationModeValue; }
                set { smartSyncSynchronizationModeValue = value; }
            }

            [XmlElement("SmartSyncResolutionOfConflict")]
            public int SmartSyncResolutionOfConflict
            {
                get { return smartSyncResolutionOfConflictValue; }
                set { smartSyncResolutionOfConflictValue = value; }
            }

            [XmlElement("SmartSyncQuietMode")]
            public bool SmartSyncQuietMode
            {
                get { return smartSyncQuietModeValue; }
                set { smartSyncQuietModeValue = value; }
            }

            [XmlElement("SmartSyncIgnoreReport")]
            public bool SmartSyncIgnoreReport
            {
                get { return smartSyncIgnoreReportValue; }
                set { smartSyncIgnoreReportValue = value; }
            }

            [XmlElement("SmartSyncSafeIgnoreReport")]
            public bool SmartSyncSafeIgnoreReport
            {
                get { return smartSyncSafeIgnoreReportValue; }
                set { smartSyncSafeIgnoreReportValue = value; }
            }

            /// <summary>
            /// The folder array is written under SmartSyncFolders. Each SmartSyncFolder is
            /// serialized with that type's own XML mapping.
            /// </summary>
            [XmlArray("SmartSyncFolders")]
            public SmartSyncFolder[] SmartSyncFolders
            {
                get { return smartSyncFoldersValue; }
                set { smartSyncFoldersValue = value; }
            }

            [XmlElement("SmartSyncEnableEventDate")]
            public bool SmartSyncEnableEventDate
            {
                get { return smartSyncEnableEventDateValue; }
                set { smartSyncEnableEventDateValue = value; }
            }

            [XmlElement("SmartSyncEventDateBefore")]
            public int SmartSyncEventDateBefore
            {
                get { return smartSyncEventDateBeforeValue; }
                set { smartSyncEventDateBeforeValue = value; }
            }

            [XmlElement("SmartSyncEventDateBeforeType")]
            public SmartSyncDateType SmartSyncEventDateBeforeType
            {
                get { return smartSyncEventDateBeforeTypeValue; }
                set { smartSyncEventDateBeforeTypeValue = value; }
            }

            [XmlElement("SmartSyncEventDateAfter")]
            public int SmartSyncEventDateAfter
            {
                get { return smartSyncEventDateAfterValue; }
                set { smartSyncEventDateAfterValue = value; }
            }

            [XmlElement("SmartSyncEventDateAfterType")]
            public SmartSyncDateType SmartSyncEventDateAfterType
            {
                get { return smartSyncEventDateAfterTypeValue; }
                set { smartSyncEventDateAfterTypeValue = value; }
            }

            /// <summary>
            /// The element is SmartSyncEnableToDoDate, singular and without the "s" the property
            /// name has.
            /// </summary>
            [XmlElement("SmartSyncEnableToDoDate")]
            public bool SmartSyncEnableToDosDate
            {
                get { return smartSyncEnableToDosDateValue; }
                set { smartSyncEnableToDosDateValue = value; }
            }

            [XmlElement("SmartSyncToDosDateBefore")]
            public int SmartSyncToDosDateBefore
            {
                get { return smartSyncToDosDateBeforeValue; }
                set { smartSyncToDosDateBeforeValue = value; }
            }

            [XmlElement("SmartSyncToDosDateBeforeType")]
            public SmartSyncDateType SmartSyncToDosDateBeforeType
            {
                get { return smartSyncToDosDateBeforeTypeValue; }
                set { smartSyncToDosDateBeforeTypeValue = value; }
            }

            [XmlElement("SmartSyncToDosDateAfter")]
            public int SmartSyncToDosDateAfter
            {
                get { return smartSyncToDosDateAfterValue; }
                set { smartSyncToDosDateAfterValue = value; }
            }

            [XmlElement("SmartSyncToDosDateAfterType")]
            public SmartSyncDateType SmartSyncToDosDateAfterType
            {
                get { return smartSyncToDosDateAfterTypeValue; }
                set { smartSyncToDosDateAfterTypeValue = value; }
            }

            /// <summary>
            /// Bound to the element SSyncContactMethod, which the UserPreferences wrapper exposes
            /// as SmartSyncContactMethod.
            /// </summary>
            [XmlElement("SSyncContactMethod")]
            public int SSyncContactMethod
            {
                get { return sSyncContactMethodValue; }
                set { sSyncContactMethodValue = value; }
            }

            [XmlElement("SSyncEventMethod")]
            public int SSyncEventMethod
            {
                get { return sSyncEventMethodValue; }
                set { sSyncEventMethodValue = value; }
            }

            [XmlElement("SSyncTaskMethod")]
            public int SSyncTaskMethod
            {
                get { return sSyncTaskMethodValue; }
                set { sSyncTaskMethodValue = value; }
            }

            [XmlElement("SSyncContactEnableEraseData")]
            public bool SSyncContactEnableEraseData
            {
                get { return sSyncContactEnableEraseDataValue; }
                set { sSyncContactEnableEraseDataValue = value; }
            }

            [XmlElement("SSyncContactEnableEraseAlea")]
            public bool SSyncContactEnableEraseAlea
            {
                get { return sSyncContactEnableEraseAleaValue; }
                set { sSyncContactEnableEraseAleaValue = value; }
            }

            [XmlElement("SSyncContactSelectedFilterId")]
            public string SSyncContactSelectedFilterId
            {
                get { return sSyncContactSelectedFilterIdValue; }
                set { sSyncContactSelectedFilterIdValue = value; }
            }

            [XmlElement("SSyncEventEnableEraseData")]
            public bool SSyncEventEnableEraseData
            {
                get { return sSyncEventEnableEraseDataValue; }
                set { sSyncEventEnableEraseDataValue = value; }
            }

            [XmlElement("SSyncEventEnableEraseAlea")]
            public bool SSyncEventEnableEraseAlea
            {
                get { return sSyncEventEnableEraseAleaValue; }
                set { sSyncEventEnableEraseAleaValue = value; }
            }

            [XmlElement("SSyncTaskEnableEraseData")]
            public bool SSyncTaskEnableEraseData
            {
                get { return sSyncTaskEnableEraseDataValue; }
                set { sSyncTaskEnableEraseDataValue = value; }
            }

            [XmlElement("SSyncTaskEnableEraseAlea")]
            public bool SSyncTaskEnableEraseAlea
            {
                get { return sSyncTaskEnableEraseAleaValue; }
                set { sSyncTaskEnableEraseAleaValue = value; }
            }

            /// <summary>
            /// Defaults to SystemMode.Modem.
            /// </summary>
            [XmlElement("SystemModeBck")]
            public SystemMode SystemModeBck
            {
                get { return systemModeBckValue; }
                set { systemModeBckValue = value; }
            }

            /// <summary>
            /// Defaults to false, as forceManualModeValue has no initializer.
            /// </summary>
            [XmlElement("ForceManualMode")]
            public bool ForceManualMode
            {
                get { return forceManualModeValue; }
                set { forceManualModeValue = value; }
            }

            ////User Stats user id
            [XmlElement("UserStatsId")]
            public string UserStatsId
            {
                get { return userStatsIdValue; }
                set { userStatsIdValue = value; }
            }

            /// <summary>
            /// Defaults to 3600000.
            /// </summary>
            [XmlElement("UserStatsTimeout")]
            public int UserStatsTimeout
            {
                get { return userStatsTimeoutValue; }
                set { userStatsTimeoutValue = value; }
            }
            #endregion
        }
    }
}
