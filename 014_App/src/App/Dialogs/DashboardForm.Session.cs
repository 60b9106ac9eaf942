using System;
using System.Collections;
using System.Windows.Forms;
using App.CallLists;
using App.Common;
using App.Gallery;
using App.Localization;
using App.Logging;
using App.SmartSyncUi;
using ConnectionModel;
using ConnectionParameters;
using Dialer;

namespace App.Dialogs
{
	internal partial class DashboardForm
	{
		/// <summary>
		/// Every this many status ticks (seconds) the session asks the phones for fresh
		/// information.
		/// </summary>
		private const int RefreshTicks = 10;

		/// <summary>
		/// The dashboard of the session iContext, which it starts.
		/// </summary>
		public DashboardForm(IPhoneSession iContext)
		{
			this.InitializeComponent();
			this.InitializeDashboard();
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			this.Text = DashboardForm.Localize("LB_APP");
			this.dashboardContext = iContext;
			this.sidebarManager = new SidebarManager(this.shortcutsPanel);
			this.pluginHandlers = new Hashtable();
			this.KeyPreview = true;
			this.KeyDown += new KeyEventHandler(this.dashboardContext.OnKeyDown);
			this.dashboardContext.StartSession();
			this.initialized = true;
			this.UpdateStatus();
		}

		/// <summary>
		/// The session ends with the window; the dialers are disposed with it (closing a dialer only
		/// hides it), while the engine still runs.
		/// </summary>
		private void OnDashboardClosed(object sender, EventArgs e)
		{
			this.statusTimer.Enabled = false;
			DialerPanel.ReleaseAll();
			if (this.dashboardContext != null)
			{
				this.dashboardContext.Dispose();
			}
		}

		private void OnStatusTimerTick(object sender, EventArgs e)
		{
			if (!this.initialized || this.busy)
			{
				return;
			}
			this.busy = true;
			try
			{
				// The engine finds the phones and connects them; their modems find their lines.
				PhoneBase.RefreshDevices();
				try
				{
					ModemDevice.AttachDevices();
				}
				catch (Exception ex)
				{
					App.Contacts2.Log.LogError("AttachDevices: {0}", ex.Message);
				}
				this.tickCount++;
				if (this.tickCount % RefreshTicks == 0)
				{
					this.dashboardContext.Refresh();
				}
				this.UpdateStatus();
			}
			finally
			{
				this.busy = false;
			}
		}

		/// <summary>
		/// Shows the connection state and the current phone's state.
		/// </summary>
		private void UpdateStatus()
		{
			global::l.DashboardStatus status = this.dashboardContext.DashboardStatus;
			bool idle = status == global::l.DashboardStatus.Idle;
			base.SetVisible(DashboardForm.ConnectButton, idle);
			base.SetVisible(DashboardForm.DisconnectButton, !idle);
			base.SetVisible(DashboardForm.ConnectedIndicator, status == global::l.DashboardStatus.Connected);
			Control label = base.FindControl(DashboardForm.ConnectLabelIndicator);
			if (label != null)
			{
				label.Text = DashboardForm.Localize("LB_STATUS_" + status.ToString().ToUpperInvariant());
			}

			this.UpdateCurrentPhone();
			bool hasPhone = this.phone != null;
			base.SetEnabled(DashboardForm.PhoneExplorerButton, hasPhone && !this.pendingAction);
			base.SetEnabled(DashboardForm.DialerButton, hasPhone && this.phone.CanManageCalls);
			base.SetEnabled(DashboardForm.SmartSyncButton, hasPhone && this.dashboardContext.CanSynchronize());
			if (!hasPhone)
			{
				this.HideNetworkTypeIndicators();
				base.SetVisible(DashboardForm.RoamingIndicator, false);
				this.SetIndicatorText(DashboardForm.SignalIndicator, "");
				this.SetIndicatorText(DashboardForm.BatteryIndicator, "");
				this.SetIndicatorText(DashboardForm.OperatorIndicator, DashboardForm.Localize("LB_NO_PHONE"));
				return;
			}
			this.SetIndicatorText(DashboardForm.SignalIndicator, this.phone.SignalQuality + "%");
			this.SetIndicatorText(DashboardForm.BatteryIndicator, this.phone.BatteryCharge + "%");
			this.UpdateOperator(this.phone.Operator, this.phone.Roaming);
			base.SetVisible(DashboardForm.NetworkTypeIndicator, true);
			this.SetIndicatorText(DashboardForm.NetworkTypeIndicator, this.phone.NetworkType.ToString());
		}

