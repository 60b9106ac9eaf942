namespace N
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The modem description files (.inf) of the product. The system's modem installer (TAPI)
    /// installs the modems from them on Windows; here the files are recorded for it.
    /// </summary>
    public class ModemInfInstaller : IDisposable
    {
        private static readonly List<string> infFiles = new List<string>();

        private static string modemFilter = "";

        private bool watching;

        /// <summary>
        /// Registers a modem description file.
        /// </summary>
        public static void d(string iInfPath)
        {
            lock (infFiles)
            {
                if (!infFiles.Contains(iInfPath))
                {
                    infFiles.Add(iInfPath);
                    k.Logger.Log("ModemInfInstaller: modem description {0}", iInfPath);
                }
            }
        }

        /// <summary>
        /// Sets the modem name the product's modems start with; empty takes every modem.
        /// </summary>
        public static void E(string iFilter)
        {
            modemFilter = iFilter ?? "";
        }

        /// <summary>
        /// Starts following the RAS modems of the phones.
        /// </summary>
        public void C()
        {
            watching = true;
        }

        public void Dispose()
        {
            watching = false;
        }
    }
}
