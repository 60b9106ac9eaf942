/*
 * Defines the abstract TapiBase, which holds only nested enumerations of numeric codes and one
 * callback delegate, with no fields or methods. LineBase derives from it. Its abstract members
 * return TapiError and use OwnershipMode, MediaMode, BearerMode and PhoneFeature. Most enums here
 * use uint as their base type. Those marked [Flags] give each member its own bit, so values
 * combine with bitwise OR and are tested with AND. Only the numeric values matter to callers, so
 * changing an explicit value, or reordering an enum with implicit values, changes what a raw
 * number means.
 */
using System;

namespace App.Contacts.Phone 
{	
	#region Enum Classes

	/// <summary>
	/// Being abstract, TapiBase cannot be instantiated. With no access modifier it is internal, so
	/// its public nested types are reachable only inside this assembly. Derived classes such as
	/// LineBase can name these types without the TapiBase prefix.
	/// </summary>
	abstract class TapiBase 
	{
        #region Enumeration Fields

        /// <summary>
        /// Members have no explicit values, so they number from 0 in declaration order:
        /// LineAddressstate is 0, LineCallinfo is 1 and PhoneRemove is 26. Inserting or moving a
        /// member shifts every value after it. The base type here is int, unlike the uint enums
        /// that follow.
        /// </summary>
        public enum TapiEventType
		{
			LineAddressstate,
			LineCallinfo,
			LineCallstate,
			LineClose,
			LineDevspecific,
			LineDevspecificfeature,
			LineGatherdigits,
			LineGenerate,
			LineLinedevstate,
			LineMonitordigits,
			LineMonitormedia,
			LineMonitortone,
			LineReply,
			LineRequest,
			PhoneButton,
			PhoneClose,
			PhoneDevspecific,
			PhoneReply,
			PhoneState,
			LineCreate,
			PhoneCreate,
			LineAgentspecific,
			LineAgentstatus,
			LineAppnewcall,
			LineProxyrequest,
			LineRemove,
			PhoneRemove
		}
		
		/// <summary>
		/// Without a [Flags] attribute, a value of 3 prints as "3" rather than as both names.
		/// </summary>
		public enum AddressIdType : uint
		{
			Addressid = 1,
			Dialableaddr = 2
		}
		
		/// <summary>
		/// Each member is a distinct bit, so several statuses fit in one uint: Inusezero | Numcalls
		/// is 4 + 32 = 36, and (value &amp; DeviceStatusFlags.Numcalls) != 0 tests for one of them.
		/// No member is 0, so an empty set prints as "0".
		/// </summary>
		[Flags]
		public enum DeviceStatusFlags : uint
		{
			Other = 1,
			Devspecific = 2,
			Inusezero = 4,
			Inuseone = 8,
			Inusemany = 16,
			Numcalls = 32,
			Forward = 64,
			Terminals = 128,
			Capschange = 256
		}
		
		/// <summary>
		/// Bits run from Forward (1) up to Forwarddnd (8192), fourteen in all, so any mix of these
		/// features fits in the low 14 bits.
		/// </summary>
		[Flags]
		public enum LineFeature : uint
		{
			Forward = 1,
			Makecall = 2,
			Pickup = 4,
			Setmediacontrol = 8,
			Setterminal = 16,
			Setupconf = 32,
			Uncompletecall = 64,
			Unpark = 128,
			Pickupheld = 256,
			Pickupgroup = 512,
			Pickupdirect = 1024,
			Pickupwaiting = 2048,
			Forwardfwd = 4096,
			Forwarddnd = 8192
		}
		
