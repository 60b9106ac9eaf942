using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AdminHelper.Tests
{
    /// <summary>
    /// Starts the admin helper as its callers do, in a process of its own from the test folder
    /// (where its Text, Art, Skins, Tapi and DirectSync folders are), and removes the marker
    /// files that a run leaves beside it. The helper runs as an administrator, as its callers
    /// start it: its rights check (PlatformInfo.HasAdministrationPrivileges) passes for root
    /// under Mono, so it runs as root, directly when the tests do, else through password-less
    /// sudo.
    /// </summary>
    public abstract class AdminHelperRun : IDisposable
    {
        /// <summary>
        /// The build folder (the runner loads this assembly from a shadow copy).
        /// </summary>
        public static readonly string LauncherPath = new Uri(typeof(Launcher).Assembly.CodeBase).LocalPath;

        public static readonly string Folder = Path.GetDirectoryName(LauncherPath);

        public static readonly string InstallFile = Path.Combine(Folder, "install");

        public static readonly string RebootFile = Path.Combine(Folder, "reboot");

        protected static readonly bool IsRoot = Environment.UserName == "root";

        private static readonly string NotAdministrator = "The admin helper runs as an administrator (root under Mono, for its rights check); the tests run as " + Environment.UserName + " and sudo cannot start it as root: run them as root or with password-less sudo.\n";

        protected AdminHelperRun()
        {
            Dispose();
        }

        public virtual void Dispose()
        {
            File.Delete(InstallFile);
            File.Delete(RebootFile);
            if (IsRoot)
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\" + Launcher.InternalPath, false);
            }
        }

        /// <summary>
        /// For a test that writes HKLM itself: Mono's machine registry is written by root only.
        /// </summary>
        protected static void RequireRoot()
        {
            Assert.True(IsRoot, "This test prepares HKLM, Mono's machine registry, which only root writes: run the tests as root.");
        }

        public class Result
        {
            public int ExitCode;
            public string Output;
            public string Error;

            public override string ToString()
            {
                return "exit " + ExitCode + "\n" + Output + Error;
            }
        }

        /// <summary>
        /// AdminHelper.exe itself.
        /// </summary>
        protected static Result Run(params string[] args)
        {
            return Start(Path.Combine(Folder, "AdminHelper.exe"), args);
        }

        /// <summary>
        /// AdminHelper.Main run by the launcher, which shows the logs.
        /// </summary>
        protected static Result RunLogged(params string[] args)
        {
            return Start(LauncherPath, args);
        }

        /// <summary>
        /// As RunLogged, with the test product set first.
        /// </summary>
        protected static Result RunWithProduct(params string[] args)
        {
            string[] all = new string[args.Length + 1];
            all[0] = Launcher.ProductFlag;
            args.CopyTo(all, 1);
            return Start(LauncherPath, all);
        }

        /// <summary>
        /// As RunLogged, started by a caller that the test owns (a shell), as the main program
        /// starts the helper: the caller ends once the helper has found it, as the main program
        /// does when it asks the helper to restart it. The exit code is the one the launcher
        /// prints, the caller having ended first.
        /// </summary>
        protected static Result RunFromCaller(params string[] args)
        {
            Result result = Start("sh", "-c 'mono " + Quoted(LauncherPath, args) + " & read line'", "Handle of Caller Process found");
            Match exit = Regex.Match(result.Output, Regex.Escape(Launcher.ExitLine) + @"(\d+)");
            result.ExitCode = exit.Success ? Int32.Parse(exit.Groups[1].Value) : -1;
            return result;
        }

        /// <summary>
        /// AdminHelper.exe run by a user who is not an administrator: nobody when the tests run as
        /// root, else the tests' own user.
        /// </summary>
        protected static int RunAsUser(params string[] args)
        {
            string line = Quoted(Path.Combine(Folder, "AdminHelper.exe"), args);
            ProcessStartInfo info = IsRoot ? new ProcessStartInfo("runuser", "-u nobody -- env MONO_IOMAP=all xvfb-run -a mono " + line) : new ProcessStartInfo("mono", line);
            info.UseShellExecute = false;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(info))
            {
                Assert.True(process.WaitForExit(120000));
                return process.ExitCode;
            }
        }

        private static string Quoted(string exe, string[] args)
        {
            StringBuilder line = new StringBuilder("\"" + exe + "\"");
            foreach (string arg in args)
            {
                line.Append(" \"" + arg + "\"");
            }
            return line.ToString();
        }

        private static Result Start(string exe, string[] args)
        {
            return Start("mono", Quoted(exe, args), null);
        }

        /// <summary>
        /// Runs a program as root from the test folder until its output ends; once a line holds
        /// release, a line is written to its standard input.
        /// </summary>
        private static Result Start(string program, string arguments, string release)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            if (!IsRoot)
            {
                info.FileName = "sudo";
                info.Arguments = "-n env MONO_IOMAP=all DISPLAY=" + Environment.GetEnvironmentVariable("DISPLAY") + " XAUTHORITY=" + Environment.GetEnvironmentVariable("XAUTHORITY") + " " + program + " " + arguments;
            }
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.WorkingDirectory = Folder;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            StringBuilder output = new StringBuilder();
            StringBuilder error = new StringBuilder();
            CountdownEvent ended = new CountdownEvent(2);
            using (Process process = new Process())
            {
                process.StartInfo = info;
                process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
                {
                    if (e.Data == null)
                    {
                        ended.Signal();
                        return;
                    }
                    lock (output)
                    {
                        output.AppendLine(e.Data);
                    }
                    if (release != null && e.Data.Contains(release))
                    {
                        process.StandardInput.WriteLine();
                        process.StandardInput.Close();
                    }
                };
                process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e)
                {
                    if (e.Data == null)
                    {
                        ended.Signal();
                        return;
                    }
                    lock (error)
                    {
                        error.AppendLine(e.Data);
                    }
                };
                try
                {
                    process.Start();
                }
                catch (System.ComponentModel.Win32Exception e)
                {
                    throw new InvalidOperationException(NotAdministrator + e.Message, e);
                }
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                if (!ended.Wait(120000) || !process.WaitForExit(10000))
                {
                    process.Kill();
                    throw new TimeoutException(info.FileName + " " + info.Arguments + " did not end\n" + output + error);
                }
                Result result = new Result();
                result.ExitCode = process.ExitCode;
                result.Output = output.ToString();
                result.Error = error.ToString();
                if (!IsRoot && result.Error.StartsWith("sudo:"))
                {
                    throw new InvalidOperationException(NotAdministrator + result.Error);
                }
                return result;
            }
        }
    }
}
