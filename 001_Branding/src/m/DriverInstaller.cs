namespace m
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;

    /// <summary>
    /// Installs the product's device drivers from a driver folder (.inf packages). Which devices
    /// of the machine still wait for a driver, and the installation itself, belong to the Windows
    /// device manager (SetupAPI), a host that is not here: this installer lists and logs the
    /// packages, and the host reports no device waiting, so nothing is installed.
    /// </summary>
    public class DriverInstaller
    {
        #region Types

        /// <summary>
        /// What the installer tells the user while it installs.
        /// </summary>
        public interface IDriverInstallerCallback
        {
            void Start();

            void SetDeviceName(string deviceName);

            void Stop();

            void ShowFailure();

            bool CanCancel();
        }

        /// <summary>
        /// The unsigned packages of a driver folder: package file name to its index, and index to
        /// file name.
        /// </summary>
        public class UnsignedPackages : Dictionary<string, int>
        {
            public UnsignedPackages() : base(StringComparer.OrdinalIgnoreCase)
            {
            }

            public string this[int iIndex]
            {
                get
                {
                    foreach (KeyValuePair<string, int> lEntry in this)
                    {
                        if (lEntry.Value == iIndex)
                        {
                            return lEntry.Key;
                        }
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// The packages found in the driver folder.
        /// </summary>
        public class DriverTable
        {
            protected UnsignedPackages unsigned = new UnsignedPackages();

            /// <summary>
            /// Every .inf package without a CatalogFile entry (no signature) is unsigned.
            /// </summary>
            public DriverTable(string iDriverDir)
            {
                if (iDriverDir != null && Directory.Exists(iDriverDir))
                {
                    foreach (string lFile in Directory.GetFiles(iDriverDir, "*.inf"))
                    {
                        bool lSigned = false;
                        foreach (string lLine in File.ReadAllLines(lFile))
                        {
                            if (lLine.TrimStart().StartsWith("CatalogFile", StringComparison.OrdinalIgnoreCase))
                            {
                                lSigned = true;
                                break;
                            }
                        }
                        if (!lSigned)
                        {
                            unsigned.Add(Path.GetFileName(lFile), unsigned.Count);
                        }
                    }
                }
            }

            public UnsignedPackages getUnsigned()
            {
                return unsigned;
            }
        }

        #endregion

        #region Fields

        protected string driverDir;

        protected string platform;

        protected int timeBetweenInstallationAndDiscovery;

        protected int timeBeforeStopWindowsAnalysis;

        protected string tableFileName;

        protected DriverTable table;

        protected IDriverInstallerCallback callback;

        #endregion

        #region Constructors

        public DriverInstaller()
        {
        }

        /// <summary>
        /// An installer of the packages of iDriverDir for iPlatform, waiting the given times (ms)
        /// between an installation and the discovery of the device.
        /// </summary>
        public DriverInstaller(string iDriverDir, string iPlatform, int iTimeBetweenInstallationAndDiscovery, int iTimeBeforeStopWindowsAnalysis, bool iRebuildTable)
        {
            driverDir = iDriverDir;
            platform = iPlatform;
            timeBetweenInstallationAndDiscovery = iTimeBetweenInstallationAndDiscovery;
            timeBeforeStopWindowsAnalysis = iTimeBeforeStopWindowsAnalysis;
            if (iRebuildTable)
            {
                table = new DriverTable(driverDir);
            }
        }

        #endregion

        #region Driver folder and table

        public void setDriverDir(string iDriverDir)
        {
            driverDir = iDriverDir;
            table = null;
        }

        public string getDriverDir()
        {
            return driverDir;
        }

        public DriverTable getTable()
        {
            if (table == null)
            {
                table = new DriverTable(driverDir);
            }
            return table;
        }

        public string getDriverTableFileName()
        {
            return "drivers.idx";
        }

        public void setTableFileName(string iTableFileName)
        {
            tableFileName = iTableFileName;
        }

        #endregion

        #region Installation

        /// <summary>
        /// Hands a 3F driver package to the device manager.
        /// </summary>
        public void processPossible3FFile(string iFile, bool iPreinstall)
        {
            k.Logger.Info(string.Format("DriverInstaller: package {0} not handed to a device manager (none here)", iFile));
        }

        /// <summary>
        /// Fills oDevices with the devices of the machine that wait for a driver of the table;
        /// false when there is none.
        /// </summary>
        public bool getDevicesToBeInstalled(bool iPresentOnly, bool iWithSigned, ref StringCollection oDevices)
        {
            k.Logger.Info(string.Format("DriverInstaller: {0} unsigned package(s) in {1}, no device waiting", getTable().getUnsigned().Count, driverDir));
            return oDevices.Count > 0;
        }

        /// <summary>
        /// Installs the driver of one device from iDriverDir; oRebootRequired is set when the
        /// device manager asks for a restart.
        /// </summary>
        public void installDriver(string iDevice, string iDriverDir, ref bool oRebootRequired)
        {
            k.Logger.Info(string.Format("DriverInstaller: driver of {0} from {1} not installed (no device manager here)", iDevice, iDriverDir));
        }

        /// <summary>
        /// Sets what the installer tells the user.
        /// </summary>
        public void SetCallback(IDriverInstallerCallback iCallback)
        {
            callback = iCallback;
        }

        /// <summary>
        /// True when devices wait for a driver of the folder.
        /// </summary>
        public bool HasDevicesToInstall()
        {
            StringCollection lDevices = new StringCollection();
            return getDevicesToBeInstalled(true, false, ref lDevices);
        }

        /// <summary>
        /// Installs the driver of every waiting device, telling the callback.
        /// </summary>
        public void InstallWaitingDrivers()
        {
            StringCollection lDevices = new StringCollection();
            if (!getDevicesToBeInstalled(true, false, ref lDevices))
            {
                return;
            }
            bool lRebootRequired = false;
            if (callback != null)
            {
                callback.Start();
            }
            try
            {
                foreach (string lDevice in lDevices)
                {
                    if (callback != null)
                    {
                        callback.SetDeviceName(lDevice);
                    }
                    installDriver(lDevice, driverDir, ref lRebootRequired);
                }
            }
            catch (Exception e)
            {
                k.Logger.B("DriverInstaller: {0}", e.Message);
                if (callback != null)
                {
                    callback.ShowFailure();
                }
            }
            finally
            {
                if (callback != null)
                {
                    callback.Stop();
                }
            }
        }

        #endregion
    }
}