		/// <summary>
		/// The 32 members fill every bit of a uint, from Accept at bit 0 to Setcalldata at bit 31
		/// (2147483648, or 0x80000000). That top value exceeds int.MaxValue, so the base type has
		/// to stay uint.
		/// </summary>
		[Flags]
		public enum CallOperation : uint
		{
			Accept = 1,
			Addtoconf = 2,
			Answer = 4,
			Blindtransfer = 8,
			Completecall = 16,
			Completetransf = 32,
			Dial = 64,
			Drop = 128,
			Gatherdigits = 256,
			Generatedigits = 512,
			Generatetone = 1024,
			Hold = 2048,
			Monitordigits = 4096,
			Monitormedia = 8192,
			Monitortones = 16384,
			Park = 32768,
			Prepareaddconf = 65536,
			Redirect = 131072,
			Removefromconf = 262144,
			Securecall = 524288,
			Senduseruser = 1048576,
			Setcallparams = 2097152,
			Setmediacontrol = 4194304,
			Setterminal = 8388608,
			Setupconf = 16777216,
			Setuptransfer = 33554432,
			Swaphold = 67108864,
			Unhold = 134217728,
			Releaseuseruserinfo = 268435456,
			Settreatment = 536870912,
			Setqos = 1073741824,
			Setcalldata = 2147483648
		}
		
		[Flags]
		public enum CallConfigFlags : uint
		{
			Noholdconference = 1,
			Onesteptransfer = 2,
			Complcampon = 4,
			Complcallback = 8,
			Complintrude = 16,
			Complmessage = 32,
			Transfernorm = 64,
			Transferconf = 128,
			Parkdirect = 256,
			Parknondirect = 512
		}
		
		/// <summary>
		/// The 31 members occupy bits 0 to 30, with Calldata (1073741824) the highest, so bit 31
		/// has no name here.
		/// </summary>
		[Flags]
		public enum CallInfoField : uint
		{
			Other = 1,
			Devspecific = 2,
			Bearermode = 4,
			Rate = 8,
			Mediamode = 16,
			Appspecific = 32,
			Callid = 64,
			Relatedcallid = 128,
			Origin = 256,
			Reason = 512,
			Completionid = 1024,
			Numownerincr = 2048,
			Numownerdecr = 4096,
			Nummonitors = 8192,
			Trunk = 16384,
			Callerid = 32768,
			Calledid = 65536,
			Connectedid = 131072,
			Redirectionid = 262144,
			Redirectingid = 524288,
			Display = 1048576,
			Useruserinfo = 2097152,
			Highlevelcomp = 4194304,
			Lowlevelcomp = 8388608,
			Charginginfo = 16777216,
			Terminal = 33554432,
			Dialparams = 67108864,
			Monitormodes = 134217728,
			Treatment = 268435456,
			Qos = 536870912,
			Calldata = 1073741824
		}
		
		/// <summary>
		/// This enum has no [Flags] attribute, although its values are powers of two, and no member
		/// equals 8. A combined value such as Outbound | External (5) is still legal, but ToString
		/// prints "5" instead of member names.
		/// </summary>
		public enum CallOrigin : uint
		{
			Outbound = 1,
			Internal = 2,
			External = 4,
			Unknown = 16,
			Unavail = 32,
			Conference = 64,
			Inbound = 128
		}
		
		[Flags]
		public enum CallPrivacyFlags : uint
		{
			Secure = 1,
			Idle = 2,
			Blockid = 4,
			Origoffhook = 8,
			Destoffhook = 16,
			Noholdconference = 32,
			Predictivedial = 64,
			Onesteptransfer = 128
		}
		
		[Flags]
		public enum CallerIdStatus : uint
		{
			Blocked = 1,
			Outofarea = 2,
			Name = 4,
			Address = 8,
			Partial = 16,
			Unknown = 32,
			Unavail = 64
		}
		
		/// <summary>
		/// LineBase.Open takes this type as its priv parameter. The bits are 1, 2 and 4, and none
		/// of them is zero.
		/// </summary>
		[Flags]
		public enum OwnershipMode : uint
		{
			None = 1,
			Monitor = 2,
			Owner = 4
		}
		
		[Flags]
		public enum CallReason : uint
		{
			Direct = 1,
			Fwdbusy = 2,
			Fwdnoanswer = 4,
			Fwduncond = 8,
			Pickup = 16,
			Unpark = 32,
			Redirect = 64,
			Callcompletion = 128,
			Transfer = 256,
			Reminder = 512,
			Unknown = 1024,
			Unavail = 2048,
			Intrude = 4096,
			Parked = 8192,
			Campedon = 16384,
			Routerequest = 32768
		}
		
