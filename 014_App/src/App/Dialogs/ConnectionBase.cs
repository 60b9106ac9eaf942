using System;
using System.Windows.Forms;
using App.CallHistory;
using App.CallLists;
using App.Logging;
using ConnectionParameters;
using App.Phonebook;
using ConnectionModel;
using Connections;
using Drivers;
using Quasato.Connection;

namespace App.Dialogs
{
	/// <summary>
	/// The dashboard's session: it connects and disconnects the default connection profile through
	/// the engine's connection manager, follows the manager's state for the dashboard, and
	/// answers for the connected phones. Each OEM branding derives from it (OemEraProvider).
	/// </summary>
	public abstract class ConnectionBase : IPhoneSession
	{
		private IConnectionManager connectionManager;
		private ConnectionProfile currentProfile;
		private global::l.DashboardStatus dashboardStatus = global::l.DashboardStatus.Idle;
		private bool userActionInProgress;
		private bool synchronizing;
		private bool disposed;

		public abstract OemType GetOEM
		{
			get;
		}

		/// <summary>
		/// The dashboard this session drives.
		/// </summary>
		internal DashboardForm Dashboard
		{
			get
			{
				return AppHost.Dashboard;
			}
		}

		public global::l.DashboardStatus DashboardStatus
		{
			get
			{
				return this.dashboardStatus;
			}
		}

		public bool IsWirelessConnection
		{
			get
			{
				return this.currentProfile is ConnectionProfileWirelessLan;
			}
		}

		public bool IsMassStorageDevice
		{
			get
			{
				PhoneBase phone = this.DefaultPhonebookMobile as PhoneBase;
				return phone != null && phone.IsMassStorageDevice;
			}
		}

		public bool IsDirectSyncCompliant
		{
			get
			{
				PhoneBase phone = this.DefaultPhonebookMobile as PhoneBase;
				return phone != null && phone.HasPhoneContacts;
			}
		}

		/// <summary>
		/// The first connected phone; null while none is connected.
		/// </summary>
		public IDevice DefaultPhonebookMobile
		{
			get
			{
				PhoneBase[] phones = PhoneBase.ConnectedPhones;
				return phones.Length > 0 ? phones[0] : null;
			}
		}

		public bool UserActionInProgress
		{
			get
			{
				return this.userActionInProgress;
			}
		}

