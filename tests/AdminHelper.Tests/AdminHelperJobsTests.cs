using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Quasato.Connection;
using Xunit;

namespace AdminHelper.Tests
{
    /// <summary>
    /// Each switch's job, run as the installer and the main program start the admin helper
    /// (as root, so the admin-rights check passes; -silent where the job would open a message
    /// box).
    /// </summary>
    public class AdminHelperJobsTests : AdminHelperRun
    {
        private const string DirectSyncKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\DirectSync";

        private const string TcpIpKey = @"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters";

        private static readonly string DriversFolder = Path.Combine(Folder, "Drivers");

        public override void Dispose()
        {
            base.Dispose();
            Registry.LocalMachine.DeleteSubKeyTree(DirectSyncKey, false);
            File.Delete(Path.Combine(DriversFolder, "switch-test.drv"));
        }

        [Fact]
        public void InstallFinishesTheStartedInstallationAndRemovesItsIniFile()
        {
            File.WriteAllLines(InstallFile, new[] { "[General]", "LiveUpdate=1", "Restart=1" });

            Result run = RunWithProduct("-install", "-silent");

            Assert.True(run.ExitCode == 0, run.ToString());
            Assert.False(File.Exists(InstallFile));
            Assert.False(File.Exists(RebootFile));
            Assert.Contains("<<< Install", run.Output);
        }

        [Fact]
        public void UninstallWithForceRemoveClearsThePendingReboot()
        {
            File.WriteAllText(RebootFile, "");

            Result run = Run("-uninstall", "-forceremove", "-silent");

            Assert.True(run.ExitCode == 0, run.ToString());
            Assert.False(File.Exists(RebootFile));
        }

        [Fact]
        public void ChangeDateTimeAsksTheClockForNowPlusTheOffset()
        {
            DateTime expected = DateTime.Now.AddSeconds(3600);

            Result run = RunLogged("-changedatetime", "3600");

            Assert.True(run.ExitCode == 0, run.ToString());
            Match requested = Regex.Match(run.Output, @"requested (\d{4}-\d\d-\d\d \d\d:\d\d:\d\d)");
            Assert.True(requested.Success, run.ToString());
            DateTime asked = DateTime.ParseExact(requested.Groups[1].Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.InRange((asked - expected).TotalSeconds, -60, 60);
        }

        [Fact]
        public void TcpIpRestoreLastBackupWritesTheBackedUpValues()
        {
            string backupFolder = Path.Combine(Folder, "tcpip-backup");
            Directory.CreateDirectory(backupFolder);
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TcpIpKey))
                {
                    key.SetValue("DefaultTTL", 128);
                }
                TcpIpOptimiser.BackupTCPIP(backupFolder, new TcpIpOptimiser.TcpIpSettings(65535, -1, 1, -1, 64));

                Result run = Run("-tcpipoptimise", "restorelastbackup", backupFolder);

