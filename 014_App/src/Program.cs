using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using App.CallLists;
using App.CallLog;
using App.Device;
using App.Dialogs;
using App.Gallery;
using App.Logging;
using App.Modem;
using App.Storage;
using Configuration;
using ConnectionParameters;

namespace App
{
	/// <summary>
	/// The program's start: string tables and skin, the phone engine, then the dashboard until it
	/// closes. "/background" (the autostart argument) starts the dashboard minimised. When the
	/// engine cannot start, its reason is shown in the error dialog and the program ends.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// Product of products.xml whose features the engine loads.
		/// </summary>
		private const int ProductId = 1;
		private const string FallbackLocale = "en";

		[STAThread]
		private static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			string locale = CultureInfo.CurrentUICulture.Name;
			Localizer2.Localizer = new Localizer(new FileResourceResolver(Path.Combine(Path.Combine(folder, "Strings"), "strings_")), FallbackLocale);
			Localizer2.Localizer.SetLocale(locale.Length > 0 ? locale : FallbackLocale);
			SkinInfo[] skins = SkinInfo.LoadFromFolder(Path.Combine(folder, "Skins"), locale, FallbackLocale);
			Localizer2.CurSkin = skins.Length > 0 ? skins[0] : null;
			CategoryLogger.Register(SettingsForm.SettingsLogger);

			SimLockPhone.RegisterHandlers();
			PhoneBase.OnReadSecurityCode += Calls.PinEntryDialog.ReadSecurityCode;
			try
			{
				try
				{
					WirelessManager.InitializeWireless(ProductId, true, null);
				}
				catch (ApplicationException e)
				{
					// The engine could not start (no product, no drivers): the user is told why,
					// and the program ends.
					AppError.Show(e);
					return;
				}
				// The phones and SIMs known from their caches; the dashboard's status timer then
				// finds the phones that are there.
				PhoneBase.LoadDevices(false);
				SettingsForm.LoadSavedSettings(skins);
				AppHost.Dashboard = new DashboardForm(new OemEraProvider());
				if (Array.IndexOf(args, StartupRegistry.BackgroundArgument) >= 0)
				{
					AppHost.Dashboard.WindowState = FormWindowState.Minimized;
				}
				Application.Run(AppHost.Dashboard);
			}
			finally
			{
				PhoneForm.CloseAllForms();
				WirelessManager.Shutdown();
				SettingsForm.DisposeLogger();
			}
		}
	}
}
