using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AdminHelper.Tests
{
    /// <summary>
    /// Starts the admin helper as its callers do, in a process of its own from the test folder
    /// (where its Text, Art, Skins, Tapi and DirectSync folders are), and removes the marker
    /// files that a run leaves beside it.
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

        protected AdminHelperRun()
        {
            Dispose();
        }

        public virtual void Dispose()
        {
            File.Delete(InstallFile);
            File.Delete(RebootFile);
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\" + Launcher.InternalPath, false);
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

        private static Result Start(string exe, string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono");
            info.Arguments = "\"" + exe + "\"";
            foreach (string arg in args)
            {
                info.Arguments += " \"" + arg + "\"";
            }
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.WorkingDirectory = Folder;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(info))
            {
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                System.Threading.Tasks.Task<string> output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException("AdminHelper " + info.Arguments + " did not end");
                }
                Result result = new Result();
                result.ExitCode = process.ExitCode;
                result.Output = output.Result;
                result.Error = error.Result;
                return result;
            }
        }
    }
}