                Assert.True(run.ExitCode == 0, run.ToString());
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(TcpIpKey))
                {
                    Assert.Equal(65535, key.GetValue("TcpWindowSize"));
                    Assert.Equal(1, key.GetValue("EnablePMTUDiscovery"));
                    Assert.Equal(64, key.GetValue("DefaultTTL"));
                    Assert.Null(key.GetValue("GlobalMaxTcpWindowSize"));
                }
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(TcpIpKey, false);
                Directory.Delete(backupFolder, true);
            }
        }

        [Fact]
        public void InstallDirectSyncRunsTheSetupOfThePackageInTheUsersLanguage()
        {
            Result run = RunWithProduct("-installdirectsync", "-silent");

            Assert.True(run.ExitCode == 0, run.ToString());
            Assert.Contains("DirectSync setup: /l1033 /v/qb", run.Output);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(DirectSyncKey))
            {
                Assert.Equal("3.0.0", key.GetValue("DisplayVersion"));
            }
        }

        [Fact]
        public void UpdateDirectSyncRemovesAnOldVersionBeforeInstalling()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(DirectSyncKey))
            {
                key.SetValue("DisplayVersion", "2.2.0");
                key.SetValue("UninstallString", Path.Combine(Folder, "DirectSync", "setup.exe") + " /uninstall");
            }

            Result run = RunWithProduct("-updatedirectsync", "-silent");

            Assert.True(run.ExitCode == 0, run.ToString());
            Assert.True(run.Output.IndexOf("DirectSync setup: removed") < run.Output.IndexOf("DirectSync setup: installed 3.0.0"), run.ToString());
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(DirectSyncKey))
            {
                Assert.Equal("3.0.0", key.GetValue("DisplayVersion"));
            }
        }

        [Fact]
        public void SwitchSyncAtSyncMlRewritesTheDriverFileAndIndexesTheDrivers()
        {
            string driver = Path.Combine(DriversFolder, "switch-test.drv");
            File.WriteAllLines(driver, new[] { "MANUFACTURER=Standin", "OBEX_HAS_SYNCML=NO", "VCARDS_USES_ATCMDS=YES" });

            Result run = Run("-switchSyncATSyncML", "SyncML", driver);

            Assert.True(run.ExitCode == 0, run.ToString());
            App.Configuration.IniFile rewritten = new App.Configuration.IniFile();
            rewritten.Load(driver);
            Assert.Equal("Standin", rewritten.MainSection.GetValue("MANUFACTURER"));
            Assert.Equal("YES", rewritten.MainSection.GetValue("OBEX_HAS_SYNCML"));
            Assert.Equal("NO", rewritten.MainSection.GetValue("VCARDS_USES_ATCMDS"));
            Assert.Equal("NO", rewritten.MainSection.GetValue("VEVENTS_USES_ATCMDS"));
            Assert.Equal("YES", rewritten.MainSection.GetValue("VCARDS_USES_SYNCML"));
            Assert.Equal("YES", rewritten.MainSection.GetValue("VEVENTS_USES_SYNCML"));
            Assert.Contains("[switch-test]", File.ReadAllText(Path.Combine(DriversFolder, "Drivers.idx")));

            Assert.Equal(0, Run("-switchSyncATSyncML", "SyncAT", driver).ExitCode);
            rewritten = new App.Configuration.IniFile();
            rewritten.Load(driver);
            Assert.Equal("NO", rewritten.MainSection.GetValue("OBEX_HAS_SYNCML"));
            Assert.Equal("YES", rewritten.MainSection.GetValue("VCARDS_USES_ATCMDS"));
        }

        [Fact]
        public void InstallModemHandsTheModemOfTheSpeedToTapiOnThePort()
        {
            Result run = RunLogged("-installmodem", "-port", "3");

            // 010's TAPI stand-in refuses to install a modem class device outside Windows.
            Assert.True(run.ExitCode == 5, run.ToString());
            Assert.Contains("Installing the modem Quasato Mobile 115200 on COM3 needs the Windows setup API.", run.Output);
        }

        [Fact]
        public void RestartWpxtRestartsTheServiceAndHasNoCallerToStartAgain()
        {
            Result run = RunLogged("-restartwpxt");

            Assert.True(run.ExitCode == 0, run.ToString());
            Assert.Contains("Restart WPXT Service.", run.Output);
            Assert.Contains("[Wireless] ERROR Cannot start process because a file name has not been provided.", run.Output);
        }

        [Fact]
        public void InstallWirelessU3ModeInstallsTheComponent()
        {
            Result run = RunLogged("-installwirelessu3mode");

            Assert.True(run.ExitCode == 0, run.ToString());
            Assert.Contains("[Wireless] INFO Install Wireless component in U3 Mode.", run.Output);
        }

        [Fact]
        public void LiveUpdateAndCancelPendingUpdatesStopAtThePlatformCheck()
        {
            Result live = RunWithProduct("-liveupdate");
            Result cancel = RunWithProduct("-cancelpendingupdates");

            Assert.True(live.ExitCode == 0, live.ToString());
            Assert.True(cancel.ExitCode == 0, cancel.ToString());
            Assert.DoesNotContain(">>> LiveUpdate", live.Output);
            Assert.DoesNotContain(">>> CancelPendingUpdates", cancel.Output);
        }

        [Fact]
        public void FinalizeDriverInstallationNeedsTheCallerProcess()
        {
            Result run = Run("-finalizedriverinstallation");

            Assert.NotEqual(0, run.ExitCode);
            Assert.Contains("NullReferenceException", run.Error);
        }
    }
}
