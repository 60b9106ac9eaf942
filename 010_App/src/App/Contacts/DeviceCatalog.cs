/*
 * Tracks devices and their ports through a native discovery library, and publishes the results for
 * other threads. The first Start launches DiscoveryLoop on a background thread, and the matching
 * last Stop ends it; StartCount counts the calls in between. Each pass of the loop reads the
 * library's device records, merges them with the devices from DeviceScanner and an optional
 * DeviceSession device, and publishes new arrays and change tags under SyncLock. Callers read
 * Devices or poll HasChangesSince, then lock, find or release ports by serial number or port name.
 * A lock request for the session device returns "<fake>" and does not reach the library.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Text;

using Microsoft.Win32;

using App.Contacts.Sim;
using App.Contacts2;
using App.Ndis;
using App.SyncAt;
using App.VCardMessaging;

namespace App.Contacts
{
	/// <summary>
	/// Tracks connected devices and their ports through the native discovery library.
	/// </summary>
	public partial class DeviceCatalog
	{
		#region Import

		/// <summary>
		/// Every import binds to serialportLib.dll by entry point name, and string parameters
		/// marked LPWStr are passed as UTF-16.
		/// </summary>
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_Start2")]
		private static extern void DiscoveryStart2(DiscoveryConfiguration configuration);
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_Stop")]
		private static extern void DiscoveryStop();
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_IsStarted")]
		private static extern int DiscoveryIsStarted();

		[DllImport("serialportLib.dll", EntryPoint = "Discovery_Suspend")]
		private static extern void DiscoverySuspend();
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_Suspend2")]
		private static extern bool DiscoverySuspend2(bool iDisableCom, int iMaxWait);
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_Resume")]
		private static extern void DiscoveryResume();
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_Suspended")]
		private static extern int DiscoverySuspended();

		[DllImport("serialportLib.dll", EntryPoint = "Discovery_ForceRefresh")]
		private static extern void DiscoveryForceRefresh();

		[DllImport("serialportLib.dll", EntryPoint = "Discovery_PowerResume2")]
		private static extern void DiscoveryPowerResume2(DiscoveryConfiguration configuration);
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_PowerSuspend")]
		private static extern void DiscoveryPowerSuspend();

		[DllImport("serialportLib.dll", EntryPoint = "Discovery_IsServer")]
		private static extern int DiscoveryIsServer();
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_GetDevicesCount")]
		private static extern UInt32 DiscoveryGetDevicesCount();

		/// <summary>
		/// DiscoveryLoop passes the last change version it saw, a buffer of DeviceInfo records and
		/// the buffer's capacity in records; it uses the returned int as the new version, and
		/// treats a returned length of -1 as a signal to grow the buffer and retry.
		/// </summary>
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_LoadChanges2", CharSet = CharSet.Unicode)]
		private static extern int DiscoveryLoadChanges2(int iVersion, 
			IntPtr ipDevices, ref int ipDevicesLength);

		[DllImport("serialportLib.dll", EntryPoint = "Discovery_ListDevicePorts2w")]
		private static extern int DiscoveryListDevicePorts2w(
			long iImei, 
			byte []oBuffer,
			int iLen);

		[DllImport("serialportLib.dll", EntryPoint = "Discovery_UnlockPort")]
		private static extern void DiscoveryUnlockPort(int iPort);
		/// <summary>
		/// Takes up to four candidate port ids, with 0 in unused slots, as LockDeviceForcing fills
		/// them; LockDeviceForcing treats a result of 0 as no port locked.
		/// </summary>
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_LockPort3w", CharSet = CharSet.Unicode)]
		private static extern int DiscoveryLockPort3w(
				long iImei,
				int iMultiplexAllowed,
				[MarshalAs(UnmanagedType.LPWStr)] string iOwnerName,
				int iPort1,
				int iPort2,
				int iPort3,
				int iPort4);
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_PortExists")]
		private static extern bool DiscoveryPortExists(int iPort);

		[DllImport("serialportLib.dll", EntryPoint = "Discovery_GetTypePortByMac")]
		public static extern int DiscoveryGetTypePortByMac(
			Byte[] adresse
			);

		[DllImport("serialportLib.dll", EntryPoint = "Discovery_SetPortCaps")]
		public static extern int DiscoverySetPortCaps(int iPort, int iCaps);

		/// <summary>
		/// These getters write into a caller-supplied StringBuilder; the callers below pass
		/// Capacity - 1 as the length, which leaves one slot spare.
		/// </summary>
		[DllImport("serialportLib.dll", EntryPoint = "Discovery_GetDevicePathw", CharSet = CharSet.Unicode)]
		public static extern bool DiscoveryGetDevicePathw(int iPort, 
			[MarshalAs(UnmanagedType.LPWStr)] StringBuilder oDevicePath,
			int iDevicePathBufferLen);

		[DllImport("serialportLib.dll", EntryPoint = "Discovery_GetDeviceDesc", CharSet = CharSet.Unicode)]
		public static extern bool DiscoveryGetDeviceDesc(int iPort, 
			[MarshalAs(UnmanagedType.LPWStr)] StringBuilder oDeviceDesc,
			int iDeviceDescBufferLen);

		[DllImport("serialportLib.dll", EntryPoint = "Discovery_GetDriveLetter")]
		public static extern bool DiscoveryGetDriveLetter(int iPort, 
			[MarshalAs(UnmanagedType.LPWStr)] StringBuilder oDriveLetter,
			int iDriveLetterBufferLen);

		#endregion

		#region Properties

		public static bool IsServer
		{
			get
			{
				return DiscoveryIsServer() != 0;
			}
		}

		public static bool IsStarted
		{
			get
			{
				return DiscoveryIsStarted() != 0;
			}
		}

		/// <summary>
		/// Copies the array reference by reference under SyncLock, so a caller can iterate the
		/// result while DiscoveryLoop swaps in a new DeviceList; the Device2 objects themselves are
		/// shared, not copied.
		/// </summary>
		public static Device2[] Devices
		{
			get
			{
				Device2[] oDevices;
				lock (SyncLock)
				{
					oDevices = new Device2[DeviceList.Length];
					DeviceList.CopyTo(oDevices, 0);
				}

				return oDevices;
			}
		}

		public static int LastChangeTag
		{
			get
			{
				lock (SyncLock)
				{
					return ChangeTag;
				}
			}
		}

		/// <summary>
		/// Reports a change if the caller's tag differs from ChangeTag, or if the scanner or
		/// session tags moved since the last call by any caller, then brings all three up to date.
		/// The Previous tags are shared statics, so when two callers both hold tag 5 == ChangeTag
		/// after DeviceTag moved, the first gets true and the second gets false.
		/// </summary>
		public static bool HasChangesSince(ref int ioLastChangeTag)
		{
			bool bChanged;

			lock (SyncLock)
			{
				bChanged = ioLastChangeTag != ChangeTag || DeviceTag != PreviousDeviceTag ||
					PreviousConnectedTag != ConnectedTag;

				ioLastChangeTag = ChangeTag;
				PreviousDeviceTag = DeviceTag;
				PreviousConnectedTag = ConnectedTag;
			}

			return bChanged;
		}

		/// <summary>
		/// True only when support was requested and DeviceSession.TryInitialize succeeded. Setting
		/// it to false leaves RapiLoaded as it is, so the session stays loaded until Stop releases
		/// it.
		/// </summary>
		public static bool RapiSupport
		{
			get
			{
				return RapiRequested && RapiLoaded;
			}
			set
			{
				RapiRequested = value;
				if (RapiRequested && (!RapiLoaded))
					RapiLoaded = DeviceSession.TryInitialize ();
			}
		}

		#endregion

		#region Devices

		/// <summary>
		/// Searches the published DeviceList under SyncLock for an exact SerialNumber match and
		/// returns the first hit; it returns null before the first publish or when nothing matches.
		/// </summary>
		public static Device2 FindDevice(string iSerialNumber)
		{
			lock (SyncLock)
			{
			    foreach (Device2 i in DeviceList)
				{
					if (i.SerialNumber == iSerialNumber)
					{
						return i;
					}
				}
			}
			return null;
		}

		#endregion

		// работа нитки
		protected static void DiscoveryLoop ()
		{
			// rapiDevice is the session device seen on the last pass, ldc the last library change
			// version and id the last scanner tag. uiStable counts session device changes. a5
			// holds the library devices, a6 adds the scanner devices, and a3 is a6 with the
			// session device in front.
			Device2 rapiDevice = null;
			int ldc = 0;
			uint id = 0, uiStable=0;
			Device2[] a3 = new Device2[0], a5 = new Device2[0], a6 = new Device2[0];

			// The library is started on this thread with the Configuration that Start stored,
			// before the first wait.
			DiscoveryStart2 (Configuration);

			if (RapiRequested && !RapiLoaded)
				RapiLoaded = DeviceSession.TryInitialize ();

			if (MsDiscovery)
				DeviceScanner.Instance.StartScanning ();

			// DiscoveryTimeout milliseconds is the poll interval, and WaitOne returns true once
			// Stop sets StopEvent, which ends the loop.
			while (!StopEvent.WaitOne (DiscoveryTimeout, true))
			{
				if (StartCount > 0)
				{
					bool bUpdated = false;

					// Get RAPI device
					Device2 currRapiDevice = (RapiSupport) ? DeviceSession.ConnectedDevice : null;

					// Есть изменения
					if (currRapiDevice != rapiDevice)
					{
						// uiStable wraps to 0 instead of overflowing; only the fact that its value
						// changes matters to HasChangesSince.
						if (uiStable == UInt32.MaxValue)
						{
							uiStable = 0;
						}
						else
						{
							uiStable ++;
						}

						rapiDevice = currRapiDevice;

						bUpdated = true;
					}

					// Get real devices
					Device2[] devi = new Device2[0];

					// On input lastVersion is the buffer capacity in records, and on output it is
					// the record count. The buffer is sized to the library's count plus one, so 3
					// devices give room for 4 records.
					int lastVersion;
					int iSize;
					IntPtr ipDevices = Marshal.AllocHGlobal (DeviceInfo.SizeInBytes);
					int ldcL = ldc;

					do
					{
						lastVersion = (int) DiscoveryGetDevicesCount () + 1;

						ipDevices = Marshal.ReAllocHGlobal (ipDevices, new IntPtr (lastVersion * DeviceInfo.SizeInBytes));

						// If the device count grows between the count query and this call, -1
						// comes back and the loop reallocates from a fresh count.
						ldcL = DiscoveryLoadChanges2 (ldc, ipDevices, ref lastVersion);

					} while (lastVersion == -1);

					// The device array is rebuilt only when the library's change version moved,
					// and FindOrCreate is given each record together with the last published list
					// a3.
					if (ldc != ldcL)
					{
						bUpdated = true;

						ldc = ldcL;

						devi = new Device2[lastVersion];

						for (int i = 0; i < lastVersion; i++)
						{
							// Record i starts i * SizeInBytes bytes into the buffer, so record 2
							// of a 600-byte stride begins at byte 1200.
							devi[i] =  DeviceImpl.FindOrCreate (
								(DeviceInfo) Marshal.PtrToStructure (new IntPtr (ipDevices.ToInt64 () + i * DeviceInfo.SizeInBytes),
								typeof (DeviceInfo)),
								a3);
						}

						iSize = devi.Length;

						a5 = new Device2 [iSize];

						devi.CopyTo (a5, 0);
					}

					// The buffer is freed on each pass, after every record has been marshalled
					// into a managed DeviceInfo.
					Marshal.FreeHGlobal (ipDevices);

					// LoadPorts runs for every library device on each pass, whether or not the
					// list changed, so port state is refreshed at each interval.
					foreach (Device2 oDevice in a5)
					{
						((DeviceImpl)oDevice).LoadPorts ();
					}

					// Only on a quiet pass, any merged device still short of MinPortCount after
					// its MinPortTimeout gets MinPortCount cleared to 0, and a publish is forced
					// for that pass.
					if (!bUpdated)
					{
						foreach (Device2 iDevice in a6)
						{
							if (   (iDevice != null) && (iDevice.PortCount < iDevice.MinPortCount) &&
									(iDevice.MinPortTimeout < DateTime.Now))
							{
								Log.LogWarning ("Discovery: MinPort timeout occured. Ports counted:{0}, Ports awaited:{1}", 
									new object[] { iDevice.PortCount, iDevice.MinPortCount });

								iDevice.MinPortCount = 0;
								bUpdated = true;
							}
						}
					}

					// Attach NDIS-capable ports
					foreach (Device2 oDevice in a5)
					{
						// Ports with either of the two NDIS-related protocol kinds are attached to
						// NdisDevice under the device's serial number. A device with no such port
						// is detached, and this happens on each pass.
						bool bIPhoneRecognized = false;

						foreach (Port oPort in oDevice.Ports) 
						{
							if (   oPort.Protocol == ProtocolKind.QualcommNdis)
							{
								NdisDevice.AttachPort (oDevice.SerialNumber, oPort);
								bIPhoneRecognized = true;
							}
							if (oPort.Protocol == ProtocolKind.IceraATSwitchable)
							{
								NdisDevice.AttachPort (oDevice.SerialNumber, oPort);
								bIPhoneRecognized = true;
							}
						}

						if (!bIPhoneRecognized)
						{
							NdisDevice.DetachPort (oDevice.SerialNumber);
						}
					}

					bool bMipTag = false;

					// A new DeviceScanner tag forces a publish even when the library list did not
					// change.
					if (id != DeviceScanner.Instance.ChangeTag)
					{
						id = DeviceScanner.Instance.ChangeTag;
						bMipTag = true;
					}

					if (bUpdated || bMipTag)
					{
						List<Device2> oList = DeviceScanner.Instance.Devices;

						// With 2 library devices, 1 scanned device and a session device, a6 has 3
						// entries and a3 has 4, with the session device at index 0.
						a6 = new Device2[a5.Length + oList.Count];
						a5.CopyTo (a6, 0);
						oList.CopyTo (a6, a5.Length);

						if (rapiDevice != null)
						{
							a3 = new Device2[a6.Length + 1];

							a3[0] = rapiDevice;
							a6.CopyTo (a3, 1);
						}
						else
						{
							a3 = a6;
						}

						// Both published arrays are replaced, not changed in place, so a reader
						// that already holds the old array keeps a consistent snapshot.
						lock (SyncLock)
						{
							AllDevices = new Device2[a6.Length];
							DeviceList = new Device2[a3.Length];

							a6.CopyTo   (AllDevices, 0);
							a3.CopyTo   (DeviceList, 0);
						}

						// The tags are written after the lock is released: ChangeTag takes the
						// library version, DeviceTag the scanner tag and ConnectedTag the session
						// counter.
						ChangeTag       = ldc;
						DeviceTag       = id;
						ConnectedDevice = rapiDevice;
						ConnectedTag    = uiStable;
					}
				}
			}
		}

		public static void RequestRefresh ()
		{
			// Refreshing is asked of the library only while the catalog is started.
			if (StartCount > 0)
			{
				DiscoveryForceRefresh ();
			}
		}

		public static void Start (int nDiscoveryTimeout, bool bMsDiscovery, DiscoveryConfiguration configuration)
		{
			// MsDiscovery and Configuration are overwritten on every call. The loop reads
			// MsDiscovery only at thread start, and PowerResume reuses Configuration later.
			MsDiscovery = bMsDiscovery;

			Configuration = configuration;

			if (StartCount == 0)
			{
				// The poll interval is taken only from the call that launches the thread.
				DiscoveryTimeout = nDiscoveryTimeout;

				// StopEvent is manual-reset, so it must be reset here; otherwise an event still
				// set by an earlier Stop would end the new loop at its first wait.
				StopEvent.Reset ();

				Thread th = new Thread (new ThreadStart (DiscoveryLoop));

				// As a background thread, the loop does not keep the process alive at exit.
				th.IsBackground = true;

				th.Start ();
			}

			StartCount ++;
		}

		public static void Stop ()
		{
			// Each Stop balances one Start. When the count reaches zero, the loop is signalled,
			// the library is stopped, and the session and the scanner are released.
			StartCount --;

			if (StartCount == 0)
			{
				StopEvent.Set ();

				DiscoveryStop ();

				if (RapiLoaded)
				{
					RapiLoaded = false;

					DeviceSession.Release ();
				}

				DeviceScanner.Instance.StopScanning ();
			}
		}

		/// <summary>
		/// Nested suspends only call the library on the first call; later calls return true without
		/// waiting. Each one must be balanced by one Resume call, which resumes at zero.
		/// </summary>
		public static bool Suspend (bool iDisableCom, int iMaxWait)
		{
			bool bSuccess = true;
			if (SuspendCount == 0) bSuccess = DiscoverySuspend2 (iDisableCom, iMaxWait);
			SuspendCount ++;
			return bSuccess;
		}

		public static int GetSuspendCount ()
		{
			return SuspendCount;
		}

		public static void Resume()
		{
			// Each Resume undoes one Suspend, and the library resumes only when the count returns
			// to zero.
			SuspendCount --;
			if (SuspendCount == 0)
			{
				DiscoveryResume ();
			}
		}

		/// <summary>
		/// Unlocks the first port in the device snapshot whose name matches; "&lt;fake&gt;" and a
		/// stopped catalog do nothing.
		/// </summary>
		public static void ReleasePort(string iPort)
		{
			if (StartCount != 0 && iPort != "<fake>")
			{
				foreach (Device2 i in Devices)
				{
					Port iH = i.FindPortByName(iPort);
					if (iH != null)
					{
						DiscoveryUnlockPort (iH.Id);
						break;
					}
				}
			}
		}

		/// <summary>
		/// While a session device is present, any name other than "&lt;fake&gt;" is reported as
		/// existing without asking the library. Otherwise the first matching port's id is checked
		/// by the library. Calling Devices inside the lock works because Monitor locks are
		/// reentrant.
		/// </summary>
		public static bool PortExists(string iPort)
		{
			if (StartCount != 0)
			{
				lock (SyncLock)
				{
					if (ConnectedDevice != null && iPort != "<fake>")
						return true;

					foreach (Device2 i in Devices)
					{
						Port iH = i.FindPortByName(iPort);
						if (iH != null)
						{
							return DiscoveryPortExists(iH.Id);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// While a session device is present, any other name returns that device's "&lt;fake&gt;"
		/// port; otherwise the result is the first matching port in the snapshot, or null.
		/// </summary>
		public static Port FindPort(string iPort)
		{
			if (StartCount != 0)
			{
				lock (SyncLock)
				{
					if (ConnectedDevice != null && iPort != "<fake>") return ConnectedDevice.FindPortByName ("<fake>");

					foreach (Device2 i in Devices)
					{
						Port iH = i.FindPortByName(iPort);
						if (iH != null)
							return iH;
					}
				}
			}
			return null;
		}

		public static string LockDevice(string iImei, PortFeatures iUsage,
			bool iMultiplexAllowed, string iLockInfo)
		{
			return LockDeviceForUsage (iImei, iUsage, iMultiplexAllowed, iLockInfo, null);
		}

		/// <summary>
		/// PortFeatures.None matches every port in the feature filter of LockDeviceForcing, so all
		/// of the device's ports are candidates.
		/// </summary>
		public static string LockDeviceOnPort(string iImei, bool iMultiplexAllowed, string iLockInfo, string iPort)
		{
			return LockDeviceForUsage (iImei, PortFeatures.None, iMultiplexAllowed, iLockInfo, iPort);
		}

		/// <summary>
		/// Tests each of the 32 bit positions once, so the loop ends even though the shift is
		/// arithmetic for negative values; 0b1011 gives 3 and -1 gives 32.
		/// </summary>
		private static int CountSetBits  (int iVal)
		{
			int iResult = 0;

			for (int i = 0; i < 32; i ++)
			{
				iResult += (iVal & 0x01);
				iVal >>= 1;
			}

			return iResult;
		}

		/// <summary>
		/// Orders ports by how many feature flags they have, fewest first. Equal counts compare as
		/// 0, and ArrayList.Sort is not stable, so ports that tie may change order.
		/// </summary>
		public class FeatureCountComparer : System.Collections.IComparer
		{
			public int Compare( object ox, object oy )
			{
				Port oPort1 = (Port)ox;
				Port oPort2 = (Port)oy;

				// Ports with fewer features come first
				int iP1Features = CountSetBits ((int) oPort1.Features);
				int iP2Features = CountSetBits ((int) oPort2.Features);

				if (iP1Features > iP2Features)
				{
					return 1;
				}
				else if (iP1Features < iP2Features)
				{
					return -1;
				}
				return 0;
			}
		}

		// Locks port for the device by its imei (don't care COM1 or COM2 it will)
		// Returns <fake> when the imei belongs to the RAPI device
		public static string LockDeviceForUsage(string iImei, PortFeatures iUsage,
			bool iMultiplexAllowed, string iLockInfo, string iPort)
		{
			return LockDeviceForcing (iImei, iUsage, iMultiplexAllowed, iLockInfo, iPort, false);
		}

		/// <summary>
		/// A serial number that matches the session device returns "&lt;fake&gt;" before any
		/// parsing. A number parsed from iPort is what gets returned only when the catalog is
		/// stopped or the device is not found; otherwise the library's result replaces it.
		/// </summary>
		public static string LockDeviceForcing(string iImei, PortFeatures iUsage,
			bool iMultiplexAllowed, string iLockInfo, string iPort,
			bool bForcePortClosure )
		{
			lock (SyncLock)
			{
				if (ConnectedDevice != null && ConnectedDevice.SerialNumber == iImei)
				{
					return "<fake>";
				}
			}

			int iId = 0;
			if (iPort != null)
			{
				// For "\\.\COM12" the text after "COM" is "12", so iId becomes 12; trailing text
				// such as "COM12:" makes Int32.Parse throw.
				int i = iPort.IndexOf ("COM");
				if (i >= 0) iId = Int32.Parse (iPort.Substring (i + 3));
			}

			if (StartCount != 0)
			{
				Device2 oDevice = FindDevice (iImei);

				if (oDevice != null)
				{
					// A SingleDevice gets the name of its first port, without a lock request to
					// the library.
					if (oDevice is SingleDevice)
						return (oDevice as SingleDevice).Ports [0].Name;

					// Sort ports by number of usage features, so the
					// port with a single featur is taken first.
					ArrayList oSortedPorts = new ArrayList ();

					// A port qualifies only if its features contain every requested bit: for a
					// request of 12 (ATCmds|VCards), a port with 14 qualifies and a port with 8
					// does not.
					foreach (Port oPort in oDevice.Ports)
					{
						if ((oPort.Features & iUsage) == iUsage)
						{
							oSortedPorts.Add (oPort);
						}
					}

					if (oSortedPorts.Count > 1)
						oSortedPorts.Sort (new FeatureCountComparer ());

					// The four ports with the fewest features are offered in that order, and
					// Int64.Parse throws if iImei is not numeric.
					iId = DiscoveryLockPort3w (Int64.Parse (iImei),
						iMultiplexAllowed ? 1 : 0, iLockInfo,
						oSortedPorts.Count > 0 ?  ((Port) oSortedPorts [0]).Id : 0,
						oSortedPorts.Count > 1 ?  ((Port) oSortedPorts [1]).Id : 0,
						oSortedPorts.Count > 2 ?  ((Port) oSortedPorts [2]).Id : 0,
						oSortedPorts.Count > 3 ?  ((Port) oSortedPorts [3]).Id : 0
					);
				}
			}

			Log.LogInfo ("LockPort({0}, {1}) returned {2}.", new object[] { iImei, iLockInfo, iId });

			// A result of 0 means no port, which gives null; any other id is turned into a name by
			// GetPortName.
			if (iId == 0) return null;

			return Port.GetPortName (iId);
		}

		/// <summary>
		/// For the session device, the features of its first port are returned; if it has no ports,
		/// the code falls through to the normal lookup. Otherwise all port features are ORed
		/// together, so ports with 8 and 4 give 12.
		/// </summary>
		public static PortFeatures GetFeatures (string iImei)
		{
			if (StartCount == 0)
			{
				return PortFeatures.None;
			}
			else
			{
				lock (SyncLock)
				{
					if (ConnectedDevice != null && ConnectedDevice.SerialNumber == iImei)
					{
						foreach (Port oRapiPort in ConnectedDevice.Ports)
						{
							return oRapiPort.Features;
						}
					}
				}

				PortFeatures iUt = PortFeatures.None;

				Device2 oDevice = FindDevice (iImei);
				if (oDevice != null)
				{
					foreach (Port oPort in oDevice.Ports)
						iUt |= oPort.Features;
				}

				return iUt;
			}
		}

		/// <summary>
		/// The same as GetFeatures, except that the normal lookup ORs only ports whose
		/// OwnerProcessId is 0.
		/// </summary>
		public static PortFeatures GetUnownedFeatures (string iImei)
		{
			if (StartCount == 0)
			{
				return PortFeatures.None;
			}
			else
			{
				lock (SyncLock)
				{
					if (ConnectedDevice != null && ConnectedDevice.SerialNumber == iImei)
					{
						foreach (Port oRapiPort in ConnectedDevice.Ports)
						{
							return oRapiPort.Features;
						}
					}
				}

				PortFeatures iUt = PortFeatures.None;

				Device2 oDevice = FindDevice (iImei);
				if (oDevice != null)
				{
					foreach (Port oPort in oDevice.Ports)
						if (oPort.OwnerProcessId == 0)
							iUt |= oPort.Features;
				}

				return iUt;
			}
		}

		#region PowerSaving

		public static void PowerSuspend ()
		{
			DiscoveryPowerSuspend ();
		}

		public static void PowerResume ()
		{
			// Resumes with the last Configuration passed to Start.
			DiscoveryPowerResume2 (Configuration);
		}
		#endregion

		#region Вспомагательные типы
		/// <summary>
		/// Sequential Unicode layout for one library device record; SizeInBytes is the marshalled
		/// size, and DiscoveryLoop uses it as the stride between records.
		/// </summary>
		[StructLayout (LayoutKind.Sequential, CharSet=CharSet.Unicode) ]
		public struct DeviceInfo
		{
			public const int DefaultSize = 16;

			public long         Imei2;

			public long         DeviceId;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string       DevicePath;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string       DeviceDescription;
				
			public UInt32       PortMask;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
			public short[]      PortIds;

			public static readonly int SizeInBytes = Marshal.SizeOf (typeof (DeviceInfo));
		}

		public abstract class Port
		{
			#region Статические поля

			public const int LockNone = 0;
			public const int LockExclusive = 1;
			public const int LockShared = 2;

			protected const int PortIdReserved = 728;
			protected const int PortIdFake = 729;
			protected const int PortIdFakeAlt = 730;
			
			protected const int PortIdMin = 1;
			protected const int PortIdComMax = 299;

			protected const int PortIdComBase = 300;
			protected const int PortIdBtSocketBase = 399;

			protected const int PortIdBtSocketMin = 400;
			protected const int PortIdBtSocketMax = 600;

			protected const int PortIdRawStart = 601;
			protected const int PortIdRawEnd = 727;

			public const string FakePortName = "<fake>";
			#endregion

			public static string GetDeviceDescription (int iId)
			{
				StringBuilder oSb = new StringBuilder (256);

				DiscoveryGetDeviceDesc (iId, oSb, oSb.Capacity - 1);

				return oSb.ToString ();
			}

			#region GetDeviceNameById ()
			/// <summary>
			/// Ids 1 to 299 give "\\.\COM" plus the id (5 gives "\\.\COM5"), and 400 to 600 give
			/// "\\.\BTSOCKET" plus the id. The raw range asks the library for a drive letter, and
			/// any other id except the two fake ids asks it for a device path.
			/// </summary>
			public static string GetPortName (int iId)
			{
				if (iId == PortIdFake || iId == PortIdFakeAlt)
					return FakePortName;

				if ((iId >= PortIdMin) && (iId <= PortIdComMax))
					return @"\\.\COM" + iId;

				if ((iId >= PortIdBtSocketMin) && (iId <= PortIdBtSocketMax))
					return @"\\.\BTSOCKET" + iId;

				StringBuilder oSb = new StringBuilder (256);

				if (iId >= PortIdRawStart && iId <= PortIdRawEnd)
				{
					DiscoveryGetDriveLetter (iId, oSb, oSb.Capacity - 1);

					return oSb.ToString ();
				}

				DiscoveryGetDevicePathw (iId, oSb, oSb.Capacity - 1);

				return oSb.ToString ();
			}
			#endregion

			#region Конструкторы

			protected Port ()
			{
			}
			
			#endregion

			#region Определение

			public virtual string Name
			{
				get
				{
					return GetPortName (PortId);
				}
			}

			public int OwnerProcessId
			{
				get
				{
					return OwnerPid;
				}
			}

			public string OwnerName
			{
				get
				{
					return OwnerNameText;
				}
			}

			public string OwnerInfo
			{
				get
				{
					return OwnerInfoText;
				}
			}

			public int LockedFor
			{
				get
				{
					return LockedForId;
				}
			}

			public int Speed
			{
				get
				{
					return BaudRate;
				}
			}
			
			public DeviceCatalog.TransportKind Transport
			{
				get
				{
					return TransportKind;
				}
			}
			
			public DeviceCatalog.ProtocolKind Protocol
			{
				get
				{
					return ProtocolKind;
				}
			}

			public virtual PortFeatures Features
			{
				get
				{
					return FeatureFlags;
				}
				set
				{
					FeatureFlags = value;
				}
			}

			public virtual PortCapabilities Caps
			{
				get
				{
					return CapabilityFlags;
				}
				set
				{
					// The library receives the new caps, and the value it returns is what gets
					// stored, so reading Caps back can differ from what was assigned.
					CapabilityFlags = (PortCapabilities) DiscoverySetPortCaps (PortId, (int)value);
				}
			}

			public int DriverHack
			{
				get
				{
					return DriverFlags;
				}
			}

			public byte[] MacAddress
			{
				get
				{
					return MacBytes;
				}
			}

			public int BluetoothStackType
			{
				get
				{
					return BluetoothStack;
				}
			}

			public int Id
			{
				get
				{
					return PortId;
				}
			}

			protected PortFeatures FeatureFlags = PortFeatures.Unknown;

			protected string OwnerInfoText;
			protected string OwnerNameText;
			protected int OwnerPid;
			protected int PortId;
			protected int BaudRate;

			protected DeviceCatalog.TransportKind TransportKind;
			
			protected DeviceCatalog.ProtocolKind ProtocolKind;
			
			protected PortCapabilities CapabilityFlags;

			protected int BluetoothStack;
			protected byte[] MacBytes;

			protected int DriverFlags;

			protected int LockedForId;
			#endregion
		}

		public abstract class Device2
		{
			#region Определение

			public abstract Port[] Ports
			{
				get;
			}

			public abstract Port FindPortByName (string iPortName);

			public string Manufacturer
			{
				get
				{
					return ManufacturerText;
				}
			}

			public string Model
			{
				get
				{
					return ModelText;
				}
			}

			public string SerialNumber
			{
				get
				{
					return SerialNumberText;
				}
			}

			public long Imei
			{
				get
				{
					return ImeiValue;
				}
			}

			public string SimNumber
			{
				get
				{
					return SimNumberText;
				}
			}

			public int MinPortCount
			{
				get
				{
					return MinPortCountValue;
				}
				set
				{
					MinPortCountValue = value;
				}
			}

			public DateTime MinPortTimeout
			{
				get
				{
					return MinPortTimeoutValue;
				}
			}

			public int PortCount
			{
				get
				{
					return PortCountValue;
				}
			}

			public int UsedPortCount
			{
				get
				{
					return UsedPortCountValue;
				}
			}

			public virtual string ManufacturerExtensionForDriverSearch
			{
				get
				{
					return "";
				}
			}

			protected string SerialNumberText;

			protected string ManufacturerText;

			protected string ModelText;

			protected string SimNumberText;

			protected int PortCountValue;

			protected int UsedPortCountValue;

			protected int MinPortCountValue;

			protected DateTime MinPortTimeoutValue;

			protected long ImeiValue;
			#endregion

			protected Device2 ()
			{
			}
		}

		/// <summary>
		/// Builds a port from its id and a binary record read by Deserialize.
		/// </summary>
		protected class SerializedPort : Port
		{
			public SerializedPort (int iId, System.IO.BinaryReader iBr)
			{
				PortId = iId;
				Deserialize (iBr);
			}

			/// <summary>
			/// Reads four 4-byte big-endian integers (speed, transport, protocol and caps), 6 MAC
			/// bytes, a driver byte, a byte that masks caps, a stack byte, 14 skipped bytes, and
			/// then LockedFor and OwnerPid. That fixed part is 47 bytes; the bytes 00 01 C2 00 give
			/// a speed of 115200.
			/// </summary>
			public void Deserialize (System.IO.BinaryReader iBr)
			{
				BaudRate = iBr.ReadByte ();
				BaudRate = (BaudRate<<8) + iBr.ReadByte ();
				BaudRate = (BaudRate<<8) + iBr.ReadByte ();
				BaudRate = (BaudRate<<8) + iBr.ReadByte ();

				int iTransport = iBr.ReadByte ();
				iTransport = (iTransport<<8) + iBr.ReadByte ();
				iTransport = (iTransport<<8) + iBr.ReadByte ();
				iTransport = (iTransport<<8) + iBr.ReadByte ();

				TransportKind = (DeviceCatalog.TransportKind) iTransport;


				int iProtocol = iBr.ReadByte ();
				iProtocol = (iProtocol<<8) + iBr.ReadByte ();
				iProtocol = (iProtocol<<8) + iBr.ReadByte ();
				iProtocol = (iProtocol<<8) + iBr.ReadByte ();

				ProtocolKind = (DeviceCatalog.ProtocolKind) iProtocol;


				int iCaps = iBr.ReadByte ();
				iCaps = (iCaps<<8) + iBr.ReadByte ();
				iCaps = (iCaps<<8) + iBr.ReadByte ();
				iCaps = (iCaps<<8) + iBr.ReadByte ();

				CapabilityFlags = (PortCapabilities) iCaps;

				MacBytes = iBr.ReadBytes (6);

				DriverFlags = iBr.ReadByte ();

				// The caps are narrowed by this byte, so caps 7 with a byte of 5 become 5.
				CapabilityFlags = (PortCapabilities) (((int)CapabilityFlags) & iBr.ReadByte ());

				BluetoothStack = iBr.ReadByte ();

				iBr.ReadBytes (14);

				LockedForId = iBr.ReadByte ();
				LockedForId = (LockedForId<<8) + iBr.ReadByte ();
				LockedForId = (LockedForId<<8) + iBr.ReadByte ();
				LockedForId = (LockedForId<<8) + iBr.ReadByte ();

				OwnerPid = iBr.ReadByte ();
				OwnerPid = (OwnerPid<<8) + iBr.ReadByte ();
				OwnerPid = (OwnerPid<<8) + iBr.ReadByte ();
				OwnerPid = (OwnerPid<<8) + iBr.ReadByte ();

				// Owner strings are present only when a process owns the port. Each is a one-byte
				// length in UTF-16 characters, so at most 255 characters, followed by two skipped
				// bytes.
				if ( OwnerPid != 0 )
				{
					int StrSize;

					StrSize = iBr.ReadByte ();
					OwnerNameText = System.Text.Encoding.Unicode.GetString (iBr.ReadBytes (StrSize*2));
					iBr.ReadByte ();
					iBr.ReadByte ();

					StrSize = iBr.ReadByte ();
					OwnerInfoText = System.Text.Encoding.Unicode.GetString (iBr.ReadBytes (StrSize*2));
					iBr.ReadByte ();
					iBr.ReadByte ();
				}
			}

			public override string ToString ()
			{
				if (OwnerPid != 0)
				{
					return string.Format ("{0}, {1}, {2}, {3}", PortId, OwnerPid,
						OwnerNameText, OwnerInfoText);
				}
				else
				{
					return PortId.ToString ();
				}
			}
		}

		/// <summary>
		/// These flags are passed unchanged to the library in DiscoveryStart2 and
		/// DiscoveryPowerResume2; All sets every bit.
		/// </summary>
		[Flags]
		public enum DiscoveryConfiguration : uint
		{
			DiscoveryConfiguration_None				                = 0x00000000,
				
			DiscoveryConfiguration_QuickDetection                   = 0x00000001,
				
			DiscoveryConfiguration_ModemDetection	                = 0x00000002,
			DiscoveryConfiguration_ComPortDetection	                = 0x00000004,

			DiscoveryConfiguration_NokiaRawDetection1               = 0x00000008,
			DiscoveryConfiguration_NokiaRawDetection2               = 0x00000010,
			DiscoveryConfiguration_IceraHiddenPorts                 = 0x00000020,
			DiscoveryConfiguration_QualcommNdisRawDetection         = 0x00000040,
			DiscoveryConfiguration_IceraNdisRawDetection            = 0x00000080,

			DiscoveryConfiguration_BluetoothPortChecking            = 0x00010000, //65536
			DiscoveryConfiguration_ATPortChecking                   = 0x00020000, //131072
			DiscoveryConfiguration_ObexPortChecking                 = 0x00040000, //262144

			DiscoveryConfiguration_EnableUnknownPorts               = 0x10000000, //268435456

			DiscoveryConfiguration_All				                = 0xFFFFFFFF
		}

		[Flags]
		public enum PortCapabilities : int
		{
			RAS             = 1,
			Obex            = 2,
			ATCmds          = 4,
			MassStorage     = 8,
			Ndis            = 16,
			FirmwareUpgrade = 32,
			All             = 7
		}

		public enum TransportKind : int
		{
			Unknown          = 0,
			Serial           = 1,
			Usb              = 2,
			BluetoothMS      = 3,
			BluetoothWidcomm = 4,
			BluetoothToshiba = 5,
			IrDA             = 6,
			PCMCIA           = 7,
			Raw              = 8,
			BTSocket         = 9,
			BTFtpWidcomm     = 10,
			UsbMassStorage   = 14,
			Rapi             = 100,
			Wifi             = 101,
			Lan              = 102
		}

		/// <summary>
		/// Unknown is 1&lt;&lt;30, the default FeatureFlags of a Port, and CountSetBits counts it
		/// as one feature.
		/// </summary>
		[Flags]
		public enum PortFeatures : int
		{
			RAS             = 1,
			Files           = 2,
			VCards          = 4,
			ATCmds          = 8,
			VEvents         = 16,
			VMessages       = 32,
			VTodos          = 64,
			Ndis            = 128,
			FirmwareUpgrade = 256,
			SyncML          = 8192,
			IMRC            = 16384,
			None            = 0,
			Unknown         = 1<<30
		};

		public enum ProtocolKind : int
		{
			Unknown           = 0,
			AT                = 1,
			Obex              = 2,
			QualcommNdis      = 3,
			IceraATSwitchable = 4,
			IceraNdis         = 5,
			Rapi              = 100
		}

		#endregion

		// Internals

		protected static bool RapiRequested;

		/// <summary>
		/// Set when DeviceSession.TryInitialize succeeds, and cleared by Stop after releasing the
		/// session.
		/// </summary>
		protected static bool RapiLoaded;

		/// <summary>
		/// Written by DiscoveryLoop when it publishes and read under SyncLock by the lookup and
		/// lock methods.
		/// </summary>
		protected static Device2 ConnectedDevice;

		protected static bool MsDiscovery;

		protected static DiscoveryConfiguration Configuration;

		/// <summary>
		/// Counts Start calls minus Stop calls; the loop and most lookups act only while it is
		/// above zero.
		/// </summary>
		protected static int StartCount;

		protected static int SuspendCount;

		/// <summary>
		/// Starts empty, with DeviceList pointing to the same array until the first publish; both
		/// are replaced, never changed in place.
		/// </summary>
		protected static  Device2[] AllDevices = new Device2[0];

		protected static  Device2[] DeviceList = AllDevices;

		protected static Device2[] PendingDevices = new Device2[0];

		protected static int ChangeTag = 0;

		protected static UInt32 PreviousDeviceTag = 0;

		/// <summary>
		/// Manual-reset, so once Stop sets it, the loop sees it at its next wait.
		/// </summary>
		protected static EventWaitHandle StopEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

		/// <summary>
		/// The poll interval in milliseconds, set by the first Start.
		/// </summary>
		protected static volatile int DiscoveryTimeout = 2000;

		/// <summary>
		/// Guards the published arrays, ChangeTag and the reads of ConnectedDevice.
		/// </summary>
		protected static object SyncLock = new object ();

		/// <summary>
		/// DeviceTag and ConnectedTag are the current scanner and session tags, and the Previous
		/// fields are their values as of the last HasChangesSince call.
		/// </summary>
		protected static uint DeviceTag = 0;
		protected static uint PreviousConnectedTag = 0;
		protected static uint ConnectedTag = 0;
	}
}
