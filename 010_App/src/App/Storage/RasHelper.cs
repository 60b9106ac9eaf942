/*
 * Defines an abstract contract for managing dial-up and VPN phonebook entries, their stored
 * credentials and their live connections, along with the data holders and enums that travel
 * through it. Each operation reports its outcome as a RasErrorCode and hands data back through out
 * or ref parameters. Connection handles returned by DialEntry, FindConnectionHandle or
 * EnumActiveConnections are the IntPtr values that the handle-taking methods accept.
 * Connection-state notifications reach subscribers only when a derived class calls OnRasApiEvent.
 * AreIpAddressesDifferent is a shared helper for derived classes that compare address fields.
 */
using System;
using System.Globalization;
 
using App.Obex;
using App.Contacts.Phone;

using App.Contacts2;
using App.Storage;

namespace App.Storage
{
    internal abstract class RasApiBase
    {
	/// <summary>
	/// Within this class the event is raised only through OnRasApiEvent, so subscribers hear
	/// nothing unless a derived class calls that method.
	/// </summary>
	public event EventHandler<RasConnectionStateEventArgs> RasApiEvent;

	/// <summary>
	/// Unlike the other operations this returns a plain bool, so it carries no error code, only
	/// whether the given entry differs from the stored one.
	/// </summary>
	public abstract bool EntryPropertiesDiffer(string phoneBookName, string entryName, PhoneBookEntry rasEntry);
	public abstract RasErrorCode ValidateEntryName(string phoneBookName, string entryName);
	public abstract RasErrorCode DeleteEntry(string phoneBookName, string entryName);
	public abstract RasErrorCode RenameEntry(string phoneBookName, string oldEntryName, string newEntryName);
	/// <summary>
	/// Each EntryIdentifier pairs an entry name with its phonebook name, so a result can be passed
	/// straight back into the per-entry methods that take both.
	/// </summary>
	public abstract RasErrorCode EnumEntries(string phoneBookName, out EntryIdentifier[] rasEntriesNames);
	/// <summary>
	/// The entry is passed by ref, so the caller supplies an instance and the implementation may
	/// fill it in or replace it.
	/// </summary>
	public abstract RasErrorCode GetEntryProperties(string phoneBookName, string entryName, ref PhoneBookEntry rasEntry);
	public abstract RasErrorCode GetCredentials(string phoneBookName, string entryName, ref EntryCredentials rasCredentials);
	/// <summary>
	/// Carries a separate clearCredentials flag, so removing stored credentials goes through the
	/// same call as setting them.
	/// </summary>
	public abstract RasErrorCode SetCredentials(string phoneBookName, string entryName, EntryCredentials rasCredentials, bool clearCredentials);
	public abstract RasErrorCode UpdateEntry(string phoneBookName, string entryName, PhoneBookEntry rasEntry);
	public abstract RasErrorCode EnumDevices(out DeviceInfo[] rasDevInfos);
	/// <summary>
	/// The connection handle is returned through the ref parameter, and that value is what HangUp,
	/// GetConnectionStatistics, GetConnectionStatus and GetProjectedIpAddress take.
	/// </summary>
	public abstract RasErrorCode DialEntry(string phoneBookName, string entryName, string user, string password, string domain, ref IntPtr hRasConn);
	public abstract RasErrorCode HangUp(IntPtr hRasConn);
	/// <summary>
	/// Each ActiveConnection pairs a profile name with its handle; FindConnectionHandle maps a name
	/// to a handle and GetConnectionEntryName maps a handle back to a name.
	/// </summary>
	public abstract RasErrorCode EnumActiveConnections(out ActiveConnection[] rasConn);
	public abstract RasErrorCode GetConnectionStatistics(IntPtr hRasConn, out ConnectionStats stats);
	public abstract RasErrorCode GetConnectionEntryName(IntPtr hRasConn, out string entryName);
	public abstract RasErrorCode FindConnectionHandle(string entryName, out IntPtr hRasConn);
	public abstract RasErrorCode GetConnectionStatus(IntPtr hRasConn, out DeviceStatus connStatus);
	/// <summary>
	/// Takes a plain int, so a RasErrorCode must be cast, e.g. (int)RasErrorCode.RasError_Line_Busy
	/// passes 676.
	/// </summary>
	public abstract RasErrorCode GetErrorString(int errorValue, out string errorDescription);
	public abstract RasErrorCode GetProjectedIpAddress(IntPtr hRasConn, out string ipAddress);

