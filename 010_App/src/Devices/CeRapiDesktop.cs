using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using App.Connectivity;
using App.Obex;
using Channels;
using App.Device;
using App.Contacts2;
using App.Storage;
using App.Ndis;
using App.Configuration;
using App.Modem;
using App.Contacts.Phone;
using App.Hotspots;
using App.Phonebook;
using ConnectionModel;
using CountedFields;
using DriveSwitching;


namespace Devices {
	/// <summary>Contain the main entry points to the CE RAPI library</summary>
	/// <remarks>
	/// You should be able to call RAPI functions after performing one of the following actions. 
	/// These actions determine whether you are connected to the device through a cradle, 
	/// indirectly connected to the device through an extended partnership, 
	/// or directly connected to the device using TCP - the default connection for Microsoft® Pocket PC 2003 or later. 
	/// The actions are as follows :
	/// <list type="bullet">
	///	    <item><description>Notifying RAPI that you are establishing a partnership between the desktop computer and the device.</description></item> 
	///     <item><description>Notifying RAPI that you are using an existing partnership to communicate between the computer and the device.</description></item> 
	///     <item><description>Notifying RAPI that you are using an existing extended partnership for communication. For more information, see ActiveSync Extended Partnerships.</description></item> 
	/// </list>
	/// Most applications call CeRapiInit as part of the initialization process, and most applications call CeRapiUninit as part of the termination process. 
	/// However, the behavior of these functions depends on the scenario, as follows :
	/// <para><list type="bullet">
	///     <item>
	///         <list type="bullet">
	///             <item><description>If no partnership exists between the device and the desktop computer, Windows Mobile-based device communication applications that use RAPI for communication, call CeRapiInit to start the ActiveSync connection process and then call CeRapiInit again to connect. 
	///             Once the device synchronizes with the desktop computer, RAPI notifies the application that the communication is complete. 
	///             </description></item>
	///         </list>
	///     </item>
	///     <item>
	///         <list type="bullet">
	///             <item><description>If a partnership exists between the device and the desktop computer and the ActiveSync communication manager is running, you must call CeRapiInit to connect. 
	///             Once the application has finished using RAPI, you must call CeRapiUninit to disconnect from RAPI. </description></item>
	///         </list>
	///     </item>
	///     <item>
	///         <list type="bullet">
	///             <item><description>If an extended partnership between Windows Mobile and a desktop computer exists, you do not need to call CeRapiInit or CeRapiUninit because the extended partner handles the RAPI connection process. 
	///             The CeRapiInit and CeRapiUninit functions increment and decrement the reference count, respectively - this ensures that RAPI governs the communication.</description></item>
	///         </list>
	///     </item>
	/// </list></para>
	/// </remarks>
	public class CeRapiDesktop {
		
		#region Private members
		private static AdviseService adviseService;
		/// <summary>
		/// Static and shared by all instances; only the advise callbacks change it.
		/// </summary>
		private static bool deviceConnected=false;
		
		protected App.Ndis.RapiDevice Device;
		private App.Contacts2.RemoteFileManager fileSystem;
		private Channels.RegistryHive registry;


