namespace f
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Registers a Windows service program with the service control manager (sc.exe). Where there
    /// is no service control manager the request is logged and nothing is registered.
    /// </summary>
    public class ServiceInstaller
    {
        /// <summary>
        /// Registers the program as a service named after it; iAutoStart starts it with Windows,
        /// iStart starts it now.
        /// </summary>
        public static bool Install(string iProgram, bool iAutoStart, bool iStart)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(iProgram);
            try
            {
                if (!Run("create " + name + " binPath= \"" + iProgram + "\" start= " + (iAutoStart ? "auto" : "demand")))
                {
                    return false;
                }
                return !iStart || Run("start " + name);
            }
            catch (Exception e)
            {
                k.Logger.LogWarning("ServiceInstaller: {0} not registered: {1}", iProgram, e.Message);
                return false;
            }
        }

        private static bool Run(string iArguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("sc.exe", iArguments);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            using (Process p = Process.Start(info))
            {
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }
    }
}