	/// <summary>
	/// Returns true if the two IP addresses differ. Empty addresses and 0.0.0.0 are treated as unset.
	/// </summary>
	protected static bool AreIpAddressesDifferent(string ipSource, string ipDest)
	{
	    bool sourceUnset = ipSource == null || ipSource.Length == 0 || string.Compare(ipSource, "0.0.0.0", true, CultureInfo.InvariantCulture) == 0;
	    bool destUnset = ipDest == null || ipDest.Length == 0 || string.Compare(ipDest, "0.0.0.0", true, CultureInfo.InvariantCulture) == 0;

	    if (sourceUnset && destUnset)
		return false;

	    if (sourceUnset != destUnset)
		return true;

	    if (string.Compare(ipSource, ipDest, true, CultureInfo.InvariantCulture) != 0)
		return true;

	    return false;
	}

	/// <summary>
	/// Virtual so derived classes can hook in; an override that skips the base call stops
	/// RasApiEvent subscribers from being notified.
	/// </summary>
	protected virtual void OnRasApiEvent(RasConnectionStateEventArgs e)
	{
	    if (RasApiEvent != null)
		RasApiEvent(this, e);
	}

	/// <summary>
	/// Plain holder filled by GetConnectionStatistics; all three counters start at 0 on a new
	/// instance.
	/// </summary>
	public class ConnectionStats
	{
	    public int ConnectDuration{ get { return connectDuration; } set { connectDuration = value; } }
	    public int BytesReceived{ get { return bytesReceived; } set { bytesReceived = value; } }
	    public int BytesTransmitted{ get { return bytesTransmitted; } set { bytesTransmitted = value; } }

	    int connectDuration;
	    int bytesReceived;
	    int bytesTransmitted;
	}

	/// <summary>
	/// Returned by GetConnectionStatus; State holds a RasConnectionState, whose default value 0 is
	/// RasOpenPort.
	/// </summary>
	public class DeviceStatus
	{
	    public RasConnectionState State{ get { return state; } set { state = value; } }
	    public string DeviceType{ get { return deviceType; } set { deviceType = value; } }
	    public string DeviceName{ get { return deviceName; } set { deviceName = value; } }

	    RasConnectionState state;
	    string deviceType;
	    string deviceName;
	}

	/// <summary>
	/// One element of the array from EnumActiveConnections; Handle is IntPtr.Zero until it is set.
	/// </summary>
	public class ActiveConnection
	{
	    public string ProfileName{ get { return profileName; } set { profileName = value; } }
	    public IntPtr Handle{ get { return handle; } set { handle = value; } }

	    string profileName;
	    IntPtr handle;
	}

	/// <summary>
	/// One element of the array from EnumDevices, giving the device type and name as text.
	/// </summary>
	public class DeviceInfo
	{
	    public string DeviceType{ get { return deviceType; } set { deviceType = value; } }
	    public string DeviceName{ get { return deviceName; } set { deviceName = value; } }

	    string deviceType;
	    string deviceName;
	}

	/// <summary>
	/// Identifies an entry by both name and phonebook, matching the parameter pair that the
	/// per-entry methods take.
	/// </summary>
	public class EntryIdentifier
	{
	    public string EntryName{ get { return entryName; } set { entryName = value; } }
	    public string PhoneBookName{ get { return phoneBookName; } set { phoneBookName = value; } }

	    string entryName;
	    string phoneBookName;
	}

