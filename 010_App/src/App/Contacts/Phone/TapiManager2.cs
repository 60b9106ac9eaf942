using System;
using System.Globalization;
using Microsoft.Win32;

using App.Contacts2;
using App.Storage;
using App.Contacts.Simulator;
using ConnectionModel;
using AutoClickHazardousDevice;
using ActiveSync;

namespace App.Contacts.Phone 
{
	///<summary>Manager class for juggling the settings, lines, and hardware operations of 
	/// TAPI Line Devices for communication device use.</summary>
	public class TapiManager2 : global::App.Contacts.Simulator.IDeviceLines, IDisposable 
	{	
        #region Constructor and Destructor

        /// <summary>
        /// logger is static and shared by every instance. Only the first construction, or the first
        /// after a dispose cleared it, creates it.
        /// </summary>
        public TapiManager2() 
		{ 
			if(logger == null)
			{
				logger = global::App.Contacts2.Log.GetLogger("TapiManager");
			}

			if(Logger != null)
			{
				Logger.Warning("TapiManager component is initializing.");
			}
			
			// Each instance gets its own monitor. Every public method checks it for null, because
			// disposing clears it.
			deviceMonitor = new global::Devices.TapiDeviceMonitor();
		}
		
		///<summary>(U) Destructor.</summary>
		~TapiManager2() 
		{
			// The finalizer passes false, so it touches no managed objects; in that case
			// ReleaseResources does nothing.
			ReleaseResources(false);
		}
		
		///<summary>(U) Releases the manager's resources.</summary>
		public void Dispose() 
		{
			ReleaseResources(true);
			GC.SuppressFinalize(this);
		}

        #endregion
        
        #region Methods

        ///<summary>(C) Pauses device scanning.</summary>
		public void ReleaseManager()
		{
			if(deviceMonitor != null)
			{
				deviceMonitor.PauseScan();
			}
		}

		///<summary>(C) Pauses device scanning.</summary>
		public void RefreshLines()
		{
			if(deviceMonitor != null)
			{
				deviceMonitor.PauseScan();
			}
		}

		///<summary>(U) Stops device detection.</summary>
		public void Shutdown()
		{
			if(deviceMonitor != null)
			{
				deviceMonitor.StopDetection();
			}
		}
		
		///<summary>(U) Starts device detection.</summary>
		public void Initialize()
		{
			if(deviceMonitor != null)
			{
				deviceMonitor.StartDetection();
			}
		}
		
		///<summary>(U) Forces a device scan.</summary>
		public void Refresh()
		{
			if(deviceMonitor != null)
			{
				deviceMonitor.ForceScan();
			}
		}
		
		#endregion
		
		#region Private Methods
		
		///<summary>(U) Releases resources.</summary>
		protected virtual void ReleaseResources(bool disposing)
		{
			if ( disposing )
			{
				if ( this.deviceMonitor != null )
				{
					this.deviceMonitor.Dispose();
					this.deviceMonitor = null;
				}
				if ( logger != null )
				{					
					// The logger is static, so clearing it here affects every other instance until
					// a new one is constructed.
					logger = null;
				}
			}
		}
		
		#endregion

		#region Properties

		public static string ModemInfPath
		{
			set{modemInfPath = value;}
			get{return modemInfPath;}
		}

		public static string Modem9xInstPath
		{
			set{modem9xInstPath = value;}
			get{return modem9xInstPath;}
		}

		///<summary>(U) Gets the internal Logger.</summary>
		public static global::App.Obex.ILogger Logger 
		{
			get{ return logger; }
		}
		
		///<summary>(U) Gets the category for the Logger.</summary>
		public static string LoggerCategory
		{
			get{ return loggerCategory; }
		}
		
		///<summary>(U) Gets the identifier for the Logger.</summary>
		public static int LoggerIdentifier
		{
			get{ return loggerIdentifier; }
		}
		
		///<summary>(U) Returns a collection of TAPI line objects.</summary>
		public global::ActiveSync.LineCollection DeviceLines 
		{
			get{ return lines; }		
		}

		#endregion

		#region "Convenience" Methods

		///<summary>Enumerates the lines on a TAPI device.</summary>
		/// <param name="type">The type of device to enumerate lines for.</param>
		/// <returns>Reference to the device lines found.</returns>
		public global::ActiveSync.LineCollection GetDeviceLines(global::CountedFields.ServiceType type) 
		{
			// Clearing also empties any collection returned to callers earlier, because it is the
			// same object.
			if(lines != null && lines.Count > 0)
			{
				lines.Clear();
			}
			// The out parameter replaces the field with whatever collection the monitor supplies.
			deviceMonitor.GetDevices(out lines, type);
			return DeviceLines;
		}
		
