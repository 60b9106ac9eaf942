using System;

namespace App.SyncAt
{	
	/// <summary>
	/// A call.
	/// </summary>
	public interface ICall
	{
		/// <summary>
		/// Gets call identifier (used to denote each call when more than one exists)
		/// </summary>
		int CallId
		{
			get;
		}
		/// <summary>
		/// Call status.
		/// </summary>
		App.Contacts.CallState Status
		{
			get;
		}
		/// <summary>
		/// Gets the direction that this call was originated.
		/// </summary>
		App.Contacts.Phone.SmsDirection Direction
		{
			get;
		}
		/// <summary>
		/// Gets call mode.
		/// </summary>
		CiscoVpn.TransferMode Mode
		{
			get;
		}
		/// <summary>
		/// Gets call type.
		/// </summary>
		App.Contacts2.PhoneNumberType Type
		{
			get;
		}
		/// <summary>
		/// Gets call multi party state.
		/// </summary>
		bool IsMultiParty
		{
			get;
		}

		string Number { get; set; }
	}

	/// <summary>
	/// Defines the nework mode source to register on.
	/// </summary>
	public enum NetworkModePreference
	{
		/// <summary>
		/// Current setting in device.
		/// </summary>
		Automatic = 0,
		/// <summary>
		/// WCDMA mode.
		/// </summary>
		WCDMAOnly,
		/// <summary>
		/// GSM mode.
		/// </summary>
		GSMOnly,
		/// <summary>
		/// Unknown mode.
		/// </summary>
		Unknown
	}
	/// <summary>
	/// Defines the sample format returned by this driver.
	/// </summary>
	public enum AudioFormat
	{
		/// <summary>
		/// These numbers match the WAVE format tags, 1 for integer PCM and 3 for IEEE float.
		/// </summary>
		Pcm = 1,
		Float = 3,
	}


	/// <summary>
	/// The type of VPN client.
	/// </summary>
	public enum VpnClientType
	{
		/// <summary>
		/// The Cisco VPN client.
		/// </summary>			
		CiscoVpnClient = 0,
		RASVpnClient = 1,
		ThirdPartyVpnClient = 2,
		/// <summary>
		/// None takes 3 from declaration order.
		/// </summary>
		None
	}


	public delegate void StatusChangedHandler();

	/// <summary>
	/// SMS status in +CMGR.
	/// </summary>
	public enum MessageStatus
	{
		/// <summary>
		/// Received unread.
		/// </summary>
		Unread,
		/// <summary>
		/// Received read.
		/// </summary>
		Read,
		/// <summary>
		/// Sent unsent.
		/// </summary>
		Unsent,
		/// <summary>
		/// Sent sent.
		/// </summary>
		Sent,
		All,
		Authent,
	}

	/// <summary>
	/// ME error codes in +CME ERROR.
	/// </summary>
	public enum ModemErrorCode
	{
		/// <summary>
		/// PhoneFailure and Unknown are both 999, so ToString and Enum.GetName may return either
		/// name for that value. Compare numbers, not names.
		/// </summary>
		PhoneFailure = 999,
		NoConnectionToPhone = 1,//NO CONNECTION TO PHONE
		PhoneLinkReserved = 2,
		OperationNotAllowed = 3, //Operation not allowed
		OperationNotSupported = 4, //Operation not supported
		PH_SIM_PIN_Required = 5,
		PH_FSIM_PIN_Required = 6,
		PH_FSIM_PUK_Required = 7,
		SIM_NotInserted = 10,
		SIM_PIN_Required = 11,
		SIM_PUK_Required = 12,
		SIM_Failure = 13,
		SIM_Busy = 14,
		SIM_Wrong = 15,
		BadPassword = 16,
		SIM_PIN2_Required = 17,
		SIM_PUK2_Required = 18,
		MemoryFull = 20,
		InvalidIndex = 21,
		NotFound = 22,
		MemoryFailure = 23,
		TextTooLong = 24,
		InvalidCharsInString = 25,
		DialStringTooLong = 26,
		InvalidCharsInDialString = 27,
		NoNetworkService = 30,
		NetworkTimeout = 31,
		EmergencyCallOnly = 32,
		NetworkPersPIN_Req = 40,
		NetworkPersPUK_Req = 41,
		NetworkSubPersPIN_Req = 42,
		NetworkSubPersPUK_Req = 43,
		ServicePersPIN_Req = 44,
		ServicePersPUK_Req = 45,
		CorporatePersPIN_Req = 46,
		CorporatePersPUK_Req = 47,

		/// <summary>
		/// The codes from 300 to 512 are the +CMS ERROR (SMS) set, which overlaps in meaning with
		/// the +CME codes above. Operation_not_allowed (302) and OperationNotAllowed (3) are
		/// different values.
		/// </summary>
		Phone_failure = 300,
		SMS_service_of_phone_reserved = 301,
		Operation_not_allowed = 302,
		Operation_not_supported = 303,
		Invalid_PDU_mode_parameter = 304,
		Invalid_text_modevparameter = 305,
		SIM_not_inserted = 310,
		SIM_PIN_necessary = 311,
		PH_SIM_PIN_necessary = 312,
		SIM_failure = 313,
		SIM_busy = 314,
		SIM_wrong = 315,
		Memory_failure = 320,
		Invalid_memory_index = 321,
		Memory_full = 322,
		SMSC__address_unknown = 330,
		No_network_service = 331,
		Network_timeout = 332,
		Unknown_error = 500,
		Manufacturer_specific = 512,

		Unknown = 999,
	}
}