	/// <summary>
	/// Property bag read by GetEntryProperties, written by UpdateEntry and compared by
	/// EntryPropertiesDiffer; it holds only values and performs no checks of its own.
	/// </summary>
	public class PhoneBookEntry
	{
	    /// <summary>
	    /// A new instance has Type 0, which names no EntryType member, because that enum starts at
	    /// 1; set it before use.
	    /// </summary>
	    public EntryType Type{ get { return type; } set { type = value; } }
	    public string Name{ get { return name; } set { name = value; } }
	    public string LocalPhoneNumber{ get { return localPhoneNumber; } set { localPhoneNumber = value; } }
	    /// <summary>
	    /// CountryId and CountryCode are separate unsigned fields, and both start at 0 on a new
	    /// instance.
	    /// </summary>
	    public uint CountryId{ get { return countryId; } set { countryId = value; } }
	    public uint CountryCode{ get { return countryCode; } set { countryCode = value; } }
	    public string AreaCode{ get { return areaCode; } set { areaCode = value; } }
	    public string IPAddress{ get { return ipAddress; } set { ipAddress = value; } }
	    public string IPAddressDns{ get { return ipAddressDns; } set { ipAddressDns = value; } }
	    public string IPAddressDnsAlt{ get { return ipAddressDnsAlt; } set { ipAddressDnsAlt = value; } }
	    public string IPAddressWins{ get { return ipAddressWins; } set { ipAddressWins = value; } }
	    public string IPAddressWinsAlt{ get { return ipAddressWinsAlt; } set { ipAddressWinsAlt = value; } }
	    public bool IPHeaderCompression{ get { return ipHeaderCompression; } set { ipHeaderCompression = value; } }
	    public bool SoftwareCompression{ get { return softwareCompression; } set { softwareCompression = value; } }
	    public bool CustomEncryption{ get { return customEncryption; } set { customEncryption = value; } }
	    public bool RequireDataEncryption{ get { return requireDataEncryption; } set { requireDataEncryption = value; } }
	    /// <summary>
	    /// Defaults to ET_None, since that member has the value 0.
	    /// </summary>
	    public EntryEncryptionType EncryptionType{ get { return encryptionType; } set { encryptionType = value; } }
	    public bool RequireEncryptedPassword{ get { return requireEncryptedPassword; } set { requireEncryptedPassword = value; } }
	    /// <summary>
	    /// Each authentication requirement is its own bool, so any mix of them can be set at once.
	    /// </summary>
	    public bool RequireEap{ get { return requireEap; } set { requireEap = value; } }
	    public bool RequirePap{ get { return requirePap; } set { requirePap = value; } }
	    public bool RequireSpap{ get { return requireSpap; } set { requireSpap = value; } }
	    public bool RequireChap{ get { return requireChap; } set { requireChap = value; } }
	    public bool RequireMSChap{ get { return requireMSChap; } set { requireMSChap = value; } }
	    public bool RequireMSChap2{ get { return requireMSChap2; } set { requireMSChap2 = value; } }
	    public bool RequireW95MSChap{ get { return requireW95MSChap; } set { requireW95MSChap = value; } }
	    public bool NegotiateMultilink{ get { return negotiateMultilink; } set { negotiateMultilink = value; } }
	    public string DeviceName{ get { return deviceName; } set { deviceName = value; } }
	    public string DeviceType{ get { return deviceType; } set { deviceType = value; } }
	    /// <summary>
	    /// Defaults to VS_Default, since that member has the value 0.
	    /// </summary>
	    public VpnStrategyType VpnStrategy{ get { return vpnStrategy; } set { vpnStrategy = value; } }

	    EntryType type;
	    string name;
	    string localPhoneNumber;
	    uint countryId;
	    uint countryCode;
	    string areaCode;
	    string ipAddress;
	    string ipAddressDns;
	    string ipAddressDnsAlt;
	    string ipAddressWins;
	    string ipAddressWinsAlt;
	    bool ipHeaderCompression;
	    bool softwareCompression;
	    bool customEncryption;
	    bool requireDataEncryption;
	    EntryEncryptionType encryptionType;
	    bool requireEncryptedPassword;
	    bool requireEap;
	    bool requirePap;
	    bool requireSpap;
	    bool requireChap;
	    bool requireMSChap;
	    bool requireMSChap2;
	    bool requireW95MSChap;
	    bool negotiateMultilink;
	    string deviceName;
	    string deviceType;
	    VpnStrategyType vpnStrategy;
	}

	/// <summary>
	/// Holder passed by ref to GetCredentials and by value to SetCredentials.
	/// </summary>
	public class EntryCredentials
	{
	    /// <summary>
	    /// Mask is an int while CredentialFlags is uint, so storing flags takes a cast, e.g.
	    /// (int)(RASCM_UserName | RASCM_Password) gives 3.
	    /// </summary>
	    public int Mask{ get { return mask; } set { mask = value; } }
	    public string UserName{ get { return userName; } set { userName = value; } }
	    public string Password{ get { return password; } set { password = value; } }
	    public string Domain{ get { return domain; } set { domain = value; } }