		/// <summary>
		/// Line (1) is declared after Address (2). Because the values are explicit, declaration
		/// order does not affect them, and Enum.GetValues returns them sorted by value with Line
		/// first.
		/// </summary>
		[Flags]
		public enum ReplyIdKind : uint
		{
			Address = 2,
			Line = 1,
			Call = 4,
			DeviceId = 8,
			CallId = 16
		}
		
		/// <summary>
		/// Each state is a single bit, so one mask can cover several states: Connected | Onhold is
		/// 256 + 1024 = 1280, and (state &amp; mask) != 0 matches either.
		/// </summary>
		[Flags]
		public enum CallState : uint
		{
			Idle = 1,
			Offering = 2,
			Accepted = 4,
			Dialtone = 8,
			Dialing = 16,
			Ringback = 32,
			Busy = 64,
			Specialinfo = 128,
			Connected = 256,
			Proceeding = 512,
			Onhold = 1024,
			Conferenced = 2048,
			Onholdpendconf = 4096,
			Onholdpendtransfer = 8192,
			Disconnected = 16384,
			Unknown = 32768
		}
		
		/// <summary>
		/// The values run 1 to 4 in sequence rather than as bits, so compare them with equality.
		/// ORing them produces a different member: Silence | Ringback equals Busy (3).
		/// </summary>
		public enum ToneKind : uint
		{
			Silence = 1,
			Ringback = 2,
			Busy = 3,
			Music = 4
		}
		
		/// <summary>
		/// These member names are in upper case, unlike the rest of the file. The values 1 and 2
		/// are still what a caller passes or compares.
		/// </summary>
		public enum DeviceVisibility : uint
		{
			PREDEFINED = 1,
			HIDDEN = 2
		}
		
		[Flags]
		public enum CallActivity : uint
		{
			Active = 1,
			Inactive = 2,
			Activeheld = 4,
			Inactiveheld = 8,
			Confirmed = 16
		}
		
		[Flags]
		public enum ConferenceFeature : uint
		{
			Crossaddrconf = 1,
			Highlevcomp = 2,
			Lowlevcomp = 4,
			Mediacontrol = 8,
			Multipleaddr = 16,
			Closedrop = 32,
			Dialbilling = 64,
			Dialquiet = 128,
			Dialdialtone = 256
		}
		
		[Flags]
		public enum ProviderChangeFlags : uint
		{
			Other = 1,
			Ringing = 2,
			Connected = 4,
			Disconnected = 8,
			Msgwaiton = 16,
			Msgwaitoff = 32,
			Inservice = 64,
			Outofservice = 128,
			Maintenance = 256,
			Open = 512,
			Close = 1024,
			Numcalls = 2048,
			Numcompletions = 4096,
			Terminals = 8192,
			Roammode = 16384,
			Battery = 32768,
			Signal = 65536,
			Devspecific = 131072,
			Reinit = 262144,
			Lock = 524288,
			Capschange = 1048576,
			Configchange = 2097152,
			Translatechange = 4194304,
			Complcancel = 8388608,
			Removed = 16777216
		}
		
		[Flags]
		public enum AddressStatus : uint
		{
			Connected = 1,
			Msgwait = 2,
			Inservice = 4,
			Locked = 8
		}
		
		[Flags]
		public enum CallTypeFlags : uint
		{
			Normal = 1,
			Special = 2,
			Internal = 4,
			External = 8,
			Unknown = 16,
			Unavail = 32
		}
		
		[Flags]
		public enum CallDisconnectReason : uint
		{
			Normal = 1,
			Unknown = 2,
			Reject = 4,
			Pickup = 8,
			Forwarded = 16,
			Busy = 32,
			Noanswer = 64,
			Badaddress = 128,
			Unreachable = 256,
			Congestion = 512,
			Incompatible = 1024,
			Unavail = 2048,
			Nodialtone = 4096,
			Numberchanged = 8192,
			Outoforder = 16384,
			Tempfailure = 32768,
			Qosunavail = 65536,
			Blocked = 131072,
			Donotdisturb = 262144,
			Cancelled = 524288
		}
		
