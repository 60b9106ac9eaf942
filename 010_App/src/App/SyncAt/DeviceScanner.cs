/*
 * Polls the machine every two seconds on a background thread for USB mass-storage drives that
 * belong to a phone with a matching driver file, and publishes them as a shared device list. Each
 * pass first maps storage device numbers to drive letters, leaving out floppies. It then walks two
 * SetupAPI interface classes and matches each interface to a letter by device number. For each
 * match it reads VID and PID from the parent device ID, loads the driver's MASS_STORAGE section
 * and derives an identifier with the configured extractors. Results grouped by that identifier are
 * compared with the previous list and swapped in under the mDevices lock, bumping ChangeTag when
 * anything differs.
 */
namespace App.SyncAt
{
	using App.Contacts.Sim;
	using SmartConnect;
	using App.Modem;
	using ActiveSync;
	using App.Configuration;
	using App.Contacts2;
	using App.Contacts;
	using App.Obex;
	using App.Device;
	using App.Contacts.Phone;

	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Management;
	using System.Threading;
	using System.Runtime.InteropServices;
	using System.Text;

	public class DeviceScanner
	{

		#region Singleton Implementation

		/// <summary>
		/// Created eagerly with the type; the constructor only prepares the thread and extractors,
		/// so nothing scans until StartScanning is called.
		/// </summary>
		private static DeviceScanner sSingleton = new DeviceScanner();

		public static DeviceScanner Instance
		{
			get
			{
				return sSingleton;
			}
		}


		private DeviceScanner()
		{
			mDevices = new List<DeviceCatalog.Device2>();

			// Background thread, so it does not keep the process alive on exit; ThreadRun loops
			// while mIsEnabled is true.
			mDiscoveryThread = new Thread(ThreadRun);
			mDiscoveryThread.IsBackground = true;

			mIsEnabled = false;

			mChangeTag = 0;

			// Keys are the names listed in a driver's EXTRACTOR_CLASS entry; lookup is
			// case-sensitive, and names not found here are skipped by
			// GetImeiFromUsbMassStorageDevice.
			mkClassExtractors = new Dictionary<string, IDeviceLocator>(3);
			mkClassExtractors.Add("REGEX", new RegexImeiExtractor());
			mkClassExtractors.Add("HASH", new PathHashIdentifier());
			mkClassExtractors.Add("OBBEMEX", new QuasatoImeiExtractor());

			mLogger = Log.GetLogger("MassStorageDiscovery");
		}
		#endregion

		#region Public Members

		/// <summary>
		/// Returns a snapshot copied under the lock, so callers can iterate it while the scan
		/// thread clears and refills mDevices.
		/// </summary>
		public List<DeviceCatalog.Device2> Devices
		{
			get
			{
				List<DeviceCatalog.Device2> clone;
				lock (mDevices)
				{
					clone = new List<DeviceCatalog.Device2>(mDevices);
				}
				return clone;
			}
		}

		/// <summary>
		/// Call at most once: mDiscoveryThread is created once in the constructor and a Thread can
		/// be started only once, so a second call throws even after StopScanning.
		/// </summary>
		public void StartScanning()
		{
			lock (mDevices)
			{
				mIsEnabled = true;
			}
			mDiscoveryThread.Start();
		}

		/// <summary>
		/// Only clears the flag; the thread finishes its current pass, with ScanDeviceClass also
		/// checking the flag between interfaces, then leaves its loop and keeps the last published
		/// list.
		/// </summary>
		public void StopScanning()
		{
			lock (mDevices)
			{
				mIsEnabled = false;
			}
		}

		/// <summary>
		/// Suspend and Resume nest as a counter: two Suspend calls need two Resume calls before
		/// scanning continues, and a Resume at zero is ignored.
		/// </summary>
		public void Suspend()
		{
			lock (mDevices)
			{
				++mnPauseCpt;
			}
		}
		public void Resume()
		{
			lock (mDevices)
			{
				if (mnPauseCpt > 0)
					--mnPauseCpt;
			}
		}

		/// <summary>
		/// Incremented, wrapping from uint.MaxValue back to 0, each time a pass publishes a
		/// different list; callers compare it with a saved value to tell whether Devices has
		/// changed.
		/// </summary>
		public uint ChangeTag
		{
			get
			{
				uint tag;
				lock (mDevices)
				{
					tag = mChangeTag;
				}
				return tag;
			}
		}
		#endregion

		#region Thread Implementation

