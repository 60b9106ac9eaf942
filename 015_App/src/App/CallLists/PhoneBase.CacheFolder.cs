using System;
using System.Collections.Generic;
using System.IO;

using App.CallHistory;
using App.Printing;
using App.Sims;
using j;
using k;

namespace App.CallLists
{
	public abstract partial class PhoneBase
	{
		/// <summary>
		/// Name of the file of the phone's preferences in its cache folder.
		/// </summary>
		protected const string PhoneInfoFileName = "phoneinfo.prf";

		/// <summary>
		/// Cache of the AT command answers of the phone; it answers from its entries only once
		/// its ManageCommandsCache is set.
		/// </summary>
		protected App.Configuration.AtCommandCache ActivityCache;

		protected PhoneBase()
		{
			SyncLock = new object();
			SimAlertLock = new object();
			SimsBySlot = new Dictionary<string, ISimCard>();
			PreferenceStore = new PhonePreferences();
			CurrentStatus = DeviceStatus.Disconnected;
			NetworkTypeValue = m.NetworkTypeKind.Unknown;
			SecurityStatusValue = P.SecurityStatusCode.None;
			ManufacturerName = "";
			ModelName = "";
			DeviceManufacturer = "";
			DeviceModel = "";
			Serial = "";
			DisplayName = "";
			VoiceMail = "";
			DeviceMemoryClassText = "PERIPHERAL";
			MemoryClass = DeviceKind.Peripheral;
			ActivityCache = new App.Configuration.AtCommandCache();
		}

		/// <summary>
		/// Reads what SavePhoneInfo wrote in the cache folder, so that a phone seen before is
		/// listed, with its name and abilities, while it is away. False when the folder holds no
		/// readable phone information. In diagnostic mode every value read is logged.
		/// </summary>
		protected bool InitFromCacheFolder(string iCacheFolder, bool iDiagnostic)
		{
			string file = Path.Combine(iCacheFolder, PhoneInfoFileName);
			if (!File.Exists(file))
			{
				return false;
			}
			using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				if (!PreferenceStore.Load(stream))
				{
					return false;
				}
			}
			int version;
			if (!PreferenceStore.TryGetValue("Version", out version) || version != ProtocolVersion)
			{
				return false;
			}
			FileVersion = version;
			Serial = ReadString("SerialNumber");
			if (String.IsNullOrEmpty(Serial) || Path.GetFileName(iCacheFolder) != Serial)
			{
				return false;
			}
			ManufacturerName = ReadString("Manufacturer");
			ModelName = ReadString("Model");
			DeviceManufacturer = ReadString("DeviceManufacturer");
			DeviceModel = ReadString("DeviceModel");
			DisplayName = ReadString("Name");
			VoiceMail = ReadString("VoiceMailNumber");
			DeviceMemoryClassText = ReadString("DeviceMemoryClass");
			MemoryClass = ParseMemoryClass(DeviceMemoryClassText);
			PinManagementFlag = ReadBool("HasPinManagement");
			PhoneContactsFlag = ReadBool("HasPhoneContacts");
			PhoneVCardsFlag = ReadBool("HasPhoneVCards");
			FileSystemFlag = ReadBool("HasFileSystem");
			SmsSupportFlag = ReadBool("HasSmsSupport");
			TextoSupportFlag = ReadBool("HasTextoSupport");
			PreferenceStore.TryGetValue("MaxSMSChar", out MaxSmsChars);
			MmsStorageFlag = ReadBool("HasMmsStorage");
			CanSendMmsFlag = ReadBool("CanSendMms");
			EventsFlag = ReadBool("HasEvents");
			ToDosFlag = ReadBool("HasToDos");
			ModeSwitchingFlag = ReadBool("HasDeviceModeSwitchingSupport");
			MassStorageFlag = ReadBool("IsMassStorageDevice");
			CanManageCallsFlag = ReadBool("CanManageCalls");
			IncomingCallsFlag = ReadBool("HasIncomingCalls");
			CallsHistoryFlag = ReadBool("HasCallsHistory");
			MessageClassFlag = ReadBool("HasMessageClassSupport");
			StoreAndSendFlag = ReadBool("HasMessageStoreAndSendSupport");
			MultiPduFlag = ReadBool("HasMessageStoreAndSendOnMultiPdusSupport");
			DeliveryReportFlag = ReadBool("HasMessageDeliveryReportSupport");
			AlternativeFileSystemFlag = ReadBool("HasAlternativeFileSystem");
			LinkableFlag = ReadBool("Linkable");
			WaitLinkedFlag = ReadBool("WaitForLinkedDevice");
			FlightModeFlag = ReadBool("FlightMode");