		public enum DigitMode : uint
		{
			Pulse = 1,
			Dtmf = 2,
			Dtmfend = 4
		}
		
		/// <summary>
		/// LineBase.Features returns this type. Linefeature_Devspecific holds bit 0, and the
		/// remaining members take increasing bits up to Forwarddnd (256).
		/// </summary>
		[Flags]
		public enum PhoneFeature : uint
		{
			Linefeature_Devspecific = 1,
			Devspecificfeat = 2,
			Forward = 4,
			Makecall = 8,
			Setmediacontrol = 16,
			Setterminal = 32,
			Setdevstatus = 64,
			Forwardfwd = 128,
			Forwarddnd = 256
		}
		
		/// <summary>
		/// Ok is 0. Every nonzero member sets the top bit 0x80000000 plus a small code, so a
		/// success check compares against Ok. Cast to int, an error becomes negative: Allocated
		/// (0x80000001) is -2147483647. No member has 0x80000004 or 0x80000031. For those raw
		/// codes, Enum.IsDefined returns false and ToString prints the number.
		/// </summary>
		public enum TapiError : uint
		{
			Ok = 0,
			Allocated = 0x80000001,
			Baddeviceid = 0x80000002,
			Bearermodeunavail = 0x80000003,
			Callunavail = 0x80000005,
			Completionoverrun = 0x80000006,
			Conferencefull = 0x80000007,
			Dialbilling = 0x80000008,
			Dialdialtone = 0x80000009,
			Dialprompt = 0x8000000A,
			Dialquiet = 0x8000000B,
			Incompatibleapiversion = 0x8000000C,
			Incompatibleextversion = 0x8000000D,
			Inifilecorrupt = 0x8000000E,
			Inuse = 0x8000000F,
			Invaladdress = 0x80000010,
			Invaladdressid = 0x80000011,
			Invaladdressmode = 0x80000012,
			Invaladdressstate = 0x80000013,
			Invalapphandle = 0x80000014,
			Invalappname = 0x80000015,
			Invalbearermode = 0x80000016,
			Invalcallcomplmode = 0x80000017,
			Invalcallhandle = 0x80000018,
			Invalcallparams = 0x80000019,
			Invalcallprivilege = 0x8000001A,
			Invalcallselect = 0x8000001B,
			Invalcallstate = 0x8000001C,
			Invalcallstatelist = 0x8000001D,
			Invalcard = 0x8000001E,
			Invalcompletionid = 0x8000001F,
			Invalconfcallhandle = 0x80000020,
			Invalconsultcallhandle = 0x80000021,
			Invalcountrycode = 0x80000022,
			Invaldeviceclass = 0x80000023,
			Invaldevicehandle = 0x80000024,
			Invaldialparams = 0x80000025,
			Invaldigitlist = 0x80000026,
			Invaldigitmode = 0x80000027,
			Invaldigits = 0x80000028,
			Invalextversion = 0x80000029,
			Invalgroupid = 0x8000002A,
			Invallinehandle = 0x8000002B,
			Invallinestate = 0x8000002C,
			Invallocation = 0x8000002D,
			Invalmedialist = 0x8000002E,
			Invalmediamode = 0x8000002F,
			Invalmessageid = 0x80000030,
			Invalparam = 0x80000032,
			Invalparkid = 0x80000033,
			Invalparkmode = 0x80000034,
			Invalpointer = 0x80000035,
			Invalprivselect = 0x80000036,
			Invalrate = 0x80000037,
			Invalrequestmode = 0x80000038,
			Invalterminalid = 0x80000039,
			Invalterminalmode = 0x8000003A,
			Invaltimeout = 0x8000003B,
			Invaltone = 0x8000003C,
			Invaltonelist = 0x8000003D,
			Invaltonemode = 0x8000003E,
			Invaltransfermode = 0x8000003F,
			Linemapperfailed = 0x80000040,
			Noconference = 0x80000041,
			Nodevice = 0x80000042,
			Nodriver = 0x80000043,
			Nomem = 0x80000044,
			Norequest = 0x80000045,
			Notowner = 0x80000046,
			Notregistered = 0x80000047,
			Operationfailed = 0x80000048,
			Operationunavail = 0x80000049,
			Rateunavail = 0x8000004A,
			Resourceunavail = 0x8000004B,
			Requestoverrun = 0x8000004C,
			Structuretoosmall = 0x8000004D,
			Targetnotfound = 0x8000004E,
			Targetself = 0x8000004F,
			Uninitialized = 0x80000050,
			Useruserinfotoobig = 0x80000051,
			Reinit = 0x80000052,
			Addressblocked = 0x80000053,
			Billingrejected = 0x80000054,
			Invalfeature = 0x80000055,
			Nomultipleinstance = 0x80000056,
			Invalagentid = 0x80000057,
			Invalagentgroup = 0x80000058,
            Invalpassword = 0x80000059,
			Invalagentstate = 0x8000005A,
			Invalagentactivity = 0x8000005B,
			Dialvoicedetect = 0x8000005C
		}
		
