using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Security;
using App.Obex2;
using App.Storage;

namespace ActiveSync
{
    /// <summary>
    /// Native operations relating to rasapi32.dll
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal abstract class RasNative
    {
        /// <summary>
        /// The values are passed unchanged as the rasprojection argument and must keep these exact
        /// numbers.
        /// </summary>
        public enum ProjectionType
        {
            RASP_Amb = 0x00010000,
            RASP_PppNbf = 0x803F,
            RASP_PppIpx = 0x802B,
            RASP_PppIp = 0x8021,
            RASP_PppCcp = 0x80FD,
            RASP_PppLcp = 0xC021,
            RASP_Slip = 0x00020000
        }

        /// <summary>
        /// Sequential byte order: FirstOctet is at the lowest address, so the four fields read in
        /// dotted order. The struct is 4 bytes, the same size as the native address it replaces
        /// inside the entry layouts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        protected internal struct IpAddressBytes
        {
            public byte FirstOctet;
            public byte SecondOctet;
            public byte ThirdOctet;
            public byte FourthOctet;
        }

        /// <summary>
        /// Sizes are in characters: 257 for the names and password and 16 for the domain, each
        /// including the terminator. Longer managed strings are truncated when marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        protected internal struct CredentialsInfo
        {
            /// <summary>
            /// Size of this struct in bytes
            /// </summary>
            public UInt32 dwSize;

            /// <summary>
            /// A bit flag value indicating which members contain valid CREDENTIALS structure values
            /// </summary>
            public UInt32 dwMask;

            /// <summary>
            /// User name
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szUserName;

            /// <summary>
            /// Password
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szPassword;

            /// <summary>
            /// NT domain
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szDomain;
        }

        #region Structures

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct PppIpInfo
        {
            /// <summary>
            /// Size of this structure. Set by the caller
            /// </summary>
            public UInt32 dwSize;

            /// <summary>
            /// Error reason
            /// </summary>
            public UInt32 dwError;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szIpAddress;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szServerIpAddress;
        }

        /// <summary>
        /// The field order of each connection layout determines its native offsets. The fields must
        /// not be reordered or have members inserted, even where two layouts look alike.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct ConnectionInfo9x : IDisposable
        {
            public UInt32 dwSize;
            public IntPtr hrasconn;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;

            /// <summary>
            /// Empty Dispose: the struct owns no native memory. Any buffer it was marshalled into
            /// is freed by whoever allocated it.
            /// </summary>
            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Here the device type comes before the device name, as in the other connection
        /// layouts. Swapping them would shift every later offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct ConnectionInfoNt4 : IDisposable
        {
            public UInt32 dwSize;
            public IntPtr hrasconn;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPhoneBook;
            public UInt32 dwSubEntry;

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Adds szPhoneBook, dwSubEntry and guidEntry after the device fields. Its dwSize is larger
        /// than the NT4 layout's.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct ConnectionInfo2000 : IDisposable
        {
            /// <summary>
            /// Set to sizeof(RASCONN). Set by the caller
            /// </summary>
            public UInt32 dwSize;

            /// <summary>
            /// Unique connection handle
            /// </summary>
            public IntPtr hrasconn;

            /// <summary>
            /// Name of entry in the phone book
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;

            /// <summary>
            /// Device type for the connection
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;

            /// <summary>
            /// Device name for the connection
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPhoneBook;
            public UInt32 dwSubEntry;
            public Guid guidEntry;

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Fifteen UInt32 values with no strings, so this size does not depend on CharSet.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct ConnectionStatistics2
        {
            public UInt32 dwSize;
            public UInt32 dwBytesXmited;
            public UInt32 dwBytesRcved;
            public UInt32 dwFramesXmited;
            public UInt32 dwFramesRcved;
            public UInt32 dwCrcErr;
            public UInt32 dwTimeoutErr;
            public UInt32 dwAlignmentErr;
            public UInt32 dwHardwareOverrunErr;
            public UInt32 dwFramingErr;
            public UInt32 dwBufferOverrunErr;
            public UInt32 dwCompressionRatioIn;
            public UInt32 dwCompressionRatioOut;
            public UInt32 dwBps;
            public UInt32 dwConnectDuration;
        }

        /// <summary>
        /// Extends the 2000 layout with session id, flags and luid. luid is an IntPtr, so this
        /// layout's size also changes with process bitness.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct ConnectionInfoXp : IDisposable
        {
            public UInt32 dwSize;
            public IntPtr hrasconn;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPhoneBook;
            public UInt32 dwSubEntry;
            public Guid guidEntry;
            public UInt32 dwSessionId;
            public UInt32 dwFlags;
            public IntPtr luid;

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Shorter status layout without a phone number. It is selected on non-NT platforms.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct ConnectionStatus9x
        {
            public UInt32 dwSize;
            public UInt32 rasConnState;
            public UInt32 dwError;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;
        }

        /// <summary>
        /// Same as the shorter status layout, plus a 129-character phone number at the end.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct ConnectionStatusNt
        {
            public UInt32 dwSize;
            public UInt32 rasConnState;
            public UInt32 dwError;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szPhoneNumber;
        }

        /// <summary>
        /// Same prefix as PppIpInfo, followed by the option words. Only the extended layout exposes
        /// dwOptions and dwServerOptions.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct PppIpInfoExtended
        {
            /// <summary>
            /// Size of this structure. Set by the caller
            /// </summary>
            public UInt32 dwSize;

            /// <summary>
            /// Error reason
            /// </summary>
            public UInt32 dwError;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szIpAddress;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szServerIpAddress;

            public UInt32 dwOptions;
            public UInt32 dwServerOptions;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct DialParams9x
        {
            /// <summary>
            /// Set to sizeof(RASDIALPARAMS). Set by the caller
            /// </summary>
            public UInt32 dwSize;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szPhoneNumber;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szCalbackNumber;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szUserName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szPassword;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szDomain;
        }

        /// <summary>
        /// Struct describing a RAS capable device
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct DeviceInfo
        {
            /// <summary>
            /// Set to sizeof(RASDEVINFO). Set by the caller
            /// </summary>
            public UInt32 dwSize;

            /// <summary>
            /// MAX_DEVICE_TYPE
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;

            /// <summary>
            /// MAX_DEVICE_NAME
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;
        }

        /// <summary>
        /// Matches DialParams9x up to szDomain, then adds the sub-entry index and the callback id.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct DialParamsNt : IDisposable
        {
            public UInt32 dwSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szPhoneNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szCalbackNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szUserName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szPassword;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szDomain;
            public UInt32 dwSubEntry;
            public IntPtr dwCallbackId;

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Entry-name record used by enumeration on non-NT platforms. An enumeration buffer holds
        /// an array of these with no gaps.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        protected internal struct EntryNameOnly
        {
            public UInt32 dwSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
        }

        /// <summary>
        /// Entry-name record used on NT-family platforms. The path buffer is 261 characters, one
        /// more than the 260 used in the entry layouts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        protected internal struct EntryNameWithPath
        {
            public UInt32 dwSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
            public UInt32 dwFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
            public string szPhonebookPath;
        }

        /// <summary>
        /// Note that szDeviceName here is 33 characters and the script and autodial buffers are
        /// 261. The offsets of every following field differ from EntryProperties95 because of this.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        protected internal struct EntryPropertiesWin98
        {
            /// <summary>
            /// Size of this structure
            /// </summary>
            public UInt32 dwSize;

            /// <summary>
            /// Option bit flags. Contains a bitwise OR of values from RASEO_*
            /// </summary>
            public UInt32 dwfOptions;

            /// <summary>
            /// Country code. Defaults to your TAPI location info
            /// </summary>
            public UInt32 dwCountryID;

            /// <summary>
            /// Country code to use. On Win9X defaults to TAPI info
            /// </summary>
            public UInt32 dwCountryCode;

            /// <summary>
            /// Area code to use. On Win9X defaults to TAPI info
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szAreaCode;

            /// <summary>
            /// Local phone number
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szLocalPhoneNumber;

            /// <summary>
            /// Offset of the alternate phone numbers
            /// </summary>
            public UInt32 dwAlternateOffset;

            /// <summary>
            /// PPP only. IP address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddr;

            /// <summary>
            /// PPP only. Primary DNS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrDns;

            /// <summary>
            /// PPP only. Secondary DNS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrDnsAlt;

            /// <summary>
            /// PPP only. Primary WINS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrWins;

            /// <summary>
            /// PPP only. Secondary WINS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrWinsAlt;

            /// <summary>
            /// Frame Size. On Win9X defaults to 1006
            /// </summary>
            public UInt32 dwFrameSize;

            /// <summary>
            /// Network protocols to negotiate. Any combination of RASNP_* values is valid
            /// </summary>
            public UInt32 dwfNetProtocols;

            /// <summary>
            /// Framing protocol
            /// </summary>
            public UInt32 dwFramingProtocols;

            /// <summary>
            /// Pathname of RAS authentication script. If a string does exist it has a '.scp'-extension.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
            public string szScript;

            /// <summary>
            /// Pathname of the DLL that implements your autodial mapping callback. This member
            /// is ignored by the RAS connection manager unless autodial has been enabled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
            public string szAutoDialDLL;

            /// <summary>
            /// Optional name of the entry point of the autodial mapping function
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
            public string szAutoDialFunc;

            /// <summary>
            /// NULL terminated TAPI device type string
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;

            /// <summary>
            /// NULL terminated TAPI device name
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string szDeviceName;

            /// <summary>
            /// X.25 PAD type
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string szX25PadType;

            /// <summary>
            /// NULL terminated X.25 X.121 address
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25Address;

            /// <summary>
            /// NULL terminated X.25 facilities to request
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25Facilities;

            /// <summary>
            /// NULL terminated X.25 user data
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25UserData;

            /// <summary>
            /// Available channels. Default to 1
            /// </summary>
            public UInt32 dwChannels;

            /// <summary>
            /// Reserved value. Set to 0
            /// </summary>
            public UInt32 dwReserved1;

            /// <summary>
            /// Reserved value. Set to 0
            /// </summary>
            public UInt32 dwReserved2;
        }

        /// <summary>
        /// Base entry layout. EntryPropertiesNt4, EntryProperties2000 and EntryPropertiesXp repeat
        /// these fields in this order and append their own.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        protected internal struct EntryProperties95
        {
            public UInt32 dwSize;
            public UInt32 dwfOptions;
            public UInt32 dwCountryID;
            public UInt32 dwCountryCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szAreaCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szLocalPhoneNumber;
            public UInt32 dwAlternateOffset;
            public IpAddressBytes ipaddr;
            public IpAddressBytes ipaddrDns;
            public IpAddressBytes ipaddrDnsAlt;
            public IpAddressBytes ipaddrWins;
            public IpAddressBytes ipaddrWinsAlt;
            public UInt32 dwFrameSize;
            public UInt32 dwfNetProtocols;
            public UInt32 dwFramingProtocol;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szScript;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szAutoDialDLL;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szAutoDialFunc;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string szX25PadType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25Address;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25Facilities;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25UserData;
            public UInt32 dwChannels;
            public UInt32 dwReserved1;
            public UInt32 dwReserved2;
        }

        /// <summary>
        /// Appends the sub-entry, dial-mode and bandwidth/idle fields to the base layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        protected internal struct EntryPropertiesNt4
        {
            public UInt32 dwSize;
            public UInt32 dwfOptions;
            public UInt32 dwCountryID;
            public UInt32 dwCountryCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szAreaCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szLocalPhoneNumber;
            public UInt32 dwAlternateOffset;
            public IpAddressBytes ipaddr;
            public IpAddressBytes ipaddrDns;
            public IpAddressBytes ipaddrDnsAlt;
            public IpAddressBytes ipaddrWins;
            public IpAddressBytes ipaddrWinsAlt;
            public UInt32 dwFrameSize;
            public UInt32 dwfNetProtocols;
            public UInt32 dwFramingProtocol;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szScript;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szAutoDialDLL;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szAutoDialFunc;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string szX25PadType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25Address;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25Facilities;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25UserData;
            public UInt32 dwChannels;
            public UInt32 dwReserved1;
            public UInt32 dwReserved2;
            public UInt32 dwSubEntries;
            public UInt32 dwDialMode;
            public UInt32 dwDialExtraPercent;
            public UInt32 dwDialExtraSampleSeconds;
            public UInt32 dwHangUpExtraPercent;
            public UInt32 dwHangUpExtraSampleSeconds;
            public UInt32 dwIdleDisconnectSeconds;
        }

        /// <summary>
        /// Appends type, encryption, auth key, GUID, custom dial DLL and VPN strategy to the NT4
        /// layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        protected internal struct EntryProperties2000
        {
            /// <summary>
            /// Size of this structure
            /// </summary>
            public UInt32 dwSize;

            /// <summary>
            /// Option bit flags. Contains a bitwise OR of values from RASEO_*
            /// </summary>
            public UInt32 dwfOptions;

            /// <summary>
            /// Country code. Defaults to your TAPI location info
            /// </summary>
            public UInt32 dwCountryID;

            /// <summary>
            /// Country code to use. On Win9X defaults to TAPI info
            /// </summary>
            public UInt32 dwCountryCode;

            /// <summary>
            /// Area code to use. On Win9X defaults to TAPI info
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szAreaCode;

            /// <summary>
            /// Local phone number
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szLocalPhoneNumber;

            /// <summary>
            /// Offset of the alternate phone numbers
            /// </summary>
            public UInt32 dwAlternateOffset;

            /// <summary>
            /// PPP only. IP address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddr;

            /// <summary>
            /// PPP only. Primary DNS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrDns;

            /// <summary>
            /// PPP only. Secondary DNS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrDnsAlt;

            /// <summary>
            /// PPP only. Primary WINS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrWins;

            /// <summary>
            /// PPP only. Secondary WINS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrWinsAlt;

            /// <summary>
            /// Frame Size. On Win9X defaults to 1006
            /// </summary>
            public UInt32 dwFrameSize;

            /// <summary>
            /// Network protocols to negotiate. Any combination of RASNP_* values is valid
            /// </summary>
            public UInt32 dwfNetProtocols;

            /// <summary>
            /// Framing protocol
            /// </summary>
            public UInt32 dwFramingProtocol;

            /// <summary>
            /// Pathname of RAS authentication script. If a string does exist it has a '.scp'-extension.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szScript;

            /// <summary>
            /// Pathname of the DLL that implements your autodial mapping callback. This member
            /// is ignored by the RAS connection manager unless autodial has been enabled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szAutoDialDLL;

            /// <summary>
            /// Optional name of the entry point of the autodial mapping function
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szAutoDialFunc;

            /// <summary>
            /// NULL terminated TAPI device type string
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;

            /// <summary>
            /// NULL terminated TAPI device name
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;

            /// <summary>
            /// X.25 PAD type
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string szX25PadType;

            /// <summary>
            /// NULL terminated X.25 X.121 address
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25Address;

            /// <summary>
            /// NULL terminated X.25 facilities to request
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25Facilities;

            /// <summary>
            /// NULL terminated X.25 user data
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25UserData;

            /// <summary>
            /// Available channels. Default to 1
            /// </summary>
            public UInt32 dwChannels;

            /// <summary>
            /// Reserved value. Set to 0
            /// </summary>
            public UInt32 dwReserved1;

            /// <summary>
            /// Reserved value. Set to 0
            /// </summary>
            public UInt32 dwReserved2;

            public UInt32 dwSubEntries;

            public UInt32 dwDialMode;

            /// <summary>
            /// Dial Extra Percent
            /// </summary>
            public UInt32 dwDialExtraPercent;

            /// <summary>
            /// Dial Extra Sample Seconds
            /// </summary>
            public UInt32 dwDialExtraSampleSeconds;

            /// <summary>
            /// Hang Up Extra Percent
            /// </summary>
            public UInt32 dwHangUpExtraPercent;

            /// <summary>
            /// Hang Up Extra Sample Seconds
            /// </summary>
            public UInt32 dwHangUpExtraSampleSeconds;

            /// <summary>
            /// Idle Disconnect Seconds
            /// </summary>
            public UInt32 dwIdleDisconnectSeconds;

            /// <summary>
            /// Entry type
            /// (was Reserved3)
            /// </summary>
            public UInt32 dwType;

            /// <summary>
            /// Encryption Type
            /// </summary>
            public UInt32 dwEncryptionType;

            /// <summary>
            /// Custom Authentication Key
            /// </summary>
            public UInt32 dwCustomAuthKey;

            /// <summary>
            /// Entry's unique ID
            /// </summary>
            public Guid guidId;

            /// <summary>
            /// Custom dial DLL path
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szCustomDialDll;

            /// <summary>
            /// VPN Type Hint
            /// </summary>
            public UInt32 dwVpnStrategy;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        protected internal struct EntryPropertiesXp
        {
            /// <summary>
            /// Size of this structure
            /// </summary>
            public UInt32 dwSize;

            /// <summary>
            /// Option bit flags. Contains a bitwise OR of values from RASEO_*
            /// </summary>
            public UInt32 dwfOptions;

            /// <summary>
            /// Country code. Defaults to your TAPI location info
            /// </summary>
            public UInt32 dwCountryID;

            /// <summary>
            /// Country code to use. On Win9X defaults to TAPI info
            /// </summary>
            public UInt32 dwCountryCode;

            /// <summary>
            /// Area code to use. On Win9X defaults to TAPI info
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szAreaCode;

            /// <summary>
            /// Local phone number
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szLocalPhoneNumber;

            /// <summary>
            /// Offset of the alternate phone numbers
            /// </summary>
            public UInt32 dwAlternateOffset;

            /// <summary>
            /// PPP only. IP address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddr;

            /// <summary>
            /// PPP only. Primary DNS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrDns;

            /// <summary>
            /// PPP only. Secondary DNS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrDnsAlt;

            /// <summary>
            /// PPP only. Primary WINS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrWins;

            /// <summary>
            /// PPP only. Secondary WINS address. On Win9X defaults to 0 
            /// </summary>
            public IpAddressBytes ipaddrWinsAlt;

            /// <summary>
            /// Frame Size. On Win9X defaults to 1006
            /// </summary>
            public UInt32 dwFrameSize;

            /// <summary>
            /// Network protocols to negotiate. Any combination of RASNP_* values is valid
            /// </summary>
            public UInt32 dwfNetProtocols;

            /// <summary>
            /// Framing protocol
            /// </summary>
            public UInt32 dwFramingProtocol;

            /// <summary>
            /// Pathname of RAS authentication script. If a string does exist it has a '.scp'-extension.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szScript;

            /// <summary>
            /// Pathname of the DLL that implements your autodial mapping callback. This member
            /// is ignored by the RAS connection manager unless autodial has been enabled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szAutoDialDLL;

            /// <summary>
            /// Optional name of the entry point of the autodial mapping function
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szAutoDialFunc;

            /// <summary>
            /// NULL terminated TAPI device type string
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;

            /// <summary>
            /// NULL terminated TAPI device name
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;

            /// <summary>
            /// X.25 PAD type
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string szX25PadType;

            /// <summary>
            /// NULL terminated X.25 X.121 address
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25Address;

            /// <summary>
            /// NULL terminated X.25 facilities to request
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25Facilities;

            /// <summary>
            /// NULL terminated X.25 user data
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)]
            public string szX25UserData;

            /// <summary>
            /// Available channels. Default to 1
            /// </summary>
            public UInt32 dwChannels;

            /// <summary>
            /// Reserved value. Set to 0
            /// </summary>
            public UInt32 dwReserved1;

            /// <summary>
            /// Reserved value. Set to 0
            /// </summary>
            public UInt32 dwReserved2;

            public UInt32 dwSubEntries;

            public UInt32 dwDialMode;

            /// <summary>
            /// Dial Extra Percent
            /// </summary>
            public UInt32 dwDialExtraPercent;

            /// <summary>
            /// Dial Extra Sample Seconds
            /// </summary>
            public UInt32 dwDialExtraSampleSeconds;

            /// <summary>
            /// Hang Up Extra Percent
            /// </summary>
            public UInt32 dwHangUpExtraPercent;

            /// <summary>
            /// Hang Up Extra Sample Seconds
            /// </summary>
            public UInt32 dwHangUpExtraSampleSeconds;

            /// <summary>
            /// Idle Disconnect Seconds
            /// </summary>
            public UInt32 dwIdleDisconnectSeconds;

            /// <summary>
            /// Entry type
            /// (was Reserved3)
            /// </summary>
            public UInt32 dwType;

            /// <summary>
            /// Encryption Type
            /// </summary>
            public UInt32 dwEncryptionType;

            /// <summary>
            /// Custom Authentication Key
            /// </summary>
            public UInt32 dwCustomAuthKey;

            /// <summary>
            /// Entry's unique ID
            /// </summary>
            public Guid guidId;

            /// <summary>
            /// Custom dial DLL path
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szCustomDialDll;

            /// <summary>
            /// VPN Type Hint
            /// </summary>
            public UInt32 dwVpnStrategy;

            /// <summary>
            /// From here on the fields exist only in the XP layout. They must stay last so the
            /// shared prefix keeps its offsets.
            /// </summary>
            public UInt32 dwfOptions2;
            public UInt32 dwfOptions3;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szDnsSuffix;

            public UInt32 dwTcpWindowSize;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPrerequisitePbk;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szPrerequisiteEntry;

            public UInt32 dwRedialCount;
            public UInt32 dwRedialPause;
        }

        #endregion
        #region Method

        /// <summary>
        /// All imports use CharSet.Auto, so the same string and struct marshalling width applies to
        /// arguments and to the structures. The struct definitions must keep CharSet.Auto as well,
        /// or sizes and offsets will disagree with the called export.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasValidateEntryName(string phoneBookName, string entryName);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasDeleteEntry(string phoneBookName, string entryName);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasRenameEntry(string phoneBookName, string oldEntryName,
                                                             string newEntryName);

        /// <summary>
        /// Callers pass the buffer size in bytes through rasEntryNameSize. On return it holds the
        /// size rasapi32 used or needs, and entriesCount holds the number of entries.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasEnumEntries(string reserved, string phoneBookName,
                                                             IntPtr rasEntryNamePtr, ref uint rasEntryNameSize,
                                                             ref uint entriesCount);

        /// <summary>
        /// rasEntryInfoSize is in and out. It carries the size of the buffer at rasEntryPtr, and
        /// the buffer must begin with a dwSize matching one of the entry layouts.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasGetEntryProperties(string phoneBookName, string entryName,
                                                                    IntPtr rasEntryPtr, ref uint rasEntryInfoSize,
                                                                    ref byte deviceInfo, ref uint deviceInfoSize);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasSetEntryProperties(string phoneBookName, string entryName,
                                                                    IntPtr rasEntryPtr, uint rasEntryInfoSize,
                                                                    ref byte deviceInfo, uint deviceInfoSize);

        /// <summary>
        /// lpcb is the buffer size in bytes and lpcDevices receives the device count. The first
        /// element must have its dwSize set before the call.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasEnumDevices(IntPtr lpRasDevInfo, ref uint lpcb, ref uint lpcDevices);

        /// <summary>
        /// If lpvNotifier is a managed delegate, the caller must keep a reference to it for as long
        /// as notifications can arrive. Otherwise the garbage collector can reclaim it while native
        /// code still calls into it.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasDial(IntPtr lpRasDialExtensions, string lpszPhonebook,
                                                      IntPtr lpszDialParams, uint dwNotifierType,
                                                      Delegate lpvNotifier,
                                                      ref IntPtr lphRasConn);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasHangUp(IntPtr hRasConn);

        /// <summary>
        /// The buffer must hold an array of one connection layout, with dwSize of the first element
        /// set. lpcb and lpcConnections come back with the byte size and count.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasEnumConnections(IntPtr lprasconn, ref uint lpcb, ref uint lpcConnections);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasGetConnectionStatistics(IntPtr hRasConn, IntPtr lpStatistics);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasGetConnectStatus(IntPtr hRasConn, IntPtr lpRasConnStatus);

        /// <summary>
        /// cBufSize is the length of the buffer at lpszErrorString. It is not a count of returned
        /// characters.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasGetErrorString(uint uErrorValue, IntPtr lpszErrorString, int cBufSize);

        /// <summary>
        /// rasprojection selects which structure rasapi32 writes to lpprojection. The buffer must
        /// be the matching layout, for example the one from CreatePppIpInfo for RASP_PppIp, with
        /// lpcb holding its size.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasGetProjectionInfo(IntPtr hRasConn, ProjectionType rasprojection, IntPtr lpprojection,
                                                                   ref uint lpcb);

        /// <summary>
        /// credentials points to unmanaged memory holding a CredentialsInfo with dwSize set. The
        /// fields filled on return are the ones flagged in dwMask.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasGetCredentials(string phoneBookName, string entryName, IntPtr credentials);

        /// <summary>
        /// clearCredentials is marshalled as a single byte. Nonzero asks for the flagged
        /// credentials to be cleared instead of stored.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        protected internal static extern RasApiBase.RasErrorCode RasSetCredentials(string phoneBookName, string entryName, IntPtr credentials, byte clearCredentials);

        /// <summary>
        /// Reflection setter for the boxed structures the Create* factories return.
        /// FieldInfo.SetValue on a boxed struct changes the box itself, not a copy. The box is
        /// written back through the ref parameter so the caller's reference holds the changed
        /// value. An unknown memberName leaves the entry unchanged without any error, so a misspelt
        /// field name fails silently.
        /// </summary>
        internal static void SetFieldValue(ref ValueType entry, string memberName, object valueToSet)
        {
            // The work is done on a local reference to the same box. The box is reassigned to
            // entry only after a successful SetValue, so a missing field never replaces the
            // caller's reference.
            ValueType oEntry = entry;

            FieldInfo fieldInfo = oEntry.GetType().GetField(memberName);

            if (fieldInfo != null)
            {
                // valueToSet must already have the field's exact type, for example uint for dwSize
                // or string for szEntryName. Reflection does no numeric widening here and throws
                // ArgumentException on a mismatch.
                fieldInfo.SetValue(oEntry, valueToSet);
                entry = oEntry;
            }
        }

        /// <summary>
        /// Reads a field by name from any of the layouts, so callers need not know which
        /// version-specific struct they hold. Returns null when the field does not exist on that
        /// layout, for example dwSubEntry on ConnectionInfo9x. Callers must handle null before
        /// unboxing.
        /// </summary>
        internal static object GetFieldValue(ValueType valueType, string memberName)
        {
            FieldInfo fieldInfo = valueType.GetType().GetField(memberName);
            object returnValue = null;

            if (fieldInfo != null)
            {
                // The result is a boxed copy of the field. Changing it does not change valueType.
                returnValue = fieldInfo.GetValue(valueType);
            }

            return returnValue;
        }

        /// <summary>
        /// Picks the projection layout that the running system accepts. The extended layout is used
        /// on Windows ME and on Windows 2000 and later. Every other platform gets the shorter
        /// layout. dwSize tells rasapi32 which of the two it was given, so it must match the struct
        /// actually passed.
        /// </summary>
        internal static ValueType CreatePppIpInfo()
        {
            ValueType pppIpInfo = null;

            if ((PlatformInfo.IsWinME) || (PlatformInfo.IsWin2000OrAbove))
            {
                PppIpInfoExtended pppIpInfoW = new PppIpInfoExtended();

                // Marshal.SizeOf gives the unmanaged size under the current CharSet. Here that is
                // two UInt32s, two 16-character strings and two more UInt32s. Under Unicode that
                // is 4+4+32+32+4+4 = 80 bytes.
                pppIpInfoW.dwSize = (uint) Marshal.SizeOf(pppIpInfoW);
                pppIpInfo = pppIpInfoW;
            }
            else
            {
                PppIpInfo pppIpInfoA = new PppIpInfo();

                // Under Unicode this is 4+4+32+32 = 72 bytes. Under ANSI it is 4+4+16+16 = 40
                // bytes.
                pppIpInfoA.dwSize = (uint) Marshal.SizeOf(pppIpInfoA);
                pppIpInfo = pppIpInfoA;
            }

            return pppIpInfo;
        }

        /// <summary>
        /// On NT-family systems the entry-name record carries flags and a phone-book path, so the
        /// larger layout is required there. Other platforms get the name-only layout.
        /// </summary>
        internal static ValueType CreateEntryName()
        {
            ValueType rasEntryName = null;

            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                EntryNameWithPath rasEntryNameW = new EntryNameWithPath();

                // This must be set before the struct is copied into the enumeration buffer.
                // rasapi32 reads dwSize from the first element to decide which layout the caller
                // expects.
                rasEntryNameW.dwSize = (uint) Marshal.SizeOf(rasEntryNameW);
                rasEntryName = rasEntryNameW;
            }
            else
            {
                EntryNameOnly rasEntryNameA = new EntryNameOnly();

                // Name-only layout: 4 bytes plus 257 characters, rounded up to a multiple of 4.
                // Under ANSI that is 261 rounded to 264 bytes. Under Unicode it is 518 rounded to
                // 520 bytes.
                rasEntryNameA.dwSize = (uint) Marshal.SizeOf(rasEntryNameA);
                rasEntryName = rasEntryNameA;
            }

            return rasEntryName;
        }