		/// <summary>At class initialization, we advise to related microsoft stuff about environment changes</summary>
		static CeRapiDesktop() {
			// Advising is wired only once per process, and only when the advise service exists;
			// otherwise HasDeviceConnected stays false.
			if(CeRapiDesktop.IsAvailable) {
				adviseService=AdviseService.GetInstance();
				// The handler must be attached before BeAdvised is set so the first notifications
				// are not lost.
				adviseService.AdviseHandle += new AdviseService.AdviseHandler(OnAdvise); // Advise occured
				adviseService.BeAdvised=true; // Actually enable advising ...
			} else {
				adviseService=null;
			}
		}        
		/// <summary>Advice occured on ActiveSync state changed</summary>
		private static void OnAdvise(AdviseService.AdviseEventType adviseSubject, object argument) {
			switch (adviseSubject) {
				case AdviseService.AdviseEventType.Active:
					Log.LogInfo("Windows Mobile Rapi Desktop advise: " + adviseSubject.ToString()); // Device connection and ActiveSync wether were both up or getting up at prog start-up ...
					CeRapiDesktop.deviceConnected = true;
					break;
				case AdviseService.AdviseEventType.Disconnect:
				case AdviseService.AdviseEventType.Error:
				case AdviseService.AdviseEventType.Inactive:
				case AdviseService.AdviseEventType.Terminated:
					Log.LogInfo("Windows Mobile Rapi Desktop advise: " + adviseSubject.ToString());
					deviceConnected = false; 
					break;
				case AdviseService.AdviseEventType.Answer:
				case AdviseService.AdviseEventType.Listen:
					Log.LogInfo("Windows Mobile Rapi Desktop advise: " + adviseSubject.ToString());
					break;
				case AdviseService.AdviseEventType.IPChange:
					// An address change is taken as a live link, so the flag is set here too.
					deviceConnected = true;
					// The argument is unboxed as an int; any other payload type throws an
					// InvalidCastException.
					Log.LogInfo("Windows Mobile Rapi Desktop advise: " + adviseSubject.ToString() + " : " + new IpAddress((int)argument).ToString());
					break;
				default:
					// Unknown event types leave the connection flag as it was.
					Trace.Fail("Unrecgonized CeRapiDesktop.AdviseEventType!");
					break;
			}
		}
		#endregion Private members
		//
		//
		/// <summary>Constructor</summary>
		public CeRapiDesktop(App.Ndis.RapiDevice RapiDevice) {
			Device=RapiDevice;
			fileSystem=null;
			registry=null;
		}


		public int InvokeStream( string DLLPath, string FunctionName, ref DriveSwitching.IComStream pRAPIStream) {
			pRAPIStream = null;
			throw new FeatureNotImplementedException("Not implemented!");
		}


		/// <summary>Wrapper on a remote call to the RAPIInvoke function using the Wrapper methods declared in the RAPIAPIDefn. 
		/// This function wraps up the input parameters and then unwraps the output parameters. 
		/// This function makes the blocking call to CERAPIInvoke, and it is blocking only on the device end</summary>
		/// <param name="DLLPath">device-side path to the library that hosts the function.</param>
		/// <param name="FunctionName">Name of library-exported function.</param>
		/// <param name="InputData">Byte array of input data</param>
		/// <param name="OutputData">Byte array of function</param>
		/// <returns>Standard HRESULT-coded error value. Uses 32-bit integer format where bit 31 is the severity bit, bits 16 to 30 are reserved for Facility, and bits 0 to 15 are reserved for Code.</returns>
		public unsafe int Invoke(string DLLPath, string FunctionName, byte[] InputData, out byte[] OutputData) {
			
			int i=0;
			int cbInput=0;
			IntPtr pInput=IntPtr.Zero;
			// A null or empty input passes a zero pointer and zero length.
			if(InputData!=null && InputData.Length>0) {
				// This buffer is never freed here.
				pInput = Marshal.AllocHGlobal(InputData.Length); // auto release after the P/Invoke call task termination.
				cbInput = InputData.Length;
				Marshal.Copy(InputData, 0, pInput, InputData.Length);
			}

			int cbOutput=0;
			IntPtr pOutput=IntPtr.Zero;
			OutputData = null;

			if(Log.IsDebug) {
				Log.LogDebug(string.Format("CeRapiInvoke :> {0}:{1}", DLLPath, FunctionName));
			}

			if(Log.IsDebug) {
				Log.LogDebug(string.Format("                inputData[]={0}", new HexBuffer(InputData).ToString()));
			}

			// The device fills cbOutput and allocates pOutput; the desktop side must free it.
			int hr = RapiNativeMethods.CeRapiInvoke(
					DLLPath,
					FunctionName,
					cbInput, 
					pInput, 
					ref cbOutput, 
					out pOutput, 
					IntPtr.Zero, 
					0);

			// Output is copied to a managed array before the native buffer is freed, and only when
			// bytes came back; with zero bytes OutputData stays null.
			if(cbOutput > 0) {
				OutputData = new byte[cbOutput];
				for(i=0; i<cbOutput; i++) {	
					OutputData[i] = Marshal.ReadByte(pOutput, i);
				}
				Marshal.FreeHGlobal(pOutput);
			}

			if(Log.IsDebug) {
				Log.LogDebug(string.Format("                outputData[]={0}", new HexBuffer(OutputData).ToString()));
			}

			// A negative HRESULT has the severity bit set; the exception comes only after the
			// output was copied and freed, so the buffer does not leak.
			if(hr < 0) {
				System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(hr);
			}
			
			// Non-negative codes, warnings included, go back to the caller.
			return hr;
		}