		/// <summary>
		/// These are sequential choices 1 to 3, not bits, so one value is picked rather than
		/// combined.
		/// </summary>
		public enum WaitMode : uint
		{
			Usehiddenwindow = 1,
			Useevent = 2,
			Usecompletionport = 3
		}
		
		/// <summary>
		/// The values are powers of two from 1 to 131072, but without [Flags] a combined value
		/// prints as a bare number instead of a list of names.
		/// </summary>
		public enum ForwardType : uint
		{
			Uncond = 1,
			Uncondinternal = 2,
			Uncondexternal = 4,
			Uncondspecific = 8,
			Busy = 16,
			Busyinternal = 32,
			Busyexternal = 64,
			Busyspecific = 128,
			Noansw = 256,
			Noanswinternal = 512,
			Noanswexternal = 1024,
			Noanswspecific = 2048,
			Busyna = 4096,
			Busynainternal = 8192,
			Busynaexternal = 16384,
			Busynaspecific = 32768,
			Unknown = 65536,
			Unavail = 131072
		}
		
		/// <summary>
		/// Bits start at 2, and no member has 1 or 0, so a mask built from these members never sets
		/// bit 0. For example, Interactivevoice | Datamodem is 4 + 16 = 20. LineBase.MediaModes and
		/// LineBase.Open both use this type.
		/// </summary>
		[Flags]
		public enum MediaMode : uint
		{
			Unknown = 2,
			Interactivevoice = 4,
			Automatedvoice = 8,
			Datamodem = 16,
			G3fax = 32,
			Tdd = 64,
			G4fax = 128,
			Digitaldata = 256,
			Teletex = 512,
			Videotex = 1024,
			Telex = 2048,
			Mixed = 4096,
			Adsi = 8192,
			Voiceview = 16384,
			Video = 32768
		}
		
		public enum ActivityState : uint
		{
			Active = 1,
			Inactive = 2
		}
		
		public enum AddressingMode : uint
		{
			Directed = 1,
			Nondirected = 2
		}
		
		[Flags]
		public enum CircuitStatus : uint
		{
			Nocircuit = 1,
			Custirreg = 2,
			Reorder = 4,
			Unknown = 8,
			Unavail = 16
		}
		
		[Flags]
		public enum PhoneDeviceFeature : uint
		{
			Buttons = 1,
			Lamps = 2,
			Display = 4,
			Ringer = 8,
			Hookswitch = 16,
			Mediatoline = 32,
			Mediafromline = 64,
			Mediabidirect = 128
		}
		
		public enum ToneMode : uint
		{
			Custom = 1,
			Ringback = 2,
			Busy = 4,
			Beep = 8,
			Billing = 16
		}
		
		[Flags]
		public enum LineOverrideFlags : uint
		{
			Cardoverride = 1,
			Cancelcallwaiting = 2,
			Forcelocal = 4,
			Forceld = 8
		}
		
		/// <summary>
		/// Both values are single high bits, 0x80000000 and 0x40000000, and the second one alone
		/// already exceeds what a signed 16-bit type could hold; together they require the uint
		/// base.
		/// </summary>
		public enum AddressType : uint
		{
			Singleaddress = 2147483648,
			Proxy = 1073741824
		}
		
