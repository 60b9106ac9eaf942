using System;

namespace CountedFields 
{
	///<summary>(U) Base for TAPI line wrappers.</summary>
	abstract class LineBase :  global::App.Contacts.Phone.TapiBase 
	{		
		/// <summary>
		/// Abstract TAPI line contract. Every operation returns a TapiError, where Ok (0) means
		/// success.
		/// </summary>
		abstract public global::App.Contacts.Phone.TapiBase.TapiError ReadDeviceCaps();

		/// <summary>
		/// deviceIdInfo is an out parameter, so an implementation must assign it on every path,
		/// failure included.
		/// </summary>
		abstract public global::App.Contacts.Phone.TapiBase.TapiError GetDeviceId(uint address, IntPtr callHandle, string deviceClass, out string deviceIdInfo);

		abstract public global::App.Contacts.Phone.TapiBase.TapiError NegotiateExtVersion();

		abstract public global::App.Contacts.Phone.TapiBase.TapiError NegotiateApiVersion();

		abstract public global::App.Contacts.Phone.TapiBase.TapiError Open(global::App.Contacts.Phone.TapiBase.OwnershipMode priv, global::App.Contacts.Phone.TapiBase.MediaMode mode);

		abstract public global::App.Contacts.Phone.TapiBase.TapiError Close();
		
		abstract public global::App.Contacts.Phone.TapiBase.TapiError ShowConfigDialog(IntPtr owner);

		abstract public bool SupportsVoice();
		
		abstract public bool SupportsData();
		
		/// <summary>
		/// Returns int, unlike the TapiError results of the other operations. callHandle is an out
		/// parameter that must be assigned.
		/// </summary>
		abstract public int MakeCall(string dialNumber, out IntPtr callHandle);

		///<summary>
		/// (U) A permanent identifier that TAPI assigns to a line device.
		///</summary>
		abstract public uint PermanentLineId{get;}

		abstract public string ProviderInfo{get;}

		abstract public string SwitchInfo{get;}

		///<summary>
		/// (U) Gets the name of the line.
		///</summary>
		abstract public string LineName{get;}

		///<summary>
		/// (U) Indicates the number of addresses on the device.
		///</summary>
		abstract public uint NumAddresses{get;}

		///<summary>
		/// (U) Bearer modes supported by the device.
		///</summary>
		abstract public global::App.Contacts.Phone.TapiBase.BearerMode BearerModes{get;}

		abstract public uint MaxRate{get;}

		///<summary>
		/// (U) Media modes supported.
		///</summary>
		abstract public global::App.Contacts.Phone.TapiBase.MediaMode MediaModes{get;}

		abstract public global::App.Contacts.Phone.TapiBase.PhoneFeature Features{get;}

		abstract public IntPtr TapiApp{get;}

		abstract public uint TapiNegotiatedVer{get;}

		abstract public string DevSpecificField {get;}

		/// <summary>
		/// Settable by callers as well as by the line itself.
		/// </summary>
		abstract public bool LineValid {get; set;}
	}
}