		private void ThreadRun()
		{
			try
			{
				// Reused across passes and cleared at the start of each; keyed by the derived
				// identifier so the drives of one phone collect into one SingleDevice.
				Dictionary<long, SingleDevice> newDevices = new Dictionary<long, SingleDevice>();

				uint pauseCpt = 0;
				while (mIsEnabled)
				{
					try
					{
					lock (mDevices)
					{
						pauseCpt = mnPauseCpt;
					}
					// The counter is copied under the lock and tested outside it; while paused no
					// scan runs, the published list is left as it was, and the check repeats every
					// cSLEEP_PAUSED milliseconds.
					if (pauseCpt > 0)
					{
						Thread.Sleep(cSLEEP_PAUSED);
						continue;
					}

					newDevices.Clear();

					if (mLogger.IsDebug) mLogger.Info("---------------------------------------------------");

					// Load floppy disk's device number.
					List<uint?> floppyDeviceNumbers = new List<uint?>();
					// Floppy device numbers are gathered through WMI so their letters are kept out
					// of the map below; a WMI failure is logged and the pass goes on with an empty
					// exclusion list.
					try
					{
						ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("Select DeviceID from Win32_FloppyDrive"));
						foreach (ManagementObject floppyDrive
							in
							searcher.Get())
						{
							string deviceID = floppyDrive.GetPropertyValue("DeviceID") as string;
							if (deviceID != null)
								floppyDeviceNumbers.Add(GetDeviceNumber(deviceID));
						}
					}
					catch (Exception ex)
					{
						mLogger.ErrorFormat("Error while getting floppy devices number : {0}", ex.Message);
					}
					// Load physical drive letters.
					DriveInfo[] iDrives = DriveInfo.GetDrives();

					if (mLogger.IsDebug)
						mLogger.InfoFormat("Found {0} drive(s)", iDrives.Length);

					Dictionary<uint, DriveInfo> deviceNumberToDriveLetterMap = new Dictionary<uint, DriveInfo>(iDrives.Length);

					uint? deviceNumber = null;
					// Only removable, fixed and CD-ROM drives are considered. For drive E:\ the
					// path \\.\E:\ is passed, which GetDeviceNumber trims to \\.\E:.
					foreach (DriveInfo loop in iDrives)
					{
						if (loop.DriveType == DriveType.Removable
							||
							loop.DriveType == DriveType.Fixed
							||
							loop.DriveType == DriveType.CDRom
							)
						{
							deviceNumber = GetDeviceNumber(@"\\.\" + loop.Name);
							// Drives with no device number, floppies, and later letters of an
							// already seen number are skipped, so a disk with volumes D: and E:
							// maps only to D: when D: is listed first.
							if (deviceNumber.HasValue
								&& !floppyDeviceNumbers.Contains(deviceNumber)
								&& !deviceNumberToDriveLetterMap.ContainsKey((uint)deviceNumber))
							{
								deviceNumberToDriveLetterMap.Add((uint)deviceNumber, loop);
								if (mLogger.IsDebug)
									mLogger.InfoFormat("Added drive : {0} - {1}", loop.Name, deviceNumber);
							}
						}
					}

					// With no candidate letters the SetupAPI walk is skipped and newDevices stays
					// empty, which publishes an empty list if devices were present before.
					if (deviceNumberToDriveLetterMap.Count > 0)
					{
						// Both interface classes feed the same newDevices, so a phone found
						// through both is added once, with AddDrive called for each match.
						ScanDeviceClass(ref SetupApi.DeviceSetupClass.RawInterfaceClassVista, deviceNumberToDriveLetterMap, newDevices);
						ScanDeviceClass(ref SetupApi.DeviceSetupClass.RawInterfaceClassLegacy, deviceNumberToDriveLetterMap, newDevices);

					}

					// Detect changes.
					bool hasChanges;
					lock (mDevices)
					{
						// A change is a different count, an old device whose identifier is absent
						// from the new pass, or a device whose first port name differs. For
						// example, old {A, B} and new {A, C} have equal counts but B is missing,
						// so the list is replaced.
						hasChanges = newDevices.Count != mDevices.Count;
						if (!hasChanges)
						{
							foreach (SingleDevice it in mDevices.ToArray())
							{
								SingleDevice newDevice;
								if (newDevices.TryGetValue(((DeviceCatalog.Device2)it).Imei, out newDevice))
								{
									if (newDevice.Ports[0].Name != it.Ports[0].Name)
									{
										hasChanges = true;
										break;
									}
								}
								else
								{
									hasChanges = true;
									break;
								}
							}
						}
						if (hasChanges)
						{
							if (mChangeTag == uint.MaxValue)
								mChangeTag = 0;
							else
								++mChangeTag;

							// Clearing and refilling both happen under the lock, so readers of
							// Devices never see a half-filled list.
							mDevices.Clear();
							foreach (SingleDevice device in newDevices.Values)
							{
								if (mLogger.IsDebug)
									mLogger.InfoFormat("Adding device {0} {1} to devices list", ((DeviceCatalog.Device2)device).Manufacturer, ((DeviceCatalog.Device2)device).Model);
								mDevices.Add(device);
							}
						}
					}
					// Sleeps outside the lock; after a failed pass the catch below sleeps the same
					// interval, so errors are retried every cSLEEP_TIME milliseconds rather than
					// in a tight loop.
					Thread.Sleep(cSLEEP_TIME);
					}
					catch (Exception passEx)
					{
						mLogger.ErrorFormat("Error during MS discovery pass : {0} - {1}", passEx.Message, passEx.StackTrace);
						Thread.Sleep(cSLEEP_TIME);
					}
				}
			}
			catch (Exception ex)
			{
				// An exception outside a scan pass ends the thread for good; scanning does not restart.
				mLogger.DebugFormat("Unexpected error occurs in MS discovery : {0} - {1}", ex.Message, ex.StackTrace);
			}
		}