	    int mask;
	    string userName;
	    string password;
	    string domain;
	}

	/// <summary>
	/// Protected flag enums are visible only to derived classes; their members can be combined with
	/// bitwise OR.
	/// </summary>
	[Flags]
	protected enum NetworkProtocols      :   uint
	{
	    RASNP_NetBEUI   =   0x00000001,
	    RASNP_Ipx       =   0x00000002,
	    RASNP_Ip        =   0x00000004
	}

	/// <summary>
	/// Values are single bits from 0x1 to 0x200, so any subset combines without overlap.
	/// </summary>
	[Flags]
	protected enum ExtendedEntryOptions  :   uint
	{
	    RASEO2_SecureFileAndPrint            =    0x00000001,
	    RASEO2_SecureClientForMSNet          =    0x00000002,
	    RASEO2_DontNegotiateMultilink        =    0x00000004,
	    RASEO2_DontUseRasCredentials         =    0x00000008,
	    RASEO2_UsePreSharedKey               =    0x00000010,
	    RASEO2_Internet                      =    0x00000020,
	    RASEO2_DisableNbtOverIP              =    0x00000040,
	    RASEO2_UseGlobalDeviceSettings       =    0x00000080,
	    RASEO2_ReconnectIfDropped            =    0x00000100,
	    RASEO2_SharePhoneNumbers             =    0x00000200,
	}

	/// <summary>
	/// No explicit values, so the members number 0 to 3 in declaration order; reordering them would
	/// change their stored values.
	/// </summary>
	public enum EntryEncryptionType         :   uint
	{
	    ET_None,
	    ET_Require,
	    ET_RequireMax,
	    ET_Optional
	}

	/// <summary>
	/// Single-bit flags meant to be combined, e.g. RASCM_UserName | RASCM_Domain gives 5.
	/// </summary>
	[Flags]
	public enum CredentialFlags         :   uint
	{
	    RASCM_UserName          =       0x00000001,
	    RASCM_Password          =       0x00000002,
	    RASCM_Domain            =       0x00000004,
	    RASCM_DefaultCreds      =       0x00000008,
	    RASCM_PreSharedKey      =       0x00000010,
	    RASCM_ServerPreSharedKey        =       0x00000020,
	    RASCM_DDMPreSharedKey        =       0x00000040
	}

	/// <summary>
	/// Numbering is not contiguous: it jumps from 23 to 4096 and from 4100 to 8192, so these values
	/// can't serve as array indexes.
	/// </summary>
	public enum RasConnectionState :   uint
	{
	    RasOpenPort                  =    0,
	    RasPortOpened                =    1,
	    RasConnectDevice             =    2,
	    RasDeviceConnected           =    3,
	    RasAllDevicesConnected       =    4,
	    RasAuthenticate              =    5,
	    RasAuthNotify                =    6,
	    RasAuthRetry                 =    7,
	    RasAuthCallback              =    8,
	    RasAuthChangePassword        =    9,
	    RasAuthProject               =    10,
	    RasAuthLinkSpeed             =    11,
	    RasAuthAck                   =    12,
	    RasReAuthenticate            =    13,
	    RasAuthenticated             =    14,
	    RasPrepareForCallback        =    15,
	    RasWaitForModemReset         =    16,
	    RasWaitForCallback           =    17,
	    RasProjected                 =    18,
	    RasStartAuthentication       =    19,
	    RasCallbackComplete          =    20,
	    RasLogonNetwork              =    21,
	    RasSubEntryConnected         =    22,
	    RasSubEntryDisconnected      =    23,
	    RasInteractive               =  4096,
	    RasRetryAuthentication       =  4097,
	    RasCallbackSetByCaller       =  4098,
	    RasPasswordExpired           =  4099,
	    RasInvokeEapUI               =  4100,
	    RasConnected                 =  8192,
	    RasDisconnected              =  8193
	}

	/// <summary>
	/// Each member is a distinct bit, so PPP and SLIP together give 3.
	/// </summary>
	[Flags]
	protected enum FramingProtocols      :   uint
	{
	    RASFP_Ppp       =   0x00000001,
	    RASFP_Slip      =   0x00000002,
	    RASFP_Ras       =   0x00000004,
	}

