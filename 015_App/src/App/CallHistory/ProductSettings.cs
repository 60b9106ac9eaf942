/*
 * Loads one product's branding and feature settings from a products.xml file and serves them
 * through static properties. The file is looked for beside the assembly, or else in a Melrarex2
 * folder under one of the assembly folder's six nearest ancestors. TryLoadProduct must succeed
 * before any other member is used: it decrypts the file, deserializes it, picks the Product to use
 * and adds that product's sub-product 0 as the first profile. AddProfile then appends more
 * sub-products of the same product to the shared Profiles list. Product-wide values are read
 * straight from CurrentProduct. Feature values are merged across all profiles: flags are true when
 * any profile sets them, and strings and numbers mostly come from the first profile that sets
 * them, in the order the profiles were added.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Drawing;
using p;
using M;
using Configuration;
using JaldeVel;

namespace App.CallHistory
{
    /// <summary>
    /// Aide pour le branding
    /// </summary>
    public class ProductSettings
    {
        /// <summary>
        /// The single loaded Product. It stays null until TryLoadProduct succeeds, and each
        /// pass-through property below dereferences it, so reading one earlier throws a
        /// NullReferenceException. Once it is set, later TryLoadProduct calls return true at once
        /// without reading the file again, even when they ask for another product id.
        /// </summary>
        static protected JaldeVel.Product CurrentProduct = null;
        /// <summary>
        /// Sub-products whose settings the aggregate properties merge. In this class only
        /// AddProfile adds to it, in call order and without duplicates. Order matters: a property
        /// that takes the first non-empty or first positive value picks the earliest profile that
        /// has one. With an empty list every merged flag reads false, and the merged numbers fall
        /// back to their built-in defaults.
        /// </summary>
        static protected List<SubProduct> Profiles = new List<SubProduct>();
        #region Properties
        /// <summary>Retourne le nom du produit</summary>	
        static public string Name
        {
            // Returns the loaded product's Name field. ProductName below reads the same field, so
            // the two always return the same text.
            get { return CurrentProduct.Name; }
        }
        /// <summary>Nom du fichier d'aide</summary>	
        static public string HelpFileName
        {
            // The file name and the extension come from two separate Product fields and are
            // returned as stored; nothing in this class joins them into a path.
            get { return CurrentProduct.HelpFileName; }
        }
        /// <summary>Extension du fichier d'aide</summary>	
        static public string HelpExt
        {
            get { return CurrentProduct.HelpExt; }
        }
        /// <summary>Version maître du produit</summary>
        static public string MasterVersion
        {
            get { return CurrentProduct.MasterVersion; }
        }
        /// <summary>Texte de copyright avec longue description du produit</summary>
        static public string CopyrightTag
        {
            get { return CurrentProduct.CopyrightTag; }
        }
        /// <summary>Chemin interne de recherche</summary>
        static public string InternalPath
        {
            // Returned exactly as the product file stores it; nothing in this class checks it or
            // resolves it against the assembly folder.
            get { return CurrentProduct.InternalPath; }
        }
        /// <summary>Nom du produit</summary>
        static public string ProductName
        {
            get { return CurrentProduct.Name; }
        }
        /// <summary>Nom du produit pour l'installation</summary>	
        static public string InstallName
        {
            get { return CurrentProduct.InstallName; }
        }
        /// <summary>Nom du produit pour l'affichage</summary>
        static public string DisplayName
        {
            get { return CurrentProduct.DisplayName; }
        }
        /// <summary>Nom du produit pour l'affichage dans Phone Explorer</summary>
        static public string PhoneExplorerDisplayName
        {
            get { return CurrentProduct.PhoneExplorerDisplayName; }
        }
        /// <summary>Nom du produit pour l'affichage dans SmartSync</summary>
        static public string SmartSyncDisplayName
        {
            get { return CurrentProduct.SmartSyncDisplayName; }
        }
        /// <summary>Nom du produit dans le modem pour la recherche</summary>
        static public string ModemInternalName
        {
            get { return CurrentProduct.ModemInternalName; }
        }
        /// <summary>id du produit</summary>
        static public int ProductId
        {
            // Returns the Id of the product that was loaded. When the file holds exactly one
            // product, TryLoadProduct takes it whatever id was requested, so this value can differ
            // from the id passed to TryLoadProduct.
            get { return CurrentProduct.Id; }
        }
        /// <summary>Fabriquant du produit</summary>
        static public string Vendor
        {
            get { return CurrentProduct.Vendor; }
        }
        /// <summary>oem activé ?</summary>
        static public bool OEM
        {
            // Read from the product, not from the profiles, so adding a sub-product with
            // AddProfile never changes it.
            get { return CurrentProduct.OEM; }
        }
        /// <summary>pour activer la vérification en ligne de la date</summary>
        static public bool DatesCacheOnlineCheck
        {
            get { return CurrentProduct.DatesCacheOnlineCheck; }
        }
        /// <summary>-1: pas de vérification de serveur de licences, 0: pas de vérification sur le poste client</summary>
        static public int CheckLicenceLevel
        {
            // The raw int is passed through. The -1 and 0 meanings in the summary are not checked
            // here, and any other int is returned unchanged.
            get { return CurrentProduct.CheckLicenceLevel; }
        }
        /// <summary>Url du serveur de licences</summary>
        static public string LicensesServer
        {
            get { return CurrentProduct.LicensesServer; }
        }
        /// <summary>Clé des logs</summary>
        static public string MessageKey
        {
            // The key and the vector that follows are returned as the stored strings; this class
            // does no conversion into bytes and no length check.
            get { return CurrentProduct.MessageKey; }
        }
        /// <summary>Vector des logs</summary>
        static public string MessageIV
        {
            get { return CurrentProduct.MessageIV; }
        }
        /// <summary>Usages des logs</summary>
        static public string[] LogUsages
        {
            // Returns the array object held by the loaded product, so a caller that edits an
            // element edits the product's own data.
            get { return CurrentProduct.LogUsages; }
        }
        /// <summary>Liste des numéros de série autorisés</summary>
        static public string[] IncludedSerialNumbers
        {
            // Product-level list, unlike the per-profile serial checks: MatchesSimNumber below
            // asks the profiles, not this array.
            get { return CurrentProduct.IncludedSerialNumbers; }
        }
        /// <summary>Skin par défaut à l'installation</summary>
        static public string DefaultSkin
        {
            get { return CurrentProduct.DefaultSkin; }
        }
        /// <summary>Stratégie de l'interface utilisateur</summary>
        static public string UIStrategy
        {
            get { return CurrentProduct.UIStrategy; }
        }
        /// <summary>Url de la page d'accueil</summary>
        static public string HomeUrl
        {
            get { return CurrentProduct.HomeUrl; }
        }
        /// <summary>Adresse du support</summary>
        static public string SupportAddress
        {
            get { return CurrentProduct.SupportAddress; }
        }
        /// <summary>Timeout des mobiles de type modem</summary>
        static public int DiscoveryTimeout
        {
            // Returned as stored; the unit of the timeout is not set in this class.
            get { return CurrentProduct.DiscoveryTimeout; }
        }
        /// <summary>Détection mass storage</summary>
        static public bool MassStorageDiscovery
        {
            get { return CurrentProduct.MassStorageDiscovery; }
        }
        /// <summary>Configuration de la découverte</summary>
        static public SessionHandler.DiscoveryMode DiscoveryConfiguration
        {
            // The stored value is cast straight to SessionHandler.DiscoveryMode. A numeric-to-enum
            // cast does no range check, so a number with no named member is passed on unchanged.
            get { return (SessionHandler.DiscoveryMode)CurrentProduct.DiscoveryConfiguration; }
        }
        /// <summary>Durée minimal entre deux vérification de LiveUpdate</summary>
        static public int LiveUpdateDuration
        {
            // Pass-through with no bounds: zero or a negative number from the file reaches the
            // caller as it is.
            get { return CurrentProduct.LiveUpdateDuration; }
        }
        /// <summary>Url du LiveUpdate</summary>
        static public string LiveUpdateURI
        {
            get { return CurrentProduct.LiveUpdateURI; }
        }
        /// <summary>Url du LiveUpdateTest</summary>
        static public string LiveUpdateTestURI
        {
            get { return CurrentProduct.LiveUpdateTestURI; }
        }
        /// <summary>Url de test du service de statistiques</summary>
        static public string StatsServiceTestURI
        {
            get { return CurrentProduct.StatsServiceTestURI; }
        }
        /// <summary>Url pour recueillir les logs LiveUpdate</summary>
        static public string LiveUpdateLoggerURI
        {
            get { return CurrentProduct.LiveUpdateLoggerURI; }
        }
        /// <summary>
        /// From here on the members without a summary still read the loaded product directly and
        /// ignore the profile list, until HardwareLocks.
        /// </summary>
        static public bool LiveContent
        {
            get { return CurrentProduct.LiveContent; }
        }
        static public bool CanCloseLiveContent
        {
            get { return CurrentProduct.CanCloseLiveContent; }
        }
        static public string LiveContentURI
        {
            get { return CurrentProduct.LiveContentURI; }
        }
        static public string StatsServiceURI
        {
            get { return CurrentProduct.StatsServiceURI; }
        }
        static public bool StatsService
        {
            get { return CurrentProduct.StatsService; }
        }
        static public string LiveContentTestURI
        {
            get { return CurrentProduct.LiveContentTestURI; }
        }
        /// <summary>
        /// Returned as stored; unlike the merged numeric settings further down, zero or a negative
        /// value has no fallback default.
        /// </summary>
        static public int LiveContentRefreshTime
        {
            get { return CurrentProduct.LiveContentRefreshTime; }
        }
        static public bool FindDefaultPhoneBook
        {
            get { return CurrentProduct.FindDefaultPhoneBook; }
        }
        static public int DefaultAction
        {
            get { return CurrentProduct.DefaultAction; }
        }
        static public string[] InstallThirdParties
        {
            get { return CurrentProduct.InstallThirdParties; }
        }
        static public JaldeVel.Evaluation Evaluation
        {
            get { return CurrentProduct.Evaluation; }
        }
        static public bool AskForDefaultAction
        {
            get { return CurrentProduct.AskForDefaultAction; }
        }
        static public bool AskForPhonePinPuk
        {
            get { return CurrentProduct.AskForPhonePinPuk; }
        }
        /// <summary>
        /// Stored as an int rather than a flag, and passed through unchanged; this class gives its
        /// values no meaning.
        /// </summary>
        static public int DateTimeSync
        {
            get { return CurrentProduct.DateTimeSync; }
        }
        /// <summary>
        /// The partition setting and the repository folder below are two separate product fields;
        /// nothing here ties one to the other.
        /// </summary>
        static public int UpdateSeamlessKeyPartition
        {
            get { return CurrentProduct.UpdateSeamlessKeyPartition; }
        }
        static public string UpdateSeamlessKeyPartitionRepositoryFolder
        {
            get { return CurrentProduct.UpdateSeamlessKeyPartitionRepositoryFolder; }
        }
        static public bool ReScanCDROMDriveAtStartupIfNotFound
        {
            get { return CurrentProduct.ReScanCDROMDriveAtStartupIfNotFound; }
        }
        static public bool SystrayMode
        {
            get { return CurrentProduct.SystrayMode; }
        }
        static public bool LaunchAtStartUp
        {
            get { return CurrentProduct.LaunchAtStartUp; }
        }
        static public bool SmartConnect
        {
            get { return CurrentProduct.SmartConnect; }
        }
        static public bool AlwaysShowSmartconnectWizard
        {
            get { return CurrentProduct.AlwaysShowSmartconnectWizard; }
        }
        static public bool DoNotUseSmartConnect
        {
            get { return CurrentProduct.DoNotUseSmartConnect; }
        }
        static public bool UsePoolOfConnection
        {
            get { return CurrentProduct.UsePoolOfConnection; }
        }
        static public bool UsePoolOfConnectionAsDefault
        {
            get { return CurrentProduct.UsePoolOfConnectionAsDefault; }
        }
        static public bool Connections
        {
            get { return CurrentProduct.Connections; }
        }
        static public bool VoiceFactory
        {
            get { return CurrentProduct.VoiceFactory; }
        }
        static public bool ChangeComputerDateTime
        {
            get { return CurrentProduct.ChangeComputerDateTime; }
        }
        static public bool FunctionsInSystray
        {
            get { return CurrentProduct.FunctionsInSystray; }
        }
        static public bool CanModifySMSC
        {
            get { return CurrentProduct.CanModifySMSC; }
        }
        static public bool IgnoreTZForSMSDecoder
        {
            get { return CurrentProduct.IgnoreTZForSMSDecoder; }
        }
        static public bool IncomingSMSNotification
        {
            get { return CurrentProduct.IncomingSMSNotification; }
        }
        static public int IncomingSMSNotificationDuration
        {
            get { return CurrentProduct.IncomingSMSNotificationDuration; }
        }
        static public bool DisplayDetailedSMS
        {
            get { return CurrentProduct.DisplayDetailedSMS; }
        }
        static public int SMSRecipientsLimited
        {
            get { return CurrentProduct.SMSRecipientsLimited; }
            // This setter and the ones that follow write into the loaded Product object, so every
            // later read of the same property in the process sees the new value. Nothing in this
            // class writes the change back to products.xml, and like the getters they throw when
            // no product is loaded.
            set { CurrentProduct.SMSRecipientsLimited = value; }
        }
        static public int MaxPDUPerSMSSending
        {
            get { return CurrentProduct.MaxPDUPerSMSSending; }
            // Same write-through as above; no range check, so zero or a negative count is stored
            // as given.
            set { CurrentProduct.MaxPDUPerSMSSending = value; }
        }
        static public bool NotifySmsFull
        {
            get { return CurrentProduct.NotifySmsFull; }
        }
        static public bool SupportCellBroadcastMessage
        {
            get { return CurrentProduct.SupportCellBroadcastMessage; }
        }
        static public bool DisplayQuasaToContactsHelp
        {
            get { return CurrentProduct.DisplayQuasaToContactsHelp; }
        }
        static public bool DisplayMobileDetectionHelp
        {
            get { return CurrentProduct.DisplayMobileDetectionHelp; }
            // The three help-display flags can each be turned off at run time through these
            // setters; the change lasts only in the loaded Product object.
            set { CurrentProduct.DisplayMobileDetectionHelp = value; }
        }
        static public bool DisplayModemDetectionHelp
        {
            get { return CurrentProduct.DisplayModemDetectionHelp; }
            set { CurrentProduct.DisplayModemDetectionHelp = value; }
        }
        static public bool DisplayPCMCIAHelp
        {
            get { return CurrentProduct.DisplayPCMCIAHelp; }
            set { CurrentProduct.DisplayPCMCIAHelp = value; }
        }
        static public bool DoesNotSupportGSM
        {
            get { return CurrentProduct.DoesNotSupportGSM; }
            // Write-through setter like the others; reading it after a set returns the set value,
            // not the one from the file.
            set { CurrentProduct.DoesNotSupportGSM = value; }
        }
        static public int SecretKeysFirmwareUpgrade
        {
            get { return CurrentProduct.SecretKeysFirmwareUpgrade; }
            // The three secret-key settings are plain ints passed through; this class never
            // compares them with any input.
            set { CurrentProduct.SecretKeysFirmwareUpgrade = value; }
        }
        static public int SecretKeysDiagnostic
        {
            get { return CurrentProduct.SecretKeysDiagnostic; }
            set { CurrentProduct.SecretKeysDiagnostic = value; }
        }
        static public int SecretKeysLiveLogViewer
        {
            get { return CurrentProduct.SecretKeysLiveLogViewer; }
            set { CurrentProduct.SecretKeysLiveLogViewer = value; }
        }
        static public bool ShowReceiveMms
        {
            get { return CurrentProduct.ShowReceiveMms; }
            set { CurrentProduct.ShowReceiveMms = value; }
        }
        static public bool  SMSAcknowledge
        {
            get { return CurrentProduct.SMSAcknowledge; }
            set { CurrentProduct.SMSAcknowledge = value; }
        }
        static public bool  CursorVolumeSlider
        {
            get { return CurrentProduct.CursorVolumeSlider; }
            set { CurrentProduct.CursorVolumeSlider = value; }
        }
        static public bool RestoreSystemMode
        {
            get { return CurrentProduct.RestoreSystemMode; }
            // Last of the write-through setters; the following members are again read-only
            // pass-throughs.
            set { CurrentProduct.RestoreSystemMode = value; }
        }
        static public bool AboutInSystray
        {
            get { return CurrentProduct.AboutInSystray; }
        }
        static public bool DisplayAllsContacts
        {
            get { return CurrentProduct.DisplayAllsContacts; }
        }
        static public bool SettingsInSystray
        {
            get { return CurrentProduct.SettingsInSystray; }
        }
        static public bool ContactsFieldsDisplaySelectionContacts
        {
            get { return CurrentProduct.ContactsFieldsDisplaySelectionContacts; }
        }
        static public bool DisplayMassStorageDeviceInMenu
        {
            get { return CurrentProduct.DisplayMassStorageDeviceInMenu; }
        }
        static public bool AskForSwitch
        {
            get { return CurrentProduct.AskForSwitch; }
        }
        static public bool IgnoreSwitchAction
        {
            get { return CurrentProduct.IgnoreSwitchAction; }
        }
        static public bool ShowEnableDisableSimFirst
        {
            get { return CurrentProduct.ShowEnableDisableSimFirst; }
        }
        static public bool ManageSimIndex
        {
            get { return CurrentProduct.ManageSimIndex; }
        }
        static public bool ManageATCommandsCache
        {
            get { return CurrentProduct.ManageATCommandsCache; }
        }
        static public bool SellavelFunctionalities
        {
            get { return CurrentProduct.SellavelFunctionalities; }
        }
        static public bool AllowToSelectForbiddenOperator
        {
            get { return CurrentProduct.AllowToSelectForbiddenOperator; }
        }
        static public bool SupportBackupRestore
        {
            get { return CurrentProduct.SupportBackupRestore; }
        }
        static public JaldeVel.SyncMode MessageSyncModeDefaultPref
        {
            get
            {
                // Maps the stored number to a SyncMode. 0 gives Ask, 1 gives Auto, 2 gives Manual,
                // and any other value, for example 7 or -1, also gives Ask, so the result is never
                // undefined.
                switch (CurrentProduct.MessageSyncModeDefaultPref)
                {
                    case 0: return JaldeVel.SyncMode.Ask;
                    case 1: return JaldeVel.SyncMode.Auto;
                    case 2: return JaldeVel.SyncMode.Manual;
                    default: return JaldeVel.SyncMode.Ask;
                }
            }
        }
        static public JaldeVel.SyncMode ContactSyncModeDefaultPref
        {
            get
            {
                // Same mapping as the message preference but over its own field: a stored 1 gives
                // Auto, 2 gives Manual, and anything else gives Ask.
                switch (CurrentProduct.ContactSyncModeDefaultPref)
                {
                    case 0: return JaldeVel.SyncMode.Ask;
                    case 1: return JaldeVel.SyncMode.Auto;
                    case 2: return JaldeVel.SyncMode.Manual;
                    default: return JaldeVel.SyncMode.Ask;
                }
            }
        }
        /// <summary>
        /// First of the members merged from the profiles. It concatenates every profile's hardware
        /// locks, in profile order and then in each profile's own order, and keeps duplicates. For
        /// example, two profiles with two and one locks give an array of three. With no profiles
        /// the result is a new zero-length array, never null.
        /// </summary>
        static public JaldeVel.HardwareLock[] HardwareLocks
        {
            get
            {
                ArrayList lArrayList = new ArrayList();
                foreach (SubProduct lSubProduct in Profiles)
                {
                    foreach (JaldeVel.HardwareLock lhl in lSubProduct.HardwareLocks)
                    {
                        lArrayList.Add(lhl);
                    }
                }

                // The untyped ArrayList is copied into a typed array of exactly Count entries, so
                // the caller gets a fresh array on each read.
                HardwareLock[] lResult = new HardwareLock[lArrayList.Count];
                lArrayList.CopyTo(lResult);
                return lResult;
            }
        }
        static public bool ShowOnlyOperator
        {
            get
            {
                // The profile flags are ORed: the loop returns true at the first profile that sets
                // the flag, and false only when none does, which includes an empty profile list.
                // Once one profile enables a flag, no other profile can turn it off.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ShowOnlyOperator)
                        return true;
                }
                return false;
            }
        }
        static public bool ReplaceQuestionMarkByUnknown
        {
            get
            {
                // ORed across profiles the same way; the loop stops at the first true profile, so
                // later profiles are not read.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ReplaceQuestionMarkByUnknown)
                        return true;
                }
                return false;
            }
        }
        static public bool ShowHelpInDashboard
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ShowHelpInDashboard)
                        return true;
                }
                return false;
            }
        }
        static public bool Fax
        {
            get
            {
                // ORed like the flags above; a single added sub-product with Fax set is enough to
                // make it true.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Fax)
                        return true;
                }
                return false;
            }
        }
        static public bool ShowHomeInDashboard
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ShowHomeInDashboard)
                        return true;
                }
                return false;
            }
        }
        static public bool DoNotShowMobileOnMenu
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DoNotShowMobileOnMenu)
                        return true;
                }
                return false;
            }
        }
        static public bool DoNotShowPhoneConnectedLink
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DoNotShowPhoneConnectedLink)
                        return true;
                }
                return false;
            }
        }
        static public bool ShowEmailButton
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ShowEmailButton)
                        return true;
                }
                return false;
            }
        }
        static public bool ShowBrowserButton
        {
            get
            {
                // The email and browser buttons are two separate ORs, so one can be true while the
                // other is false.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ShowBrowserButton)
                        return true;
                }
                return false;
            }
        }
        static public bool Wifi
        {
            get
            {
                // Wifi and DisableWirelessComponent below are merged on their own, so both can
                // read true at the same time; this class doesn't resolve that.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Wifi)
                        return true;
                }
                return false;
            }
        }
        static public bool DisableWirelessComponent
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DisableWirelessComponent)
                        return true;
                }
                return false;
            }
        }
        static public int WirelessMinimumScanValue
        {
            get
            {
                // Takes the first profile whose value is not zero, negative values included, and
                // ignores later profiles. For example, profiles with 0, 15 and 30 give 15. When no
                // profile sets it, the result is 20.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.WirelessMinimumScanValue != 0)
                        return lSubProduct.WirelessMinimumScanValue;
                }
                return 20;
            }
        }
        static public bool ShowHiddenSsid
        {
            get
            {
                // Showing and connecting hidden SSIDs are merged as two separate ORs; one profile
                // can enable one flag and another profile the other.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ShowHiddenSsid)
                        return true;
                }
                return false;
            }
        }
        static public bool ConnectHiddenSsid
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ConnectHiddenSsid)
                        return true;
                }
                return false;
            }
        }
        static public string ForceOperator
        {
            get
            {
                // Returns the first profile value that is neither null nor empty; with none it
                // returns null, not an empty string.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (!String.IsNullOrEmpty(lSubProduct.ForceOperator))
                        return lSubProduct.ForceOperator;
                }
                return null;
            }
        }
        static public bool ShowConnectAnimation
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ShowConnectAnimation)
                        return true;
                }
                return false;
            }
        }
        static public bool PromptOnDisconnect
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.PromptOnDisconnect)
                        return true;
                }
                return false;
            }
        }
        static public bool SyncML
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SyncML)
                        return true;
                }
                return false;
            }
        }
        static public bool SmartSync
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SmartSync)
                        return true;
                }
                return false;
            }
        }
        static public bool SupportCnxParametersQos
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SupportCnxParametersQos)
                        return true;
                }
                return false;
            }
        }
        static public bool DateTimeSyncSettings
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DateTimeSyncSettings)
                        return true;
                }
                return false;
            }
        }
        static public bool SupportCnxParametersSecurity
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SupportCnxParametersSecurity)
                        return true;
                }
                return false;
            }
        }
        static public bool SupportCnxParametersAdvanced
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SupportCnxParametersAdvanced)
                        return true;
                }
                return false;
            }
        }
        static public bool WpaSupport
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.WpaSupport)
                        return true;
                }
                return false;
            }
        }
        static public bool EapSimSupport
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.EapSimSupport)
                        return true;
                }
                return false;
            }
        }
        static public bool UseFriendlyHotspots
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.UseFriendlyHotspots)
                        return true;
                }
                return false;
            }
        }
        static public bool Wispr
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Wispr)
                        return true;
                }
                return false;
            }
        }
        static public bool ConfigureWisprAtInstall
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ConfigureWisprAtInstall)
                        return true;
                }
                return false;
            }
        }
        static public string WisprLoginUrl
        {
            get
            {
                // The login URL and the credentials label below are chosen on their own, each from
                // the first profile that sets it, so the two may come from different profiles.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (!String.IsNullOrEmpty(lSubProduct.WisprLoginUrl))
                        return lSubProduct.WisprLoginUrl;
                }
                return null;
            }
        }
        static public string WisprCredentialsLabel
        {
            get
            {
                // Same first-non-empty rule as the login URL; null when no profile sets a label.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (!String.IsNullOrEmpty(lSubProduct.WisprCredentialsLabel))
                        return lSubProduct.WisprCredentialsLabel;
                }
                return null;
            }
        }
        static public bool ForceWirelessDisconnection
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ForceWirelessDisconnection)
                        return true;
                }
                return false;
            }
        }
        static public bool MobileIP
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.MobileIP)
                        return true;
                }
                return false;
            }
        }
        static public bool Proxy
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Proxy)
                        return true;
                }
                return false;
            }
        }
        static public bool WiFiLocator
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.WiFiLocator)
                        return true;
                }
                return false;
            }
        }
        static public bool VPN
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.VPN)
                        return true;
                }
                return false;
            }
        }
        static public bool SupportLANDevice
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SupportLANDevice)
                        return true;
                }
                return false;
            }
        }
        static public bool TcpIpOptimise
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.TcpIpOptimise)
                        return true;
                }
                return false;
            }
        }
        static public bool EnableDataDialer
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.EnableDataDialer)
                        return true;
                }
                return false;
            }
        }
        static public bool ChangePinCodeIsAction
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ChangePinCodeIsAction)
                        return true;
                }
                return false;
            }
        }
        static public bool Detection
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Detection)
                        return true;
                }
                return false;
            }
        }
        static public bool BindApplicationToExternalDevice
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.BindApplicationToExternalDevice)
                        return true;
                }
                return false;
            }
        }
        static public bool CheckHardwareLockAtStartup
        {
            get
            {
                // The three hardware-lock check points (startup, run time, closure) are separate
                // ORs; enabling one in a profile doesn't enable the others.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.CheckHardwareLockAtStartup)
                        return true;
                }
                return false;
            }
        }
        static public bool CheckHardwareLockAtRunTime
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.CheckHardwareLockAtRunTime)
                        return true;
                }
                return false;
            }
        }
        static public bool CheckHardwareLockAtClosure
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.CheckHardwareLockAtClosure)
                        return true;
                }
                return false;
            }
        }
        static public bool CheckHardwareLockDisplayUI
        {
            get
            {
                // ORed like the check-point flags above but independent of them, so it can be true
                // while no check point is enabled.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.CheckHardwareLockDisplayUI)
                        return true;
                }
                return false;
            }
        }
        static public bool ShowSeamlessKeySettings
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ShowSeamlessKeySettings)
                        return true;
                }
                return false;
            }
        }
        static public bool StorePrefsOnSeamlessKey
        {
            get
            {
                // Each seamless-key flag and its DefaultPref companion are merged on their own;
                // nothing here ties them, so the default-preference flag can be true while the
                // main flag is false.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.StorePrefsOnSeamlessKey)
                        return true;
                }
                return false;
            }
        }
        static public bool StorePrefsOnSeamlessKeyDefaultPref
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.StorePrefsOnSeamlessKeyDefaultPref)
                        return true;
                }
                return false;
            }
        }
        static public bool StoreCacheOnSeamlessKey
        {
            get
            {
                // The cache flags follow the same pattern as the preference flags: two independent
                // ORs.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.StoreCacheOnSeamlessKey)
                        return true;
                }
                return false;
            }
        }
        static public bool StoreCacheOnSeamlessKeyDefaultPref
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.StoreCacheOnSeamlessKeyDefaultPref)
                        return true;
                }
                return false;
            }
        }
        static public bool SaveUserParametersOnKey
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SaveUserParametersOnKey)
                        return true;
                }

                return false;
            }
        }
        static public string UserParametersFile
        {
            get
            {
                // Joins every profile's file name with commas, in profile order.
                string lResult = "";
                foreach (SubProduct lSubProduct in Profiles)
                {
                    // A comma is added only once something has been written. For example, values
                    // "", "b" give "b" with no leading comma, because the first value left the
                    // text empty.
                    if (lResult.Length != 0)
                        lResult += ",";
                    // A null value adds nothing to the text, as with an empty one. Empty values in
                    // the middle still leave two commas in a row: "a", "", "c" give "a,,c".
                    lResult += lSubProduct.UserParametersFile;
                }

                // Strips the commas left at the end by empty trailing values, so "a", "" gives
                // "a". With no profiles the result is "".
                if (lResult.EndsWith(",")) lResult = lResult.TrimEnd(',');

                return lResult;
            }
        }
        static public string SeamlessKeyCDROMName
        {
            // Read from the product, not from the profiles, unlike the seamless-key flags around
            // it.
            get { return CurrentProduct.SeamlessKeyCDROMName; }
        }
        static public bool TransfertPhoneData
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.TransfertPhoneData)
                        return true;
                }
                return false;
            }
        }
        static public bool ModeU3
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ModeU3)
                        return true;
                }
                return false;
            }
        }
        static public bool StoreDataInApplicationDrive
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.StoreDataInApplicationDrive)
                        return true;
                }
                return false;
            }
        }
        static public bool UseCommutationService
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.UseCommutationService)
                        return true;
                }
                return false;
            }
        }
        static public string CommutationServiceName
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    // Takes the first profile name of non-zero length; returns "" rather than null
                    // when none has one.
                    if (lSubProduct.CommutationServiceName.Length != 0)
                        return lSubProduct.CommutationServiceName;
                }
                return "";
            }
        }
        static public int CommutationActivePinMessage
        {
            get
            {
                // Takes the first non-zero value, negative ones included; 0 when no profile sets
                // it.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.CommutationActivePinMessage != 0)
                        return lSubProduct.CommutationActivePinMessage;
                }
                return 0;
            }
        }
        static public bool UseQuasatoSCPService
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.UseQuasatoSCPService)
                        return true;
                }
                return false;
            }
        }
        static public bool SupportDebugSettings
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SupportDebugSettings)
                        return true;
                }
                return false;
            }
        }
        static public bool SupportExpertSettings
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SupportExpertSettings)
                        return true;
                }

                return false;
            }
        }
        static public bool SupportWindowsFileExplorer
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SupportWindowsFileExplorer)
                        return true;
                }
                return false;
            }
        }
        static public bool Ndis
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Ndis)
                        return true;
                }
                return false;
            }
        }
        static public bool UseNdisDefaultPref
        {
            get
            {
                // Ndis and its default preference are two separate ORs, like the other DefaultPref
                // pairs.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.UseNdisDefaultPref)
                        return true;
                }
                return false;
            }
        }
        static public bool RemoveCacheFromHardDisk
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.RemoveCacheFromHardDisk)
                        return true;
                }
                return false;
            }
        }
        static public bool RemoveCacheFromHardDiskDefaultPref
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.RemoveCacheFromHardDiskDefaultPref)
                        return true;
                }
                return false;
            }
        }
        static public bool BluetoothDetect
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.BluetoothDetect)
                        return true;
                }

                return false;
            }
        }
        static public string FirmwareUpdate
        {
            get
            {
                // Takes the first profile value that is neither null nor empty, like
                // ForceOperator, but falls back to "" instead of null.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (!String.IsNullOrEmpty(lSubProduct.FirmwareUpdate))
                        return lSubProduct.FirmwareUpdate;
                }
                return "";
            }
        }
        static public bool FlightMode
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.FlightMode)
                        return true;
                }
                return false;
            }
        }
        static public bool BTDiscoveryDefaultPref
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.BTDiscoveryDefaultPref)
                        return true;
                }
                return false;
            }
        }
        static public int BTDiscoveryIntervalDefaultPref
        {
            get
            {
                // Picks the smallest positive interval over all profiles and skips zero and
                // negative values. For example, 30, 0 and 10 give 10. With no positive value the
                // result stays Int32.MaxValue, not zero.
                int result = Int32.MaxValue;
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.BTDiscoveryIntervalDefaultPref > 0 && lSubProduct.BTDiscoveryIntervalDefaultPref < result)
                        result = lSubProduct.BTDiscoveryIntervalDefaultPref;
                }

                return result;
            }
        }
        static public bool Outphone
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Outphone)
                        return true;
                }
                return false;
            }
        }
        static public bool OutphoneWelcomeScreen
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.OutphoneWelcomeScreen)
                        return true;
                }

                return false;
            }
        }
        static public bool MessagesStoreAndSend
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.MessagesStoreAndSend)
                        return true;
                }

                return false;
            }
        }
        static public bool MessagesReadDraftsSent
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.MessagesReadDraftsSent)
                        return true;
                }

                return false;
            }
        }
        static public bool Print
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Print)
                        return true;
                }

                return false;
            }
        }
        static public bool Sms
        {
            get
            {
                // The messaging flags (Sms, Mms, store-and-send, read/drafts/sent) are each merged
                // on their own; one being true implies nothing about the others.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Sms)
                        return true;
                }

                return false;
            }
        }
        static public bool Mms
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Mms)
                        return true;
                }

                return false;
            }
        }
        static public bool SupportReplyAllMms
        {
            get
            {
                // ORed independently of Mms, so it can read true even when no profile enables Mms.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SupportReplyAllMms)
                        return true;
                }

                return false;
            }
        }
        static public bool Contacts
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Contacts)
                        return true;
                }

                return false;
            }
        }
        static public bool BackupPhotos
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.BackupPhotos)
                        return true;
                }

                return false;
            }
        }
        static public bool WindowsMobile
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.WindowsMobile)
                        return true;
                }
                return false;
            }
        }
        static public bool VEvents
        {
            get
            {
                // VEvents and VTodos are separate ORs over the same profiles.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.VEvents)
                        return true;
                }

                return false;
            }
        }
        static public bool VTodos
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.VTodos)
                        return true;
                }

                return false;
            }
        }
        static public bool DisconnectOnStatisticformClosed
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DisconnectOnStatisticformClosed)
                        return true;
                }

                return false;
            }
        }
        static public bool Calls
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Calls)
                        return true;
                }

                return false;
            }
        }
        static public bool RemoveHistory
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.RemoveHistory)
                        return true;
                }

                return false;
            }
        }
        static public int SimultaneousCalls
        {
            get
            {
                // Unlike the first-match rules, here the last qualifying profile wins, because the
                // loop never stops early. For example, 2 then 4 gives 4, and 4 then 0 keeps 4.
                // Only values from 1 to Int32.MaxValue - 1 count; with none the result is 1.
                int result = 1;
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SimultaneousCalls > 0 && lSubProduct.SimultaneousCalls < Int32.MaxValue)
                        result = lSubProduct.SimultaneousCalls;
                }
                return result;
            }
        }
        static public bool AllowIncomingCalls
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.AllowIncomingCalls)
                        return true;
                }

                return false;
            }
        }
        static public string LocalPhoneBooks
        {
            get
            {
                // Puts a comma before each profile's value, so the text starts with a comma
                // whenever there is a profile. For example, "A" and "B" give ",A,B", one profile
                // with "A" gives ",A", and no profile gives "".
                string result = "";

                foreach (SubProduct lSubProduct in Profiles)
                {
                    result += "," + lSubProduct.LocalPhoneBooks;
                }

                return result;
            }
        }
        static public bool MultiMedia
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.MultiMedia)
                        return true;
                }

                return false;
            }
        }
        static public bool MultiMediaInMassStorage
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.MultiMediaInMassStorage)
                        return true;
                }

                return false;
            }
        }
        static public bool SyncMLDirectSync
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SyncMLDirectSync)
                        return true;
                }

                return false;
            }
        }
        static public bool SupportPin2
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.SupportPin2)
                        return true;
                }

                return false;
            }
        }
        static public bool DRVInstallSupport
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DRVInstallSupport)
                        return true;
                }

                return false;
            }
        }
        static public bool DRVPreinstallSupport
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DRVPreinstallSupport)
                        return true;
                }

                return false;
            }
        }
        static public string DRVVersionToRedist
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    // Takes the first value that is not null, so an empty string counts as set and
                    // stops the search, unlike the IsNullOrEmpty checks elsewhere. Returns null
                    // when every profile has null.
                    if (lSubProduct.DRVVersionToRedist!=null)
                        return lSubProduct.DRVVersionToRedist;
                }

                return null;
            }
        }
        static public bool DRVHotPlugAndInstallSupport
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DRVHotPlugAndInstallSupport)
                        return true;
                }

                return false;
            }
        }
        static public int DRVTimeBetweenInstallationAndDiscovery
        {
            get
            {
                // Smallest positive value over the profiles, as in BTDiscoveryIntervalDefaultPref.
                // For example, 5000 and 2000 give 2000; Int32.MaxValue when no profile sets one.
                int result = Int32.MaxValue;
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DRVTimeBetweenInstallationAndDiscovery > 0 && lSubProduct.DRVTimeBetweenInstallationAndDiscovery < result)
                        result = lSubProduct.DRVTimeBetweenInstallationAndDiscovery;
                }

                return result;
            }
        }
        static public int DRVTimeBeforeStopWindowsAnalysis
        {
            get
            {
                // Same smallest-positive rule, kept separate from the installation delay above;
                // each can come from a different profile.
                int result = Int32.MaxValue;
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DRVTimeBeforeStopWindowsAnalysis > 0 && lSubProduct.DRVTimeBeforeStopWindowsAnalysis < result)
                        result = lSubProduct.DRVTimeBeforeStopWindowsAnalysis;
                }

                return result;
            }
        }
        static public int MinimalRefreshInfoFreq
        {
            get
            {
                // First positive value wins: 120 then 30 gives 120, not the smaller value. When no
                // profile sets one, the result is 60.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.MinimalRefreshInfoFreq > 0)
                        return lSubProduct.MinimalRefreshInfoFreq;
                }
                return 60;
            }
        }
        /// <summary>After that duration (in seconds), informations are not valid</summary>
        static public int RefreshInfoExpiration
        {
            get
            {
                // First positive value, as for MinimalRefreshInfoFreq. When none is set the result
                // is -1; callers get a negative number rather than a duration.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.RefreshInfoExpiration > 0)
                        return lSubProduct.RefreshInfoExpiration;
                }
                return -1;
            }
        }
        static public int ShortcutSupport
        {
            get
            {
                // Largest value over all profiles, starting from 0. For example, 1, 3 and 2 give
                // 3, while no profiles or only negative values give 0.
                int result = 0;
                foreach (SubProduct lSubProduct in Profiles)
                {
                    result = Math.Max(result, lSubProduct.ShortcutSupport);
                }
                return result;
            }
        }
        static public bool LiveUpdate
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.LiveUpdate)
                        return true;
                }
                return false;
            }
        }
        static public bool Appearance
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.Appearance)
                        return true;
                }
                return false;
            }
        }
        static public bool ReplaceQmarkByHelp
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ReplaceQmarkByHelp)
                        return true;
                }

                return false;
            }
        }
        /// <summary>Permet d'activer une alerte si le mode du téléphone est set à mass storage</summary>
        static public bool MassStorageAlert
        {
            get
            {
                // ORed like the other profile flags; one profile is enough to turn the alert on.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.MassStorageAlert)
                        return true;
                }
                return false;
            }
        }
        static public bool ForceManualMode
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ForceManualMode)
                        return true;
                }
                return false;
            }
        }
        static public bool HideWCDMAFirst
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.HideWCDMAFirst)
                        return true;
                }
                return false;
            }
        }
        static public bool HideOutphonesInMenu
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.HideOutphonesInMenu)
                        return true;
                }
                return false;
            }
        }
        static public bool ManualOperatorAttachFailedWarning
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.ManualOperatorAttachFailedWarning)
                        return true;
                }
                return false;
            }
        }
        static public bool CheckCompatibility
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.CheckCompatibility)
                        return true;
                }
                return false;
            }
        }
        static public bool CheckFirmware
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.CheckFirmware)
                        return true;
                }
                return false;
            }
        }
        static public bool OutlookSync
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.OutlookSync)
                        return true;
                }
                return false;
            }
        }
        static public bool DuplicatedContactRemoval
        {
            get
            {
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.DuplicatedContactRemoval)
                        return true;
                }
                return false;
            }
        }
        static public bool MatchesDevice(string iManufacturer, string iModel, int linkType)
        {
            bool lManufacturerAndModelAndLinkTypeDefined = false;
            // Passes the three arguments unchanged to each profile's MatchesDetection and stops at
            // the first profile that accepts them. The result is false with no profiles; how a
            // match is judged is up to SubProduct.
            foreach (SubProduct lSubProduct in Profiles)
            {
                if (lSubProduct.MatchesDetection(iManufacturer, iModel, linkType))
                {
                    lManufacturerAndModelAndLinkTypeDefined = true;
                    break;
                }
            }

            return lManufacturerAndModelAndLinkTypeDefined;
        }
        /// <summary>
        /// Check if the sim number is defined or not as a recognized serial number
        /// </summary>
        static public bool MatchesSimNumber(string iSimNumber)
        {
            bool lSimNumberDefined = false;
            // Asks each profile's MatchesImsi with the given number and returns true at the first
            // match; false when no profile matches or the list is empty. The product-level
            // IncludedSerialNumbers list is not read here.
            foreach (SubProduct lSubProduct in Profiles)
            {
                if (lSubProduct.MatchesImsi(iSimNumber))
                {
                    lSimNumberDefined = true;
                    break;
                }
            }

            return lSimNumberDefined;
        }
        /// <summary>
        /// Check if the skin is defined as Enabled
        /// </summary>
        static public bool UsesSkin(string iSkinName)
        {
            bool lSkinNameDefined = false;
            // True as soon as one profile's MatchesSkin accepts the name; the name is passed
            // through without trimming or changing its case.
            foreach (SubProduct lSubProduct in Profiles)
            {
                if (lSubProduct.MatchesSkin(iSkinName))
                {
                    lSkinNameDefined = true;
                    break;
                }
            }

            return lSkinNameDefined;
        }

        /// <summary>Nombre maximal de raccourcis autorisés</summary> 
        static public int MaximumShortcuts
        {
            get
            {                
                // First positive value wins, so profiles with 50 and 10 give 50, not the smaller
                // limit. Falls back to 20 when none is set.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.MaximumShortcuts > 0)
                        return lSubProduct.MaximumShortcuts;
                }
                return 20;
            }
        }
        /// <summary>Nombre maximal de profils de connexion autorisés</summary> 
        static public int MaximumConnectionProfiles
        {
            get
            {
                // Same first-positive rule as MaximumShortcuts, with a fallback of 1000 profiles.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (lSubProduct.MaximumConnectionProfiles > 0)
                        return lSubProduct.MaximumConnectionProfiles;
                }
                return 1000;
            }
        }

        static public Color AlerteColor
        {
            get
            {
                // Each profile color name goes through Color.FromName, and the first result that
                // differs from Color.Empty is returned. An empty or null name is skipped before
                // the lookup. Red is the fallback when no profile gives a color.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (!String.IsNullOrEmpty(lSubProduct.AlerteColor))
                    {
                        Color res = Color.FromName(lSubProduct.AlerteColor);
                        if (res != Color.Empty)
                            return res;
                    }
                }
                return Color.Red;
            }
        }
        static public Color InfoColor
        {
            get
            {
                // Same lookup as AlerteColor over the InfoColor names, with Green as the fallback.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (!String.IsNullOrEmpty(lSubProduct.InfoColor))
                    {
                        Color res = Color.FromName(lSubProduct.InfoColor);
                        if (res != Color.Empty)
                            return res;
                    }
                }
                return Color.Green;
            }
        }
        static public Color BlinkColor
        {
            get
            {
                // The first profile with a non-empty name decides and the loop stops there. "None"
                // in any letter case gives Color.Empty. Any other name gives Color.FromName's
                // result with no Empty check, unlike the two colors above. Black is used only when
                // no profile names a color.
                foreach (SubProduct lSubProduct in Profiles)
                {
                    if (!String.IsNullOrEmpty(lSubProduct.BlinkColor))
                    {
                        if (String.Compare(lSubProduct.BlinkColor, "None", true) != 0)
                        {
                            Color res = Color.FromName(lSubProduct.BlinkColor);
                            return res;
                        }
                        else
                        {
                            return Color.Empty;
                        }
                    }
                }

                return Color.Black;
            }
        }
        #endregion

        /// <summary>
        /// Requires a loaded product, since it reads CurrentProduct.Id first. A call for another
        /// product id, or for a sub-product id that FindSubProduct doesn't find, is silently
        /// ignored. A sub-product that is already in the list is not added twice, so repeated calls
        /// are harmless. This class has no way to remove a profile.
        /// </summary>
        static public void  AddProfile(int iProductId, int iSubProductId)
        {
            if (CurrentProduct.Id == iProductId)
            {
                SubProduct lsubProduct = CurrentProduct.FindSubProduct(iSubProductId);
                if (lsubProduct != null && !Profiles.Contains(lsubProduct))
                {
                    // Appending keeps the call order, which decides which profile wins in the
                    // first-match properties.
                    Profiles.Add(lsubProduct);
                }
            }
        }
        static public bool TryLoadProduct(int iProductId)
        {
            try
            {
                // A product is loaded only once per process; later calls return true without
                // checking iProductId.
                if (CurrentProduct != null)
                    return true;

                // A placeholder holding one empty Product; the deserialized file replaces it
                // before it is used.
                Products fichierProduct = new Products(){ Value = new Product[1]{new Product()} };
                // Directory of the assembly that holds this class; the file search starts from
                // there.
                String locationOfDll = Path.GetDirectoryName(Assembly.GetAssembly(typeof(ProductSettings)).Location);

                // The path is built with backslashes and plain concatenation, so the directory
                // comes without a trailing separator. A products.xml beside the assembly takes
                // priority over any Melrarex2 copy.
                if (File.Exists(locationOfDll + @"\products.xml"))
                {
                    locationOfDll += @"\products.xml";
                }
                else
                {
                    //cas ou le "bin" n'existe pas 
                    String SearchingPath = @"\..\Melrarex2\products.xml";
                    // Development layout: climbs one more parent folder each pass, looking for
                    // Melrarex2\products.xml. It tries depths 0 to 5 (six paths in all) and then
                    // gives up. For example, at depth 2 the tested path is dll folder +
                    // \..\..\..\Melrarex2\products.xml.
                    for (int lVersionDirectoryDepth = 0; ; )
                    {

                        // Because the path is added to the directory path, depth 0 already climbs
                        // one level: it tests the parent's Melrarex2 folder, not one inside the
                        // assembly folder.
                        if (File.Exists(locationOfDll + SearchingPath))
                        {
                            locationOfDll += SearchingPath;
                            break;
                        }
                        else if (lVersionDirectoryDepth > 4)
                        {
                            return false;
                        }
                        // Adds one more parent level at the front, so the Melrarex2 folder is
                        // searched in each ancestor in turn.
                        SearchingPath = @"\.." + SearchingPath;
                        lVersionDirectoryDepth++;
                    }
                }

                // First pass: the whole decrypted text is read and handed to DecryptingStream.A,
                // and loading stops with false when that call returns false. The file stream is
                // disposed at the end of this block.
                using (Stream lStream = new FileStream(locationOfDll, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader lStreamReader = new StreamReader(new DecryptingStream(lStream)))
                    {
                        if (!DecryptingStream.A(lStreamReader.ReadToEnd()))
                            return false;

                    }
                }

                // Second pass: the file is opened again because the first reader consumed and
                // closed its stream; deserialization needs to start from the beginning.
                using (Stream lStream = new FileStream(locationOfDll, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer lXmlSerializer = null;

                    using (StreamReader lStreamReader = new StreamReader(new DecryptingStream(lStream)))
                    {
                        XmlTextReader lXmlTextReader = new XmlTextReader(lStreamReader);
                        // With no XmlResolver, the XmlTextReader resolves no external resources
                        // referenced by the document, such as external DTDs or entities.
                        lXmlTextReader.XmlResolver = null;
                        lXmlSerializer = new XmlSerializer(typeof(Products));
                        fichierProduct = (JaldeVel.Products)lXmlSerializer.Deserialize(lXmlTextReader);
                    }                    
                }

                CurrentProduct = null;
                // When the file holds exactly one product it is taken whatever iProductId is. For
                // example, a file with only product 7 loads product 7 for a request for product 3.
                if (CurrentProduct == null && fichierProduct.Value.Length == 1)
                { //only one product         
                    CurrentProduct = fichierProduct.Value[0];
                }
                else
                {          
                    // With several products, the first with a matching Id is used. When none
                    // matches, CurrentProduct stays null and the method returns false.
                    foreach (Product lProduct in fichierProduct.Value)
                    {
                        if (lProduct.Id == iProductId)
                        {
                            CurrentProduct = lProduct;
                            break;
                        }
                    }
                }

                if (CurrentProduct != null)
                {                    
                    // Sub-product 0 is added right after loading, so when FindSubProduct finds it,
                    // it is the first profile and wins every first-match property.
                    AddProfile(CurrentProduct.Id, 0);
                }

                // True only when a product was selected; the caller can rely on the pass-through
                // properties only after a true result.
                return (CurrentProduct != null);
            }
            catch (Exception)
            {
                // Any exception while finding, opening, decrypting or deserializing the file ends
                // in false instead of reaching the caller. CurrentProduct is assigned only after
                // deserialization, so a failure before that point leaves it null.
                return false;
            }
        }

        /// <summary>
        /// Instances hold no state: every member is static, so all code shares one loaded product
        /// and one profile list.
        /// </summary>
        public ProductSettings()
        {
        }
    }
}
