// Stand-in for the setup program of the DirectSync companion program (DirectSync\setup.exe of the
// product's install folder), which can't be had. It installs nothing but what Windows would then
// know of DirectSync: its uninstall entry HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\
// Uninstall\DirectSync (DisplayName, DisplayVersion from the AppVersion of setup.ini beside it,
// DisplayIcon, UninstallString). "/uninstall" removes the entry. It prints what it was asked to
// do; other arguments (/l<lcid>, /v"...") are only printed.
using System;
using System.IO;
using Microsoft.Win32;

namespace Stubs.DirectSync
{
    public static class Setup
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\DirectSync";

        public static int Main(string[] args)
        {
            string exePath = typeof(Setup).Assembly.Location;
            Console.WriteLine("DirectSync setup: " + string.Join(" ", args));
            if (Array.IndexOf(args, "/uninstall") >= 0)
            {
                Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
                Console.WriteLine("DirectSync setup: removed");
                return 0;
            }
            string version = null;
            string ini = Path.Combine(Path.GetDirectoryName(exePath), "setup.ini");
            if (File.Exists(ini))
            {
                foreach (string line in File.ReadAllLines(ini))
                {
                    string[] parts = line.Split('=');
                    if (parts.Length == 2 && parts[0].Trim() == "AppVersion")
                    {
                        version = parts[1].Trim();
                    }
                }
            }
            if (version == null)
            {
                Console.Error.WriteLine("DirectSync setup: no AppVersion in " + ini);
                return 1;
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey))
            {
                key.SetValue("DisplayName", "DirectSync");
                key.SetValue("DisplayVersion", version);
                key.SetValue("DisplayIcon", exePath);
                key.SetValue("UninstallString", exePath + " /uninstall");
            }
            Console.WriteLine("DirectSync setup: installed " + version);
            return 0;
        }
    }
}