	/// <summary>
	/// The members fill the whole 32 bits except 0x00400000, and RASEO_CustomScript at 0x80000000
	/// fits only because the underlying type is uint.
	/// </summary>
	[Flags]
	protected enum EntryOptions    :   uint
	{
	    RASEO_UseCountryAndAreaCodes        =    0x00000001,
	    RASEO_SpecificIpAddr                =    0x00000002,
	    RASEO_SpecificNameServers           =    0x00000004,
	    RASEO_IpHeaderCompression           =    0x00000008,
	    RASEO_RemoteDefaultGateway          =    0x00000010,
	    RASEO_DisableLcpExtensions          =    0x00000020,
	    RASEO_TerminalBeforeDial            =    0x00000040,
	    RASEO_TerminalAfterDial             =    0x00000080,
	    RASEO_ModemLights                   =    0x00000100,
	    RASEO_SwCompression                 =    0x00000200,
	    RASEO_RequireEncryptedPw            =    0x00000400,
	    RASEO_RequireMsEncryptedPw          =    0x00000800,
	    RASEO_RequireDataEncryption         =    0x00001000,
	    RASEO_NetworkLogon                  =    0x00002000,
	    RASEO_UseLogonCredentials           =    0x00004000,
	    RASEO_PromoteAlternates             =    0x00008000,
	    RASEO_SecureLocalFiles              =    0x00010000,
	    RASEO_RequireEap                    =    0x00020000,
	    RASEO_RequirePap                    =    0x00040000,
	    RASEO_RequireSpap                   =    0x00080000,
	    RASEO_Custom                        =    0x00100000,
	    RASEO_PreviewPhoneNumber            =    0x00200000,
	    RASEO_SharedPhoneNumbers            =    0x00800000,
	    RASEO_PreviewUserPw                 =    0x01000000,
	    RASEO_PreviewDomain                 =    0x02000000,
	    RASEO_ShowDialingProgress           =    0x04000000,
	    RASEO_RequireChap                   =    0x08000000,
	    RASEO_RequireMsCHAP                 =    0x10000000,
	    RASEO_RequireMsCHAP2                =    0x20000000,
	    RASEO_RequireW95MSCHAP              =    0x40000000,
	    RASEO_CustomScript                  =    0x80000000
	}

	/// <summary>
	/// Starts at 1, so the default value 0 is not a named member and Enum.IsDefined returns false
	/// for it.
	/// </summary>
	public enum EntryType       :   uint
	{
	    RASET_Phone         =       1,
	    RASET_Vpn           =       2,
	    RASET_Direct        =       3,
	    RASET_Internet       =      4,
	    RASET_Broadband       =     5
	}

	/// <summary>
	/// Implicit values run from VS_Default at 0 to VS_L2tpFirst at 4, in declaration order.
	/// </summary>
	public enum VpnStrategyType     :   uint
	{
	    VS_Default,
	    VS_PptpOnly,
	    VS_PptpFirst,
	    VS_L2tpOnly,
	    VS_L2tpFirst,
	}

