using System;
using System.Windows.Forms;

using App.CallLists;
using App.Dialogs;
using App.Logging;
using ConnectionModel;
using Connections;
using Quasato.Connection;
using Wispr;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The connections of the dashboard as the program's start joins them: a dial-up profile on
	/// the modem of the phone the engine found (RAS and TAPI stand-ins), and a wireless network
	/// picked from the scan (Wi-Fi stand-in), each connected and hung up.
	/// </summary>
	[Collection("Program")]
	public class JoinsTests
	{
		private static string State(DashboardForm iDashboard)
		{
			return TestProgram.Find<Control>(iDashboard, DashboardForm.ConnectLabelIndicator).Text;
		}

		[Fact]
		public void TheDashboard_DialsTheDefaultProfileOnThePhonesModem_AndHangsUp()
		{
			PhoneBase phone = TestProgram.Phone;
			using (DashboardForm dashboard = TestProgram.OpenDashboard())
			{
				// The status timer attaches the phone's modem to its TAPI line.
				ModemDevice modem = null;
				TestProgram.PumpUntil(delegate { modem = ModemDevice.FindDevice(phone.SerialNumber); return modem != null && modem.TapiLine != null; }, 90, "The phone's modem found no line");
				IConnectionManager manager = ConnectionManagerHolder.GetConnectionManager(true);
				ConnectionProfileUmtsEdgeGprs profile = new ConnectionProfileUmtsEdgeGprs();
				profile.Name = "Standin Web " + Guid.NewGuid().ToString("N").Substring(0, 6);
				profile.LocalPhoneNumber = "*99#";
				profile.AccessPointName = "internet.test";
				Assert.True(manager.AssignDevice(profile, modem));
				manager.DefaultConnectionProfile = profile;

				TestProgram.Find<Button>(dashboard, DashboardForm.ConnectButton).PerformClick();
				TestProgram.PumpUntil(delegate { return State(dashboard) == "Connected"; }, 60, "Not connected: " + State(dashboard));
				TestProgram.PumpUntil(delegate { return manager.GetStatistics(profile) != null; }, 30, "No statistics while connected");

				TestProgram.Find<Button>(dashboard, DashboardForm.DisconnectButton).PerformClick();
				TestProgram.PumpUntil(delegate { return State(dashboard) == "Not connected"; }, 60, "Not hung up: " + State(dashboard));
				Assert.Equal(ConnectionProfile.ConnectionState2.Disconnected, profile.SimplifiedState);
				dashboard.Close();
			}
		}

		[Fact]
		public void TheWifiIndicator_ConnectsTheHotspotPicked_WithItsWisprLogin()
		{
			using (DashboardForm dashboard = TestProgram.OpenDashboard())
			{
				string[] listed = null;
				Timer pick = TestProgram.Answer<NetworkSelectionForm2>(delegate(NetworkSelectionForm2 form)
				{
					ListView networks = TestProgram.Find<ListView>(form, "networkList");
					listed = new string[networks.Items.Count];
					foreach (ListViewItem item in networks.Items)
					{
						listed[item.Index] = item.Text;
						item.Selected = item.Text == "CityHotspot";
					}
					TestProgram.Find<CheckBox>(form, "optionCheckBox").Checked = true;
					// Nothing to pick (the assert below tells): the window is cancelled.
					TestProgram.Find<Button>(form, networks.SelectedItems.Count > 0 ? "okButton" : "cancelButton").PerformClick();
				});
				Timer login = TestProgram.Answer<WisprCredentialsDialog>(delegate(WisprCredentialsDialog dialog)
				{
					TestProgram.Find<TextBox>(dialog, "tbWisprLogin").Text = "ada@hotspot";
					TestProgram.Find<TextBox>(dialog, "tbWiprPassword").Text = "secret";
					TestProgram.Find<Button>(dialog, "btOk").PerformClick();
				});
				TestProgram.Find<Button>(dashboard, DashboardForm.WifiIndicator).PerformClick();
				pick.Stop();
				login.Stop();
				Assert.Equal(new string[] { "HomeNetwork", "CityHotspot" }, listed);
				TestProgram.PumpUntil(delegate { return State(dashboard) == "Connected"; }, 60, "Not connected: " + State(dashboard));
				Assert.True(dashboard.IsWirelessConnection);

				dashboard.Disconnect();
				TestProgram.PumpUntil(delegate { return State(dashboard) == "Not connected"; }, 60, "Not disconnected: " + State(dashboard));
				// The network picked from the scan leaves the book with its connection.
				TestProgram.PumpUntil(delegate { return ConnectionManagerHolder.GetConnectionManager(true).GetProfile("CityHotspot") == null; }, 30, "CityHotspot kept in the book");
				dashboard.Close();
			}
		}
	}
}
