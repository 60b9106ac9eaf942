namespace App.Connectivity {
	using System;
	using System.Runtime.InteropServices;
	using System.Text;
	using App.Contacts.Phone;
	using App.Core;
	using App.Hotspots;
	using App.SyncAt;
	using CountedFields;
	using TapiError = App.Contacts.Phone.TapiBase.TapiError;
	using TextEncoding = App.Contacts.Phone.TapiBase.TextEncoding;
	using AddressIdType = App.Contacts.Phone.TapiBase.AddressIdType;
	using MediaMode = App.Contacts.Phone.TapiBase.MediaMode;
	using BearerMode = App.Contacts.Phone.TapiBase.BearerMode;
	using PhoneFeature = App.Contacts.Phone.TapiBase.PhoneFeature;
	using OwnershipMode = App.Contacts.Phone.TapiBase.OwnershipMode;
	using LineExtensionId = App.SyncAt.TapiNative.LineExtensionId;
	using LineExtendedParams = App.SyncAt.TapiNative.LineExtendedParams;
	using LineDeviceConfig = App.SyncAt.TapiNative.LineDeviceConfig;
	using LineCallParams = App.SyncAt.TapiNative.LineCallParams;

	//********************************************************************
	/// <summary>
	/// TapiLine.
	/// Wraps one TAPI line device: version negotiation, device capabilities,
	/// opening and closing the line.
	/// </summary>
	//********************************************************************
	class TapiLine : LineBase, IDisposable {

		#region Member Variable



		///******************************************************
		// Boolean indicating whether or not the line is valid
		//******************************************************/
		private bool				m_LineValid = true;

		private IntPtr				m_LineHandle;

		private WinTapiService		m_MyTapiService;

		private TextEncoding		m_StringFormat;

		private string				m_ProviderInfo;

		private string				m_SwitchInfo;

		private uint				m_PermanentLineId;

		private string				m_DevSpecificField;

		private uint				m_DeviceId;

		private uint				m_NegVersion;

		private bool				m_IsCompatible;

		private uint				m_ExtVersion;

		private LineExtensionId		m_ExtensionId;

		private string				m_LineName;

		private AddressIdType		m_LineState;

		private uint				m_NumAddresses;

		private uint				m_MaxRate;

		private MediaMode			m_MediaModes;

		private BearerMode			m_BearerModes;

		private PhoneFeature		m_Features;

		#endregion Member Variables

		#region CTOR
		//********************************************************************
		/// <summary>
		/// CTOR de base
		/// </summary>
		/// <param name="Tapi"></param>
		/// <param name="deviceId"></param>
		//********************************************************************
		public TapiLine(WinTapiService Tapi, uint deviceId)
		{
			// The line starts with no open handle, so Close does nothing until Open has
			// opened it.
			m_DeviceId		= deviceId;
			m_MyTapiService = Tapi;
			m_LineHandle	= IntPtr.Zero;
			m_LineValid		= true;
		}
		#endregion CTOR

		#region destructor
		/// <summary>
		/// Destructor
		/// </summary>
		~TapiLine()
		{
			// Closes the line when Dispose was not called.
			Close();
		}


		#region IDisposable Membres

		public void Dispose()
		{
			// Closes the line, then stops the finalizer.
			Close();
			m_LineHandle = IntPtr.Zero;
			GC.SuppressFinalize(this);
		}
		#endregion
		#endregion //destructor


		#region private method

		//****************************************************************************************
		/// Fill the member variable from a filled device capabilities struct
		/// This struct need to contains a buffer
		//****************************************************************************************
		private bool FillDevCapsStruct(LineExtendedParams devcaps, byte[] buffer)
		{
			//encode the string using the original string format
			try
			{
				Decoder newDecoder = null;
				Decoder atransDecoder = null;

				// The string format must be read before the decoder is built, because
				// ProviderInfo, SwitchInfo and LineName are all decoded with it.
				m_StringFormat = (TextEncoding)devcaps.Field11;

				//Retrieve the string encoding
				newDecoder = TapiTextHelper.CreateDecoder(m_StringFormat);
				// DevSpecificField is always decoded as ASCII, whatever string format the device
				// reports.
				atransDecoder = TapiTextHelper.CreateDecoder(TextEncoding.Ascii);
				// The decoded strings come from the managed copy of the native block, so buffer
				// must hold every byte ReadDeviceCaps received.
				m_ProviderInfo = TapiTextHelper.DecodeText(buffer, (int)devcaps.Field05, (int)devcaps.Field04, newDecoder);
				m_SwitchInfo = TapiTextHelper.DecodeText(buffer, (int)devcaps.Field07, (int)devcaps.Field06, newDecoder);

				//this is not a string member
				m_PermanentLineId = devcaps.Field08;
				m_LineName = TapiTextHelper.DecodeText(buffer, (int)devcaps.Field10, (int)devcaps.Field09, newDecoder);
				// The +8 and the ASCII decoder apply only to this field.
				m_DevSpecificField = TapiTextHelper.DecodeText(buffer, (int)devcaps.Field47 + 8, (int)devcaps.Field46, atransDecoder);

				// The numeric fields below are read straight from the structure and need no
				// buffer.
				m_LineState = (AddressIdType)devcaps.Field12;
				m_NumAddresses = devcaps.Field13;
				m_BearerModes = (BearerMode)devcaps.Field14;
				m_MaxRate = devcaps.Field15;
				m_MediaModes = (MediaMode)devcaps.Field16;
				m_Features = (PhoneFeature)devcaps.Field48;
				return true;
			}
			catch(Exception)
			{
				// Any decoding exception ends up here. Members assigned before the failure keep
				// their new values, and ReadDeviceCaps then marks the line invalid.
				if(TapiManager2.Logger != null)
					TapiManager2.Logger.Debug("FillDeviceCaps encounter errors in filling data from buffer");
				return false;
			}
		}

	
		//********************************************************************
		/// <summary>
		/// Decodes the device identifier returned by lineGetID
		/// </summary>
		/// <param name="devcaps"></param>
		/// <param name="buffer"></param>
		/// <returns></returns>
		//********************************************************************
		private string FillDeviceId(LineDeviceConfig devcaps, byte[] buffer)
		{
			//encode the string using the original string format
			try
			{
				Decoder newDecoder = null;

				// This overwrites the same m_StringFormat that FillDevCapsStruct sets, so it holds
				// whichever of the two ran last.
				m_StringFormat = (TextEncoding)devcaps.Field04;
				//Retrieve the string encoding
				newDecoder = TapiTextHelper.CreateDecoder(m_StringFormat);
				return TapiTextHelper.DecodeText(buffer, (int)devcaps.Field06, (int)devcaps.Field05, newDecoder);
			}
			catch(Exception)
			{
				if(TapiManager2.Logger != null)
					TapiManager2.Logger.Debug("GetDeviceId encounter errors in filling data from buffer");
				// A null return means decoding failed; GetDeviceId passes it through as
				// deviceInfo.
				return null;
			}
		}

		#endregion


		#region properties
		public override String ProviderInfo
		{
			get{ return m_ProviderInfo; }
		}

		public override String SwitchInfo
		{
			get{ return m_SwitchInfo; }
		}

		public override uint PermanentLineId
		{
			get{ return m_PermanentLineId;}
		}

		public override String LineName
		{
			get{ return m_LineName; }
		}

		public override uint NumAddresses
		{
			get{ return m_NumAddresses; }
		}

		public override BearerMode BearerModes
		{
			get{ return m_BearerModes; }
		}

		public override uint MaxRate
		{
			get{ return m_MaxRate; }
		}

		public override MediaMode MediaModes
		{
			get{ return m_MediaModes; }
		}

		public override PhoneFeature Features
		{
			get{ return m_Features; }
		}

		public override IntPtr TapiApp
		{
			get{ return m_MyTapiService.LineAppHandle;}
		}

		public override uint TapiNegotiatedVer
		{
			get{ return m_NegVersion; }
		}

		public override String DevSpecificField
		{
			get{ return m_DevSpecificField; }
		}

		/// <summary>
		/// Set to false when capability reading or decoding fails; the line object is still kept.
		/// </summary>
		public override bool LineValid
		{
			get{ return m_LineValid; }
			set{ m_LineValid = value; }
		}

		public uint DeviceId
		{
			get{ return m_DeviceId; }
		}

		public bool IsCompatible
		{
			get{ return m_IsCompatible; } 
		}

		#endregion

		#region public method

		//********************************************************************
		/// <summary>
		/// This function query the service provider for the highest API
		/// version number both TAPI and the provider accept for the line device.
		/// </summary>
		/// <returns></returns>
		//********************************************************************
		public override TapiError NegotiateApiVersion()
		{
			// Negotiation must succeed before ReadDeviceCaps or NegotiateExtVersion, since both pass
			// TapiNegotiatedVer.
			TapiError	Result = TapiError.Operationfailed;

			uint negversion;
			LineExtensionId extensionId;

			// The two constants are the lowest and highest API versions this code accepts.
			Result = TapiNative.lineNegotiateAPIVersion(TapiApp, m_DeviceId, 65539, 131074, out negversion, out extensionId);

			// On success the negotiated version and extension id are kept, and Open is
			// allowed to open the line.
			if(Result == 0)
			{
				m_NegVersion = negversion;
				m_ExtensionId = extensionId;
				m_IsCompatible = true;
			}
			else
			{
				// m_NegVersion keeps its previous value (zero on a fresh line), and Open
				// will refuse with Incompatibleapiversion.
				m_IsCompatible = false; //the TSP driver could not work with our API version
			}

			return Result;
		}

		//********************************************************************
		/// <summary>
		/// Negotiates the extension version supported by both TAPI and the
		/// service provider for the device.
		/// </summary>
		/// <returns></returns>
		//********************************************************************
		public override TapiError NegotiateExtVersion()
		{
			// The same constant is passed as both the low and the high extension version, so only
			// that one value can be agreed. Open passes m_ExtVersion to lineOpenW.
			TapiError	Result = TapiNative.lineNegotiateExtVersion(	TapiApp, 
				DeviceId, 
				TapiNegotiatedVer,	//Current TAPI version
				65537,
				65537,
				out m_ExtVersion);
			if(TapiManager2.Logger != null)
			{
				if(Result != 0)
				{
					TapiManager2.Logger.Error("lineNegotiateExtVersion returns: " + Result);
				}
			}
			return Result;
		}

		#region GetDeviceCaps variants
		//********************************************************************
		/// <summary>
		/// The lineGetDevCaps function queries a specified line device to
		/// determine its telephony capabilities. The returned information applies to
		/// the line device (that is, not to any specific address or call on the line
		/// device) and is valid for any application that has successfully negotiated
		/// an API version on the device.
		/// </summary>
		/// <returns></returns>
		public override TapiError ReadDeviceCaps()
		{
			// The native call fills a variable-sized block: a fixed structure followed by string
			// data. The loop retries with a larger block until everything fits.
			LineExtendedParams	mine = new LineExtendedParams();
			// With dwUsedSize equal to dwReturnedSize, the first pass asks for just the fixed
			// structure.
			int			dwTotalSize = 1;
			int			dwStringFormatSize = Marshal.SizeOf(mine);
			int			dwReturnedSize = dwStringFormatSize;
			int			dwUsedSize = dwStringFormatSize;	//includes devcaps and extended Devcaps
			bool		retry = true;
			IntPtr		memptr;
			byte[]		buffer = null;
			TapiError	Result = TapiError.Structuretoosmall;
			// The loop ends on success with nothing missing, or on any error other than
			// Structuretoosmall.
			while(retry)
			{
				//grow the block to the size requested by TAPI
				if(dwUsedSize - dwReturnedSize > 0)
				{
					// This sizes the next request from the byte count the previous call reported.
					// For example, with a 200-byte structure and 520 bytes reported, dwTotalSize
					// is 321 and Field01 becomes 520.
					dwTotalSize = dwUsedSize - dwStringFormatSize + 1;
				}
				else
				{
					dwTotalSize = 1;
				}

				// Field01 always equals dwUsedSize, which is the same count as the allocation
				// below. The +1 and -1 cancel out.
				mine.Field01 = (uint)(dwTotalSize + dwStringFormatSize - 1);
				// A fresh block is allocated on every pass, and each one is freed at the end of
				// the pass.
				memptr = Marshal.AllocHGlobal(dwUsedSize);
				Marshal.StructureToPtr(mine, memptr, false);
				Result = TapiNative.lineGetDevCapsW(TapiApp, DeviceId, TapiNegotiatedVer, 0, memptr);
				// mine is refreshed in place from the native block, so Field01 and Field02 hold
				// what TAPI wrote.
				Marshal.PtrToStructure(memptr, mine);

				dwReturnedSize = (int)mine.Field01;
				dwUsedSize = (int)mine.Field02;
				// A successful call can still report more bytes than were supplied. In that case
				// the strings are incomplete and the block has to grow.
				retry = ((Result == 0)&&(dwUsedSize > dwReturnedSize))||(Result == TapiError.Structuretoosmall);
				if(!retry)
				{
					//throw it in managed buffer
					buffer = new byte[dwReturnedSize];
					// The bytes must be copied before FreeHGlobal, because FillDevCapsStruct reads
					// the strings from this copy.
					Marshal.Copy(memptr, buffer, 0, dwReturnedSize);
				}
				Marshal.FreeHGlobal(memptr);
			}

			if(TapiManager2.Logger != null)
			{
				if(Result != 0)
				{
					TapiManager2.Logger.Error("lineGetDeviceCaps returns: " + Result);
				}
			}

			// Decoding is only attempted on success, and a decoding failure marks the line
			// invalid. The error code returned stays Ok.
			if((Result == 0)&&!FillDevCapsStruct(mine, buffer))
			{
				LineValid = false;
			}
			// This releases what the capability structure allocated itself; buffer is managed and
			// needs no release.
			mine.Dispose();	//remove all extra structures allocated in DevCaps structure
			return Result;
		}

		//********************************************************************
		/// <summary>
		/// The lineGetID function returns a device identifier for the
		/// specified device class associated with the line, address or call.
		/// </summary>
		/// <returns></returns>
		public override TapiError GetDeviceId(uint address, IntPtr callHandle, string deviceClass, out string deviceInfo)
		{
			LineDeviceConfig	mine = new LineDeviceConfig();
			int			dwTotalSize = 1;
			int			dwStringFormatSize = Marshal.SizeOf(mine);
			IntPtr		memptr;
			int			dwReturnedSize = dwStringFormatSize;
			int			dwUsedSize = dwStringFormatSize;
			bool		retry = true;
			byte[]		buffer = null;
			// deviceInfo stays null unless the call succeeds and decoding works.
			deviceInfo = null;
			TapiError	Result = TapiError.Structuretoosmall;
			while(retry)
			{
				//grow the block to the size requested by TAPI
				if(dwUsedSize - dwReturnedSize > 0)
				{
					dwTotalSize = dwUsedSize - dwStringFormatSize + 1;
				}
				else
				{
					dwTotalSize = 1;
				}

				// This uses the same grow-and-retry sizing as ReadDeviceCaps.
				mine.Field01 = (uint)(dwTotalSize + dwStringFormatSize - 1);
				memptr = Marshal.AllocHGlobal(dwUsedSize);
				Marshal.StructureToPtr(mine, memptr, false);
				// This takes m_LineHandle, which is set by Open.
				Result = TapiNative.lineGetID(m_LineHandle, address, callHandle, 2, memptr, deviceClass);
				Marshal.PtrToStructure(memptr, mine);
				dwReturnedSize = (int)mine.Field01;
				dwUsedSize = (int)mine.Field02;
				retry = ((Result == 0)&&(dwUsedSize > dwReturnedSize))||(Result == TapiError.Structuretoosmall);
				if(!retry)
				{
					//throw it in managed buffer
					buffer = new byte[dwReturnedSize];
					Marshal.Copy(memptr, buffer, 0, dwReturnedSize);
				}
				Marshal.FreeHGlobal(memptr);
			}

			if(TapiManager2.Logger != null)
			{
				if(Result != 0)
				{
					TapiManager2.Logger.Error("lineGetID returns: " + Result);
				}
			}

			// deviceInfo is decoded only when the call succeeded.
			if(Result == 0)
			{
				deviceInfo = FillDeviceId(mine, buffer);
			}
			return Result;
		}

		#endregion //GetDeviceCaps variants
		//********************************************************************
		/// <summary>
		/// Opens the line device and returns a handle to the open line.
		/// The line is opened with the privilege and media mode given.
		/// </summary>
		/// <returns>0 if successfull</returns>
		//********************************************************************
		public override TapiError Open(OwnershipMode priv, MediaMode mode)
		{
			TapiError	Result = TapiError.Operationfailed;

			// Checks run in this order, and the first one that fails decides the error. Every
			// requested media bit must appear in MediaModes from the capabilities; an empty mode
			// passes this test.
			if(priv == OwnershipMode.None)
				Result = TapiError.Invalcallprivilege;
			else if(!IsCompatible)
				Result = TapiError.Incompatibleapiversion;
			else if((this.MediaModes & mode) != mode)
				Result = TapiError.Invalmediamode;
			else
			{
				LineCallParams InitHdlr = new LineCallParams();
				// The line handle is written straight into m_LineHandle, which Close and
				// GetDeviceId use later.
				Result = TapiNative.lineOpenW(TapiApp, DeviceId, out m_LineHandle, TapiNegotiatedVer, m_ExtVersion, m_MyTapiService.CallBack, priv, mode, InitHdlr);
			}

			return Result;
		}
		//********************************************************************
		/// <summary>
		/// Closes an open line device. All calls are abandoned on
		/// the line.
		/// </summary>
		/// <returns></returns>
		//********************************************************************
		public override TapiError Close()
		{
			TapiError	Result = TapiError.Ok;

			// A zero handle means the line was never opened, and that counts as Ok.
			if(m_LineHandle != IntPtr.Zero)
				Result = TapiNative.lineClose(m_LineHandle);
			
			return Result;
		}

		/// <summary>
		/// This always returns Operationunavail, and the ref arguments are left untouched.
		/// </summary>
		public TapiError TranslateDialNumber(TapiLine Line, string DialNumber, ref ValueType dllTapiLineTranslateOutput, ref byte[] totalbuffer)
		{
			return TapiError.Operationunavail;
		}

		//********************************************************************
		/// <summary>
		/// Create a phonecall (not supported)
		/// </summary>
		/// <param name="dialNumber"></param>
		/// <param name="callHandle"></param>
		/// <returns></returns>
		public override int MakeCall(string dialNumber, out IntPtr callHandle)
		{
			// This always fails: it returns -1 with a zero call handle.
			callHandle = IntPtr.Zero;
			return -1;
		}

		//********************************************************************
		/// <summary>
		/// This function displays a modal dialog to allow the user to configure
		/// line device parameters that are specific to the service provider on the
		/// specified line device.
		/// </summary>
		/// <param name="owner"></param>
		/// <returns></returns>
		//********************************************************************
		public override TapiError ShowConfigDialog(IntPtr owner)
		{
			// The device class is passed as an empty string.
			TapiError	Result = TapiNative.lineConfigDialogW(DeviceId, owner, string.Empty);
			if(TapiManager2.Logger != null)
			{
				if(Result != 0)
				{
					TapiManager2.Logger.Error("lineConfigDialog returns: " + Result);
				}
			}
			return Result;
		}


		//********************************************************************
		/// <summary>
		/// Will determine if a line supports voice calls
		/// </summary>
		/// <returns></returns>
		//********************************************************************
		public override bool SupportsVoice()
		{
			// True only when the voice bearer, interactive voice media and make-call feature are
			// all present. All three come from ReadDeviceCaps, so the answer is false before
			// capabilities are read.
			if(	((BearerModes & BearerMode.Voice) != 0)		&&
				((MediaModes & MediaMode.Interactivevoice) != 0)	&&
				((Features & PhoneFeature.Makecall) != 0))
			{
				return true;
			}
			return false;
		}

		//********************************************************************
		/// <summary>
		/// Will determine if a line supports data.
		/// </summary>
		/// <returns></returns>
		//********************************************************************
		public override bool SupportsData()
		{
			// True when the capabilities list the data modem media mode.
			if((MediaModes & MediaMode.Datamodem) != 0)
			{
				return true;
			}
			return false;
		}


		#endregion

	}
}
