using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace AdminHelper.Tests
{
    /// <summary>
    /// The rules the switches rest on: which switch wins, the install and reboot marker files,
    /// the exit codes, the data Init needs and the admin-rights check.
    /// </summary>
    public class AdminHelperRulesTests : AdminHelperRun
    {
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

            Result finalize = Run("-install", "-finalizedriverinstallation");
            Assert.Contains("NullReferenceException", finalize.Error);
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
            string driver = Path.Combine(Folder, "nodrivers.drv");
            File.WriteAllLines(driver, new[] { "OBEX_HAS_SYNCML=NO" });

            Result run = Run("-switchSyncATSyncML", "SyncML", driver);

            Assert.Equal(InstallFailed, run.ExitCode);
            Assert.Contains("OBEX_HAS_SYNCML=YES", File.ReadAllText(driver));
            File.Delete(driver);
        }

        [Fact]
        public void SetExtraInitCmdsIgnoresAnyOtherNumberOfArguments()
        {
            const string line = @"SYSTEM\ControlSet001\Control\Class\Modem\0000";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(line))
            {
                key.SetValue("UserInit", "AT");
            }

            Result run = Run("-setextrainitcmds", "AT+CGDCONT=1", "Modem", @"SYSTEM\CurrentControlSet\Control\Class\Modem\0000", "-silent");

            Assert.Equal(0, run.ExitCode);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(line))
            {
                Assert.Equal("AT", key.GetValue("UserInit"));
            }
            Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\ControlSet001", false);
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
    }
}
