namespace App.Core {
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;
	using App.Connectivity;
	using App.Contacts.Phone;
	using App.Hotspots;
	using App.SyncAt;
	using AutoClickHazardousDevice;
	using TapiError = App.Contacts.Phone.TapiBase.TapiError;
	using LineCallback = App.Contacts.Phone.TapiBase.LineCallback;
	using WaitMode = App.Contacts.Phone.TapiBase.WaitMode;
	using LineInitializeExParams = App.SyncAt.TapiNative.LineInitializeExParams;

	//********************************************************************
	/// <summary>
	/// TapiService
	/// At creation phase, the class determine
	/// 1 - the amount of lines available on the system
	/// 2 - the version of the api requested and the version supported by each line device
	/// </summary>
	//********************************************************************
	class WinTapiService : TapiProviderBase {

		#region Member Variables
		//*****************************************************
		//Friendly name of registering module
		//*****************************************************
		private	string				m_AppName;

		//*****************************************************
		//Number of Tapi lines detected
		//*****************************************************
		private uint				m_NumDevices;

		//*****************************************************
		//Instance handle for the application
		//*****************************************************
		private IntPtr				m_AppInstanceHandle;

		//*****************************************************
		//Application Event Handler
		//*****************************************************
		private LineCallback		m_CallBack;

		//*****************************************************
		//Lines array
		//*****************************************************
		private Hashtable			m_HashLines;

		/// <summary>
		/// This stays zero when lineInitializeExW fails or throws; Shutdown then skips
		/// lineShutdown.
		/// </summary>
		private IntPtr				m_AppHandle;

		/// <summary>
		/// The constructor overwrites this default with the requested version, and
		/// lineInitializeExW may change it again.
		/// </summary>
		private uint				m_ApiVersion = 0x00020000;
		#endregion Member Variables

		#region public method

		//**********************************************************************
		/// <summary>
		/// Enumerates lines and skips those already in the collection
		/// </summary>
		/// <returns></returns>
		//**********************************************************************
		public override TapiError Initialize()
		{
			// Each call replaces the whole table, so lines from earlier calls are dropped.
			if(TapiManager2.Logger != null)
			{
				if(m_NumDevices > 0)
				{
					TapiManager2.Logger.Warning("Initializing lines");
				}
			}
			// Devices are numbered from 0 to m_NumDevices - 1. When initialization failed, the
			// count is zero and the table stays empty.
			m_HashLines = new Hashtable();
			for(uint i = 0; i < m_NumDevices; i++)
			{
				TapiLine	newone = new TapiLine(this, i);
				TapiError Result = InitializeLine(ref newone);
				// Lines that fail negotiation or capability reading are left out of the table.
				if(Result == 0)
				{
					string lineName = TapiTextHelper.BuildLineKey(newone);
					// A null key or a key already present is logged, and that line is not added;
					// the first line with a given key wins.
					if((lineName != null)&&(!m_HashLines.Contains(lineName)))
					{
						m_HashLines.Add(lineName, newone);
					}
					else if(TapiManager2.Logger != null)
					{
						TapiManager2.Logger.ErrorFormat("Line N° {0}: (PermanentLineID={1} ,Line Name={2}) already exist!", new Object[] {newone.DeviceId, newone.PermanentLineId, newone.LineName});
					}
				}
			}
			return TapiError.Ok;
		}

		//**********************************************************************
		/// <summary>
		/// Desallocate TAPI Services.
		/// </summary>
		//**********************************************************************
		public override TapiError Shutdown()
		{
			TapiError	Result = TapiError.Ok;

			if(TapiManager2.Logger != null)
			{
				TapiManager2.Logger.Warning("Shutdown the Tapi Service");
			}
			// The handle is set only when lineInitializeExW succeeded.
			if(m_AppHandle != IntPtr.Zero)
			{
				Result = TapiNative.lineShutdown(m_AppHandle);
			}

			if((TapiManager2.Logger != null)&&(Result != 0))
			{
				TapiManager2.Logger.ErrorFormat("lineShutdown returns: {0}.", new Object[] {Result});
			}
			return Result;
		}

		//**********************************************************************
		/// <summary>
		/// Drops the call
		/// </summary>
		/// <param name="callHandle"></param>
		/// <returns></returns>
		//**********************************************************************
		public override TapiError ReleaseCall(IntPtr callHandle)
		{
			// The call is dropped with empty user-user information of size 0.
			TapiError Result = TapiNative.lineDrop(callHandle, String.Empty, 0);
			
			if((TapiManager2.Logger != null)&&(Result != 0))
			{
				TapiManager2.Logger.ErrorFormat("lineDrop returns: {0}.", new Object[] {Result});
			}
			return Result;
		}

		#endregion