        /// <summary>
        /// A single device-info layout is used on every platform. Only dwSize is filled in; the
        /// strings stay null until the structure is read back from native memory.
        /// </summary>
        internal static ValueType CreateDeviceInfo()
        {
            ValueType rasDeviceInfo = null;
            DeviceInfo rasDeviceInfoW = new DeviceInfo();

            // Under Unicode: 4 + 17*2 + 129*2 = 296 bytes, already a multiple of 4.
            rasDeviceInfoW.dwSize = (uint)Marshal.SizeOf(rasDeviceInfoW);
            rasDeviceInfo = rasDeviceInfoW;

            return rasDeviceInfo;
        }

        /// <summary>
        /// A single statistics layout of fifteen UInt32 values is used, so dwSize is always 15*4 =
        /// 60 bytes, independent of CharSet.
        /// </summary>
        internal static ValueType CreateConnectionStatistics()
        {
            ValueType rasStatistics = null;

            ConnectionStatistics2 rasStatisticsW = new ConnectionStatistics2();

            rasStatisticsW.dwSize = (uint) Marshal.SizeOf(rasStatisticsW);
            rasStatistics = rasStatisticsW;

            return rasStatistics;
        }

        /// <summary>
        /// Dial parameters differ between NT-family and other systems. Only the NT layout has
        /// dwSubEntry and dwCallbackId after the domain.
        /// </summary>
        internal static ValueType CreateDialParams()
        {
            ValueType rasDialParams = null;

            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                DialParamsNt rasDialParamsW = new DialParamsNt();

                // dwCallbackId is an IntPtr, so this size differs between 32-bit and 64-bit
                // processes as well as between ANSI and Unicode.
                rasDialParamsW.dwSize = (uint) Marshal.SizeOf(rasDialParamsW);
                rasDialParams = rasDialParamsW;
            }
            else
            {
                DialParams9x rasDialParamsA = new DialParams9x();

                rasDialParamsA.dwSize = (uint) Marshal.SizeOf(rasDialParamsA);
                rasDialParams = rasDialParamsA;
            }

