/*
 * Declares device contracts for telephony, call forwarding, MMS alea storage and a COM stream,
 * plus enums for player kinds, registry value kinds, profile types, PLMN modes, sync commands and
 * security prompts. Every ITelephony method takes a Channel; only its properties don't. Its
 * capability properties sit beside the operations they describe, but nothing in the interface ties
 * them together, so an implementation decides what an unsupported call does.
 * ICallForwardingSetting is the value GetCallForwarding returns and SetCallForwarding takes back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using App.Contacts2;
using App.SyncAt;

namespace DriveSwitching
{
    public interface ITelephony
    {
        bool IsAvailable(Channel iChannel);

        void Dial(Channel iChannel, string number);

        void HangUp(Channel iChannel);

        void SendDtmf(Channel iChannel, char num);

        void ControlCall(Channel iChannel, int action);

        void AnswerCall(Channel iChannel);

        /// <summary>
        /// Both GetCalls and the Calls property yield ICall arrays; only GetCalls names a channel.
        /// </summary>
        ICall[] GetCalls(Channel iChannel);

        void RejectCall(Channel iChannel);

        ICall[] Calls
        {
            get;
        }

        bool IsMuted(Channel iChannel);

        void SetRestriction(Channel iChannel, App.Ndis.NetworkSetting restriction);

        App.Ndis.NetworkSetting GetRestriction(Channel iChannel);

        /// <summary>
        /// CancelCallForwarding takes only a reason, while this lookup also needs a bearer class.
        /// </summary>
        ICallForwardingSetting GetCallForwarding(Channel iChannel, CountedFields.CallForwardingType forwardingReason, CiscoVpn.BearerServices forwardingClass);

        bool SetCallForwarding(Channel iChannel, ICallForwardingSetting callForwarding);

        bool CancelCallForwarding(Channel iChannel, CountedFields.CallForwardingType forwardingReason);

        bool HasPendingCall(Channel iChannel);

        bool HasMuteSupport
        {
            get;
        }

        bool HasVolumeFeedbackSupport
        {
            get;
        }

        bool HasHandFreeSupport
        {
            get;
        }

        bool HasCallForwardingSupport
        {
            get;
        }

        void SetMute(Channel iChannel, bool activate);

        /// <summary>
        /// Reports the range through out parameters and success through the return value; the out
        /// values are always assigned, whatever the result.
        /// </summary>
        bool GetSpeakerLevelRange(Channel iChannel, out int minSpeakerLevel, out int maxSpeakerLevel);

        void SetVolume(Channel iChannel, int volume);

        /// <summary>
        /// Reports the volume through an out parameter rather than a return value.
        /// </summary>
        void GetVolume(Channel iChannel, out int volume);

        void AdjustVolume(Channel iChannel, bool increase);

        void SetHandsFree(Channel iChannel, bool activate);

        bool HasIncomingCallsSupport
        {
            get;
        }

        bool HasCallsHistorySupport
        {
            get;
        }

        bool HasDialedCallsHistorySupport
        {
            get;
        }

        bool HasReceivedCallsHistorySupport
        {
            get;
        }

        bool HasMissedCallsHistorySupport
        {
            get;
        }

        List<ICall> ListCallHistory(Channel iChannel, string repository);
    }

    /// <summary>
    /// Unknown = 0 is the default value.
    /// </summary>
    public enum PlayerKind
    {
        Unknown = 0,
        DirectX = 1,
        QuickTime = 2,
        WavPlayer = 3,
        Generic = 4,
    }

    public interface ICallForwardingSetting
    {
        string Number
        {
            get;
            set;
        }

        int TimeToWaitBeforeForwarding
        {
            get;
            set;
        }

        /// <summary>
        /// Class and Reason have no setter, so they stay as the instance was made; Number, wait
        /// time, type and mode can be changed before passing it to SetCallForwarding.
        /// </summary>
        CiscoVpn.BearerServices Class
        {
            get;
        }

        PhoneNumberType Type
        {
            get;
            set;
        }

        CountedFields.CallForwardingType Reason
        {
            get;
        }

        App.Contacts.Sim.PhoneLockOperation Mode
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Values are explicit, so member order doesn't matter; REG_DWORD and REG_DWORD_LITTLE_ENDIAN
    /// both equal 4 and compare equal.
    /// </summary>
    internal enum RegistryValueKind
    {
        REG_BINARY = 3,
        REG_DWORD = 4,
        REG_DWORD_LITTLE_ENDIAN = 4,
        REG_DWORD_BIG_ENDIAN = 5,
        REG_EXPAND_SZ = 2,
        REG_LINK = 6,
        REG_MULTI_SZ = 7,
        REG_NONE = 0,
        REG_RESOURCE_LIST = 8,
        REG_SZ = 1,
    }

    /// <summary>
    /// Unknown is -1, so default(ProfileType) is Wireless, not Unknown; the last three names are
    /// aliases with the same values as the first three.
    /// </summary>
    public enum ProfileType
    {
        Wireless = 0,
        UmtsEdgeGprs = 1,
        Gsm = 2,
        Modem = 3,
        Unknown = -1,
        WirelessLAN = Wireless,
        InternetNetworkDialUp = UmtsEdgeGprs,
        RemoteAccessService = Gsm,
    }

    public interface IMmsStorage
    {
        bool Enable(Channel iChannel);

        string[] GetAleaEntries(Channel iChannel, string iAlea);

        string[] ListAleaIds(Channel iChannel);

        App.Contacts.Sim.AleaEntry GetAleaEntry(Channel iChannel, string iId);

        void RemoveAlea(Channel iChannel, string iId);

        string GetAleaStatus(Channel iChannel);

        void ResetAlea(Channel iChannel);

        bool HasAleaSupport
        {
            get;
        }
    }

    /// <summary>
    /// The Guid and dual interface type give this interface its COM identity, and COM binds methods
    /// by their declared order, so reordering methods or changing the Guid changes the interface
    /// seen by COM.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("449FE623-24B0-454B-A889-129BB05DDBED")]
    public interface IComStream
    {
        int GetFlagValue([In] ActiveSync.StreamOperation flag, out uint dwValue);

        int SetFlagValue([In] ActiveSync.StreamOperation flag, [In] uint dwValue);

        void CloneStream(out IStream ppstm);

        void CommitChanges([In] int grfCommitFlags);

        void CopyStreamTo(IStream pstm, [In] long cb, IntPtr pcbRead, IntPtr pcbWritten);

        void LockRange([In] long libOffset, [In] long cb, [In] int dwLockType);

        /// <summary>
        /// cb gives how many bytes to read into pv, and the count read comes back through the
        /// pcbRead pointer, not a return value.
        /// </summary>
        void ReadBytes(byte[] pv, [In] int cb, IntPtr pcbRead);

        void RevertChanges();

        void SeekPosition([In] long dlibMove, [In] int dwOrigin, IntPtr plibNewPosition);

        void ResizeStream([In] long libNewSize);

        void GetStreamStats(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, [In] int grfStatFlag);

        void UnlockRange([In] long libOffset, [In] long cb, [In] int dwLockType);

        void WriteBytes(byte[] pv, [In] int cb, IntPtr pcbWritten);
    }
}

namespace Devices
{
    /// <summary>
    /// NotDetermined is -1, so default(PlmnMode) is DG.
    /// </summary>
    public enum PlmnMode
    {
        DG = 0,
        DGCompact = 1,
        UTran = 2,
        NotDetermined = -1,
    }

    /// <summary>
    /// Backed by ushort, so every value must fit in 16 bits; None = 0 is the default.
    /// </summary>
    public enum SyncCommand : ushort
    {
        None = 0,
        Init = 0x8100,
        DeviceInfo = 0x8300,
        Leave = 0x8200,
        Echo = 0xA100,
        EndOfSession = 0xB200,
        MeContactInfo = 0x8121,
        ReadFirstGroup = 0x9B21,
        ReadNextGroup = 0x9C21,
        ReadFirstMeContact = 0x9121,
        ReadNextMeContact = 0x9221,
        ReadPhotoContent = 0x2521,
        AddMeContact = 0x9321,
        UpdateMeContact = 0x9421,
        DeleteMeContact = 0x9521,
        SimContactInfo = 0x8221,
        ReadFirstSimContact = 0x9621,
        ReadNextSimContact = 0x9721,
        AddSimContact = 0x9821,
        UpdateSimContact = 0x9921,
        DeleteSimContact = 0x9A21,
        ReadFirstSpeedDial = 0xA021,
        ReadNextSpeedDial = 0xA121,
        RootCaps = 0x8120,
        FileCaps = 0x8220,
        FileDirList = 0x8320,
        FileInfo = 0x8420,
        FileWrite = 0x8520,
        FileRead = 0x8620,
        FileChDir = 0x8820,
        FileDelete = 0x8920,
        FileRename = 0x8A20,
        FileReadMore = 0xA020,
    }

    public enum SecurityPromptKind
    {
        RequestWirelessSecurityParms = 0,
        CreateHiddenSsidProfile = 1,
        RequestProfilePassword = 2,
        UnknownAction = 3,
    }
}