		private void SetIndicatorText(string iName, string iText)
		{
			Control control = base.FindControl(iName);
			if (control != null)
			{
				control.Text = iText;
			}
		}

		/// <summary>
		/// An operator name as the dashboard shows it: without the quotes and blanks the phone may
		/// give around it.
		/// </summary>
		public static string CleanOperatorName(string iName)
		{
			if (iName == null)
			{
				return "";
			}
			return iName.Trim().Trim('"').Trim();
		}

		/// <summary>
		/// The phone books of iPhone, created on first use (oCreated tells); null without a phone.
		/// </summary>
		public PluginHandler GetPhoneBooks(PhoneBase iPhone, out bool oCreated)
		{
			oCreated = false;
			if (iPhone == null)
			{
				return null;
			}
			PluginHandler handler = (PluginHandler)this.pluginHandlers[iPhone];
			if (handler == null)
			{
				handler = new PluginHandler(iPhone);
				this.pluginHandlers[iPhone] = handler;
				oCreated = true;
			}
			return handler;
		}

		/// <summary>
		/// Drops the phone books of iPhone, so they are read again on next use.
		/// </summary>
		public void DropPhoneBooks(PhoneBase iPhone)
		{
			if (iPhone == null)
			{
				return;
			}
			PluginHandler handler = (PluginHandler)this.pluginHandlers[iPhone];
			if (handler != null)
			{
				handler.ReleaseContacts();
				this.pluginHandlers.Remove(iPhone);
			}
		}

		private void OnConnectClick(object sender, EventArgs e)
		{
			this.dashboardContext.HandleConnectRequest(sender, e);
			this.UpdateStatus();
		}

		private void OnDisconnectClick(object sender, EventArgs e)
		{
			this.dashboardContext.HandleDisconnectRequest(sender, e);
			this.UpdateStatus();
		}

		private void OnPhoneExplorerClick(object sender, EventArgs e)
		{
			if (this.phone != null)
			{
				PhoneForm.OpenForPhone(this.phone);
			}
		}

		private void OnSmartSyncClick(object sender, EventArgs e)
		{
			if (this.phone != null && this.dashboardContext.CanSynchronize())
			{
				new SmartSyncForm(this.phone).Show(this);
			}
		}

		private void OnDialerClick(object sender, EventArgs e)
		{
			DialerPanel dialer = DialerPanel.GetInstance(this.phone);
			if (dialer != null)
			{
				dialer.Show();
				dialer.Activate();
			}
		}

		/// <summary>
		/// The Wi-Fi indicator lists the wireless networks around; the one picked is connected.
		/// </summary>
		private void OnWifiClick(object sender, EventArgs e)
		{
			ConnectionBase session = this.dashboardContext as ConnectionBase;
			if (session != null)
			{
				session.TryConnectWireless(this);
			}
			this.UpdateStatus();
		}

		/// <summary>
		/// The hotspot locator: the Wi-Fi hotspots of a country, on a map.
		/// </summary>
		private void OnWifiLocatorClick(object sender, EventArgs e)
		{
			using (WiFiLocatorForm form = new WiFiLocatorForm())
			{
				form.ShowDialog(this);
			}
		}

		private void OnSettingsClick(object sender, EventArgs e)
		{
			using (SettingsForm form = ConnectionBase.SetProductPages(new SettingsForm(this.phone, null, this.IsDirectSyncCompliant)))
			{
				form.ShowDialog(this);
			}
		}

		private void OnHelpClick(object sender, EventArgs e)
		{
			using (AboutForm form = new AboutForm())
			{
				form.ShowDialog(this);
			}
		}

		private void OnQuitClick(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