            return rasDialParams;
        }

        /// <summary>
        /// Only the NT-family status layout has szPhoneNumber at the end. dwSize must match
        /// whichever layout is marshalled into lpRasConnStatus.
        /// </summary>
        internal static ValueType CreateConnectionStatus()
        {
            ValueType rasConnStatus = null;

            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                ConnectionStatusNt rasConnStatusW = new ConnectionStatusNt();

                rasConnStatusW.dwSize = (uint) Marshal.SizeOf(rasConnStatusW);
                rasConnStatus = rasConnStatusW;
            }
            else
            {
                ConnectionStatus9x rasConnStatusA = new ConnectionStatus9x();

                rasConnStatusA.dwSize = (uint) Marshal.SizeOf(rasConnStatusA);
                rasConnStatus = rasConnStatusA;
            }

            return rasConnStatus;
        }

        /// <summary>
        /// Chooses one of four connection layouts from the platform checks, tested in order from
        /// oldest to newest. When none of the checks match, the method returns null and callers
        /// must test for it.
        /// </summary>
        internal static ValueType CreateConnectionInfo()
        {
            ValueType rasConn = null;

            if (PlatformInfo.IsWin9x)
            {
                ConnectionInfo9x structure = new ConnectionInfo9x();

                // dwSize set here is the per-element size. Enumeration buffers are this size times
                // the number of connections, so each element of an array needs its own dwSize.
                structure.dwSize = (uint) Marshal.SizeOf(structure);
                rasConn = structure;
            }
            else if (PlatformInfo.IsWinNT4)
            {
                ConnectionInfoNt4 structure = new ConnectionInfoNt4();

                structure.dwSize = (uint) Marshal.SizeOf(structure);
                rasConn = structure;
            }
            else if (PlatformInfo.IsWin2000)
            {
                ConnectionInfo2000 structure = new ConnectionInfo2000();

                structure.dwSize = (uint) Marshal.SizeOf(structure);
                rasConn = structure;
            }
            else if (PlatformInfo.IsWinXPOrAbove)
            {
                ConnectionInfoXp structure = new ConnectionInfoXp();

                structure.dwSize = (uint) Marshal.SizeOf(structure);
                rasConn = structure;
            }

            return rasConn;
        }

        /// <summary>
        /// Chooses the entry-property layout by platform, from oldest to newest. Returns null when
        /// no check matches. Each later layout appends fields to the previous one, and rasapi32
        /// tells them apart only by dwSize.
        /// </summary>
        internal static ValueType CreateEntryProperties()
        {
            ValueType rasEntry = null;

            if (PlatformInfo.IsWin95)
            {
                EntryProperties95 entryStruct = new EntryProperties95();

                // Marshal.SizeOf counts the ByValTStr buffers in characters times the CharSet
                // width. The entry layouts are therefore much larger under Unicode than under
                // ANSI.
                entryStruct.dwSize = (uint) Marshal.SizeOf(entryStruct);
                rasEntry = entryStruct;
            }
            else if (PlatformInfo.IsWin9x)
            {
                EntryPropertiesWin98 entryStruct = new EntryPropertiesWin98();

                entryStruct.dwSize = (uint) Marshal.SizeOf(entryStruct);
                rasEntry = entryStruct;
            }
            else if (PlatformInfo.IsWinNT4)
            {
                EntryPropertiesNt4 entryStruct = new EntryPropertiesNt4();

                entryStruct.dwSize = (uint) Marshal.SizeOf(entryStruct);
                rasEntry = entryStruct;
            }
            else if (PlatformInfo.IsWin2000)
            {
                EntryProperties2000 entryStruct = new EntryProperties2000();

                entryStruct.dwSize = (uint) Marshal.SizeOf(entryStruct);
                rasEntry = entryStruct;
            }
            else if (PlatformInfo.IsWinXPOrAbove)
            {
                EntryPropertiesXp entryStruct = new EntryPropertiesXp();

                // The XP layout holds everything in the 2000 layout plus the trailing options, DNS
                // suffix, TCP window, prerequisite and redial fields.
                entryStruct.dwSize = (uint) Marshal.SizeOf(entryStruct);
                rasEntry = entryStruct;
            }

            return rasEntry;
        }

        /// <summary>
        /// Credentials use one layout on all platforms. dwMask stays 0 here; a caller must set the
        /// mask bits for the fields it wants read or written.
        /// </summary>
        internal static ValueType CreateCredentials()
        {
            ValueType rasCredentials = null;

            CredentialsInfo structure = new CredentialsInfo();

            structure.dwSize = (uint) Marshal.SizeOf(structure);
            rasCredentials = structure;

            return rasCredentials;
        }

        #endregion
    }
}
