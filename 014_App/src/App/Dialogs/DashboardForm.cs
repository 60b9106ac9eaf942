/*
 * Main dashboard window built on BaseForm. The string constants name controls and images that
 * BaseForm helpers such as FindControl, SetVisible and SetEnabled look up. Most status questions
 * are forwarded to the dashboardContext session. InitializeDashboard starts a one-second status
 * timer and hooks the closing events, and UpdateCurrentPhone keeps the phone field pointed at a
 * connected phone. UpdateOperator and HideNetworkTypeIndicators write the operator name and the
 * network-type indicators onto the form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using App.Common;
using App.Logging;
using App.CallLists;
using Drivers;

namespace App.Dialogs
{
	internal partial class DashboardForm : BaseForm
	{
		/// <summary>
		/// Names of dashboard controls and images, passed to BaseForm lookups such as FindControl
		/// and SetVisible.
		/// </summary>
		public const string WifiLocatorImage = "IMG_WIFILOCATOR";
        public const string PreviewImage = "IMG_PREVIEW";
        public const string MelraRexButton = "BTN_MELRAREX";
        public const string PlanetButton = "BTN_PLANET";
        public const string LogoButton = "BTN_LOGO";
        public const string FaxButton = "BTN_FAX";
        public const string QuitButton = "BTN_QUIT";
        public const string PhotosButton = "BTN_PHOTOS";
        public const string ConnectButton = "BTN_CONNECT";
        public const string VpnDisconnectButton = "BTN_VPNDISCONNECT";
        public const string VpnConnectButton = "BTN_VPNCONNECT";
		public const string DialerButton = "BTN_DIALER";
        public const string DisconnectButton = "BTN_DISCONNECT";
		public const string HomeButton = "BTN_HOME";
		public const string MailButton = "BTN_MAIL";
		public const string SdCardButton = "BTN_SD_CARD";
		public const string PhoneExplorerButton = "BTN_PHONE_EXPLORER";
		public const string BrowserButton = "BTN_BROWSER";
		public const string MinimizeButton = "BTN_MINIMIZE";
		public const string HelpButton = "BTN_HELP";
		public const string SettingsButton = "BTN_SETTINGS";
		public const string DefaultMobileButton = "BTN_DEFAULT_MOBILE";
		public const string SmartSyncButton = "BTN_SMARTSYNC";
		public const string ScrollUpButton = "BTN_SCROLL_UP";
		public const string ScrollDownButton = "BTN_SCROLL_DOWN";
		public const string ShortcutIconPrefix = "BTN_SHORTCUT_ICO_";
		public const string ShortcutTextPrefix = "BTN_SHORTCUT_TXT_";
		public const string ShortcutIconButton = "BTN_SHORTCUT_ICO";
        public const string ShortcutButton = "BTN_SHORTCUT";
		public const string SwitchModemButton = "BTN_SWITCH_MODEM";
		public const string SwitchMsButton = "BTN_SWITCH_MS";
		public const string SaveWirelessProfileButton = "BTN_SAVE_WIRELESS_PROFILE";
		public const int ShortcutColumns = 4;
		public const string BatteryIndicator = "IND_BATTERY";
		public const string SignalIndicator = "IND_SIGNAL";
		public const string OperatorIndicator = "IND_OPERATOR";
		public const string ConnectedIndicator = "IND_CONNECTED";
		public const string RoamingIndicator = "IND_ROAMING";
		public const string NetworkTypeIndicator = "IND_NETWORKTYPE";
		public const string SettingsText = "BTN_SETTINGS_TXT";
		public const string HelpText = "BTN_HELP_TXT";
		public const string HomeText = "BTN_HOME_TXT";
		public const string HomeButtonAlt = "BTN_HOME_2";
		public const string Custom1Button = "BTN_CUSTOM_1";
		public const string Custom2Button = "BTN_CUSTOM_2";
		public const string Custom3Button = "BTN_CUSTOM_3";
		public const string WifiIndicator = "IND_WIFI";
		public const string WifiOperatorIndicator = "IND_WIFI_OP";
		public const string NotConnectedNotice = "NOT_CONNECTED";
		public const string NotSearchingNotice = "NOT_SEARCHING";
		public const string MessageIndicator = "IND_MESSAGE";
		public const string UmtsIndicator = "IND_UMTS";
		public const string GsmIndicator = "IND_GSM";
		public const string GprsIndicator = "IND_GPRS";
		public const string WcdmaIndicator = "IND_WCDMA";
		public const string HsdpaIndicator = "IND_HSDPA";
		public const string HsupaIndicator = "IND_HSUPA";
		public const string EdgeIndicator = "IND_EDGE";
		public const string MessageNotice = "NOT_MSG";
		/// <summary>
		/// Holds the same string as SmartSyncButton, so both constants name one control.
		/// </summary>
		public const string SmartSyncButtonAlt = "BTN_SMARTSYNC";
		public const string ConnectLabelIndicator = "IND_CONNECT_LABEL";
		public const string FrameImage = "IMG_CADRE";
		public const string ShortcutsImage = "IMG_SHORTCUTS";
		public const string WebMessage = "WEB_MESSAGE";
		public const string WebMessageTitleIndicator = "IND_TITLE_WEB_MESSAGE";
		public const string WebMessageFrameImage = "IMG_WEB_MESSAGE_CADRE";
		public const string CloseWebMessageButton = "BTN_CLOSE_WEB_MESSAGE";
		public const string SmartProfileIndicator = "IND_SMART_PROFILE";
		public const string DynamicLogoIndicator = "IND_DYNAMIC_LOGO";
		public const string TitleIndicator = "IND_TITLE";
		private IContainer components;
		private FontHolder primaryFont;
		private FontHolder secondaryFont;
		private bool initialized;
		private SidebarManager sidebarManager;
		private bool pendingAction;
		private int tickCount;
		private DetailPopupForm detailPopup;
		/// <summary>
		/// Its values are PluginHandler objects; Dispose releases each handler's contacts and then
		/// empties the table.
		/// </summary>
		private Hashtable pluginHandlers;
		private System.Windows.Forms.Timer statusTimer;
		/// <summary>
		/// The session that backs the status properties below. They read it directly, so it must be
		/// assigned before any of them is used.
		/// </summary>
		protected IPhoneSession dashboardContext;
		/// <summary>
		/// Current phone as last set by UpdateCurrentPhone; null when no phone was connected at
		/// that update.
		/// </summary>
		private PhoneBase phone;
		private bool busy;

		public global::l.DashboardStatus ConnectionStatus
		{
			get
			{
				return this.dashboardContext.DashboardStatus;
			}
		}

		public bool IsWirelessConnection
		{
			get
			{
				return this.dashboardContext.IsWirelessConnection;
			}
		}

		public bool IsMassStorageDevice
		{
			get
			{
				return this.dashboardContext.IsMassStorageDevice;
			}
		}

		public bool IsDirectSyncCompliant
		{
			get
			{
				return this.dashboardContext.IsDirectSyncCompliant;
			}
		}

		public IDevice DefaultPhonebookMobile
		{
			get
			{
				return this.dashboardContext.DefaultPhonebookMobile;
			}
		}

		public bool UserActionInProgress
		{
			get
			{
				return this.dashboardContext.UserActionInProgress;
			}
		}

		public void SelectNode(IDevice phone, ConnectionParameters.SettingsForm.SettingsPage intialNode)
		{
			this.dashboardContext.SelectNode(phone, intialNode);
		}

		public IPhoneSession DashBoardContext
		{
			get
			{
				return this.dashboardContext;
			}
		}

		/// <summary>
		/// Resets the shared system color table, then closes the sidebar if it is open and lays the
		/// form out again.
		/// </summary>
		private void OnDashboardClosing(object sender, EventArgs e)
		{
			Localizer2.SystemColorTable.Reset();
			if (this.sidebarManager.IsOpen())
			{
				this.sidebarManager.Close();
				base.RelayOut();
			}
		}

		/// <summary>
		/// Drops the current phone once it reports that it is disconnected. Then, if no phone is
		/// held, it takes the first entry of PhoneBase.ConnectedPhones. A phone that is still
		/// connected is kept even when others connect. Example: A disconnects while ConnectedPhones
		/// is [B, C], so phone becomes B.
		/// </summary>
		private void UpdateCurrentPhone()
		{
			if (this.phone != null && !this.phone.IsConnected)
			{
				this.phone = null;
			}
			if (this.phone == null && PhoneBase.ConnectedPhones.Length > 0)
			{
				this.phone = PhoneBase.ConnectedPhones[0];
			}
		}


		/// <summary>
		/// All cleanup runs only on explicit disposal and only when components exists, which
		/// InitializeDashboard creates. The timer is disposed and cleared, then every non-null
		/// plugin handler releases its contacts before the table is cleared.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
				if (this.statusTimer != null)
				{
					this.statusTimer.Dispose();
					this.statusTimer = null;
				}
				if (this.pluginHandlers != null)
				{
					foreach (PluginHandler handler in this.pluginHandlers.Values)
					{
						if (handler != null)
						{
							handler.ReleaseContacts();
						}
					}
					this.pluginHandlers.Clear();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Must run before the form is used: it creates components, which Dispose depends on, and
		/// starts the status timer.
		/// </summary>
		private void InitializeDashboard()
		{
			this.StartPosition = FormStartPosition.WindowsDefaultLocation;
			this.components = new System.ComponentModel.Container();
			this.statusTimer = new System.Windows.Forms.Timer(this.components);
			// 1000 ms, so OnStatusTimerTick runs about once per second while the timer is enabled.
			this.statusTimer.Interval = 1000;
			this.statusTimer.Tick += new EventHandler(this.OnStatusTimerTick);
			this.statusTimer.Enabled = true;
			// Closed goes to OnDashboardClosed; FormClosing goes to OnDashboardClosing, which
			// closes the sidebar.
			this.Closed += new EventHandler(this.OnDashboardClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnDashboardClosing);
		}

		public PhoneBase Phone
		{
			get
			{
				return this.phone;
			}
		}

		public void SetPendingAction(bool flag)
		{
			this.pendingAction = flag;
		}

		/// <summary>
		/// Closes the popup and clears the field; detailPopup must be set before this call.
		/// </summary>
		public void CloseDetailPopup()
		{
			this.detailPopup.Close();
			this.detailPopup = null;
		}

		private void OnMinimizeClick(object sender, EventArgs e)
		{
			this.WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// Refreshes only when both a phone and a session exist; RefreshStatus below needs only the
		/// session.
		/// </summary>
		public void RefreshDashboard()
		{
			if (this.phone == null || this.dashboardContext == null)
			{
				return;
			}
			this.dashboardContext.Refresh();
		}

		public void SetTopMost(bool topmost)
		{
			this.TopMost = topmost;
		}

		public void RefreshStatus()
		{
			if (this.dashboardContext == null)
			{
				return;
			}
			this.dashboardContext.Refresh();
		}

		public static string Localize(string iId)
		{
			return Localizer2.Localizer.Translate(iId);
		}

		/// <summary>
		/// A null device is refused without asking the session.
		/// </summary>
		public bool CanUseDevice(IDevice device)
		{
			return device != null && this.dashboardContext.CanUsePhone(device);
		}

		public void Disconnect()
		{
			this.dashboardContext.TryDisconnect();
		}

		/// <summary>
		/// When the skin has a single combined network-type control, only that one is hidden and
		/// disabled. Otherwise each of the seven per-technology indicators (HSDPA, HSUPA, GSM,
		/// GPRS, UMTS, EDGE, WCDMA) is hidden and disabled.
		/// </summary>
		private void HideNetworkTypeIndicators()
		{
			if (base.FindControl(DashboardForm.NetworkTypeIndicator) != null)
			{
				base.SetVisible(DashboardForm.NetworkTypeIndicator, false);
				base.SetEnabled(DashboardForm.NetworkTypeIndicator, false);
				return;
			}
			base.SetVisible(HsdpaIndicator, false);
			base.SetEnabled(HsdpaIndicator, false);
			base.SetVisible(HsupaIndicator, false);
			base.SetEnabled(HsupaIndicator, false);
			base.SetVisible(DashboardForm.GsmIndicator, false);
			base.SetEnabled(DashboardForm.GsmIndicator, false);
			base.SetVisible(DashboardForm.GprsIndicator, false);
			base.SetEnabled(DashboardForm.GprsIndicator, false);
			base.SetVisible(DashboardForm.UmtsIndicator, false);
			base.SetEnabled(DashboardForm.UmtsIndicator, false);
			base.SetVisible(EdgeIndicator, false);
			base.SetEnabled(EdgeIndicator, false);
			base.SetVisible(DashboardForm.WcdmaIndicator, false);
			base.SetEnabled(DashboardForm.WcdmaIndicator, false);
		}

		/// <summary>
		/// Does nothing without a session or on a wireless connection. Otherwise the roaming
		/// indicator follows roaming, and the operator indicator gets a name chosen in this order:
		/// empty if the long name or the code contains 65535, else the cleaned long name, short
		/// name or code, whichever is the first non-empty one. An empty result while the phone
		/// reports NoService becomes the localized no-service label. A null operator clears the
		/// indicator text.
		/// </summary>
		public void UpdateOperator(global::m.OperatorInfo @operator, bool roaming)
		{
			if (this.dashboardContext == null || this.dashboardContext.IsWirelessConnection)
			{
				return;
			}
			base.SetVisible(DashboardForm.RoamingIndicator, roaming);
			string text = "";
			if (@operator != null)
			{
				// Example: an empty long name, short name "Net" and code "12345" give
				// CleanOperatorName("Net").
				if (@operator.GetLongName().IndexOf("65535") != -1 || @operator.GetCode().IndexOf("65535") != -1)
				{
					text = "";
				}
				else if (!string.IsNullOrEmpty(@operator.GetLongName()))
				{
					text = CleanOperatorName(@operator.GetLongName());
				}
				else if (!string.IsNullOrEmpty(@operator.GetShortName()))
				{
					text = CleanOperatorName(@operator.GetShortName());
				}
				else if (!string.IsNullOrEmpty(@operator.GetCode()))
				{
					text = CleanOperatorName(@operator.GetCode());
				}
				if (string.IsNullOrEmpty(text) && this.phone != null && this.phone.NetworkType == global::m.NetworkTypeKind.NoService)
				{
					text = DashboardForm.Localize("LB_NETWORK_NOSERVICE");
				}
			}
			// A skin without an operator control is left untouched.
			System.Windows.Forms.Control control = base.FindControl(DashboardForm.OperatorIndicator);
			if (control != null)
			{
				control.Text = text;
			}
		}
	}
}
