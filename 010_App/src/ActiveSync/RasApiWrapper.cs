/*
 * Wraps the Windows Remote Access Service functions exposed by RasNative so callers can manage
 * phone-book entries, dial and hang up connections, enumerate connections, devices and entries,
 * and read status, statistics, credentials and error text. Most methods follow one pattern: get a
 * structure from a RasNative factory, set fields by name, copy it into unmanaged memory, call the
 * native function, copy the block back, read fields by name with GetFieldValue into the
 * application's own types, then free the memory. The enumeration methods call the API twice,
 * growing the buffer to the size the first call reports. hashConnEntry links the handles DialEntry
 * obtains to their entry names; HangUp removes them, and the two lookup methods read them. On
 * Win32Windows, OnDialStateChanged stores a start time and baseline byte counts at connect, and
 * GetConnectionStatistics measures against them.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;
using Microsoft.Win32;

using Quasato.Connection;
using App.Storage;
using App.Obex2;
using App.Contacts.Phone;

namespace ActiveSync
{
	/// <summary>
	/// WIN RAS API wrapper.
	/// </summary>
	internal class RasApiWrapper : RasApiBase
	{
		/// <summary>
		/// Delegate passed to RasNative.RasDial as the dial-progress callback. Holding it in a
		/// field keeps it reachable by the garbage collector while native code may still call it.
		/// Each DialEntry call replaces it with a new delegate bound to OnDialStateChanged, so only
		/// the delegate from the latest dial is held here.
		/// </summary>
		private RasDialCallback cbOurRasDialFunc;
		/// <summary>
		/// Local time at which a connection reached RasConnected. It is set only on Win32Windows,
		/// in OnDialStateChanged. GetConnectionStatistics subtracts it from DateTime.Now on that
		/// platform to produce ConnectDuration in milliseconds.
		/// </summary>
		private DateTime caConnectionStartTime;
		/// <summary>
		/// Maps each connection handle that DialEntry obtained (a boxed IntPtr, compared by value)
		/// to the entry name it was dialed with. DialEntry adds an item after a successful RasDial,
		/// and HangUp removes it whatever the hang-up result. FindConnectionHandle and
		/// GetConnectionEntryName read it. Connections dialed by other code never appear here.
		/// </summary>
		private Hashtable hashConnEntry = new Hashtable();
		/// <summary>
		/// Byte-counter baseline used only on Win32Windows. OnDialStateChanged fills it at connect
		/// time, and later GetConnectionStatistics calls report the registry totals minus these
		/// values.
		/// </summary>
		private ConnectionStats caRasStatistics = new ConnectionStats();

		#region Constructor/Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public RasApiWrapper()
		{
            // Logs at warning level whenever an instance is created, as long as a logger is
            // configured.
            if (ConnectionManager.Logger != null)
                ConnectionManager.Logger.Warning("WinRasApi wrapper is initializing");
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~RasApiWrapper()
		{
			// Clearing the field drops the only reference this object keeps to the dial callback
			// delegate.
			cbOurRasDialFunc = null;
		}

		#endregion


		#region Achitercture Overrides

		#region RasGetProjectionInfo
		/// <summary>
		/// This function retrieves projection information obtained when a RAS connection is made.
		/// </summary>
		/// <param name="hRasConn">Handle to the RAS connection. </param>
		/// <param name="ipAddress">The IP Address that assigned to the host.</param>
		public override RasErrorCode GetProjectedIpAddress(System.IntPtr hRasConn, out string ipAddress)
		{
			// Stays RasError_Unknown when the handle is zero or no projection structure can be
			// created. In those cases the method returns without calling the API and ipAddress
			// stays null.
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			ipAddress = null;
			if (hRasConn != IntPtr.Zero)
			{
				ValueType rasPppIp = RasNative.CreatePppIpInfo();
				if (rasPppIp != null)
				{
					uint cb = 0;
					// cb starts as the managed size of the structure and is passed by reference,
					// which tells the API how large the buffer is.
					cb = Convert.ToUInt32(Marshal.SizeOf(rasPppIp));
					IntPtr pRasPppIp = Marshal.AllocHGlobal(Marshal.SizeOf(rasPppIp));
					// Copies the structure's initial field values, including any size field the
					// factory set, into the unmanaged block before the API reads it.
					Marshal.StructureToPtr(rasPppIp, pRasPppIp, false);
					if (pRasPppIp != IntPtr.Zero)
					{
						object o;

						if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
							ConnectionManager.Logger.Info("RasGetProjectionInfo(" + hRasConn + ", RASP_PppIp" + pRasPppIp + ")");

						// Requests the PPP IP projection for the handle; on success the API fills
						// the unmanaged block in place.
						retValue =
							RasNative.RasGetProjectionInfo(
							hRasConn,
							RasNative.ProjectionType.RASP_PppIp,
							pRasPppIp,
							ref cb);

						if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
							ConnectionManager.Logger.ErrorFormat("RasGetProjectionInfo returns {0}.", retValue);

	
                        // The block is copied back into a managed structure only on success.
                        // ipAddress stays null after a failure, and also when GetFieldValue finds
                        // no szIpAddress value.
                        if (retValue == RasErrorCode.RasError_Success)
                        {
                            rasPppIp = (ValueType)Marshal.PtrToStructure(pRasPppIp, rasPppIp.GetType());
                            if ((o = RasNative.GetFieldValue(rasPppIp, "szIpAddress")) != null)
                            {
                                ipAddress = (string)o;
                            }
                        }
					}
					// Freed after the copy-back on every path that allocated, so nothing returned
					// to the caller points into this memory.
					Marshal.FreeHGlobal(pRasPppIp);
				}
			}
			return retValue;
		}

		#endregion

		#region RasValidateEntry

        /// <summary>
        /// This function validates a connectoid name for uniqueness and to detect an ill-formed name. 
        /// If a connectoid with the specified name already exists, we won't be able to create a new connectoid with the specified name.
        /// </summary>
        /// <param name="phoneBookName">Full path to the phone-book file to examine.</param>
        /// <param name="entryName">Pointer to a null-terminated string contaning the connectioid entry name.</param>
        /// <returns>See the winras documentation.</returns>
		public override RasErrorCode ValidateEntryName(string phoneBookName, string entryName)
		{
			RasErrorCode retValue;

            if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
				ConnectionManager.Logger.Info("RasValidateEntryName(" + phoneBookName + "," + entryName + ")");
			
            // A pass-through: the native result is returned unchanged, and any failure is logged
            // at error level whatever the log severity.
            retValue =
				RasNative.RasValidateEntryName(
				phoneBookName,
				entryName);

            if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
                ConnectionManager.Logger.Error("RasValidateEntryName returns " + retValue);
			return retValue;
		}

		#endregion

		#region RasDeleteEntry

        /// <summary>
        /// This function deletes a phone-book entry.
        /// </summary>
        /// <param name="phoneBookName">Full path to the phone-book file to examine.</param>
        /// <param name="entryName">Null-terminated string specifying the phone-book entry's name.</param>
        /// <returns>See the WinRas documentation.</returns>
		public override RasErrorCode DeleteEntry(string phoneBookName, string entryName)
		{
			RasErrorCode retValue;
			
            if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                ConnectionManager.Logger.Info("RasDeleteEntry(" + phoneBookName + "," + entryName + ")");

			// A pass-through: the native result is returned unchanged, and any failure is logged
			// at error level.
			retValue = RasNative.RasDeleteEntry( phoneBookName, entryName);

            if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
				ConnectionManager.Logger.Error("RasDeleteEntry returns " + retValue);
			return retValue;
		}

		#endregion

		#region RasRenameEntry

        /// <summary>
        /// This function renames an existing entry in the phone book.
        /// </summary>
        /// <param name="phoneBookName">Full path to the phone-book file to examine.</param>
        /// <param name="oldEntryName">Null-terminated string containing the phone book entry to rename.</param>
        /// <param name="newEntryName">Null-terminated string containing the new name of the entry.</param>
        /// <returns></returns>
		public override RasErrorCode RenameEntry(string phoneBookName, string oldEntryName, string newEntryName)
		{
			RasErrorCode retValue;

            if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
                ConnectionManager.Logger.Info("RasRenameEntry(" + phoneBookName + "," + 
					oldEntryName + "," + newEntryName + ")");

			// A pass-through: the native result is returned unchanged, and any failure is logged
			// at error level.
			retValue = RasNative.RasRenameEntry(phoneBookName, oldEntryName, newEntryName);

            if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
                ConnectionManager.Logger.Error("RasRenameEntry returns " + retValue);
			return retValue;
		}

		#endregion

		#region RasGetConnectStatus

        /// <summary>
        /// This function reports the RAS connection status.
        /// </summary>
        /// <param name="hRasConn">The handle of the RAS conenction.</param>
        /// <param name="rasConnStatus">Receives a structure identifying the current state of specified RAS connection..</param>
        /// <returns>See the WinRas documentation.</returns>
		public override RasErrorCode GetConnectionStatus(IntPtr hRasConn, out DeviceStatus rasConnStatus)
		{
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			rasConnStatus = null;
			
			// A zero handle skips the call, so the method returns RasError_Unknown and
			// rasConnStatus stays null.
			if (hRasConn != IntPtr.Zero)
			{
				ValueType connStatus = RasNative.CreateConnectionStatus();
				if (connStatus != null)
				{
					IntPtr pConnStatus = Marshal.AllocHGlobal(Marshal.SizeOf(connStatus));
					Marshal.StructureToPtr(connStatus, pConnStatus, false);	//cause the marshaler creates a new block of memory each time we call it, we need to take a local ptr as param.
					if (pConnStatus != IntPtr.Zero)
					{
						if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
							ConnectionManager.Logger.Info("RasGetConnectStatus(" + hRasConn + "," + pConnStatus + ")");
						
						// The API writes the connection status into the unmanaged block that
						// pConnStatus points to.
						retValue = RasNative.RasGetConnectStatus(hRasConn, pConnStatus);
						
						if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug && 
                            retValue != RasErrorCode.RasError_Success)
                            ConnectionManager.Logger.InfoFormat("RasGetConnectStatus returns {0}.", retValue);

						// rasConnStatus is created only on success. DeviceName, DeviceType and
						// State are each set only when GetFieldValue returns a value, so a missing
						// field leaves the DeviceStatus default in place.
						if (retValue == RasErrorCode.RasError_Success)
						{
							rasConnStatus = new DeviceStatus();

							object o = Marshal.PtrToStructure(pConnStatus, connStatus.GetType());
							if (o != null)
							{
								connStatus = (ValueType)o;
								if (connStatus != null)
								{
									object oDeviceName = RasNative.GetFieldValue(connStatus, "szDeviceName");
									object oDeviceType = RasNative.GetFieldValue(connStatus, "szDeviceType");
									object oRasConnState = RasNative.GetFieldValue(connStatus, "rasConnState");

									if (oDeviceName != null)
										rasConnStatus.DeviceName = (string)oDeviceName;

									if (oDeviceType != null)
										rasConnStatus.DeviceType = (string)oDeviceType;
				
									if (oRasConnState != null)
										rasConnStatus.State = (RasConnectionState) oRasConnState;
								}
							}
						}
						// Freed inside the allocation check after the status fields have been
						// read.
						Marshal.FreeHGlobal(pConnStatus);
					}
				}
			}

			// Runs on every path, the early-out ones included. With Debug severity a failed call
			// is therefore logged twice, once above and once here.
			if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
				ConnectionManager.Logger.InfoFormat("RasGetConnectStatus returns {0}.", retValue);

			return retValue;
		}

		#endregion

		#region RasGetConnectionStatistics

        /// <summary>
        /// This function retrieves connection statistics for the specified Remote Access connection.
        /// </summary>
        /// <param name="hRasConn">Handle to the connection for which the statistics are sought</param>
        /// <param name="rasStatistics">Contains the connection statistics.</param>
        /// <returns></returns>
		public override RasErrorCode GetConnectionStatistics(IntPtr hRasConn, out ConnectionStats rasStatistics)
		{
			// The platform chooses the strategy. Win32Windows reads counters from the dynamic
			// registry and ignores hRasConn. Other platforms ask RasGetConnectionStatistics about
			// the given handle.
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			rasStatistics = null;

            if (Environment.OSVersion.Platform == PlatformID.Win32Windows)
            {
                try
                {
                    int bytesReceived = 0;
                    int bytesTransmitted = 0;

                    // Both subkeys are read in turn, and the same two value names are looked up
                    // under each one.
                    string[] subKeyNames = new string[] {@"PerfStats\StartStat", @"PerfStats\StatData"};

                    foreach (string subKeyName in subKeyNames)
                    {
                        // Each pass replaces rasStatistics with a new object, so only the object
                        // from the last pass survives. bytesReceived and bytesTransmitted,
                        // however, keep adding across both passes.
                        using (RegistryKey key = Registry.DynData.OpenSubKey(subKeyName))
                        {
                            rasStatistics = new ConnectionStats();
                            string bytesReceivedKey = "Dial-Up Adapter\\TotalBytesRecvd";
                            string bytesTransmittedKey = "Dial-Up Adapter\\TotalBytesXmit";

                            object bytesReceivedValue = key.GetValue(bytesReceivedKey);

                            object bytesTransmittedValue = key.GetValue(bytesTransmittedKey);

                            // A binary value is read little-endian: byte i is weighted by 256 to
                            // the power i. For bytes {0x10, 0x02, 0x00, 0x00} the total is 16 +
                            // 2*256 = 528. Each term is converted to Int32 separately, so a term
                            // outside Int32 range throws OverflowException, which the catch
                            // clauses below do not handle. A value that is not binary adds
                            // nothing.
                            if(key.GetValueKind(bytesReceivedKey) == RegistryValueKind.Binary)
                            {
                                byte[] bytes = (byte[]) bytesReceivedValue;
                                for (int i = bytes.Length - 1; i >= 0; i--)
                                {
                                    bytesReceived += Convert.ToInt32(Math.Pow(256, i) * bytes[i]);
                                }
                            }

                            // Same little-endian decoding for the transmitted-bytes counter.
                            if (key.GetValueKind(bytesTransmittedKey) == RegistryValueKind.Binary)
                            {
                                byte[] bytes = (byte[])bytesTransmittedValue;
                                for (int i = bytes.Length - 1; i >= 0; i--)
                                {
                                    bytesTransmitted += Convert.ToInt32(Math.Pow(256, i) * bytes[i]);
                                }
                            }
                        }
                    }

                    // The difference between the summed counters and the caRasStatistics baseline
                    // is added to the new object's counters. For example, if that object starts at
                    // zero, a total of 5000 with a baseline of 1200 gives 3800. ConnectDuration is
                    // the whole milliseconds since caConnectionStartTime.
                    if (rasStatistics != null)
                    {
                        rasStatistics.BytesReceived += (bytesReceived - caRasStatistics.BytesReceived);
                        rasStatistics.BytesTransmitted += (bytesTransmitted - caRasStatistics.BytesTransmitted);
                        TimeSpan timeElapsed = DateTime.Now.Subtract(caConnectionStartTime);
                        rasStatistics.ConnectDuration = Convert.ToInt32(timeElapsed.TotalMilliseconds);
                    }

                    // Success is reported even though no native function was called. Only
                    // IOException and SecurityException turn into RasError_Unknown; any other
                    // exception reaches the caller.
                    retValue = RasErrorCode.RasError_Success;
                }
                catch (System.IO.IOException)
                {
                    retValue = RasErrorCode.RasError_Unknown;
                }
                catch (System.Security.SecurityException)
                {
                    retValue = RasErrorCode.RasError_Unknown;
                }
            }
            else
            {
                // A zero handle leaves RasError_Unknown and a null rasStatistics.
                if (hRasConn != IntPtr.Zero)
                {
                    ValueType rasStatisticsLocal = RasNative.CreateConnectionStatistics();
                    if (rasStatisticsLocal != null)
                    {

                        IntPtr pRasStatistics = Marshal.AllocHGlobal(Marshal.SizeOf(rasStatisticsLocal));
                        Marshal.StructureToPtr(rasStatisticsLocal, pRasStatistics, false);
                        if (pRasStatistics != IntPtr.Zero)
                        {
                            // The API fills the unmanaged statistics block for the given handle.
                            retValue = RasNative.RasGetConnectionStatistics(hRasConn, pRasStatistics);
                            if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
                                ConnectionManager.Logger.ErrorFormat("RasGetConnectionStatistics returns {0}.", retValue);

                            if (retValue == RasErrorCode.RasError_Success)
                            {
                                object o = Marshal.PtrToStructure(pRasStatistics, rasStatisticsLocal.GetType());
                                if (o != null)
                                {
                                    // A statistics object is created only when the copy-back
                                    // yields a structure. Each counter is set only if its field
                                    // has a value, and each is converted to Int32 with the
                                    // invariant culture.
                                    rasStatistics = new ConnectionStats();
                                    rasStatisticsLocal = (ValueType)o;
                                    if (rasStatisticsLocal != null)
                                    {
                                        object bytesReceived = RasNative.GetFieldValue(rasStatisticsLocal, "dwBytesRcved");
                                        object bytesTransmitted = RasNative.GetFieldValue(rasStatisticsLocal, "dwBytesXmited");
                                        object connectionDuration = RasNative.GetFieldValue(rasStatisticsLocal, "dwConnectDuration");
                                        if (bytesReceived != null)
                                            rasStatistics.BytesReceived = Convert.ToInt32(bytesReceived, CultureInfo.InvariantCulture);

                                        if (bytesTransmitted != null)
                                            rasStatistics.BytesTransmitted = Convert.ToInt32(bytesTransmitted, CultureInfo.InvariantCulture);

                                        if (connectionDuration != null)
                                            rasStatistics.ConnectDuration = Convert.ToInt32(connectionDuration, CultureInfo.InvariantCulture);
                                    }
                                }
                            }
                        }
                        // Freed after the fields have been read, inside the check that the
                        // structure was created.
                        Marshal.FreeHGlobal(pRasStatistics);
                    }
                }
            }
			return retValue;
		}

		#endregion
	
		#region RasEnumConnections
        
        /// <summary>
        /// This function retrieves the names and handles of active RAS connections.
        /// </summary>
        /// <param name="rasConnections">Receives an array of active connections</param>
        /// <returns>See the WinRas documentation.</returns>
		public override RasErrorCode EnumActiveConnections(out ActiveConnection[] rasConnections)
		{
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			rasConnections = null;
			
			ValueType rasConnLocal = RasNative.CreateConnectionInfo();
			if (rasConnLocal != null)
			{	
				// After a call, neededBufferSize holds the number of connections. cbBufferSizeTemp
				// carries the buffer length into the call and the required byte count out of it.
				// cbBufferSize stays fixed at the size of one structure and serves as the stride
				// below.
				uint neededBufferSize = 1;
				uint cbBufferSize = (uint)Marshal.SizeOf(rasConnLocal);
				uint cbBufferSizeTemp = cbBufferSize;
				IntPtr pRasConn = Marshal.AllocHGlobal((int)cbBufferSize);
				// The first call gets a buffer big enough for exactly one structure, written here
				// with whatever initial values the factory gave it.
				Marshal.StructureToPtr(rasConnLocal, pRasConn, false);
				ArrayList aRasConnLocal = new ArrayList();
				if (pRasConn != IntPtr.Zero)
				{
					retValue = RasNative.RasEnumConnections(pRasConn, ref cbBufferSizeTemp, ref neededBufferSize);
					if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
						ConnectionManager.Logger.ErrorFormat("RasEnumConnections returns {0}.", retValue);

					// Only one retry is made: the block grows to the byte count the first call
					// reported. ReAllocHGlobal may move the block, which is why pRasConn is
					// reassigned. If the second call also fails, its code is returned and no array
					// is built.
					if (retValue == RasErrorCode.RasError_Buffer_Too_Small)
					{
						pRasConn = Marshal.ReAllocHGlobal(pRasConn, new IntPtr(cbBufferSizeTemp));
						// The first Int32 of the grown block is set to the size of one structure,
						// not the buffer length, because the API reads the structure size from the
						// leading field of the first element.
						Marshal.WriteInt32(pRasConn, (int) cbBufferSize);
						retValue = RasNative.RasEnumConnections(pRasConn, ref cbBufferSizeTemp, ref neededBufferSize);
						if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
							ConnectionManager.Logger.ErrorFormat("RasEnumConnections returns {0}.", retValue);
					}
					if (retValue == RasErrorCode.RasError_Success)
					{
						// Elements are read one structure size apart. With a size of 100 and three
						// connections, items start at offsets 0, 100 and 200 from the block start.
						for (int i = 0; i < neededBufferSize ; i++)
						{
							// The address is computed as a 64-bit value, so it works for any
							// pointer width.
							IntPtr pItem = new IntPtr(pRasConn.ToInt64() + (i * cbBufferSize));
							ActiveConnection item = new ActiveConnection();
							object o = Marshal.PtrToStructure(pItem, rasConnLocal.GetType());
							if (o != null)
							{
								rasConnLocal = (ValueType)o;
								object oEntryName = RasNative.GetFieldValue(rasConnLocal, "szEntryName");
								object oHRasConn = RasNative.GetFieldValue(rasConnLocal, "hrasconn");
								if (oEntryName != null)
									item.ProfileName = (string)oEntryName;		

								if (oHRasConn != null)
									item.Handle = (IntPtr) oHRasConn;

								aRasConnLocal.Add(item);
							}
						}

						// With zero active connections the method returns Success but
						// rasConnections stays null, so callers have to check for null, as
						// GetConnectionEntryName does.
						if (neededBufferSize > 0)
						{
							rasConnections = new ActiveConnection[aRasConnLocal.Count];
							aRasConnLocal.CopyTo(rasConnections); 
						}
					}
				}
				// Frees the block through pRasConn, which after a reallocation is the possibly
				// moved pointer.
				Marshal.FreeHGlobal(pRasConn);
			}
			return retValue;
		}

		#endregion
        
        #region RasHangup

        /// <summary>
        /// This function terminates a Remote Access Service (RAS) connection.
        /// </summary>
        /// <param name="hRasConn">Handle of the RAS connection to be hung up </param>
        /// <returns>See the WinRas documentation</returns>
		public override RasErrorCode HangUp(IntPtr hRasConn)
		{
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			// A zero handle returns RasError_Unknown without calling the API and leaves
			// hashConnEntry untouched.
			if (hRasConn != IntPtr.Zero)
			{
                if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
					ConnectionManager.Logger.Info("RasHangUp(" + hRasConn + ")");
			
				retValue = RasNative.RasHangUp(hRasConn);

                // The result is logged at error level on every call, successful ones included.
                if (ConnectionManager.Logger != null)
					ConnectionManager.Logger.ErrorFormat("RasHangUp returns {0}.", retValue);

				// The mapping is removed whatever RasHangUp returned. Afterwards
				// FindConnectionHandle cannot find this handle, and GetConnectionEntryName has to
				// fall back to enumerating active connections.
				if (hashConnEntry.ContainsKey(hRasConn))
				{
                    if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
						ConnectionManager.Logger.Info(String.Format("RasHangUp: Remove {0}/{1}.", hRasConn, hashConnEntry[hRasConn]));
					hashConnEntry.Remove(hRasConn);
				}
			}
			return retValue;
		}

		#endregion

		#region RasDial

        /// <summary>
        /// This function dials a Remote Access Service (RAS) phone book entry. 
        /// If the RasDial function returns nonzero, the underlying dial did not succeed.
        /// All other function errors are unusual: An error occured while reading the phone book file, and so forth.
        /// </summary>
        /// <param name="phoneBookName">Full path to the phone book file where the entry resides</param>
        /// <param name="entryName">Name of the entry in the phone book governing the RAS connection</param>
        /// <param name="user">Null-terminated string containing the local workstation’s credentials name.</param>
        /// <param name="password">Null-terminated string containing the local workstation’s credentials credentials password.</param>
        /// <param name="domain">Null-terminated string containing the local workstation’s credentials credentials domain.</param>
        /// <param name="hRasConn">The RAS connection handle of the new connection.</param>
        /// <returns>See the WinRas documentation</returns>
		public override RasErrorCode DialEntry(string phoneBookName, string entryName, 
			string user, string password, string domain,
			ref IntPtr hRasConn )
		{
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;

			// Returns RasError_Unknown without dialing if no dial-parameter structure can be
			// created.
			ValueType rasDialParams = RasNative.CreateDialParams();
			if (rasDialParams != null)
			{
				// SetFieldValue takes the structure by reference, so each call leaves
				// rasDialParams holding the updated copy. All four strings are in place before the
				// structure is copied to unmanaged memory below.
				RasNative.SetFieldValue(ref rasDialParams, "szUserName", user);
				RasNative.SetFieldValue(ref rasDialParams, "szPassword", password);
				RasNative.SetFieldValue(ref rasDialParams, "szDomain", domain);
				RasNative.SetFieldValue(ref rasDialParams, "szEntryName", entryName);
	
				IntPtr pRasDialParams = Marshal.AllocHGlobal(Marshal.SizeOf(rasDialParams));
				Marshal.StructureToPtr(rasDialParams, pRasDialParams, false);
				if (pRasDialParams != IntPtr.Zero)
				{
					// h receives the new handle. It is copied to the caller only on success, so
					// after a failure hRasConn keeps the value the caller passed in.
					IntPtr h = IntPtr.Zero;

					if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
						ConnectionManager.Logger.Info("RasDial(NULL," + phoneBookName + "," + pRasDialParams + ",1,...)");

					// A fresh delegate is created for every dial and stored in the field so it
					// outlives this method; RasNative.RasDial receives that same instance.
					cbOurRasDialFunc= new RasDialCallback(this.OnDialStateChanged);
					// Because a callback is supplied, RasDial returns once dialing has started,
					// and progress and any later failure arrive through OnDialStateChanged.
					// Success here means the dial began, not that the link is up.
					retValue = RasNative.RasDial(
						IntPtr.Zero,
						phoneBookName,
						pRasDialParams,
						1,
						cbOurRasDialFunc,
						ref h);

                    if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
                        ConnectionManager.Logger.ErrorFormat("RasDial returns {0}.", retValue);

					if (retValue == RasErrorCode.RasError_Success)
					{
						hRasConn = h;
						if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
							ConnectionManager.Logger.Info(String.Format("RasDial: Add item handle:{0}/{1}.", h, entryName));
							
						// The indexer overwrites an existing key where Add would throw, so if a
						// handle value is reused it simply maps to the newer entry name.
						hashConnEntry[hRasConn] = entryName;
					}
				}
				// Freed after RasDial returns, whatever the result.
				Marshal.FreeHGlobal(pRasDialParams);
			}

			return retValue;
		}

		#endregion

		#region RasEnumDevices

        /// <summary>
        /// This function enumerates the Remote Access Service (RAS) capable devices.
        /// </summary>
        /// <param name="rasDevInfos">Receives an array that contain a structure for each RAS device retrieved.</param>
        /// <returns>See the WinRas documentation</returns>
		public override RasErrorCode EnumDevices(out DeviceInfo[] rasDevInfos)
		{
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			rasDevInfos = null;
			
			ValueType rasDevInfoLocal = RasNative.CreateDeviceInfo();
			if (rasDevInfoLocal != null)
			{	
				// Same two-call pattern as EnumActiveConnections: start with room for one
				// structure, grow once to the reported byte count, rewrite the leading size field,
				// then call again.
				uint cbBufferSize = (uint)Marshal.SizeOf(rasDevInfoLocal);
				uint cbBufferSizeTemp = cbBufferSize;
				uint neededBufferSize = 1;
				IntPtr pRasDevInfo = Marshal.AllocHGlobal((int)cbBufferSize);
				Marshal.StructureToPtr(rasDevInfoLocal, pRasDevInfo, false);
				ArrayList aRasDevInfoLocal = new ArrayList();
				if (pRasDevInfo != IntPtr.Zero)
				{
					if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
						ConnectionManager.Logger.Info("RasEnumDevices(" + pRasDevInfo + "," + cbBufferSizeTemp + "," + neededBufferSize + ")");
				
					retValue = RasNative.RasEnumDevices(pRasDevInfo, ref cbBufferSizeTemp, ref neededBufferSize);
					// Buffer_Too_Small is left out of the error log on the first call because it
					// is the expected result whenever the one-structure buffer cannot hold every
					// device.
					if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success &&
						retValue != RasErrorCode.RasError_Buffer_Too_Small)
						ConnectionManager.Logger.ErrorFormat("RasEnumDevices returns {0}.", retValue);

					if (retValue == RasErrorCode.RasError_Buffer_Too_Small)
					{
						pRasDevInfo = Marshal.ReAllocHGlobal(pRasDevInfo, new IntPtr(cbBufferSizeTemp));
						Marshal.WriteInt32(pRasDevInfo, (int)cbBufferSize);
						if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
							ConnectionManager.Logger.Info("RasEnumDevices(" + pRasDevInfo + "," + cbBufferSizeTemp + "," + neededBufferSize + ")");
				
						retValue = RasNative.RasEnumDevices(pRasDevInfo, ref cbBufferSizeTemp, ref neededBufferSize);
                        
                        if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
                            ConnectionManager.Logger.ErrorFormat("RasEnumDevices returns {0}.", retValue);
                    }

					if (retValue == RasErrorCode.RasError_Success)
					{
						// The stride comes from the size of the factory-created structure, while
						// each element is read with the layout of RasNative.DeviceInfo. An element
						// is added only when that read yields a structure.
						for (int i = 0; i < neededBufferSize ; i++)
						{
							IntPtr pItem = new IntPtr(pRasDevInfo.ToInt64() + (i * cbBufferSize));
							DeviceInfo item = new DeviceInfo();
							object o = Marshal.PtrToStructure(pItem, typeof(RasNative.DeviceInfo));
							if (o != null)
							{
								rasDevInfoLocal = (ValueType)o;
								if (rasDevInfoLocal != null)
								{
									object oDeviceName = RasNative.GetFieldValue(rasDevInfoLocal, "szDeviceName");
									object oDeviceType = RasNative.GetFieldValue(rasDevInfoLocal, "szDeviceType");

									if (oDeviceName != null)
										item.DeviceName = (string)oDeviceName;
				
									if (oDeviceType != null)
										item.DeviceType = (string)oDeviceType;

									aRasDevInfoLocal.Add(item);
								}
							}
						}

						// With no devices the method returns Success and rasDevInfos stays null.
						if (neededBufferSize > 0)
						{
							rasDevInfos = new DeviceInfo[aRasDevInfoLocal.Count];
							aRasDevInfoLocal.CopyTo(rasDevInfos); 
						}
					}
				}
				// Frees the possibly moved block after all elements have been read.
				Marshal.FreeHGlobal(pRasDevInfo);
			}

			return retValue;
		}

		#endregion

		#region RasEnumEntries

        /// <summary>
        /// This function lists RAS phone books containing entries.
        /// </summary>
        /// <param name="phoneBookName">Full path to the phone book where the entries are stored.</param>
        /// <param name="rasEntriesNames">Receives an array that contain a structure for each phone book entries retrieved.</param>
        /// <returns>See the WinRas documentation</returns>
		public override RasErrorCode EnumEntries(string phoneBookName, out EntryIdentifier[] rasEntriesNames)
		{
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			rasEntriesNames = null;
			
			ValueType rasEntryNameLocal = RasNative.CreateEntryName();
            // Collects the EntryIdentifier items built below; it is created before the null check,
            // so it exists even when no structure is available.
            ArrayList aRasDevInfoLocal = new ArrayList();
			if (rasEntryNameLocal != null)
			{	
				uint cbBufferSize = (uint)Marshal.SizeOf(rasEntryNameLocal);
				uint cbBufferSizeTemp = cbBufferSize;
				uint neededEntriesSize = 1;
				IntPtr pRasEntryName = Marshal.AllocHGlobal((int)cbBufferSize);
				Marshal.StructureToPtr(rasEntryNameLocal, pRasEntryName, false);

				if (pRasEntryName != IntPtr.Zero)
				{
					if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
						ConnectionManager.Logger.Info("RasEnumEntries(NULL," + phoneBookName + "," + pRasEntryName + "," + cbBufferSizeTemp + "," + neededEntriesSize + ")");
					// The first argument is passed as null, and phoneBookName chooses the
					// phone-book file whose entries are listed.
					retValue = RasNative.RasEnumEntries(null, phoneBookName, pRasEntryName, ref cbBufferSizeTemp, ref neededEntriesSize);
					if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
						ConnectionManager.Logger.ErrorFormat("RasEnumEntries returns {0}.", retValue);
					if (retValue == RasErrorCode.RasError_Buffer_Too_Small)
					{
						// If the API reports Buffer_Too_Small but a required size of zero, the
						// buffer is grown to a fixed 32768 bytes instead, and the second call
						// reports its own result. This line logs without first checking that a
						// logger exists.
						if (cbBufferSizeTemp == 0)
						{
							ConnectionManager.Logger.Error("RasEnumEntries: Invalid buffer size, force it to 32Kb.");
							cbBufferSizeTemp = 32768;
						}
						
						pRasEntryName = Marshal.ReAllocHGlobal(pRasEntryName, new IntPtr(cbBufferSizeTemp));

						// As in the other enumerations, the leading Int32 is set to one
						// structure's size before the retry.
						Marshal.WriteInt32(pRasEntryName, (int) cbBufferSize);
						if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
							ConnectionManager.Logger.Info("RasEnumEntries(NULL," + phoneBookName + "," + pRasEntryName + "," + cbBufferSizeTemp + "," + neededEntriesSize + ")");

						retValue = RasNative.RasEnumEntries(null, phoneBookName, pRasEntryName, ref cbBufferSizeTemp, ref neededEntriesSize);
						if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
							ConnectionManager.Logger.ErrorFormat("RasEnumEntries returns {0}.", retValue);
					}
					if (retValue == RasErrorCode.RasError_Success)
					{
						// Entries are read one structure size apart, and each item takes its entry
						// name and phone-book path from szEntryName and szPhonebookPath when those
						// fields have values.
						for (int i = 0; i < neededEntriesSize ; i++)
						{
							IntPtr pItem = new IntPtr(pRasEntryName.ToInt64() + (i * cbBufferSize));
							EntryIdentifier item = new EntryIdentifier();
							object o = Marshal.PtrToStructure(pItem, rasEntryNameLocal.GetType());
							if (o != null)
							{
								rasEntryNameLocal = (ValueType)o;
								object oEntryName = RasNative.GetFieldValue(rasEntryNameLocal, "szEntryName");
								object oPhoneBookName = RasNative.GetFieldValue(rasEntryNameLocal, "szPhonebookPath");

								if (oEntryName != null)
									item.EntryName = (string)oEntryName;
				
								if (oPhoneBookName != null)
									item.PhoneBookName = (string)oPhoneBookName;
								aRasDevInfoLocal.Add(item);
							}
						}

						// With no entries the method returns Success and rasEntriesNames stays
						// null.
						if (neededEntriesSize > 0)
						{
							rasEntriesNames = new EntryIdentifier[aRasDevInfoLocal.Count];
							aRasDevInfoLocal.CopyTo(rasEntriesNames); 
						}
					}
				}
				Marshal.FreeHGlobal(pRasEntryName);
			}

			return retValue;
		}

		#endregion 
		
		#region RasCheckEntryPropertiesChange

        /// <summary>
        /// This function checks if the properties of a phone-book arrengement differ from a reference entry's properties.
        /// </summary>
        /// <param name="phoneBookName">Full path to the phone-book file to examine.</param>
        /// <param name="entryName">Null-terminated string specifying the phone-book entry's name.</param>
        /// <param name="rasEntry">Entry serving as a reference set of properties.</param>
        /// <returns>True, if the properties of the stored phone-book arrengement differ from rasEntry, otherwise false.</returns>
		public override bool EntryPropertiesDiffer(string phoneBookName, string entryName, PhoneBookEntry rasEntry)
		{
			// The stored entry is read into currentRasEntry through GetEntryProperties and then
			// compared field by field with the reference rasEntry.
			PhoneBookEntry currentRasEntry = new PhoneBookEntry();
			RasErrorCode err = this.GetEntryProperties(phoneBookName, entryName, ref currentRasEntry);
			// Any failure to read the stored entry falls through to the final return true, so
			// callers treat an unreadable entry as one that needs its properties written.
			if (err == RasErrorCode.RasError_Success)
			{
				// Every platform compares phone number, area code, country code and ID, five IP
				// addresses and nine boolean options. IP strings go through
				// AreIpAddressesDifferent instead of plain string equality.
				bool propertiesEqual = true;
					
				// propertiesEqual is an AND of such flags, so it ends up true only when nothing
				// differs.
				bool winNtEntryOptionsEqual = ((currentRasEntry.AreaCode == rasEntry.AreaCode) && 
					(currentRasEntry.CountryCode == rasEntry.CountryCode) && 
					(currentRasEntry.CountryId == rasEntry.CountryId) &&
					(currentRasEntry.LocalPhoneNumber == rasEntry.LocalPhoneNumber) &&
					(!AreIpAddressesDifferent(rasEntry.IPAddress, currentRasEntry.IPAddress)) &&
					(!AreIpAddressesDifferent(rasEntry.IPAddressDns, currentRasEntry.IPAddressDns)) &&
					(!AreIpAddressesDifferent(rasEntry.IPAddressDnsAlt, currentRasEntry.IPAddressDnsAlt)) &&
					(!AreIpAddressesDifferent(rasEntry.IPAddressWins, currentRasEntry.IPAddressWins)) &&
					(!AreIpAddressesDifferent(rasEntry.IPAddressWinsAlt, currentRasEntry.IPAddressWinsAlt)) &&
					rasEntry.IPHeaderCompression == currentRasEntry.IPHeaderCompression &&
					rasEntry.SoftwareCompression == currentRasEntry.SoftwareCompression &&
					rasEntry.RequireEncryptedPassword == currentRasEntry.RequireEncryptedPassword &&
					rasEntry.RequireDataEncryption == currentRasEntry.RequireDataEncryption &&
					rasEntry.RequirePap == currentRasEntry.RequirePap &&
					rasEntry.RequireChap == currentRasEntry.RequireChap &&
					rasEntry.RequireSpap == currentRasEntry.RequireSpap &&
					rasEntry.RequireMSChap == currentRasEntry.RequireMSChap &&
					rasEntry.RequireMSChap2 == currentRasEntry.RequireMSChap2
					);
				
				propertiesEqual &= winNtEntryOptionsEqual;
				// Windows 2000 and later also compare custom encryption, encryption type, EAP and
				// the Windows 95 MS-CHAP option. Several flags from the first group are compared
				// again here, which does not change the result.
				if (PlatformInfo.IsWin2000OrAbove)
				{
					bool win2000EntryOptionsEqual = (
						rasEntry.CustomEncryption == currentRasEntry.CustomEncryption &&
						rasEntry.EncryptionType == currentRasEntry.EncryptionType &&
						rasEntry.RequireChap == currentRasEntry.RequireChap &&
						rasEntry.RequireEap == currentRasEntry.RequireEap &&
						rasEntry.RequireMSChap == currentRasEntry.RequireMSChap &&
						rasEntry.RequireMSChap2 == currentRasEntry.RequireMSChap2 &&
						rasEntry.RequirePap == currentRasEntry.RequirePap &&
						rasEntry.RequireSpap == currentRasEntry.RequireSpap &&
						rasEntry.RequireW95MSChap == currentRasEntry.RequireW95MSChap
						);
					
					propertiesEqual &= win2000EntryOptionsEqual;

					// The XP check is nested inside the 2000 check, so NegotiateMultilink is
					// compared only when both platform tests pass.
					if (PlatformInfo.IsWinXPOrAbove)
					{
						bool winXPEntryOptionsEqual = (rasEntry.NegotiateMultilink == currentRasEntry.NegotiateMultilink);
						propertiesEqual &= winXPEntryOptionsEqual;
					}
				}

				// The return value is the inverse of propertiesEqual: false means the stored entry
				// already matches and no update is needed.
				if (propertiesEqual == true)
				{
					return false; // properties don't differ - good
				}
				else
				{
					return true; //properties differ
				}
			}

			// We were unable to check the entry props, so, lets try to set the props...
			return true;
		}

		#endregion
		
		#region RasSetEntryProperties

        /// <summary>
        /// This function creates a new phone-book entry or modifies an existing one.
        /// </summary>
        /// <param name="phoneBookName">Full path to the phone-book file containing the phone-book entry that governs the dial process.
        /// If no entry is found in the phone-book file that matches the dwfOption flag RASEO_ModemLights, RASEO_SwCompression and RASEO_IpHeaderCompression the property will be ignored, no error is returned.</param>
        /// <param name="entryName">Pointer to a null-terminated string specifying the phone-book entry's name. For converting UTF-16 (Unicode) data to ANSI, the counting characters are equal to String.Length+1.</param>
        /// <param name="rasEntry">This structure defines the properties of a phone-book entry that is created or modified.</param>
        /// <returns>See the WinRas documentation.</returns>
		public override RasErrorCode UpdateEntry(string phoneBookName, string entryName, PhoneBookEntry rasEntry)
		{
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			uint rasEntrySize = 0;
			IntPtr pRasEntry = IntPtr.Zero;
			// Returns RasError_Unknown without touching the phone book if no entry structure can
			// be created.
			ValueType rasEntryLocal = RasNative.CreateEntryProperties();
			if (rasEntryLocal != null)
			{
				// RASEO_RemoteDefaultGateway is always set. Every other option bit is added below
				// only when the matching rasEntry value asks for it.
				EntryOptions dwFOptions = EntryOptions.RASEO_RemoteDefaultGateway;
				RasNative.SetFieldValue(ref rasEntryLocal, "szLocalPhoneNumber", rasEntry.LocalPhoneNumber);
				RasNative.SetFieldValue(ref rasEntryLocal, "dwType", (uint)rasEntry.Type);
				string specificIPAddress = "0.0.0.0";
				string ipZeroAddress = "0";
				if ((rasEntry.IPAddress != null) &&
					(rasEntry.IPAddress.Length > 0) &&
					(rasEntry.IPAddress != specificIPAddress) && 
					(rasEntry.IPAddress != ipZeroAddress))
				{
					dwFOptions |= EntryOptions.RASEO_SpecificIpAddr;;
					String[] parts = rasEntry.IPAddress.Split(new char[] { '.' });
					if (parts.Length == 4)
					{
						RasNative.IpAddressBytes ipAddresses = new RasNative.IpAddressBytes();
						ipAddresses.FirstOctet = Convert.ToByte(parts[0], 10);
						ipAddresses.SecondOctet = Convert.ToByte(parts[1], 10);
						ipAddresses.ThirdOctet = Convert.ToByte(parts[2], 10);
						ipAddresses.FourthOctet = Convert.ToByte(parts[3], 10);
						RasNative.SetFieldValue(ref rasEntryLocal, "ipaddr", ipAddresses);
					}
				}

				// Any nonzero country ID, any nonzero country code or a non-empty area code sets
				// UseCountryAndAreaCodes. Fields left at zero or empty are not written.
				if (rasEntry.CountryId != 0)
				{
					dwFOptions |= EntryOptions.RASEO_UseCountryAndAreaCodes;
					RasNative.SetFieldValue(ref rasEntryLocal, "dwCountryID", rasEntry.CountryId);
				}

				if (rasEntry.CountryCode != 0)
				{
					dwFOptions |= EntryOptions.RASEO_UseCountryAndAreaCodes;
					RasNative.SetFieldValue(ref rasEntryLocal, "dwCountryCode", rasEntry.CountryCode);
				}

				if ((rasEntry.AreaCode != null) && (rasEntry.AreaCode.Length > 0))
				{
					dwFOptions |= EntryOptions.RASEO_UseCountryAndAreaCodes;
					RasNative.SetFieldValue(ref rasEntryLocal, "szAreaCode", rasEntry.AreaCode);
				}

				// Each boolean adds its bit or 0. The casts are needed because the conditional
				// produces a uint, not an EntryOptions value.
				dwFOptions |= (EntryOptions)(rasEntry.IPHeaderCompression ? (uint)EntryOptions.RASEO_IpHeaderCompression : 0);
				dwFOptions |= (EntryOptions)(rasEntry.SoftwareCompression ? (uint)EntryOptions.RASEO_SwCompression : 0);
				dwFOptions |= (EntryOptions)(rasEntry.RequireEap ? (uint)EntryOptions.RASEO_RequireEap : 0);
				dwFOptions |= (EntryOptions)(rasEntry.RequirePap ? (uint)EntryOptions.RASEO_RequirePap : 0);
				dwFOptions |= (EntryOptions)(rasEntry.RequireSpap ? (uint)EntryOptions.RASEO_RequireSpap : 0);
				dwFOptions |= (EntryOptions)(rasEntry.RequireChap ? (uint)EntryOptions.RASEO_RequireChap : 0);
				dwFOptions |= (EntryOptions)(rasEntry.RequireMSChap ? (uint)EntryOptions.RASEO_RequireMsCHAP : 0);
				dwFOptions |= (EntryOptions)(rasEntry.RequireMSChap2 ? (uint)EntryOptions.RASEO_RequireMsCHAP2 : 0);
				dwFOptions |= (EntryOptions)(rasEntry.RequireW95MSChap ? (uint)EntryOptions.RASEO_RequireW95MSCHAP : 0);
				dwFOptions |= (EntryOptions)(rasEntry.RequireEncryptedPassword ? (uint)EntryOptions.RASEO_RequireEncryptedPw : 0);
				dwFOptions |= (EntryOptions)(rasEntry.CustomEncryption ? (uint)EntryOptions.RASEO_Custom : 0);
				dwFOptions |= (EntryOptions)(rasEntry.RequireDataEncryption ? (uint)EntryOptions.RASEO_RequireDataEncryption : 0);

				// Internet and UseGlobalDeviceSettings are always set. DontNegotiateMultilink is
				// added when NegotiateMultilink is false, so the stored bit is the opposite of the
				// property; GetEntryProperties turns it back.
				ExtendedEntryOptions dwfOptions2 =  ExtendedEntryOptions.RASEO2_Internet | ExtendedEntryOptions.RASEO2_UseGlobalDeviceSettings;
				dwfOptions2 |= (ExtendedEntryOptions)(rasEntry.NegotiateMultilink ? 0 : (uint)ExtendedEntryOptions.RASEO2_DontNegotiateMultilink);
				
				if ((rasEntry.IPAddressDns != null) &&
					(rasEntry.IPAddressDns.Length > 0) &&
					(rasEntry.IPAddressDns != specificIPAddress) && 
					(rasEntry.IPAddressDns != ipZeroAddress))
				{
					// All four name-server addresses share the SpecificNameServers flag, so giving
					// any one of them sets it for all. Address fields that are not given keep
					// whatever the factory put in them.
					dwFOptions |= EntryOptions.RASEO_SpecificNameServers;;
					String[] parts = rasEntry.IPAddressDns.Split(new char[] { '.' });
					if (parts.Length == 4)
					{
						RasNative.IpAddressBytes ipAddresses = new RasNative.IpAddressBytes();
						ipAddresses.FirstOctet = Convert.ToByte(parts[0], 10);
						ipAddresses.SecondOctet = Convert.ToByte(parts[1], 10);
						ipAddresses.ThirdOctet = Convert.ToByte(parts[2], 10);
						ipAddresses.FourthOctet = Convert.ToByte(parts[3], 10);
						RasNative.SetFieldValue(ref rasEntryLocal, "ipaddrDns", ipAddresses);
					}
				}

				if ((rasEntry.IPAddressDnsAlt != null) &&
					(rasEntry.IPAddressDnsAlt.Length > 0) &&
					(rasEntry.IPAddressDnsAlt != specificIPAddress) && 
					(rasEntry.IPAddressDnsAlt != ipZeroAddress))
				{
					// Same parsing and flag handling as the primary DNS address, stored in
					// ipaddrDnsAlt.
					dwFOptions |= EntryOptions.RASEO_SpecificNameServers;;
					String[] parts = rasEntry.IPAddressDnsAlt.Split(new char[] { '.' });
					if (parts.Length == 4)
					{
						RasNative.IpAddressBytes ipAddresses = new RasNative.IpAddressBytes();
						ipAddresses.FirstOctet = Convert.ToByte(parts[0], 10);
						ipAddresses.SecondOctet = Convert.ToByte(parts[1], 10);
						ipAddresses.ThirdOctet = Convert.ToByte(parts[2], 10);
						ipAddresses.FourthOctet = Convert.ToByte(parts[3], 10);
						RasNative.SetFieldValue(ref rasEntryLocal, "ipaddrDnsAlt", ipAddresses);
					}
				}

				if ((rasEntry.IPAddressWins != null) &&
					(rasEntry.IPAddressWins.Length > 0) &&
					(rasEntry.IPAddressWins != specificIPAddress) && 
					(rasEntry.IPAddressWins != ipZeroAddress))
				{
					// Same parsing and flag handling, stored in ipaddrWins.
					dwFOptions |= EntryOptions.RASEO_SpecificNameServers;;
					String[] parts = rasEntry.IPAddressWins.Split(new char[] { '.' });
					if (parts.Length == 4)
					{
						RasNative.IpAddressBytes ipAddresses = new RasNative.IpAddressBytes();
						ipAddresses.FirstOctet = Convert.ToByte(parts[0], 10);
						ipAddresses.SecondOctet = Convert.ToByte(parts[1], 10);
						ipAddresses.ThirdOctet = Convert.ToByte(parts[2], 10);
						ipAddresses.FourthOctet = Convert.ToByte(parts[3], 10);
						RasNative.SetFieldValue(ref rasEntryLocal, "ipaddrWins", ipAddresses);
					}
				}

				if ((rasEntry.IPAddressWinsAlt != null) &&
					(rasEntry.IPAddressWinsAlt.Length > 0) &&
					(rasEntry.IPAddressWinsAlt != specificIPAddress) && 
					(rasEntry.IPAddressWinsAlt != ipZeroAddress))
				{
					// Same parsing and flag handling, stored in ipaddrWinsAlt.
					dwFOptions |= EntryOptions.RASEO_SpecificNameServers;;
					String[] parts = rasEntry.IPAddressWinsAlt.Split(new char[] { '.' });
					if (parts.Length == 4)
					{
						RasNative.IpAddressBytes ipAddresses = new RasNative.IpAddressBytes();
						ipAddresses.FirstOctet = Convert.ToByte(parts[0], 10);
						ipAddresses.SecondOctet = Convert.ToByte(parts[1], 10);
						ipAddresses.ThirdOctet = Convert.ToByte(parts[2], 10);
						ipAddresses.FourthOctet = Convert.ToByte(parts[3], 10);
						RasNative.SetFieldValue(ref rasEntryLocal, "ipaddrWinsAlt", ipAddresses);
					}
				}

				// Device type and name are written only when both are non-empty; supplying just
				// one leaves both fields as created.
				if ((rasEntry.DeviceType != null) && (rasEntry.DeviceType.Length > 0) &&
					(rasEntry.DeviceName != null) && (rasEntry.DeviceName.Length > 0))
				{
					RasNative.SetFieldValue(ref rasEntryLocal, "szDeviceType", rasEntry.DeviceType);
					RasNative.SetFieldValue(ref rasEntryLocal, "szDeviceName", rasEntry.DeviceName);
				}
				
				// Framing is fixed to PPP and network protocols to IP regardless of rasEntry. Both
				// option words are written only now, after every bit has been gathered.
				RasNative.SetFieldValue(ref rasEntryLocal, "dwEncryptionType", (uint)rasEntry.EncryptionType);
				RasNative.SetFieldValue(ref rasEntryLocal, "dwFramingProtocol", (uint)FramingProtocols.RASFP_Ppp);
				RasNative.SetFieldValue(ref rasEntryLocal, "dwfNetProtocols", (uint)NetworkProtocols.RASNP_Ip);
				RasNative.SetFieldValue(ref rasEntryLocal, "dwfOptions", (uint)dwFOptions);
				RasNative.SetFieldValue(ref rasEntryLocal, "dwfOptions2", (uint)dwfOptions2);
				RasNative.SetFieldValue(ref rasEntryLocal, "dwVpnStrategy", (uint)rasEntry.VpnStrategy);
				
				// The size given to the API is the managed size of whichever structure variant
				// CreateEntryProperties returned.
				rasEntrySize = (uint)Marshal.SizeOf(rasEntryLocal);
				pRasEntry	 = Marshal.AllocHGlobal(Marshal.SizeOf(rasEntryLocal));
				Marshal.StructureToPtr(rasEntryLocal, pRasEntry, false);
				if (pRasEntry != IntPtr.Zero)
				{
					// A one-byte placeholder and a size of 0 are passed for the trailing buffer
					// argument, so no extra buffer data reaches the API.
					byte apbPhoneNumber = 0;
					uint cbSubEntries = 0;
					if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
						ConnectionManager.Logger.Info("RasSetEntryProperties(" + phoneBookName + "," + entryName + "," + pRasEntry + "," 
							+ rasEntrySize  + ",..)");
			
					// The same call creates the entry, or replaces the stored properties of an
					// existing entry with this name.
					retValue = RasNative.RasSetEntryProperties(
						phoneBookName,
						entryName, 
						pRasEntry,
						rasEntrySize,
						ref apbPhoneNumber,
						cbSubEntries);

                    if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
                        ConnectionManager.Logger.ErrorFormat("RasSetEntryProperties returns {0}", retValue);
                }
				// Freed once the call has returned, whether it succeeded or not.
				Marshal.FreeHGlobal(pRasEntry);
			}

			return retValue;
		}

		#endregion

		#region RasGetEntryProperties

        /// <summary>
        /// This function retrieves information about an existing phone-book entry.
        /// </summary>
        /// <param name="phoneBookName">Full path to the phone-book file containing the entry. </param>
        /// <param name="entryName">Null-terminated string containing the name of the entry.</param>
        /// <param name="rasEntry">Receives the RAS entry information, contents depend on the OS version.</param>
        /// <returns>See the WinRas documentation.</returns>
		public override RasErrorCode GetEntryProperties(string phoneBookName, string entryName, 
			ref PhoneBookEntry rasEntry)
		{
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			uint rasEntryBufSize = 0;
			IntPtr pRasEntry = IntPtr.Zero;
			ValueType rasEntryLocal = RasNative.CreateEntryProperties();
			if (rasEntryLocal != null)
			{
				// rasEntryBufSize passes the structure size by reference, so the API can both read
				// it and report a size back.
				rasEntryBufSize = (uint)Marshal.SizeOf(rasEntryLocal);
				pRasEntry = Marshal.AllocHGlobal(Marshal.SizeOf(rasEntryLocal));
				Marshal.StructureToPtr(rasEntryLocal, pRasEntry, false);
				if (pRasEntry != IntPtr.Zero)
				{
					// Placeholders for the trailing buffer and size arguments, which this method
					// never reads.
					byte dummy = 0;
					uint cbSubEntry = 0;

					if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
						ConnectionManager.Logger.Info("RasGetEntryProperties(" + phoneBookName + "," + entryName + "," + pRasEntry + "," 
							+ rasEntryBufSize  + ",..)");

					retValue = RasNative.RasGetEntryProperties(
						phoneBookName,
						entryName, 
						pRasEntry,
						ref rasEntryBufSize,
						ref dummy,
						ref cbSubEntry);

					if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
						ConnectionManager.Logger.ErrorFormat("RasGetEntryProperties returns {0}.", retValue);

					
					if (retValue == RasErrorCode.RasError_Success)
					{
						rasEntryLocal = (ValueType)Marshal.PtrToStructure(pRasEntry, rasEntryLocal.GetType());
						// dwFOptions starts at zero. If the structure has no dwfOptions value,
						// every flag-derived property below comes out false and the flag-gated
						// fields take their unset defaults.
						EntryOptions dwFOptions = 0;

						// Name comes from the argument, not from the structure.
						rasEntry.Name = entryName;

						object oValue;

						if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "dwfOptions")) != null)
						{
							dwFOptions = (EntryOptions)oValue;
						}
					
						// The phone number is always assigned, with "" when the field has no
						// value; "as string" yields null if the value is not a string.
						if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "szLocalPhoneNumber")) != null)
						{
							rasEntry.LocalPhoneNumber = oValue as string;
						}
						else 
						{
							rasEntry.LocalPhoneNumber = "";
						}

						if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "dwType")) != null)
						{
							rasEntry.Type = (EntryType)oValue;
						}

						
						if ((dwFOptions & EntryOptions.RASEO_SpecificIpAddr) == EntryOptions.RASEO_SpecificIpAddr)
						{							
							if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "ipaddr")) != null)
							{
								RasNative.IpAddressBytes ip = (RasNative.IpAddressBytes)oValue;
								rasEntry.IPAddress = ip.FirstOctet + "." + ip.SecondOctet + "." + ip.ThirdOctet + "." + ip.FourthOctet;
							}
							else
							{
								rasEntry.IPAddress = "0.0.0.0";
							}
						}
						else
						{
							rasEntry.IPAddress = "0.0.0.0";
						}
						
						// Country ID, country code and area code are read only when
						// UseCountryAndAreaCodes is set; otherwise they come out as 0, 0 and "".
						if ((dwFOptions & EntryOptions.RASEO_UseCountryAndAreaCodes) == EntryOptions.RASEO_UseCountryAndAreaCodes)
						{
							if ((oValue= RasNative.GetFieldValue(rasEntryLocal, "dwCountryID")) != null)
							{
								rasEntry.CountryId = (uint)oValue;	
							}
							else
							{
								rasEntry.CountryId = 0;
							}
						}
						else
						{
							rasEntry.CountryId = 0;
						}

						if ((dwFOptions & EntryOptions.RASEO_UseCountryAndAreaCodes) == EntryOptions.RASEO_UseCountryAndAreaCodes)
						{
							if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "dwCountryCode")) != null)
							{
								rasEntry.CountryCode = (uint)oValue;	
							}
							else
							{
								rasEntry.CountryCode = 0;
							}
						}
						else
						{
							rasEntry.CountryCode = 0;
						}	

						if ((dwFOptions & EntryOptions.RASEO_UseCountryAndAreaCodes) == EntryOptions.RASEO_UseCountryAndAreaCodes)
						{
							if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "szAreaCode")) != null)
							{
								rasEntry.AreaCode = oValue as string;	
							}
							else
							{
								rasEntry.AreaCode = "";
							}
						}
						else
						{
							rasEntry.AreaCode = "";
						}


						// Each of these booleans is true only when its bit is set in dwfOptions,
						// matching the bits UpdateEntry writes for the same properties.
						rasEntry.IPHeaderCompression = ((dwFOptions & EntryOptions.RASEO_IpHeaderCompression) == EntryOptions.RASEO_IpHeaderCompression);
						rasEntry.SoftwareCompression = ((dwFOptions & EntryOptions.RASEO_SwCompression) == EntryOptions.RASEO_SwCompression);
						rasEntry.RequireEap = ((dwFOptions & EntryOptions.RASEO_RequireEap) == EntryOptions.RASEO_RequireEap);
						rasEntry.RequirePap = ((dwFOptions & EntryOptions.RASEO_RequirePap) == EntryOptions.RASEO_RequirePap);
						rasEntry.RequireSpap = ((dwFOptions & EntryOptions.RASEO_RequireSpap) == EntryOptions.RASEO_RequireSpap);
						rasEntry.RequireChap = ((dwFOptions & EntryOptions.RASEO_RequireChap) == EntryOptions.RASEO_RequireChap);
						rasEntry.RequireMSChap = ((dwFOptions & EntryOptions.RASEO_RequireMsCHAP) == EntryOptions.RASEO_RequireMsCHAP);
						rasEntry.RequireMSChap2 = ((dwFOptions & EntryOptions.RASEO_RequireMsCHAP2) == EntryOptions.RASEO_RequireMsCHAP2);
						rasEntry.RequireEncryptedPassword = ((dwFOptions & EntryOptions.RASEO_RequireEncryptedPw) == EntryOptions.RASEO_RequireEncryptedPw);
						rasEntry.CustomEncryption = ((dwFOptions & EntryOptions.RASEO_Custom) == EntryOptions.RASEO_Custom);
						rasEntry.RequireDataEncryption = ((dwFOptions & EntryOptions.RASEO_RequireDataEncryption) == EntryOptions.RASEO_RequireDataEncryption);

						if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "dwEncryptionType")) != null)
						{
							rasEntry.EncryptionType = (EntryEncryptionType)oValue;
						}

						// Multilink is the negation of DontNegotiateMultilink, mirroring
						// UpdateEntry. A structure without a dwfOptions2 value yields false.
						if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "dwfOptions2")) != null)
						{
							ExtendedEntryOptions dwfOptions2 = (ExtendedEntryOptions)oValue;
							rasEntry.NegotiateMultilink = !((dwfOptions2 & ExtendedEntryOptions.RASEO2_DontNegotiateMultilink) == ExtendedEntryOptions.RASEO2_DontNegotiateMultilink);
						}
						else
						{
							rasEntry.NegotiateMultilink = false;
						}

						if ((dwFOptions & EntryOptions.RASEO_SpecificNameServers) == EntryOptions.RASEO_SpecificNameServers)
						{
							if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "ipaddrDns")) != null)
							{
								RasNative.IpAddressBytes ipDns = (RasNative.IpAddressBytes)oValue;
								rasEntry.IPAddressDns = ipDns.FirstOctet + "." + ipDns.SecondOctet + "." + ipDns.ThirdOctet + "." + ipDns.FourthOctet;
							}
							else
							{
								rasEntry.IPAddressDns = "0.0.0.0";
							}

							if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "ipaddrDnsAlt")) != null)
							{
								RasNative.IpAddressBytes ipDnsAlt = (RasNative.IpAddressBytes)oValue;
								rasEntry.IPAddressDnsAlt = ipDnsAlt.FirstOctet + "." + ipDnsAlt.SecondOctet + "." + ipDnsAlt.ThirdOctet + "." + ipDnsAlt.FourthOctet;
							}
							else
							{
								rasEntry.IPAddressDnsAlt = "0.0.0.0";
							}

							if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "ipaddrWins")) != null)
							{
								RasNative.IpAddressBytes ipWins = (RasNative.IpAddressBytes)oValue;
								rasEntry.IPAddressWins = ipWins.FirstOctet + "." + ipWins.SecondOctet + "." + ipWins.ThirdOctet + "." + ipWins.FourthOctet;
							}
							else
							{
								rasEntry.IPAddressWins = "0.0.0.0";
							}

							if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "ipaddrWinsAlt")) != null)
							{
								RasNative.IpAddressBytes ipWinsAlt = (RasNative.IpAddressBytes)oValue;
								rasEntry.IPAddressWinsAlt = ipWinsAlt.FirstOctet + "." + ipWinsAlt.SecondOctet + "." + ipWinsAlt.ThirdOctet + "." + ipWinsAlt.FourthOctet;
							}
							else
							{
								rasEntry.IPAddressWinsAlt = "0.0.0.0";
							}
						}
						else
						{							
							rasEntry.IPAddressDns = "0.0.0.0";
							rasEntry.IPAddressDnsAlt = "0.0.0.0";
							rasEntry.IPAddressWins = "0.0.0.0";
							rasEntry.IPAddressWinsAlt = "0.0.0.0";
						}

						// Device name, device type, encryption type and VPN strategy are assigned
						// only when present. Since rasEntry is passed by reference, anything not
						// assigned keeps the caller's value.
						if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "szDeviceName")) != null)
						{
							rasEntry.DeviceName = oValue as string;	
						}

						if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "szDeviceType")) != null)
						{
							rasEntry.DeviceType = oValue as string;	
						}

						if ((oValue = RasNative.GetFieldValue(rasEntryLocal, "dwVpnStrategy")) != null)
						{
							rasEntry.VpnStrategy = (VpnStrategyType)oValue;	
						}
					}
					// Freed inside the allocation check, after every field has been read.
					Marshal.FreeHGlobal(pRasEntry);
				}
			}
			return retValue;
		}
		#endregion 

		#region RasGetCredentials

        /// <summary>
        /// This function retrieves connection connection credential information 
        /// for the current user or for all users of the computer.
        /// </summary>
        /// <param name="phoneBookName">Full path to the phone-book file containing the entry.</param>
        /// <param name="entryName">Null-terminated string containing the name of the entry.</param>
        /// <param name="rasCredentials">Receives the credentials.</param>
        /// <returns>See the WinRas documentation.</returns>
		public override RasErrorCode GetCredentials(string phoneBookName, string entryName, 
			ref EntryCredentials rasCredentials)
		{
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			IntPtr pRasCredentials = IntPtr.Zero;
			ValueType rasCredentialsLocal = RasNative.CreateCredentials();
			if (rasCredentialsLocal != null)
			{
				// The size is used only in the debug log; the native call receives just the
				// pointer.
				uint rasCredentialsBufSize = Convert.ToUInt32(Marshal.SizeOf(rasCredentialsLocal));
				pRasCredentials = Marshal.AllocHGlobal(Marshal.SizeOf(rasCredentialsLocal));
				Marshal.StructureToPtr(rasCredentialsLocal, pRasCredentials, false);

				if (pRasCredentials != IntPtr.Zero)
				{
					if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
						ConnectionManager.Logger.Info("RasGetCredentials(" + phoneBookName + "," + entryName +
							"," + pRasCredentials + "," + rasCredentialsBufSize + ",..)");

					retValue = RasNative.RasGetCredentials(
						phoneBookName,
						entryName, 
						pRasCredentials);
					if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
						ConnectionManager.Logger.ErrorFormat("RasGetCredentials returns {0}.", retValue);
					
					// On success, Mask and the three strings are copied only when their fields
					// have values. rasCredentials is passed by reference, so anything not copied,
					// and everything after a failure, keeps its incoming value.
					if (retValue == RasErrorCode.RasError_Success)
					{
						rasCredentialsLocal = (ValueType)Marshal.PtrToStructure(pRasCredentials, rasCredentialsLocal.GetType());
						object oValue;

						if ((oValue = RasNative.GetFieldValue(rasCredentialsLocal, "dwMask")) != null)
							rasCredentials.Mask = (int)oValue;

						if ((oValue = RasNative.GetFieldValue(rasCredentialsLocal, "szUserName")) != null)
							rasCredentials.UserName = oValue as string;

						if ((oValue = RasNative.GetFieldValue(rasCredentialsLocal, "szPassword")) != null)
							rasCredentials.Password = oValue as string;

						if ((oValue = RasNative.GetFieldValue(rasCredentialsLocal, "szDomain")) != null)
							rasCredentials.Domain = oValue as string;

					}
					Marshal.FreeHGlobal(pRasCredentials);
				}
			}

			return retValue;
		}

		#endregion

		#region RasSetCredentials

        /// <summary>
        /// This function sets credential information for a phone-book entry in 
        /// the current user's credential store.
        /// </summary>
        /// <param name="phoneBookName">Full path to the phone-book file containing the entry.</param>
        /// <param name="entryName">Null-terminated string containing the name of the entry.</param>
        /// <param name="rasCredentials">Contains the credentials to be set.</param>
        /// <param name="clearCredentials">Ignored.</param>
        /// <returns>See the WinRas documentation.</returns>
		public override RasErrorCode SetCredentials(string phoneBookName, string entryName, 
			EntryCredentials rasCredentials, bool clearCredentials)
		{
			RasErrorCode retValue = RasErrorCode.RasError_Unknown;
			uint rasCredentialsSize = 0;
			IntPtr pRasCredentials = IntPtr.Zero;

			ValueType rasCredentialsLocal = RasNative.CreateCredentials();
			if (rasCredentialsLocal != null)
			{
				// Mask is converted to uint before being stored; the three strings are stored as
				// given.
				RasNative.SetFieldValue(ref rasCredentialsLocal, "dwMask", (uint)rasCredentials.Mask);
				RasNative.SetFieldValue(ref rasCredentialsLocal, "szUserName", rasCredentials.UserName);
				RasNative.SetFieldValue(ref rasCredentialsLocal, "szPassword", rasCredentials.Password);
				RasNative.SetFieldValue(ref rasCredentialsLocal, "szDomain", rasCredentials.Domain);
				rasCredentialsSize = (uint)Marshal.SizeOf(rasCredentialsLocal);
				pRasCredentials = Marshal.AllocHGlobal(Marshal.SizeOf(rasCredentialsLocal));
				Marshal.StructureToPtr(rasCredentialsLocal, pRasCredentials, false);

				if (pRasCredentials != IntPtr.Zero)
				{
					if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
						ConnectionManager.Logger.Info("RasSetCredentials(" + phoneBookName + "," + entryName +
							"," + pRasCredentials + "," + rasCredentialsSize + ",..)");

					// The final argument is the constant 0.
					retValue = RasNative.RasSetCredentials(
						phoneBookName,
						entryName, 
						pRasCredentials,
						0);
					if (ConnectionManager.Logger != null && retValue != RasErrorCode.RasError_Success)
						ConnectionManager.Logger.ErrorFormat("RasSetCredentials returns {0}.", retValue);
					// Freed right after the call, inside the allocation check.
					Marshal.FreeHGlobal(pRasCredentials);
				}
			}

			return retValue;
		}

		#endregion
	
		#region RasGetErrorString

        /// <summary>
        /// This function returns an error string corresponding to a specified error code.
        /// </summary>
        /// <param name="errorValue">Error code to be described by this function.</param>
        /// <param name="errorDescription">Receives the error description</param>
        /// <returns>Success if function was successful, otherwise an error ocurred.</returns>
		public override RasErrorCode GetErrorString(int errorValue, out string errorDescription)
		{
			// errorDescription is "" on every path that does not read text from the buffer.
			errorDescription = "";
			// Fixed 512-byte buffer for the native function to write its null-terminated text
			// into.
			int bufferSize = 512;    
			IntPtr pErrorValue = System.Runtime.InteropServices.Marshal.AllocHGlobal(bufferSize);
			// errorValue is converted to an unsigned code first; a negative value makes
			// Convert.ToUInt32 throw OverflowException.
			if (RasNative.RasGetErrorString(
					Convert.ToUInt32(errorValue),
					pErrorValue,
					bufferSize) == RasErrorCode.RasError_Success)
			{
				try
				{
					// PtrToStringAuto reads up to the first null character, using the platform's
					// default character width.
					errorDescription = System.Runtime.InteropServices.Marshal.PtrToStringAuto(pErrorValue);
				}
				catch (OutOfMemoryException ex)
				{
                    // Only OutOfMemoryException is handled here. errorDescription stays "" and the
                    // method still returns Success. This line logs without first checking that a
                    // logger exists.
                    ConnectionManager.Logger.Error(ex.Message + ex.StackTrace);
				}
				// The buffer is freed on both the success and the failure path before returning.
				System.Runtime.InteropServices.Marshal.FreeHGlobal(pErrorValue);
                return RasErrorCode.RasError_Success;
            }
			System.Runtime.InteropServices.Marshal.FreeHGlobal(pErrorValue);
            return RasErrorCode.RasError_Unknown;
        }

		#endregion

		#endregion


		#region OnRasDialFunc

        /// <summary>
        /// Event handler method
        /// </summary>
        /// <param name="hRasConn"></param>
        /// <param name="unMsg"></param>
        /// <param name="rascs"></param>
        /// <param name="dwError"></param>
        /// <param name="dwExtended"></param>
		protected void OnDialStateChanged (IntPtr hRasConn, uint unMsg, 
			RasConnectionState rascs, uint dwError, uint dwExtended)
		{
            // On Win32Windows only, reaching RasConnected records the start time and baseline
            // counters. The field itself is passed as the out argument, so GetConnectionStatistics
            // writes straight into caRasStatistics. Within that call the result and the baseline
            // are one object, and x += (total - x) leaves it holding the raw summed counters. The
            // object created just above is replaced during the call.
            if (Environment.OSVersion.Platform == PlatformID.Win32Windows && rascs == RasConnectionState.RasConnected)
            {
                caRasStatistics = new ConnectionStats();
                caConnectionStartTime = DateTime.Now;
                this.GetConnectionStatistics(hRasConn, out caRasStatistics);
            }


			// dwError is converted to a signed Int32 for the event arguments.
			RasConnectionStateEventArgs args = new RasConnectionStateEventArgs(hRasConn, rascs, Convert.ToInt32(dwError));
			// Subscribers are notified before any hang-up below, so they see the state and error
			// while the handle is still in hashConnEntry.
			OnRasApiEvent(args);
		
			if (ConnectionManager.Logger != null && ConnectionManager.Logger.Severity == global::App.Ndis.LogLevel2.Debug)
				ConnectionManager.Logger.Info(String.Format("RasDialFunc: H:{0} - State:{1}.", hRasConn, rascs));

            // A nonzero dwError hangs up the connection, which also removes its entry name from
            // hashConnEntry. The exception is when the handle's value is 65535.
            if (dwError != 0 && ((IntPtr)(hRasConn)).ToInt32() != 65535)
            {
			    // Handle error
			    this.HangUp(hRasConn);
            }
		}

		#endregion

		#region GetHandleByEntryName

        /// <summary>
        /// This function loops on pending connections to retrieve the connection handle.
        /// </summary>
        /// <param name="entryName">IN.the entry name</param>
        /// <param name="hRasConn">OUT.the connection handle</param>
        /// <returns>See above.</returns>
		public override RasErrorCode FindConnectionHandle(string entryName, out IntPtr hRasConn)
		{
			// hRasConn is zero whenever no match is found.
			hRasConn = IntPtr.Zero;
			// Names are compared ignoring case under the invariant culture, and the first match in
			// Hashtable enumeration order wins. That order is not defined, so if two live handles
			// share a name, either may be returned. Only handles dialed by this object are
			// searched.
			foreach (DictionaryEntry de in hashConnEntry)
			{
				if (String.Compare(de.Value as string, entryName, true, CultureInfo.InvariantCulture) == 0)
				{
					hRasConn = (IntPtr)de.Key;
					return RasErrorCode.RasError_Success;
				}
			}
			return RasErrorCode.RasError_Cannot_Find_Phonebook_Entry;
		}
		#endregion 

		#region GetEntryNameByHandle

        /// <summary>
        /// This function loops on pending connections to retrieve the entry name.
        /// </summary>
        /// <param name="hRasConn">IN.the connection handle</param>
        /// <param name="entryName">OUT.the entry name</param>
		/// <returns>See the WinRas documentation.</returns>
        public override RasErrorCode GetConnectionEntryName(IntPtr hRasConn, out string entryName)
		{
			entryName = null;
			// The Hashtable indexer returns null for a missing key instead of throwing. A handle
			// that was dialed with a null entry name also yields null and takes the fallback path.
			object oValue = hashConnEntry[hRasConn];
			if (oValue != null)
			{
				// A non-null value that is not a string ends in Cannot_Find_Phonebook_Entry
				// without trying the fallback.
				String sValue = oValue as String;
				if (sValue != null)
				{
					entryName = sValue;
					return RasErrorCode.RasError_Success;
				}
			}
			else
			{
				// The fallback enumerates the connections that are active right now, so handles
				// from outside this object, or already removed by HangUp, can still be named
				// through ProfileName.
				ActiveConnection[] connections;
				if 	(this.EnumActiveConnections(out connections) == RasErrorCode.RasError_Success && connections != null)
				{
					foreach (ActiveConnection rasConn in connections)
					{
						if (rasConn.Handle == hRasConn)
						{
							entryName = rasConn.ProfileName;
							return RasErrorCode.RasError_Success;
						}
					}
				}
			}
			return RasErrorCode.RasError_Cannot_Find_Phonebook_Entry;
		}

		#endregion

		/// <summary>
		/// Shape of the dial-progress callback passed to RasNative.RasDial: handle, message,
		/// connection state, error and extended error. OnDialStateChanged matches it and is bound
		/// to it in DialEntry.
		/// </summary>
		public delegate void RasDialCallback(IntPtr hRasConn, uint unMsg, 
			RasConnectionState rascs, uint dwError, uint dwExtendedError);
    }
}
