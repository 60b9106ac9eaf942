using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using ActiveSync;
using Animation;
using App.Obex;
using App.Obex2;
using App.Phonebook;
using ConnectionModel;
using LicensesServer;
using Microsoft.Win32;
using Quasato.Connection;
using Quasato.SmartConnect;
using Slideshow;
using Xunit;

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The connection jobs of 010's core, each through the classes the program hands out
	/// (ConnectionManager, OperatorManager, SmartConnectManager, TcpIpOptimiser), with the
	/// stand-ins of the class-factory table in this project's App.config: the Wi-Fi component
	/// (wifi-air.txt beside the tests), the SyncML engine and RAS.
	/// </summary>
	[Collection("Core010")]
	public class Core010JobsTests : IDisposable
	{
		private readonly string folder;

		public Core010JobsTests()
		{
			folder = Path.Combine(Path.GetTempPath(), "core010-jobs-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// A connection manager with its profile books under the test folder.
		/// </summary>
		private ConnectionManager NewConnectionManager(bool enableWifi)
		{
			return new ConnectionManager(folder + Path.DirectorySeparatorChar, "Data", enableWifi);
		}

		/// <summary>
		/// A free port of this machine for a stand-in server.
		/// </summary>
		internal static int FreePort()
		{
			System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// Runs SOAP client calls. Mono's System.Web puts its web configuration system in place
		/// when a SOAP client first reads its settings; in the test runner's application domain
		/// that hides the appSettings of this domain (the class-factory table) from the tests that
		/// follow, so the client configuration system is put back afterwards.
		/// </summary>
		internal static void WithSoapClients(Action iCalls)
		{
			System.Reflection.FieldInfo system = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			object clientSystem = system == null ? null : system.GetValue(null);
			try
			{
				iCalls();
			}
			finally
			{
				if (clientSystem != null)
				{
					system.SetValue(null, clientSystem);
				}
			}
		}

		internal static void WaitFor(Func<bool> iCondition, string iWhat)
		{
			for (int i = 0; i < 200; i++)
			{
				if (iCondition())
				{
					return;
				}
				Thread.Sleep(50);
			}
			throw new TimeoutException(iWhat);
		}

		[Fact]
		public void WifiScanFindsTheAccessPointsAndConnectsToOne()
		{
			using (ConnectionManager manager = NewConnectionManager(true))
			{
				Assert.True(manager.IsComponentAvailable(ComponentEnums.Wifi));
				IList<AccessPointInformation> accessPoints = manager.GetAccessPoints("wlan0");
				Assert.Equal(new string[] { "HomeNetwork", "CityHotspot" }, new string[] { accessPoints[0].Ssid, accessPoints[1].Ssid });
				Assert.True(accessPoints[0].Privacy);

				ConnectionProfileWirelessLan profile = new ConnectionProfileWirelessLan(accessPoints[1]);
				DeviceInfo adapter = DeviceInfo.GetOrAdd("wlan0", "Wireless LAN adapter", accessPoints[1].NetworkInterface.SerialNumber);
				Assert.True(manager.AddProfile(profile, adapter));
				Assert.Equal(profile, manager.GetProfile(profile.Name));

				// Connect connects: the module associates and reports the link established,
				// and the monitor keeps the link's statistics while it is up.
				Assert.True(manager.ConnectAndWait(profile, adapter));
				WaitFor(() => manager.GetStatistics(profile) != null, "no statistics while connected");
				// Connect disconnects: the monitor sees the adapter left the access point and
				// closes the statistics into the book's log.
				Assert.True(manager.DisconnectAndWait(profile));
				WaitFor(() => manager.StatisticsManager.GetStatistics().Length > 0, "no statistics were closed");
				ConnectionStatistics[] closed = manager.StatisticsManager.GetStatistics();
				Assert.Equal("CityHotspot", closed[closed.Length - 1].Name);
				Assert.Equal(ConnectionTypes.WirelessLan, closed[closed.Length - 1].Type);
			}
		}

		[Fact]
		public void StatisticsOfAProfileNamedWithASemicolonAreReadBackAtTheNextStart()
		{
			using (ConnectionManager manager = NewConnectionManager(true))
			{
				IList<AccessPointInformation> accessPoints = manager.GetAccessPoints("wlan0");
				ConnectionProfileWirelessLan profile = new ConnectionProfileWirelessLan(accessPoints[1]);
				profile.Name = "City;Hotspot";
				DeviceInfo adapter = DeviceInfo.GetOrAdd("wlan0", "Wireless LAN adapter", accessPoints[1].NetworkInterface.SerialNumber);
				Assert.True(manager.AddProfile(profile, adapter));
				Assert.True(manager.ConnectAndWait(profile, adapter));
				WaitFor(() => manager.GetStatistics(profile) != null, "no statistics while connected");
				Assert.True(manager.DisconnectAndWait(profile));
				WaitFor(() => manager.StatisticsManager.GetStatistics().Length > 0, "no statistics were closed");
			}

			// The next start loads the book with its statistics log.
			using (ConnectionManager manager = NewConnectionManager(true))
			{
				ConnectionStatistics[] closed = manager.StatisticsManager.GetStatistics();
				Assert.Equal("City;Hotspot", closed[closed.Length - 1].Name);
			}
		}
			[Fact]
		public void OperatorsOfACountryLeadToTheirShippedProfiles()
		{
			// The operator list and profiles that ship beside the program.
			string programFolder = AppDomain.CurrentDomain.BaseDirectory;
			OperatorManager manager = new OperatorManager(Path.Combine(programFolder, "Operators"), Path.Combine(programFolder, "Profiles"));

			OperatorProfile[] operators = manager.GetOperatorsByCountry("001");
			Assert.Equal(new string[] { "Test Mobile", "Test Telecom" }, new string[] { operators[0].Name, operators[1].Name });

			ConnectionProfileIdx[] indexes = manager.GetProfileIndexesByOperator(operators[0].CountryNetworkCode, operators[0].OperatorNetworkCode);
			Assert.Equal(2, indexes.Length);
			ConnectionProfileUmtsEdgeGprs profile = manager.GetProfileByIndex(indexes[0]) as ConnectionProfileUmtsEdgeGprs;
			Assert.Equal("Test Mobile Internet", profile.Name);
			Assert.Equal("internet.test", profile.AccessPointName);
			Assert.IsType<ConnectionProfileGsm>(manager.GetProfileByIndex(indexes[1]));
		}

		[Fact]
		public void TcpIpSettingsAreOptimisedBackedUpAndRestored()
		{
			// The TCP/IP parameters key of the machine (Mono's registry here).
			Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters").Close();
			TcpIpOptimiser.TcpIpSettings original = TcpIpOptimiser.ReadCurrentSettings();
			TcpIpOptimiser.BackupCurrentSettings(folder);

			bool needAdmin;
			TcpIpOptimiser.TcpIpSettings tuned = new TcpIpOptimiser.TcpIpSettings(256960, 256960, 1, 0, 64);
			Assert.True(TcpIpOptimiser.OptimiseTCPIP(tuned, out needAdmin));
			Assert.False(needAdmin);
			Assert.True(TcpIpOptimiser.CompareSettings(tuned, TcpIpOptimiser.ReadCurrentSettings()));

			TcpIpOptimiser.TcpIpSettings saved;
			DateTime savedAt;
			Assert.True(TcpIpOptimiser.RestoreTCPIP(folder, out saved, out savedAt));
			Assert.True(TcpIpOptimiser.CompareSettings(original, saved));
			Assert.True(TcpIpOptimiser.OptimiseTCPIP(saved, out needAdmin));
			Assert.True(TcpIpOptimiser.CompareSettings(original, TcpIpOptimiser.ReadCurrentSettings()));
			Assert.True((DateTime.Now - savedAt).TotalMinutes < 5);
		}
			[Fact]
		public void SmartConnectConnectsTheChosenHotspotOfAnAdapter()
		{
			using (ConnectionManager manager = NewConnectionManager(true))
			using (SmartConnectManager smartConnect = new SmartConnectManager())
			{
				// The program starts in its own folder, where SmartConnect\SmartConnect.xml ships.
				Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
				// The program's data folder, where the connection manager keeps Connect\\.
				string internalPath = Path.Combine(folder, "Data");
				Assert.Equal(0L, smartConnect.Initialize(internalPath, manager, null));
				Assert.True(File.Exists(Path.Combine(internalPath, "Connect\\SmartConnect.xml")));
				List<ConnectionManagerEventArgs> events = new List<ConnectionManagerEventArgs>();
				smartConnect.ConnectionEventHandler += delegate(object sender, ConnectionManagerEventArgs args) { lock (events) events.Add(args); };

				// The adapter as the engine hands it on: its access points become the device's
				// hotspots in the air.
				NetworkInterfaceInformation adapter = manager.GetNetworkInterface("wlan0");
				DeviceInfo.GetOrAdd(adapter.Name, adapter.Model, adapter.SerialNumber);
				WirelessDevice device = new WirelessDevice(adapter.Name, adapter.SerialNumber, DeviceTransport.TransportNetwork, null, WirelessStandard.Wireless_802_11_g);
				smartConnect.AddDevice(ref device);
				Assert.Equal(adapter.SerialNumber, smartConnect.GetDeviceFromSN(adapter.SerialNumber).SerialNumber);

				smartConnect.LaunchDataConnection(adapter.SerialNumber, "CityHotspot", null);
				WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Connected && e.Name == "CityHotspot"); }, "CityHotspot was not connected");
				Assert.Equal(ConnectionState.PreparingDevice, events[0].State);

				smartConnect.StopDataConnection(false);
				WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Terminated); }, "the connection was not terminated");
			}
		}
			[Fact]
		public void ThirdPartyVpnProgramThatExitsOnItsOwnLeavesTheVpnDisconnected()
		{
			using (ConnectionManager manager = NewConnectionManager(false))
			using (App.Ndis.VpnManager vpn = new App.Ndis.VpnManager(true))
			{
				Assert.Equal(0L, vpn.Initialize(manager));
				List<CellBroadcast.VpnEventArgs> events = new List<CellBroadcast.VpnEventArgs>();
				vpn.VPNManagerEventHandler += delegate(object sender, CellBroadcast.VpnEventArgs args) { lock (events) events.Add(args); };
				ConnectionProfileVPN office = new ConnectionProfileVPN();
				office.Name = "Office";
				office.ApplicationPath = "/bin/true";
				vpn.AddProfile(office);

				vpn.ConnectProfile("Office");
				WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Disconnected); }, "the program did not end");
				WaitFor(() => !vpn.IsConnected, "the VPN still reports a connection");
			}
		}
			[Fact]
		public void ThirdPartyVpnProgramThatEndsWhileItIsDisconnectedIsReportedDisconnected()
		{
			using (ConnectionManager manager = NewConnectionManager(false))
			using (App.Ndis.VpnManager vpn = new App.Ndis.VpnManager(true))
			{
				Assert.Equal(0L, vpn.Initialize(manager));
				List<CellBroadcast.VpnEventArgs> events = new List<CellBroadcast.VpnEventArgs>();
				vpn.VPNManagerEventHandler += delegate(object sender, CellBroadcast.VpnEventArgs args)
				{
					lock (events) events.Add(args);
					if (args.State == ConnectionState.Disconnecting)
					{
						// The program ends on its own while the disconnect is under way.
						WaitFor(() => !vpn.IsConnected, "the program did not end");
						Thread.Sleep(200);
					}
				};
				ConnectionProfileVPN office = new ConnectionProfileVPN();
				office.Name = "Office";
				office.ApplicationPath = "/bin/sleep";
				office.Arguments = "1";
				vpn.AddProfile(office);

				vpn.ConnectProfile("Office");
				WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Connected); }, "the program did not start");
				vpn.DisconnectProfile("Office");
				WaitFor(() => { lock (events) return events.FindAll(e => e.State == ConnectionState.Disconnected && e.Name == "Office").Count == 2; }, "the disconnection was not reported");
			}
		}
			[Fact]
		public void ThirdPartyVpnProgramThatCannotStartIsReportedFailed()
		{
			using (ConnectionManager manager = NewConnectionManager(false))
			using (App.Ndis.VpnManager vpn = new App.Ndis.VpnManager(true))
			{
				Assert.Equal(0L, vpn.Initialize(manager));
				List<CellBroadcast.VpnEventArgs> events = new List<CellBroadcast.VpnEventArgs>();
				vpn.VPNManagerEventHandler += delegate(object sender, CellBroadcast.VpnEventArgs args) { lock (events) events.Add(args); };
				ConnectionProfileVPN office = new ConnectionProfileVPN();
				office.Name = "Office";
				office.ApplicationPath = Path.Combine(folder, "missing-vpn-program");
				vpn.AddProfile(office);

				vpn.ConnectProfile("Office");
				WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Failed && e.Name == "Office"); }, "the failed start was not reported");
				Assert.False(vpn.IsConnected);
			}
		}
		/// <summary>
		/// Runs iJob with the Cisco client's registry key naming a folder of the test folder as the
		/// client's install folder, as an installed client leaves it.
		/// </summary>
		private void WithCiscoClient(Action<string> iJob)
		{
			string installPath = Path.Combine(folder, "Cisco");
			Directory.CreateDirectory(Path.Combine(installPath, "profiles"));
			try
			{
				using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Cisco Systems\VPN Client"))
				{
					key.SetValue("InstallPath", installPath);
					key.CreateSubKey("AllAccess").Close();
				}
				iJob(installPath);
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Cisco Systems", false);
			}
		}
			[Fact]
		public void CiscoVpnProfileSavedIsReadBackAtTheNextStart()
		{
			WithCiscoClient(delegate(string installPath)
			{
				using (ConnectionManager manager = NewConnectionManager(false))
				{
					using (App.Ndis.VpnManager vpn = new App.Ndis.VpnManager(false))
					{
						Assert.Equal(0L, vpn.Initialize(manager));
						ConnectionProfileVPN office = new ConnectionProfileVPN();
						office.Name = "Office";
						office.Comment = "Head office";
						office.LocalPhoneNumber = "vpn.example.com";
						office.Login = "staff";
						office.Password = "secret";
						vpn.AddProfile(office);
					}
					using (App.Ndis.VpnManager vpn = new App.Ndis.VpnManager(false))
					{
						Assert.Equal(0L, vpn.Initialize(manager));
						ConnectionProfileVPN office = vpn.FindProfile("Office");
						Assert.Equal("vpn.example.com", office.LocalPhoneNumber);
						Assert.Equal("staff", office.Login);
					}
				}
			});
		}
			[Fact]
		public void CiscoVpnDisconnectWithNoConnectionMadeRunsTheClientAndReportsIt()
		{
			WithCiscoClient(delegate(string installPath)
			{
				// The client's command-line tool: a program that ends at once.
				File.Copy("/bin/true", Path.Combine(installPath, "vpnclient.exe"));
				using (ConnectionManager manager = NewConnectionManager(false))
				using (App.Ndis.VpnManager vpn = new App.Ndis.VpnManager(false))
				{
					Assert.Equal(0L, vpn.Initialize(manager));
					List<CellBroadcast.VpnEventArgs> events = new List<CellBroadcast.VpnEventArgs>();
					vpn.VPNManagerEventHandler += delegate(object sender, CellBroadcast.VpnEventArgs args) { lock (events) events.Add(args); };

					vpn.DisconnectProfile("Office");
					WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Disconnected); }, "the disconnection was not reported");
				}
			});
		}
			[Fact]
		public void CiscoVpnClientWhoseToolIsMissingReportsTheConnectFailedAndTheDisconnect()
		{
			WithCiscoClient(delegate(string installPath)
			{
				// The client's key and profiles are there, its vpnclient.exe is not.
				using (ConnectionManager manager = NewConnectionManager(false))
				using (App.Ndis.VpnManager vpn = new App.Ndis.VpnManager(false))
				{
					Assert.Equal(0L, vpn.Initialize(manager));
					List<CellBroadcast.VpnEventArgs> events = new List<CellBroadcast.VpnEventArgs>();
					vpn.VPNManagerEventHandler += delegate(object sender, CellBroadcast.VpnEventArgs args) { lock (events) events.Add(args); };
					ConnectionProfileVPN office = new ConnectionProfileVPN();
					office.Name = "Office";
					office.Comment = office.LocalPhoneNumber = office.Login = office.Password = "x";
					vpn.AddProfile(office);

					vpn.ConnectProfile("Office");
					WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Failed); }, "the failed connection was not reported");
					vpn.DisconnectProfile("Office");
					WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Disconnected); }, "the disconnection was not reported");
				}
			});
		}
			[Fact]
		public void CiscoVpnClientThatWritesMuchOutputConnectsAndDisconnects()
		{
			WithCiscoClient(delegate(string installPath)
			{
				// The client's command-line tool: a script (the copy of /bin/true keeps its execute
				// bit) that writes more than a pipe holds to each output and reports success.
				string client = Path.Combine(installPath, "vpnclient.exe");
				File.Copy("/bin/true", client);
				File.WriteAllText(client, "#!/bin/sh\nyes | head -c 200000\nyes | head -c 200000 >&2\nexit 200\n");
				using (ConnectionManager manager = NewConnectionManager(false))
				using (App.Ndis.VpnManager vpn = new App.Ndis.VpnManager(false))
				{
					Assert.Equal(0L, vpn.Initialize(manager));
					List<CellBroadcast.VpnEventArgs> events = new List<CellBroadcast.VpnEventArgs>();
					vpn.VPNManagerEventHandler += delegate(object sender, CellBroadcast.VpnEventArgs args) { lock (events) events.Add(args); };
					ConnectionProfileVPN office = new ConnectionProfileVPN();
					office.Name = "Office";
					office.Comment = office.LocalPhoneNumber = office.Login = office.Password = "x";
					vpn.AddProfile(office);

					vpn.ConnectProfile("Office");
					WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Connected); }, "the connection was not reported");
					vpn.DisconnectProfile("Office");
					WaitFor(() => { lock (events) return events.Exists(e => e.State == ConnectionState.Disconnected); }, "the disconnection was not reported");
				}
			});
		}
			[Fact]
		public void LicenceClientAsksTheServerAtItsUrlAndGetsNothing()
		{
			int port = FreePort();
			using (LicensesServerStandIn server = new LicensesServerStandIn(port))
			WithSoapClients(delegate
			{
				server.Start();
				// The licence server setting names the stand-in on this machine.
				string url = "http://localhost:" + port + "/LicensesServer.asmx";
				FirstRegisterDateManager dates = new FirstRegisterDateManager(url, 1, new Version(1, 0), true, "01 23 45 67 89 AB CD EF", "FE DC BA 98 76 54 32 10");
				Assert.True(dates.IsClockValid());
				dates.RegisterSerialsOffline(new App.Configuration.MachineLicense.SerialNumber2[0]);
				Assert.True(server.RefusedCount > 0);
				// Nothing was granted: without a serial the product counts as expired.
				Assert.True(dates.CheckExpiration(new App.Configuration.MachineLicense.SerialNumber2[0], 30));
			});
		}
			[Fact]
		public void MessageBoxesWaitDialogAndSmilPlayerShowAndAnswer()
		{
			using (Form owner = new Form())
			{
				owner.Show();
				// The message box is modal: a timer of this thread answers it with its second button.
				System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
				answer.Interval = 50;
				answer.Tick += delegate
				{
					foreach (Form open in Application.OpenForms)
					{
						if (open is CustomMessageBox && open.Visible)
						{
							answer.Stop();
							List<Button> buttons = new List<Button>();
							foreach (Control control in open.Controls)
							{
								if (control is Button) buttons.Add((Button)control);
							}
							buttons.Find(b => b.Text == "No").PerformClick();
							return;
						}
					}
				};
				answer.Start();
				Assert.Equal(1, CustomMessageBox.ShowMessage(owner, (System.Drawing.Image)null, "Connection", "Disconnect now?", new string[] { "Yes", "No" }));

				// The alert box is not modal: it shows, and the clicked button is its result.
				AlertButton later = new AlertButton("later", "Later");
				AlertBox alert = AlertBox.Display(owner, "A new version is available.", "Update", new AlertButton[] { new AlertButton("now", "Now"), later });
				Assert.True(alert.Visible);
				later.PerformClick();
				Assert.Equal("later", alert.AlertBoxResult.Name);

				WaitDialog.ShowWait(owner, "Please wait", "Connecting...");
				Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is WaitDialog && f.Visible && f.Text == "Please wait");
				WaitDialog.CloseWait();
				Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is WaitDialog);

				// The SMIL player plays a slide of a presentation from files.
				File.WriteAllText(Path.Combine(folder, "note.txt"), "Hello");
				File.WriteAllText(Path.Combine(folder, "show.smil"),
					"<smil><head><layout><root-layout width=\"160\" height=\"120\"/>" +
					"<region id=\"Text\" top=\"0\" left=\"0\" width=\"160\" height=\"120\"/></layout></head>" +
					"<body><par dur=\"2000ms\"><text src=\"note.txt\" region=\"Text\"/></par></body></smil>");
				using (SmilControl player = new SmilControl())
				{
					owner.Controls.Add(player);
					Assert.True(player.Load(new FileSource(Path.Combine(folder, "show.smil"))));
					Assert.Equal(new System.Drawing.Size(160, 120), player.CalcDefaultSize);
					player.Play();
					Assert.Equal(SmilControl.PlayState.Running, player.Status);
					player.Pause();
					Assert.Equal(SmilControl.PlayState.Paused, player.Status);
					player.Resume();
					player.Stop();
					Assert.Equal(SmilControl.PlayState.Stopped, player.Status);

					// A presentation that begins with an XML declaration loads too.
					File.WriteAllText(Path.Combine(folder, "declared.smil"), "<?xml version=\"1.0\"?>" + File.ReadAllText(Path.Combine(folder, "show.smil")));
					Assert.True(player.Load(new FileSource(Path.Combine(folder, "declared.smil"))));
				}
			}
		}
			[Fact]
		public void ProfilesAreCreatedEditedDeletedAndReadBackFromTheirBooks()
		{
			using (ConnectionManager manager = NewConnectionManager(true))
			{
				IList<AccessPointInformation> air = manager.GetAccessPoints("wlan0");
				DeviceInfo adapter = DeviceInfo.GetOrAdd("wlan0", "Wireless LAN adapter", air[0].NetworkInterface.SerialNumber);
				ConnectionProfileWirelessLan office = new ConnectionProfileWirelessLan(air[0]);
				office.Name = "Office";
				office.SecurityType = 4;
				office.WpaPskPassPhrase = System.Text.Encoding.ASCII.GetBytes("homesecret");
				Assert.True(manager.AddProfile(office, adapter));

				// An edit is a removal and a new profile of the same name.
				ConnectionProfileWirelessLan edited = (ConnectionProfileWirelessLan)manager.GetProfile("Office");
				Assert.True(manager.RemoveProfile(edited));
				edited.Comment = "third floor";
				Assert.True(manager.AddProfile(edited, adapter));

				// A second book, and a profile in it.
				Assert.True(manager.CreateBook("Travel"));
				Assert.True(manager.SelectBook("Travel"));
				Assert.True(manager.AddProfile(new ConnectionProfileWirelessLan(air[1]), adapter));
				Assert.Throws<NameExistsException>(() => manager.CreateBook("Travel"));
			}

			// A new start reads the books back.
			using (ConnectionManager manager = NewConnectionManager(true))
			{
				Assert.Equal(new string[] { "Travel", "default" }, manager.ListBookNames().OrderBy(n => n, StringComparer.Ordinal).ToArray());
				Assert.True(manager.SelectBook("default"));
				ConnectionProfileWirelessLan office = (ConnectionProfileWirelessLan)manager.GetProfile("Office");
				Assert.Equal("third floor", office.Comment);
				Assert.Equal("HomeNetwork", office.Ssid);
				Assert.True(manager.RemoveProfile(office));
				Assert.True(manager.SelectBook("Travel"));
				Assert.Equal("CityHotspot", manager.ListProfiles()[0].Name);
				// Deleting the current book drops its file.
				Assert.True(manager.DeleteCurrentBook());
			}
			using (ConnectionManager manager = NewConnectionManager(true))
			{
				Assert.Equal(new string[] { "default" }, manager.ListBookNames());
				Assert.Null(manager.GetProfile("Office"));
			}
		}
	}
}
