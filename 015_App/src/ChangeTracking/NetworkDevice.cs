/*
 * Tracks wired and wireless network interfaces, and the access points seen through them, in three
 * static tables, and announces changes through two static events. RefreshDevices fills the tables:
 * at most once per refresh timeout it asks the default connection manager for the current wired
 * and wireless interfaces, adds new ones keyed by serial number, removes missing ones and records
 * plug dates in DeviceRegistry. While wireless interfaces exist, it scans access points through
 * the first one that returns any. It then compares that scan with the stored table, keyed by
 * BSSID, and raises connected, duplicate, rename and lost events. ForceRefresh clears the
 * throttle, and the Connected... properties return snapshots of the tables.
 */
namespace ChangeTracking
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Threading;

	using Quasato.Connection;

	using App.CallHistory;
	using Connections;
	using Drivers;
	using h;
	using M;
	using Logger = k.Logger;

    /// <summary>
    /// Each instance wraps one NetworkInterfaceInformation and forwards identity queries to it.
    /// Both constructors are protected, so instances come only from this class, as RefreshDevices
    /// does, or from subclasses.
    /// </summary>
    public class NetworkDevice : IDevice
	{
		#region Types

		/// <summary>
		/// Device events use only Connected and Disconnected. Access point events use the Duplicate
		/// variants when another BSSID carries the same SSID or when an access point appears
		/// renamed.
		/// </summary>
		public enum NetworkEvent
		{
			Connected = 0,
			ConnectedDuplicate = 1,
			Disconnected = 2,
			DisconnectedDuplicate = 3,
		}

		/// <summary>
		/// iPhone is the wireless interface whose scan produced the change, or the first connected
		/// wireless interface when every stored access point is dropped.
		/// </summary>
		public delegate void NetworkDiscoveredHandler(NetworkEvent iEvent, NetworkDevice iPhone, AccessPointInformation network);

		public delegate void NetworkDeviceDiscoveredHandler(NetworkEvent iEvent, NetworkDevice iPhone);

		#endregion

        #region Constructors

        protected NetworkDevice()
        {
        }

        protected NetworkDevice(NetworkInterfaceInformation device)
        {
            this.device = device;
        }

		#endregion

		#region Public Properties

        protected NetworkInterfaceInformation device;
        [ReadOnly(true)]
        public NetworkInterfaceInformation Device
        {
            get { return device; }
        }

		/// <summary>
		/// Both events are static, so every instance shares one handler list, and they are raised
		/// synchronously on the thread that calls RefreshDevices.
		/// </summary>
		public static event NetworkDeviceDiscoveredHandler OnNetworkDeviceDiscover;
		public static event NetworkDiscoveredHandler OnNetworkDiscover;
		
		/// <summary>
		/// Copies the values while holding SyncRoot, because enumerating a synchronized Hashtable
		/// takes no lock by itself. The array is a snapshot in unspecified order, and an empty
		/// table gives an empty array.
		/// </summary>
		[ReadOnly(true)]
		public static NetworkDevice[] ConnectedWirelessDevices
		{
			get
			{
				ArrayList oPhones = new ArrayList();
				lock (wirelessDevices.SyncRoot)
				{
					foreach (NetworkDevice pTmp in wirelessDevices.Values)
					{
						oPhones.Add(pTmp);
					}
				}

				return (NetworkDevice[])oPhones.ToArray(typeof(NetworkDevice));
			}
		}

		/// <summary>
		/// Same snapshot pattern over the wired table.
		/// </summary>
		[ReadOnly(true)]
		public static NetworkDevice[] ConnectedWiredDevices
		{
			get
			{
				ArrayList oPhones = new ArrayList();
				lock (wiredDevices.SyncRoot)
				{
					foreach (NetworkDevice pTmp in wiredDevices.Values)
					{
						oPhones.Add(pTmp);
					}
				}

				return (NetworkDevice[])oPhones.ToArray(typeof(NetworkDevice));
			}
		}

		/// <summary>
		/// Same snapshot pattern over the access point table, whose keys are BSSIDs.
		/// </summary>
		[ReadOnly(true)]
		public static AccessPointInformation[] AccessPointsInTheAir
		{
			get
			{
				ArrayList oPhones = new ArrayList();
				lock (accessPoints.SyncRoot)
				{
					foreach (AccessPointInformation pTmp in accessPoints.Values)
					{
						oPhones.Add(pTmp);
					}
				}

				return (AccessPointInformation[])oPhones.ToArray(typeof(AccessPointInformation));
			}
		}

        [ReadOnly(true)]
        public bool IsConnected
        {
            // Connected only when the interface reports exactly the INTERFACE_Connected status,
            // compared as a short.
            get { return device.IsNetworkInterfaceActive() == (short)InterfaceStatus.INTERFACE_Connected; }
        }
		
		[ReadOnly(true)]
		public string Manufacturer 
		{ 
			get { return device.GetManufacturer(); } 
		}

        [ReadOnly(true)]
        public string Model
        {
            get { return device.GetProductName(); }
        }

        [ReadOnly(true)]
        public string SerialNumber
        {
            get { return device.GetSerialNumber(); }
        }

        public string Name
        {
            get
			{
    			return device.GetFriendlyName();
			}
			set
			{
			}
        }

		/// <summary>
		/// Seconds between real refreshes. A new value takes effect at the next throttle check in
		/// RefreshDevices.
		/// </summary>
		public static int SetRefreshTimeout
		{
			set { refreshTimeoutSeconds = value; }
			get { return refreshTimeoutSeconds; }
		}

		/// <summary>
		/// Network interfaces offer neither call management nor photo backup, so both capabilities
		/// are fixed at false.
		/// </summary>
		[ReadOnly(true)]
		public bool CanManageCalls
		{
			get { return false; }
		}

		public bool CanBackupPhotos
		{
			get { return false; }
		}

		public SessionHandler.TransportKind TransportType
		{
			get
			{
				// Wireless interfaces report NetworkWireless and wired ones NetworkWired.
				if (device.IsWireless())
				{
					return SessionHandler.TransportKind.NetworkWireless;
				}
				
				return SessionHandler.TransportKind.NetworkWired;
			}
		}
		
		#endregion

		#region Protected Variables
		/// <summary>
		/// The wired and wireless tables map serial number strings to NetworkDevice values, and the
		/// access point table maps BSSID strings to AccessPointInformation values. All three are
		/// read and changed by static code only.
		/// </summary>
		protected static Hashtable wiredDevices = Hashtable.Synchronized(new Hashtable());
		protected static Hashtable wirelessDevices = Hashtable.Synchronized(new Hashtable());
		protected static Hashtable accessPoints = Hashtable.Synchronized(new Hashtable());

		/// <summary>
		/// Declared before lastRefreshTicks because static initializers run in textual order, and
		/// the subtraction below needs 45, not 0.
		/// </summary>
		protected static int refreshTimeoutSeconds= 45;
		/// <summary>
		/// Starts one full timeout in the past so that the first RefreshDevices call passes its
		/// check: 10,000,000 ticks per second times 45 puts it 450,000,000 ticks back.
		/// </summary>
		protected static long lastRefreshTicks = DateTime.Now.Ticks - (10000000L * refreshTimeoutSeconds);
		#endregion

		#region Public methods
		public void Connect()
        {
        }

		public void Disconnect()
        {
        }

        /// <summary>
        /// Matches on the friendly name, not the serial number, over a snapshot. A null or empty
        /// name returns null, and when several devices share a name, whichever the snapshot yields
        /// first wins.
        /// </summary>
        public static NetworkDevice FindWirelessDevice(string deviceName)
        {
            if (string.IsNullOrEmpty(deviceName))
            {
                return null;
            }

            foreach (NetworkDevice phone in ConnectedWirelessDevices)
            {
                if (phone.Name == deviceName)
                {
                    return phone;
                }
            }

            return null;
        }

		/// <summary>
		/// Zero ticks makes the throttle test true on the next RefreshDevices call. No refresh
		/// happens here, and the result is always true.
		/// </summary>
		public static bool ForceRefresh()
		{
			Logger.Print("NetworkPhone.ForceRefresh.");
			lastRefreshTicks = 0;
			return true;
		}
		
		/// <summary>
		/// Returns false only when there is no default connection manager. A call skipped by the
		/// throttle still returns true, so the result does not tell whether anything changed.
		/// </summary>
		public static bool RefreshDevices()
		{
			if (ConnectionManagerHolder.GetDefaultConnectionManager() == null)
			{
				Logger.Print("NetworkPhone.Refresh: Invalid argument.");
				return false;
			}

			// Work runs only after more than refreshTimeoutSeconds have passed: with 45 seconds
			// and the last refresh at tick T, calls before T + 450,000,000 ticks do nothing and
			// return true.
			if (lastRefreshTicks + (10000000L * refreshTimeoutSeconds) < DateTime.Now.Ticks)
			{
				// The stamp is set before the work, so a refresh that throws still blocks repeats
				// for a full timeout.
				lastRefreshTicks = DateTime.Now.Ticks;

				//Process wired devices
				IDictionary<string, NetworkInterfaceInformation> newDevices = null;

				newDevices = ConnectionManagerHolder.GetDefaultConnectionManager().GetWiredDevices();
				if (newDevices != null)
				{
					foreach (string sDevice in newDevices.Keys)
					{
						NetworkInterfaceInformation pDevice = newDevices[sDevice];
						// A wired interface is added only if its serial number is new and LAN
						// support is enabled. With LAN support off nothing is added, but stored
						// entries are still removed below when missing.
						if (pDevice != null && !wiredDevices.ContainsKey(pDevice.GetSerialNumber()) && ProductSettings.SupportLANDevice)
						{
							Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: LAN supported, add new device {0} - {1}.", pDevice.GetFriendlyName(), pDevice.GetSerialNumber()));
							NetworkDevice oPhone = new NetworkDevice(pDevice);
							wiredDevices.Add(pDevice.GetSerialNumber(), oPhone);

							// The plug date is recorded before listeners hear about the new
							// device.
							DeviceRegistry.UpdatePhoneLastPlugDateForPhone(pDevice.GetFriendlyName(), pDevice.GetProductName(), pDevice.GetSerialNumber());

							if (OnNetworkDeviceDiscover != null)
							{
								// New wired devices are announced with the Connected event.
								OnNetworkDeviceDiscover(NetworkEvent.Connected, oPhone);
							}
						}
					}

					// Removing from a Hashtable invalidates its enumerator, so enumeration
					// restarts from the beginning after each removal. Entries already kept are
					// revisited and pass the check again.
					IDictionaryEnumerator oEnum = wiredDevices.GetEnumerator();
					while (oEnum.MoveNext())
					{
						string sSerialNumber = oEnum.Key as string;
						NetworkDevice pPhone = wiredDevices[sSerialNumber] as NetworkDevice;
						if (pPhone != null)
						{
							// A stored device stays only while the manager's dictionary has a key
							// equal to its serial number.
							if (!newDevices.ContainsKey(pPhone.SerialNumber))
							{
								Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: Remove device {0} - {1}.", pPhone.Name, pPhone.SerialNumber));
								wiredDevices.Remove(pPhone.SerialNumber);
								oEnum = wiredDevices.GetEnumerator();

								DeviceRegistry.RemovePhoneLastPlugDateForPhone(pPhone.SerialNumber);

								if (OnNetworkDeviceDiscover != null)
								{
									OnNetworkDeviceDiscover(NetworkEvent.Disconnected, pPhone);
								}
							}
						}
					}
				}
				else
				{
					// A null wired list counts as no wired interfaces: each stored one is removed,
					// its plug date cleared and Disconnected raised.
					if (wiredDevices.Count > 0)
					{
						IDictionaryEnumerator oEnum = wiredDevices.GetEnumerator();
						while (oEnum.MoveNext())
						{
							string sSerialNumber = oEnum.Key as string;
							NetworkDevice pPhone = wiredDevices[sSerialNumber] as NetworkDevice;
							if (pPhone != null)
							{
								Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: Remove device {0} - {1}.", pPhone.Name, pPhone.SerialNumber));
								wiredDevices.Remove(pPhone.SerialNumber);
								oEnum = wiredDevices.GetEnumerator();

								DeviceRegistry.RemovePhoneLastPlugDateForPhone(pPhone.SerialNumber);

								if (OnNetworkDeviceDiscover != null)
								{
									OnNetworkDeviceDiscover(NetworkEvent.Disconnected, pPhone);
								}
							}
						}
					}
				}

				//Process wireless devices
				IDictionary<string, NetworkInterfaceInformation> wifiDevices = null;

				wifiDevices = ConnectionManagerHolder.GetDefaultConnectionManager().GetWirelessDevices();
				Logger.GetInstance().Verbose(
						string.Format("NetworkPhone.Refresh: wifiDevices count:{0} - s_WirelessDevices:{1}.", wifiDevices != null ? wifiDevices.Count.ToString() : "(null)", wirelessDevices.Count));

                if (wifiDevices != null)
				{
					foreach (string sDevice in wifiDevices.Keys)
					{
						NetworkInterfaceInformation pDevice = wifiDevices[sDevice];
						// Unlike the wired case, wireless interfaces are added without checking
						// any product setting.
						if (pDevice != null && !wirelessDevices.ContainsKey(pDevice.GetSerialNumber()))
						{
							Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: Add new device {0} - {1}.", pDevice.GetFriendlyName(), pDevice.GetSerialNumber()));
							NetworkDevice oPhone = new NetworkDevice(pDevice);
							wirelessDevices.Add(pDevice.GetSerialNumber(), oPhone);

							DeviceRegistry.UpdatePhoneLastPlugDateForPhone(pDevice.GetFriendlyName(), pDevice.GetProductName(), pDevice.GetSerialNumber());

							if (OnNetworkDeviceDiscover != null)
							{
								OnNetworkDeviceDiscover(NetworkEvent.Connected, oPhone);
							}
						}
					}

					IDictionaryEnumerator oEnum = wirelessDevices.GetEnumerator();
					while (oEnum.MoveNext())
					{
						string sSerialNumber = oEnum.Key as string;
						NetworkDevice pPhone = wirelessDevices[sSerialNumber] as NetworkDevice;
						if (pPhone != null)
						{
							if (!wifiDevices.ContainsKey(pPhone.SerialNumber))
							{
								Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: Remove device {0} - {1}", pPhone.Name, pPhone.SerialNumber));
								wirelessDevices.Remove(pPhone.SerialNumber);
								oEnum = wirelessDevices.GetEnumerator();

								DeviceRegistry.RemovePhoneLastPlugDateForPhone(pPhone.SerialNumber);

								if (OnNetworkDeviceDiscover != null)
								{
									OnNetworkDeviceDiscover(NetworkEvent.Disconnected, pPhone);
								}
							}
						}
					}

					// Access point scanning runs only while at least one wireless interface
					// remains after the updates above.
					if (wirelessDevices.Count > 0)
					{

						IList<AccessPointInformation> listOfAP = null;
						try
						{
							NetworkDevice pPhone = null;
							// Tries each wireless interface by name, in snapshot order, and keeps
							// the first that returns a non-empty list. That list is the scan used
							// below, and that device is passed to every access point event.
							foreach(NetworkDevice network in ConnectedWirelessDevices) { 
								listOfAP = ConnectionManagerHolder.GetDefaultConnectionManager().DiscoverAccessPoints(network.Name);
								Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: listOfAP:{0}", listOfAP != null ? listOfAP.Count.ToString() : "(null)"));
								if (listOfAP != null && listOfAP.Count > 0)
								{
									pPhone = network;
									break;
								}
							}

							Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: wifiDevice:{0}", pPhone != null ? pPhone.Name : "(null)"));
							if (pPhone != null)
							{
								// The clone is a snapshot of the table before this scan.
								// accessPoints changes below, while the duplicate and rename
								// checks read only the snapshot.
								Hashtable oAPAux = (Hashtable)accessPoints.Clone();
								if (Logger.IsVerbose())
								{
									Logger.GetInstance().Detail("NetworkPhone.Refresh: List from s_AccessPoints:");
								}
                                foreach (var pTmp2 in oAPAux.Values)
								{
									if (Logger.IsVerbose())
									{
										Logger.GetInstance().Detail(
											string.Format("\tNetworkPhone.Refresh: {0} - {1} - priv:{2} - hidden:{3}.",
											((AccessPointInformation)pTmp2).GetBSSID(), ((AccessPointInformation)pTmp2).GetSSID(), ((AccessPointInformation)pTmp2).GetPrivacy(), ((AccessPointInformation)pTmp2).GetHidden()));
									}
								}

								// When nothing was known before the scan, each newly added access
								// point also goes into the snapshot. A second BSSID with the same
								// SSID later in the same scan then raises ConnectedDuplicate
								// instead of Connected.
								bool btFirstTime = oAPAux.Count == 0;

								foreach (AccessPointInformation pDevice in listOfAP)
								{
									// Entries with an empty SSID or BSSID, or WPA-protected ones
									// while WPA support is off, are logged and skipped here.
									if (string.IsNullOrEmpty(pDevice.GetSSID()))
									{
										Logger.GetInstance().Warning(string.Format("NetworkPhone.Refresh: Ssid is null or empty for {0}.", pDevice.GetBSSID()));
									}
									else if (string.IsNullOrEmpty(pDevice.GetBSSID()))
									{
										Logger.GetInstance().Warning("NetworkPhone.Refresh: Bssid is null or empty.");
									}
									else if (!ProductSettings.WpaSupport && pDevice.GetPrivacy() && pDevice.GetEncryption().ToLower().LastIndexOf("wpa") != -1)
									{
										Logger.GetInstance().Warning(string.Format("NetworkPhone.Refresh: Wpa not set for {0}, skip it.", pDevice.GetSSID()));
									}
									else if (!accessPoints.ContainsKey(pDevice.GetBSSID()))
									{
										Logger.GetInstance().Verbose(
											string.Format("NetworkPhone.Refresh: Add new AP {0} - {1} - priv:{2} - hidden:{3}.",
											pDevice.GetBSSID(), pDevice.GetSSID(), pDevice.GetPrivacy(), pDevice.GetHidden()));
										AccessPointInformation pTmp2 = new AccessPointInformation(pDevice);
										accessPoints.Add(pDevice.GetBSSID(), pTmp2);

										if (OnNetworkDiscover != null)
										{
											bool bSsidAlreadyExist = false;
											foreach (AccessPointInformation pAP in oAPAux.Values)
											{
												// The same SSID under another BSSID, known before
												// this scan or added to the copy during it, makes
												// this access point a duplicate.
												if (pAP.GetSSID() == pDevice.GetSSID() && pAP.GetBSSID() != pDevice.GetBSSID())
												{
													bSsidAlreadyExist = true;
												}
											}
											OnNetworkDiscover(bSsidAlreadyExist == false ? NetworkEvent.Connected : NetworkEvent.ConnectedDuplicate, pPhone, pDevice);
										}

										if (btFirstTime)
										{
											if (Logger.IsVerbose())
											{
												Logger.GetInstance().Detail(string.Format("NetworkPhone.Refresh: First time, add:{0}/{1}.", pDevice.GetBSSID(), pDevice.GetSSID()));
											}
											oAPAux.Add(pDevice.GetBSSID(), pDevice);
										}
									}
									else
									{
										if (Logger.IsVerbose())
										{
											Logger.GetInstance().Detail(
												string.Format("NetworkPhone.Refresh: Already exist: AP {0} - {1} - priv:{2} - hidden:{3} - {4}.",
												pDevice.GetBSSID(), pDevice.GetSSID(), pDevice.GetPrivacy(), pDevice.GetHidden(), oAPAux.Contains(pDevice.GetSSID())));
										}
										// A known BSSID is looked up in the snapshot and its SSID
										// compared with the scanned one. An unchanged SSID raises
										// nothing.
										AccessPointInformation pTmp = (AccessPointInformation)oAPAux[pDevice.GetBSSID()];
										if (pTmp.GetSSID() != pDevice.GetSSID())
										{
											if (Logger.IsVerbose())
											{
												Logger.GetInstance().Detail(string.Format("NetworkPhone.Refresh: Ssids are differents: {0} - {1}.", pDevice.GetBSSID(), pTmp.GetBSSID()));
											}

											// The stored entry is replaced by the scanned object
											// itself, not wrapped in a new AccessPointInformation
											// as on first addition.
											accessPoints[pDevice.GetBSSID()] = pDevice;

											// Try to see if it is a duplicate (AP has been renamaed)
											pTmp = null;
											foreach (AccessPointInformation pTmp3 in oAPAux.Values)
											{
												if (pTmp3.GetSSID() == pDevice.GetSSID() && pTmp3.GetBSSID() != pDevice.GetBSSID())
												{
													if (Logger.IsVerbose())
													{
														Logger.GetInstance().Detail(
															string.Format("NetworkPhone.Refresh: Found duplicate: AP {0} - {1} - priv:{2} - hidden:{3}.",
															pTmp3.GetBSSID(), pTmp3.GetSSID(), pTmp3.GetPrivacy(), pTmp3.GetHidden()));
													}
													pTmp = pTmp3;
													break;
												}
											}

											// If no other BSSID in the snapshot carries the new
											// SSID, pTmp stays null and the rename raises no
											// event; only the stored entry changes.
											if (pTmp != null)
											{
												// The same security mode as the other BSSID
												// carrying the new SSID means a rename; another
												// one makes it a new access point.
												if (pTmp.GetEncryption() == pDevice.GetEncryption())
												{
													if (Logger.IsVerbose())
													{
														Logger.GetInstance().Detail("NetworkPhone.Refresh: Just renamed, do not raise a Disconnect event.");
													}
													if (OnNetworkDiscover != null)
													{
														// The old snapshot entry is reported as
														// DisconnectedDuplicate and, after a 500 ms sleep on
														// the refreshing thread, the scanned one as
														// ConnectedDuplicate.
														OnNetworkDiscover(NetworkEvent.DisconnectedDuplicate, pPhone, (AccessPointInformation)oAPAux[pDevice.GetBSSID()]);
														Thread.Sleep(500);
														OnNetworkDiscover(NetworkEvent.ConnectedDuplicate, pPhone, pDevice);
													}
												}
												else
												{
													if (Logger.IsVerbose())
													{
														Logger.GetInstance().Detail("NetworkPhone.Refresh: Securituy changed, it is a new AP.");
													}
													if (OnNetworkDiscover != null)
													{
														OnNetworkDiscover(NetworkEvent.Connected, pPhone, pDevice);
													}
													if (btFirstTime)
													{
														if (Logger.IsVerbose())
														{
															Logger.GetInstance().Detail(string.Format("NetworkPhone.Refresh: First time, add:{0}/{1}.", pDevice.GetBSSID(), pDevice.GetSSID()));
														}
														oAPAux.Add(pDevice.GetBSSID(), pDevice);
													}
												}
											}

										}
									}
								}

								// Process list of APs lost
								if (Logger.IsVerbose())
								{
									Logger.GetInstance().Detail("NetworkPhone.Refresh: Remove APs lost.");
								}
								// Each stored access point whose BSSID is absent from the scan is
								// removed. For example, stored BSSID 1 with SSID x and a scan
								// listing only BSSID 2 with SSID x gives DisconnectedDuplicate; a
								// scan with no x at all gives Disconnected.
								oEnum = accessPoints.GetEnumerator();
								while (oEnum.MoveNext())
								{
									string sSSID = oEnum.Key as string;
									AccessPointInformation pAP = accessPoints[sSSID] as AccessPointInformation;

									Logger.GetInstance().Verbose(
										string.Format("NetworkPhone.Refresh: Process {0} - {1} - priv:{2} - hidden:{3}.",
										pAP.GetBSSID(), pAP.GetSSID(), pAP.GetPrivacy(), pAP.GetHidden()));
									if (pAP != null)
									{
										bool bFound = false;
										bool bDuplicated = false;
										foreach (AccessPointInformation info in listOfAP)
										{
											// bDuplicated counts only entries seen before the
											// BSSID match. That is enough, because the flag is
											// used only when no match is found, and then the whole
											// list has been checked.
											if (!bDuplicated && info.GetSSID() == pAP.GetSSID() && info.GetBSSID() != pAP.GetBSSID())
											{
												Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: Process {0} is duplicated.", pAP.GetBSSID()));
												bDuplicated = true;
											}

											if (info.GetBSSID() == pAP.GetBSSID())
											{
												Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: Process {0} is found.", pAP.GetBSSID()));
												bFound = true;
												break;
											}
										}

										if (!bFound)
										{
											Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: Remove AP {0} - {1} - {2}.", pAP.GetBSSID(), pAP.GetSSID(), bDuplicated));
											accessPoints.Remove(pAP.GetBSSID());
											oEnum = accessPoints.GetEnumerator();
											if (OnNetworkDiscover != null)
											{
												OnNetworkDiscover(bDuplicated == false ? NetworkEvent.Disconnected : NetworkEvent.DisconnectedDuplicate, pPhone, pAP);
											}
										}
									}
								}

							}
							else if (accessPoints.Count > 0)
							{
								// No wireless interface returned access points, so all stored ones
								// are dropped with Disconnected, credited to the first connected
								// wireless interface. The enumerator restarts after every step
								// because each step removes an entry.
								pPhone = ConnectedWirelessDevices[0];
								oEnum = accessPoints.GetEnumerator();
								while (oEnum.MoveNext())
								{
									string sSSID = oEnum.Key as string;
									AccessPointInformation pAP = accessPoints[sSSID] as AccessPointInformation;

									Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: Process {0} - {1} - priv:{2} - hidden:{3}.", pAP.GetBSSID(), pAP.GetSSID(), pAP.GetPrivacy(), pAP.GetHidden()));
									if (pAP != null)
									{
										Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: Remove AP {0} - {1}.", pAP.GetBSSID(), pAP.GetSSID()));
										accessPoints.Remove(pAP.GetBSSID());

										if (OnNetworkDiscover != null)
										{
											OnNetworkDiscover(NetworkEvent.Disconnected, pPhone, pAP);
										}
									}
									oEnum = accessPoints.GetEnumerator();
								}
							}

						}
						catch (Exception e)
						{
							Logger.Print("{0} {1}", e.Message, e.StackTrace);
						}
					}
				}
				else
				{
					// A null wireless list removes each stored wireless interface, clears its plug
					// date and raises Disconnected. The access point table is not touched here.
					if (wirelessDevices.Count > 0)
					{
						IDictionaryEnumerator oEnum = wirelessDevices.GetEnumerator();
						while (oEnum.MoveNext())
						{
							string sSerialNumber = oEnum.Key as string;
							NetworkDevice pPhone = wirelessDevices[sSerialNumber] as NetworkDevice;
							if (pPhone != null)
							{
								if (wirelessDevices.ContainsKey(pPhone.SerialNumber))
								{
									Logger.GetInstance().Verbose(string.Format("NetworkPhone.Refresh: Remove device {0} - {1}.", pPhone.Name, pPhone.SerialNumber));
									wirelessDevices.Remove(pPhone.SerialNumber);

									DeviceRegistry.RemovePhoneLastPlugDateForPhone(pPhone.SerialNumber);

									oEnum = wirelessDevices.GetEnumerator();
									if (OnNetworkDeviceDiscover != null)
									{
										OnNetworkDeviceDiscover(NetworkEvent.Disconnected, pPhone);
									}
								}
							}
						}
					}
				}
			}

			return true;
		}
		#endregion
    }
    
}
