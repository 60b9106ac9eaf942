/*
 * Keeps a process-wide registry of attached phones and modems, keyed by serial number, and takes
 * each one from discovery through connection, pairing, feature detection and removal.
 * RefreshDevices is the polling entry point. It rescans the session layer's devices, tears down
 * entries that have gone, queues DoConnect on the thread pool for entries that are due a retry,
 * and announces finished connections through the static events. DoConnect builds a driver, turns
 * its settings into capability flags, saves them with SavePhoneInfo, and may pair the phone with a
 * partner whose serial is the numeric negation of its own. Paired phones share a driver, stores
 * and capabilities through LinkedPhoneRef, and each lazily built store is written into both
 * partners. SyncLock and SimAlertLock guard the security-code and SIM-lock state that DoConnect
 * threads and the refresh pass hand to each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

using App.CallHistory;
using App.CallLog;
using App.Printing;
using App.Sims;
using App.Telephony;
using Connections;
using Drivers;
using g;
using H;
using i;
using I;
using j;
using J;
using k;
using Logger = k.Logger;
using MessageStore = App.Printing.MessageStore;
using K;
using m;
using M;
using o;
using O;
using p;
using P;
using Q;

namespace App.CallLists
{
	public abstract partial class PhoneBase : IDevice
	{
		/// <summary>
		/// Delay in seconds before RefreshInfo tries again after it could not read the phone's
		/// status; a successful read uses RefreshInfoFreqInSecs instead.
		/// </summary>
		protected const long DefaultRefreshSecs = 10L;
		/// <summary>
		/// Written to the preferences as "Version" by SavePhoneInfo.
		/// </summary>
		protected const int ProtocolVersion = 1;
		/// <summary>
		/// Boolean driver setting read by DoConnect; only phones with it set take part in
		/// SetLinkedPhone pairing.
		/// </summary>
		protected const string LinkableKey = "LINKABLE";
		/// <summary>
		/// Boolean driver setting; when it is set and no partner is linked, DoConnect leaves the
		/// phone in WaitingLinkedDevice instead of Connected.
		/// </summary>
		protected const string WaitForLinkedDeviceKey = "WAIT_FOR_LINKED_DEVICE";

		/// <summary>
		/// RefreshDevices moves Disconnected or Lost entries to Connecting and queues DoConnect,
		/// which ends in Connected, WaitingLinkedDevice or Disconnected. Undefined marks a drive
		/// handed to Windows Explorer instead of being connected. Lost marks an entry that
		/// disappeared while it was not connected. Resumed is only seen while Resume raises its
		/// event.
		/// </summary>
		public enum DeviceStatus { Disconnected, Connected, Connecting, Suspended, Resumed, WaitingLinkedDevice, Lost, Undefined }

		public enum PhoneEvent { Connecting, ConnectFailed, Connected, Disconnected, Suspended, Resumed }

		/// <summary>
		/// Supplies new instances; RefreshDevices and LoadDevices call it without a null check, so
		/// a handler must be attached before either runs.
		/// </summary>
		public delegate PhoneBase PhoneFactory();
		/// <summary>
		/// A true return rejects the device: RefreshDevices logs it and tries the next port, while
		/// DoConnect throws SimNotSupportedException and stops retrying. DoConnect passes null for
		/// the port.
		/// </summary>
		public delegate bool FilterPhoneHandler(string iManuf, string iModel, string iSerNum, string iSimNum, SessionHandler.PortInfo iPortInfo);
		/// <summary>
		/// The returned string is stored through SecurityCode; null or empty means nothing was
		/// entered, and the connection is retried without a code.
		/// </summary>
		public delegate string SecurityCodeHandler(PhoneBase iPhone);
		public delegate void PhoneDiscoverHandler(PhoneEvent iEvent, PhoneBase iPhone);
		/// <summary>
		/// Receives the device whose drive was handed to Windows Explorer, or null when such a
		/// device has gone.
		/// </summary>
		public delegate void MassStorageDiscoverHandler(SessionHandler.DeviceInfo device);
		public delegate void CapsChangedHandler(SessionHandler.ChannelUsageType iNewCaps);
		public delegate void RasDeviceChangedHandler(RasDeviceInfo iRasDevice, PhoneBase iPhone);
		public delegate void LinkedPhoneChangedHandler();
		public delegate void PhoneChangedHandler();

		public static event PhoneFactory Factory;
		public static event FilterPhoneHandler OnFilterPhone;
		public static event SecurityCodeHandler OnReadSecurityCode;
		public static event SecurityCodeHandler OnAlertSimLock;
		public static event PhoneDiscoverHandler OnPhoneDiscover;
		public static event MassStorageDiscoverHandler OnWindowsFileMassStorageDiscover;
		public static event CapsChangedHandler CapsChanged;
		public static event RasDeviceChangedHandler RasDeviceChanged;

		public event LinkedPhoneChangedHandler LinkedPhoneChanged;
		public event PhoneChangedHandler OnNameChanged;
		public event PhoneChangedHandler OnConnectionStateChanged;

		#region local fields

		/// <summary>
		/// Each *Created flag records that the matching lazy getter has already resolved its store,
		/// even when the result was null, so the getter does not try again until the Clear method
		/// resets it. Linked partners set each other's flags and stores.
		/// </summary>
		private bool phoneContactsCreated;
		private ContactsStore phoneContactsStore;
		private bool eventsCreated;
		private DeviceSyncStore eventsStore;
		private bool toDosCreated;
		private DeviceSyncStore toDosStore;
		private bool fileSystemCreated;
		private FileSystemAccess fileSystemStore;
		private bool msgMgrCreated;
		private MessageStore messageStore;

		/// <summary>
		/// Raw MEMORY_CLASS setting text saved to the preferences; MemoryClass holds its parsed
		/// value.
		/// </summary>
		protected string DeviceMemoryClassText;
		protected DeviceKind MemoryClass;
		/// <summary>
		/// Channel bridge cached by ChannelProvider; SetDriver resets it so that a new driver gets
		/// a new bridge.
		/// </summary>
		protected DriverBridge ChannelProviderInstance;
		/// <summary>
		/// Feature set last passed to CapsChanged, compared against AvailableFeatures so the event
		/// fires only on a change.
		/// </summary>
		protected SessionHandler.ChannelUsageType CurrentFeatures;
		protected RasDeviceInfo CurrentRasDevice;
		protected int FileVersion;
		protected bool NetworkManagementFlag;
		protected bool MuxFlag;
		protected bool GsmFlag;
		protected bool PinManagementFlag;
		protected bool PhoneContactsFlag;
		protected bool PhoneVCardsFlag;
		protected bool FileSystemFlag;
		protected bool AlternativeFileSystemFlag;
		protected bool SmsSupportFlag;
		protected bool TextoSupportFlag;
		protected int MaxSmsChars;
		protected bool MmsStorageFlag;
		protected bool MessageClassFlag;
		protected bool StoreAndSendFlag;
		protected bool MultiPduFlag;
		protected bool DeliveryReportFlag;
		protected bool FullCmgwFlag;
		protected bool ModeSwitchingFlag;
		protected bool CanManageCallsFlag;
		protected bool IncomingCallsFlag;
		protected bool CallsHistoryFlag;
		protected string VoiceMail;
		protected bool CanSendMmsFlag;
		protected bool EventsFlag;
		protected bool ToDosFlag;
		protected bool OperatorSelectionFlag;
		protected bool RadioBandFlag;
		protected bool NetworkSelectionFlag;
		/// <summary>
		/// CurrentStatus is the connection state machine. ConnectedFlag separately records that
		/// RefreshDevices has already announced the connection, which is why IsConnected needs
		/// both.
		/// </summary>
		protected DeviceStatus CurrentStatus;
		protected DeviceDriver CurrentDriver;
		protected string ManufacturerName;
		protected string ModelName;
		protected string DeviceManufacturer;
		protected string DeviceModel;
		protected string Serial;
		protected string DisplayName;
		protected bool ConnectedFlag;
		protected bool ConnectionFlag;
		/// <summary>
		/// Incremented by each DoConnect that gets a driver; exposed as ConnectionIndex.
		/// </summary>
		protected int ConnectionCounter;
		protected PhonePreferences PreferenceStore;
		protected bool MassStorageFlag;
		protected bool WindowsExplorerFlag;
		protected bool FlightModeSupported;
		protected DateTime NextRefreshTime;
		protected DateTime LastRefreshTime;
		protected int BatteryLevel;
		protected int SignalLevel;
		protected int UnreadSmsCount;
		protected bool RoamingFlag;
		protected NetworkTypeKind NetworkTypeValue;
		protected OperatorInfo OperatorValue;
		/// <summary>
		/// Ticks of the last failed attempt, or of a deliberate hold. RefreshDevices retries only
		/// once this value plus 10 s has passed, so 0 allows an immediate attempt and a value a
		/// hundred years ahead parks the device.
		/// </summary>
		protected long NextAttemptTicks;
		/// <summary>
		/// Set by DoConnect when it ends Disconnected; RefreshDevices turns it into a ConnectFailed
		/// event and clears it.
		/// </summary>
		protected bool DisconnectedFlag;
		protected bool FlightModeFlag;
		/// <summary>
		/// Set by DoConnect when a code was supplied while a PUK (or PUK2) was being asked for;
		/// cleared when the device disappears.
		/// </summary>
		protected bool PukSetFlag;
		protected bool Puk2SetFlag;
		protected PinTriesInfo PinTriesState;
		protected bool SecurityFailed;
		protected SecurityStatusCode SecurityStatusValue;
		protected bool SecurityCodeRequested;
		protected string SecurityCodeValue;
		/// <summary>
		/// Guards SecurityCodeValue, SecurityCodeRequested and SecurityStatusValue, which DoConnect
		/// on a pool thread and RefreshDevices hand to each other.
		/// </summary>
		protected object SyncLock;
		protected bool LockedFlag;
		/// <summary>
		/// Guards LockedFlag, which DoConnect sets on SimLockedException and RefreshDevices
		/// consumes once.
		/// </summary>
		protected object SimAlertLock;
		protected ISimCard ActiveSimCache;
		/// <summary>
		/// SIM cards seen in this phone, keyed by SIM number; SavePhoneInfo writes the keys as
		/// SimCard_0, SimCard_1 and so on.
		/// </summary>
		protected Dictionary<string, ISimCard> SimsBySlot;
		protected bool LinkableFlag;
		/// <summary>
		/// Partner of a linked pair; SetLinkedPhone sets it on both sides.
		/// </summary>
		protected PhoneBase LinkedPhoneRef;
		protected bool WaitLinkedFlag;
		/// <summary>
		/// Passed by reference to SessionHandler.CheckDevicesChanged, which detects changes in the
		/// device list between scans.
		/// </summary>
		protected static int RefreshCounter;
		/// <summary>
		/// Ticks of the last completed scan, used for the 10 s throttle in RefreshDevices.
		/// </summary>
		protected static long LastScanTicks;
		/// <summary>
		/// Ticks of the last request to switch to modem mode, so that RefreshDevices sends such a
		/// request at most once per 5 s.
		/// </summary>
		protected static long LastDisconnectTicks;
		/// <summary>
		/// Set when a security code arrives or one is requested; it makes the next RefreshDevices
		/// scan run without waiting for the throttle.
		/// </summary>
		protected static bool ForceRescan;

		protected static Dictionary<string, string> StringCache = new Dictionary<string, string>();
		/// <summary>
		/// Registry of all known phones keyed by DeviceId, which is the serial number. The
		/// synchronized wrapper covers single calls; the loops over it either lock SyncRoot or copy
		/// the values first.
		/// </summary>
		protected static Hashtable PhonesById = Hashtable.Synchronized(new Hashtable());

		#endregion

		#region Ras Device Management

		public static void UpdateAllRasDevices()
		{
			// A snapshot is taken so the loop does not enumerate the shared table while
			// RasDeviceChanged handlers run.
			ArrayList phonesDone = new ArrayList(PhonesById.Values);

			foreach (PhoneBase phone in phonesDone)
			{
				phone.UpdateRasDevice();
			}
		}

		/// <summary>
		/// Fires the static RasDeviceChanged only when the RAS device differs from the one last
		/// reported, so repeated calls raise nothing.
		/// </summary>
		public void UpdateRasDevice()
		{
			if (CurrentRasDevice != RasDevice)
			{
				CurrentRasDevice = RasDevice;
				if (RasDeviceChanged != null)
				{
					RasDeviceChanged(CurrentRasDevice, this);
				}
			}
		}

		public RasDeviceInfo RasDevice
		{
			get
			{
				// A disconnected phone reports no RAS device, so a disconnect shows up in
				// UpdateRasDevice as a change to null.
				if (!this.IsConnected)
				{
					return null;
				}
				else
				{
					return RasDeviceInfo.GetDevice(this.SerialNumber);
				}
			}
		}

		#endregion

		#region Available Features Management

		/// <summary>
		/// Target of the driver's caps-changed callback; raises CapsChanged only when the usable
		/// feature set differs from the one last reported.
		/// </summary>
		private void OnAvailableFeaturesChanged()
		{
			if (CurrentFeatures != AvailableFeatures)
			{
				CurrentFeatures = AvailableFeatures;
				if (CapsChanged != null)
				{
					CapsChanged(CurrentFeatures);
				}
			}
		}

		#endregion

		#region Phone connection

		/// <summary>
		/// A device qualifies here only when its driver is USB mass storage with write access;
		/// RefreshDevices uses this to decide whether to ask it to switch to modem mode.
		/// </summary>
		protected static bool IsSupported(SessionHandler.DeviceInfo device)
		{
			// A driver is looked up by the manufacturer joined with the interface GUID, plus the
			// model and serial; the helpers here and DoConnect all use the same key.
			DeviceDriver driver = DeviceDriver.Create(device.GetManufacturer() + device.GetInterfaceGuid(), device.GetModel(), device.GetSerialNumber());
			return (driver != null && driver.IsUsbMassStorage() && driver.HasWriteAccess());
		}

		/// <summary>
		/// Returns mode-switch information only for a mass-storage driver whose DriverInfo
		/// initializes and validates; otherwise returns null.
		/// </summary>
		protected static DriverInfo FindDriverInfo(SessionHandler.DeviceInfo device)
		{
			DeviceDriver driver = DeviceDriver.Create(device.GetManufacturer() + device.GetInterfaceGuid(), device.GetModel(), device.GetSerialNumber());
			if (driver != null && driver.IsUsbMassStorage())
			{
				DriverInfo driverInfo = new DriverInfo();
				if (driverInfo != null && driverInfo.Initialize(driver) && driverInfo.IsValid())
				{
					return driverInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Matches a single-port device to a Windows drive by checking whether the port name
		/// contains the drive's root name; for example, a port name containing "E:\" matches drive
		/// "E:\". The first match is returned, and a multi-port device or an empty port name gives
		/// null.
		/// </summary>
		protected static DriveInfo FindWindowsDrive(SessionHandler.DeviceInfo device)
		{
			string strDosName = "";
			if (device != null && device.GetPortCount() == 1)
			{
				strDosName = device.GetPorts()[0].GetPortName();
				if (!String.IsNullOrEmpty(strDosName))
				{
					DriveInfo[] drives = DriveInfo.GetDrives();
					foreach (DriveInfo drive in drives)
					{
						if (strDosName.Contains(drive.Name))
						{
							DriverInfo.Log("GetDriveType: {0} - {1} - {2}", new object[] { device.GetPorts()[0].GetPortName(), drive.Name, drive.DriveType.ToString() });
							return drive;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// True only for a single-port device whose driver is mass storage and allows Windows file
		/// explorer access.
		/// </summary>
		protected static bool IsDriveReady(SessionHandler.DeviceInfo device)
		{
			if (device != null && device.GetPortCount() == 1)
			{
				DeviceDriver driver = DeviceDriver.Create(device.GetManufacturer() + device.GetInterfaceGuid(), device.GetModel(), device.GetSerialNumber());
				if (driver != null)
				{
					return driver.IsUsbMassStorage() && driver.HasWindowsFileExplorer();
				}
			}
			return false;
		}

		/// <summary>
		/// Refreshes the available phone list
		/// </summary>
		public static bool RefreshDevices()
		{
			// When the device list is unchanged and no rescan was forced, the scan is skipped until
			// 10 s (100,000,000 ticks of 100 ns) have passed since the last one; then it runs again.
			if (!SessionHandler.CheckDevicesChanged(ref RefreshCounter) && !ForceRescan)
			{
				long l = LastScanTicks + 100000000L;
				long n = DateTime.Now.Ticks;
				if (l > n)
				{
					return false;
				}
			}
			// The forced rescan is consumed here, so one request triggers one unthrottled scan.
			ForceRescan = false;

			bool changed = false;
			// Devices seen in this scan, keyed by serial number; a later device with the same
			// serial replaces an earlier one.
			Hashtable pnps = new Hashtable();
			// Build the new phone list
			foreach (SessionHandler.DeviceInfo oDA in SessionHandler.GetDevices())
			{
				// A device that still lists fewer ports than it needs is ignored in this pass, so
				// the removal step below treats it as gone.
				if (oDA.GetPortCount() >= oDA.GetRequiredPortCount())
				{
					// Ports are tried in order. The first port the filter accepts adds the device
					// and ends the loop; a rejected port just moves on to the next one.
					foreach (SessionHandler.PortInfo pi in oDA.GetPorts())
					{
						if (OnFilterPhone != null && OnFilterPhone(oDA.GetManufacturer(), oDA.GetModel(), oDA.GetSerialNumber(), oDA.GetSimNumber(), pi))
						{
							Logger.Error(
								"Mobile {0}/{1}/{2} isn't supported.",
								new object[] { oDA.GetManufacturer(), oDA.GetModel(), pi.GetTransport().ToString() });
						}
						else
						{
							// A mass-storage device (or any device while modem system mode is
							// being restored) that is not yet in modem mode is asked to switch and
							// is left out of this scan. It therefore counts as absent until it
							// comes back as a modem.
							if (IsSupported(oDA) || (ProductSettings.RestoreSystemMode && UserPreferences.SystemModeBck == JaldeVel.SystemMode.Modem))
							{
								DriverInfo driverInfo = FindDriverInfo(oDA);
								if (driverInfo != null && !driverInfo.IsModemMode())
								{
									// Try to switch only if device is not being synchronized
									long l = LastDisconnectTicks + 50000000L;
									long n = DateTime.Now.Ticks;
									// Within 5 s (50,000,000 ticks) of the last switch request
									// nothing is sent; a request at time T blocks further requests
									// until T + 5 s.
									if (l >= n)
									{
										break;
									}
									driverInfo.SwitchToModemMode();
									LastDisconnectTicks = DateTime.Now.Ticks;
									break;
								}
							}

							if (pnps.ContainsKey(oDA.GetSerialNumber()))
							{
								pnps.Remove(oDA.GetSerialNumber());
							}
							pnps.Add(oDA.GetSerialNumber(), oDA);
							break;
						}
					}
				}
			}
			// Delete devices which are not connected anymore:
			string[] astKeys = new string[PhonesById.Count];
			PhonesById.Keys.CopyTo(astKeys, 0);
			foreach (String strKeys in astKeys)
			{
				if (!pnps.ContainsKey(strKeys))
				{
					// Runs for each registered serial that was not seen in this scan.
					PhoneBase scManaged = (PhoneBase)PhonesById[strKeys];

					if (scManaged != null)
					{
						// Any pending code and status are dropped and the retry delay is cleared,
						// so a device that comes back starts a fresh attempt.
						lock (scManaged.SyncLock)
						{
							scManaged.SecurityCodeValue = null;
							scManaged.SecurityStatusValue = SecurityStatusCode.None;
						}
						scManaged.NextAttemptTicks = 0;

						// A drive that was handed to Windows Explorer (status Undefined) just goes
						// back to Disconnected, and listeners receive null.
						if (ProductSettings.SupportWindowsFileExplorer && scManaged.CurrentStatus == DeviceStatus.Undefined && scManaged.SupportWindowsFileExplorer)
						{
							scManaged.CurrentStatus = DeviceStatus.Disconnected;
							if (OnWindowsFileMassStorageDiscover != null)
							{
								OnWindowsFileMassStorageDiscover(null);
							}
						}
						else if (scManaged.CurrentStatus == DeviceStatus.Connected || scManaged.CurrentStatus == DeviceStatus.Suspended || scManaged.CurrentStatus == DeviceStatus.WaitingLinkedDevice)
						{
							// A connected, suspended or waiting phone is torn down. Its driver is
							// disconnected and then closed by SetDriver(null), which also marks
							// its stores unsynchronized. The PIN and SIM-lock state is reset
							// before listeners are told.
							scManaged.Driver.Disconnect();
							scManaged.SetDriver(null);
							scManaged.CurrentStatus = DeviceStatus.Disconnected;
							lock (scManaged.SimAlertLock)
							{
								scManaged.LockedFlag = false;
							}
							lock (scManaged.SyncLock)
							{
								scManaged.SecurityCodeValue = null;
								scManaged.SecurityCodeRequested = false;
							}
							scManaged.PukSetFlag = false;
							scManaged.Puk2SetFlag = false;
							changed = true;
							if (scManaged.OnConnectionStateChanged != null)
							{
								scManaged.OnConnectionStateChanged();
							}
							if (OnPhoneDiscover != null)
							{
								OnPhoneDiscover(PhoneEvent.Disconnected, scManaged);
							}
							RasDeviceInfo.GetDevice(scManaged.SerialNumber);
							ConnectionNotifier.UpdateConnectionState(scManaged.SerialNumber);
							scManaged.UpdateRasDevice();
							scManaged.DisconnectedFlag = false;
						}
						else
						{
							// Any other state (Connecting, Disconnected, Lost) becomes Lost and is
							// reported as Disconnected, without any driver teardown.
							scManaged.CurrentStatus = DeviceStatus.Lost;
							if (OnPhoneDiscover != null)
							{
								OnPhoneDiscover(PhoneEvent.Disconnected, scManaged);
							}
						}
					}
				}
			}
			// Devices that are present: an unknown serial gets a new instance from Factory, and
			// idle entries that are due a retry are connected in the background.
			foreach (SessionHandler.DeviceInfo oDA in pnps.Values)
			{
				PhoneBase scManaged = (PhoneBase)PhonesById[oDA.GetSerialNumber()];
				if (scManaged == null)
				{
					scManaged = Factory();
					scManaged.SetDevice(oDA);
					PhonesById.Add(oDA.GetSerialNumber(), scManaged);
				}
				if (scManaged.CurrentStatus == DeviceStatus.Disconnected || scManaged.CurrentStatus == DeviceStatus.Lost)
				{
					// Retry gate: with NextAttemptTicks at 0 the attempt starts at once; after a
					// failure at time T it waits until T + 10 s; a value set a hundred years ahead
					// blocks retries.
					long l = scManaged.NextAttemptTicks + 100000000L;
					long n = DateTime.Now.Ticks;
					if (l < n) // 10s
					{
						// Is device a mass storage device with a drive letter attached to it (without mounting it):
						if (ProductSettings.SupportWindowsFileExplorer)
						{
							// With Explorer support on, a ready mass-storage drive is not
							// connected. It is marked Undefined and skipped, and only a removable
							// drive is reported to listeners.
							DriveInfo oDrive = FindWindowsDrive(oDA);
							if (oDrive != null && IsDriveReady(oDA))
							{
								if (oDrive.DriveType == DriveType.Removable && OnWindowsFileMassStorageDiscover != null)
								{
									OnWindowsFileMassStorageDiscover(oDA);
									scManaged.WindowsExplorerFlag = true;
								}
								scManaged.CurrentStatus = DeviceStatus.Undefined;
								continue;
							}
						}
						// The status moves to Connecting before DoConnect is queued, so later
						// scans do not queue it again while it runs.
						scManaged.CurrentStatus = DeviceStatus.Connecting;
						scManaged.ConnectedFlag = false;
						scManaged.DisconnectedFlag = false;
						if (OnPhoneDiscover != null)
						{
							OnPhoneDiscover(PhoneEvent.Connecting, scManaged);
						}
						Logger.GetInstance().Info(string.Format("PhoneBase.Refresh: try to connect {0}, {1}, {2}",
							scManaged.Name, scManaged.Model, scManaged.SerialNumber));
						// DoConnect runs on a pool thread and takes the device info as its
						// argument.
						ThreadPool.QueueUserWorkItem(new WaitCallback(scManaged.DoConnect), oDA);
					}
				}

				// Security-code and SIM-lock prompts are handled only for phones that are not yet
				// connected.
				if (scManaged.CurrentStatus == DeviceStatus.Disconnected || scManaged.CurrentStatus == DeviceStatus.Connecting)
				{
					// Handle Security Code
					bool requestSecurityCode = false;
					lock (scManaged.SyncLock)
					{
						// SecurityCodeValue is set to "" as a marker while the prompt runs, so
						// only a pass that finds it null with a request pending prompts the user.
						requestSecurityCode = scManaged.SecurityCodeRequested && scManaged.SecurityCodeValue == null;
						if (requestSecurityCode)
						{
							scManaged.SecurityCodeValue = "";
						}
					}
					if (requestSecurityCode)
					{
						// Retries are parked while the prompt is open; when a non-empty code is
						// entered, the SecurityCode setter resets NextAttemptTicks to 0 and forces
						// a rescan.
						scManaged.NextAttemptTicks = DateTime.Now.AddYears(100).Ticks;
						if (OnReadSecurityCode != null)
						{
							scManaged.SecurityCode = OnReadSecurityCode(scManaged);
						}
						else
						{
							scManaged.SecurityCode = "";
						}
						lock (scManaged.SyncLock)
						{
							// On an empty answer the retry gate reopens from now, so a new attempt
							// comes after 10 s, and the marker goes back to null. The continue
							// skips the SIM-lock alert for this device in this pass.
							if (String.IsNullOrEmpty(scManaged.SecurityCodeValue))
							{
								scManaged.NextAttemptTicks = DateTime.Now.Ticks;
								scManaged.SecurityCodeValue = null;
							}
							continue;
						}
					}

					bool alertSimLock = false;
					lock (scManaged.SimAlertLock)
					{
						// The lock flag is read and cleared in one step, so each SIM-lock
						// exception raises one alert.
						alertSimLock = scManaged.LockedFlag;
						scManaged.LockedFlag = false;
					}
					if (alertSimLock)
					{
						// Retries are parked while the alert is shown and resume 10 s after it
						// closes; with the 10 s gate above, the next attempt comes about 20 s
						// after the alert returns.
						scManaged.NextAttemptTicks = DateTime.Now.AddYears(100).Ticks;
						if (OnAlertSimLock != null)
						{
							OnAlertSimLock(scManaged);
						}
						scManaged.NextAttemptTicks = DateTime.Now.AddSeconds(10).Ticks;
					}
				}
			}

			PhoneBase scUnlinkedManaged = null;
			// Announces connections that DoConnect has finished. ConnectedFlag marks a Connected
			// phone as announced, so each connection is reported once.
			lock (PhonesById.SyncRoot)
			{
				foreach (PhoneBase scManaged in PhonesById.Values)
				{
					if (scManaged.CurrentStatus == DeviceStatus.Connected && !scManaged.ConnectedFlag)
					{
						changed = true;
						scManaged.ConnectedFlag = true;
						// RAS and IoT connection state are updated before listeners hear of the
						// connection.
						if (scManaged.Driver.IsConnected())
						{
							RasDeviceInfo.Update((IRasSource)scManaged.Driver);
						}
						if (scManaged.Driver is IotDriver && scManaged.Driver.IsIotDevice())
						{
							ConnectionNotifier.UpdateConnectionState((IotDriver)scManaged.Driver);
						}
						// With multiplexing, a CMUX channel is opened only to switch the driver
						// into mux mode and is closed again in finally. A failure is logged, and
						// the connection is still announced.
						if (scManaged.HasMuxManagement)
						{
							Logger.GetInstance().Info(string.Format("PhoneBase.Refresh: Set Mux mode for {0}.",
								scManaged.SerialNumber));
							ChannelHandle oDriverChannel = null;
							try
							{
								oDriverChannel = scManaged.OpenChannel(SessionHandler.ChannelUsageType.CMUX, ProductSettings.ProductName);
								if (!scManaged.Driver.GetMuxInterface().SetCmux(oDriverChannel))
								{
									Logger.Error(
										"PhoneBase.Refresh: Failed to set Mux mode for {0}.",
										new object[] { scManaged.SerialNumber });
								}
							}
							catch (Exception ex)
							{
								Logger.Error("{0} {1}", new object[] { ex.Message, ex.StackTrace });
							}
							finally
							{
								if (oDriverChannel != null)
								{
									oDriverChannel.Close();
								}
							}
						}
						if (scManaged.OnConnectionStateChanged != null)
						{
							scManaged.OnConnectionStateChanged();
						}
						if (OnPhoneDiscover != null)
						{
							OnPhoneDiscover(PhoneEvent.Connected, scManaged);
						}

						scManaged.UpdateRasDevice();
					}
					// A DoConnect failure is reported here as ConnectFailed, once for each time
					// the flag is set.
					if (scManaged.DisconnectedFlag)
					{
						scManaged.DisconnectedFlag = false;
						if (OnPhoneDiscover != null)
						{
							OnPhoneDiscover(PhoneEvent.ConnectFailed, scManaged);
						}
					}

					lock (scManaged.SyncLock)
					{
						// A connected phone whose cache folder no longer exists, and that is not
						// waiting for a code, is dropped from the registry; only the last such
						// phone found is removed in each pass.
						if (scManaged.CurrentStatus == DeviceStatus.Connected && !Directory.Exists(scManaged.CacheFolder) && !scManaged.SecurityCodeRequested)
						{
							scUnlinkedManaged = scManaged;
						}
					}
				}
			}
			if (scUnlinkedManaged != null)
			{
				lock (PhonesById.SyncRoot)
				{
					PhonesById.Remove(scUnlinkedManaged.DeviceId);
				}
			}
			// The scan time is recorded only after a full scan, and it feeds the throttle at the
			// top.
			LastScanTicks = DateTime.Now.Ticks;
			return changed;
		}

		/// <summary>
		/// Set the linked object if any
		/// </summary>
		/// <param name="p"></param>
		private static void SetLinkedPhone(PhoneBase p)
		{
			// Pairs phones whose serials are numeric negations of each other. A phone without the
			// LINKABLE setting keeps whatever link it has.
			if (!p.Linkable)
			{
				return;
			}
			long l;
			// A serial such as "123" looks up "-123", and "-123" looks up "123"; a serial that
			// does not parse as a signed integer is never paired.
			if (long.TryParse(p.SerialNumber, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out l))
			{
				l = -l;
				PhoneBase sc = (PhoneBase)PhonesById[l.ToString()];
				// A missing partner clears this phone's link. A partner that is not linkable
				// leaves the link as it was.
				if (sc == null)
				{
					p.LinkedPhoneRef = null;
					return;
				}
				if (!sc.Linkable)
				{
					return;
				}

				sc.LinkedPhoneRef = p;
				p.LinkedPhoneRef = sc;
				// Once both sides point at each other, a member that was waiting for its partner
				// becomes Connected.
				if (p.Status == DeviceStatus.WaitingLinkedDevice)
				{
					p.CurrentStatus = DeviceStatus.Connected;
				}
				if (p.LinkedPhoneRef.Status == DeviceStatus.WaitingLinkedDevice)
				{
					p.LinkedPhoneRef.CurrentStatus = DeviceStatus.Connected;
				}
			}
		}

		#region "Phone pin managemen"

		public bool Linkable
		{
			get
			{
				return LinkableFlag;
			}
		}

		public bool WaitForLinkedDevice
		{
			get
			{
				return WaitLinkedFlag;
			}
		}

		/// <summary>
		/// Permet d'accéder aux informations de pin si elle sont disponibles
		/// </summary>
		public string SecurityCode
		{
			get
			{
				lock (SyncLock)
				{
					return SecurityCodeValue;
				}
			}
			// Setting a code clears the pending request. A non-empty code also forces the next
			// scan and clears the retry delay, so DoConnect runs again with that code; null or ""
			// leaves the retry timing unchanged.
			set
			{
				lock (SyncLock)
				{
					SecurityCodeValue = value;
					SecurityCodeRequested = false;
					if (!String.IsNullOrEmpty(SecurityCodeValue))
					{
						ForceRescan = true;
						NextAttemptTicks = 0;
					}
				}
			}
		}

		public PinTriesInfo PinTries
		{
			get
			{
				return PinTriesState;
			}
			set
			{
				PinTriesState = value;
			}
		}

		#endregion

		public SecurityStatusCode SecurityStatus
		{
			get
			{
				lock (SyncLock)
				{
					return SecurityStatusValue;
				}
			}
			set
			{
				lock (SyncLock)
				{
					SecurityStatusValue = value;
				}
			}
		}

		public bool SecurityCodeFailed
		{
			get
			{
				return SecurityFailed;
			}
			set
			{
				SecurityFailed = value;
			}
		}

		/// <summary>
		/// Looks up by DeviceId, which equals the serial number; returns null when the serial is
		/// unknown.
		/// </summary>
		public static PhoneBase GetBySerialNumber(string iSerialNumber)
		{
			return (PhoneBase)PhonesById[iSerialNumber];
		}

		/// <summary>
		/// Linear scan in which the first phone whose active SIM number matches wins; a null
		/// argument matches a phone without an active SIM.
		/// </summary>
		public static PhoneBase GetBySimNumber(string iSimNumber)
		{
			lock (PhonesById.SyncRoot)
			{
				foreach (PhoneBase sc in PhonesById.Values)
				{
					if (sc.SimNumber == iSimNumber)
					{
						return sc;
					}
				}
			}
			return null;
		}

		public static void RemovePhone(PhoneBase iPhone)
		{
			// Only a disconnected phone can be removed; a connected one raises
			// ApplicationException.
			if (iPhone.IsConnected)
			{
				throw new ApplicationException("Cound not remove a connected device");
			}
			// After that check, any failure during cleanup is swallowed, so a partly removed phone
			// reports no error.
			try
			{
				iPhone.Disconnect();
				PhonesById.Remove(iPhone.DeviceId);
				// Also drops the entry keyed "-" plus this serial, which is the key SetLinkedPhone
				// looks up as the partner of a non-negative numeric serial.
				if (PhonesById.ContainsKey("-" + iPhone.DeviceId))
				{
					PhonesById.Remove("-" + iPhone.DeviceId);
				}
				iPhone.ClearPhoneContacts();
				iPhone.ClearEventsAndToDos();
				iPhone.ClearFileSystem();
				iPhone.ClearMsgMgr();

				// Cache folders whose names end with the serial are deleted with their contents,
				// followed by the cache folder of each known SIM.
				string[] directories = Directory.GetDirectories(GlobalCacheFolder, "*" + iPhone.DeviceId);
				foreach (string dir in directories)
				{
					Directory.Delete(dir, true);
				}

				foreach (ISimCard simHandler in iPhone.AllSims.Values)
				{
					Directory.Delete(simHandler.SimCacheFolder, true);
				}
			}
			catch {}
		}

		/// <summary>
		/// Defaults to initializing from the folder in non-diagnostic mode.
		/// </summary>
		protected virtual bool LoadFromCache(string iCacheFolder)
		{
			return InitFromCacheFolder(iCacheFolder, false);
		}

		protected virtual void SetDevice(SessionHandler.DeviceInfo iDevice)
		{
			// Records the identity of the discovered device and clears the SIM, name and voice
			// mail.
			DeviceManufacturer = iDevice.GetManufacturer();
			DeviceModel = iDevice.GetModel();
			Serial = iDevice.GetSerialNumber();
			ActiveSimCache = null;
			DisplayName = "";
			VoiceMail = "";
			// Subscribes to both changes and removals of RAS devices, so UpdateRasDevice reruns on
			// either.
			RasDeviceInfo.AddDeviceChangedHandler(new RasDeviceInfo.DeviceChangedHandler(OnRasDeviceChanged));
			RasDeviceInfo.AddDeviceRemovedHandler(new RasDeviceInfo.DeviceChangedHandler(OnRasDeviceChanged));
		}

		private void OnRasDeviceChanged(RasDeviceInfo iDevice)
		{
			UpdateRasDevice();
		}

		public virtual void SavePhoneInfo()
		{
			// Written under the registry lock. phoneinfo.prf in CacheFolder is overwritten on each
			// save, and DoConnect creates that folder before it calls here.
			lock (PhonesById.SyncRoot)
			{
				FileVersion = ProtocolVersion;
				PreferenceStore.SetValue("Version", FileVersion);
				PreferenceStore.SetValue("SerialNumber", Serial);
				// With no active SIM, an empty SIM number is stored.
				if (ActiveSimCache == null)
				{
					PreferenceStore.SetValue("SimNumber", "");
				}
				else
				{
					PreferenceStore.SetValue("SimNumber", ActiveSimCache.SimNumber);
				}

				PreferenceStore.SetValue("Manufacturer", ManufacturerName);
				PreferenceStore.SetValue("Model", ModelName);
				PreferenceStore.SetValue("DeviceManufacturer", DeviceManufacturer);
				PreferenceStore.SetValue("DeviceModel", DeviceModel);
				PreferenceStore.SetValue("Name", DisplayName);
				PreferenceStore.SetValue("HasPinManagement", PinManagementFlag);
				PreferenceStore.SetValue("HasPhoneContacts", PhoneContactsFlag);
				PreferenceStore.SetValue("HasPhoneVCards", PhoneVCardsFlag);
				PreferenceStore.SetValue("HasFileSystem", FileSystemFlag);
				PreferenceStore.SetValue("HasSmsSupport", SmsSupportFlag);
				PreferenceStore.SetValue("HasTextoSupport", TextoSupportFlag);
				PreferenceStore.SetValue("MaxSMSChar", MaxSmsChars);
				PreferenceStore.SetValue("HasMmsStorage", MmsStorageFlag);
				PreferenceStore.SetValue("CanSendMms", CanSendMmsFlag);
				PreferenceStore.SetValue("HasEvents", EventsFlag);
				PreferenceStore.SetValue("HasToDos", ToDosFlag);
				PreferenceStore.SetValue("HasDeviceModeSwitchingSupport", ModeSwitchingFlag);
				PreferenceStore.SetValue("IsMassStorageDevice", MassStorageFlag);
				PreferenceStore.SetValue("VoiceMailNumber", VoiceMail);
				PreferenceStore.SetValue("CanManageCalls", CanManageCallsFlag);
				PreferenceStore.SetValue("HasIncomingCalls", IncomingCallsFlag);
				PreferenceStore.SetValue("HasCallsHistory", CallsHistoryFlag);
				PreferenceStore.SetValue("DeviceMemoryClass", DeviceMemoryClassText);
				PreferenceStore.SetValue("HasMessageClassSupport", MessageClassFlag);
				PreferenceStore.SetValue("HasMessageStoreAndSendSupport", StoreAndSendFlag);
				PreferenceStore.SetValue("HasMessageStoreAndSendOnMultiPdusSupport", MultiPduFlag);
				PreferenceStore.SetValue("HasMessageDeliveryReportSupport", DeliveryReportFlag);

				PreferenceStore.SetValue("HasAlternativeFileSystem", AlternativeFileSystemFlag);

				PreferenceStore.SetValue("NbSimCards", SimsBySlot.Count);
				int index = 0;
				// Indices follow the dictionary's enumeration order, giving keys SimCard_0 to
				// SimCard_(NbSimCards-1).
				foreach (string iccid in SimsBySlot.Keys)
				{
					PreferenceStore.SetValue("SimCard_" + index, iccid);
					index++;
				}
				PreferenceStore.SetValue("Linkable", LinkableFlag);
				PreferenceStore.SetValue("WaitForLinkedDevice", WaitLinkedFlag);
				PreferenceStore.SetValue("FlightMode", FlightModeFlag);

				using (FileStream stream = new FileStream(CacheFolder + "\\phoneinfo.prf", FileMode.Create, FileAccess.ReadWrite))
				{
					PreferenceStore.Save(stream);
				}
			}
		}

		#region Drivers management

		public bool IsConnected
		{
			get
			{
				// A phone counts as connected when it or its partner is Connected and has already
				// been announced by RefreshDevices.
				return ((CurrentStatus == DeviceStatus.Connected && ConnectedFlag) ||
					(LinkedPhoneRef != null && LinkedPhoneRef.CurrentStatus == DeviceStatus.Connected && LinkedPhoneRef.ConnectedFlag));
			}
		}

		public bool IsConnecting
		{
			get
			{
				// Connecting holds only while both partners are still connecting, or while there
				// is no partner.
				return (CurrentStatus == DeviceStatus.Connecting &&
					(LinkedPhoneRef == null || LinkedPhoneRef.CurrentStatus == DeviceStatus.Connecting));
			}
		}

		public DeviceStatus Status
		{
			get
			{
				return CurrentStatus;
			}
		}

		public bool IsConnectedSingle
		{
			get
			{
				// Ignores the partner, unlike IsConnected.
				return (CurrentStatus == DeviceStatus.Connected && ConnectedFlag);
			}
		}

		public void Suspend()
		{
			// Only a Connected phone can move to Suspended.
			if (CurrentStatus == DeviceStatus.Connected)
			{
				CurrentStatus = DeviceStatus.Suspended;
				if (OnPhoneDiscover != null)
				{
					OnPhoneDiscover(PhoneEvent.Suspended, this);
				}
			}
		}

		public void Resume()
		{
			if (CurrentStatus == DeviceStatus.Suspended)
			{
				// Resumed is set only for the duration of the Resumed event; afterwards the phone
				// is Connected again.
				CurrentStatus = DeviceStatus.Resumed;
				if (OnPhoneDiscover != null)
				{
					OnPhoneDiscover(PhoneEvent.Resumed, this);
				}
				CurrentStatus = DeviceStatus.Connected;
			}
		}

		/// <summary>
		/// List of the device's ports that have a known transport
		/// </summary>
		public ICollection Owners
		{
			get
			{
				ArrayList list = new ArrayList();
				// Looks the device up again by serial; the list is empty when the device is no
				// longer present.
				SessionHandler.DeviceInfo oDev = SessionHandler.GetDevice(Serial);
				if (oDev != null)
				{
					foreach (SessionHandler.PortInfo oPo in oDev.GetPorts())
					{
						if (oPo.GetTransport() != SessionHandler.TransportKind.Undefined)
						{
							list.Add(oPo);
						}
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Check if phone has a live for a specific usage
		/// </summary>
		/// <param name="iUsage">Usage to check</param>
		public bool HasFeature(SessionHandler.ChannelUsageType iUsage)
		{
			// Every requested bit must be present, so asking for STK together with another usage
			// fails if either one is missing.
			return (AvailableFeatures & iUsage) == iUsage;
		}

		public SessionHandler.ChannelUsageType AvailableFeatures
		{
			get
			{
				// Reports no features while disconnected, even if a driver is still attached.
				if (!IsConnected || Driver == null)
				{
					return SessionHandler.ChannelUsageType.None;
				}
				return Driver.GetAvailableFeatures();
			}
		}

		public SessionHandler.ChannelUsageType DeviceFeatures
		{
			get
			{
				// Unlike AvailableFeatures, this answers whenever a driver is reachable, whether
				// connected or not.
				if (Driver != null)
				{
					return Driver.GetDeviceFeatures();
				}
				return SessionHandler.ChannelUsageType.None;
			}
		}

		protected virtual void DoConnect(object iDiscDev)
		{
			// Runs on a pool thread queued by RefreshDevices. It builds a driver, names the phone,
			// initializes the driver with the stored code, reads the capability flags, saves them,
			// links a partner and sets the final status. A failure leaves retry timing and
			// security or SIM-lock state for the next RefreshDevices pass.
			SessionHandler.DeviceInfo oDev = (SessionHandler.DeviceInfo)iDiscDev;
			bool blnStop = false;
			DeviceDriver oDriver = null;
			try
			{
				if (Logger.IsDebugEnabled())
				{
					Logger.Debug(string.Format("DoConnect: call Create {0}, {1}, {2}", oDev.GetManufacturer(), oDev.GetModel(), oDev.GetSerialNumber()));
				}
				oDriver = DeviceDriver.Create(oDev.GetManufacturer() + oDev.GetInterfaceGuid(), oDev.GetModel(), oDev.GetSerialNumber());
				if (oDriver != null)
				{
					ManufacturerName = oDriver.GetManufacturer();
					ModelName = oDriver.GetModel();
					DeviceManufacturer = oDev.GetManufacturer();
					DeviceModel = oDev.GetModel();

					// Driver settings can override the reported model and manufacturer; a null
					// attribute keeps the driver's value.
					string strOverrideModel = oDriver.GetSettings().GetBaseNode().GetAttribute("OVERRIDE_MODEL");
					if (strOverrideModel != null)
					{
						ModelName = strOverrideModel;
					}
					string strOverrideManufacturer = oDriver.GetSettings().GetBaseNode().GetAttribute("OVERRIDE_MANUFACTURER");
					if (strOverrideManufacturer != null)
					{
						ManufacturerName = strOverrideManufacturer;
					}

					// A name is generated only when none is set. OVERRIDE_NAME may contain {model}
					// and {manufacturer}; for example, "{manufacturer} {model}" with manufacturer
					// "Maker" and model "X1" gives "Maker X1". Without that setting, the model
					// alone is used when it already contains the manufacturer, and otherwise
					// "manufacturer model" is used.
					if (string.IsNullOrEmpty(DisplayName))
					{
						DisplayName = oDriver.GetSettings().GetBaseNode().GetAttribute("OVERRIDE_NAME", "");
						DisplayName = DisplayName.Replace("{model}", ModelName).Replace("{manufacturer}", ManufacturerName);
						if (string.IsNullOrEmpty(DisplayName))
						{
							if (ModelName.Contains(ManufacturerName))
							{
								DisplayName = ModelName;
							}
							else
							{
								DisplayName = string.Format("{0} {1}", ManufacturerName, ModelName);
							}
						}
					}
					// The mass-storage member of a pair gets its partner's model appended in
					// parentheses, once.
					if (oDriver.IsUsbMassStorage() && LinkedPhone != null && !DisplayName.Contains(LinkedPhone.Model))
					{
						DisplayName = string.Format("{0} ({1})", DisplayName, LinkedPhone.Model);
					}
					// A configured product modem name replaces any computed name.
					if (!string.IsNullOrEmpty(ProductSettings.ModemInternalName))
					{
						DisplayName = ProductSettings.ModemInternalName;
					}
					if (OnPhoneDiscover != null)
					{
						OnPhoneDiscover(PhoneEvent.Connecting, this);
					}
					ConnectionCounter++;
					// The stored code, which may be null, is handed to the driver under the lock
					// before Initialize runs.
					lock (SyncLock)
					{
						oDriver.SetPinCode(SecurityCodeValue);
					}
					oDriver.SetSupportPin2(ProductSettings.SupportPin2);
					oDriver.SetOutphone(ProductSettings.Outphone);
					oDriver.SetForceOperator(ProductSettings.ForceOperator);
					oDriver.SetActivityCache(ActivityCache);
					oDriver.SetFlightMode(FlightModeFlag);
					oDriver.Initialize();
					// PIN tries are read right after Initialize.
					PinTriesState = oDriver.GetPinTries();
					SecurityFailed = false;
					// The filter is asked again, now with the driver's view including the SIM
					// number. A rejection sets blnStop, which later makes the retry gate park this
					// device.
					if (OnFilterPhone != null && OnFilterPhone(oDriver.GetManufacturer(), oDriver.GetModel(), oDriver.GetSerialNumber(), oDriver.GetSimNumber(), null))
					{
						blnStop = true;
						throw new SimNotSupportedException(oDriver.GetSimNumber());
					}
					// CurrentDriver is set only here; the flag reads below use it, and at the end
					// it decides whether the attempt succeeded.
					SetDriver(oDriver);
					ExtraInfoRefresh(CacheFolder);
					// The active SIM is recorded in SimsBySlot, replacing any entry with the same
					// number.
					ActiveSimCache = SimRegistry.Instance.GetSimForPhone(this);
					if (ActiveSimCache != null && ActiveSimCache.SimNumber != null)
					{
						if (SimsBySlot.ContainsKey(ActiveSimCache.SimNumber))
						{
							SimsBySlot.Remove(ActiveSimCache.SimNumber);
						}
						SimsBySlot.Add(ActiveSimCache.SimNumber, ActiveSimCache);
					}
					NetworkManagementFlag = CurrentDriver.GetNetworkProvider() != null;
					MuxFlag = CurrentDriver.GetMuxInterface() != null;
					PinManagementFlag = CurrentDriver.GetPinManager() != null;
					FileSystemFlag = CurrentDriver.GetFileSystem() != null;
					PhoneVCardsFlag = CurrentDriver.GetVCardManager() != null;
					// Phone contacts also need an address book named "ME".
					PhoneContactsFlag = CurrentDriver.GetAddressBooks() != null && CurrentDriver.GetAddressBooks().GetBook("ME") != null;
					ModeSwitchingFlag = CurrentDriver.HasModeSwitching();
					MassStorageFlag = CurrentDriver.IsUsbMassStorage();
					WindowsExplorerFlag = CurrentDriver.HasWindowsFileExplorer();
					GsmFlag = CurrentDriver.HasGsm();
					CanManageCallsFlag = CurrentDriver.GetCallManager() != null;
					IncomingCallsFlag = CanManageCallsFlag && CurrentDriver.GetCallManager().SupportsIncomingCalls();
					Connections.DriverFile voiceNode = CurrentDriver.GetSettings().GetNode("VOICE");
					// Calls history needs call management and a VOICE node setting that defaults
					// to true.
					CallsHistoryFlag = voiceNode.GetBoolAttribute("ALLOWS_CALLS_HISTORY", true) && CanManageCallsFlag;
					DeviceMemoryClassText = CurrentDriver.GetSettings().GetBaseNode().GetAttribute("MEMORY_CLASS", "PERIPHERAL");
					MemoryClass = ParseMemoryClass(DeviceMemoryClassText);
					SmsSupportFlag = CurrentDriver.GetSmsManager() != null;
					// Texto support counts only when there is no SMS manager, so at most one of
					// the two flags is set.
					TextoSupportFlag = !SmsSupportFlag && CurrentDriver.GetTextoManager() != null;
					MaxSmsChars = CurrentDriver.GetSettings().GetBaseNode().GetIntAttribute("MAX_SMS_CHAR");
					// SUPPORT_STORE_AND_SEND is compared case-sensitively. "FALSE" turns
					// store-and-send off; "ALL" also turns multi-PDU on; an absent value leaves
					// store-and-send on and multi-PDU off. SMSAPI_HAS_CLASS_SUPPORT is likewise on
					// unless it is exactly "FALSE".
					StoreAndSendFlag = !(string.Compare(CurrentDriver.GetSettings().GetBaseNode().GetAttribute("SUPPORT_STORE_AND_SEND"), "FALSE") == 0);
					MessageClassFlag = !(string.Compare(CurrentDriver.GetSettings().GetBaseNode().GetAttribute("SMSAPI_HAS_CLASS_SUPPORT"), "FALSE") == 0);
					MultiPduFlag = string.Compare(CurrentDriver.GetSettings().GetBaseNode().GetAttribute("SUPPORT_STORE_AND_SEND"), "ALL") == 0;
					DeliveryReportFlag = CurrentDriver.GetSettings().GetBaseNode().GetBoolAttribute("HAS_DELIVERY_REPORT");
					FullCmgwFlag = CurrentDriver.GetSettings().GetBaseNode().GetBoolAttribute("HAS_FULL_CMGW_SUPPORT");
					CanSendMmsFlag = CurrentDriver.GetMmsSender() != null;
					MmsStorageFlag = CurrentDriver.GetMmsStorage() != null;
					EventsFlag = CurrentDriver.GetEventManager() != null;
					ToDosFlag = CurrentDriver.GetTodoManager() != null;
					LinkableFlag = CurrentDriver.GetSettings().GetBaseNode().GetBoolAttribute(LinkableKey, false);
					WaitLinkedFlag = CurrentDriver.GetSettings().GetBaseNode().GetBoolAttribute(WaitForLinkedDeviceKey, false);

					// Without a phone status interface, operator, band, network and flight mode
					// support are all reset to off.
					if (CurrentDriver.GetPhoneStatus() != null)
					{
						OperatorSelectionFlag = CurrentDriver.GetPhoneStatus().CanSelectOperator();
						RadioBandFlag = CurrentDriver.GetPhoneStatus().CanSelectRadioBand();
						NetworkSelectionFlag = CurrentDriver.GetPhoneStatus().CanSelectNetwork();
						OperatorValue = CurrentDriver.GetPhoneStatus().GetOperator();
						FlightModeSupported = CurrentDriver.GetPhoneStatus().SupportsFlightMode();
					}
					else
					{
						OperatorSelectionFlag = false;
						RadioBandFlag = false;
						NetworkSelectionFlag = false;
						OperatorValue = null;
						FlightModeSupported = false;
					}
					// The folders are created before SavePhoneInfo writes into CacheFolder.
					if (!Directory.Exists(CacheFolder))
					{
						Directory.CreateDirectory(CacheFolder);
					}
					if (!Directory.Exists(SimCacheFolder))
					{
						Directory.CreateDirectory(SimCacheFolder);
					}
					SavePhoneInfo();
					if (ProductSettings.ManageATCommandsCache && ActivityCache != null)
					{
						ActivityCache.DeviceManufacturer = ManufacturerName;
						ActivityCache.DeviceModel = ModelName;
						ActivityCache.DeviceSerialNumber = Serial;
					}
					// The previous partner is kept to detect a change made by SetLinkedPhone. On a
					// change, this phone's LinkedPhoneChanged is raised, or the partner's when
					// this phone has no handler.
					PhoneBase gLinkedPhone = LinkedPhoneRef;
					SetLinkedPhone(this);
					// The alternative file system setting is read after linking and counts only
					// when the phone has a file system.
					AlternativeFileSystemFlag = FileSystemFlag && CurrentDriver.GetSettings().GetBaseNode().GetBoolAttribute("HAS_ALTERNATIVE_FILESYSTEM", false);
					if (gLinkedPhone != LinkedPhoneRef)
					{
						if (LinkedPhoneChanged != null)
						{
							LinkedPhoneChanged();
						}
						else if (LinkedPhoneRef != null && LinkedPhoneRef.LinkedPhoneChanged != null)
						{
							LinkedPhoneRef.LinkedPhoneChanged();
						}
					}

					// The status is set after linking, so a phone that was waiting becomes
					// Connected if SetLinkedPhone found its partner.
					if (WaitLinkedFlag && LinkedPhoneRef == null)
					{
						CurrentStatus = DeviceStatus.WaitingLinkedDevice;
					}
					else
					{
						CurrentStatus = DeviceStatus.Connected;
					}
					// A code that got through while a PUK or PUK2 was requested sets the matching
					// flag.
					lock (SyncLock)
					{
						if (!String.IsNullOrEmpty(SecurityCodeValue))
						{
							if (SecurityStatusValue == SecurityStatusCode.PukRequested)
							{
								PukSetFlag = true;
							}
							else if (SecurityStatusValue == SecurityStatusCode.Puk2Requested)
							{
								Puk2SetFlag = true;
							}
						}
					}
				}
			}
			catch (SimNotSupportedException Ex)
			{
				// A SIM rejected by the filter is only logged; blnStop parks the retries below.
				Logger.Error("ATSimNotSupportedException {0} {1}",
					new object[] { Ex.Message, Ex.StackTrace });
			}
			catch (Exception Ex)
			{
				Logger.Error("DoConnect: {0} {1} {2}", new object[] { Ex.GetType(), Ex.Message, Ex.StackTrace });
				if (oDriver != null)
				{
					PinTriesState = oDriver.GetPinTries();
					SecurityFailed = oDriver.GetSecurityCodeFailed();
				}
				// The type comparison is exact, so only SecurityCodeRequiredException itself
				// records the requested status, marks a code as needed and discards a non-empty
				// code. RefreshDevices then prompts on the forced rescan.
				if (Ex.GetType() == typeof(SecurityCodeRequiredException))
				{
					SecurityCodeRequiredException exc = (SecurityCodeRequiredException)Ex;
					if (exc.GetPinTries() != null)
					{
						PinTriesState = exc.GetPinTries();
					}
					lock (SyncLock)
					{
						SecurityStatusValue = exc.GetStatus();
						SecurityCodeRequested = true;
						if (!String.IsNullOrEmpty(SecurityCodeValue))
						{
							SecurityCodeValue = null;
						}
					}
					ForceRescan = true;
				}
				else if (Ex.GetType() == typeof(SimLockedException))
				{
					// The SIM lock is shown to the user by the next RefreshDevices pass.
					lock (SimAlertLock)
					{
						LockedFlag = true;
					}
				}
			}
			// No driver means the attempt failed. A stop or a pending code request parks retries a
			// hundred years ahead, until SecurityCode resets them; otherwise the next attempt is
			// allowed 10 s from now.
			if (CurrentDriver == null)
			{
				if (Logger.IsDebugEnabled())
				{
					Logger.Debug("DoConnect: Driver is null");
				}
				lock (SyncLock)
				{
					if (blnStop || SecurityCodeRequested)
					{
						NextAttemptTicks = DateTime.Now.AddYears(100).Ticks;
					}
					else
					{
						NextAttemptTicks = DateTime.Now.Ticks;
					}
				}
				CurrentStatus = DeviceStatus.Disconnected;
			}
			// Tells RefreshDevices whether to report ConnectFailed.
			DisconnectedFlag = (CurrentStatus == DeviceStatus.Disconnected);
		}

		public static DeviceKind ParseMemoryClass(string strDeviceMemoryClass)
		{
			// Case-insensitive match of the MEMORY_CLASS text; for example, "usbmodem" gives
			// UsbModem. Unknown or null text gives Peripheral.
			if (string.Compare(strDeviceMemoryClass, "PERIPHERAL", true) == 0)
			{
				return DeviceKind.Peripheral;
			}
			else if (string.Compare(strDeviceMemoryClass, "CELLPHONE", true) == 0)
			{
				return DeviceKind.CellPhone;
			}
			else if (string.Compare(strDeviceMemoryClass, "PHONE", true) == 0)
			{
				return DeviceKind.Phone;
			}
			else if (string.Compare(strDeviceMemoryClass, "PCCARD", true) == 0)
			{
				return DeviceKind.PCCard;
			}
			else if (string.Compare(strDeviceMemoryClass, "USB", true) == 0)
			{
				return DeviceKind.Usb;
			}
			else if (string.Compare(strDeviceMemoryClass, "SIMCARD", true) == 0)
			{
				return DeviceKind.SimCard;
			}
			else if (string.Compare(strDeviceMemoryClass, "USBMODEM", true) == 0)
			{
				return DeviceKind.UsbModem;
			}
			return DeviceKind.Peripheral;
		}

		/// <summary>
		/// Opens a new channel to Network Access Services
		/// </summary>
		/// <param name="iUsage">Network Access Services usage</param>
		/// <param name="iOwnerName">Channel owner</param>
		/// <returns></returns>
		public ChannelHandle OpenChannel(SessionHandler.ChannelUsageType iUsage, string iOwnerName)
		{
			// A connection through the partner counts; the channel comes from Driver, which may be
			// the partner's.
			if (!IsConnected)
			{
				throw new NotConnectedException();
			}
			return Driver.OpenChannel(iUsage, iOwnerName);
		}

		public static void LoadDevices(bool iDiagnotic)
		{
			// SIMs are loaded first. Then a phone is built for each cache folder whose name is an
			// integer with an optional minus sign, such as "123" or "-123" but not "abc".
			SimRegistry.LoadSims();

			string[] directories = Directory.GetDirectories(GlobalCacheFolder);

			foreach (string directory in directories)
			{
				string key = Path.GetFileName(directory);

				if (Regex.Match(key, "^-?\\d+$").Success)
				{
					// Create instance for device
					PhoneBase device = Factory();

					// init device from cache
					if (device.InitFromCacheFolder(directory, iDiagnotic) && !PhonesById.ContainsKey(device.DeviceId))
					{
						// Add device to device list:
						PhonesById.Add(device.DeviceId, device);
					}
				}
			}
			// Linking runs after all phones are loaded, so both partners of a pair are present.
			foreach (PhoneBase gScDevice in PhonesById.Values)
			{
				SetLinkedPhone(gScDevice);
			}
		}

		public static void SaveAllCaches()
		{
			// Each phone saves its cache into its own folder.
			foreach (PhoneBase phone in PhonesById.Values)
			{
				if (phone != null)
				{
					phone.SaveCache(phone.CacheFolder);
				}
			}
		}

		public static string GlobalCacheFolder
		{
			get
			{
				return DeviceDriver.GetGlobalCacheFolder();
			}
		}

		public static string GlobalSimCacheFolder
		{
			get
			{
				return SimCard2.GlobalSimCacheFolder;
			}
		}

		/// <summary>
		/// Returns an array of all connected phones
		/// </summary>
		public static PhoneBase[] ConnectedPhones
		{
			get
			{
				// Each pair is listed once. A mass-storage member whose partner is connected or
				// resumed is replaced by that partner, otherwise the member itself is listed, and
				// a member whose partner is already listed is skipped.
				List<PhoneBase> arr = new List<PhoneBase>();
				lock (PhonesById.SyncRoot)
				{
					foreach (PhoneBase p in PhonesById.Values)
					{
						if ((p.Status == DeviceStatus.Connected) || (p.Status == DeviceStatus.Resumed))
						{
							if (!arr.Contains(p))
							{
								if (p.LinkedPhone == null || !arr.Contains(p.LinkedPhone))
								{
									if (p.LinkedPhone == null)
									{
										arr.Add(p);
									}
									else
									{
										if (p.IsMassStorageDevice && (p.LinkedPhone.Status == DeviceStatus.Connected || p.LinkedPhone.Status == DeviceStatus.Resumed))
										{
											arr.Add(p.LinkedPhone);
											continue;
										}
										else
										{
											arr.Add(p);
										}
									}
								}
							}
						}
					}
				}
				return arr.ToArray();
			}
		}

		public static PhoneBase[] DisconnectedPhones
		{
			get
			{
				// Lists phones that are neither Connected nor WaitingLinkedDevice, so Suspended,
				// Lost and Undefined phones count here. A linked phone appears only through its
				// mass-storage member, which adds its partner when that partner is also neither
				// connected nor waiting.
				List<PhoneBase> arr = new List<PhoneBase>();
				lock (PhonesById.SyncRoot)
				{
					foreach (PhoneBase p in PhonesById.Values)
					{
						if (p.Status != DeviceStatus.Connected && p.Status != DeviceStatus.WaitingLinkedDevice && !arr.Contains(p))
						{
							if (p.LinkedPhone == null || !arr.Contains(p.LinkedPhone))
							{
								if (p.LinkedPhone == null)
								{
									arr.Add(p);
								}
								else if (p.IsMassStorageDevice && p.LinkedPhone.Status != DeviceStatus.Connected && p.LinkedPhone.Status != DeviceStatus.WaitingLinkedDevice)
								{
									arr.Add(p.LinkedPhone);
								}
							}
						}
					}
				}
				return arr.ToArray();
			}
		}

		public static void ResetAllDrivers()
		{
			DeviceDriver oDriver;
			// Resets every attached driver under the registry lock.
			lock (PhonesById.SyncRoot)
			{
				foreach (PhoneBase phone in PhonesById.Values)
				{
					oDriver = phone.Driver;
					if (oDriver != null)
					{
						oDriver.Reset();
					}
				}
			}
		}

		#endregion

		public string Manufacturer
		{
			get
			{
				return ManufacturerName;
			}
		}

		public string Model
		{
			get
			{
				return ModelName;
			}
		}

		public string SerialNumber
		{
			get
			{
				return Serial;
			}
		}

		public string SimNumber
		{
			get
			{
				// Null when no SIM is active.
				if (ActiveSimCache == null)
					return null;
				return ActiveSimCache.SimNumber;
			}
		}

		public string DeviceId
		{
			get
			{
				// The registry key, equal to the serial.
				return Serial;
			}
		}

		public string Name
		{
			get
			{
				// The mass-storage member of a pair shows its partner's name.
				if (this.IsMassStorageDevice && this.LinkedPhone != null)
				{
					return LinkedPhone.Name;
				}
				if (String.IsNullOrEmpty(DisplayName))
				{
					return Manufacturer + " " + Model;
				}
				return DisplayName;
			}
			set
			{
				// An empty assignment stores "manufacturer model" explicitly; OnNameChanged fires
				// in either case.
				if (String.IsNullOrEmpty(value))
				{
					this.DisplayName = Manufacturer + " " + Model;
				}
				else
				{
					this.DisplayName = value;
				}
				if (OnNameChanged != null)
				{
					OnNameChanged();
				}
			}
		}

		#region Servicing

		protected void DetachFromNetworkThread(object iParam)
		{
			// Pool-thread body queued by StartDetach. It opens a dedicated STK channel through a
			// new DriverBridge, asks the status interface to detach, and closes the channel in
			// finally. Channel and command errors are logged, and any other error becomes a
			// warning.
			Logger.Trace(">>> Phone::DetachFromNetworkThread");
			if (Driver != null && Driver.GetPhoneStatus() != null)
			{
				Logger.Trace(
					"Available Features: " + AvailableFeatures);
				try
				{
					DriverBridge oManager = new DriverBridge(this);
					ChannelHandle oDriverChannel = oManager.OpenChannel(SessionHandler.ChannelUsageType.STK, "info");
					if (oDriverChannel != null)
					{
						try
						{
							Driver.GetPhoneStatus().DetachFromNetwork(oDriverChannel, 0);
						}
						catch (ChannelException Ex)
						{
							Logger.Error(Ex.Message + Ex.StackTrace);
						}
						catch (DriverCommandException Ex)
						{
							Logger.Error(Ex.Message + Ex.StackTrace);
						}
						finally
						{
							oManager.CloseChannel(oDriverChannel);
						}
					}
					else
					{
						Logger.Warning("Phone::DetachFromNetworkThread Open channel failed");
					}
				}
				catch (Exception Ex)
				{
					Logger.Warning("Phone::DetachFromNetworkThread " + Ex);
				}
			}
			Logger.Trace("<<< Phone::DetachFromNetworkThread");
		}

		/// <summary>
		/// Gets the refresh frequency in seconds
		/// </summary>
		public virtual int RefreshInfoFreqInSecs
		{
			get
			{
				// 60 s between successful status reads; subclasses may override it.
				return 60;
			}
		}

		/// <summary>
		/// Refreshes battery, signal, operator and network information
		/// </summary>
		/// <param name="iParam"></param>
		protected void RefreshInfo(object iParam)
		{
			// Delay outcomes: a successful read uses RefreshInfoFreqInSecs (60 s by default).
			// Unmet preconditions, a missing channel, a channel or command error, or
			// DriverUnavailableException keep 10 s. Any other exception gives 120 s. A command
			// error at time T therefore schedules the next read at T + 10 s.
			long iDelaySec = DefaultRefreshSecs;

			if (Driver != null && Driver.GetPhoneStatus() != null && HasFeature(SessionHandler.ChannelUsageType.STK))
			{
				try
				{
					DriverBridge oManager = new DriverBridge(this);
					ChannelHandle oDriverChannel = oManager.OpenChannel(SessionHandler.ChannelUsageType.STK, "info");
					if (oDriverChannel != null)
					{
						try
						{
							Driver.GetPhoneStatus().RefreshCellInfo(oDriverChannel);
							if (Driver.GetNetworkProvider() != null)
							{
								NetworkTypeValue = Driver.GetNetworkProvider().GetNetworkType(oDriverChannel);
							}
							else
							{
								NetworkTypeValue = NetworkTypeKind.Unknown;
							}
							BatteryLevel = Driver.GetPhoneStatus().GetBatteryCharge();
							SignalLevel = Driver.GetPhoneStatus().GetSignalQuality();
							UnreadSmsCount = Driver.GetPhoneStatus().GetUnreadSms();
							RoamingFlag = Driver.GetPhoneStatus().IsRoaming();
							OperatorValue = Driver.GetPhoneStatus().GetOperator();
							FlightModeFlag = Driver.GetPhoneStatus().IsFlightMode();

							iDelaySec = RefreshInfoFreqInSecs;
							LastRefreshTime = DateTime.Now;
						}
						catch (ChannelException ex)
						{
							Logger.Error(ex.Message + ex.StackTrace);
							// On a channel or command error, all of the driver's STK channels are
							// closed as well as this one.
							Driver.CloseChannels(SessionHandler.ChannelUsageType.STK);
						}
						catch (DriverCommandException ex)
						{
							Logger.Error(ex.Message + ex.StackTrace);
							Driver.CloseChannels(SessionHandler.ChannelUsageType.STK);
						}
						finally
						{
							oManager.CloseChannel(oDriverChannel);
						}
					}
				}
				catch (DriverUnavailableException)
				{
					iDelaySec = DefaultRefreshSecs;
				}
				catch
				{
					iDelaySec = 120;
				}
			}
			// Connect sets NextRefreshTime to MaxValue while this runs; the real next time is set
			// here.
			NextRefreshTime = DateTime.Now.AddSeconds(iDelaySec);
		}

		public void StartDetach()
		{
			// Expects a driver to be present and queues the detach only when a status interface
			// exists.
			if (Driver.GetPhoneStatus() != null)
			{
				ThreadPool.QueueUserWorkItem(new WaitCallback(this.DetachFromNetworkThread), null);
			}
		}

		/// <summary>
		/// Starts a background information refresh when one is due
		/// </summary>
		public virtual void Connect()
		{
			if (HasFeature(SessionHandler.ChannelUsageType.STK) && (NextRefreshTime < DateTime.Now) && (Driver.GetPhoneStatus() != null))
			{
				// MaxValue blocks further queueing until RefreshInfo sets the real next time.
				NextRefreshTime = DateTime.MaxValue;
				ThreadPool.QueueUserWorkItem(new WaitCallback(this.RefreshInfo), null);
			}
		}

		#region Stuff

		public void Disconnect()
		{
			// Only deletes sync cache files: the *.cache files in the documents ContactsSync
			// folder whose names contain the 8-digit hex hash of the contacts, events or to-dos
			// store id (a hash of 255 gives "000000FF"). Reading those properties may create the
			// stores lazily. Errors are ignored.
			string dataPath = Path.Combine(AppPaths.GetDocumentFolder(), "ContactsSync");
			string phoneLog = "";
			string eventsLog = "";
			string todosLog = "";
			if (this.PhoneContacts != null)
			{
				int hashcode = this.PhoneContacts.Id.GetHashCode();
				phoneLog = hashcode.ToString("X8");
			}
			if (this.Events != null)
			{
				int hashcode = this.Events.Id.GetHashCode();
				eventsLog = hashcode.ToString("X8");
			}
			if (this.ToDos != null)
			{
				todosLog = this.ToDos.Id.GetHashCode().ToString("X8");
			}
			try
			{
				if (Directory.Exists(dataPath))
				{
					string[] files = Directory.GetFiles(dataPath, "*.cache");
					foreach (string file in files)
					{
						if ((phoneLog.Length > 0 && file.Contains(phoneLog)) || (eventsLog.Length > 0 && file.Contains(eventsLog)) || (todosLog.Length > 0 && file.Contains(todosLog)))
						{
							File.Delete(file);
						}
					}
				}
			}
			catch
			{
			}
		}

		public string[] GetOperators()
		{
			// Stays empty when the status interface is missing, the channel cannot be opened or
			// the listing fails.
			string[] lstOperators = new String[0];
			if (Driver != null && Driver.GetPhoneStatus() != null)
			{
				try
				{
					ChannelHandle oDriverChannel = ChannelProvider.OpenChannel(SessionHandler.ChannelUsageType.STK, "operator");
					if (oDriverChannel != null)
					{
						bool blnTelephonyAccess = false;
						// Telephony access mode is switched off during the operator search, and it
						// is restored afterwards only if this call changed it.
						if (Driver.GetPhoneStatus().HasTelephonyAccess())
						{
							blnTelephonyAccess = SessionHandler.SetTelephonyAccessMode(false, 0);
						}
						try
						{
							lstOperators = Driver.GetPhoneStatus().ListAvailableOperators(oDriverChannel);
						}
						catch (Exception ex)
						{
							Logger.Error("{0} {1}", new object[] { ex.Message, ex.StackTrace });
						}
						finally
						{
							if (ChannelProvider != null)
							{
								ChannelProvider.CloseChannel(oDriverChannel);
							}
							if (Driver.GetPhoneStatus().HasTelephonyAccess())
							{
								if (blnTelephonyAccess)
								{
									SessionHandler.ResetTelephonyAccessMode();
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Error("Unable to open channel for operators list : {0} - {1}", new object[] { ex.Message, ex.StackTrace });
				}
			}
			return lstOperators;
		}

		/// <summary>
		/// Change operator
		/// </summary>
		/// <param name="code"></param>
		/// <param name="plmnType"></param>
		/// <returns></returns>
		public bool SelectOperator(string code, int plmnType)
		{
			bool ret = false;
			if (Driver.GetPhoneStatus() != null)
			{
				ChannelHandle oDriverChannel = ChannelProvider.OpenChannel(SessionHandler.ChannelUsageType.STK, "operator");
				if (oDriverChannel != null)
				{
					try
					{
						// After the operator change, network selection runs if it is supported,
						// and the next status refresh is pulled to 5 s ahead; an exception
						// propagates after the channel is closed.
						ret = Driver.GetPhoneStatus().ChangeOperator(oDriverChannel, code, plmnType);
						if (HasNetworkSelection)
						{
							Driver.GetPhoneStatus().SelectNetwork(oDriverChannel);
						}
						NextRefreshTime = DateTime.Now.AddSeconds(5);
					}
					finally
					{
						ChannelProvider.CloseChannel(oDriverChannel);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Gets the current radio band
		/// </summary>
		/// <returns></returns>
		public int GetRadioBand()
		{
			// -1 when there is no status interface or no channel.
			int ret = -1;
			if (Driver.GetPhoneStatus() != null)
			{
				ChannelHandle oDriverChannel = ChannelProvider.OpenChannel(SessionHandler.ChannelUsageType.STK, "radioband");
				try
				{
					if (oDriverChannel != null)
					{
						ret = Driver.GetPhoneStatus().GetCurrentBand(oDriverChannel);
					}
				}
				finally
				{
					ChannelProvider.CloseChannel(oDriverChannel);
				}
			}
			return ret;
		}

		/// <summary>
		/// Gets the RadioBandsValueList
		/// </summary>
		/// <returns></returns>
		public int[] RadioBandsValueList
		{
			get
			{
				// Null without a status interface.
				if (Driver.GetPhoneStatus() != null)
				{
					return Driver.GetPhoneStatus().GetBandValues();
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the RadioBandsNameList
		/// </summary>
		/// <returns></returns>
		public string[] RadioBandsNameList
		{
			get
			{
				if (Driver.GetPhoneStatus() != null)
				{
					return Driver.GetPhoneStatus().GetBandNames();
				}
				return null;
			}
		}

		/// <summary>
		/// Changes RadioBand
		/// </summary>
		/// <param name="preferred"></param>
		/// <param name="allowed"></param>
		/// <returns></returns>
		public bool SetRadioBand(string preferred, string allowed)
		{
			bool ret = false;
			if (Driver.GetPhoneStatus() != null)
			{
				ChannelHandle oDriverChannel = ChannelProvider.OpenChannel(SessionHandler.ChannelUsageType.STK, "radioband");
				if (oDriverChannel != null)
				{
					try
					{
						ret = Driver.GetPhoneStatus().ChangeRadioBand(oDriverChannel, preferred, allowed);
					}
					finally
					{
						ChannelProvider.CloseChannel(oDriverChannel);
					}
				}
			}
			return ret;
		}

		public bool SetRadioBandPreferred(string preferred)
		{
			// Passes null for the allowed bands.
			return this.SetRadioBand(preferred, null);
		}

		internal void SetDriver(DeviceDriver iDriver)
		{
			// Replaces the driver. The old one loses the caps handler and is closed, the cached
			// channel bridge is dropped, and the new one gets the handler. Passing null also marks
			// every created store unsynchronized and disconnects the active SIM.
			if (CurrentDriver != null)
			{
				CurrentDriver.RemoveCapsChangedHandler(new DeviceDriver.CapsChangedHandler(this.OnDriverCapsChanged));
				CurrentDriver.Close();
			}
			CurrentDriver = iDriver;
			ChannelProviderInstance = null;
			if (CurrentDriver != null)
			{
				CurrentDriver.AddCapsChangedHandler(new DeviceDriver.CapsChangedHandler(this.OnDriverCapsChanged));
			}
			if (CurrentDriver == null)
			{
				if (messageStore != null)
				{
					messageStore.Synchronized = false;
				}
				if (fileSystemStore != null)
				{
					fileSystemStore.Synchronized = false;
				}
				if (phoneContactsStore != null)
				{
					phoneContactsStore.Synchronized = false;
				}
				if (eventsStore != null)
				{
					eventsStore.Synchronized = false;
				}
				if (toDosStore != null)
				{
					toDosStore.Synchronized = false;
				}
				if (ActiveSimCache != null)
				{
					ActiveSimCache.Disconnect();
				}
			}
		}

		private void OnDriverCapsChanged(SessionHandler.ChannelUsageType iCaps)
		{
			OnAvailableFeaturesChanged();
		}

		public DeviceDriver Driver
		{
			get
			{
				// Falls back to the partner's driver only when neither side uses an alternative
				// file system.
				if (CurrentDriver != null)
				{
					return CurrentDriver;
				}
				else if (LinkedPhoneRef != null && !AlternativeFileSystemFlag && !LinkedPhoneRef.HasAlternativeFileSystem)
				{
					return LinkedPhoneRef.CurrentDriver;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the SIM contacts of the active SIM card.
		/// </summary>
		public ContactsStore SimContacts
		{
			get
			{
				// Prefers this phone's active SIM, then the partner's; null when neither has one.
				if (ActiveSimCache != null)
				{
					return ActiveSimCache.SimContacts;
				}
				else if (LinkedPhoneRef != null && LinkedPhoneRef.ActiveSimCache != null)
				{
					return LinkedPhoneRef.ActiveSimCache.SimContacts;
				}
				return null;
			}
		}

		public ContactsStore MMSimContacts
		{
			get
			{
				if (ActiveSimCache != null)
				{
					return ActiveSimCache.MMSimContacts;
				}
				else if (LinkedPhoneRef != null && LinkedPhoneRef.ActiveSimCache != null)
				{
					return LinkedPhoneRef.ActiveSimCache.MMSimContacts;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the phone contacts store related to the connected phone.
		/// </summary>
		public ContactsStore PhoneContacts
		{
			get
			{
				// Built once until the next ClearPhoneContacts: this phone's store if it has phone
				// contacts or vCards, otherwise the partner's. The result, even null, is also
				// written into the partner so both share it.
				if (!phoneContactsCreated)
				{
					if (PhoneContactsFlag || PhoneVCardsFlag)
					{
						phoneContactsStore = ContactsStore.Create(this);
					}
					else if (LinkedPhoneRef != null)
					{
						if (LinkedPhoneRef.PhoneContactsFlag || LinkedPhoneRef.PhoneVCardsFlag)
						{
							phoneContactsStore = ContactsStore.Create(LinkedPhoneRef);
						}
					}
					phoneContactsCreated = true;
					if (LinkedPhoneRef != null)
					{
						LinkedPhoneRef.phoneContactsCreated = true;
						LinkedPhoneRef.phoneContactsStore = phoneContactsStore;
					}
				}
				return phoneContactsStore;
			}
		}

		public void ClearPhoneContacts()
		{
			// Closes the shared store and resets both partners so the next access rebuilds it,
			// then resets every known SIM.
			if (phoneContactsStore != null)
			{
				phoneContactsStore.Close();
			}
			phoneContactsStore = null;
			phoneContactsCreated = false;
			if (LinkedPhoneRef != null)
			{
				LinkedPhoneRef.phoneContactsStore = null;
				LinkedPhoneRef.phoneContactsCreated = false;
			}
			foreach (ISimCard smhHandler in SimsBySlot.Values)
			{
				if (smhHandler != null)
				{
					smhHandler.Reset();
				}
			}
		}

		/// <summary>
		/// Gets the events store related to the connected phone.
		/// </summary>
		public DeviceSyncStore Events
		{
			get
			{
				// Built on the same pattern as PhoneContacts: this phone's events if it has them,
				// else the partner's, with the result shared with the partner.
				if (!eventsCreated)
				{
					if (EventsFlag)
					{
						eventsStore = new DeviceSyncStore(this, "VEVENT", "PHONE");
					}
					else if (LinkedPhoneRef != null && LinkedPhoneRef.EventsFlag)
					{
						eventsStore = new DeviceSyncStore(LinkedPhoneRef, "VEVENT", "PHONE");
					}
					eventsCreated = true;
					if (LinkedPhoneRef != null)
					{
						LinkedPhoneRef.eventsStore = eventsStore;
						LinkedPhoneRef.eventsCreated = true;
					}
				}
				return eventsStore;
			}
		}

		/// <summary>
		/// Gets the to-dos store related to the connected phone.
		/// </summary>
		public DeviceSyncStore ToDos
		{
			get
			{
				// Same pattern for to-dos.
				if (!toDosCreated)
				{
					if (ToDosFlag)
					{
						toDosStore = new DeviceSyncStore(this, "VTODO", "PHONE");
					}
					else if (LinkedPhoneRef != null && LinkedPhoneRef.ToDosFlag)
					{
						toDosStore = new DeviceSyncStore(LinkedPhoneRef, "VTODO", "PHONE");
					}
					toDosCreated = true;
					if (LinkedPhoneRef != null)
					{
						LinkedPhoneRef.toDosStore = toDosStore;
						LinkedPhoneRef.toDosCreated = true;
					}
				}
				return toDosStore;
			}
		}

		public void ClearEventsAndToDos()
		{
			// Refreshes the children of each store before dropping it, and resets both partners so
			// the next access rebuilds them.
			if (toDosStore != null)
			{
				toDosStore.RefreshChildren();
			}
			toDosStore = null;
			toDosCreated = false;
			if (LinkedPhoneRef != null)
			{
				LinkedPhoneRef.toDosStore = null;
				LinkedPhoneRef.toDosCreated = false;
			}
			if (eventsStore != null)
			{
				eventsStore.RefreshChildren();
			}
			eventsStore = null;
			eventsCreated = false;
			if (LinkedPhoneRef != null)
			{
				LinkedPhoneRef.eventsStore = null;
				LinkedPhoneRef.eventsCreated = false;
			}
		}

		/// <summary>
		/// Gets the file system access related to the connected phone.
		/// </summary>
		public FileSystemAccess FileSystem
		{
			get
			{
				// A store built before both partners had a file system is replaced with a combined
				// one: when both have file systems, neither uses an alternative one and the
				// current store is not FileSystemAccessAlt, it is cleared and rebuilt.
				if (fileSystemCreated && LinkedPhoneRef != null && FileSystemFlag && LinkedPhoneRef.FileSystemFlag
					&& !(fileSystemStore is FileSystemAccessAlt) && !AlternativeFileSystemFlag && !LinkedPhoneRef.AlternativeFileSystemFlag)
				{
					ClearFileSystem();
				}
				if (!fileSystemCreated)
				{
					if (FileSystemFlag)
					{
						if (LinkedPhoneRef == null)
						{
							fileSystemStore = new DriverFileSystem(this);
						}
						else if (LinkedPhoneRef.FileSystemFlag)
						{
							// With an alternative file system, each side keeps its own
							// DriverFileSystem. Otherwise a FileSystemAccessAlt is built from
							// both, with this phone passed second when it is mass storage and
							// first when it is not.
							if (AlternativeFileSystemFlag || LinkedPhoneRef.AlternativeFileSystemFlag)
							{
								fileSystemStore = new DriverFileSystem(this);
							}
							else if (MassStorageFlag)
							{
								fileSystemStore = new FileSystemAccessAlt(LinkedPhoneRef, this);
							}
							else
							{
								fileSystemStore = new FileSystemAccessAlt(this, LinkedPhoneRef);
							}
						}
						else
						{
							fileSystemStore = new DriverFileSystem(this);
						}
					}
					else if (LinkedPhoneRef != null && LinkedPhoneRef.FileSystemFlag && !AlternativeFileSystemFlag && !LinkedPhoneRef.AlternativeFileSystemFlag)
					{
						fileSystemStore = new DriverFileSystem(LinkedPhoneRef);
					}
					// The store is shared with the partner only when neither uses an alternative
					// file system.
					if (LinkedPhoneRef != null && !AlternativeFileSystemFlag && !LinkedPhoneRef.AlternativeFileSystemFlag)
					{
						LinkedPhoneRef.fileSystemCreated = true;
						LinkedPhoneRef.fileSystemStore = fileSystemStore;
					}
					fileSystemCreated = true;
				}
				return fileSystemStore;
			}
		}

		public FileSystemAccess FileSystem2
		{
			get
			{
				// The partner's file system, or null without a partner.
				if (LinkedPhoneRef != null)
				{
					return LinkedPhoneRef.FileSystem;
				}
				return null;
			}
		}

		public void ClearFileSystem()
		{
			// Closes the store and resets both partners so the next access rebuilds it.
			if (fileSystemStore != null)
			{
				fileSystemStore.Close();
			}
			fileSystemStore = null;
			fileSystemCreated = false;
			if (LinkedPhoneRef != null)
			{
				LinkedPhoneRef.fileSystemCreated = false;
				LinkedPhoneRef.fileSystemStore = null;
			}
		}

		/// <summary>
		/// Gets the message store related to the connected phone.
		/// </summary>
		public MessageStore MsgMgr
		{
			get
			{
				if (!msgMgrCreated)
				{
					// This phone's store when it has SMS, Texto or MMS storage, else the partner's
					// when the partner has any of them; the result is shared with the partner.
					if (SmsSupportFlag || TextoSupportFlag || MmsStorageFlag)
					{
						messageStore = new MessageStore(this);
					}
					else if (LinkedPhoneRef != null)
					{
						if (LinkedPhoneRef.SmsSupportFlag || LinkedPhoneRef.TextoSupportFlag || LinkedPhoneRef.MmsStorageFlag)
						{
							messageStore = new MessageStore(LinkedPhoneRef);
						}
					}
					if (LinkedPhoneRef != null)
					{
						LinkedPhoneRef.messageStore = messageStore;
						LinkedPhoneRef.msgMgrCreated = true;
					}
					msgMgrCreated = true;
				}
				return messageStore;
			}
		}

		public void ClearMsgMgr()
		{
			// Refreshes the root before dropping the store, and resets both partners.
			if (messageStore != null)
			{
				messageStore.RefreshRoot();
			}
			messageStore = null;
			msgMgrCreated = false;
			if (LinkedPhoneRef != null)
			{
				LinkedPhoneRef.msgMgrCreated = false;
				LinkedPhoneRef.messageStore = null;
			}
		}

		/// <summary>
		/// Gets the Preferences object related to the connected phone.
		/// </summary>
		public PhonePreferences Preferences
		{
			get
			{
				return PreferenceStore;
			}
		}

		public bool Prefs_AllowIncomingCalls
		{
			get
			{
				bool allow;
				// A stored preference wins over the product default.
				if (PreferenceStore.TryGetValue("AllowIncomingCalls", out allow))
				{
					return allow;
				}
				else
				{
					return ProductSettings.AllowIncomingCalls;
				}
			}
			set
			{
				PreferenceStore.SetValue("AllowIncomingCalls", value);
			}
		}

		public int Prefs_CallsHistoryLength
		{
			set
			{
				PreferenceStore.SetValue("CallsHistoryLength", value);
			}
		}

		public int Prefs_PhoneNumberMode
		{
			get
			{
				int value = 0;
				// Returns whatever TryGetValue leaves in the out value, whether or not the key was
				// found.
				PreferenceStore.TryGetValue("PhoneNumberMode", out value);
				return value;
			}
			set
			{
				PreferenceStore.SetValue("PhoneNumberMode", value);
			}
		}

		public bool HasPinManagement
		{
			get
			{
				return PinManagementFlag;
			}
		}

		public DeviceKind DeviceMemoryClass
		{
			get
			{
				// The mass-storage member of a pair reports its partner's class;
				// RawDeviceMemoryClass ignores the partner.
				if (LinkedPhoneRef != null && IsMassStorageDevice)
				{
					return LinkedPhoneRef.DeviceMemoryClass;
				}
				return MemoryClass;
			}
		}

		internal DeviceKind RawDeviceMemoryClass
		{
			get
			{
				return MemoryClass;
			}
		}

		public bool HasNetworkManagement
		{
			get
			{
				return NetworkManagementFlag;
			}
		}

		/// <summary>
		///  Gets if phone support Mux
		/// </summary>
		public bool HasMuxManagement
		{
			get
			{
				return MuxFlag;
			}
		}

		public bool HasGsmSupport
		{
			get
			{
				return GsmFlag;
			}
		}

		public bool HasSimContacts
		{
			get
			{
				if (ActiveSimCache != null)
				{
					return ActiveSimCache.HasSimContacts;
				}
				// Falls back to the partner's active SIM only when this phone has none.
				return LinkedPhoneRef != null && LinkedPhoneRef.ActiveSimCache != null && LinkedPhoneRef.ActiveSimCache.HasSimContacts;
			}
		}

		public bool HasMMSimContacts
		{
			get
			{
				if (ActiveSimCache != null)
				{
					return ActiveSimCache.HasMMSimContacts;
				}
				return LinkedPhoneRef != null && LinkedPhoneRef.ActiveSimCache != null && LinkedPhoneRef.ActiveSimCache.HasMMSimContacts;
			}
		}

		/// <summary>
		/// Gets if phone has an event synchro manager
		/// </summary>
		public bool HasEvents
		{
			get
			{
				return EventsFlag || (LinkedPhoneRef != null && LinkedPhoneRef.EventsFlag);
			}
		}

		public bool HasToDos
		{
			get
			{
				return ToDosFlag || (LinkedPhoneRef != null && LinkedPhoneRef.ToDosFlag);
			}
		}

		public bool HasPhoneContacts
		{
			get
			{
				return PhoneContactsFlag || (LinkedPhoneRef != null && LinkedPhoneRef.PhoneContactsFlag);
			}
		}

		public bool HasPhoneVCards
		{
			get
			{
				return PhoneVCardsFlag || (LinkedPhoneRef != null && LinkedPhoneRef.PhoneVCardsFlag);
			}
		}

		public bool HasSimVCards
		{
			get
			{
				if (ActiveSimCache != null)
				{
					return ActiveSimCache.HasSimVCards;
				}
				return LinkedPhoneRef != null && LinkedPhoneRef.ActiveSimCache != null && LinkedPhoneRef.ActiveSimCache.HasSimVCards;
			}
		}

		public bool HasFileSystem
		{
			get
			{
				// The partner's file system counts only when neither side uses an alternative file
				// system.
				return FileSystemFlag || (LinkedPhoneRef != null && LinkedPhoneRef.FileSystemFlag && !AlternativeFileSystemFlag && !LinkedPhoneRef.AlternativeFileSystemFlag);
			}
		}

		public bool HasAlternativeFileSystem
		{
			get
			{
				// True only with a partner that has a file system and when either side uses an
				// alternative one.
				return LinkedPhoneRef != null && LinkedPhoneRef.FileSystemFlag && (AlternativeFileSystemFlag || LinkedPhoneRef.AlternativeFileSystemFlag);
			}
		}

		public bool HasSmsSupport
		{
			get
			{
				return SmsSupportFlag || TextoSupportFlag || (LinkedPhoneRef != null && (LinkedPhoneRef.SmsSupportFlag || LinkedPhoneRef.TextoSupportFlag));
			}
		}

		public int MaxSMSChar
		{
			get
			{
				// Uses the limit of whichever side supports SMS or Texto, this phone first; 0 when
				// neither does.
				if (SmsSupportFlag || TextoSupportFlag)
				{
					return MaxSmsChars;
				}
				else if (LinkedPhoneRef != null)
				{
					if (LinkedPhoneRef.SmsSupportFlag || LinkedPhoneRef.TextoSupportFlag)
					{
						return LinkedPhoneRef.MaxSmsChars;
					}
				}
				return 0;
			}
		}

		public bool HasMessageStoreAndSendSupport
		{
			get
			{
				return StoreAndSendFlag || (LinkedPhoneRef != null && LinkedPhoneRef.StoreAndSendFlag);
			}
		}

		public bool HasMessageClassSupport
		{
			get
			{
				return MessageClassFlag || (LinkedPhoneRef != null && LinkedPhoneRef.MessageClassFlag);
			}
		}

		public bool HasMessageDeliveryReportSupport
		{
			get
			{
				return DeliveryReportFlag || (LinkedPhoneRef != null && LinkedPhoneRef.DeliveryReportFlag);
			}
		}

		public bool HasFullCMGWSupport
		{
			get
			{
				return FullCmgwFlag || (LinkedPhoneRef != null && LinkedPhoneRef.FullCmgwFlag);
			}
		}

		public bool HasMessageStoreAndSendOnMultiPdusSupport
		{
			get
			{
				return MultiPduFlag || (LinkedPhoneRef != null && LinkedPhoneRef.MultiPduFlag);
			}
		}

		public bool HasMmsStorage
		{
			get
			{
				return MmsStorageFlag || (LinkedPhoneRef != null && LinkedPhoneRef.MmsStorageFlag);
			}
		}

		public bool HasDeviceModeSwitchingSupport
		{
			get
			{
				return ModeSwitchingFlag;
			}
		}

		public bool IsMassStorageDevice
		{
			get
			{
				return MassStorageFlag;
			}
		}

		public bool SupportWindowsFileExplorer
		{
			get
			{
				return WindowsExplorerFlag;
			}
		}

		public bool CanSendMms
		{
			get
			{
				return CanSendMmsFlag || (LinkedPhoneRef != null && LinkedPhoneRef.CanSendMmsFlag);
			}
		}

		public bool CanManageCalls
		{
			get
			{
				// Requires a Connected status on whichever side provides call management.
				return (CurrentStatus == DeviceStatus.Connected && CanManageCallsFlag) ||
					(LinkedPhoneRef != null && LinkedPhoneRef.CurrentStatus == DeviceStatus.Connected
						&& LinkedPhoneRef.CanManageCallsFlag && LinkedPhoneRef.IsConnected);
			}
		}

		public bool SupportIncomingCalls
		{
			get
			{
				// This phone's own flag counts regardless of state; the partner's counts only
				// while the partner is connected.
				return IncomingCallsFlag ||
					(LinkedPhoneRef != null && LinkedPhoneRef.IncomingCallsFlag && LinkedPhoneRef.IsConnected);
			}
		}

		public bool HasCallsHistory
		{
			get
			{
				return CallsHistoryFlag || (LinkedPhoneRef != null && LinkedPhoneRef.CallsHistoryFlag);
			}
		}

		public bool HasOperatorSelection
		{
			get
			{
				return OperatorSelectionFlag;
			}
		}

		public bool HasRadioBandSelection
		{
			get
			{
				return RadioBandFlag;
			}
		}

		public bool HasNetworkSelection
		{
			get
			{
				return NetworkSelectionFlag;
			}
		}

		public bool HasFlightMode
		{
			get
			{
				return FlightModeSupported;
			}
		}

		public string VoiceMailNumber
		{
			get
			{
				return VoiceMail;
			}
			set
			{
				VoiceMail = value;
			}
		}

		public bool CanBackupPhotos
		{
			get
			{
				return Driver != null && Driver.GetPhotoSystem() != null;
			}
		}

		public DriverFile2 DriverFile
		{
			get
			{
				// Without a driver, the partner's driver file is used only when either side has an
				// alternative file system.
				if (Driver == null)
				{
					if (LinkedPhoneRef != null)
					{
						if (AlternativeFileSystemFlag || LinkedPhoneRef.AlternativeFileSystemFlag)
						{
							if (LinkedPhoneRef.Driver != null)
								return LinkedPhoneRef.Driver.GetDriverFile();
						}
					}
					return null;
				}
				return Driver.GetDriverFile();
			}
		}

		public int ConnectionIndex
		{
			get
			{
				return ConnectionCounter;
			}
		}

		public DateTime NextRefreshInfoDate
		{
			get
			{
				return NextRefreshTime;
			}
			set
			{
				NextRefreshTime = value;
			}
		}

		public DateTime LastRefreshInfoDate
		{
			get
			{
				return LastRefreshTime;
			}
			set
			{
				LastRefreshTime = value;
			}
		}

		public virtual string CacheFolder
		{
			get
			{
				// GlobalCacheFolder\serial; LoadDevices rebuilds phones from these folder names.
				return Path.Combine(GlobalCacheFolder, SerialNumber);
			}
		}

		public virtual string SimCacheFolder
		{
			get
			{
				if (ActiveSimCache != null)
				{
					return ActiveSimCache.SimCacheFolder;
				}
				else if (LinkedPhoneRef != null && LinkedPhoneRef.ActiveSimCache != null)
				{
					return LinkedPhoneRef.ActiveSimCache.SimCacheFolder;
				}
				// Falls back to a TMP folder under the global SIM cache when neither side has an
				// active SIM.
				return Path.Combine(SimCard2.GlobalSimCacheFolder, "TMP");
			}
		}

		public DriverBridge ChannelProvider
		{
			get
			{
				// Builds and caches the bridge on whichever member is connected on its own, this
				// phone first; otherwise returns this phone's cached instance, which may be null.
				if (IsConnectedSingle)
				{
					if (ChannelProviderInstance == null)
					{
						ChannelProviderInstance = new DriverBridge(this);
					}
					return ChannelProviderInstance;
				}
				else if (LinkedPhoneRef != null && LinkedPhoneRef.IsConnectedSingle)
				{
					if (LinkedPhoneRef.ChannelProviderInstance == null)
					{
						LinkedPhoneRef.ChannelProviderInstance = new DriverBridge(LinkedPhoneRef);
					}
					return LinkedPhoneRef.ChannelProviderInstance;
				}
				return ChannelProviderInstance;
			}
		}

		public int BatteryCharge
		{
			get
			{
				return BatteryLevel;
			}
		}

		public int SignalQuality
		{
			get
			{
				return SignalLevel;
			}
		}

		public int UnReadSms
		{
			get
			{
				return UnreadSmsCount;
			}
		}

		public bool Roaming
		{
			get
			{
				return RoamingFlag;
			}
		}

		public NetworkTypeKind NetworkType
		{
			get
			{
				return NetworkTypeValue;
			}
		}

		public OperatorInfo Operator
		{
			get
			{
				return OperatorValue;
			}
		}

		public bool FlightMode
		{
			get
			{
				return FlightModeFlag;
			}
			set
			{
				FlightModeFlag = value;
			}
		}

		public SessionHandler.TransportKind TransportType
		{
			get
			{
				// Reports the transport of the device's first port; Undefined when the device is
				// gone or has no ports.
				SessionHandler.DeviceInfo oDevice = SessionHandler.GetDevice(SerialNumber);
				if (oDevice != null && oDevice.GetPorts().Length != 0)
				{
					return oDevice.GetPorts()[0].GetTransport();
				}
				return SessionHandler.TransportKind.Undefined;
			}
		}

		public Dictionary<string, ISimCard> AllSims
		{
			get
			{
				// Returns the live dictionary, so changes made through it affect this phone.
				return SimsBySlot;
			}
		}

		public ISimCard ActiveSim
		{
			get
			{
				return ActiveSimCache;
			}
		}

		public PhoneBase LinkedPhone
		{
			get
			{
				return LinkedPhoneRef;
			}
		}

		public bool PukSet
		{
			get
			{
				return PukSetFlag;
			}
		}

		public bool Puk2Set
		{
			get
			{
				return Puk2SetFlag;
			}
		}
		#endregion
		#endregion
		#endregion
	}
}