		/// <summary>
		/// These are sequential values 1 to 3, compared by equality.
		/// </summary>
		public enum SelectionMode2 : uint
		{
			None = 1,
			Last = 2,
			Any = 3
		}
		
		[Flags]
		public enum TerminalKind : uint
		{
			Phone = 1,
			Headset = 2,
			Speaker = 4
		}
		
		public enum AddressSharingMode : uint
		{
			Private = 1,
			Sharedexcl = 2,
			Sharedconf = 4
		}
		
		public enum ConsultationMode : uint
		{
			Transfer = 1,
			Conference = 2
		}
		
		public enum TextEncoding : uint
		{
			Ascii = 1,
			Dbcs = 2,
			Unicode = 3,
			Binary = 4
		}
		
		[Flags]
		public enum DialingFlags : uint
		{
			Canonical = 1,
			International = 2,
			Longdistance = 4,
			Local = 8,
			Intolllist = 16,
			Notintolllist = 32,
			Dialbilling = 64,
			Dialquiet = 128,
			Dialdialtone = 256,
			Dialprompt = 512,
			Voicedetect = 1024,
			Notranslation = 2048
		}

		/// <summary>
		/// Although the enum is marked [Flags], None is 1 rather than 0. As a result None | Drop
		/// (3) is a representable combination, and "no action" is not the empty set.
		/// </summary>
		[Flags]
		public enum CallHoldAction : uint
        {
			None = 1,
			Drop = 2,
			Hold = 4
		}
		
		[Flags]
		public enum LineType : uint
		{
			Station = 1,
			Trunk = 2,
			Unknown = 4,
			Unavail = 8
		}

		[Flags]
		public enum LineAddressFeature : uint
		{
			Fwdnumrings = 1,
			Pickupgroupid = 2,
			Secure = 4,
			Blockiddefault = 8,
			Blockidoverride = 16,
			Dialed = 32,
			Origoffhook = 64,
			Destoffhook = 128,
			Fwdconsult = 256,
			Setupconfnull = 512,
			Autoreconnect = 1024,
			Completionid = 2048,
			Transferheld = 4096,
			Transfermake = 8192,
			Conferenceheld = 16384,
			Conferencemake = 32768,
			Partialdial = 65536,
			Fwdstatusvalid = 131072,
			Fwdintextaddr = 262144,
			Fwdbusynaaddr = 524288,
			Accepttoalert = 1048576,
			Confdrop = 2097152,
			Pickupcallwait = 4194304,
			Predictivedialer = 8388608,
			Queue = 16777216,
			Routepoint = 33554432,
			Holdmakesnew = 67108864,
			Nointernalcalls = 134217728,
			Noexternalcalls = 268435456,
			Setcallingid = 536870912
		}
		
		[Flags]
		public enum BridgeMode : uint
		{
			Private = 1,
			Bridgedexcl = 2,
			Bridgednew = 4,
			Bridgedshared = 8,
			Monitored = 16
		}

		/// <summary>
		/// LineBase.BearerModes returns this type. A device reporting both voice and data gives
		/// Voice | Data = 1 + 8 = 9.
		/// </summary>
		[Flags]
		public enum BearerMode : uint
		{
			Voice = 1,
			Speech = 2,
			Multiuse = 4,
			Data = 8,
			Altspeechdata = 16,
			Noncallsignaling = 32,
			Passthrough = 64,
			Restricteddata = 128
		}
		
		[Flags]
		public enum NoAnswerKind : uint
		{
			Busy = 1,
			Noanswer = 2
		}
			
		#endregion

        #region Delegates

        /// <summary>
        /// All six parameters are plain uint values with no type information. Turning one into a
        /// named value needs a cast to an enum above: (CallState)256 gives CallState.Connected, and
        /// (TapiEventType)2 gives LineCallstate.
        /// </summary>
        public delegate void LineCallback(	uint dwDevice, 
											uint dwMessage,
											uint dwInstance,
											uint dwParam1,
											uint dwParam2,
											uint dwParam3);

        #endregion
    }
	#endregion
}