		/// <summary>
		/// Adds each present interface of class guid whose device number is in the drive map, and
		/// whose parent device has a driver file with a MASS_STORAGE section and a nonzero
		/// identifier. Any failing step skips just that interface.
		/// </summary>
		private void ScanDeviceClass(ref Guid guid, Dictionary<uint, DriveInfo> deviceNumberToDriveLetterMap, Dictionary<long, SingleDevice> allMassStorageDevices)
		{
			if (mLogger.IsDebug)
				mLogger.InfoFormat("ScanDeviceClass({0})", guid.ToString());

			// Flags limit the set to devices currently present, enumerated by interface class; -1
			// is the invalid-handle result.
			IntPtr hDevInfo = NativeMethods.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, cDIGCF_PRESENT | cDIGCF_DEVICEINTERFACE);
			if (hDevInfo.ToInt64() == -1)
			{
				if (mLogger.IsDebug)
					mLogger.Info("-> SetupDiGetClassDevs returns in error");
				return;
			}

			NativeMethods.DeviceInterfaceData interfaceData = new NativeMethods.DeviceInterfaceData();
			interfaceData.cbSize = (uint)Marshal.SizeOf(typeof(NativeMethods.DeviceInterfaceData));

			uint interfaceIndex = 0;
			// interfaceIndex is post-incremented, so inside the body and in its log messages it is
			// one past the index just read; the loop ends when enumeration has no more items or
			// scanning is stopped.
			while (mIsEnabled
					&&
					NativeMethods.SetupDiEnumDeviceInterfaces(hDevInfo, IntPtr.Zero, ref guid, interfaceIndex++, ref interfaceData)
				)
			{
				NativeMethods.DeviceInfoData devInfoData = new NativeMethods.DeviceInfoData();
				devInfoData.cbSize = Marshal.SizeOf(typeof(NativeMethods.DeviceInfoData));

				if (mLogger.IsDebug)
					mLogger.InfoFormat("Starting gettings details for interface {0}", interfaceIndex);

				uint requiredSize = 0;
				// This first call only learns the buffer size; it is expected to fail, so its
				// result is ignored.
				NativeMethods.SetupDiGetDeviceInterfaceDetail(hDevInfo, ref interfaceData, IntPtr.Zero, 0, ref requiredSize, IntPtr.Zero);

				IntPtr pInterfaceDetailData = Marshal.AllocHGlobal((int)requiredSize);
				Marshal.WriteInt32(pInterfaceDetailData, 6);

				if (!NativeMethods.SetupDiGetDeviceInterfaceDetail(hDevInfo, ref interfaceData, pInterfaceDetailData, requiredSize, ref requiredSize, ref devInfoData))
				{
					if (mLogger.IsDebug)
						mLogger.InfoFormat("Error while interface {0}", interfaceIndex);

					Marshal.FreeHGlobal(pInterfaceDetailData);
					continue;
				}

				// The device path starts after the 4-byte size field at the head of the detail
				// buffer, and is copied out before the buffer is freed.
				string strPath = Marshal.PtrToStringAuto(new IntPtr(pInterfaceDetailData.ToInt64() + 4));
				Marshal.FreeHGlobal(pInterfaceDetailData);

				// The interface path is opened like a drive so its number can be matched against
				// the letters found in ThreadRun.
				uint? deviceNumber = GetDeviceNumber(strPath);

				if (mLogger.IsDebug)
					mLogger.InfoFormat("Device driver number for '{0}' is '{1}'", strPath, (deviceNumber.HasValue ? deviceNumber.Value.ToString() : "null"));

				DriveInfo iDriveInfo;

				if (deviceNumber.HasValue
					&& deviceNumberToDriveLetterMap.TryGetValue(deviceNumber.Value, out iDriveInfo))
				{
					if (mLogger.IsDebug)
						mLogger.InfoFormat("device instance mapped to letter : {0}", iDriveInfo.Name);

					IntPtr hWndUsbHub = IntPtr.Zero;
					// The ID searched for VID_ and PID_ is the parent device's, not the
					// interface's own.
					if (NativeMethods.CM_Get_Parent(ref hWndUsbHub, (IntPtr)devInfoData.DevInst, 0) != 0)
					{
						if (mLogger.IsDebug)
							mLogger.Info("CM_Get_Parent returns error");
						continue;
					}

					uint hardwareIDSize = 0;
					if (NativeMethods.CM_Get_Device_ID_Size(out hardwareIDSize, hWndUsbHub, 0) != 0)
					{
						if (mLogger.IsDebug)
							mLogger.Info("CM_Get_Device_ID_Size returns error");
						continue;
					}


					StringBuilder buffer = new StringBuilder((int)hardwareIDSize);
					if (NativeMethods.CM_Get_Device_ID(hWndUsbHub, buffer, (uint)buffer.Capacity, 0) != 0)
					{
						if (mLogger.IsDebug)
							mLogger.Info("CM_Get_Device_ID returns error");
						continue;
					}

					// Shorter IDs are skipped before the search; for scale, USB\VID_0000&PID_0000
					// is exactly 21 characters.
					if (buffer.Length < 21)
					{
						if (mLogger.IsDebug)
							mLogger.Info("Device identifier too short");
						continue;
					}

					string
					sharedHardwareID = buffer.ToString();
					int
					nPos1 = sharedHardwareID.IndexOf("VID_");
					int
					nPos2 = sharedHardwareID.IndexOf("PID_");

					if (mLogger.IsDebug)
						mLogger.InfoFormat("Device ID is {0}", sharedHardwareID);

					if (nPos1 != -1 && nPos2 != -1)
					{
						// The four characters after each marker are taken; USB\VID_ABCD&PID_0123
						// gives vid ABCD and pid 0123, which select the driver file.
						string
						vid = sharedHardwareID.Substring(nPos1 + 4, 4);
						string
						pid = sharedHardwareID.Substring(nPos2 + 4, 4);

						if (mLogger.IsDebug)
							mLogger.InfoFormat("Device VID:{0} - PID:{1}", vid, pid);

						IniFile driver = PhoneDriver.FindDriverFile(vid, pid, "");

						if (driver == null)
						{
							if (mLogger.IsDebug)
								mLogger.Info("No MS driver found");
							continue;
						}

						IConfigStore massStorageDrvSection = driver.GetSection("MASS_STORAGE");
						if (massStorageDrvSection == null)
						{
							if (mLogger.IsDebug)
								mLogger.Info("Driver found does not support MS");
							continue;
						}

						// Zero means no configured extractor produced a value; the helper negates
						// its result, so identifiers stored here are the negated values.
						long
						imei = GetImeiFromUsbMassStorageDevice(massStorageDrvSection, strPath);
						if (imei == 0)
						{
							if (mLogger.IsDebug)
								mLogger.Info("IMEI extraction error");
							continue;
						}

						if (mLogger.IsDebug)
							mLogger.InfoFormat("Device IMEI is : {0}", imei);

						// A drive that is not ready is still accepted when the section sets
						// ALLOW_INACTIVE.
						if (iDriveInfo.IsReady
							||
							massStorageDrvSection.GetBoolOrDefault(cEL_ALLOW_INACTIVE, false))
						{
							SingleDevice iDevice = null;
							// Drives sharing an identifier are collected on the first port of one
							// SingleDevice.
							if (allMassStorageDevices.TryGetValue(imei, out iDevice))
							{
								if (mLogger.IsDebug)
									mLogger.InfoFormat("Adding drive to device : {0}", iDriveInfo.Name);
								(iDevice.Ports[0] as MassStoragePort).AddDrive(iDriveInfo);
							}
							else
							{
								if (mLogger.IsDebug)
									mLogger.InfoFormat("Creating device : {0} - {1} - {2} - {3}", vid, pid, imei, iDriveInfo.Name);
								iDevice = new SingleDevice(vid, pid, imei);
								(iDevice.Ports[0] as MassStoragePort).AddDrive(iDriveInfo);
								allMassStorageDevices.Add(imei, iDevice);
							}
						}
					}
				}
			}

