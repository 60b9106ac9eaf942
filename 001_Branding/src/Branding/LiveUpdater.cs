/*
 * Entry points that start or cancel a live update for the product. Each returns early unless live
 * update is enabled and the platform qualifies. RunLiveUpdate reads an optional test mode and test
 * address from the registry, builds the updater, shows the update dialog modally and then turns
 * the dialog's result into its two out flags.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using App.CallHistory;
using App.Contacts.Simulator;
using App.Obex2;

namespace Branding
{
	class LiveUpdater
	{
		/// <summary>
		/// Builds an updater for the current product version and cancels any pending update. It
		/// shows no UI.
		/// </summary>
		public static void CancelPendingUpdates()
		{
			// Proceeds only for a product with live update, on Windows 2000 SP3 or later, or on a
			// Unix host, where the updater block's stand-in serves what Windows would.
			if (!ProductSettings.LiveUpdate || (!PlatformInfo.IsWin2000 || PlatformInfo.ServicePack < 3) && !PlatformInfo.IsWinXPOrAbove && Environment.OSVersion.Platform != PlatformID.Unix)
			{
				return;
			}
			
			k.Logger.Info(">>> CancelPendingUpdates");
			// The main application's version is preferred; the version of this assembly is used
			// only when none is set.
			LiveUpdateComponent liveUpdate = new LiveUpdateComponent(ProductSettings.ProductId, Failures.AppInfo.MainAppVersion != null ? Failures.AppInfo.MainAppVersion : Assembly.GetExecutingAssembly().GetName().Version, ProductSettings.LiveUpdateURI);
			if (liveUpdate != null)
			{
				liveUpdate.CancelPendingUpdate();
			}
			k.Logger.Info("<<< CancelPendingUpdates");
		}

		/// <summary>
		/// exitApp means the user chose to restart now. needManualExit means a restart is still
		/// awaited, but the user deferred it.
		/// </summary>
		public static void RunLiveUpdate(IntPtr parentFormHandle, out bool exitApp, out bool needManualExit)
		{
			exitApp = false;
			needManualExit = false;

			if (!ProductSettings.LiveUpdate || (!PlatformInfo.IsWin2000 || PlatformInfo.ServicePack < 3) && !PlatformInfo.IsWinXPOrAbove && Environment.OSVersion.Platform != PlatformID.Unix)
			{
				return;
			}

			k.Logger.Info(">>> LiveUpdate");

			/* retrieve Test mode */
			bool testMode = false;
			// Test mode is on only when the LiveUpdateTest value exists, is a DWORD and equals 1.
			using (RegistryKey localKey = Registry.LocalMachine)
			{
				using (RegistryKey key = localKey.OpenSubKey("SOFTWARE\\QUASATO"))
				{
					if (key != null)
					{
						object val = key.GetValue("LiveUpdateTest");
						if (val != null && key.GetValueKind("LiveUpdateTest") == RegistryValueKind.DWord)
						{
							testMode = ((int)val == 1);
						}
					}
				}
			}

			/* retrieve update uri */
			string testUri = ProductSettings.LiveUpdateTestURI;

			// InternalPath is split at its first backslash. A path "A\\B" opens SOFTWARE\\A and
			// reads the value "B_LUTestUri". A leading backslash or nothing after the backslash
			// skips the lookup. Only a non-empty string value replaces the configured test
			// address.
			if (ProductSettings.InternalPath.IndexOf('\\') > 0 && ((ProductSettings.InternalPath.IndexOf('\\') + 1) < ProductSettings.InternalPath.Length))
			{
				using (RegistryKey localKey = Registry.LocalMachine)
				{
					using (RegistryKey key = localKey.OpenSubKey("SOFTWARE\\" + ProductSettings.InternalPath.Substring(0, ProductSettings.InternalPath.IndexOf('\\'))))
					{
						if (key != null)
						{
							object val = key.GetValue(ProductSettings.InternalPath.Substring(ProductSettings.InternalPath.IndexOf('\\') + 1) + "_LUTestUri");
							if (val != null && key.GetValueKind(ProductSettings.InternalPath.Substring(ProductSettings.InternalPath.IndexOf('\\') + 1) + "_LUTestUri") == RegistryValueKind.String && !string.IsNullOrEmpty((string)val))
							{
								testUri = (string)val;
							}
						}
					}
				}
			}

			// The test address is used only when test mode is on.
			LiveUpdateComponent liveUpdate = new LiveUpdateComponent(ProductSettings.ProductId, (Failures.AppInfo.MainAppVersion != null ? Failures.AppInfo.MainAppVersion : Assembly.GetExecutingAssembly().GetName().Version), (testMode ? testUri : ProductSettings.LiveUpdateURI));

			if (liveUpdate != null)
			{
				// The restart target and the process to wait for are set only when both the caller
				// process and the main application path are known.
				if (Failures.AppInfo.CallerProcess != null && Failures.AppInfo.MainAppPath != null)
				{
					if (!PlatformInfo.IsWinVistaOrAbove)
					{
						liveUpdate.ApplicationToRestart = Failures.AppInfo.MainAppPath;
					}
					else
					{
						liveUpdate.ApplicationToRestart = "";
					}
					
					liveUpdate.WaitForApplicationExitPid = Failures.AppInfo.CallerProcess.Id;
				}
				
				LiveUpdateForm form = new LiveUpdateForm(liveUpdate);

				// When a native parent handle is given, it becomes the owner and the dialog is
				// kept on top.
				if (parentFormHandle != IntPtr.Zero)
				{
					form.TopMost = true;
					form.ShowDialog(new Failures.OwnerWindow(parentFormHandle));
				}
				else
				{
					form.ShowDialog();
				}
				
				// ExitApplication takes precedence, so at most one of the two flags is set.
				if (form.ExitApplication)
				{
					exitApp = true;
				} else if (liveUpdate.WaitingForRestart)
				{
					needManualExit = true;
				}
			}

			k.Logger.Info("<<< LiveUpdate");
		}
	}
}