			// The SIMs the phone held are taken back from the SIM registry.
			SimsBySlot.Clear();
			int simCount;
			PreferenceStore.TryGetValue("NbSimCards", out simCount);
			for (int i = 0; i < simCount; i++)
			{
				string iccid = ReadString("SimCard_" + i);
				ISimCard sim = String.IsNullOrEmpty(iccid) || SimRegistry.Instance == null ? null : SimRegistry.Instance.FindSim(iccid);
				if (sim != null && !SimsBySlot.ContainsKey(iccid))
				{
					SimsBySlot.Add(iccid, sim);
				}
			}
			string simNumber = ReadString("SimNumber");
			if (!String.IsNullOrEmpty(simNumber))
			{
				SimsBySlot.TryGetValue(simNumber, out ActiveSimCache);
			}
			CurrentStatus = DeviceStatus.Disconnected;
			if (iDiagnostic)
			{
				Logger.Info(string.Format("PhoneBase.InitFromCacheFolder: {0} {1} {2} ({3}) from {4}", ManufacturerName, ModelName, Serial, DisplayName, iCacheFolder));
			}
			return true;
		}

		/// <summary>
		/// Writes what the phone keeps in its cache folder: its information, its contacts and the
		/// index of its messages. The event stores write their cache at each change.
		/// </summary>
		protected void SaveCache(string iCacheFolder)
		{
			if (String.IsNullOrEmpty(Serial))
			{
				return;
			}
			if (!Directory.Exists(iCacheFolder))
			{
				Directory.CreateDirectory(iCacheFolder);
			}
			SavePhoneInfo();
			if (phoneContactsStore != null)
			{
				phoneContactsStore.FlushStore();
			}
			if (messageStore != null)
			{
				messageStore.SaveIndex();
			}
		}

		/// <summary>
		/// Reads the information the driver file gives beyond the phone's abilities: the voice mail
		/// number (VOICE section, VOICEMAIL_NUMBER) unless the user set one.
		/// </summary>
		protected void ExtraInfoRefresh(string iCacheFolder)
		{
			if (CurrentDriver == null)
			{
				return;
			}
			if (String.IsNullOrEmpty(VoiceMail))
			{
				VoiceMail = CurrentDriver.GetSettings().GetNode("VOICE").GetAttribute("VOICEMAIL_NUMBER", "");
			}
		}

		private string ReadString(string iKey)
		{
			string value;
			return PreferenceStore.TryGetValue(iKey, out value) ? value : "";
		}

		/// <summary>
		/// Whether the phone shows the caller's number (a p.LineIdRestrictionValue), as last read
		/// from or written to the phone; kept in the phone's preferences by SavePhoneInfo, -1 when
		/// never known.
		/// </summary>
		public int CallerLineIdRestriction
		{
			get
			{
				int value;
				return PreferenceStore.TryGetValue("CallerLineIdRestriction", out value) ? value : -1;
			}
			set
			{
				PreferenceStore.SetValue("CallerLineIdRestriction", value);
			}
		}

		/// <summary>
		/// True when the phone synchronises straight with the computer, over its SyncML channel.
		/// </summary>
		public bool SupportP2P()
		{
			return HasFeature(M.SessionHandler.ChannelUsageType.SyncML);
		}

		private bool ReadBool(string iKey)
		{
			bool value;
			return PreferenceStore.TryGetValue(iKey, out value) && value;
		}
	}
}
