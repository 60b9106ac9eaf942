using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using App.CallHistory;
using App.CallLists;
using App.CallLog;
using App.Dialogs;
using App.Gallery;
using App.Logging;
using App.Modem;
using App.Storage;
using Configuration;
using ConnectionParameters;
using JaldeVel;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The program's tests share its static state (product, engine, phones, windows): they run in
	/// this one collection, and the engine and the logger are stopped at its end, as the program
	/// does on exit.
	/// </summary>
	[CollectionDefinition("Program")]
	public class ProgramCollection : ICollectionFixture<ProgramFixture>
	{
	}

	public class ProgramFixture : IDisposable
	{
		public void Dispose()
		{
			if (TestProgram.EngineStarted)
			{
				WirelessManager.Shutdown();
			}
			SettingsForm.DisposeLogger();
		}
	}

	/// <summary>
	/// Sets the product object the way a successful ProductSettings.TryLoadProduct does (the
	/// product, then its sub-product 0): products.xml is not readable, so the jobs behind the
	/// product are tried from here. The product's PIM back-end is the Vista one.
	/// </summary>
	public class TestProduct : ProductSettings
	{
		public const int ProductId = 7014;

		/// <summary>The product's diagnostic keys (Ctrl+Shift+D).</summary>
		public const Keys DiagnosticKeys = Keys.Control | Keys.Shift | Keys.D;

		public static void Set()
		{
			if (CurrentProduct != null)
			{
				return;
			}
			Product product = new Product();
			product.Id = ProductId;
			product.Name = "Program tests";
			product.InstallName = "ProgramTests";
			product.DisplayName = "Program tests";
			product.Vendor = "Tests";
			product.InternalPath = "ProgramTests";
			product.MessageKey = "01 23 45 67 89 AB CD EF";
			product.MessageIV = "FE DC BA 98 76 54 32 10";
			product.DiscoveryTimeout = 100;
			product.SecretKeysDiagnostic = (int)DiagnosticKeys;
			// The settings pages of a product that has them all.
			product.Connections = true;
			product.SmartConnect = true;
			product.DoNotUseSmartConnect = false;
			product.UsePoolOfConnection = true;
			product.SupportBackupRestore = true;
			SubProduct sub = new SubProduct();
			sub.Id = 0;
			sub.Name = "Tests";
			sub.StoreDataInApplicationDrive = true;
			sub.LocalPhoneBooks = "Vista";
			sub.SmartSync = true;
			// A product that manages phones (not only data cards), two calls at a time.
			sub.Outphone = true;
			sub.SimultaneousCalls = 2;
			sub.Appearance = sub.Wifi = sub.TcpIpOptimise = sub.Wispr = sub.VPN = sub.MobileIP = true;
			sub.SupportCnxParametersAdvanced = sub.SupportExpertSettings = sub.SupportDebugSettings = true;
			sub.LiveUpdate = sub.ShowSeamlessKeySettings = sub.DateTimeSyncSettings = true;
			sub.ShortcutSupport = 1;
			product.SubProducts = new SubProduct[] { sub };
			CurrentProduct = product;
			AddProfile(ProductId, 0);
		}

		public static void Clear()
		{
			CurrentProduct = null;
			Profiles.Clear();
		}

		public static bool IsSet
		{
			get { return CurrentProduct != null; }
		}
	}

	/// <summary>
	/// The program's start as Program.Main does it (string tables, skin, log factory, SIM-lock
	/// handlers, engine), with the test product; and what the tests need to drive windows.
	/// </summary>
	public static class TestProgram
	{
		/// <summary>IMEI of the stand-in phone whose SIM asks no PIN.</summary>
		public const string StandinSerial = "356938035643809";

		private static bool uiReady;
		private static bool engineStarted;

		static TestProgram()
		{
			// The contacts and calendars of the Vista back-end go to a folder of this run.
			string home = Path.Combine(Path.GetTempPath(), "App.Tests." + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("USERPROFILE", Path.Combine(home, "Ada"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, "data"));
			// Without a handler, Mono ends every window of the run (Application.Exit) on an
			// exception of the windows' thread: the run writes it out and goes on, as Windows'
			// exception dialog lets one.
			Application.ThreadException += delegate(object iSender, ThreadExceptionEventArgs iArgs)
			{
				Console.WriteLine(iArgs.Exception);
			};
		}

		public static bool EngineStarted
		{
			get { return engineStarted; }
		}

		/// <summary>
		/// String tables, skin and log factory, as Program.Main loads them beside App.exe.
		/// </summary>
		public static void StartUi()
		{
			if (uiReady)
			{
				return;
			}
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			Localizer2.Localizer = new Localizer(new FileResourceResolver(Path.Combine(Path.Combine(folder, "Strings"), "strings_")), "en");
			Localizer2.Localizer.SetLocale("en");
			SkinInfo[] skins = SkinInfo.LoadFromFolder(Path.Combine(folder, "Skins"), "en", "en");
			Localizer2.CurSkin = skins.Length > 0 ? skins[0] : null;
			CategoryLogger.Register(SettingsForm.SettingsLogger);
			uiReady = true;
		}

		/// <summary>
		/// The engine started by the program with the test product.
		/// </summary>
		public static void Start()
		{
			StartUi();
			if (engineStarted)
			{
				return;
			}
			TestProduct.Set();
			SimLockPhone.RegisterHandlers();
			WirelessManager.InitializeWireless(TestProduct.ProductId, true, null);
			// The devices known from their caches and the SIM registry, which the connection of a
			// phone looks its SIM up in.
			PhoneBase.LoadDevices(false);
			engineStarted = true;
		}

		/// <summary>
		/// The stand-in phone once the engine has connected it.
		/// </summary>
		public static PhoneBase Phone
		{
			get
			{
				Start();
				DateTime end = DateTime.Now.AddSeconds(60);
				while (DateTime.Now < end)
				{
					foreach (PhoneBase phone in PhoneBase.ConnectedPhones)
					{
						// Connected once a later refresh has raised its Connected event.
						if (phone.SerialNumber == StandinSerial && phone.IsConnected)
						{
							return phone;
						}
					}
					PhoneBase.RefreshDevices();
					Pump(200);
				}
				throw new TimeoutException("The engine did not connect the stand-in phone " + StandinSerial + ".");
			}
		}

		/// <summary>
		/// The PIN requests the program's PIN dialog has shown for the stand-in phone whose SIM
		/// asks for its PIN.
		/// </summary>
		public static int PinRequests;

		/// <summary>
		/// The stand-in phone whose SIM asks for its PIN (Standin GSM200), once the engine has
		/// connected it: its PIN dialog, registered as Program.Main does, is answered with a wrong
		/// PIN first, then with the right one (1234).
		/// </summary>
		public static PhoneBase LockedPhone
		{
			get
			{
				Start();
				PhoneBase.SecurityCodeHandler ask = Calls.PinEntryDialog.ReadSecurityCode;
				PhoneBase.OnReadSecurityCode += ask;
				// The program's status timer scans from its start, every few hundred ms; a test
				// calls RefreshDevices only while it waits, and the engine skips its scan until 10 s
				// have passed since the last one: the scan is forced, as the engine forces it.
				Rescan.Force();
				System.Windows.Forms.Timer answer = null;
				answer = Answer<Calls.PinEntryDialog>(delegate(Calls.PinEntryDialog dialog)
				{
					Find<TextBox>(dialog, "textBoxPin").Text = ++PinRequests == 1 ? "0000" : "1234";
					Find<Button>(dialog, "buttonOk").PerformClick();
					answer.Start();
				});
				try
				{
					PhoneBase phone = WaitConnected("356938035643817", 90);
					if (phone != null)
					{
						return phone;
					}
				}
				finally
				{
					answer.Stop();
					PhoneBase.OnReadSecurityCode -= ask;
				}
				PhoneBase locked = PhoneBase.GetBySerialNumber("356938035643817");
				throw new TimeoutException("The engine did not connect the stand-in phone whose SIM asks for its PIN (" + PinRequests + " requests, " + (locked == null ? "not found" : locked.Status + " " + locked.SecurityStatus) + ").");
			}
		}

		/// <summary>IMEI of the stand-in phone whose MMS, events and to-dos go over sync AT.</summary>
		public const string SyncSerial = "356938035643833";

		/// <summary>
		/// The stand-in phone with an MMS store and to-dos (Standin GSM400), once the engine has
		/// connected it (the scan forced, as for LockedPhone).
		/// </summary>
		public static PhoneBase SyncPhone
		{
			get
			{
				Start();
				Rescan.Force();
				PhoneBase phone = WaitConnected(SyncSerial, 60);
				if (phone == null)
				{
					throw new TimeoutException("The engine did not connect the stand-in phone " + SyncSerial + ".");
				}
				return phone;
			}
		}

		/// <summary>
		/// The phone of that IMEI once connected, refreshing as the program's status timer does;
		/// null after iSeconds.
		/// </summary>
		private static PhoneBase WaitConnected(string iSerial, int iSeconds)
		{
			DateTime end = DateTime.Now.AddSeconds(iSeconds);
			while (DateTime.Now < end)
			{
				PhoneBase phone = PhoneBase.GetBySerialNumber(iSerial);
				if (phone != null && phone.IsConnected)
				{
					return phone;
				}
				PhoneBase.RefreshDevices();
				Pump(200);
			}
			return null;
		}

		private abstract class Rescan : PhoneBase
		{
			public static void Force()
			{
				ForceRescan = true;
			}
		}

		/// <summary>
		/// A dashboard of its own for the test, the program's dashboard until it is closed.
		/// </summary>
		internal static DashboardForm OpenDashboard()
		{
			Start();
			DashboardForm dashboard = new DashboardForm(new OemEraProvider());
			AppHost.Dashboard = dashboard;
			dashboard.Show();
			Pump(300);
			return dashboard;
		}

		/// <summary>
		/// Lets the windows of this thread work for iMilliseconds.
		/// </summary>
		public static void Pump(int iMilliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(iMilliseconds);
			do
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			while (DateTime.Now < end);
		}

		/// <summary>
		/// Lets the windows work until iCondition holds; fails after iSeconds.
		/// </summary>
		public static void PumpUntil(Func<bool> iCondition, int iSeconds, string iWhat)
		{
			DateTime end = DateTime.Now.AddSeconds(iSeconds);
			while (!iCondition())
			{
				if (DateTime.Now > end)
				{
					throw new TimeoutException(iWhat);
				}
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// The open window of type T, null when there is none.
		/// </summary>
		public static T OpenForm<T>() where T : Form
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form is T)
				{
					return (T)form;
				}
			}
			return null;
		}

		/// <summary>
		/// Answers the next modal window of type T shown on this thread: iAnswer runs on it once it
		/// is shown (a button click...).
		/// </summary>
		public static System.Windows.Forms.Timer Answer<T>(Action<T> iAnswer) where T : Form
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				T form = OpenForm<T>();
				if (form != null && form.Visible)
				{
					timer.Stop();
					iAnswer(form);
				}
			};
			timer.Start();
			return timer;
		}

		/// <summary>
		/// The control named iName in iParent (a skin id, a designer name).
		/// </summary>
		public static T Find<T>(Control iParent, string iName) where T : Control
		{
			Control[] found = iParent.Controls.Find(iName, true);
			Assert.True(found.Length > 0, "No control " + iName + " in " + iParent.Name);
			return (T)found[0];
		}

		/// <summary>
		/// The phone explorer of the stand-in phone, opened as the dashboard opens it, showing the
		/// group iGroup.
		/// </summary>
		public static PhoneForm OpenExplorer(string iGroup)
		{
			return OpenExplorer(Phone, iGroup);
		}

		public static PhoneForm OpenExplorer(PhoneBase iPhone, string iGroup)
		{
			// The explorer works for the program's dashboard: a test that closed its own leaves
			// none open. The program keeps one explorer per phone, which shows again here.
			if (AppHost.Dashboard == null || AppHost.Dashboard.IsDisposed)
			{
				OpenDashboard();
			}
			PhoneForm form = PhoneForm.OpenForPhone(iPhone);
			Pump(300);
			form.RunAction(iGroup);
			Pump(300);
			return form;
		}

		/// <summary>
		/// Clicks the menu command iName of the window, as the user does, once the window enables
		/// it (for the phone and the selection).
		/// </summary>
		public static void Command(PhoneForm iForm, string iName)
		{
			MenuStrip menu = Find<MenuStrip>(iForm, "menuStrip1");
			ToolStripItem item = menu.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Name == iName);
			PumpUntil(() => item.Enabled, 60, "the command " + iName + " stays disabled");
			item.PerformClick();
		}

		/// <summary>
		/// The rows of iList, their columns joined by '|'.
		/// </summary>
		public static string[] Rows(ListView iList)
		{
			return iList.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray())).ToArray();
		}

		public static string NewFolder(string iName)
		{
			string path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "work"), iName + "-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