	/// <summary>
	/// Success is 0 and every other value is a failure or warning code. The numbers have gaps, such
	/// as 689 and 690, so casting an arbitrary int may give an unnamed value whose ToString is just
	/// the number.
	/// </summary>
	public enum RasErrorCode
	{
	    RasError_Success                         =   0,
	    RasError_File_Not_Found                   =  2,
	    RasError_Invalid_Handle                   =  6,
	    RasError_Invalid_Name                     =  0x7B,
	    RasError_Already_Exists                   =  0xB7,
	    RasError_Pending                          =  600,
	    RasError_Invalid_Port_Handle              =  601,
	    RasError_Port_Already_Open                =  602,
	    RasError_Buffer_Too_Small                 =  603,
	    RasError_Wrong_Info_Specified             =  604,
	    RasError_Cannot_Set_Port_Info             =  605,
	    RasError_Port_Not_Connected               =  606,
	    RasError_Event_Invalid                    =  607,
	    RasError_Device_Does_Not_Exist            =  608,
	    RasError_DeviceType_Does_Not_Exist        =  609,
	    RasError_Buffer_Invalid                   =  610,
	    RasError_Route_Not_Available              =  611,
	    RasError_Route_Not_Allocated              =  612,
	    RasError_Invalid_Compression_Specified    =  613,
	    RasError_Out_Of_Buffers                   =  614,
	    RasError_Port_Not_Found                   =  615,
	    RasError_Async_Request_Pending            =  616,
	    RasError_Already_Disconnecting            =  617,
	    RasError_Port_Not_Open                    =  618,
	    RasError_Port_Disconnected                =  619,
	    RasError_No_EndPoints                     =  620,
	    RasError_Cannot_Open_Phonebook            =  621,
	    RasError_Cannot_Load_Phonebook            =  622,
	    RasError_Cannot_Find_Phonebook_Entry      =  623,
	    RasError_Cannot_Write_Phonebook           =  624,
	    RasError_Corrupt_Phonebook                =  625,
	    RasError_Cannot_Load_String               =  626,
	    RasError_Key_Not_Found                    =  627,
	    RasError_Disconnection                    =  628,
	    RasError_Remote_Disconnection             =  629,
	    RasError_Hardware_Failure                 =  630,
	    RasError_User_Disconnection               =  631,
	    RasError_Invalid_Size                     =  632,
	    RasError_Port_Not_Available               =  633,
	    RasError_Cannot_Project_Client            =  634,
	    RasError_Unknown                          =  635,
	    RasError_Wrong_Device_Attached            =  636,
	    RasError_Bad_String                       =  637,
	    RasError_Request_Timeout                  =  638,
	    RasError_Cannot_Get_Lana                  =  639,
	    RasError_NetBIOS_Error                    =  640,
	    RasError_Server_Out_Of_Resources          =  641,
	    RasError_Name_Exists_On_Net               =  642,
	    RasError_Server_General_Net_Failure       =  643,
	    RasWarning_Msg_Alias_Not_Added            =  644,
	    RasError_Auth_Internal                    =  645,
	    RasError_Restricted_Logon_Hours           =  646,
	    RasError_Acct_Disabled                    =  647,
	    RasError_Passwd_Expired                   =  648,
	    RasError_No_Dialin_Permission             =  649,
	    RasError_Server_Not_Responding            =  650,
	    RasError_From_Device                      =  651,
	    RasError_Unrecognized_Response            =  652,
	    RasError_Macro_Not_Found                  =  653,
	    RasError_Macro_Not_Defined                =  654,
	    RasError_Message_Macro_Not_Found          =  655,
	    RasError_DefaultOff_Macro_Not_Found       =  656,
	    RasError_File_Could_Not_Be_Opened         =  657,
	    RasError_DeviceName_Too_Long              =  658,
	    RasError_DeviceName_Not_Found             =  659,
	    RasError_No_Responses                     =  660,
	    RasError_No_Command_Found                 =  661,
	    RasError_Wrong_Key_Specified              =  662,
	    RasError_Unknown_Device_Type              =  663,
	    RasError_Allocating_Memory                =  664,
	    RasError_Port_Not_Configured              =  665,
	    RasError_Device_Not_Ready                 =  666,
	    RasError_Reading_INI_File                 =  667,
	    RasError_No_Connection                    =  668,
	    RasError_Bad_Usage_In_INI_File            =  669,
	    RasError_Reading_SectionName              =  670,
	    RasError_Reading_DeviceType               =  671,
	    RasError_Reading_DeviceName               =  672,
	    RasError_Reading_Usage                    =  673,
	    RasError_Reading_MaxConnectBPS            =  674,
	    RasError_Reading_MaxCarrierBPS            =  675,
	    RasError_Line_Busy                        =  676,
	    RasError_Voice_Answer                     =  677,
	    RasError_No_Answer                        =  678,
	    RasError_No_Carrier                       =  679,
	    RasError_No_DialTone                      =  680,
	    RasError_In_Command                       =  681,
	    RasError_Writing_SectionName              =  682,
	    RasError_Writing_DeviceType               =  683,
	    RasError_Writing_DeviceName               =  684,
	    RasError_Writing_MaxConnectBPS            =  685,
	    RasError_Writing_MaxCarrierBPS            =  686,
	    RasError_Writing_Usage                    =  687,
	    RasError_Writing_DefaultOff               =  688,
	    RasError_Authentication_Failure           =  691,
	}
    }
}
