/*
 * Builds and runs phone drivers. A static registry maps the CLASS value in a driver file to a
 * PhoneDriver subtype. A nested header index matches manufacturer, model and IMEI against .drv
 * files so that CreateDriver can pick a file and build the driver by reflection. Each driver works
 * out per-port features, opens channels through LockChannel behind retry loops, and keeps a shared
 * AT channel open for unsolicited listeners; that channel closes whenever a shared lock is held or
 * no listener is left. SetDriversFolder must run before FindDriverFile, ApplyOverrides or
 * CreateDriver, because header lookup and file loading both depend on the folder and index it sets
 * up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using App.Configuration;
using App.Connectivity;
using App.Contacts;
using App.Contacts.Phone;
using App.Contacts.Sim;
using App.Contacts.Simulator;
using App.Contacts2;
using App.Core;
using App.Hotspots;
using App.Ndis;
using App.Obex;
using App.Phonebook;
using App.Storage;
using App.SyncAt;
using AutoClickHazardousDevice;
using Channels;
using ConnectionModel;
using CountedFields;
using DriveSwitching;

namespace SmartConnect
{
	/// <summary>
	/// Most virtual members here return null or false, or do nothing, so a subclass overrides only
	/// what its phone supports. CreateDriver builds instances through the subtype's constructor
	/// that takes an IniFile.
	/// </summary>
	public class PhoneDriver
	{
		/// <summary>
		/// Raised only by NotifyFeaturesChanged, and only when AvailableFeatures differs from
		/// lastAvailableFeatures.
		/// </summary>
		private CapsChangedHandler capsChanged = null;
		/// <summary>
		/// Invoked by OnDisconnected after the phone and SIM vCard stores have been reset.
		/// </summary>
		private DisconnectedHandler disconnected = null;
		
        /// <summary>
        /// Set by SetDriversFolder. LoadDriverFile joins .drv paths onto it with a backslash, so it
        /// must be set before any driver file is loaded.
        /// </summary>
        protected static string driversFolder = null;
		
        /// <summary>
        /// Parsed driver files keyed by header name and shared by every driver. Nothing in this
        /// class removes entries, so a file is parsed at most once per process.
        /// </summary>
        protected static Hashtable loadedDriverFiles = new Hashtable();
		
        /// <summary>
        /// Maps a driver file's CLASS value to a PhoneDriver subtype. Hashtable.Add throws on a
        /// repeated name, so each class name can be registered only once.
        /// </summary>
        protected static Hashtable classRegistry = new Hashtable();
		
        /// <summary>
        /// The AT channel opened for unsolicited listeners. It is non-null only while open, which
        /// is what WaitingForUnsolicited reports.
        /// </summary>
        protected Channel sharedChannel = null;
		
		/// <summary>
		/// Count of outstanding shared locks. While it is above zero, UpdateSharedChannel closes
		/// the shared channel and will not reopen it, which frees its port for the lock holders.
		/// </summary>
		private int sharedLockCount = 0;
		
		/// <summary>
		/// Listeners that are attached to the shared channel every time it is reopened. They are
		/// kept here because a closed channel object is dropped.
		/// </summary>
		private ArrayList unsolicitedHandlers = new ArrayList();
		
		/// <summary>
		/// Earliest time ScheduleUnsolicitedRetry may retry opening the shared channel. MaxValue
		/// means no retry is pending; a failed open moves it ten seconds ahead.
		/// </summary>
		private DateTime nextUnsolicitedRetry = DateTime.MaxValue;
		
		private static string globalCacheFolder = null;
		
        /// <summary>
        /// Per-device cache folder, created on first read of CacheFolder.
        /// </summary>
        protected string cacheFolder = null;
		
		/// <summary>
		/// Channels freshly created by LockChannel. RemoveChannel takes them out; a re-shared
		/// shared channel is not added again.
		/// </summary>
		protected List<Channel> openedChannelList = new List<Channel>();
		
		/// <summary>
		/// Delegate over the static IMSI getter, made once and registered in every instance's
		/// getter table.
		/// </summary>
		private static ChannelResolver imsiGetter = null;
		
		private static ChannelResolver imeiGetter = null;
		
		public event CapsChangedHandler CapsChanged
		{
			// Synchronized instance accessors lock on this, the same monitor that the lock (this)
			// blocks in this class use.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { capsChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { capsChanged -= value; }
		}
		
		public event DisconnectedHandler DisconnectedEvt
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { disconnected += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { disconnected -= value; }
		}
		
		public bool WaitingForUnsolicited
		{
			get
			{
				return sharedChannel != null;
			}
		}
		
		/// <summary>
		/// Reads the screen size and the non-multiplex mask from the driver file's main section,
		/// defaulting to 120 by 160 and 255, then registers the IMSI, IMEI and "Cafe?" getters.
		/// With the default 255, IsMultiplexAllowed returns false for any usage that has a bit
		/// among the lowest eight.
		/// </summary>
		protected PhoneDriver(IniFile iDrvFile)
		{
			// This local is always null at the check below, so every instance gets its own
			// delegate. That is needed because GetPropertyNames is an instance method, unlike the
			// two static getters.
			ChannelResolver PropertyNamesGetter = null;
			
			iniFile = iDrvFile;
			screenWidth = iniFile.MainSection.ReadInt("SCREEN_WIDTH", 120);
			screenHeight = iniFile.MainSection.ReadInt("SCREEN_HEIGHT", 160);
			nonMultiplexInterfaces = (DeviceCatalog.PortFeatures)(iniFile.MainSection.ReadInt("NON_MULTIPLEX_INTERFACES", 255));
			propertyGetters = new Dictionary<string, ChannelResolver>();
			propertySetters = new Dictionary<string, SettingChangedHandler>();
			String ImsiPropertyName = "IMSI";
			// The static getter reads the driver from the channel it is given, so one cached
			// delegate serves every instance.
			if (imsiGetter == null) imsiGetter = GetSimNumber;
			this.RegisterGetter(ImsiPropertyName, imsiGetter);
			
			String ImeiPropertyName = "IMEI";
			if (imeiGetter == null) imeiGetter = GetSerialNumber;
			this.RegisterGetter(ImeiPropertyName, imeiGetter);
			
			String PropName = "Cafe?";
			if (PropertyNamesGetter == null) PropertyNamesGetter = GetPropertyNames;
			this.RegisterGetter(PropName, PropertyNamesGetter);
			
			// The logger is static and is reassigned by each construction. Until the first driver
			// is built, the Log helpers do nothing, including the error logging in CreateDriver.
			logger = Log.GetLogger("Driver");
		}
		
		~PhoneDriver()
		{
			iniFile = null;
			propertyGetters.Clear();
			propertySetters.Clear();
			propertyGetters = null;
			propertySetters = null;
		}
		
		/// <summary>
		/// Hook run by InitializeChannels on each probe channel just before that channel is closed.
		/// </summary>
		protected virtual void InitChannel(Channel iChannel)
		{
		}
		
		public virtual bool IsAvailable()
		{
			return true;
		}
		
		/// <summary>
		/// The base driver accepts any PIN.
		/// </summary>
		public virtual bool CheckPin(string iPin)
		{
			return true;
		}
		
		/// <summary>
		/// Resets every catalogued port of this device to Unknown so that the next LockChannel
		/// reruns DiscoverFeatures. It then opens an AT channel, a files channel and a vCard
		/// channel in turn, each only while still needed, and runs InitChannel on each. It throws
		/// UnknownException when the device is not in the catalog, and StackException when no probe
		/// succeeds.
		/// </summary>
		public virtual void InitializeChannels()
		{
			bool Initialized = false;
			DeviceCatalog.Device2 Dev = DeviceCatalog.FindDevice(SerialNumber);
			if (Dev == null)
			{
				throw new App.Obex2.UnknownException();
			}
			foreach (DeviceCatalog.Port PortInfo in Dev.Ports)
			{
				LogInfo("[DISCOVERY] Port Id: " + PortInfo.Id + " - Features: " + PortInfo.Features);
				// Forces rediscovery, because LockChannel calls DiscoverFeatures only for ports
				// marked Unknown.
				PortInfo.Features = DeviceCatalog.PortFeatures.Unknown;
			}
			
			try
			{
				// OpenChannelForOwner retries while the device is locked, and it triggers feature
				// discovery because every port is now Unknown.
				Channel AtChannel = OpenChannelForOwner(DeviceCatalog.PortFeatures.ATCmds, "init");
				try
				{
					InitChannel(AtChannel);
					LogInfo("[DISCOVERY] Init AT channel SUCCEEDED");
					Initialized = true;
					if (FileSystemApi == null)
					{
						// Drops feature bits for which the driver ended up with no API, so this
						// channel no longer carries them.
						AtChannel.Features &= ~DeviceCatalog.PortFeatures.Files;
					}
					if (PhoneVCardApi == null && SimVCardApi == null)
					{
						AtChannel.Features &= ~DeviceCatalog.PortFeatures.VCards;
					}
				}
				finally
				{
					// Closing in finally releases the port even when InitChannel throws.
					AtChannel.Close();
				}
			}
			catch (StackException)
			{
				LogWarning("[DISCOVERY] OpenChannel(ATCmds) failed");
			}
			
			// Skipped when the AT init already produced a file-system API.
			if (FileSystemApi == null)
			{
				try
				{
					Channel FilesChannel = OpenChannelForOwner(DeviceCatalog.PortFeatures.Files, "init");
					try
					{
						InitChannel(FilesChannel);
						LogInfo("[DISCOVERY] Init FILES channel SUCCEEDED");
						Initialized = true;
						if (FileSystemApi == null)
						{
							FilesChannel.Features &= ~DeviceCatalog.PortFeatures.Files;
						}
						if (PhoneVCardApi == null && SimVCardApi == null)
						{
							FilesChannel.Features &= ~DeviceCatalog.PortFeatures.VCards;
						}
					}
					finally
					{
						FilesChannel.Close();
					}
				}
				catch
				{
					LogWarning("[DISCOVERY] OpenChannel(Files) failed");
				}
			}
			
			// Skipped once a phone vCard API exists. Initialized is set as soon as this channel
			// opens, before InitChannel runs.
			if (PhoneVCardApi == null)
			{
				try
				{
					Channel VCardsChannel = OpenChannelForOwner(DeviceCatalog.PortFeatures.VCards, "init");
					Initialized = true;
					try
					{
						InitChannel(VCardsChannel);
						LogInfo("[DISCOVERY] Init VCARDS channel SUCCEEDED");
						if (FileSystemApi == null)
						{
							VCardsChannel.Features &= ~DeviceCatalog.PortFeatures.Files;
						}
						if (PhoneVCardApi == null && SimVCardApi == null)
						{
							VCardsChannel.Features &= ~DeviceCatalog.PortFeatures.VCards;
						}
					}
					finally
					{
						VCardsChannel.Close();
					}
				}
				catch (StackException)
				{
					LogWarning("[DISCOVERY] OpenChannel(VCards) failed");
				}
			}
			
			// The switcher is kept only when InitializeSwitcher accepts this driver;
			// HasDeviceModeSwitchingSupport reports on this field.
			if (deviceModeSwitcher == null)
			{
				deviceModeSwitcher = new DeviceModeSwitcher();
				if (! deviceModeSwitcher.InitializeSwitcher(this))
				{
					deviceModeSwitcher = null;
				}
			}
			// Each probe sets Initialized, so one successful probe is enough.
			if (! Initialized)
			{
				throw new StackException();
			}
		}
		
		public virtual void OnChannelOpened(Channel iChannel)
		{
		}
		
		public virtual void OnChannelClosed(Channel iChannel)
		{
		}
		
		public static void RegisterClass(string iName, Type iType)
		{
			classRegistry.Add(iName, iType);
		}
		
		/// <summary>
		/// Rebuilds or reloads the header index straight away, so driver lookups depend on this
		/// call.
		/// </summary>
		public static void SetDriversFolder(string iDriverFolder)
		{
			driversFolder = iDriverFolder;
			DriverHeader.BuildIndex(driversFolder);
		}
		
        public static string DriversIndexFileName
        {
            get { return "Drivers.idx"; }
        }

		/// <summary>
		/// Loads and caches a .drv file under the cache lock, then recursively loads its parent and
		/// links it as Parent. For Name x and Path a\b the file is driversFolder\a\b\x.drv, and
		/// with an empty Path it is driversFolder\x.drv. Monitor locks are re-entrant, so the
		/// recursive call on the same thread does not deadlock.
		/// </summary>
		protected static IniFile LoadDriverFile(DriverHeader iHeader)
		{
			lock (loadedDriverFiles.SyncRoot)
			{
				IniFile r = (IniFile)loadedDriverFiles[iHeader.Name];
				if (r == null)
				{
					r = new IniFile();
					if (string.IsNullOrEmpty(iHeader.Path))
					{
						r.LoadFile(String.Format("{0}\\{1}.drv", driversFolder, iHeader.Name));
					}
					else
					{
						r.LoadFile(String.Format("{0}\\{1}\\{2}.drv", driversFolder, iHeader.Path, iHeader.Name));
					}
					// Adding before the parent is loaded means a name met again in the INHERIT
					// chain gets the cached entry instead of starting a new load.
					loadedDriverFiles.Add(iHeader.Name, r);
					if (iHeader.Parent != null)
					{
						r.Parent = LoadDriverFile(iHeader.Parent);
					}
				}
				return r;
			}
		}
		
		/// <summary>
		/// Returns null when no header matches; otherwise it returns the cached file of the
		/// highest-priority match.
		/// </summary>
		public static IniFile FindDriverFile(string iManufacturer, string iModel, string iSerialNumber)
		{
			DriverHeader Header = DriverHeader.Find(iManufacturer, iModel, iSerialNumber);
			if (Header != null)
			{
				return LoadDriverFile(Header);
			}
			return null;
		}
		
		/// <summary>
		/// Replaces manufacturer and model with the matched driver file's OVERRIDE values when
		/// present, and leaves both unchanged when no driver matches.
		/// </summary>
		public static void ApplyOverrides(ref string ioManufacturer, ref string ioModel, string iSerialNumber)
		{
			IniFile DrvFile = FindDriverFile(ioManufacturer, ioModel, iSerialNumber);
			if (DrvFile != null)
			{
				ioManufacturer = DrvFile.MainSection.GetStringOrDefault("OVERRIDE_MANUFACTURER", ioManufacturer);
				ioModel = DrvFile.MainSection.GetStringOrDefault("OVERRIDE_MODEL", ioModel);
			}
		}
		
		/// <summary>
		/// Works out a port's PortFeatures from its hardware caps and driver-file flags and stores
		/// the result on the port, replacing what it held. RAS, Ndis, firmware-upgrade and
		/// mass-storage caps map directly. AT and OBEX ports gain content features by flag, and
		/// OBEX flags set to "?" are confirmed by probing services over a discovery channel. SyncML
		/// and IrMC then unlock vCard, vEvent and vMessage features as their flags allow.
		/// </summary>
		public virtual void DiscoverFeatures(DeviceCatalog.Port iPortInfo)
		{
			IConfigStore MainSection = IniFile.MainSection;
			
			// if channel supports AT+CMD2OBEX, remove OBEX support...
			if ((iPortInfo.Caps & (DeviceCatalog.PortCapabilities.Obex | DeviceCatalog.PortCapabilities.ATCmds)) 
				== (DeviceCatalog.PortCapabilities.Obex | DeviceCatalog.PortCapabilities.ATCmds)
				&& string.IsNullOrEmpty(MainSection.GetRawString("AT2OBEX_CMD")))
			{
				// remove OBEX cap
				iPortInfo.Caps = iPortInfo.Caps ^ DeviceCatalog.PortCapabilities.Obex;
			}
			
			// compute features from caps...
			DeviceCatalog.PortFeatures Features = DeviceCatalog.PortFeatures.None;
			// In code terms, the OBEX cap is dropped from a port reporting both OBEX and AT
			// whenever AT2OBEX_CMD is empty or absent; the XOR clears it because both bits were
			// just checked as set.
			if ((iPortInfo.Caps & DeviceCatalog.PortCapabilities.RAS) != 0)
			{
				Features |= DeviceCatalog.PortFeatures.RAS;
			}
			if ((iPortInfo.Caps & DeviceCatalog.PortCapabilities.Ndis) != 0)
			{
				Features |= DeviceCatalog.PortFeatures.Ndis;
			}
			if ((iPortInfo.Caps & DeviceCatalog.PortCapabilities.FirmwareUpgrade) != 0)
			{
				Features |= DeviceCatalog.PortFeatures.FirmwareUpgrade;
			}
			
			// Every AT-capable port gains ATCmds; content features are added per driver flag.
			if ((iPortInfo.Caps & DeviceCatalog.PortCapabilities.ATCmds) != 0)
			{
				Features |= DeviceCatalog.PortFeatures.ATCmds;
				if (MainSection.IsTrue(""))
				{
					Features |= DeviceCatalog.PortFeatures.Files;
					LogInfo("[DISCOVERY] AT channel [{0}] supports FILES", iPortInfo.Id);
				}
				if (MainSection.IsTrue(""))
				{
					Features |= DeviceCatalog.PortFeatures.VCards;
					LogInfo("[DISCOVERY] AT channel [{0}] supports VCARDS", iPortInfo.Id);
				}
				if (MainSection.IsTrue(""))
				{
					Features |= DeviceCatalog.PortFeatures.VEvents;
					Features |= DeviceCatalog.PortFeatures.VTodos;
					LogInfo("[DISCOVERY] AT channel [{0}] supports VEVENTS", iPortInfo.Id);
				}
				if (MainSection.IsTrue(""))
				{
					Features |= DeviceCatalog.PortFeatures.VMessages;
					LogInfo("[DISCOVERY] AT channel [{0}] supports VMSGS", iPortInfo.Id);
				}
			}
			if ((iPortInfo.Caps & DeviceCatalog.PortCapabilities.Obex) != 0)
			{
				if (MainSection.IsTrue("OBEX_HAS_FILES"))
				{
					Features |= DeviceCatalog.PortFeatures.Files;
					LogInfo("[DISCOVERY] OBEX channel [{0}] supports FILES", iPortInfo.Id);
				}
				if (MainSection.IsTrue("OBEX_HAS_SYNCML"))
				{
					Features |= DeviceCatalog.PortFeatures.SyncML;
					LogInfo("[DISCOVERY] OBEX channel [{0}] supports SYNCML", iPortInfo.Id);
				}
				if (MainSection.IsTrue("OBEX_HAS_IMRC"))
				{
					Features |= DeviceCatalog.PortFeatures.IMRC;
					LogInfo("[DISCOVERY] OBEX channel [{0}] supports IRMC", iPortInfo.Id);
				}
			}
			
			// A flag whose raw value is exactly "?" means unknown. That service is probed only
			// when the feature has not already been granted.
			if ((iPortInfo.Caps & DeviceCatalog.PortCapabilities.Obex) == DeviceCatalog.PortCapabilities.Obex)
			{
				bool BrowseFilesToConfirm = (Features & DeviceCatalog.PortFeatures.Files) == 0 && MainSection.GetRawString("OBEX_HAS_FILES") == "?";
				bool BrowseSyncMLToConfirm = (Features & DeviceCatalog.PortFeatures.SyncML) == 0 && MainSection.GetRawString("OBEX_HAS_SYNCML") == "?";
				bool BrowseIMRCToConfirm = (Features & DeviceCatalog.PortFeatures.IMRC) == 0 && MainSection.GetRawString("OBEX_HAS_IMRC") == "?";
				
				if (BrowseSyncMLToConfirm || BrowseIMRCToConfirm || BrowseFilesToConfirm)
				{
					// open OBEX session to test file browsing
					try
					{
						// One SyncObex instance serves every probe below. If constructing it
						// throws, the outer empty catch leaves the unconfirmed features off.
						SyncObex ObexTransf = new SyncObex(this);
						
						// Checks all three services in one session. BrowseOk indexes 0, 1 and 2
						// follow the UUIDS order, and each service granted clears its flag so the
						// single-service probes below skip it.
						if (MainSection.GetBoolOrDefault("OBEX_USE_CAPS_TO_FIND_SERVICE", false))
						{
							Channel Channel = CreateChannel(iPortInfo, DeviceCatalog.PortFeatures.Files);
							try
							{
								Channel.OpenWithUsage(DeviceCatalog.PortFeatures.None, "discovery");
								try
								{
									Guid FileTransferUUID = new Guid("F9EC7BC4953C11D2984E525400DC9E09");
									
									// The first entry is the Guid in hyphenated uppercase "D"
									// form, while the single-service files probe passes the same
									// hex digits without hyphens.
									String[] UUIDS = new String[] 
									{
										FileTransferUUID.ToString("D").ToUpper(),
										"SYNCML-SYNC",
										"IRMC-SYNC"
									};
									bool[] BrowseOk = ObexTransf.CheckServiceUuids(Channel, UUIDS);
									
									if (BrowseFilesToConfirm && BrowseOk[0])
									{
										Features |= DeviceCatalog.PortFeatures.Files;
										BrowseFilesToConfirm = false;
									}
									if (BrowseSyncMLToConfirm && BrowseOk[1])
									{
										Features |= DeviceCatalog.PortFeatures.SyncML;
										BrowseSyncMLToConfirm = false;
									}
									if (BrowseIMRCToConfirm && BrowseOk[2])
									{
										Features |= DeviceCatalog.PortFeatures.IMRC;
										BrowseIMRCToConfirm = false;
									}
								}
								finally
								{
									// Closed in finally; the surrounding empty catch means a
									// failed check only leaves the features ungranted.
									Channel.Close();
								}
							}
							catch (Exception)
							{
							}
						}
						
						// Fallback probes each open their own discovery channel and run only for
						// services still unconfirmed.
						if (BrowseFilesToConfirm)
						{
							Channel Channel = CreateChannel(iPortInfo, DeviceCatalog.PortFeatures.Files);
							try
							{
								Channel.OpenWithUsage(DeviceCatalog.PortFeatures.None, "discovery");
								try
								{
									if (ObexTransf.ProbeService(Channel, "F9EC7BC4953C11D2984E525400DC9E09"))
									{
										Features |= DeviceCatalog.PortFeatures.Files;
										LogInfo("[DISCOVERY] OBEX channel [{0}] was tested and supports FILES", iPortInfo.Id);
									}
									else
									{
										LogInfo("[DISCOVERY] OBEX channel [{0}] test failed for FILES", iPortInfo.Id);
									}
								}
								finally
								{
									Channel.Close();
								}
							}
							catch (Exception)
							{
							}
						}
						if (BrowseSyncMLToConfirm)
						{
							// The channel is created with SyncML usage so that CreateChannel
							// overrides can choose a SyncML-specific channel.
							Channel Channel = CreateChannel(iPortInfo, DeviceCatalog.PortFeatures.SyncML);
							try
							{
								Channel.OpenWithUsage(DeviceCatalog.PortFeatures.None, "discovery");
								try
								{
									if (ObexTransf.ProbeService(Channel, "SYNCML-SYNC"))
									{
										Features |= DeviceCatalog.PortFeatures.SyncML;
										LogInfo("[DISCOVERY] OBEX channel [{0}] was tested and supports SYNCML", iPortInfo.Id);
									}
									else
									{
										LogInfo("[DISCOVERY] OBEX channel [{0}] test failed for SYNCML", iPortInfo.Id);
									}
								}
								finally
								{
									Channel.Close();
								}
							}
							catch (Exception)
							{
							}
						}
						if (BrowseIMRCToConfirm)
						{
							Channel Channel = CreateChannel(iPortInfo, DeviceCatalog.PortFeatures.IMRC);
							try
							{
								Channel.OpenWithUsage(DeviceCatalog.PortFeatures.None, "discovery");
								try
								{
									if (ObexTransf.ProbeService(Channel, "IRMC-SYNC"))
									{
										Features |= DeviceCatalog.PortFeatures.IMRC;
										LogInfo("[DISCOVERY] OBEX channel [{0}] was tested and supports IRMC", iPortInfo.Id);
									}
									else
									{
										LogInfo("[DISCOVERY] OBEX channel [{0}] test failed for IRMC", iPortInfo.Id);
									}
								}
								finally
								{
									Channel.Close();
								}
							}
							catch (Exception)
							{
							}
						}
					}
					catch
					{
					}
				}
			}
			// SyncML, whether flagged or probed, carries the object types its flags name.
			if ((Features & DeviceCatalog.PortFeatures.SyncML) != 0)
			{
				if (MainSection.IsTrue("VCARDS_USES_SYNCML"))
				{
					Features |= DeviceCatalog.PortFeatures.VCards;
					LogInfo("[DISCOVERY] OBEX channel [{0}] supports VCARDS", iPortInfo.Id);
				}
				if (MainSection.IsTrue("VEVENTS_USES_SYNCML"))
				{
					Features |= DeviceCatalog.PortFeatures.VEvents;
					Features |= DeviceCatalog.PortFeatures.VTodos;
					LogInfo("[DISCOVERY] OBEX channel [{0}] supports VEVENTS", iPortInfo.Id);
				}
				if (MainSection.IsTrue("VMSGS_USES_SYNCML"))
				{
					Features |= DeviceCatalog.PortFeatures.VMessages;
					LogInfo("[DISCOVERY] OBEX channel [{0}] supports VMSGS", iPortInfo.Id);
				}
			}
			// IrMC can carry vCards and vEvents, but no vMessage flag is checked here.
			if ((Features & DeviceCatalog.PortFeatures.IMRC) != 0)
			{
				if (MainSection.IsTrue("VCARDS_USES_IMRC"))
				{
					Features |= DeviceCatalog.PortFeatures.VCards;
					LogInfo("[DISCOVERY] IRMC channel [{0}] supports VCARDS", iPortInfo.Id);
				}
				if (MainSection.IsTrue("VEVENTS_USES_IMRC"))
				{
					Features |= DeviceCatalog.PortFeatures.VEvents;
					Features |= DeviceCatalog.PortFeatures.VTodos;
					LogInfo("[DISCOVERY] IRMC channel [{0}] supports VEVENTS", iPortInfo.Id);
				}
			}
			// Mass storage grants Files with no flag or probe.
			if ((iPortInfo.Caps & DeviceCatalog.PortCapabilities.MassStorage) == DeviceCatalog.PortCapabilities.MassStorage)
			{
				Features |= DeviceCatalog.PortFeatures.Files;
			}
			
			// LockChannel calls this only for ports marked Unknown, so the stored set is reused
			// until InitializeChannels resets it, unless the computed set itself equals Unknown.
			iPortInfo.Features = Features;
		}
		
		/// <summary>
		/// Finds the driver file, reads its CLASS (default "Driver"), looks the type up in
		/// classRegistry and calls the type's IniFile constructor through reflection; NonPublic
		/// lets that reach a protected constructor. Returns null when either the file or the class
		/// is missing. Identity fields are assigned after construction, so constructors cannot rely
		/// on SerialNumber, Manufacturer or Model.
		/// </summary>
		public static PhoneDriver CreateDriver(string iManufacturer, string iModel, string iSerialNumber)
		{
			if (ISDEBUG)
			{
				LogDebug("[DRV_HEADER] MAN[{0}] MOD[{1}] SER[{2}]", iManufacturer, iModel, iSerialNumber);
			}
			IniFile DrvFile = FindDriverFile(iManufacturer, iModel, iSerialNumber);
			if (DrvFile == null)
			{
				LogError("[DRV_HEADER] Driver file not found (MAN[{0}] MOD[{1}] SER[{2}])", iManufacturer, iModel, iSerialNumber);
				return null;
			}
			string Cl = DrvFile.MainSection.GetStringOrDefault("CLASS", "Driver");
			Type tCl = (Type)classRegistry[Cl];
			if (tCl == null)
			{
				LogError("[DRV_HEADER] Class not found (NAME[{0}])", Cl);
				return null;
			}
			object[] Params = new object[1] { DrvFile };
			// InvokeMember with CreateInstance and a null name picks the constructor that matches
			// the single IniFile argument.
			PhoneDriver r = (PhoneDriver)tCl.InvokeMember(null, 
				System.Reflection.BindingFlags.DeclaredOnly 
				| System.Reflection.BindingFlags.Instance 
				| System.Reflection.BindingFlags.Public 
				| System.Reflection.BindingFlags.NonPublic 
				| System.Reflection.BindingFlags.CreateInstance,
				null, null, Params);
			r.serialNumber = iSerialNumber;
			r.manufacturer = iManufacturer;
			r.model = iModel;
			return r;
		}
		
		protected IniFile iniFile = null;
		
		protected string serialNumber = null;
		
        protected string manufacturer = null;
		
        protected string model = null;
		
        /// <summary>
        /// Null makes FirmwareRevision return "?" and Revision show the model alone.
        /// </summary>
        protected string firmwareRevision = null;
		
        protected string simNumber = null;
		
        protected string forceOperator = null;
		
		protected string operatorName = null;
		
		protected string deviceManufacturer = null;
		
		protected string deviceModel = null;
		
        protected int screenWidth = 120;
		
        protected int screenHeight = 160;
		
        protected string securityCode = null;
		
        protected bool supportPin2 = false;
		
        protected bool outphoneSupported = false;
		
        protected PinCodes pinTries = null;
		
        protected bool securityCodeFailed = false;
		
		/// <summary>
		/// Usage bits that must not go over a multiplexed port; IsMultiplexAllowed tests against
		/// this mask.
		/// </summary>
		protected DeviceCatalog.PortFeatures nonMultiplexInterfaces;
		
		/// <summary>
		/// Last feature set passed to CapsChanged. It starts at the enum's zero value, so the first
		/// change away from zero is reported.
		/// </summary>
		protected DeviceCatalog.PortFeatures lastAvailableFeatures;
		
        protected AtCommandCache atCommandCache = null;
		
        protected bool initInFlightMode = false;
		
        /// <summary>
        /// Name-keyed getters; the first registration of a name wins.
        /// </summary>
        private Dictionary<string, ChannelResolver> propertyGetters = null;
		
        private Dictionary<string, SettingChangedHandler> propertySetters = null;
		
        /// <summary>
        /// Backing field for PhoneVCardApi. InitializeChannels and OnDisconnected check that
        /// property for null.
        /// </summary>
        protected IPhonebookStore phoneVCardApi = null;
		
        protected IEventStore veventApi = null;
		
        protected IEventStore vtodoApi = null;
		
        protected DeviceModeSwitcher deviceModeSwitcher = null;
		
		private static ILogger logger = null;
		
		/// <summary>
		/// IPinManager that reports nothing: no supported pins, zero attempts, unlocked, verified,
		/// unknown SIM state, and every change refused.
		/// </summary>
		internal class NullPinApi : IPinManager
		{
			public SimPinInfo SupportedPins
			{
				get { return null; }
			}

			public int GetPinAttemptsLeft(PinType iKind)
			{
				return 0;
			}

			public bool IsPinLocked(Channel iChannel)
			{
				return false;
			}

			public bool ChangePin(Channel iChannel, PinType iKind, string iOld, string iNew)
			{
				return false;
			}

			public SimState GetPinState(Channel iChannel)
			{
				return SimState.SimUnknow;
			}

			public bool IsPinVerified(Channel channel)
			{
				return true;
			}

			public bool EnablePin(Channel channel, bool enable, string pinCode)
			{
				return false;
			}

			public PinCodes GetPinInfo(Channel channel)
			{
				return null;
			}
		}
		
		/// <summary>
		/// Describes one .drv file by its match rules: manufacturer and model regex patterns,
		/// optional IMEI ranges and an optional INHERIT parent. The static drivers list holds valid
		/// headers sorted by descending priority, so Find returns the highest-priority match.
		/// </summary>
		protected class DriverHeader : IComparable
		{
			public const string DriversIndexFile = "Drivers.idx";
			
			public const string DriversListFile = "DriversList.idx";
			
			public const string DriverFilePattern = "*.drv";
			
			protected string driverName = null;

			protected string manufacturerPattern = null;
			
            protected string modelPattern = null;

            protected ArrayList imeiRanges = null;
			
            protected string parentName = null;

            protected string driverPath = null;

            protected DriverHeader parentHeader = null;

            /// <summary>
            /// Valid headers only, those whose priority resolved to zero or more, kept sorted after
            /// each load.
            /// </summary>
            protected static ArrayList drivers = new ArrayList();
			
            /// <summary>
            /// -1 means not yet resolved and -999 means resolving or invalid. Otherwise it is 10
            /// per inheritance level, plus 1 for an IMEI range, plus 1000 when no other header
            /// inherits from this one.
            /// </summary>
            protected int priority = -1;

            /// <summary>
            /// Cleared on any header that another header names as its parent, so only the ends of
            /// inheritance chains get the 1000 bonus.
            /// </summary>
            protected bool isTopLevel = true;
			
			/// <summary>
			/// Reuses Drivers.idx when its stored checksum, file count, summed write times and
			/// list-file time all match the folder's current state. Otherwise it reloads headers,
			/// from DriversList.idx when that file exists or by scanning every subfolder, and then
			/// rewrites the index.
			/// </summary>
			public static void BuildIndex(string iDriverFolder)
			{
				// open index file
				string strPath = System.IO.Path.Combine(iDriverFolder, DriversIndexFileName);
				IniFile idx = new IniFile();
				if (System.IO.File.Exists(strPath))
				{
					try
					{
						idx.LoadFile(strPath);
					}
					catch
					{
						// A corrupt index is cleared so the up-to-date checks below fail and a
						// rebuild follows; the MainSection null test covers this case.
						idx.Clear();
					}
				}

                // get last modified date of the drivers list file
                string strDriversFileListPath = System.IO.Path.Combine(iDriverFolder, "DriversList.idx");
                // MinValue stands for a missing list file. The FILELIST default of MinValue ticks
                // lets an index without that key still match when no list exists.
                DateTime FileListLastModificationD;
                if (System.IO.File.Exists(strDriversFileListPath))
                    FileListLastModificationD = System.IO.File.GetLastWriteTime(strDriversFileListPath);
                else
                    FileListLastModificationD = DateTime.MinValue;

				// browse driver directory and compute CheckSum
				string[] Files = System.IO.Directory.GetFiles(iDriverFolder, "*.drv", System.IO.SearchOption.AllDirectories);
				long CheckSum = 0;
				long LastWrites = 0;
				foreach (string Path in Files)
				{
					// Summing file-name hash codes notices added, removed or renamed files
					// regardless of their order.
					CheckSum += System.IO.Path.GetFileName(Path).GetHashCode();
					// Dividing ticks by 10000 turns them into milliseconds, since 10,000 ticks
					// make one millisecond.
					LastWrites += System.IO.File.GetLastWriteTime(Path).Ticks / 10000L;
				}
				
				// check if index is up-to-date
                if (idx.MainSection != null
                    && idx.MainSection.GetLong("CS") == CheckSum
                    && idx.MainSection.GetInt("COUNT") == Files.Length
                    && idx.MainSection.GetLong("DATE") == LastWrites
                    && idx.MainSection.GetLongOrDefault("FILELIST", DateTime.MinValue.Ticks) == FileListLastModificationD.Ticks)
				{
					LoadIndex(idx);
					return;
				}
				
				// index is out-of-date
				if (FileListLastModificationD != DateTime.MinValue)
				{
					// use the drivers list file if available
					LoadFromFileList(iDriverFolder, strDriversFileListPath);
				}
				else
				{
					// browse all directories to load headers
					LoadFromFolder(iDriverFolder);
				}
				
				// rewrite index
				try
				{
					// Passing false overwrites any existing index.
					StreamWriter iIndex = new StreamWriter(strPath, false);
					try
					{
						iIndex.WriteLine("CS=" + CheckSum);
						iIndex.WriteLine("COUNT=" + Files.Length);
						iIndex.WriteLine("DATE=" + LastWrites);
						iIndex.WriteLine("FILELIST=" + FileListLastModificationD.Ticks);
						// Only valid headers are written, in sorted order. Headers dropped for a
						// missing or invalid parent do not appear in the rewritten index.
						foreach (DriverHeader Hdr in drivers)
						{
							Hdr.WriteIndexEntry(iIndex);
						}
					}
					finally
					{
						if (iIndex != null) ((IDisposable)iIndex).Dispose();
					}
				}
				catch (Exception e)
				{
					LogError("Error while writing drivers cache file : {0}", e.Message);
					// Deleting a partly written index makes the next start rebuild instead of
					// trusting it.
					System.IO.File.Delete(strPath);
				}
			}
			
			/// <summary>
			/// Rebuilds headers from every index section except the main one, then resolves
			/// priorities just as LoadFiles does. The table compares names case-insensitively, and
			/// Add throws on a repeated section name.
			/// </summary>
			private static void LoadIndex(IniFile iFile)
			{
				Hashtable Headers = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
				foreach (IConfigStore Sect in iFile.GetSections())
				{
					if ((! Object.ReferenceEquals(Sect, iFile.MainSection)))
					{
						DriverHeader OneHeader = new DriverHeader(Sect);
						Headers.Add(OneHeader.Name, OneHeader);
					}
				}
				foreach (DriverHeader OneHeader in Headers.Values)
				{
					if (OneHeader.priority == -1)
						OneHeader.ResolvePriority(Headers);
					if (OneHeader.priority >= 0)
						drivers.Add(OneHeader);
				}
				foreach (DriverHeader OneHeader in Headers.Values)
				{
					if (OneHeader.isTopLevel == true)
					{
						OneHeader.priority += 1000;
					}
				}
				drivers.Sort();
			}

            /// <summary>
            /// Each line of the list is a path relative to the drivers folder. Any read failure
            /// falls back to scanning the folder, and a listed file that no longer exists is
            /// skipped by LoadFiles.
            /// </summary>
            private static void LoadFromFileList(string strDriversFolderPath, string strDriversFileListPath)
            {
                // use the drivers list file to get the filenames
                try
                {
                    List<string> strFilenames = new List<string>();
                    using (StreamReader sr = new StreamReader(strDriversFileListPath))
                    {
                        string strLine;
                        while ((strLine = sr.ReadLine()) != null)
                        {
                            strFilenames.Add(System.IO.Path.Combine(strDriversFolderPath, strLine));
                        }
                    }
                    LoadFiles(strDriversFolderPath, strFilenames.ToArray());
                }
                catch (Exception e)
                {
                    LogError("Error while loading drivers from drivers files list : '{0}'", e.Message);
                    // browse all directories to load headers
                    LoadFiles(strDriversFolderPath, System.IO.Directory.GetFiles(strDriversFolderPath, "*.drv", System.IO.SearchOption.AllDirectories));
                }
            }
			
			private static void LoadFromFolder(string iDriversFolder)
			{
				LoadFiles(iDriversFolder, System.IO.Directory.GetFiles(iDriversFolder, "*.drv", System.IO.SearchOption.AllDirectories));
			}
			
            /// <summary>
            /// Rebuilds the drivers list from the given files. A file that fails to parse, or whose
            /// name is already in the table, throws inside the try and is logged as unopenable and
            /// skipped.
            /// </summary>
            private static void LoadFiles(string strDriversFolder, string[] files)
			{
                drivers.Clear();
				Hashtable Headers = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
				foreach (string path in files)
				{
					try
					{
                        if (System.IO.File.Exists(path))
                        {
                            DriverHeader OneHeader = new DriverHeader(strDriversFolder, path);
                            Headers.Add(OneHeader.Name, OneHeader);
                        }
					}
					catch (Exception)
					{
						Log.LogError("Could not open driver {0}", path);
					}
				}
				foreach (DriverHeader OneHeader in Headers.Values)
				{
					if (OneHeader.priority == -1)
						OneHeader.ResolvePriority(Headers);
					if (OneHeader.priority >= 0)
						drivers.Add(OneHeader);
				}
				foreach (DriverHeader OneHeader in Headers.Values)
				{
					if (OneHeader.isTopLevel == true)
					{
						// The bonus is added after drivers.Add, but the same objects are in the
						// list, so the Sort below sees it.
						OneHeader.priority += 1000;
					}
				}
				drivers.Sort();
			}
			
			/// <summary>
			/// Returns the first match in descending priority order, or null.
			/// </summary>
			public static DriverHeader Find(string iManufacturer, string iModel, string iSerialNumber)
			{
				foreach (DriverHeader OneHeader in drivers)
				{
					if (OneHeader.Matches(iManufacturer, iModel, iSerialNumber))
					{
						return OneHeader;
					}
				}
				return null;
			}
			
			/// <summary>
			/// Builds a header from an index section; the default pattern "^&lt;unknown&gt;$" keeps
			/// a header with no pattern from matching real names unless they equal that literal
			/// text.
			/// </summary>
			public DriverHeader(IConfigStore iSection)
			{
				driverName = iSection.Name;
				manufacturerPattern = iSection.GetStringOrDefault("MANUFACTURER", "^<unknown>$");
				modelPattern = iSection.GetStringOrDefault("MODEL", "^<unknown>$");
				parentName = iSection.GetStringOrDefault("INHERIT", "");
				driverPath = iSection.GetStringOrDefault("PATH", "");
				ParseImeiRanges(iSection.GetRawString("IMEI_RANGE"));
			}
			
			/// <summary>
			/// Builds a header from a .drv file. The name is lower-cased invariantly. For folder
			/// C:\d and file C:\d\sub\x.drv the directory C:\d\sub is longer than the folder, so
			/// Substring(5) gives Path "sub"; a file directly in the folder gets "".
			/// </summary>
			public DriverHeader(string driversFolder, string iPath)
			{
				driverName = System.IO.Path.GetFileNameWithoutExtension(iPath).ToLower(System.Globalization.CultureInfo.InvariantCulture);
				driverPath = System.IO.Path.GetDirectoryName(iPath);
				if (driverPath.Length > driversFolder.Length)
				{
					driverPath = driverPath.Substring(driversFolder.Length + 1);
				}
				else
				{
					driverPath = "";
				}
				
				IniFile DriverFile = new IniFile();
				DriverFile.LoadFile(iPath);
				manufacturerPattern = DriverFile.MainSection.GetStringOrDefault("MANUFACTURER", "^<unknown>$");
				modelPattern = DriverFile.MainSection.GetStringOrDefault("MODEL", "^<unknown>$");
				parentName = DriverFile.MainSection.GetStringOrDefault("INHERIT", "");
				ParseImeiRanges(DriverFile.MainSection.GetRawString("IMEI_RANGE"));
			}
			
			/// <summary>
			/// Writes one index section. IMEI ranges become comma-separated numbers, which
			/// ParseImeiRanges reads back because it extracts runs of digits; the key is omitted
			/// when there are no ranges.
			/// </summary>
			protected void WriteIndexEntry(StreamWriter iIndex)
			{
				iIndex.WriteLine();
				iIndex.WriteLine("[" + driverName + "]");
				if (imeiRanges != null)
				{
					iIndex.Write("IMEI_RANGE=");
					for (int i = 0; i < imeiRanges.Count; i++)
					{
						iIndex.Write((UInt64)(imeiRanges[i]));
						if (i < imeiRanges.Count - 1)
						{
							iIndex.Write(",");
						}
					}
					iIndex.WriteLine();
				}
				iIndex.WriteLine("MANUFACTURER=" + manufacturerPattern);
				iIndex.WriteLine("MODEL=" + modelPattern);
				iIndex.WriteLine("INHERIT=" + parentName);
				iIndex.WriteLine("PATH=" + driverPath);
			}
			
			/// <summary>
			/// All three inputs must be non-null. Regex.Match succeeds on a match anywhere in the
			/// string, so a pattern must be anchored to force a whole-string match. The serial is
			/// parsed only when ranges exist, and UInt64.Parse throws on a serial that is not all
			/// digits.
			/// </summary>
			public bool Matches(string iManufacturer, string iModel, string iSerialNumber)
			{
				Regex ManufacturerMatch = null;
				Regex ModelMatch = null;
				
				if (iManufacturer == null || iModel == null || iSerialNumber == null)
				{
					return false;
				}
				
				ManufacturerMatch = new Regex(manufacturerPattern);
				if (! ManufacturerMatch.Match(iManufacturer).Success)
				{
					return false;
				}
				
				ModelMatch = new Regex(modelPattern);
				if (! ModelMatch.Match(iModel).Success)
				{
					return false;
				}
				
				if (! HasImeiRange)
				{
					// no IMEI rules has been defined...
					return true;
				}
				
				UInt64 llImei = UInt64.Parse(iSerialNumber);
				// Values are read as inclusive pairs. With ranges 100,199,500,599, serial 150
				// matches the first pair and 300 matches neither; with an odd count the last value
				// is ignored because the loop stops at Count minus one.
				for (int i = 0; i < imeiRanges.Count - 1; i += 2)
				{
					if (llImei >= (UInt64)(imeiRanges[i]) && llImei <= (UInt64)(imeiRanges[i + 1]))
					{
						return true;
					}
				}
				
				return false;
			}
			
			/// <summary>
			/// Higher priority sorts first: a leaf at 1021 comes before one at 1000, and both come
			/// before any parent.
			/// </summary>
			public int CompareTo(object iObj)
			{
				DriverHeader Hdr = (DriverHeader)iObj;
                if (Hdr.priority < priority)
				{
					return -1;
				}
                else if (Hdr.priority > priority)
				{
					return 1;
				}
				return 0;
			}
			
			/// <summary>
			/// Any non-digit text separates numbers. Fewer than two numbers, or a null value,
			/// leaves no ranges, and a run too long for UInt64 makes Parse throw.
			/// </summary>
			protected void ParseImeiRanges(string iData)
			{
                if (iData != null)
                {
                    imeiRanges = new ArrayList();
                    Regex FindNumbers = new Regex(@"\d+");
                    Match Result = FindNumbers.Match(iData);
                    while (Result.Success)
                    {
                        imeiRanges.Add(UInt64.Parse(Result.Value));
                        Result = Result.NextMatch();
                    }
                    if (imeiRanges.Count < 2)
                    {
                        imeiRanges = null;
                    }
                }
                else
                {
                    imeiRanges = null;
                }
			}
			
			/// <summary>
			/// Computes the priority recursively through the parent chain. Setting -999 first marks
			/// the header as in progress, so a cycle reaches a header already at -999 and every
			/// header in it ends invalid. Example: A has no parent (0), B inherits A (10), C
			/// inherits B and has an IMEI range (21). A and B are marked as parents, so C alone
			/// gets 1000 added, giving 1021.
			/// </summary>
			protected int ResolvePriority(Hashtable iHeaders)
			{
                if (priority == -999)
				{
					return priority;
				}
				
                priority = -999;
                isTopLevel = true;
				if (parentName == "")
				{
					priority = 0;
				}
				else
				{
                    parentHeader = (DriverHeader)(iHeaders[parentName]);
                    // A missing parent leaves priority at -999, so the header is excluded from
                    // drivers.
                    if (parentHeader == null)
					{
                        Log.LogError("Could not find parent <{0}> of driver <{1}>", parentName, driverName);
					}
					else
					{
                        priority = parentHeader.ResolvePriority(iHeaders);
                        if (priority == -999)
						{
                            Log.LogError("Driver <{0}> is invalid because its parent <{1}> is not valid", driverName, parentName);
						}
						else
						{
							priority += 10;
						}
                        // The parent is marked as not a chain end even when it turned out invalid.
                        parentHeader.isTopLevel = false;
					}
				}
				if (priority != -999 && HasImeiRange)
				{
					priority++;
				}
				return priority;
			}

            public string Name
            {
                get { return driverName; }
            }

            public string Path
            {
                get { return driverPath; }
            }

            public DriverHeader Parent
            {
                get { return parentHeader; }
            }

            public bool HasImeiRange
            {
                get { return imeiRanges != null; }
            }
        }
		
		/// <summary>
		/// Thread-pool entry point; it takes the same lock as the other shared-channel operations.
		/// </summary>
		private void UpdateSharedChannelCallback(object iParam)
		{
			lock (this)
			{
				UpdateSharedChannel();
			}
		}
		
		/// <summary>
		/// Acts only once the retry time has passed. Resetting to MaxValue before queuing means
		/// repeated calls queue a single work item.
		/// </summary>
		public void ScheduleUnsolicitedRetry()
		{
			if (nextUnsolicitedRetry < DateTime.Now)
			{
				nextUnsolicitedRetry = DateTime.MaxValue;
				System.Threading.ThreadPool.QueueUserWorkItem(UpdateSharedChannelCallback);
			}
		}
		
		/// <summary>
		/// Callers hold lock (this). It opens the shared channel when none is open, no lock is held
		/// and listeners exist, attaching every listener. It closes the channel when a lock is held
		/// or no listener is left. A failed open schedules a retry ten seconds later, and
		/// exceptions while closing are swallowed.
		/// </summary>
		private void UpdateSharedChannel()
		{
			nextUnsolicitedRetry = DateTime.MaxValue;
			
			if (sharedChannel == null && sharedLockCount == 0 && unsolicitedHandlers.Count > 0)
			{
				try
				{
					sharedChannel = this.OpenChannelForOwner(DeviceCatalog.PortFeatures.ATCmds, "Unsolicited");
					foreach(Channel.CommandHandler Dlgt in unsolicitedHandlers)
					{
						sharedChannel.AddListener(Dlgt);
					}
				}
				catch
				{
					nextUnsolicitedRetry = DateTime.Now.AddSeconds(10);
				}
			}
			else if (sharedChannel != null)
			{
				if (sharedLockCount > 0 || unsolicitedHandlers.Count == 0)
				{
					try
					{
						foreach(Channel.CommandHandler Dlgt in unsolicitedHandlers)
						{
							sharedChannel.RemoveListener(Dlgt);
						}
						sharedChannel.Close();
						sharedChannel = null;
					}
					catch
					{
					}
				}
			}
		}
		
		/// <summary>
		/// Attaches the new listener to an open channel at once. If none is open,
		/// UpdateSharedChannel opens one and attaches the whole list, so the new listener is not
		/// added twice.
		/// </summary>
		public virtual void AddHandler(Channel.CommandHandler iDlgt)
		{
			lock (this)
			{
				unsolicitedHandlers.Add(iDlgt);
				if (sharedChannel != null)
					sharedChannel.AddListener(iDlgt);
				UpdateSharedChannel();
			}
		}
		
		/// <summary>
		/// Removing the last listener makes UpdateSharedChannel close the shared channel.
		/// </summary>
		public virtual void RemoveHandler(Channel.CommandHandler iDlgt)
		{
			lock (this)
			{
				unsolicitedHandlers.Remove(iDlgt);
				if (sharedChannel != null)
					sharedChannel.RemoveListener(iDlgt);
				UpdateSharedChannel();
			}
		}
		
		[Obsolete]
		public Channel _SharedChannel
		{
			// Returns null while any shared lock is held.
			get
			{
				if (sharedLockCount <= 0)
					return sharedChannel;
				return null;
			}
		}

		/// <summary>
		/// Takes a lock, which closes the shared channel, only if that channel sits on the given
		/// port. A true result must be paired with ReleaseSharedLock.
		/// </summary>
		public bool TryLockSharedChannel(int iPortId)
		{
			lock (this)
			{
				if (sharedChannel != null && sharedChannel.PortInfo.Id == iPortId)
				{
					AcquireSharedLock();
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Returns false without locking when unowned ports already cover the feature, or when an
		/// open shared channel lacks it. Otherwise it takes a lock, even when no shared channel is
		/// open. A true result must be paired with ReleaseSharedLock.
		/// </summary>
		public bool TryLockFeature(DeviceCatalog.PortFeatures iRequestedFeature)
		{
			lock (this)
			{
				// feature is available without the shared channel
				if ((DeviceCatalog.GetUnownedFeatures(SerialNumber) & iRequestedFeature) == iRequestedFeature)
				{
					return false;
				}
				
				if (sharedChannel != null && (sharedChannel.Features & iRequestedFeature) != iRequestedFeature)
				{
					return false;
				}
				
				AcquireSharedLock();
				return true;
			}
		}
		
		public void AcquireSharedLock()
		{
			lock (this)
			{
				sharedLockCount ++;
				UpdateSharedChannel();
			}
		}
		
		/// <summary>
		/// When the count falls back to zero, UpdateSharedChannel reopens the shared channel if
		/// listeners remain.
		/// </summary>
		public void ReleaseSharedLock()
		{
			lock (this)
			{
				sharedLockCount --;
				UpdateSharedChannel();
			}
		}
		
		public DeviceCatalog.PortFeatures AvailableFeatures
		{
			get
			{
				// OpenCount 1 means only the shared channel's own owner holds it, so LockChannel
				// can hand it out; its features then count as available.
				DeviceCatalog.PortFeatures Features = DeviceCatalog.GetUnownedFeatures(serialNumber);
				if (sharedChannel != null && sharedChannel.OpenCount == 1)
				{
					Features |= sharedChannel.Features;
				}
				return Features;
			}
		}
		
		public DeviceCatalog.PortFeatures AllFeatures
		{
			get
			{
				return DeviceCatalog.GetFeatures(serialNumber);
			}
		}
		
		public bool IsFeatureAvailable(DeviceCatalog.PortFeatures iUsage)
		{
			return (AvailableFeatures & iUsage) == iUsage;
		}
		
		/// <summary>
		/// Names the shared channel's owner when that channel carries any requested bit;
		/// LockChannel puts this in LockedDeviceException.
		/// </summary>
		public virtual string GetOwnerInfo(DeviceCatalog.PortFeatures iUsage)
		{
			if (sharedChannel != null)
			{
				if ((sharedChannel.Features & iUsage) != 0)
					return sharedChannel.Owner;
			}
			return null;
		}

		/// <summary>
		/// The base class creates no channel, and LockChannel calls methods on the result, so a
		/// driver that opens channels must override one of these overloads.
		/// </summary>
		protected virtual Channel CreateChannel(DeviceCatalog.Port iPortInfo)
		{
			return null;
		}
		
		protected virtual Channel CreateChannel(DeviceCatalog.Port iPortInfo, DeviceCatalog.PortFeatures iUsage)
		{
			return CreateChannel(iPortInfo);
		}
		
		/// <summary>
		/// Hands out the shared channel when it alone can serve the usage. Otherwise it discovers
		/// unknown port features and gathers which features any port, unowned ports, and ports
		/// locked for the shared channel's port offer. It throws StackException when no port has
		/// the usage. It then locks a port through the catalog and creates, opens and records a
		/// channel; a failure releases the port and any shared lock before rethrowing.
		/// </summary>
		public Channel LockChannel(DeviceCatalog.PortFeatures iUsage, string iOwnerName, string iForcedPort, bool withoutInit)
		{
			if (sharedChannel != null && sharedChannel.OpenCount == 1 && (sharedChannel.Features & iUsage) == iUsage)
			{
				LogInfo("[CHANNEL] Re-open shared channel (OWNER[{0}])", iOwnerName);
				sharedChannel.ShareWithUsage(iUsage, iOwnerName);
				return sharedChannel;
			}

			DeviceCatalog.Device2 Dev = DeviceCatalog.FindDevice(SerialNumber);
			if (Dev == null)
			{
				throw new App.Obex2.UnknownException();
			}

			// Zero means no shared channel, and the same-owner test also requires a non-zero id,
			// so same-owner features are gathered only while a shared channel is open.
			int iChannelId = 0;
			if (sharedChannel != null)
			{
				iChannelId = sharedChannel.PortInfo.Id;
			}
			DeviceCatalog.PortFeatures iAvailable = DeviceCatalog.PortFeatures.None;
			DeviceCatalog.PortFeatures iAvailableNoOwner = DeviceCatalog.PortFeatures.None;
			DeviceCatalog.PortFeatures iAvailableSameOwner = DeviceCatalog.PortFeatures.None;
			foreach (DeviceCatalog.Port PortInfo in Dev.Ports)
			{
				if (PortInfo.Features == DeviceCatalog.PortFeatures.Unknown)
				{
					DiscoverFeatures(PortInfo);
				}
				
				// get workaround for missing MUX channels...
				IConfigStore MainSection = IniFile.MainSection;
				int NonMultiplex = MainSection.ReadInt("", 0);
				if (NonMultiplex != 0 
					&& (PortInfo.Features & DeviceCatalog.PortFeatures.ATCmds) != 0
					&& (NonMultiplex & (int)(PortInfo.Features)) != 0)
				{
					// search for other AT ports
					foreach (DeviceCatalog.Port AnotherPortInfo in Dev.Ports)
					{
						if (AnotherPortInfo.Id != PortInfo.Id 
							&& (AnotherPortInfo.Caps & DeviceCatalog.PortCapabilities.ATCmds) != 0)
						{
							// remove ATCmds features (kept only on other port)
							PortInfo.Features &= ~ DeviceCatalog.PortFeatures.ATCmds;
							break;
						}
					}
				}
				
				iAvailable |= PortInfo.Features;
				if (PortInfo.OwnerInfo == null)
				{
					iAvailableNoOwner |= PortInfo.Features;
				}
				else if (PortInfo.LockedFor == iChannelId && iChannelId != 0)
				{
					iAvailableSameOwner |= PortInfo.Features;
				}
			}
			
			if ((iAvailable & iUsage) != iUsage)
			{
				throw new StackException();
			}
			
			bool bSharedLocked = false;
			// When only ports tied to the shared channel can serve the usage, a shared lock closes
			// that channel so the catalog can hand out its port.
			if ((iAvailableNoOwner & iUsage) != iUsage 
				&& (iAvailableSameOwner & iUsage) == iUsage)
			{
				// we can share and we do not request a device lock...
				bSharedLocked = true;
				AcquireSharedLock();
			}
			try
			{
				LogInfo("[CHANNEL] Lock channel (PORT[{0}] USAGE[{1}] SN[{2}])", iOwnerName, iUsage, SerialNumber);
				// Returns the locked port's name, or null when no suitable port is free. The
				// multiplex flag comes from the driver's non-multiplex mask.
				string SzPort = DeviceCatalog.LockDeviceForUsage(SerialNumber, iUsage, IsMultiplexAllowed(iUsage), iOwnerName, iForcedPort);
				if (SzPort == null)
				{
					throw new LockedDeviceException(SerialNumber, iOwnerName, this.GetOwnerInfo(iUsage));
				}
				try
				{
					DeviceCatalog.Port PortInfo = Dev.FindPortByName(SzPort);
					if (PortInfo == null)
					{
						throw new App.Obex2.UnknownException();
					}
					Channel iChannel = this.CreateChannel(PortInfo, iUsage);
					// withoutInit reopens the channel rather than running a full open.
					if (! withoutInit)
						iChannel.OpenWithUsage(iUsage, iOwnerName);
					else
						iChannel.ReopenWithUsage(iUsage, iOwnerName);
					openedChannelList.Add(iChannel);
					
					// Links the channel back to this driver when a shared lock was taken on its
					// behalf.
					if (bSharedLocked)
					{
						iChannel.ResumeSharedChanelForDevice = this;
					}
					
					return iChannel;
				}
				catch (Exception e)
				{
					// Any failure after the port is locked releases it here. The outer catch then
					// releases the shared lock too.
					Log.LogError(e.Message + e.StackTrace);
					DeviceCatalog.ReleasePort(SzPort);
					throw;
				}
			}
			catch
			{
				if (bSharedLocked)
				{
					ReleaseSharedLock();
				}
				throw;
			}
		}
		
		/// <summary>
		/// Same retry loop as OpenChannelOnPort, but the channel is reopened rather than
		/// initialised. Only LockedDeviceException is retried, every 500 ms, until the elapsed-time
		/// check allows no more; other exceptions propagate at once.
		/// </summary>
		public Channel OpenChannelOnPortNoInit(DeviceCatalog.PortFeatures iUsage, string iOwnerName, string iForcedPort)
		{
			Channel Result = null;
			DateTime tiMax = DateTime.Now;
			bool bChanged = false;
			
			if (Log.IsDebug)
			{
				Log.LogDebug("Opening channel for {0} without init", iOwnerName);
			}
			
			while (true)
			{
				try
				{
					Result = LockChannel(iUsage, iOwnerName, iForcedPort, true);
					LogInfo("[CHANNEL] Open channel SUCCEEDED (OWNER[{0}])", iOwnerName);
					if (bChanged)
					{
						LogInfo("Driver.OpenChannel: Channel of {0} not locked anymore", SerialNumber);
					}
					break;
				}
				catch (LockedDeviceException e)
				{
					if (! bChanged)
					{
						bChanged = true;
						LogError("[CHANNEL] Open channel FAILED -> RETRY (OWNER[{0}] SN[{1}])", iOwnerName, SerialNumber);
					}
					if (DateTime.Now.Subtract(tiMax).Seconds > 10)
					{
						LogError("[CHANNEL] Open channel FAILED (OWNER[{0}] SN[{1}])", iOwnerName, SerialNumber);
						throw e;
					}
				}
				System.Threading.Thread.Sleep(500);
			}
			
			return Result;
		}
		
		public Channel OpenChannelForOwner(DeviceCatalog.PortFeatures iUsage, string iOwnerName)
		{
			return OpenChannelOnPort(iUsage, iOwnerName, null);
		}

        public Channel OpenChannelNoInit(DeviceCatalog.PortFeatures iUsage, string iOwnerName)
		{
			return OpenChannelOnPortNoInit(iUsage, iOwnerName, null);
		}

        /// <summary>
        /// Retries LockChannel every 500 ms while the device is locked, logging the first failure
        /// once and a recovery message on success. After the elapsed-time check trips, it rethrows
        /// the last LockedDeviceException.
        /// </summary>
        public Channel OpenChannelOnPort(DeviceCatalog.PortFeatures iUsage, string iOwnerName, string iForcedPort)
		{
			Channel Result = null;
			DateTime tiMax = DateTime.Now;
			bool bChanged = false;
			
			if (Log.IsDebug)
			{
				Log.LogDebug("Opening channel for {0}", iOwnerName);
			}
			
			while (true)
			{
				try
				{
					Result = LockChannel(iUsage, iOwnerName, iForcedPort, false);
					LogInfo("[CHANNEL] Open channel SUCCEEDED (OWNER[{0}])", iOwnerName);
					if (bChanged)
					{
						LogInfo("Driver.OpenChannel: Channel of {0} not locked anymore", SerialNumber);
					}
					break;
				}
				catch (LockedDeviceException e)
				{
					if (! bChanged)
					{
						bChanged = true;
						LogError("[CHANNEL] Open channel FAILED -> RETRY (OWNER[{0}] SN[{1}])", iOwnerName, SerialNumber);
					}
					if (DateTime.Now.Subtract(tiMax).Seconds > 10)
					{
						LogError("[CHANNEL] Open channel FAILED (OWNER[{0}] SN[{1}])", iOwnerName, SerialNumber);
						throw e;
					}
				}
				System.Threading.Thread.Sleep(500);
			}
			
			return Result;
		}
		
		/// <summary>
		/// Returns the live list itself, not a copy.
		/// </summary>
		public List<Channel> OpenedChannels
		{
			get { return openedChannelList; }
		}
		
		/// <summary>
		/// Created on first access as a Phones folder under the application's local data directory.
		/// </summary>
		public static string GlobalCacheFolder
		{
			get 
			{
				if (globalCacheFolder == null)
				{
					globalCacheFolder = System.IO.Path.Combine(AppDirectories.LocalApplicationDataDir, "Phones");
					if (! System.IO.Directory.Exists(globalCacheFolder))
					{
						System.IO.Directory.CreateDirectory(globalCacheFolder);
					}
				}
				return globalCacheFolder;
			}
		}
		
		/// <summary>
		/// One subfolder of the global cache per serial number, created on first access.
		/// </summary>
		public virtual string CacheFolder
		{
			get 
			{
				if (cacheFolder == null)
				{
					cacheFolder = System.IO.Path.Combine(GlobalCacheFolder, SerialNumber);
					if (! System.IO.Directory.Exists(cacheFolder))
					{
						System.IO.Directory.CreateDirectory(cacheFolder);
					}
				}
				return cacheFolder;
			}
		}

		/// <summary>
		/// Stores are reset before the event fires, so handlers see them already cleared.
		/// </summary>
		public virtual void OnDisconnected()
		{
			if (PhoneVCardApi != null)
			{
				PhoneVCardApi.Reset();
			}
			if (SimVCardApi != null)
			{
				SimVCardApi.Reset();
			}
			if (disconnected != null)
			{
				disconnected();
			}
		}

        public string Manufacturer
        {
            get { return manufacturer; }
        }
		
		public string Model
        {
            get { return model; }
        }
		
		/// <summary>
		/// Avoids repeating the manufacturer: manufacturer "Maker" with model "Maker X1" gives
		/// "Maker X1", while model "X1" gives "Maker X1". The Contains check is case-sensitive.
		/// </summary>
		public virtual string Name
        {
            get
            {
                if (!model.Contains(manufacturer))
                {
                    return String.Format("{0} {1}", manufacturer, model);
                }
                return model;
            }
        }
		
		public string DeviceManufacturer
        {
            get { return deviceManufacturer; }
        }
		
		public string DeviceModel
        {
            get { return deviceModel; }
        }
		
		public string SerialNumber
        {
            get { return serialNumber; }
        }
		
		public string SimNumber
        {
            get { return simNumber; }
        }

        public string ForceOperator
        {
            get { return forceOperator; }
            set { forceOperator = value; }
        }
		
		public virtual string FirmwareRevision
        {
            get
            {
                if (firmwareRevision == null)
                    return "?";
                return firmwareRevision;
            }
        }
		
		/// <summary>
		/// Removes the device manufacturer text from the firmware string: model "X1", firmware
		/// "Maker 2.0" and device manufacturer "Maker" give "X1 ( 2.0)".
		/// </summary>
		public virtual string Revision
        {
            get
            {
                if (string.IsNullOrEmpty(firmwareRevision))
                {
                    return String.Format("{0}", model);
                }
                return String.Format("{0} ({1})", model, firmwareRevision.Replace(deviceManufacturer, ""));
            }
        }
		
		public string Operator
        {
            get { return operatorName; }
        }
		
		public string SecurityCode
        {
            get { return securityCode; }
            set { securityCode = value; }
        }
		
        public PinCodes PinTries
        {
            get { return pinTries; }
            set { pinTries = value; }
        }
		
		public bool SecurityCodeFailed
        {
            get { return securityCodeFailed; }
            set { securityCodeFailed = value; }
        }
		
		public bool SupportPin2
        {
            get { return supportPin2; }
            set { supportPin2 = value; }
        }
		
		public bool OutphoneSupported
        {
            get { return outphoneSupported; }
            set { outphoneSupported = value; }
        }
		
		/// <summary>
		/// The API accessors from here on return null, unless a subclass overrides them or assigns
		/// the backing field that some of them read.
		/// </summary>
		public virtual ContactApiBase ContactApi
        {
            get { return null; }
        }
		
		public virtual DriveSwitching.ITelephony DialApi
        {
            get { return null; }
        }
		
		public virtual SmsApiBase SmsApi
        {
            get { return null; }
        }
		
		public virtual Devices.ISmsService TextoApi
        {
            get { return null; }
        }
		
		public virtual CiscoVpn.IPhotoStorage PhotoApi
        {
            get { return null; }
        }
		
		public virtual IPhonebookStore PhoneVCardApi
        {
            get { return phoneVCardApi; }
        }
		
		public virtual IPhonebookStore SimVCardApi
        {
            get { return null; }
        }
		
		public virtual IPhonebookStore MmsVCardApi
        {
            get { return null; }
        }
		
		public virtual IEventStore VEventApi
        {
            get { return veventApi; }
        }
		
		public virtual IEventStore VToDoApi
        {
            get { return vtodoApi; }
        }
		
		public virtual IFileSystem FileSystemApi
        {
            get { return null; }
        }
		
		public virtual IPinManager PinApi
		{
			// A new object is returned on each access.
			get { return new NullPinApi(); }
		}
		
		public virtual MmsTransaction MmsSendApi
		{
			get { return null; }
		}
		
		public virtual IMmsStorage MmsStorageApi
		{
			get { return null; }
		}

		public virtual IPhoneModem InfoApi
        {
            get { return null; }
        }
		
		public virtual IHotspotService NetworkApi
        {
            get { return null; }
        }
		
		public virtual IChannelCapabilities MuxApi
        {
            get { return null; }
        }
		
		public virtual DeviceModeSwitcher DeviceModeSwitchingAPI
        {
            get { return deviceModeSwitcher; }
        }
		
		public virtual IDeviceClock DateApi
        {
            get { return null; }
        }
		
		public virtual bool HasRasSupport
        {
            get { return false; }
        }
		
		public virtual bool HasNdisSupport
        {
            get { return false; }
        }
		
		public virtual bool HasDateSupport
        {
            get { return false; }
        }
		
		public virtual bool HasInfoSupport
        {
            get { return false; }
        }

        public virtual bool HasGsmSupport
        {
            get { return true; }
        }

        public virtual bool IsMassStorageDevice
        {
            get { return false; }
        }

		public virtual bool HasAutomaticSwitch
		{
			get { return false; }
		}
		
		public virtual bool SupportWindowsFileExplorer
        {
            get { return false; }
        }
		
		public virtual bool HasDeviceModeSwitchingSupport
        {
            // True only when InitializeChannels kept a switcher.
            get { return ! (deviceModeSwitcher == null); }
        }
		
		public virtual System.DateTime PhoneConnectionDate
	    {
	    	get { return System.DateTime.MinValue; }
	    }
		
		public AtCommandCache ATCommandsCache
        {
            get { return atCommandCache; }
            set { atCommandCache = value; }
        }
		
		public bool InitInFlightMode
        {
            get { return initInFlightMode; }
            set { initInFlightMode = value; }
        }
		
		/// <summary>
		/// Called for closing channels; the feature change notice follows because freeing a port
		/// can change AvailableFeatures.
		/// </summary>
		internal void RemoveChannel(Channel iChannel)
		{
			openedChannelList.Remove(iChannel);
			NotifyFeaturesChanged();
		}
		
		/// <summary>
		/// Fires CapsChanged only on a real change, so repeated removals with no effect on features
		/// stay silent.
		/// </summary>
		protected void NotifyFeaturesChanged()
		{
			if (lastAvailableFeatures != AvailableFeatures)
			{
				lastAvailableFeatures = AvailableFeatures;
				if (capsChanged != null)
				{
					capsChanged(lastAvailableFeatures);
				}
			}
		}
		
		public int ScreenWidth
		{
			get { return screenWidth; }
		}
		
		public int ScreenHeight
		{
			get { return screenHeight; }
		}
		
		public IniFile IniFile
		{
			get { return iniFile; }
		}
		
		/// <summary>
		/// Multiplexing is refused if any usage bit is in the mask: with mask 255, a usage value of
		/// 4 is refused and 256 is allowed.
		/// </summary>
		public bool IsMultiplexAllowed(DeviceCatalog.PortFeatures iUsage)
		{
			return ((iUsage & nonMultiplexInterfaces) == 0);
		}
		
		/// <summary>
		/// These helpers format with String.Format and do nothing until some driver constructor has
		/// set logger.
		/// </summary>
		protected static void LogDebug(string iLog, params object[] args)
		{
			if (logger != null)
			{
				logger.Info(String.Format(iLog, args));
			}
		}
		
		protected static void LogInfo(string iLog, params object[] args)
		{
			if (logger != null)
			{
				logger.Warning(String.Format(iLog, args));
			}
		}
		
		protected static void LogError(string iLog, params object[] args)
		{
			if (logger != null)
			{
				logger.Debug(String.Format(iLog, args));
			}
		}
		
		protected static void LogWarning(string iLog, params object[] args)
		{
			if (logger != null)
			{
				logger.Error(String.Format(iLog, args));
			}
		}
		
		protected static bool ISDEBUG
		{
			// False when no logger exists yet.
			get { return logger == null ? false : logger.Severity == LogLevel2.Debug; }
		}
		
		/// <summary>
		/// Getter names come first, then names that have only a setter, with no duplicates.
		/// </summary>
		public string[] GetAllPropertyNames()
		{
			List<string> iAvailProps = new List<string>();
			iAvailProps.AddRange(propertyGetters.Keys);
			foreach (string one in propertySetters.Keys)
			{
				if (!iAvailProps.Contains(one))
				{
					iAvailProps.Add(one);
				}
			}
			return iAvailProps.ToArray();
		}
		
        /// <summary>
        /// Registration is first-come: the base constructor runs before a subclass constructor, so
        /// a subclass's registration of IMSI, IMEI or "Cafe?" is ignored.
        /// </summary>
        protected void RegisterGetter(string PropName, ChannelResolver PropertyGet)
        {
            if (!propertyGetters.ContainsKey(PropName))
            {
                propertyGetters.Add(PropName, PropertyGet);
            }
        }

        protected void RegisterSetter(string PropName, SettingChangedHandler PropertySet)
        {
            if (!propertySetters.ContainsKey(PropName))
            {
                propertySetters.Add(PropName, PropertySet);
            }
        }

        public virtual bool HasGetter(string iPropName)
        {
            return propertyGetters.ContainsKey(iPropName);
        }

        public virtual bool HasSetter(string iPropName)
        {
            return propertySetters.ContainsKey(iPropName);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unregistered name; HasGetter checks first.
        /// </summary>
        public virtual object GetProperty(Channel iChannel, string iPropName)
        {
            return propertyGetters[iPropName](iChannel);
        }

        public virtual void SetProperty(Channel iChannel, string iPropName, object iPropValue)
        {
            // Throws KeyNotFoundException for an unregistered name; HasSetter checks first.
            propertySetters[iPropName](iChannel, iPropValue);
        }

        /// <summary>
        /// Reads from the channel's driver rather than from this instance, which is what lets one
        /// static delegate serve all drivers.
        /// </summary>
        private static object GetSimNumber(Channel iChannel)
        {
            return iChannel.Driver.SimNumber;
        }

        private static object GetSerialNumber(Channel iChannel)
        {
            return iChannel.Driver.SerialNumber;
        }

        private object GetPropertyNames(Channel iChannel)
        {
            return GetAllPropertyNames();
        }

		/// <summary>
		/// Receives the new AvailableFeatures value.
		/// </summary>
		public delegate void CapsChangedHandler(DeviceCatalog.PortFeatures iNewCaps);
		
		public delegate void DisconnectedHandler();
	}
}
