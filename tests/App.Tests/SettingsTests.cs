using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using ActiveSync;
using App.CallHistory;
using App.Contacts.Simulator;
using App.CallLists;
using App.Common;
using App.Dialogs;
using App.Logging;
using App.Sims;
using Configuration;
using ConnectionModel;
using Connections;
using ConnectionParameters;
using Dialer;
using Drivers;
using Quasato.Connection;
using Quasato.SmartConnect;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The settings window as the dashboard opens it, with the pages the product has: its pages
	/// changed, the window closed with Close, and what was kept read back (connection profiles
	/// with their quality of service, a mobile one dialled by the dashboard's Connect, pools,
	/// WISPr login, TCP/IP settings, skin, SmartConnect's strategy, Mobile IP, expert, live
	/// update, seamless key); the phone's pages on the stand-in phone (PIN change, operator
	/// choice, call forwarding, name and voicemail number, date and time, backup folder). Then
	/// the rules those pages follow.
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
			SettingsForm form = ConnectionBase.SetProductPages(new SettingsForm(iPhone, null, false));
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
		/// The page T shown on iPage, changed by iChange, the window closed with Close and the
		/// preferences read back; then the window opened again on that page, where iCheck sees it.
		/// </summary>
		private static void ChangeAndReopen<T>(PhoneBase iPhone, SettingsForm.SettingsPage iPage, Action<T> iChange, Action<T> iCheck) where T : Control
		{
			SettingsForm form = OpenSettings(iPhone, iPage);
			iChange(FindType<T>(form));
			CloseSettings(form);
			UserPreferences.LoadPreferences();
			form = OpenSettings(iPhone, iPage);
			try
			{
				iCheck(FindType<T>(form));
			}
			finally
			{
				form.Close();
			}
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

		/// <summary>
		/// A key typed in the network name of a new Wi-Fi connection: the wizard's page has no
		/// parent page to retitle.
		/// </summary>
		[Fact]
		public void ConnectionWizard_AKeyTypedInTheNetworkName_RaisesNoError()
		{
			SettingsForm form = OpenSettings(null, SettingsForm.SettingsPage.SettingsNetworkConnectionManager);
			ConnectionNetworkPage page = FindType<ConnectionNetworkPage>(form);
			Exception typed = null;
			Timer answer = TestProgram.Answer<ConnectionsEditorForm>(delegate(ConnectionsEditorForm wizard)
			{
				TestProgram.Find<RadioButton>(wizard, "radioButtonManual").Checked = true;
				try
				{
					typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(TestProgram.Find<TextBox>(wizard, "textBoxSsid"), new object[] { new KeyPressEventArgs('O') });
				}
				catch (TargetInvocationException e)
				{
					typed = e.InnerException;
				}
				TestProgram.Find<Button>(wizard, "buttonCancel").PerformClick();
			});
			TestProgram.Find<Button>(page, "buttonNewConnection").PerformClick();
			answer.Stop();
			CloseSettings(form);
			Assert.Null(typed);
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
		public void Shortcut_ToAProgramGivenWithItsPathAndArguments_KeepsThePath()
		{
			string program = Path.Combine(Path.GetTempPath(), "standin-tool.exe");
			File.WriteAllText(program, "");
			string name = "Tool " + Guid.NewGuid().ToString("N").Substring(0, 6);
			SettingsForm form = OpenSettings(null, SettingsForm.SettingsPage.Shorcuts);
			Timer answer = TestProgram.Answer<ShortcutForm>(delegate(ShortcutForm dialog)
			{
				TestProgram.Find<TextBox>(dialog, "tbShortcutName").Text = name;
				TestProgram.Find<TextBox>(dialog, "tbApplicationName").Text = program + " --help";
				TestProgram.Find<Button>(dialog, "buttonOk").PerformClick();
			});
			TestProgram.Find<Button>(FindType<ShortcutsPanel>(form), "btnAdd").PerformClick();
			answer.Stop();
			CloseSettings(form);
			App.Dialogs.Shortcut added = ShortcutStore.GetInstance().Find(name);
			ShortcutStore.GetInstance().Remove(name);
			ShortcutStore.GetInstance().Save();
			File.Delete(program);
			Assert.NotNull(added);
			Assert.Equal(program, added.ApplicationName);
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
		/// The nodes of the tree, each followed by its children.
		/// </summary>
		private static IEnumerable<TreeNode> Nodes(TreeNodeCollection iNodes)
		{
			foreach (TreeNode node in iNodes)
			{
				yield return node;
				foreach (TreeNode child in Nodes(node.Nodes))
				{
					yield return child;
				}
			}
		}

		[Fact]
		public void TheDashboardsSettings_ShowThePagesOfTheProduct_OnTheScreen()
		{
			Assert.NotNull(TestProgram.Phone);
			Start();
			DashboardForm dashboard = TestProgram.OpenDashboard();
			// The dashboard's phone: the first the engine lists, connected or not.
			TestProgram.PumpUntil(() => dashboard.Phone != null, 60, "The dashboard shows no phone.");
			List<Type> shown = new List<Type>();
			Rectangle bounds = Rectangle.Empty;
			Timer answer = TestProgram.Answer<SettingsForm>(delegate(SettingsForm form)
			{
				bounds = form.Bounds;
				TreeView tree = TestProgram.Find<TreeView>(form, "_pages");
				foreach (TreeNode node in Nodes(tree.Nodes))
				{
					tree.SelectedNode = node;
					Control.ControlCollection pages = TestProgram.Find<Panel>(form, "_panelPage").Controls;
					shown.Add(pages.Count > 0 ? pages[0].GetType() : null);
				}
				form.Close();
			});
			TestProgram.Find<Button>(dashboard, DashboardForm.SettingsButton).PerformClick();
			answer.Stop();
			dashboard.Close();
			Assert.True(Screen.PrimaryScreen.WorkingArea.Contains(bounds), bounds + " is off the screen.");
			foreach (Type page in new Type[] { typeof(App.Common.SmartConnectDialog), typeof(PageDialupAdvanced), typeof(MobileIPPanel), typeof(ExpertSettings), typeof(LiveUpdatePanel), typeof(SeamlessKeySettingsPanel), typeof(PhoneExplorerPanel), typeof(DeviceParametersPanel), typeof(DateAndTimePanel), typeof(BackupPanel) })
			{
				Assert.Contains(page, shown);
			}
		}

		/// <summary>
		/// The page's button iButton clicked (Check all, Apply) and its work done: the page is
		/// enabled again once its notice closes, then reads the four forwardings again.
		/// </summary>
		private static void ClickAndWait(CallForwardingPanel iPage, string iButton)
		{
			TestProgram.Find<Button>(iPage, iButton).PerformClick();
			TestProgram.PumpUntil(() => iPage.Enabled && TestProgram.Find<CheckBox>(iPage, "checkBoxFwdNotReach").Enabled, 30, iButton + " did not reach the phone.");
			TestProgram.Pump(4000);
		}

		[Fact]
		public void CallForwarding_ReadAndApplied_WithNoDialerOpen()
		{
			PhoneBase phone = TestProgram.Phone;
			string number = "+3362" + DateTime.Now.ToString("HHmmssf");
			// The dashboard, whose thread the phone's events are handed to.
			DashboardForm dashboard = TestProgram.OpenDashboard();
			SettingsForm form = OpenSettings(phone, SettingsForm.SettingsPage.CallForwarding);
			try
			{
				CallForwardingPanel page = FindType<CallForwardingPanel>(form);
				ClickAndWait(page, "btCallForwardingSettingsCheckAllStatus");
				TestProgram.Find<CheckBox>(page, "checkBoxFwdBusy").Checked = true;
				TestProgram.Find<TextBox>(page, "textBoxFwdBusy").Text = number;
				ClickAndWait(page, "btCallForwardingSettingsApply");
				form.Close();
				// Read back by a new window.
				form = OpenSettings(phone, SettingsForm.SettingsPage.CallForwarding);
				page = FindType<CallForwardingPanel>(form);
				ClickAndWait(page, "btCallForwardingSettingsCheckAllStatus");
				Assert.Equal(CheckState.Checked, TestProgram.Find<CheckBox>(page, "checkBoxFwdBusy").CheckState);
				Assert.Equal(number, TestProgram.Find<TextBox>(page, "textBoxFwdBusy").Text);
			}
			finally
			{
				form.Close();
				dashboard.Close();
			}
		}

		[Fact]
		public void DeviceParameters_NameAndVoicemailNumber_KeptByThePhone_AndDialledByTheVoicemailKey()
		{
			PhoneBase phone = TestProgram.Phone;
			string name = phone.Name;
			string voicemail = "+3361" + DateTime.Now.ToString("HHmmssff");
			try
			{
				ChangeAndReopen<DeviceParametersPanel>(phone, SettingsForm.SettingsPage.DeviceParameters, delegate(DeviceParametersPanel page)
				{
					TestProgram.Find<TextBox>(page, "textBoxMobileName").Text = "Ada's phone";
					TestProgram.Find<TextBox>(page, "textBoxVoiceMail").Text = voicemail;
					// The page keeps what it holds once the user leaves it (for Close).
					TestProgram.Find<TextBox>(page, "textBoxVoiceMail").Focus();
					TestProgram.Find<Button>(page.FindForm(), "_buttonClose").Focus();
				}, delegate(DeviceParametersPanel page)
				{
					Assert.Equal("Ada's phone", TestProgram.Find<TextBox>(page, "textBoxMobileName").Text);
					Assert.Equal(voicemail, TestProgram.Find<TextBox>(page, "textBoxVoiceMail").Text);
				});
				Assert.Equal("Ada's phone", phone.Name);

				DashboardForm dashboard = TestProgram.OpenDashboard();
				DialerPanel dialer = DialerPanel.GetInstance(phone);
				dialer.ShowDialer((IWin32Window)null);
				DialCenter calls = new DialCenter(phone);
				try
				{
					Button key = TestProgram.Find<Button>(dialer, "BTN_VOICEMAIL");
					TestProgram.PumpUntil(() => key.Enabled, 30, "The voicemail key stays disabled.");
					key.PerformClick();
					TestProgram.PumpUntil(() => calls.CurrentCalls == 1, 30, "The voicemail is not dialled.");
					Assert.Equal(voicemail, ((CallEntry)calls.CurrentCallList[0]).Number);
					TestProgram.Pump(1500);
					TestProgram.Find<Button>(dialer, "BTN_HANGUP").PerformClick();
					TestProgram.PumpUntil(() => calls.CurrentCalls == 0, 30, "The voicemail call is not hung up.");
				}
				finally
				{
					DialCenter.Release(ref calls);
					dashboard.Close();
				}
			}
			finally
			{
				phone.Name = name;
			}
		}

		[Fact]
		public void SmartConnect_KindsReorderedAndOneLeftOut_KeptInItsStrategy()
		{
			Start();
			List<NetworkProfile> start = new List<NetworkProfile>(SmartConnect);
			string first = null;
			string last = null;
			try
			{
				ChangeAndReopen<App.Common.SmartConnectDialog>(null, SettingsForm.SettingsPage.SmartConnect, delegate(App.Common.SmartConnectDialog page)
				{
					TestProgram.Find<CheckBox>(page, "_open_WiFi_NextTimeChk").Checked = false;
					ListView kinds = TestProgram.Find<ListView>(page, "_networkList");
					first = kinds.Items[0].Name;
					last = kinds.Items[kinds.Items.Count - 1].Name;
					// The first kind moved one down (the button named Up), the last one left out.
					kinds.Items[0].Selected = true;
					TestProgram.Find<Button>(page, "_upBtn").PerformClick();
					kinds.Items[kinds.Items.Count - 1].Checked = false;
				}, delegate(App.Common.SmartConnectDialog page)
				{
					ListView kinds = TestProgram.Find<ListView>(page, "_networkList");
					Assert.Equal(first, kinds.Items[1].Name);
					Assert.False(kinds.Items[kinds.Items.Count - 1].Checked);
				});
				List<NetworkProfile> kept = new List<NetworkProfile>(SmartConnect);
				Assert.Equal(first, kept[1].Label);
				Assert.True(SmartConnect.IsExcludedProfileTypesPriority(kept.Find(p => p.Label == last).ProfileId));
			}
			finally
			{
				foreach (NetworkProfile profile in start)
				{
					SmartConnect.ModifyProfileTypesPriority(profile);
				}
				SmartConnect.ResetExcludedProfileTypesPriority();
			}
		}

		[Fact]
		public void MobileIP_Parameters_KeptInThePreferences()
		{
			string nai = "ada" + DateTime.Now.Ticks + "@home.example";
			ChangeAndReopen<MobileIPPanel>(null, SettingsForm.SettingsPage.MobileIPParameters, delegate(MobileIPPanel page)
			{
				page.HomeAgents = new string[0];
				TestProgram.Find<App.Common.AddressInput>(page, "smipaHomeAddress").SetAddress("192.0.2.10");
				TestProgram.Find<TextBox>(page, "tbNai").Text = nai;
				TestProgram.Find<TextBox>(page, "tbAssociationKey").Text = "secret";
				TestProgram.Find<App.Common.AddressInput>(page, "smipaHomeAgent").SetAddress("192.0.2.1");
				TestProgram.Find<TextBox>(page, "tbIPMask").Text = "32";
				TestProgram.Find<Button>(page, "btAdd").PerformClick();
			}, delegate(MobileIPPanel page)
			{
				Assert.Equal(nai, TestProgram.Find<TextBox>(page, "tbNai").Text);
				Assert.Equal(new object[] { "192.0.2.1/32" }, TestProgram.Find<ListBox>(page, "lbHomeAgents").Items.Cast<object>().ToArray());
			});
			Assert.Equal("192.0.2.10", UserPreferences.MobileIPHomeAddress);
			Assert.Equal("secret", UserPreferences.MobileIPAssociationKey);
		}

		[Fact]
		public void SeamlessKey_StorePreferencesOnTheKey_KeptInThePreferences()
		{
			bool onKey = false;
			ChangeAndReopen<SeamlessKeySettingsPanel>(null, SettingsForm.SettingsPage.SeamlessKey, delegate(SeamlessKeySettingsPanel page)
			{
				CheckBox box = TestProgram.Find<CheckBox>(page, "checkBoxStorePrefs");
				onKey = box.Checked = !box.Checked;
			}, delegate(SeamlessKeySettingsPanel page)
			{
				Assert.Equal(onKey, TestProgram.Find<CheckBox>(page, "checkBoxStorePrefs").Checked);
			});
			Assert.Equal(onKey, UserPreferences.StorePrefsOnSeamlessKey);
		}

		[Fact]
		public void DateAndTime_Synchronisation_KeptInThePreferences()
		{
			DateSyncMode mode = (DateSyncMode)UserPreferences.DateCheck == DateSyncMode.ChangeMobileDateTime ? DateSyncMode.AskSynchronize : DateSyncMode.ChangeMobileDateTime;
			ChangeAndReopen<DateAndTimePanel>(TestProgram.Phone, SettingsForm.SettingsPage.DateAndTime, delegate(DateAndTimePanel page)
			{
				TestProgram.Find<RadioButton>(page, mode == DateSyncMode.AskSynchronize ? "radioButtonAskForSync" : "radioButtonChangeMobileDateTime").Checked = true;
			}, delegate(DateAndTimePanel page)
			{
				Assert.Equal(mode, page.SyncMode);
			});
			Assert.Equal((int)mode, UserPreferences.DateCheck);
		}

		[Fact]
		public void Backup_FilesFolder_KeptInThePreferences()
		{
			string folder = TestProgram.NewFolder("backup");
			ChangeAndReopen<BackupPanel>(TestProgram.Phone, SettingsForm.SettingsPage.Backup, delegate(BackupPanel page)
			{
				TestProgram.Find<TextBox>(page, "textBoxFilesTargetdirectory").Text = folder;
			}, delegate(BackupPanel page)
			{
				Assert.Equal(folder, TestProgram.Find<TextBox>(page, "textBoxFilesTargetdirectory").Text);
			});
			Assert.Equal(folder, UserPreferences.FilesBackupDir);
		}

		/// <summary>
		/// The check box iCheck of the program's page T turned over and its number iNumber stepped
		/// (after iMax, 1 again): both shown again after Close; returns them.
		/// </summary>
		private static Tuple<bool, decimal> ToggleAndStep<T>(SettingsForm.SettingsPage iPage, string iCheck, string iNumber, int iMax) where T : Control
		{
			bool on = false;
			decimal value = 0;
			ChangeAndReopen<T>(null, iPage, delegate(T page)
			{
				CheckBox box = TestProgram.Find<CheckBox>(page, iCheck);
				on = box.Checked = !box.Checked;
				NumericUpDown number = TestProgram.Find<NumericUpDown>(page, iNumber);
				value = number.Value = number.Value % iMax + 1;
			}, delegate(T page)
			{
				Assert.Equal(on, TestProgram.Find<CheckBox>(page, iCheck).Checked);
				Assert.Equal(value, TestProgram.Find<NumericUpDown>(page, iNumber).Value);
			});
			return Tuple.Create(on, value);
		}

		[Fact]
		public void ExpertSettings_StatusRefresh_KeptInThePreferences()
		{
			Tuple<bool, decimal> refresh = ToggleAndStep<ExpertSettings>(SettingsForm.SettingsPage.ExpertSettings, "checkBoxRefreshInfo", "numericUpDownRefreshInfo", 30);
			Assert.Equal(refresh.Item1, UserPreferences.RefreshInfo);
			Assert.Equal((int)refresh.Item2 * 60, UserPreferences.RefreshInfoFeqInSeq);
		}

		[Fact]
		public void LiveUpdate_BackgroundChecks_KeptInThePreferences()
		{
			Tuple<bool, decimal> checks = ToggleAndStep<LiveUpdatePanel>(SettingsForm.SettingsPage.Liveupdate, "checkBoxEnableBackgroundUpdate", "numericUpDownUpdate", 24);
			Assert.Equal(checks.Item1, UserPreferences.AutoCheckUpdates);
			Assert.Equal((int)checks.Item2 * 3600 * 1000, UserPreferences.AutoCheckUpdatesInterval);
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
		public void NetworkPage_DhcpWithoutAnAddress_StaysOn()
		{
			Start();
			NetworkConfigurationPage page = new NetworkConfigurationPage();
			page.UseDhcp = true;
			Assert.True(page.UseDhcp);
			page.UseDhcp = false;
			Assert.True(page.UseDhcp);
			page.IPAddress = "192.168.1.20";
			page.UseDhcp = false;
			Assert.False(page.UseDhcp);
		}

		[Fact]
		public void WirelessProfile_OfAnAdHocAccessPoint_IsInAdHocMode()
		{
			Start();
			using (WirelessProfileForm form = new WirelessProfileForm())
			{
				form.AccessPoint = new AccessPointInformation("Cafe", "00:11:22:33:44:55", false, false, "None", 0, -60, "Good");
				Assert.False(form.InfraMode);
			}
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