		/// <summary>Gets the last extended RAPI error message for the calling thread.</summary>
		public static Win32ErrorInfo LastError { get { return new Win32ErrorInfo(); } }
		/// <summary>Identify very like if IRAPIDesktop is obsolete and thus would be unuseable</summary>
		public static bool IsAvailable { get { return AdviseService.IsAvailable; } }
		/// <summary>Identify whether a device is currently connected</summary>
		public static bool HasDeviceConnected { get { return CeRapiDesktop.deviceConnected; } }
		/// <summary>Connected devices</summary>
		public static List<App.Ndis.RapiDevice> ConnectedDevices { get { return AdviseService.ConnectedDevices; } }

		public App.Contacts2.RemoteFileManager FileSystem { get {
			// Created once on first use and tied to this device's session.
			if(fileSystem==null) { 
				fileSystem = new App.Contacts2.RemoteFileManager(this.Device.Session);
			}
			return fileSystem;
		} }
		public Channels.RegistryHive Registry { get {
			if(registry == null) { 
				registry = new Channels.RegistryHive(this.Device.Session);
			}
			return registry;
		} }



		/// <summary>Get device system informations.</summary>
		/// <param name="pSystemInfo">A managed refrence on a dummy CE_DEVICE_SYSTEM_INFO structure that will be filled by the call.</param>
		public void GetSystemInfo(out AdapterStatus pSystemInfo) {
			throw new FeatureNotImplementedException("CERapi.getDeviceSystemInfo must be implemented!");
		}
		/// <param name="versionInfo">Version of operating system information is returned in the specified OSVERSIONINFO structure.</param>
		public bool GetVersion(out OsVersionInfo versionInfo) {
			versionInfo = new OsVersionInfo();
			
            DataBlock nativeStruct = new DataBlock();
			// The size field must be set before the call so the native side knows which structure
			// layout to fill.
			nativeStruct.FirstWord = Marshal.SizeOf(nativeStruct) ;
			bool fOk = RapiNativeMethods.CeGetVersionEx(out nativeStruct);
			if(!fOk) {
				// On failure the caller gets zeroed version fields and false, not an exception.
				versionInfo.MajorVersion = 0;
				versionInfo.MinorVersion = 0;
				versionInfo.BuildNumber = 0;
				versionInfo.PlatformId = PlatformId.VER_PLATFORM_WIN32s;
				return false;
			}
			// Fields are mapped by position in the native block, so the order of the fields here
			// must match the native layout.
			versionInfo.MajorVersion = nativeStruct.SecondWord;
			versionInfo.MinorVersion = nativeStruct.ThirdWord;
			versionInfo.BuildNumber = nativeStruct.FourthWord;
			versionInfo.PlatformId = (PlatformId)nativeStruct.CharCount;
			return true;
		}
		/// <summary>Get device memory status informations.</summary>
		public void GetMemoryStatus(out NativeBlock memoryStatus) {
			memoryStatus = new NativeBlock();
			// The length field is set before the call so the native side can check the structure
			// size.
			memoryStatus.firstLowBlock = (uint)Marshal.SizeOf(memoryStatus);
			// Returns nothing and reports no error; on failure the caller gets a block that is
			// only partly filled.
			RapiNativeMethods.CeGlobalMemoryStatus(out memoryStatus);
		}
		/// <summary>return informations about the device primary store memory status</summary>
		public void GetStoreInfo(out VersionInfo storeInformation) {
			storeInformation = new VersionInfo();
			bool fOk = RapiNativeMethods.CeGetStoreInformation(out storeInformation);
			// Unlike GetVersion, a failure here throws instead of returning false.
			if(!fOk) {throw new RapiStoreException("getDeviceStoreInfo fail!"); }
		}
	}
}
