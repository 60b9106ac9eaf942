/*
 * Chooses a channel class for each port transport, then opens an OBEX session during channel setup
 * to supply device identity, contacts and a file store. For AT channels the AT setup runs first,
 * and OBEX is tried only when the port reports OBEX capability; other channels go straight to
 * OBEX. For contacts, IrMC is tried first, then a SyncML session that can also fill empty
 * calendar, task and message APIs. If reading device info fails, the session is discarded.
 */
using System;
using App.Configuration;
using App.Connectivity;
using App.Contacts;
using App.Contacts2;
using App.Core;
using App.Device;
using App.Modem;
using App.Storage;
using AutoClickHazardousDevice;
using CiscoVpn;
using CountedFields;
using Devices;
using DriveSwitching;
using SmartConnect;

namespace App.Obex2 {
	public class ObexDriver : AtDriver {
		protected SyncObex ObexSession = null;
		protected IMmsStorage MmsStore = null;
		protected IPhotoStorage PhotoStore = null;
		protected IFileSystem FileStore = null;

		/// <summary>
		/// Passes null as the INI file and sets up the channels before returning the driver.
		/// </summary>
		public static PhoneDriver CreateObexDriver() {
			ObexDriver output = new ObexDriver(null);
			output.InitializeChannels();
			return output;
		}

        protected ObexDriver(IniFile iDrvFile) : base(iDrvFile) {}

		protected override Channel CreateChannel(DeviceCatalog.Port iPortInfo) {
			if(iPortInfo.Transport == DeviceCatalog.TransportKind.Raw)
				return new RawPort(this, iPortInfo);
			if(iPortInfo.Transport == DeviceCatalog.TransportKind.BTSocket)
				return new BluetoothChannel(this, iPortInfo);
			return base.CreateChannel(iPortInfo);
		}

		/// <summary>
		/// A Bluetooth socket gets an OBEX channel when file usage is requested, and a SyncML
		/// channel otherwise. Any other transport falls back to the one-argument overload.
		/// </summary>
		protected override Channel CreateChannel(DeviceCatalog.Port iPortInfo, DeviceCatalog.PortFeatures iUsage) {
			if(iPortInfo.Transport == DeviceCatalog.TransportKind.Raw)
				return new RawPort(this, iPortInfo);
			if(iPortInfo.Transport == DeviceCatalog.TransportKind.BTSocket) {
				if((iUsage & DeviceCatalog.PortFeatures.Files) == DeviceCatalog.PortFeatures.Files)
					return new BluetoothChannel(this, iPortInfo);
				return new BluetoothSyncMlChannel(this, iPortInfo);
			}
			return CreateChannel(iPortInfo);
		}


		protected override void InitChannel(Channel iChannel) {
			if(iChannel is AtChannel) {
				base.InitChannel(iChannel);
				// An AT port without OBEX capability stops here, after the AT setup, and leaves
				// ObexSession unchanged.
				if((iChannel.PortInfo.Caps & DeviceCatalog.PortCapabilities.Obex) == 0)
					return;
			}
			ObexSession = new SyncObex(this);
			// By default absolute paths are off and parent-level paths are on, unless the main
			// section says otherwise.
			ObexSession.AbsPathSupport = iniFile.MainSection.GetValueBool("OBEX_ABSOLUTE_PATH_SUPPORT",false);
			ObexSession.ParentLevelPathSupport = iniFile.MainSection.GetValueBool("OBEX_PARENT_LEVEL_PATH_SUPPORT",true);
			if(ObexSession.ReadDeviceInfo(iChannel,iniFile.MainSection)) {
				// Manufacturer and model are replaced only by non-empty OBEX values, so an empty
				// field keeps the earlier value.
				if(iniFile.MainSection.GetValueBool("GET_MODEL_FROM_OBEX",true)) {
					if(!String.IsNullOrEmpty(ObexSession.Manufacturer))
						manufacturer = ObexSession.Manufacturer;
					if(!String.IsNullOrEmpty(ObexSession.Model))
						model = ObexSession.Model;
				}

				if((iChannel.Features & DeviceCatalog.PortFeatures.VCards) != 0) {
					// Try to specify connector that uses IMRC protocol.
					if(phoneVCardApi == null && (iChannel.Features & DeviceCatalog.PortFeatures.IMRC) != 0) {
						phoneVCardApi = new IrmcPhonebook(ObexSession,iniFile.MainSection);
						if(!phoneVCardApi.Initialize(iChannel))
							phoneVCardApi = null;
					}

					// Runs only when IrMC was not available or failed. SyncML fills only the APIs
					// that are still null, and text messages only when the port supports
					// VMessages.
					if(phoneVCardApi == null && (iChannel.Features & DeviceCatalog.PortFeatures.SyncML) != 0 && SyncMlDriver.Supported) {
						if(Log.IsDebug)
							Log.LogDebug("INITDRIVER: SyncMLConnector init");
						try {
							syncMlConnector = new SyncMlDriver();
							if(syncMlConnector.StartSession(this,iChannel)) {
								if(phoneVCardApi == null)
									phoneVCardApi = syncMlConnector.VCardApi;
								if(veventApi == null)
									veventApi = syncMlConnector.VEventApi;
								if(vtodoApi == null)
									vtodoApi = syncMlConnector.VTodoApi;
								if(textoApi == null && (iChannel.Features & DeviceCatalog.PortFeatures.VMessages) != 0)
									textoApi = syncMlConnector.VSMSApi;
							}
							else
								syncMlConnector = null;
						}
						catch {
							syncMlConnector = null;
						}
						if(syncMlConnector == null && Log.IsDebug)
							Log.LogDebug("INITDRIVER: SyncMLConnector Failed");
					}
				}

				// A store that is already mounted is kept. If mounting fails or throws, FileStore
				// is left null, so FileSystemApi returns null.
				if(FileStore == null && iniFile.MainSection.GetValueBool("OBEX_HAS_FILES",true)) {
					try {
						FileStore = new ObexFileSystem(this,ObexSession,iniFile.MainSection);
						if(!FileStore.Mount(iChannel))
							FileStore = null;
					} catch {
						FileStore = null;
					}
				}
			}
			else
				ObexSession = null;
		}

		/// <summary>
		/// Nothing in this class assigns MmsStore or PhotoStore, so these properties return null
		/// unless a subclass sets them.
		/// </summary>
		public override IMmsStorage MmsStorageApi {
			get { return MmsStore; }
		}

		public override IPhotoStorage PhotoApi {
			get { return PhotoStore; }
		}

		public override IFileSystem FileSystemApi {
			get { return FileStore; }
		}

		public SyncObex SyncObex {
			get { return ObexSession; }
		}
	}
}
