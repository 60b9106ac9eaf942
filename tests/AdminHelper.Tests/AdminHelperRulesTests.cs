using System;
using System.IO;
using Xunit;

namespace AdminHelper.Tests
{
    /// <summary>
    /// The rules the switches rest on: which switch wins, the install and reboot marker files,
    /// the exit codes, the data Init needs and the admin-rights check.
    /// </summary>
    public class AdminHelperRulesTests : AdminHelperRun
    {
        private const int AccessDenied = 2;

        private const int RestartRequest = 3;

        private const int InstallFailed = 5;

        [Fact]
        public void WithoutASwitchTheHelperInstallsAndAsksTheCallerToExitWhenNothingWasStarted()
        {
            Result run = Run("-silent");

            Assert.Equal(RestartRequest, run.ExitCode);
        }

        [Fact]
        public void APendingRebootBlocksTheInstallationAndKeepsItsIniFile()
        {
            File.WriteAllLines(InstallFile, new[] { "[General]", "LiveUpdate=1", "Restart=1" });
            File.WriteAllText(RebootFile, "");

            Result run = RunWithProduct("-install", "-silent");

            Assert.Equal(RestartRequest, run.ExitCode);
            Assert.True(File.Exists(InstallFile));
        }

        [Fact]
        public void RestartZeroInTheIniFileAsksTheCallerToExitAfterInstalling()
        {
            File.WriteAllLines(InstallFile, new[] { "[General]", "LiveUpdate=1", "Restart=0" });

            Result run = RunWithProduct("-install", "-silent");

            Assert.Equal(RestartRequest, run.ExitCode);
            Assert.False(File.Exists(InstallFile));
        }

        [Fact]
        public void InstallWinsOverUninstallAndFinalizationOverBoth()
        {
            File.WriteAllText(RebootFile, "");

            Result install = Run("-uninstall", "-forceremove", "-install", "-silent");
            Assert.Equal(RestartRequest, install.ExitCode);
            Assert.True(File.Exists(RebootFile));

            Result finalize = RunLogged("-install", "-finalizedriverinstallation");
            Assert.Contains("Driver installation finalized", finalize.Output);
            Assert.DoesNotContain(">>> Install", finalize.Output);
        }

        [Fact]
        public void LiveUpdateRunsOnlyForAProductWithLiveUpdate()
        {
            Assert.DoesNotContain(">>> CancelPendingUpdates", RunLogged("-cancelpendingupdates").Output);

            Result cancel = RunWithProduct("-cancelpendingupdates");

            Assert.True(cancel.ExitCode == 0, cancel.ToString());
            Assert.Contains("<<< CancelPendingUpdates", cancel.Output);
        }

        [Fact]
        public void FailuresEndWithTheInstallFailedCode()
        {
            Assert.Equal(InstallFailed, Run("-tcpipoptimise", "restoreosdefaultsettings").ExitCode);
            Assert.Equal(InstallFailed, Run("-installmodem", "-port", "3", "-speed", "9600").ExitCode);
            Assert.Equal(InstallFailed, Run("-changedatetime", "tomorrow").ExitCode);
        }

        [Fact]
        public void SwitchSyncAtSyncMlWithoutTheDriversFolderFailsAfterSaving()
        {
            string drivers = Path.Combine(Folder, "Drivers");
            string driver = Path.Combine(Folder, "nodrivers.drv");
            File.WriteAllLines(driver, new[] { "OBEX_HAS_SYNCML=NO" });
            Directory.Move(drivers, drivers + ".away");
            try
            {
                Result run = Run("-switchSyncATSyncML", "SyncML", driver);

                Assert.Equal(InstallFailed, run.ExitCode);
                Assert.Contains("OBEX_HAS_SYNCML=YES", File.ReadAllText(driver));
            }
            finally
            {
                Directory.Move(drivers + ".away", drivers);
                File.Delete(driver);
            }
        }

        [Fact]
        public void WithoutItsModemInfTheHelperDoesNothing()
        {
            string tapi = Path.Combine(Folder, "Tapi");
            Directory.Move(tapi, tapi + ".away");
            try
            {
                Assert.Equal(0, Run("-tcpipoptimise", "restoreosdefaultsettings").ExitCode);
            }
            finally
            {
                Directory.Move(tapi + ".away", tapi);
            }
        }

        [Fact]
        public void OnlyAnAdministratorGetsPastTheRightsCheck()
        {
            Assert.Equal(AccessDenied, RunAsUser("-tcpipoptimise", "restoreosdefaultsettings", "-silent"));
        }
    }
}
