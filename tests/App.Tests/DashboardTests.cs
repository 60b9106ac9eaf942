using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using App.CallLists;
using App.Dialogs;
using App.Logging;
using ICSharpCode.SharpZipLib.Zip;
using Quasato.Connection;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The program's start, then the dashboard and the windows it opens: connection and phone
	/// state, connecting a profile and a wireless network (with its hotspot login), the hotspot
	/// locator, About, the diagnostic archive; and the error and serial-number dialogs.
	/// </summary>
	[Collection("Program")]
	public class DashboardTests
	{
		private static string Text(Control iParent, string iName)
		{
			return TestProgram.Find<Control>(iParent, iName).Text;
		}

		[Fact]
		public void TheStart_WithoutAProduct_ShowsWhyInTheErrorDialogInsteadOfEnding()
		{
			string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../014_App/bin/Debug/App.exe"));
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardError = true;
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process program = Process.Start(start))
			{
				// The engine refuses the start at once; the program then waits on its error dialog.
				bool ended = program.WaitForExit(15000);
				if (!ended)
				{
					program.Kill();
					program.WaitForExit();
				}
				string errors = program.StandardError.ReadToEnd();
				Assert.False(ended, "The program ended: " + errors);
				Assert.DoesNotContain("Unhandled", errors);
			}
		}

		[Fact]
		public void TheErrorDialog_ShowsTheEnginesReason()
		{
			TestProgram.StartUi();
			string shown = null;
			Timer answer = TestProgram.Answer<ErrorDialog>(delegate(ErrorDialog dialog)
			{
				shown = Text(dialog, "rTBShort");
				dialog.Close();
			});
			AppError.Show(new ApplicationException("Could not load features"));
			answer.Stop();
			Assert.Equal("Could not load features", shown);
		}

		[Fact]
		public void TheDashboard_ShowsThePhoneAndOpensAbout()
		{
			using (DashboardForm dashboard = TestProgram.OpenDashboard())
			{
				// The dashboard shows the first phone of the engine's list (any stand-in phone):
				// the state it shows is that phone's, read once the phone is connected.
				TestProgram.PumpUntil(delegate
				{
					PhoneBase phone = dashboard.Phone;
					return phone != null && (!phone.IsConnected || phone.BatteryCharge > 0)
						&& Text(dashboard, DashboardForm.SignalIndicator) == phone.SignalQuality + "%"
						&& Text(dashboard, DashboardForm.BatteryIndicator) == phone.BatteryCharge + "%";
				}, 90, "The phone's state is not shown");
				Assert.True(TestProgram.Find<Control>(dashboard, DashboardForm.PhoneExplorerButton).Enabled);
				Assert.Equal("Not connected", Text(dashboard, DashboardForm.ConnectLabelIndicator));

				string about = null;
				Timer answer = TestProgram.Answer<AboutForm>(delegate(AboutForm form)
				{
					about = Text(form, "rtBox1");
					form.Close();
				});
				TestProgram.Find<Button>(dashboard, DashboardForm.HelpButton).PerformClick();
				answer.Stop();
				Assert.StartsWith("Phone Manager", about);
				dashboard.Close();
			}
		}

		[Fact]
		public void TheHotspotLocator_OpensFromTheDashboard()
		{
			using (DashboardForm dashboard = TestProgram.OpenDashboard())
			{
				bool opened = false;
				Timer answer = TestProgram.Answer<WiFiLocatorForm>(delegate(WiFiLocatorForm form)
				{
					opened = true;
					form.Close();
				});
				TestProgram.Find<Button>(dashboard, DashboardForm.WifiLocatorImage).PerformClick();
				answer.Stop();
				Assert.True(opened);
				dashboard.Close();
			}
		}

		[Fact]
		public void TheDiagnosticKeys_PackTheLogsOfTheRunIntoAnArchive()
		{
			using (DashboardForm dashboard = TestProgram.OpenDashboard())
			{
				IPhoneSession session = (IPhoneSession)typeof(DashboardForm).GetField("dashboardContext", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dashboard);
				session.OnKeyDown(dashboard, new KeyEventArgs(TestProduct.DiagnosticKeys));
				global::Diagnostics.DiagnosticManager manager = global::Diagnostics.DiagnosticManagerProvider.GetInstance();
				TestProgram.PumpUntil(delegate { return manager.IsRunning; }, 10, "Diagnostic not started");
				TestProgram.Pump(1500);
				k.Logger.GetLogger("Tests").Error("diagnostic marker line");
				TestProgram.Pump(500);
				session.OnKeyDown(dashboard, new KeyEventArgs(TestProduct.DiagnosticKeys));
				global::Diagnostics.DiagnosticResultForm result = null;
				TestProgram.PumpUntil(delegate { result = TestProgram.OpenForm<global::Diagnostics.DiagnosticResultForm>(); return result != null && result.Visible; }, 30, "No result shown");
				string archive = (string)result.Invoke(new Func<string>(delegate
				{
					TestProgram.Find<RadioButton>(result, "rbDoNothing").Checked = true;
					string path = result.PathResultFile;
					TestProgram.Find<Button>(result, "btnOK").PerformClick();
					return path;
				}));
				manager.WaitForShutdown();
				using (ZipFile zip = new ZipFile(archive))
				{
					ZipEntry entry = zip.GetEntry("Diagnostic.log");
					Assert.NotNull(entry);
					using (StreamReader reader = new StreamReader(zip.GetInputStream(entry)))
					{
						Assert.Contains("diagnostic marker line", reader.ReadToEnd());
					}
				}
				dashboard.Close();
			}
		}

		[Fact]
		public void TheSerialNumberDialog_TakesOnlyAWellFormedSerial()
		{
			TestProgram.StartUi();
			using (SerialNumberDialog dialog = new SerialNumberDialog())
			{
				dialog.Show();
				Button ok = TestProgram.Find<Button>(dialog, "f_OkBtn");
				Assert.False(ok.Enabled);
				dialog.SerialNumber = "6RZ2AFBG8KLMQ345VW7P";
				Assert.True(ok.Enabled);
				Assert.Equal("AFBG8KLMQ345VW7P", dialog.SerialNumber);
				TestProgram.Find<TextBox>(dialog, "f_Edit3").Text = "Q34I";
				Assert.False(ok.Enabled);
				Assert.Null(dialog.SerialNumber);
				TestProgram.Find<TextBox>(dialog, "f_Edit3").Text = "Q345";
				TestProgram.Find<Button>(dialog, "f_CancelBtn").PerformClick();
				Assert.Null(dialog.SerialNumber);
			}
		}
	}
}
