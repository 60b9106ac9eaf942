using System;
using System.Windows.Forms;

using App.Dialogs;
using Connections;
using Wispr;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The connections of the dashboard as the program's start joins them: a wireless network
	/// picked from the scan (Wi-Fi stand-in), connected and hung up. (A dial-up profile made in the
	/// settings is dialled on the phone's modem in SettingsTests.)
	/// </summary>
	[Collection("Program")]
	public class JoinsTests
	{
		private static string State(DashboardForm iDashboard)
		{
			return TestProgram.Find<Control>(iDashboard, DashboardForm.ConnectLabelIndicator).Text;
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