		/// <summary>
		/// F5 refreshes the phones' information.
		/// </summary>
		public void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5)
			{
				this.Refresh();
				e.Handled = true;
			}
			else if (App.CallHistory.ProductSettings.SecretKeysDiagnostic != 0 && (int)e.KeyData == App.CallHistory.ProductSettings.SecretKeysDiagnostic)
			{
				this.ToggleDiagnostic(sender as Control);
				e.Handled = true;
			}
		}

		/// <summary>
		/// The product's diagnostic keys start the diagnostic mode, and end it: its logs are then
		/// packed into an archive that the user is offered to mail or find.
		/// </summary>
		private void ToggleDiagnostic(Control iWindow)
		{
			global::Diagnostics.DiagnosticManager manager = global::Diagnostics.DiagnosticManagerProvider.GetInstance();
			if (manager == null)
			{
				return;
			}
			if (manager.IsRunning)
			{
				manager.Terminate();
				return;
			}
			if (iWindow != null)
			{
				manager.Handle = iWindow.Handle;
			}
			manager.Launch(null);
		}

		public void HandleConnectRequest(object sender, EventArgs e)
		{
			this.TryConnect();
		}

		public void HandleDisconnectRequest(object sender, EventArgs e)
		{
			this.TryDisconnect();
		}

		/// <summary>
		/// Starts connecting the default connection profile. False while a connection is under way
		/// or up, or when there is no default profile or it cannot be connected now.
		/// </summary>
		public bool TryConnect()
		{
			if (this.connectionManager == null || this.dashboardStatus != global::l.DashboardStatus.Idle)
			{
				return false;
			}
			ConnectionProfile profile = this.connectionManager.DefaultConnectionProfile;
			return this.Connect(profile, this.FindDevice(profile));
		}

		/// <summary>
		/// The device iProfile connects on: for a wireless profile the adapter it names, for a
		/// dial-up one the modem of the current phone, or the first modem whose line is found.
		/// </summary>
		private IDeviceConnection FindDevice(ConnectionProfile iProfile)
		{
			ConnectionProfileWirelessLan wireless = iProfile as ConnectionProfileWirelessLan;
			if (wireless != null)
			{
				NetworkInterfaceInformation adapter = this.connectionManager.GetNetworkInterface(wireless.Device);
				return adapter == null ? null : DeviceInfo.GetOrAdd(adapter.Name, adapter.Model, adapter.SerialNumber);
			}
			PhoneBase phone = this.DefaultPhonebookMobile as PhoneBase;
			ModemDevice modem = phone != null ? ModemDevice.FindDevice(phone.SerialNumber) : null;
			if ((modem == null || modem.TapiLine == null) && ModemDevice.ConnectedDevices.Length > 0)
			{
				modem = ModemDevice.ConnectedDevices[0];
			}
			return modem;
		}

		/// <summary>
		/// Scans with the wireless adapters and connects the access point the user picks: a
		/// secured one once its security is given, and with the hotspot login (WISPr) when the
		/// user asks for it. False when the user cancels or it cannot be connected now.
		/// </summary>
		public bool TryConnectWireless(IWin32Window iOwner)
		{
			if (this.connectionManager == null || this.dashboardStatus != global::l.DashboardStatus.Idle)
			{
				return false;
			}
			AccessPointInformation accessPoint;
			bool wisprLogin;
			using (NetworkSelectionForm2 selection = new NetworkSelectionForm2(this.connectionManager))
			{
				if (selection.ShowDialog(iOwner) != DialogResult.OK || selection.AccessPoint == null)
				{
					return false;
				}
				accessPoint = selection.AccessPoint;
				wisprLogin = selection.WisprLogin;
			}
			ConnectionProfileWirelessLan profile = new ConnectionProfileWirelessLan(accessPoint);
			// Built from the scan (Type): kept in the book while it is connected.
			profile.Type = true;
			if (accessPoint.Privacy)
			{
				using (WirelessSettingsForm security = new WirelessSettingsForm())
				{
					security.Title = accessPoint.Ssid;
					if (security.ShowDialog(iOwner) != DialogResult.OK)
					{
						return false;
					}
					profile.SecurityType = security.SecurityType;
					profile.WepKeyLength = security.WepKeyLength;
					profile.WepKeyToTransmit = security.WepKeyToTransmit;
					profile.WepKey = security.WepKey;
					profile.WpaPskPassPhrase = security.PskPassPhrase;
					profile.WpaProtocol = security.WpaProtocol;
					profile.Identity = security.Identity;
					profile.WifiPassword = security.Password;
					profile.Thumbprint = security.ClientCertificate;
					profile.EapSim = security.SimCode;
					profile.Login = security.WisprLogin;
					profile.Password = security.WisprPassword;
				}
			}
			else
			{
				profile.SecurityType = 0;
			}
			if (wisprLogin)
			{
				using (global::Wispr.WisprCredentialsDialog login = new global::Wispr.WisprCredentialsDialog())
				{
					if (login.ShowDialog(iOwner) != DialogResult.OK)
					{
						return false;
					}
					profile.Login = login.WisprLogin;
					profile.Password = login.WisprPassword;
				}
			}
			NetworkInterfaceInformation adapter = accessPoint.NetworkInterface;
			return this.Connect(profile, DeviceInfo.GetOrAdd(adapter.Name, adapter.Model, adapter.SerialNumber));
		}

		/// <summary>
		/// Starts connecting iProfile on iDevice; false when there is none or it cannot be
		/// connected now. A wireless profile built from the scan joins the book first, so that
		/// the connection manager follows its state, as SmartConnect does.
		/// </summary>
		private bool Connect(ConnectionProfile iProfile, IDeviceConnection iDevice)
		{
			ConnectionProfile profile = iProfile;
			if (profile == null || iDevice == null)
			{
				return false;
			}
			this.userActionInProgress = true;
			try
			{
				this.currentProfile = profile;
				this.dashboardStatus = global::l.DashboardStatus.Connecting;
				ConnectionProfileWirelessLan wireless = profile as ConnectionProfileWirelessLan;
				if (wireless != null && wireless.Type)
				{
					// 010's AddProfile adds the profile to the current book.
					this.connectionManager.AddProfile(profile, iDevice);
				}
				// 010's Connect connects the profile on the device.
				this.connectionManager.Connect(profile, iDevice, true);
			}
			catch (QuasatoConnectionException ex)
			{
				App.Contacts2.Log.LogError("Connect {0}: {1}", profile.Name, ex.Message);
				this.currentProfile = null;
				this.dashboardStatus = global::l.DashboardStatus.Idle;
				return false;
			}
			finally
			{
				this.userActionInProgress = false;
			}
			return true;
		}

		/// <summary>
		/// Disconnects the profile connected or being connected; false when there is none.
		/// </summary>
		public bool TryDisconnect()
		{
			if (this.connectionManager == null || this.currentProfile == null)
			{
				return false;
			}
			this.userActionInProgress = true;
			try
			{
				this.dashboardStatus = global::l.DashboardStatus.Disconnecting;
				// 010's Disconnect hangs the profile up; its monitor then releases the device.
				this.connectionManager.Disconnect(this.currentProfile);
			}
			finally
			{
				this.userActionInProgress = false;
			}
			return true;
		}

		public bool IsSynchronizing()
		{
			return this.synchronizing;
		}

		/// <summary>
		/// A phone is there and no synchronisation runs.
		/// </summary>
		public bool CanSynchronize()
		{
			return !this.synchronizing && this.DefaultPhonebookMobile != null;
		}

		/// <summary>
		/// Lets the phone leave the connection: it is disconnected from the engine, which finds it
		/// again in the mode it comes back in.
		/// </summary>
		public void SwitchPhone(PhoneBase phoneToSwitch, SwitchTarget switchTo)
		{
			if (phoneToSwitch == null || !phoneToSwitch.HasDeviceModeSwitchingSupport)
			{
				return;
			}
			App.Contacts2.Log.LogInfo("Switch {0} to {1}", phoneToSwitch.Name, switchTo);
			phoneToSwitch.Disconnect();
		}

		public void OnPhoneChanged(object sender, PhoneBase phone)
		{
			this.Refresh();
		}

		/// <summary>
		/// Asks every connected phone for its battery, signal, operator and network when due.
		/// </summary>
		public void Refresh()
		{
			foreach (PhoneBase phone in PhoneBase.ConnectedPhones)
			{
				phone.Connect();
			}
		}

		public bool IsDeviceSupported(IDevice device)
		{
			return device is PhoneBase;
		}

		public bool CanUsePhone(IDevice phone)
		{
			return this.IsPhoneReady(phone) && !this.userActionInProgress;
		}

		public bool IsPhoneReady(IDevice phone)
		{
			return phone != null && phone.IsConnected;
		}

		/// <summary>
		/// Opens the settings of the phone on the page iInitialNode.
		/// </summary>
		public void SelectNode(IDevice phone, SettingsForm.SettingsPage intialNode)
		{
			using (SettingsForm form = SetProductPages(new SettingsForm(phone)))
			{
				form.SetPendingPage(intialNode);
				form.ShowDialog(this.Dashboard);
			}
		}

		/// <summary>
		/// Turns on the settings pages the product has, as each window that opens the settings
		/// does before showing it.
		/// </summary>
		public static SettingsForm SetProductPages(SettingsForm iSettings)
		{
			iSettings.HasAppearance = ProductSettings.Appearance;
			iSettings.HasConnection = ProductSettings.Connections;
			iSettings.HasNetworkConnection = ProductSettings.Wifi;
			iSettings.HasConnectionAdvanced = ProductSettings.SupportCnxParametersAdvanced;
			iSettings.HasTcpIpOptimise = ProductSettings.TcpIpOptimise;
			iSettings.HasSmartConnect = ProductSettings.SmartConnect;
			iSettings.HasPoolOfConnections = ProductSettings.UsePoolOfConnection;
			iSettings.HasWispr = ProductSettings.Wispr;
			iSettings.HasShorcuts = ProductSettings.ShortcutSupport > 0;
			iSettings.HasExpertSettings = ProductSettings.SupportExpertSettings;
			iSettings.HasLiveUpdate = ProductSettings.LiveUpdate;
			iSettings.HasSeamlessKey = ProductSettings.ShowSeamlessKeySettings;
			iSettings.HasDebugView = ProductSettings.SupportDebugSettings;
			iSettings.HasPhoneExplorer = ProductSettings.Outphone;
			iSettings.HasDateAndTime = ProductSettings.DateTimeSyncSettings;
			iSettings.HasBackup = ProductSettings.SupportBackupRestore;
			return iSettings;
		}

		/// <summary>
		/// Forgets the connection state, as after a disconnection.
		/// </summary>
		public void ResetSession()
		{
			this.currentProfile = null;
			this.dashboardStatus = global::l.DashboardStatus.Idle;
			this.userActionInProgress = false;
		}

		/// <summary>
		/// Takes the engine's connection manager and follows its state.
		/// </summary>
		public void StartSession()
		{
			this.connectionManager = ConnectionManagerHolder.GetConnectionManager(true);
			if (this.connectionManager != null)
			{
				this.connectionManager.ConnectionManagerEventHandler += new EventHandler<ConnectionManagerEventArgs>(this.OnConnectionEvent);
			}
		}

		private void OnConnectionEvent(object sender, ConnectionManagerEventArgs e)
		{
			switch (e.State)
			{
				case ConnectionState.Connected:
					this.dashboardStatus = global::l.DashboardStatus.Connected;
					break;
				case ConnectionState.Disconnecting:
					this.dashboardStatus = global::l.DashboardStatus.Disconnecting;
					break;
				case ConnectionState.Disconnected:
				case ConnectionState.Failed:
				case ConnectionState.Terminated:
				case ConnectionState.CancelledByUser:
					ConnectionProfileWirelessLan wireless = this.currentProfile as ConnectionProfileWirelessLan;
					if (wireless != null && wireless.Type)
					{
						// 010's RemoveProfile removes the profile built from the scan from the book,
						// once the manager's monitor, which may be raising this event, has let go
						// of the book's profiles.
						IConnectionManager manager = this.connectionManager;
						System.Threading.ThreadPool.QueueUserWorkItem(delegate { manager.RemoveProfile(wireless); });
					}
					this.ResetSession();
					break;
				default:
					this.dashboardStatus = global::l.DashboardStatus.Connecting;
					break;
			}
		}

		/// <summary>
		/// Disconnects a VPN connection that is up.
		/// </summary>
		protected virtual void OnVpnDisconnect()
		{
			if (this.currentProfile is ConnectionProfileVPN)
			{
				this.TryDisconnect();
			}
		}

		public virtual void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Stops following the connection manager; iDisposing is false from the finalizer, which
		/// leaves the manager alone.
		/// </summary>
		protected void Dispose(bool iDisposing)
		{
			if (this.disposed)
			{
				return;
			}
			this.disposed = true;
			if (iDisposing)
			{
				if (this.connectionManager != null)
				{
					this.connectionManager.ConnectionManagerEventHandler -= new EventHandler<ConnectionManagerEventArgs>(this.OnConnectionEvent);
				}
				GC.SuppressFinalize(this);
			}
		}
	}
}