		#region constructor
		//**********************************************************************
		/// <summary>
		/// Contructor
		/// </summary>
		/// <param name="appName">La chaîne 'Friendly name of registering module'</param>
		/// <param name="version">API version requested</param>
		/// <param name="instanceHandle">Instance Handle</param>
		/// <param name="opts">Option to convey to Operating System</param>
		//**********************************************************************
		public WinTapiService(String appName, uint version, IntPtr instanceHandle, WaitMode opts)
		{
			if(TapiManager2.Logger != null)
			{
				TapiManager2.Logger.Warning("WinTapiSrv wrapper is initializing");
			}

			m_AppName = appName;
			m_ApiVersion = version;
			m_AppInstanceHandle	= instanceHandle;

			// The delegate is held in a field so it stays reachable for as long as native code may
			// call it.
			m_CallBack = new LineCallback(this.InitializeLine); 
			// Exceptions during setup are swallowed; the service then has no app handle and
			// reports zero devices.
			try
			{
				// The three size fields are all set to the structure's own size before the call.
				LineInitializeExParams	mydevice = default(LineInitializeExParams);
				mydevice.Field01		= (uint)Marshal.SizeOf(mydevice);
				mydevice.Field02		= mydevice.Field01;
				mydevice.Field03		= mydevice.Field01;
				mydevice.ProviderHandle	= IntPtr.Zero;		//everybody
				mydevice.Field04		= (uint)opts;	//what we use !

				// m_ApiVersion is passed by reference. The logged version is the one
				// lineInitializeExW leaves in it.
				TapiError Result = TapiNative.lineInitializeExW(out m_AppHandle, m_AppInstanceHandle, m_CallBack, m_AppName, out m_NumDevices, ref m_ApiVersion, ref mydevice);

				if(TapiManager2.Logger != null)
				{
					//log this message
					if(Result == 0)
					{
						TapiManager2.Logger.WarningFormat("Found {0} device(s). Supported version is: {1}.",new Object[] {m_NumDevices, m_ApiVersion});
					}
					else
					{
						TapiManager2.Logger.ErrorFormat("lineInitializeEx returns: {0}.",new Object[] {Result});
					}
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region destructor
		~WinTapiService()
		{
			// Shutdown runs only from this finalizer, which Dispose suppresses.
			Shutdown();
		}
		#endregion

		#region IDisposable Members
		//************************************************************************
		public override void Dispose()
		{
			// After this, lineShutdown is no longer called automatically.
			GC.SuppressFinalize(this);
		}
		#endregion

		#region private method
		//**********************************************************************
		/// <summary>
		/// Initialization of all lines detected
		/// </summary>
		/// <param name="line">Objet managé à instancier</param>
		/// <returns></returns>
		//**********************************************************************
		private TapiError InitializeLine(ref TapiLine line)
		{
			// This stays Operationfailed when negotiation fails, so Initialize skips that line.
			TapiError	Result = TapiError.Operationfailed;

			// Version negotiation must come first, because capability reading passes the
			// negotiated version.
			TapiError tmpResult = line.NegotiateApiVersion();

			if(tmpResult == 0)
			{
				//query the device capabilities
				Result = line.ReadDeviceCaps();

				if(Result != 0)
				{
					line.LineValid = false;
				}
			}
			return Result;
		}

		//**********************************************************************
		/// <summary>
		/// Line events that TAPI calls back with: nothing here waits for them, so they are logged.
		/// </summary>
		//**********************************************************************
		private void InitializeLine(uint dwDevice, uint dwMessage, uint dwInstance, uint dwParam1, uint dwParam2, uint dwParam3)
		{
			if(TapiManager2.Logger != null)
			{
				TapiManager2.Logger.Debug(string.Format("TAPI line event {0} on device {1:X} ({2:X}, {3:X}, {4:X})", dwMessage, dwDevice, dwParam1, dwParam2, dwParam3));
			}
		}

		//*****************************************************************
		private void Cleanup()
		{
			// This closes every line in the table; a table that was never built is skipped.
			if(m_HashLines != null)
			{
				if(TapiManager2.Logger != null)
				{
					TapiManager2.Logger.Warning("WinTapiSrv is closing all the lines.");
				}
				foreach(TapiLine line in m_HashLines.Values)
				{
					if(line != null)
						line.Close();
				}
			}
		}
		#endregion

		#region Properties
		//********************************************************************
		/// <summary>
		/// Call back to the client application
		/// </summary>
		//********************************************************************
		public LineCallback CallBack
		{
			// TapiLine.Open passes this delegate to lineOpenW.
			get{ return m_CallBack;}
		}

		//********************************************************************
		/// <summary>
		/// Lines registerd
		/// </summary>
		//********************************************************************
		public override Hashtable Lines
		{
			get{ return m_HashLines; }
		}

		//********************************************************************
		/// <summary>
		/// Get the main handle for this application/dll
		/// </summary>
		//********************************************************************
		public IntPtr LineAppHandle
		{
			get{return m_AppHandle; }
		}
		//********************************************************************
		/// <summary>
		/// Get the api version
		/// </summary>
		//********************************************************************
		public uint TapiVersion
		{
			get{return m_ApiVersion; }
		}

		//********************************************************************
		/// <summary>
		/// Number of devices detected
		/// </summary>
		//********************************************************************
		public override uint NumberDevices
		{
			get{ return m_NumDevices;}
		}

		#endregion
	}
}
