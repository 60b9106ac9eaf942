/*
 * Declares setup and device enums, small structs and interfaces: browser and session kinds, SIM
 * lock and activation states, registry rights, bearer services, transfer modes, a driver installer
 * and a photo store.
 */
using System;
using System.Collections;

using App.Contacts2;
using CellBroadcast;
using SmartConnect;

namespace CiscoVpn
{
    public enum BrowserKind
    {
        IE = 0,
        Firefox = 1,
    }

    public enum RapiSessionEvent
    {
        RapiSessionOpen = 0,
        RapiSessionClose = 1,
    }

    internal struct RawHeader
    {
        private uint first;
        private uint second;
        private uint third;
        private uint fourth;
    }

    public enum SimLockType
    {
        Pin = 0,
        Pin2 = 1,
        Puk = 2,
        Puk2 = 3,
        PhNet = 4,
        PhNetPuk = 5,
        PhNetSub = 6,
        PhSp = 7,
        PhCorp = 8,
        PhFSim = 9,
        PhSim = 10,
        Unknow = 11,
    }

    internal interface IDriverInstaller
    {
        bool Install(PhoneDriver driver);

        bool Uninstall(PhoneDriver driver);
    }

    /// <summary>
    /// default(ActivationState) is None, so an unset field reads as None rather than Initializing.
    /// </summary>
    public enum ActivationState
    {
        None = 0,
        Initializing = 1,
        Cancelled = 2,
        Downloading = 3,
        DownloadError = 4,
        Downloaded = 5,
        ActivationInitializing = 6,
        Activating = 7,
        ActivationInitializationAborted = 8,
        ActivationError = 9,
        Activated = 10,
        Suspended = 11,
    }

    [Flags]
    internal enum RegistryRights
    {
        ChangePermissions = 0x40000,
        CreateLink = 0x20,
        CreateSubKey = 0x4,
        Delete = 0x10000,
        EnumerateSubKeys = 0x8,
        /// <summary>
        /// ExecuteKey and ReadKey share 0x20019, so the two names can't be told apart at runtime;
        /// the value is ReadPermissions 0x20000 | Notify 0x10 | EnumerateSubKeys 0x8 | QueryValues
        /// 0x1.
        /// </summary>
        ExecuteKey = 0x20019,
        /// <summary>
        /// 0xF003F covers all six low rights (0x3F) plus Delete, ReadPermissions, ChangePermissions
        /// and TakeOwnership (0xF0000).
        /// </summary>
        FullControl = 0xF003F,
        Notify = 0x10,
        QueryValues = 0x1,
        ReadKey = 0x20019,
        ReadPermissions = 0x20000,
        SetValue = 0x2,
        TakeOwnership = 0x80000,
        /// <summary>
        /// 0x20006 is ReadPermissions | CreateSubKey 0x4 | SetValue 0x2.
        /// </summary>
        WriteKey = 0x20006,
    }

    public delegate void FileChangedHandler(IFileItem oldFile, IFileItem newFile, bool bContentChanged);

    public interface IPhotoStore
    {
        void StorePhotos(Channel iChannel, ArrayList oPhotos);

        byte[] GetPhoto(Channel iChannel, string iId);

        void Refresh();

        Channel CurrentChannel
        {
            get;
        }
    }

    /// <summary>
    /// Backed by uint and marked as flags, so classes combine, e.g. Voice | Data = 0x03.
    /// </summary>
    [Flags]
    public enum BearerServices : uint
    {
        Voice = 0x01,
        Data = 0x02,
        Fax = 0x04,
        ShortMessageService = 0x08,
        DataCircuitSync = 0x10,
        DataCircuitAsync = 0x20,
        DedicatedPacketAccess = 0x40,
        DedicatedPADAccess = 0x80,
    }

    /// <summary>
    /// Not a flags enum, so its values are single choices and are not meant to be combined.
    /// </summary>
    public enum TransferMode
    {
        Voice = 0,
        Data = 1,
        Fax = 2,
        VoiceFollowedByDataV = 3,
        AlternatingVoiceDataV = 4,
        AlternatingVoiceFaxV = 5,
        VoiceFollowedByDataD = 6,
        AlternatingVoiceDataD = 7,
        AlternatingVoiceFaxF = 8,
        Unknown = 9,
    }
}