			// The continue paths above never return early, so every enumeration still reaches this
			// release.
			NativeMethods.SetupDiDestroyDeviceInfoList(hDevInfo);
		}

		/// <summary>
		/// Returns null when the path cannot be opened or the storage IOCTL fails. A trailing
		/// backslash is removed first, so \\.\E:\ becomes \\.\E:.
		/// </summary>
		private uint? GetDeviceNumber(string strPath)
		{
			strPath = strPath.TrimEnd('\\');
			IntPtr hDevice = NativeMethods.CreateFile(strPath, NativeMethods.AccessFlags.NONE, NativeMethods.ShareMode.NONE, IntPtr.Zero, NativeMethods.CreationDisposition.OPEN_EXISTING, 0, IntPtr.Zero);
			if (hDevice == IntPtr.Zero || hDevice.ToInt32() == -1)
			{
				return null;
			}


			int nSize = Marshal.SizeOf(typeof(NativeMethods.StorageDeviceNumber));
			IntPtr pointerStruct = Marshal.AllocHGlobal(nSize);
			uint dwBytesRead = 0;
			uint? nDeviceNumber = null;

			if (NativeMethods.DeviceIoControl(hDevice, NativeMethods.IoControlCode.IOCTL_STORAGE_GET_DEVICE_NUMBER,
									IntPtr.Zero, 0, pointerStruct, (uint)nSize, ref dwBytesRead, IntPtr.Zero))
			{
				NativeMethods.StorageDeviceNumber stDeviceNumber = (NativeMethods.StorageDeviceNumber)Marshal.PtrToStructure(pointerStruct, typeof(NativeMethods.StorageDeviceNumber));
				// The device type goes in the high bits and the device number in the low 8 bits; the
				// partition is left out, so a volume matches the disk it lives on. For example, disk 2
				// (type 7) gives 1794.
				nDeviceNumber = (uint)((stDeviceNumber.DeviceType << 8) + stDeviceNumber.DeviceNumber);
			}
			// Handle and buffer are released on both the success and the IOCTL failure path.
			NativeMethods.CloseHandle(hDevice);
			Marshal.FreeHGlobal(pointerStruct);
			return nDeviceNumber;
		}

