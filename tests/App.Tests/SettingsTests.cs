using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using ActiveSync;
using App.CallLists;
using App.Dialogs;
using App.Logging;
using App.Sims;
using Configuration;
using ConnectionModel;
using Connections;
using ConnectionParameters;
using Quasato.Connection;
using Quasato.SmartConnect;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The settings window as the dashboard opens it: its pages changed, the window closed with
	/// Close, and what was kept read back (connection profiles with their quality of service, a
	/// mobile one dialled by the dashboard's Connect, pools, WISPr login, TCP/IP settings, skin);
	/// the phone's pages on the stand-in phone (PIN change, operator choice). Then the rules those
	/// pages follow.
	/// </summary>
	[Collection("Program")]
	public class SettingsTests
	{
		private static bool settingsLoaded;

		/// <summary>
		/// The program's start, with what the settings saved read back (as Program.Main does once
		/// the engine runs).
		/// </summary>
		private static void Start()
		{
			TestProgram.Start();
			if (!settingsLoaded)
			{
				SettingsForm.LoadSavedSettings(SkinInfo.LoadFromFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skins"), "en", "en"));
				settingsLoaded = true;
			}
		}

		/// <summary>
		/// The settings window shown on the page iPage, for iPhone (null: the program's own pages).
		/// </summary>
		private static SettingsForm OpenSettings(PhoneBase iPhone, SettingsForm.SettingsPage iPage)
		{
			Start();
			SettingsForm form = iPhone == null ? new SettingsForm(null, null, false) : new SettingsForm(iPhone);
			form.SetPendingPage(iPage);
			form.Show();
			TestProgram.Pump(300);
			return form;
		}

		/// <summary>
		/// Closes the window with its Close button, which keeps what was changed.
		/// </summary>
		private static void CloseSettings(SettingsForm iForm)
		{
			TestProgram.Find<Button>(iForm, "_buttonClose").PerformClick();
			TestProgram.Pump(200);
			Assert.True(iForm.IsDisposed || !iForm.Visible);
		}

		/// <summary>
		/// The first control of type T under iParent.
		/// </summary>
		private static T FindType<T>(Control iParent) where T : Control
		{
			foreach (Control child in iParent.Controls)
			{
				if (child is T)
				{
					return (T)child;
				}
				T found = FindType<T>(child);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static void Select(ListView iList, string iText, int iColumn)
		{
			foreach (ListViewItem item in iList.Items)
			{
				if (item.SubItems[iColumn].Text == iText)
				{
					item.Selected = true;
					item.Focused = true;
					return;
				}
			}
			Assert.True(false, iText + " is not listed.");
		}

		private static bool Lists(ListView iList, string iText, int iColumn)
		{
			foreach (ListViewItem item in iList.Items)
			{
				if (item.SubItems.Count > iColumn && item.SubItems[iColumn].Text == iText)
				{
					return true;
				}
			}
			return false;
		}

		private static IConnectionManager Manager
		{
			get { return ConnectionManagerHolder.GetConnectionManager(true); }
		}

		private static SmartConnectManager SmartConnect
		{
			get { return (SmartConnectManager)SmartConnectManagerHolder.GetSmartConnectManager(); }
		}

		/// <summary>
		/// Answers the connection wizard: a new GPRS/EDGE/3G connection of that name and access
		/// point, with the requested quality of service given.
		/// </summary>
		private static Timer AnswerNewFastConnection(string iName, string iApn, int iPriority, string iMaxDownload)
		{
			return TestProgram.Answer<ConnectionsEditorForm>(delegate(ConnectionsEditorForm wizard)
			{
				TestProgram.Find<RadioButton>(wizard, "radioButtonCreateNewConnection").Checked = true;
				TestProgram.Find<RadioButton>(wizard, "radioButtonFastConnection").Checked = true;
				TestProgram.Find<Button>(wizard, "buttonNext").PerformClick();
				TestProgram.Find<TextBox>(wizard, "textBoxConnectionName").Text = iName;
				TestProgram.Find<TextBox>(wizard, "textBoxAPNName").Text = iApn;
				TestProgram.Find<TextBox>(wizard, "textBoxUserName").Text = "ada";
				TestProgram.Find<TextBox>(wizard, "textBoxPassword").Text = "secret";
				FindType<QosParameters>(wizard).RequestedComboBoxPriority = iPriority;
				FindType<R99QosParameters>(wizard).RequestedTextBoxMaxDownload = iMaxDownload;
				TestProgram.Find<Button>(wizard, "buttonTerminate").PerformClick();
			});
		}

		[Fact]
		public void ConnectionProfiles_AddModifyDelete_KeptInTheConnectionManager()
		{
			// A network (Wi-Fi) profile: the connection manager keeps it without a phone's modem.
			SettingsForm form = OpenSettings(null, SettingsForm.SettingsPage.SettingsNetworkConnectionManager);
			ConnectionNetworkPage page = FindType<ConnectionNetworkPage>(form);
			Timer answer = TestProgram.Answer<ConnectionsEditorForm>(delegate(ConnectionsEditorForm wizard)
			{
				// The scan lists networks: the manual choice (which empties the name) comes first.
				TestProgram.Find<RadioButton>(wizard, "radioButtonManual").Checked = true;
				TestProgram.Find<TextBox>(wizard, "textBoxProfileName").Text = "Office Wi-Fi";
				TestProgram.Find<TextBox>(wizard, "textBoxSsid").Text = "OfficeNet";
				TestProgram.Find<Button>(wizard, "buttonTerminate").PerformClick();
			});
			TestProgram.Find<Button>(page, "buttonNewConnection").PerformClick();
			answer.Stop();
			CloseSettings(form);
			ConnectionProfileWirelessLan added = Manager.GetProfile("Office Wi-Fi") as ConnectionProfileWirelessLan;
			Assert.NotNull(added);
			Assert.Equal("OfficeNet", added.Ssid);

			form = OpenSettings(null, SettingsForm.SettingsPage.SettingsNetworkConnectionManager);
			page = FindType<ConnectionNetworkPage>(form);
			Select(TestProgram.Find<ListView>(page, "listviewProfiles"), "Office Wi-Fi", 1);
			answer = TestProgram.Answer<ConnectionsEditorForm>(delegate(ConnectionsEditorForm wizard)
			{
				Assert.Equal("OfficeNet", TestProgram.Find<TextBox>(wizard, "textBoxSsid").Text);
				TestProgram.Find<TextBox>(wizard, "textBoxSsid").Text = "OfficeNet5";
				TestProgram.Find<Button>(wizard, "buttonTerminate").PerformClick();
			});
			TestProgram.Find<Button>(page, "buttonModifyConnection").PerformClick();
			answer.Stop();
			CloseSettings(form);
			Assert.Equal("OfficeNet5", ((ConnectionProfileWirelessLan)Manager.GetProfile("Office Wi-Fi")).Ssid);

			form = OpenSettings(null, SettingsForm.SettingsPage.SettingsNetworkConnectionManager);
			page = FindType<ConnectionNetworkPage>(form);
			Select(TestProgram.Find<ListView>(page, "listviewProfiles"), "Office Wi-Fi", 1);
			TestProgram.Find<Button>(page, "buttonRemoveConnection").PerformClick();
			Assert.False(Lists(TestProgram.Find<ListView>(page, "listviewProfiles"), "Office Wi-Fi", 1));
			CloseSettings(form);
			Assert.Null(Manager.GetProfile("Office Wi-Fi"));
		}

		[Fact]
		public void QualityOfService_OfAFastConnection_IsKeptInTheProfileAndShownAgain()
		{
			SettingsForm form = OpenSettings(null, SettingsForm.SettingsPage.ConnectionManager);
			DialupConnectionControl page = FindType<DialupConnectionControl>(form);
			Timer answer = AnswerNewFastConnection("QoS GPRS", "internet.qos", 2, "384");
			TestProgram.Find<Button>(page, "buttonNewConnection").PerformClick();
			answer.Stop();
			ConnectionProfileUmtsEdgeGprs edited = (ConnectionProfileUmtsEdgeGprs)page.AddedProfiles["QoS GPRS"].Profile;
			Assert.Equal("internet.qos", edited.AccessPointName);
			Assert.Equal(2, edited.RequestedQualityOfService.Precedence);
			Assert.Equal(384, edited.RequestedQualityOfServiceR99.MaximumBitrateDownload);

			Select(TestProgram.Find<ListView>(page, "listviewProfiles"), "QoS GPRS", 1);
			int shownPriority = -1;
			string shownDownload = null;
			answer = TestProgram.Answer<ConnectionsEditorForm>(delegate(ConnectionsEditorForm wizard)
			{
				shownPriority = FindType<QosParameters>(wizard).RequestedComboBoxPriority;
				shownDownload = FindType<R99QosParameters>(wizard).RequestedTextBoxMaxDownload;
				TestProgram.Find<Button>(wizard, "buttonCancel").PerformClick();
			});
			TestProgram.Find<Button>(page, "buttonModifyConnection").PerformClick();
			answer.Stop();
			// Closed without Close: nothing is saved (a dial-up profile needs the phone's modem).
			form.Close();
			Assert.Equal(2, shownPriority);
			Assert.Equal("384", shownDownload);
		}

		/// <summary>
		/// The settings window as the dashboard's Settings button opens it, on its 2G-3G page;
		/// iChange runs there, then Close.
		/// </summary>
		private static void ChangeMobileConnections(DashboardForm iDashboard, Action<DialupConnectionControl> iChange)
		{
			Timer answer = TestProgram.Answer<SettingsForm>(delegate(SettingsForm form)
			{
				TreeView pages = TestProgram.Find<TreeView>(form, "_pages");
				foreach (TreeNode node in pages.Nodes)
				{
					foreach (TreeNode child in node.Nodes)
					{
						if (child.Text == Localizer2.GetString("LB_MOBILE_CONNECTIONS_SETTINGS"))
						{
							pages.SelectedNode = child;
						}
					}
				}
				iChange(FindType<DialupConnectionControl>(form));
				CloseSettings(form);
			});
			TestProgram.Find<Button>(iDashboard, DashboardForm.SettingsButton).PerformClick();
			answer.Stop();
		}

		[Fact]
		public void AFastConnectionMadeInTheWizard_IsSavedOnThePhonesModem_DialledByConnectAndHungUp()
		{
			PhoneBase phone = TestProgram.Phone;
			using (DashboardForm dashboard = TestProgram.OpenDashboard())
			{
				// The status timer attaches the phone's modem to its TAPI line.
				TestProgram.PumpUntil(delegate { ModemDevice modem = ModemDevice.FindDevice(phone.SerialNumber); return modem != null && modem.TapiLine != null; }, 90, "The phone's modem found no line");
				string name = "Standin Web " + Guid.NewGuid().ToString("N").Substring(0, 6);
				ChangeMobileConnections(dashboard, delegate(DialupConnectionControl page)
				{
					Timer wizard = AnswerNewFastConnection(name, "internet.standin", 2, "384");
					TestProgram.Find<Button>(page, "buttonNewConnection").PerformClick();
					wizard.Stop();
					Select(TestProgram.Find<ListView>(page, "listviewProfiles"), name, 1);
					TestProgram.Find<Button>(page, "buttonSetDefault").PerformClick();
				});
				ConnectionProfileUmtsEdgeGprs profile = (ConnectionProfileUmtsEdgeGprs)Manager.GetProfile(name);
				Assert.Equal("internet.standin|ada|secret", profile.AccessPointName + "|" + profile.Login + "|" + profile.Password);
				Assert.Same(profile, Manager.DefaultConnectionProfile);

				Control state = TestProgram.Find<Control>(dashboard, DashboardForm.ConnectLabelIndicator);
				TestProgram.Find<Button>(dashboard, DashboardForm.ConnectButton).PerformClick();
				TestProgram.PumpUntil(delegate { return state.Text == "Connected"; }, 60, "Not connected: " + state.Text);
				TestProgram.PumpUntil(delegate { return Manager.GetStatistics(profile) != null; }, 30, "No statistics while connected");
				TestProgram.Find<Button>(dashboard, DashboardForm.DisconnectButton).PerformClick();
				TestProgram.PumpUntil(delegate { return state.Text == "Not connected"; }, 60, "Not hung up: " + state.Text);

				// Reopened, Modify shows the saved quality of service (on the screen, though the
				// settings centred on the dashboard overflow it); Delete removes the profile.
				string shown = null;
				bool onScreen = false;
				ChangeMobileConnections(dashboard, delegate(DialupConnectionControl page)
				{
					ListView list = TestProgram.Find<ListView>(page, "listviewProfiles");
					Select(list, name, 1);
					Timer modify = TestProgram.Answer<ConnectionsEditorForm>(delegate(ConnectionsEditorForm wizard)
					{
						shown = FindType<QosParameters>(wizard).RequestedComboBoxPriority + "|" + FindType<R99QosParameters>(wizard).RequestedTextBoxMaxDownload;
						onScreen = Screen.FromControl(wizard).WorkingArea.Contains(wizard.Location);
						TestProgram.Find<Button>(wizard, "buttonCancel").PerformClick();
					});
					TestProgram.Find<Button>(page, "buttonModifyConnection").PerformClick();
					modify.Stop();
					Select(list, name, 1);
					TestProgram.Find<Button>(page, "buttonRemoveConnection").PerformClick();
				});
				Assert.Equal("2|384", shown);
				Assert.True(onScreen);
				Assert.Null(Manager.GetProfile(name));
				dashboard.Close();
			}
		}

		[Fact]
		public void Pools_NewPoolSetAsDefault_KeptInSmartConnect()
		{
			SettingsForm form = OpenSettings(null, SettingsForm.SettingsPage.PoolOfConnections);
			PoolOfConnections page = FindType<PoolOfConnections>(form);
			Timer answer = TestProgram.Answer<PoolOfConnectionsEditor>(delegate(PoolOfConnectionsEditor editor)
			{
				TestProgram.Find<TextBox>(editor, "textBoxPoolName").Text = "Travel";
				TestProgram.Find<Button>(editor, "buttonOk").PerformClick();
			});
			TestProgram.Find<Button>(page, "buttonNewConnection").PerformClick();
			answer.Stop();
			ListView pools = TestProgram.Find<ListView>(page, "listviewProfiles");
			Select(pools, "Travel", 1);
			TestProgram.Find<Button>(page, "buttonSetDefault").PerformClick();
			CloseSettings(form);
			ControlFile travel = SmartConnect.GetPool("Travel");
			Assert.NotNull(travel);
			Assert.Equal(travel.PoolId, SmartConnect.GetDefaultPool().PoolId);

			form = OpenSettings(null, SettingsForm.SettingsPage.PoolOfConnections);
			pools = TestProgram.Find<ListView>(FindType<PoolOfConnections>(form), "listviewProfiles");
			Assert.True(Lists(pools, "Travel", 1));
			Select(pools, "Travel", 1);
			TestProgram.Find<Button>(FindType<PoolOfConnections>(form), "buttonRemoveConnection").PerformClick();
			CloseSettings(form);
			Assert.Null(SmartConnect.GetPool("Travel"));
		}

		[Fact]
		public void WisprLogin_IsSavedInThePreferencesAndShownAgain()
		{
			SettingsForm form = OpenSettings(null, SettingsForm.SettingsPage.Wispr);
			WisprCredentialsPanel page = FindType<WisprCredentialsPanel>(form);
			TestProgram.Find<TextBox>(page, "tbWisprLogin").Text = "ada@hotspot";
			TestProgram.Find<TextBox>(page, "tbWisprPassword").Text = "engine";
			CloseSettings(form);

			UserPreferences.LoadPreferences();
			Assert.Equal("ada@hotspot", UserPreferences.WisprLogin);
			form = OpenSettings(null, SettingsForm.SettingsPage.Wispr);
			page = FindType<WisprCredentialsPanel>(form);
			Assert.Equal("ada@hotspot", page.Login);
			Assert.Equal("engine", page.Password);
			form.Close();
		}

		[Fact]
		public void TcpIpOptimiser_RestoresTheLastBackupIntoTheRegistry()
		{
			Start();
			// The system's TCP/IP key, as Windows has it.
			Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Services\\Tcpip\\Parameters").Close();
			TcpIpOptimiser.BackupTCPIP(i.AppPaths.b(), new TcpIpOptimiser.TcpIpSettings(65535, -1, 1, -1, 64));
			bool needAdmin;
			Assert.True(TcpIpOptimiser.OptimiseTCPIP(new TcpIpOptimiser.TcpIpSettings(8192, -1, 0, -1, 128), out needAdmin));
			SettingsForm form = OpenSettings(null, SettingsForm.SettingsPage.TcpIpOptimal);
			TcpIpOptimisePanel page = FindType<TcpIpOptimisePanel>(form);
			LinkLabel restore = TestProgram.Find<LinkLabel>(page, "linkRestoreBackup");
			Assert.True(restore.Enabled);
			typeof(TcpIpOptimisePanel).GetMethod("restoreBackup_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { restore, null });
			form.Close();
			TcpIpOptimiser.TcpIpSettings current = TcpIpOptimiser.ReadCurrentSettings();
			Assert.Equal(65535, current.TcpWindowSize);
			Assert.Equal(64, current.DefaultTTL);
		}

		[Fact]
		public void Skin_ChosenSkin_IsTheOneTheNextStartUses()
		{
			string skins = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skins");
			string night = Path.Combine(skins, "Night.wpskininfo");
			File.WriteAllText(night, File.ReadAllText(Path.Combine(skins, "Default.wpskininfo")).Replace("<label>Default</label>", "<label>Night</label>").Replace("<label_en>Default</label_en>", "<label_en>Night</label_en>"));
			File.Copy(Path.Combine(skins, "Default.wpskin"), Path.Combine(skins, "Night.wpskin"), true);
			SkinInfo startSkin = Localizer2.CurSkin;
			try
			{
				SettingsForm form = OpenSettings(null, SettingsForm.SettingsPage.Appearance);
				ListView list = TestProgram.Find<ListView>(FindType<SkinSettingsPanel>(form), "listViewSkin");
				list.Items["Night"].Selected = true;
				CloseSettings(form);

				Localizer2.CurSkin = startSkin;
				SettingsForm.LoadSavedSettings(SkinInfo.LoadFromFolder(skins, "en", "en"));
				Assert.Equal("Night", Localizer2.CurSkin.Name);
			}
			finally
			{
				File.Delete(night);
				File.Delete(Path.Combine(skins, "Night.wpskin"));
				UserPreferences.Skin = startSkin.Name;
				UserPreferences.SavePreferences();
				Localizer2.CurSkin = startSkin;
			}
		}

		/// <summary>
		/// Turns the SIM's PIN request on or off on the phone's security page, with the PIN iPin.
		/// </summary>
		private static void SetPinRequest(PhoneBase iPhone, bool iEnabled, string iPin)
		{
			SettingsForm form = OpenSettings(iPhone, SettingsForm.SettingsPage.DeviceSecurity);
			try
			{
				DeviceSecurityPanel page = FindType<DeviceSecurityPanel>(form);
				TestProgram.Find<RadioButton>(page, iEnabled ? "radioButtonEnable" : "radioButtonDisable").Checked = true;
				TestProgram.Find<TextBox>(page, "tbPinCode").Text = iPin;
				TestProgram.Find<Button>(page, "btPinSettingsApply").PerformClick();
				Assert.Equal(iEnabled, TestProgram.Find<RadioButton>(page, "radioButtonEnable").Checked);
			}
			finally
			{
				form.Close();
			}
		}

		/// <summary>
		/// Types the PINs on the PIN page and clicks Change; returns the result shown.
		/// </summary>
		private static string ChangePin(PinChangeControl iPage, string iCurrent, string iNew)
		{
			TestProgram.Find<TextBox>(iPage, "textBoxCurrentPin").Text = iCurrent;
			TestProgram.Find<TextBox>(iPage, "textBoxNewPin").Text = iNew;
			TestProgram.Find<TextBox>(iPage, "textBoxConfirmPin").Text = iNew;
			TestProgram.Find<Button>(iPage, "buttonChange").PerformClick();
			return TestProgram.Find<Label>(iPage, "labelResult").Text;
		}

		[Fact]
		public void PinChange_ChangesTheStandinSimPin()
		{
			PhoneBase phone = TestProgram.Phone;
			// A SIM changes its PIN only while it asks for it: turned on first on the security page.
			SetPinRequest(phone, true, "1234");
			SettingsForm form = OpenSettings(phone, SettingsForm.SettingsPage.SimPinCode);
			PinChangeControl page = FindType<PinChangeControl>(form);
			try
			{
				Assert.Equal(Localizer2.GetString("MG_PIN_CHANGED"), ChangePin(page, "1234", "4321"));
				// The old PIN is now refused.
				Assert.Equal(Localizer2.GetString("LB_BAD_SIM_PIN"), ChangePin(page, "1234", "1111"));
			}
			finally
			{
				ChangePin(page, "4321", "1234");
				form.Close();
				SetPinRequest(phone, false, "1234");
			}
		}

		[Fact]
		public void OperatorSelection_ManualChoiceOfTheListedOperator_IsTakenByThePhone()
		{
			PhoneBase phone = TestProgram.Phone;
			SettingsForm form = OpenSettings(phone, SettingsForm.SettingsPage.DeviceInfo);
			OperatorSelectionForm shown = null;
			Timer answer = TestProgram.Answer<OperatorSelectionForm>(delegate(OperatorSelectionForm dialog)
			{
				shown = dialog;
				ListView operators = TestProgram.Find<ListView>(dialog, "operatorList");
				TestProgram.PumpUntil(delegate { return operators.Items.Count > 0 && operators.Enabled; }, 30, "No operator was listed.");
				operators.Items[0].Selected = true;
				TestProgram.Find<Button>(dialog, "okButton").PerformClick();
				TestProgram.PumpUntil(delegate { return dialog.DialogResult != DialogResult.None; }, 30, "The phone did not answer the choice.");
			});
			TestProgram.Find<Button>(FindType<PageDeviceInformation>(form), "buttonSelectOperator").PerformClick();
			answer.Stop();
			form.Close();
			Assert.NotNull(shown);
			Assert.True(shown.HasChanged);
			Assert.Equal(DialogResult.OK, shown.DialogResult);
			Assert.Equal("20815", shown.OperatorCode);
		}

		/// <summary>
		/// A page of profiles, to see its rules on the rows given.
		/// </summary>
		private class ProfilesPage : ProfileManagerBase
		{
			public void Show(params string[] iNames)
			{
				List<ConnectionProfile> profiles = new List<ConnectionProfile>();
				foreach (string name in iNames)
				{
					ConnectionProfileGsm profile = new ConnectionProfileGsm();
					profile.Name = name;
					profiles.Add(profile);
				}
				FillProfiles(profiles);
			}
		}

		[Fact]
		public void UniqueProfileName_TakesTheFirstFreeNumber()
		{
			Start();
			ProfilesPage page = new ProfilesPage();
			page.Show("Work", "Work (2)", "Home");
			Assert.Equal("Work (3)", page.MakeUniqueName("Work"));
			Assert.Equal("Home (2)", page.MakeUniqueName("Home"));
			Assert.Equal("Travel", page.MakeUniqueName("Travel"));
		}

		[Fact]
		public void ConnectionWizard_WithoutAccessPoint_StaysOpenAndAddsNothing()
		{
			SettingsForm form = OpenSettings(null, SettingsForm.SettingsPage.ConnectionManager);
			DialupConnectionControl page = FindType<DialupConnectionControl>(form);
			bool stayedOpen = false;
			Timer answer = TestProgram.Answer<ConnectionsEditorForm>(delegate(ConnectionsEditorForm wizard)
			{
				TestProgram.Find<RadioButton>(wizard, "radioButtonCreateNewConnection").Checked = true;
				TestProgram.Find<RadioButton>(wizard, "radioButtonFastConnection").Checked = true;
				TestProgram.Find<Button>(wizard, "buttonNext").PerformClick();
				TestProgram.Find<TextBox>(wizard, "textBoxConnectionName").Text = "No APN";
				TestProgram.Find<Button>(wizard, "buttonTerminate").PerformClick();
				TestProgram.Pump(200);
				stayedOpen = wizard.Visible && wizard.DialogResult == DialogResult.None;
				TestProgram.Find<Button>(wizard, "buttonCancel").PerformClick();
			});
			TestProgram.Find<Button>(page, "buttonNewConnection").PerformClick();
			answer.Stop();
			CloseSettings(form);
			Assert.True(stayedOpen);
			Assert.Null(Manager.GetProfile("No APN"));
		}

		[Fact]
		public void PinChange_RefusesBadPinsBeforeAskingThePhone()
		{
			Assert.True(PinChangeControl.IsValidPin("1234"));
			Assert.True(PinChangeControl.IsValidPin("12345678"));
			Assert.False(PinChangeControl.IsValidPin("123"));
			Assert.False(PinChangeControl.IsValidPin("123456789"));
			Assert.False(PinChangeControl.IsValidPin("12a4"));
			Assert.False(PinChangeControl.IsValidPin(null));
		}

		[Fact]
		public void Pools_APoolAddedThenRemovedBeforeSaving_NeverReachesSmartConnect()
		{
			SettingsForm form = OpenSettings(null, SettingsForm.SettingsPage.PoolOfConnections);
			PoolOfConnections page = FindType<PoolOfConnections>(form);
			Timer answer = TestProgram.Answer<PoolOfConnectionsEditor>(delegate(PoolOfConnectionsEditor editor)
			{
				TestProgram.Find<TextBox>(editor, "textBoxPoolName").Text = "Weekend";
				TestProgram.Find<Button>(editor, "buttonOk").PerformClick();
			});
			TestProgram.Find<Button>(page, "buttonNewConnection").PerformClick();
			answer.Stop();
			ListView pools = TestProgram.Find<ListView>(page, "listviewProfiles");
			Select(pools, "Weekend", 1);
			TestProgram.Find<Button>(page, "buttonRemoveConnection").PerformClick();
			Assert.False(Lists(pools, "Weekend", 1));
			Assert.Null(page.NewUserDefinedPools);
			Assert.Null(page.RemovedUserDefinedPools);
			CloseSettings(form);
			Assert.Null(SmartConnect.GetPool("Weekend"));
		}

		[Fact]
		public void PoolEditor_AnEmptyName_IsRefused()
		{
			Start();
			PoolOfConnectionsEditor editor = new PoolOfConnectionsEditor();
			editor.Show();
			TestProgram.Find<Button>(editor, "buttonOk").PerformClick();
			Assert.Equal(DialogResult.None, editor.DialogResult);
			Assert.True(editor.Visible);
			editor.Close();
		}
	}
}