		///<summary>Gets null or the specified TAPI device on the specified type.</summary>
		/// <param name="portNumber">The port for which to get a device.</param>
		/// <param name="type">The type of device to get.</param>
		/// <returns>The line at the specified port, or null.</returns>
		public global::CellBroadcast.LineDevice GetPort(int portNumber, global::CountedFields.ServiceType type)
		{
			// Rescans on every call, so repeated lookups each query the monitor again.
			GetDeviceLines(type);
			if(DeviceLines != null)
			{
				foreach(global::CellBroadcast.LineDevice d in DeviceLines)
				{
					// Returns the first line whose port matches. Null entries are skipped.
					if(d != null && ((d.PortNumber) == portNumber))
					{
						return d;
					}
				}
			}
			// Null when no line is found on the port.
			return null;
		}
		
		/// <summary>
		/// Installs a modem on the specified port.
		/// </summary>
		/// <param name="portNumber">Port number to install, i.e. port 8 would be "COM8"</param>
		/// <param name="modemSpeed">Speed setting of the modem.</param>
		/// <param name="bootRequired">Set to true if a reboot is required to complete the install.</param>
		/// <returns>True if successfully installed.</returns>
		public static bool ConfigureModem(int portNumber, global::AutoClickHazardousDevice.BaudRate modemSpeed, out bool bootRequired)
		{	
			// Stays false unless InstallModem is reached and sets it.
			bootRequired = false;
			bool retVal = false;
			string devPort = null;

			string deviceName = null;

			// Only these three speeds map to a device name. Any other speed leaves it null, and
			// the method returns false without trying to install.
			switch (modemSpeed)
			{
				case global::AutoClickHazardousDevice.BaudRate.Rate19200:
					deviceName = "Quasato Mobile 19200";
					break;
				case global::AutoClickHazardousDevice.BaudRate.Rate57600:
					deviceName = "Quasato Mobile 57600";
					break;
				case global::AutoClickHazardousDevice.BaudRate.Rate115200:
					deviceName = "Quasato Mobile 115200";
					break;
			}

			// Port numbers of zero or less are ignored, and the method returns false.
			if(portNumber > 0 && deviceName != null)
			{						
				// The invariant culture keeps the digits plain, e.g. port 8 gives "COM8".
				devPort = "COM" + Convert.ToString(portNumber,System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				
				try
				{
					using(global::CellBroadcast.NonSignedDriverDialog modemHelper = new global::CellBroadcast.NonSignedDriverDialog())
					{
                        using (global::App.Contacts.Simulator.ModemInfo shiInstaller = new global::App.Contacts.Simulator.ModemInfo())
                        {
                            // The port check runs only on Windows 2000 or later. On older systems
                            // installation proceeds without it.
                            if (global::App.Obex2.PlatformInfo.IsWin2000OrAbove && !shiInstaller.CheckPort(devPort))
                            {
                                throw new global::ConnectionModel.ModemOperationException(portNumber, (int)modemSpeed);
                            }

                            // If PrepareInf fails, retVal stays false and nothing is installed.
                            // modemInfPath must be set before this call.
                            if (shiInstaller.PrepareInf(modemInfPath, true))
                            {
                                retVal = shiInstaller.InstallModem(deviceName, devPort, modemInfPath, modem9xInstPath, out bootRequired);
                            }
                        }
					}
				}
				catch(global::App.Storage.ModemFailure)
				{
					// Rethrown with the port number and the speed as an int. Exceptions of other
					// types pass through unchanged.
					throw new global::App.Storage.ModemFailure(portNumber, (int)modemSpeed);
				}
			}

			return retVal;
		}

		#endregion

		#region Private Fields
		
		private global::ActiveSync.LineCollection lines;
		private global::Devices.TapiDeviceMonitor deviceMonitor;
		private static global::App.Obex.ILogger logger;

		///<summary>(U) Logger identifier.
		///</summary>
		private static int loggerIdentifier = 300;
		
		///<summary>(U) Logger category.
		///</summary>
		private static string loggerCategory = "TapiManager";

		/// <summary>
		/// Static paths shared by all callers of ConfigureModem. They are null until assigned
		/// through the properties.
		/// </summary>
		private static string modemInfPath;
		private static string modem9xInstPath;

		#endregion
	}
}
