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
    /// (as an administrator; -silent where the job would open a message box).
    /// </summary>
    public class AdminHelperJobsTests : AdminHelperRun
    {
        private const string DirectSyncKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\DirectSync";

        private const string TcpIpKey = @"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters";

        private static readonly string DriversFolder = Path.Combine(Folder, "Drivers");

        public override void Dispose()
        {
            base.Dispose();
            if (IsRoot)
            {
                Registry.LocalMachine.DeleteSubKeyTree(DirectSyncKey, false);
            }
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
            RequireRoot();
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
            RequireRoot();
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
            RequireRoot();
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
        public void InstallModemInstallsTheModemOfTheSpeedFromTheInfOnThePort()
        {
            Result run = RunLogged("-installmodem", "-port", "3");

            Assert.True(run.ExitCode == 0, run.ToString());
            Assert.Matches(@"Modem Quasato Mobile 115200 installed on COM3 from \S+Tapi.QUASATO\.inf\.", run.Output);
        }

        [Fact]
        public void SetExtraInitCmdsWritesTheUserInitOfTheLineInEveryControlSet()
        {
            RequireRoot();
            string driverKey = @"SYSTEM\{0}\Control\Class\{{4D36E96D-E325-11CE-BFC1-08002BE10318}}\0099";
            string[] controlSets = { "ControlSet901", "ControlSet902" };
            try
            {
                foreach (string controlSet in controlSets)
                {
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(string.Format(driverKey, controlSet)))
                    {
                        key.SetValue("UserInit", "");
                    }
                }

                Result run = Run("-setextrainitcmds", "AT+CGQREQ=1", "Quasato Mobile 115200", string.Format(driverKey, "CurrentControlSet"));

                Assert.True(run.ExitCode == 0, run.ToString());
                foreach (string controlSet in controlSets)
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(string.Format(driverKey, controlSet)))
                    {
                        Assert.Equal("AT+CGQREQ=1", key.GetValue("UserInit"));
                    }
                }
            }
            finally
            {
                foreach (string controlSet in controlSets)
                {
                    Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\" + controlSet, false);
                }
            }
        }

        [Fact]
        public void RestartWpxtWaitsForTheCallerThenRestartsTheServiceAndStartsTheCallerAgain()
        {
            Result run = RunFromCaller("-restartwpxt");

            Assert.True(run.ExitCode == 0, run.ToString());
            int ended = Regex.Match(run.Output, @"Process \S+ terminated\.").Index;
            int restarted = run.Output.IndexOf("Restart WPXT Service.");
            int launched = run.Output.IndexOf("Launch /");
            Assert.True(0 < ended && ended < restarted && restarted < launched, run.ToString());
            Assert.DoesNotContain("ERROR", run.Output);
        }

        [Fact]
        public void InstallWirelessU3ModeInstallsTheComponent()
        {
            Result run = RunLogged("-installwirelessu3mode");

            Assert.True(run.ExitCode == 0, run.ToString());
            Assert.Contains("[Wireless] INFO Install Wireless component in U3 Mode.", run.Output);
        }

        [Fact]
        public void LiveUpdateDownloadsAndActivatesTheUpdateOfTheTestServer()
        {
            RequireRoot();
            string updated = Path.Combine(Folder, "liveupdate-test.txt");
            using (UpdateServer server = new UpdateServer("liveupdate-test.txt", "updated by live update"))
            {
                try
                {
                    // The product's test mode, on the test server: HKLM\SOFTWARE\QUASATO
                    // LiveUpdateTest=1 and <product>_LUTestUri.
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\QUASATO"))
                    {
                        key.SetValue("LiveUpdateTest", 1, RegistryValueKind.DWord);
                        key.SetValue("AdminHelperTests_LUTestUri", server.ManifestsUri);
                    }

                    Result run = RunWithProduct("-liveupdate");

                    Assert.True(run.ExitCode == 0, run.ToString());
                    Assert.Equal("updated by live update", File.ReadAllText(updated));
                    Assert.Contains("<<< LiveUpdate", run.Output);
                }
                finally
                {
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\QUASATO"))
                    {
                        key.DeleteValue("LiveUpdateTest", false);
                        key.DeleteValue("AdminHelperTests_LUTestUri", false);
                    }
                    File.Delete(updated);
                    server.DeleteDownloads();
                }
            }
        }

        [Fact]
        public void FinalizeDriverInstallationInstallsTheDriversForTheCaller()
        {
            Result run = RunFromCaller("-finalizedriverinstallation");

            Assert.True(run.ExitCode == 0, run.ToString());
            Assert.Matches(@"Caller process \S+ \(\d+\)", run.Output);
            Assert.Contains("Driver installation finalized", run.Output);
        }
    }
}