		private long GetImeiFromUsbMassStorageDevice(IConfigStore massStorageDrvSection, string strDeviceInstancePath)
		{
			// Extractors run in listed order until one returns nonzero; with OBBEMEX;HASH, HASH
			// runs only if OBBEMEX returned 0. If none succeed the result stays 0.
			string strExtractorClassList = massStorageDrvSection.GetStringOrDefault(cEL_EXTRACTOR_CLASS, "REGEX;HASH");

			string[] extractorClasses = strExtractorClassList.Split(';');

			long imei = 0;
			IDeviceLocator extractor = null;

			for (int i = 0; i < extractorClasses.Length && imei == 0; ++i)
			{
				if (mkClassExtractors.TryGetValue(extractorClasses[i], out extractor))
				{
					imei = extractor.LocateDevice(massStorageDrvSection, strDeviceInstancePath);
				}
			}
			// Negated before returning, so an extractor result of 12345 becomes -12345; zero stays
			// zero, which the caller treats as failure.
			return -imei;
		}
		#endregion


		#region Private Routines

		private const string cEL_EXTRACTOR_CLASS = "EXTRACTOR_CLASS";
		private const string cSEC_MASS_STORAGE = "MASS_STORAGE";
		private const string cEL_ALLOW_INACTIVE = "ALLOW_INACTIVE";
		private Thread mDiscoveryThread;
		private bool mIsEnabled;
		private uint mChangeTag;
		private uint mnPauseCpt;

		private ILogger mLogger;

		/// <summary>
		/// Also the lock object guarding writes to mIsEnabled, mnPauseCpt and mChangeTag.
		/// </summary>
		private List<DeviceCatalog.Device2> mDevices;

		private Dictionary<string, IDeviceLocator> mkClassExtractors;
		#endregion

		#region Constants

		/// <summary>
		/// Delay between scan passes and after a failed pass, in milliseconds.
		/// </summary>
		private const int cSLEEP_TIME = 2000;
		private const int cSLEEP_PAUSED = 2000;
		private const uint cDIGCF_PRESENT = 0x02;
		private const uint cDIGCF_DEVICEINTERFACE = 0x10;
		#endregion

	}


}
