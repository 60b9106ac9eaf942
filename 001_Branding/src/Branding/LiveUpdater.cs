using System;
using System.Reflection;
using Microsoft.Win32;

namespace Branding
{
	/// <summary>
	/// Entry points that run or cancel live update. Both do nothing unless the capability check
	/// passes and the policy allows updates.
	/// </summary>
	class LiveUpdater
	{
		public static void CancelPendingUpdates()
		{
			// Proceeds only when p2 is true and either F holds with A at least 3, or d is true.
			// Because && binds tighter than ||, d alone can override the F/A condition.
			if (!E.Capabilities.p2() || (!f.UpdatePolicy.F() || f.UpdatePolicy.A() < 3) && !f.UpdatePolicy.d())
			{
				return;
			}
			
			k.Logger.A(">>> CancelPendingUpdates");
			o.LiveUpdateFinalizer liveUpdate = new o.LiveUpdateFinalizer(E.Capabilities.A(), Failures.AppInfo.MainAppVersion != null ? Failures.AppInfo.MainAppVersion : Assembly.GetExecutingAssembly().GetName().Version, E.Capabilities.K());
			if (liveUpdate != null)
			{
				liveUpdate.d();
			}
			k.Logger.A("<<< CancelPendingUpdates");
		}

		public static void RunLiveUpdate(IntPtr parentFormHandle, out bool exitApp, out bool needManualExit)
		{
			exitApp = false;
			needManualExit = false;

			if (!E.Capabilities.p2() || (!f.UpdatePolicy.F() || f.UpdatePolicy.A() < 3) && !f.UpdatePolicy.d())
			{
				return;
			}

			k.Logger.A(">>> LiveUpdate");

			/* retrieve Test mode */
			bool testMode = false;
			// Test mode is enabled only by a DWORD LiveUpdateTest equal to 1. A missing value or
			// any other value type leaves it off.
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
			string testUri = E.Capabilities.k();

			// c must contain a backslash that is neither the first nor the last character. The
			// part before it names the registry key, and the part after it prefixes the _LUTestUri
			// value name.
			if (E.Capabilities.c().IndexOf('\\') > 0 && ((E.Capabilities.c().IndexOf('\\') + 1) < E.Capabilities.c().Length))
			{
				using (RegistryKey localKey = Registry.LocalMachine)
				{
					using (RegistryKey key = localKey.OpenSubKey("SOFTWARE\\" + E.Capabilities.c().Substring(0, E.Capabilities.c().IndexOf('\\'))))
					{
						if (key != null)
						{
							object val = key.GetValue(E.Capabilities.c().Substring(E.Capabilities.c().IndexOf('\\') + 1) + "_LUTestUri");
							// The test URI overrides the default only when it is a non-empty
							// string. It is actually used only when test mode is on.
							if (val != null && key.GetValueKind(E.Capabilities.c().Substring(E.Capabilities.c().IndexOf('\\') + 1) + "_LUTestUri") == RegistryValueKind.String && !string.IsNullOrEmpty((string)val))
							{
								testUri = (string)val;
							}
						}
					}
				}
			}

			o.LiveUpdateFinalizer liveUpdate = new o.LiveUpdateFinalizer(E.Capabilities.A(), (Failures.AppInfo.MainAppVersion != null ? Failures.AppInfo.MainAppVersion : Assembly.GetExecutingAssembly().GetName().Version), (testMode ? testUri : E.Capabilities.K()));

			if (liveUpdate != null)
			{
				if (Failures.AppInfo.CallerProcess != null && Failures.AppInfo.MainAppPath != null)
				{
					// When D is true, an empty path is passed instead of the main app path.
					if (!f.UpdatePolicy.D())
					{
						liveUpdate.B(Failures.AppInfo.MainAppPath);
					}
					else
					{
						liveUpdate.B("");
					}
					
					liveUpdate.B(Failures.AppInfo.CallerProcess.Id);
				}
				
				LiveUpdateForm form = new LiveUpdateForm(liveUpdate);

				if (parentFormHandle != IntPtr.Zero)
				{
					form.TopMost = true;
					form.ShowDialog(new Failures.OwnerWindow(parentFormHandle));
				}
				else
				{
					form.ShowDialog();
				}
				
				if (form.ExitApplication)
				{
					exitApp = true;
				} else if (liveUpdate.B())
				{
					needManualExit = true;
				}
			}

			k.Logger.A("<<< LiveUpdate");
		}
	}
}
