/*
 * Drives the application's install and uninstall steps from the executable's folder. Install reads
 * an "install" ini file, runs third-party setups, finalizes pending live-update files and installs
 * drivers. A "reboot" file in the same folder marks a pending restart: it makes Install stop
 * early, and Uninstall deletes or writes it under -forceremove. Several helpers start external
 * setup programs with Process.Start, block until they exit and log the exit code. Others rewrite
 * protocol keys in an ini file, write a modem init string under every ControlSet copy of a
 * registry path, or look for a plugged hardware key. Most methods log their entry and exit and
 * catch their own exceptions, reporting results through a bool or out parameter.
 */
using System;

namespace Installer
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using Microsoft.Win32;
	using JaldeVel;
	using AdminTool;
	using Branding;
	using Failures;
	using g;
	using h;
	using i;
	using J;
	using k;
	using L;
	using m;
	using M;
	using o;
	using O;
	using p;
	using App.CallHistory;
	using Logger = k.Logger;

	/// <summary>
	/// Has only static methods and keeps no state, so every call works from ProductSettings, files
	/// beside the executable and its own arguments.
	/// </summary>
	internal class SetupActions
	{
		/// <summary>
		/// Install routine
		/// </summary>
		public static bool Install(ArrayList iArgs, out bool exitApp)
		{
			// Runs its steps in a fixed order: Notes extension, third-party setups, the
			// reboot-file check, the install-file check, live-update finalization, drivers, then
			// reboot marking and removal of the install file. Every path returns false. The
			// outcome shows instead in exitApp, in the install file being deleted only after
			// driver setup succeeds, and in the reboot file.
			Logger.log(">>> Install");

			bool bOk = false;

			// exitApp stays true on every early return and on failure; only a successful run with
			// no pending reboot can change it further down.
			exitApp = true;

			// Both marker files sit beside the executable, and later steps test only whether they
			// exist, not what they contain.
			string szRebootFilePath =
				Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\reboot";

			string szInstallFilePath =
				Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\install";

			ArrayList mAdminHelperArgs = new ArrayList(iArgs);
			// Only an exact "-silent" entry suppresses the message boxes; the copy of iArgs is
			// used just for this test.
			bool mSilentMode = mAdminHelperArgs.Contains("-silent");

			bool bThirdPartyNeedReboot = false;

			#region Local Notes ComDev settings
			// A failure here is logged and does not stop installation. The extension is configured
			// when LocalPhoneBooks contains "Notes" in any letter case, for example a value
			// containing "LotusNotes".
			try
			{
				// Configure local notes
				if (ProductSettings.LocalPhoneBooks.IndexOf("Notes", StringComparison.OrdinalIgnoreCase) != -1)
				{
					Drivers.ComponentManager.ManagedComponent.InstallNotesExtension(true);
				}
				else
				{
					Logger.log("Bypass the LotusNotes WpXt settings...");
				}
			}
			catch (Exception ex)
			{
				Logger.logError("LotusNotes settings: Exception: {0}", ex);
			}
			#endregion

			App.Configuration.IniFile installIniFile = null;
			// A missing install file leaves installIniFile null, which ends Install further down.
			// A load error is swallowed, so a file that exists but cannot be read still yields a
			// non-null object and installation goes on.
			if (File.Exists(szInstallFilePath))
			{
				installIniFile = new App.Configuration.IniFile();
				try
				{
					installIniFile.Load(szInstallFilePath);
				}
				catch {}
			}

			if (installIniFile != null)
			{
				App.Configuration.IConfigStore IniSectionGeneral = installIniFile.GetSectionOrEmpty("General");

				// Third-party setups run only when General/LiveUpdate is 0, which is also the
				// value used when the key is absent.
				if (IniSectionGeneral.GetIntValue("LiveUpdate", 0) == 0)
				{
					// Third Party Installation
					if (ProductSettings.InstallThirdParties != null && ProductSettings.InstallThirdParties.Length > 0)
					{
						foreach (string szThirdParty in ProductSettings.InstallThirdParties)
						{
							// Each call overwrites bThirdPartyNeedReboot, and the flag is only
							// logged here; it does not feed the reboot decision further down.
							InstallThirdParty(szThirdParty, mSilentMode, out bThirdPartyNeedReboot);
							if (bThirdPartyNeedReboot)
							{
								Logger.log("ThirdParty {0} need reboot", szThirdParty);
							}
						}
					}
				}
			}

			#region reboot needed? Just return...
			// This check runs after the third-party setups above, so those still run while a
			// reboot is pending. Install then returns without finalizing updates or installing
			// drivers, and the install file is kept for the next run.
			if (File.Exists(szRebootFilePath))
			{
				Logger.log("RebootFile detected. Asking for reboot.");
				if (!mSilentMode)
				{
                    System.Windows.Forms.MessageBox.Show(AdminHelper.Localizer.Translate("MG_REBOOT_REQUIRED"), AdminHelper.Localizer.Translate("LB_REBOOT_REQUIRED_TITLE"));
				}
				Logger.log("<<< Install");
				return false;
			}
			#endregion

			#region Not really started?
			// Without an install file there is nothing to finish, so live-update finalization and
			// driver installation are skipped.
			if (installIniFile == null)
			{
                Logger.logError("Problem loading ini install file.");
				Logger.log("<<< Install");
				return false;
			}
			#endregion

			#region Closing live update if needed

			App.Configuration.IConfigStore mIMainSection = installIniFile.GetSectionOrEmpty("General");

			// Check Live Update installation has been finalized
			Logger.log("Finalizing Live Update installation if needed");
			bool liveUpdateNeedReboot;

			// Runs on every install that gets this far. Its reboot flag is the single flag into
			// which the driver steps below are merged.
			App.Contacts.Simulator.LiveUpdateComponent.FinalizePendingFiles(out liveUpdateNeedReboot);

			Logger.log("Live Update installation finalized. Reboot = {0}", liveUpdateNeedReboot);
			#endregion

			#region Install Drivers
			// bOk is reset so that an exception anywhere before its assignment at the end of the
			// try leaves the result false.
			bOk = false;
			try
			{
				bool driversRequireReboot;
				// Installation
				App.CallLog.WirelessManager.Install2(out driversRequireReboot);

				// A reboot requested by the wireless install is merged into liveUpdateNeedReboot.
				// driversRequireReboot keeps the value it got here and is passed by ref into
				// InstallDrivers next.
				if (driversRequireReboot)
				{
					Logger.log("WPLib.Install need reboot");
					liveUpdateNeedReboot = true;
				}

				// Any reboot that InstallDrivers reports is merged the same way.
				bool driversOk = InstallDrivers(ref driversRequireReboot);
				if (driversRequireReboot)
				{
					liveUpdateNeedReboot = true;
				}

				// When any step asked for a reboot, the user is told (unless silent) and the
				// reboot marker is written, so the next Install stops at the reboot check above.
				if (liveUpdateNeedReboot)
				{
					Logger.log("Reboot needed");
					if (!mSilentMode)
					{
                        System.Windows.Forms.MessageBox.Show(AdminHelper.Localizer.Translate("MG_REBOOT_REQUIRED"), AdminHelper.Localizer.Translate("LB_REBOOT_REQUIRED_TITLE"));
					}

					#region Create reboot file
					string szRebootFile =
						Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\reboot";
					// The StreamWriter creates or truncates an empty reboot file, and MoveAtReboot
					// is called while that writer still holds the file open.
					using (TextWriter fileWriter = new StreamWriter(szRebootFile))
					{
						f.RebootFileOps.MoveAtReboot(szRebootFile, null, 4);
					}
					#endregion
				}
				else
				{
					Logger.log("No reboot required");
				}
				// bOk follows only the InstallDrivers result. A false return from it, or any
				// exception, keeps the install file so the sequence can run again.
				bOk = driversOk;
			}
			catch (UnauthorizedAccessException)
			{
				// Raised when an operation is denied access. It is handled apart from other errors
				// so that the user sees the admin-rights message rather than a log-only error.
				Logger.logError("Administration privileges are needed");
				if (!mSilentMode)
				{
                    System.Windows.Forms.MessageBox.Show(AdminHelper.Localizer.Translate("MG_ADMIN_REQUIRED"), AdminHelper.Localizer.Translate("LB_ADMIN_REQUIRED_TITLE"));
				}
                bOk = false;
			}
			catch (Exception Major)
			{
				// Any other exception is only logged. bOk is still false from the reset above, so
				// exitApp stays true and the install file is kept.
				Logger.logError("Exception: {0}", Major);
			}
			#endregion

			// Restart is read only after success with no reboot pending. Restart=0 gives exitApp
			// true, while the default 1, or any other value, gives false.
			if (bOk && !liveUpdateNeedReboot && mIMainSection != null)
			{
				exitApp = (mIMainSection.GetIntValue("Restart", 1) == 0);
			}

			#region Remove install file
			if (bOk)
			{
				// With the install file gone, a later start finds no file: it skips the
				// third-party setups and stops at the null check. On failure the file stays, and
				// the whole sequence can run again.
				File.Delete(szInstallFilePath);
			}
			#endregion

			Logger.log("<<< Install");
			return false;
		}


		/// <summary>
		/// UnInstall routine
		/// </summary>
		public static bool Uninstall(ArrayList iArgs)
		{
			// Reverses the install steps. It always returns true, with errors inside logged.
			// -forceremove controls three things: an existing reboot file is deleted first, the
			// flag is passed to the wireless uninstall, and a reboot request from that uninstall
			// writes the reboot file again.
			Logger.log(">>> UnInstall");

			#region Local Notes ComDev settings
			try
			{
				// Configure local notes
				if (ProductSettings.LocalPhoneBooks.IndexOf("Notes", StringComparison.OrdinalIgnoreCase) != -1)
				{
					// Removal follows the same LocalPhoneBooks test that Install uses when adding
					// the extension.
					Drivers.ComponentManager.ManagedComponent.UninstallNotesExtension();
				}
				else
				{
					Logger.log("Nothing to Undo with LotusNotes...");
				}
			}
			catch (Exception ex)
			{
				Logger.logError("LotusNotes settings: Exception: {0}", ex);
			}
			#endregion

			try
			{
				ArrayList mAdminHelperArgs = new ArrayList(iArgs);

				string szRebootFilePath =
					Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\reboot";

				// Deletion errors are swallowed, so a file that cannot be deleted simply stays as
				// a reboot marker.
				if (File.Exists(szRebootFilePath) && iArgs.Contains("-forceremove"))
				{
					try
					{
						File.Delete(szRebootFilePath);
					}
					catch {}
				}

				bool requireReboot;

				// Driver uninstallation
				App.CallLog.WirelessManager.Uninstall(iArgs.Contains("-forceremove"), out requireReboot);

				// DirectSync Uninstallation
				if (iArgs.Contains("-forceremove") && ProductSettings.SyncMLDirectSync && Client.getInstance() != null && Client.getInstance().getUninstallString() != null && Client.getInstance().getUninstallString().Length > 0)
				{
                    // Shown only under -forceremove, when DirectSync is enabled and a client
                    // reports a non-empty uninstall string. Uninstall has no silent test, so it is
                    // shown in every run, and this method does not start the DirectSync
                    // uninstaller itself.
                    System.Drawing.Icon mIcon = AppIcons.GetApplicationIcon();
                    string mTitle = AdminHelper.Localizer.Translate("LB_APP");
                    string strText = AdminHelper.Localizer.Translate("MB_DIRECTSYNC_UNINSTALL");
                    Animation.CustomMessageBox.ShowMessage(null, mIcon, mTitle, strText, new string[] { AdminHelper.Localizer.Translate("LB_OK") });
				}

				// Reboot needed? signal it in the reboot file
				if (requireReboot && iArgs.Contains("-forceremove"))
				{
					Logger.log("Reboot needed");
					// Only a forced removal records a pending reboot, writing the marker the same
					// way Install does.
					using (TextWriter fileWriter = new StreamWriter(szRebootFilePath))
					{
						f.RebootFileOps.MoveAtReboot(szRebootFilePath, null, 4);
					}
				}
			}
			catch (Exception Major)
			{
				Logger.logError("Exception: {0}", Major);
			}
			Logger.log("<<< UnInstall");
			return true;
		}

		/// <summary>
		/// Launch the DirectSync UnInstallation
		/// </summary>
		public static void UninstallDirectSync(bool silent, out bool oRequireReboot)
		{
			// Runs the uninstall command recorded for the DirectSync client and waits for it to
			// finish. oRequireReboot is false on every path, and the process result only reaches
			// the log.
			Logger.log(">>> UnInstallDirectSync");

            if (!ProductSettings.SyncMLDirectSync)
			{
				Logger.logText("DirectSync not supported by this version");
				Logger.log("<<< UnInstallDirectSync");
				oRequireReboot = false;
				return;
			}

			oRequireReboot = false;

			try
			{
                Logger.log("UnInstallDirectSync: silent={0}", silent);
			
				// A null client or an empty uninstall string ends the method after logging,
				// without starting anything.
				if (Client.getInstance() != null)
				{
					string guid = Client.getInstance().getUninstallString();

					if (guid == null || guid.Length == 0)
					{
                        Logger.logError("UnInstallDirectSync: No uninstall string found in registry");
					}
					else
					{
						string fileName  = guid;
						string arguments = "";

						int argumentsPos = guid.IndexOf(" ");
						if (argumentsPos > 0 && argumentsPos < guid.Length-1)
						{
							fileName  = guid.Substring(0, argumentsPos);
							arguments = guid.Substring(argumentsPos+1, guid.Length - argumentsPos -1);
						}

						ProcessStartInfo mProcessStartInfo = new ProcessStartInfo(fileName);
						mProcessStartInfo.Arguments = arguments;
						mProcessStartInfo.CreateNoWindow = true;

						Logger.log("UnInstallDirectSync: Launch installation {0} with {1}", mProcessStartInfo.FileName, mProcessStartInfo.Arguments);

						try
						{
							Process mProcess = Process.Start(mProcessStartInfo);
							// Blocks the calling thread, with no timeout, until the uninstaller
							// ends.
							mProcess.WaitForExit(); 

							Logger.log("UnInstallDirectSync: returned code: {0}", String.Format("{0}", mProcess.ExitCode));
						}
						catch (Win32Exception e)
						{
							// Win32Exception comes from Process.Start when the program cannot be
							// started, for example when the file is not found; its native error
							// code is logged with the message.
							Logger.logError("UnInstallDirectSync: {0} - {1}", e.Message, e.NativeErrorCode.ToString());
						}
						catch (Exception e)
						{
							Logger.logError("UnInstallDirectSync: {0}", e.Message);
						}
						finally
						{
							Logger.log("UnInstallDirectSync: Reset current instance of DirectSync");
							// Client.getInstance() is called once more whether or not the process
							// started, and its return value is not used.
							Client.getInstance();
						}
					}
				}
			}
			catch (Exception Major)
			{
                Logger.logError("{0} {1}", Major.Message, Major.StackTrace);
			}
			Logger.log("<<< UnInstallDirectSync");
		}

		/// <summary>
		/// Launch the ThirdParty Installation
		/// </summary>
		/// <param name="thirdParty">the ThirdParty to install</param>
		/// <param name="silent">are we in silent mode?</param>
		public static void InstallThirdParty(string thirdParty, bool silent, out bool oRequireReboot)
		{
            // Runs one setup program from the ThirdParty folder beside the executable, with no
            // arguments, and waits for it to exit. oRequireReboot stays false whatever the program
            // returns.
            Logger.log(">>> InstallThirdParty {0}", thirdParty);

			oRequireReboot = false;

			string sThirdPartyPath = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), @"ThirdParty\");

			// thirdParty is appended to a path that ends in a backslash, so a name such as
			// "tool\setup.exe" reaches a subfolder. If the folder or the file is missing, nothing
			// runs and only the exit log line is written.
			if (Directory.Exists(sThirdPartyPath) && File.Exists(sThirdPartyPath + thirdParty))
			{
                ProcessStartInfo mProcessStartInfo = new ProcessStartInfo(sThirdPartyPath + thirdParty);
                mProcessStartInfo.CreateNoWindow = true;

                Logger.log("InstallThirdParty: Launch installation {0}", mProcessStartInfo.FileName);

                try
                {
                    Process mProcess = Process.Start(mProcessStartInfo);
                    // The caller's loop moves on to the next entry only after this program exits.
                    mProcess.WaitForExit();

                    Logger.log("InstallThirdParty: returned code: {0}", String.Format("{0}", mProcess.ExitCode));
                }
                catch (Win32Exception e)
                {
                    Logger.logError("InstallThirdParty: {0} - {1}", e.Message, e.NativeErrorCode.ToString());
                }
                catch (Exception e)
                {
                    Logger.logError("InstallThirdParty: {0}", e.Message);
                }
			}
            Logger.log("<<< InstallThirdParty");
		}

		/// <summary>
		/// SetExtraInitCmds
		/// </summary>
		public static bool SetExtraInitCmds(string[] iArgs)
		{
            // Expects at least four elements: iArgs[1] is the string given to SetUserInitString,
            // iArgs[2] is the first TapiLine argument, and iArgs[3] is a path under HKLM. iArgs[0]
            // is not read. Fewer elements throw IndexOutOfRangeException here, outside any try.
            Logger.log("SetExtraInitCmds: {0}, {1}, {2}.", iArgs[1], iArgs[2], iArgs[3]);
			bool bOk = true;
			// A path without "CurrentControlSet" changes nothing and returns true.
			if (iArgs[3].LastIndexOf("CurrentControlSet") != -1)
			{
				RegistryKey localMachine = Registry.LocalMachine;
				try
				{
                    Logger.log("SetExtraInitCmds: Try to open {0}.", iArgs[3].Substring(0, iArgs[3].LastIndexOf("CurrentControlSet")));
					// Opens, read-only, the part before the last "CurrentControlSet", for example
					// "SYSTEM\" from "SYSTEM\CurrentControlSet\Services\X", so that its subkeys
					// can be listed. A missing key gives null, which skips the loop and returns
					// true.
					RegistryKey mTapipTapiEntries = localMachine.OpenSubKey(iArgs[3].Substring(0, iArgs[3].LastIndexOf("CurrentControlSet")));
					try
					{
						if (mTapipTapiEntries != null)
						{
							Logger.log("SetExtraInitCmds: Process keys.");
							foreach (string m in mTapipTapiEntries.GetSubKeyNames())
							{
								Logger.log("SetExtraInitCmds: Process key {0}.", m);

								// Key names are compared as the registry does, without case (Mono's
								// registry gives them in lower case).
								if (m.StartsWith("ControlSet", StringComparison.OrdinalIgnoreCase))
								{
									// Replace swaps every occurrence in iArgs[3]: with key
									// "ControlSet001", "SYSTEM\CurrentControlSet\Services\X"
									// becomes "SYSTEM\ControlSet001\Services\X". A subkey named
									// "CurrentControlSet" fails the prefix test and is skipped.
									string entriesRegKey = iArgs[3].Replace("CurrentControlSet", m);

                                    Logger.log("SetExtraInitCmds: Create TapiLine {0}, {1}.", iArgs[2], entriesRegKey);
									App.Phonebook.TapiLine n = new App.Phonebook.TapiLine(iArgs[2], entriesRegKey);

									// Results are ANDed, so one failing control set makes the
									// result false while the remaining sets are still updated.
									bOk &= n.SetUserInitString(iArgs[1]);
								}
							}
						}
					}
					finally
					{
						// The opened key is disposed even when a TapiLine call throws. That
						// exception then reaches the catch below, and the method returns false.
						if (mTapipTapiEntries != null)
							((IDisposable)mTapipTapiEntries).Dispose();
					}
				}
				catch (Exception e)
				{
					Logger.logError("{0} {1}", e.Message, e.StackTrace);
					return false;
				}
			}
			return bOk;
		}

		/// <summary>
		/// Switch SyncAT To SyncML
		/// </summary>
		/// <param name="filePath">the path of the .xml</param>
		/// <param name="reverse">revert to SyncAT (True) or to SyncML (False)</param>
		/// <returns>true if ok</returns>
		public static bool SwitchSyncAtToSyncMl(string filePath, bool reverse)
		{
			// Rewrites five protocol keys in the main section of the ini file, saves it, then
			// hands the Drivers folder to PhoneDriver. With reverse true, OBEX_HAS_SYNCML,
			// VCARDS_USES_SYNCML and VEVENTS_USES_SYNCML become "NO" and the two ATCMDS keys
			// become "YES". With reverse false, each key gets the opposite value.
			bool bOk = true;

			Logger.log(">>> SwitchSyncATToSyncML");
			Logger.log("SwitchSyncATToSyncML Path = " + filePath + " Reverse = " + reverse);
			try
			{
			    App.Configuration.IniFile mIniFile = new App.Configuration.IniFile();
				// Load or Save failures throw into the catch below and return false, and the
				// drivers folder is then not reloaded.
				mIniFile.Load(filePath);

                mIniFile.MainSection.SetStringValue("OBEX_HAS_SYNCML", reverse ? "NO" : "YES");
                mIniFile.MainSection.SetStringValue("VCARDS_USES_ATCMDS", !reverse ? "NO" : "YES");
                mIniFile.MainSection.SetStringValue("VEVENTS_USES_ATCMDS", !reverse ? "NO" : "YES");
                mIniFile.MainSection.SetStringValue("VCARDS_USES_SYNCML", reverse ? "NO" : "YES");
                mIniFile.MainSection.SetStringValue("VEVENTS_USES_SYNCML", reverse ? "NO" : "YES");
                
				// The file is saved before the drivers folder is searched, so a "folder not found"
				// return still leaves the file switched.
				mIniFile.Save(filePath, true);

				String szDriversPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\Drivers";
                // The Drivers folder beside the executable comes first; otherwise the two
                // build-tree locations, three and then four levels up, are tried in that order.
                if (!Directory.Exists(szDriversPath))
                {
                    // we are in the Visual Studio Build environment, the Drivers folder should be in ..\..\..\Quasato\ComDev\Drivers or ..\..\..\..\Quasato\ComDev\Drivers
                    string szTmpDriversPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\..\..\..\Quasato\ComDev\Drivers";
                    if (Directory.Exists(szTmpDriversPath))
                    {
                        szDriversPath = szTmpDriversPath;
                    }
                    else
                    {
                        szTmpDriversPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\..\..\..\..\Quasato\ComDev\Drivers";
                        if (Directory.Exists(szTmpDriversPath))
                        {
                            szDriversPath = szTmpDriversPath;
                        }
                        else
                        {
                            Logger.logError("Driver Folder not found: " + szDriversPath);
                            return false;
                        }
                    }
                }


		        Logger.log("Reloading Drivers folder for recreating IDX file");
                // Receives whichever folder was found. An exception from the reload also ends in
                // the catch and returns false.
                SmartConnect.PhoneDriver.SetDriversFolder(szDriversPath);

			}
			catch (Exception e)
			{
                Logger.logError("SwitchSyncATToSyncML : {0}", e.Message);
                bOk = false;
			}

			Logger.log("<<< SwitchSyncATToSyncML");
            return bOk;
		}

        /// <summary>
        /// Launch the DirectSync2 Installation
        /// </summary>
        /// <param name="silent">are we in silent mode?</param>
        /// <param name="oRequireReboot">DirectSync require Reboot after installation</param>
        public static void InstallDirectSync2(bool silent, out bool oRequireReboot)
		{
			// Runs DirectSync\setup.exe with a language code and waits for it. Unlike
			// InstallDirectSync, it neither compares versions nor asks the user first, and
			// oRequireReboot is false on every path.
			Logger.log(">>> InstallDirectSync2");

			oRequireReboot = false;

            if (!ProductSettings.SyncMLDirectSync)
			{
				Logger.logText("DirectSync2 not supported by this version");
				Logger.log("<<< InstallDirectSync2");
				return;
			}

			try
			{
				Logger.log("DirectSync2: silent={0}", silent);
			
				string mDir = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "DirectSync");

				if (Directory.Exists(mDir))
				{
					#region Language
					Logger.log("DirectSync2: current language: {0}", AdminHelper.CurrentLocale);
					System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(AdminHelper.CurrentLocale);
					// An unknown CurrentLocale name makes the CultureInfo constructor throw; the
					// outer catch logs it, and nothing is installed.
					int lcid =  ci.LCID;
					Logger.log("DirectSync2: language LCID: {0}", lcid.ToString());
                    // Listed values get a flag bit ORed in: 12 | 1024 = 1036, 7 | 1024 = 1031, and
                    // 22 | 2048 = 2070. Any other value besides 1046, 1028 and 2052 becomes 1033,
                    // including specific-culture LCIDs that are not in the list.
                    if (lcid == 12 || lcid == 7 || lcid == 10 || lcid == 16 || lcid == 19 || lcid == 21)
					{
						// French, German, Spanish, Italian, Dutch, Polish
						lcid |= 1024;
						Logger.log("DirectSync2: Change LCID into: {0}", lcid.ToString());	
					}
				    else if (lcid == 22)
				    {
				        // Portuguese
				        lcid |= 2048;
                        Logger.log("DirectSync2: Change LCID into: {0}", lcid.ToString());	
				    }
                    else if ((lcid != 1046) && (lcid != 1028) && (lcid != 2052))
					{
					    // All but Brazil, Taiwan and China fall back to English
						lcid = 1033;
						Logger.log("DirectSync2: Change LCID into: {0}", lcid.ToString());	
					}
					#endregion

					ProcessStartInfo mProcessStartInfo = new ProcessStartInfo(Path.Combine(mDir, "setup.exe"));
					if (silent)
					{
                        // Silent runs pass "/qb" to the inner installer, and other runs pass a
                        // property instead; LCID 1036 in silent mode gives /l1036 /v"/qb".
                        mProcessStartInfo.Arguments = string.Format("/l{0} /v\"/qb\"", lcid);
					}
					else
					{
                        mProcessStartInfo.Arguments = string.Format("/l{0} /v\"SY_TRN_DSSAGEM=1\"", lcid);
					}
					mProcessStartInfo.CreateNoWindow = true;

					Logger.log("DirectSync2: Launch installation {0} {1}", mProcessStartInfo.FileName, mProcessStartInfo.Arguments);

					try
					{
						Process mProcess = Process.Start(mProcessStartInfo);
						mProcess.WaitForExit(); 

                        Logger.log("DirectSync2: returned code: {0}", String.Format("{0}", mProcess.ExitCode));
					}
					catch (Win32Exception e)
					{
						Logger.logError("DirectSync2:  {0} - {1}", e.Message, e.NativeErrorCode.ToString());
					}
					catch (Exception e)
					{
						Logger.logError("DirectSync2: {0}", e.Message);
					}
					finally
					{
						Logger.log("DirectSync2: Reset current instance of DirectSync");
						// As in UninstallDirectSync, getInstance is called again after the run,
						// and its result is dropped.
						Client.getInstance();
					}
				}
				else
				{
					Logger.logError("DirectSync2: {0} doesn't exist.", mDir);
				}
			}
			catch (Exception Major)
			{
				Logger.logError("{0} {1}", Major.Message, Major.StackTrace);
			}
			Logger.log("<<< InstallDirectSync2");
		}

		/// <summary>
		/// Launch the DirectSync Installation
		/// </summary>
		/// <param name="silent">are we in silent mode?</param>
		/// <param name="oRequireReboot">DirectSync require Reboot after installation</param>
		private static void InstallDirectSync(bool forceDirectSync, bool silent, out bool oRequireReboot)
		{
			// Decides whether to run DirectSync\setup.exe, then runs it with a hexadecimal
			// language switch and waits. If a client exists, forceDirectSync installs at once.
			// Otherwise setup.ini must give a higher AppVersion than the installed file, and a
			// non-silent run asks the user. If no client exists, only forceDirectSync leads to
			// installation.
			Logger.log(">>> InstallDirectSync");

			oRequireReboot = false;

			try
			{
                if (ProductSettings.SyncMLDirectSync)
                {
                    Logger.log("DirectSync: ForceDirectSync={0} silent={1}", forceDirectSync, silent);

                    string mDir = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "DirectSync");
                    if (Directory.Exists(mDir))
                    {
                        bool launchInstallation = true;

                        #region check if exist and if we need to update.
                        if (Client.getInstance().exists())
                        {
                            Logger.log("DirectSync: compare version.");
                            string path = Path.Combine(mDir, @"setup.ini");
                            if (File.Exists(path) == false)
                            {
                                Logger.logError("DirectSync: file {0} not found.", path);
                                launchInstallation = false;
                            }
                            else
                            {
                                string[] lines = File.ReadAllLines(path);
                                if (lines == null)
                                {
                                    Logger.logError("DirectSync: file {0} is empty.", path);
                                    launchInstallation = false;
                                }
                                else
                                {
                                    if (forceDirectSync == false)
                                    {
                                        Logger.log("DirectSync: LiveUpdate ==> check the version number.");
                                        long desiredVersionLongValue = -1;
                                        foreach (string line in lines)
                                        {
                                            // Only a line that splits into exactly two parts with
                                            // the key exactly "AppVersion" counts, so "AppVersion
                                            // = 1.2" (a space before '=') does not match. The
                                            // first match wins.
                                            string[] splitted = line.Split(new char[] { '=' });
                                            if (splitted != null && splitted.GetLength(0) == 2 && splitted[0] == "AppVersion")
                                            {
                                                Logger.log("DirectSync: version to install: {0}", splitted[1]);
                                                Version desiredVersion = new Version(splitted[1].Trim());
                                                desiredVersionLongValue = desiredVersion.Major;
                                                desiredVersionLongValue = (desiredVersionLongValue << 16) + desiredVersion.Minor;
                                                desiredVersionLongValue = (desiredVersionLongValue << 16) + desiredVersion.Build;
                                                desiredVersionLongValue = (desiredVersionLongValue << 16) + desiredVersion.MinorRevision;
                                                desiredVersionLongValue = desiredVersionLongValue | 0x4000000000000000L;
                                                Logger.log("DirectSync: new version: {0}", desiredVersionLongValue.ToString());
                                                break;
                                            }
                                        }

                                        // -1 means no AppVersion line matched, so nothing is
                                        // installed.
                                        if (desiredVersionLongValue == -1)
                                        {
                                            Logger.log("DirectSync: Invalid version number for DirectSync.");
                                            launchInstallation = false;

                                        }
                                        else
                                        {
                                            // Check current version
                                            long currentVersionLongValue = VersionParser.getVersionFromFile(Client.getInstance().getPath());
                                            Logger.log("DirectSync: current version: {0}", currentVersionLongValue.ToString());
                                            // Installation goes ahead only when the packed setup
                                            // version is strictly greater than the value
                                            // VersionParser reads from the installed client's
                                            // file, so an equal version is not reinstalled.
                                            if (desiredVersionLongValue <= currentVersionLongValue)
                                            {

                                                Logger.logText(string.Format("DirectSync: Incorrect version numbers {0} - {1}", currentVersionLongValue, desiredVersionLongValue));
                                                launchInstallation = false;
                                            }
                                            else
                                            {
                                                Logger.log("DirectSync: install the new version.");
                                                if (silent)
                                                {
                                                    launchInstallation = true;
                                                }
                                                else
                                                {
                                                    // Only a Yes answer starts the setup. Any refusal,
                                                    // whether this one or one from the checks above,
                                                    // ends in the "canceled by user" log line below.
                                                    launchInstallation =
                                                        (System.Windows.Forms.DialogResult.Yes ==
                                                         System.Windows.Forms.MessageBox.Show(
                                                             AdminHelper.Localizer.Translate("MG_CONFIRM_DIRECTSYNC_INSTALL"),
                                                             AdminHelper.Localizer.Translate("LB_DIRECTSYNC_INSTALL"),
                                                             System.Windows.Forms.MessageBoxButtons.YesNo));
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Logger.log("DirectSync: Force installation.");
                                        launchInstallation = true;
                                    }
                                }
                            }

                        }
                        else
                        {
                            Logger.log("DirectSync: DirectSync is not installed.");
                            launchInstallation = forceDirectSync;
                        }
                        #endregion

                        if (launchInstallation)
                        {
                            #region Language
                            Logger.log("DirectSync: current language: {0}", AdminHelper.CurrentLocale);
                            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(AdminHelper.CurrentLocale);
                            int lcid = ci.LCID;
                            Logger.log("DirectSync: language LCID: {0}", lcid.ToString());
                            // 12 | 1024 = 1036, 4 | 2048 = 2052 and 22 | 2048 = 2070. The two
                            // tests cannot both match, and any other LCID is passed on unchanged.
                            if (lcid == 12)
                            {
                                // France
                                lcid |= 1024;
                                Logger.log("DirectSync: Change LCID into: {0}", lcid.ToString());
                            }

                            if (lcid == 4 || lcid == 22)
                            {
                                // China or Portuguese
                                lcid |= 2048;
                                Logger.log("DirectSync: Change LCID into: {0}", lcid.ToString());
                            }
                            #endregion

                            ProcessStartInfo mProcessStartInfo = new ProcessStartInfo(Path.Combine(mDir, "setup.exe"));
                            // X4 writes the LCID as four hex digits, so 1036 gives "-l0x040C".
                            mProcessStartInfo.Arguments = string.Format("-l0x{0:X4}", lcid);
                            mProcessStartInfo.CreateNoWindow = true;

                            Logger.log("DirectSync: Launch installation {0} {1}", mProcessStartInfo.FileName, mProcessStartInfo.Arguments);

                            try
                            {
                                Process mProcess = Process.Start(mProcessStartInfo);
                                mProcess.WaitForExit();

                                Logger.log("DirectSync: returned code: {0}", String.Format("{0}", mProcess.ExitCode));
                            }
                            catch (Win32Exception e)
                            {
                                Logger.logError("DirectSync: {0} - {1}", e.Message, e.NativeErrorCode.ToString());
                            }
                            catch (Exception e)
                            {
                                Logger.logError("DirectSync: {0}", e.Message);
                            }
                            finally
                            {
                                Logger.log("DirectSync: Reset current instance of DirectSync");
                                Client.getInstance();
                            }
                        }
                        else
                        {
                            Logger.logError("DirectSync: operation canceled by user.");
                        }
                    }
                    else
                    {
                        Logger.logError("DirectSync: {0} doesn't exist.", mDir);
                    }
                }
                else
                {
                    Logger.log("DirectSync: not supported.");
                }
			}
            catch (Exception Major)
            {
                Logger.logError("{0} {1}", Major.Message, Major.StackTrace);
            }

			Logger.log("<<< InstallDirectSync");
		}


        private static bool InstallDrivers(ref bool tmpRequireReboot)
        {
            // Installs drivers from InstallDrivers\drivers\ beside the executable when
            // DRVInstallSupport is set; otherwise only the dev.ser removal happens, and true is
            // returned. Only an ApplicationException gives false, while other exceptions reach the
            // caller. tmpRequireReboot arrives holding the caller's value.
            Logger.log(">>>> InstallDrivers.");

            // The path ends in a backslash so that file names can be appended with +.
            string _sDriversPath = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), @"InstallDrivers\drivers\");

            // We must remove the dev.ser file otherwise the drivers are not installed because this dev.ser file is a wrong format
            // since we don't support serial port driver we just remove this file.
            if (File.Exists(_sDriversPath + "dev.ser"))
            {
                File.Delete(_sDriversPath + "dev.ser");
            }

            if (ProductSettings.DRVInstallSupport)
            {
                Logger.log("DRVInstallSupport supported.");
                try
                {
                    string szDriversPath = _sDriversPath;

                    Logger.log("DRVHotPlugAndInstallSupport: Driver path {0}.", szDriversPath);

                    if (Directory.Exists(szDriversPath))
                    {
                        DriverInstaller mDrvInstaller = new DriverInstaller();
                        mDrvInstaller.setDriverDir(szDriversPath);
                        mDrvInstaller.getTable();

                        // set the driver table file name
                        string idxFileName = DriverPaths.getUserDirectory();
                        // The per-user directory is created if missing, because the driver table
                        // file name is placed inside it.
                        if (!Directory.Exists(idxFileName))
                        {
                            Directory.CreateDirectory(idxFileName);
                        }
                        mDrvInstaller.setTableFileName(idxFileName + @"\" + mDrvInstaller.getDriverTableFileName());

                        // check if we are in INF format or 3F format
                        if (ProductSettings.DRVHotPlugAndInstallSupport)
                        {
                            // proceedFiles works as a set. The table's values can repeat, and each
                            // distinct value is processed once.
                            Dictionary<int, int> proceedFiles = new Dictionary<int, int>();

                            foreach (int _nInf in mDrvInstaller.getTable().getUnsigned().Values)
                            {
                                if (proceedFiles.ContainsKey(_nInf) == false)
                                {
                                    try
                                    {
                                        // A value is marked before its file is processed, so a
                                        // file that throws is not tried again. Errors are
                                        // swallowed so that later files still run, and Sleep(0)
                                        // gives up the rest of the time slice between files.
                                        proceedFiles.Add(_nInf, 0);
                                        string _sFile = Path.Combine(szDriversPath, mDrvInstaller.getTable().getUnsigned()[_nInf]);

                                        Logger.log("DRVHotPlugAndInstallSupport: Process file {0}.", _sFile);

                                        mDrvInstaller.processPossible3FFile(_sFile, true);
                                        System.Threading.Thread.Sleep(0);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }

                        StringCollection _oDevToBeInstalled = new StringCollection();
                        _oDevToBeInstalled.Clear();
                        // getDevicesToBeInstalled fills the collection. When it returns false,
                        // nothing is installed, and the method still returns true.
                        if (mDrvInstaller.getDevicesToBeInstalled(false, false, ref _oDevToBeInstalled))
                        {
                            foreach (string ItemSelected in _oDevToBeInstalled)
                            {
                                // Every installDriver call receives the same tmpRequireReboot by
                                // ref, so the caller sees the flag as the last call left it.
                                mDrvInstaller.installDriver(ItemSelected, mDrvInstaller.getDriverDir(), ref tmpRequireReboot);
                            }
                        }
                    }
                    else
                    {
                        Logger.logError("DRVHotPlugAndInstallSupport: Driver path not found. ");
                    }
                }
                catch (ApplicationException Major)
                {
                    Logger.logError(Major.Message);
                    Logger.log("<<<< InstallDrivers.");
                    return false;
                }
            }
            Logger.log("<<<< InstallDrivers.");

            return true;
        }

		/// <summary>
		/// Checks that one of the configured hardware keys is plugged in
		/// </summary>
		/// <param name="firstDeviceMissing">name of the first key that was not found</param>
		/// <returns>true if a key was found</returns>
		public static bool CheckHardwareLock(out string firstDeviceMissing)
		{
			// Returns false with an empty name when no locks are configured. Only entries whose
			// exact type is VidPidLock (the GetType test rejects subclasses) and whose Name equals
			// "seamlessKeyLight" are checked, and the first one found present ends the loop with
			// true.
			firstDeviceMissing = "";
			if (ProductSettings.HardwareLocks.Length == 0)
			{
				return false;
			}

			bool bFound = false;
			foreach (HardwareLock hardwareLock in ProductSettings.HardwareLocks)
			{
				if (hardwareLock.GetType() == typeof(VidPidLock))
				{
					VidPidLock vidPidLock = hardwareLock as VidPidLock;
					if (vidPidLock != null && vidPidLock.Name.CompareTo("seamlessKeyLight") == 0)
					{
						if (LicenseChecker.isDevicePresent(vidPidLock.Name, vidPidLock.Vid, vidPidLock.Pid))
						{
							bFound = true;
							break;
						}
						// Records the first checked key that was absent. It is not cleared when a
						// later key is found, so true can come back with a non-empty name.
						if (firstDeviceMissing.Length == 0)
						{
							firstDeviceMissing = vidPidLock.Name;
						}
					}
				}
			}
			return bFound;
		}
	}
}
