using System;
using System.IO;
using System.Reflection;
using f;

namespace App.CallLog
{
    public partial class WirelessManager
    {
        /// <summary>
        /// MoveFileEx flags: replace an existing file, at the next restart.
        /// </summary>
        private const int MoveFileReplaceExisting = 1;

        private static bool DriverClassesRegistered;

        /// <summary>
        /// The phone driver classes of 010, by the name a driver file gives in its CLASS key;
        /// "Driver", the name taken when the key is missing, is the AT command driver.
        /// </summary>
        private static readonly Type[] DriverClasses =
        {
            typeof(App.Modem.AtDriver),
            typeof(App.Modem.ModemDriver),
            typeof(App.Obex2.ObexDriver),
            typeof(App.Obex.ObexPhoneDriver),
            typeof(App.Ndis.NdisDriver),
            typeof(App.SyncAt.MassStorageDriver),
            typeof(App.Device.SyncAtDriver),
            typeof(App.Core.SyncClientDriver),
            typeof(App.VCardMessaging.RapiDriver),
            typeof(Devices.PhoneFileDriver)
        };

        /// <summary>
        /// Registers the phone driver classes and indexes the driver files of the Drivers folder
        /// beside the engine; false when there is no such folder.
        /// </summary>
        protected static bool LoadDrivers()
        {
            lock (DriverClasses)
            {
                if (!DriverClassesRegistered)
                {
                    Register("Driver", typeof(App.Modem.AtDriver));
                    foreach (Type t in DriverClasses)
                    {
                        Register(t.Name, t);
                    }
                    DriverClassesRegistered = true;
                }
            }
            string folder = Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(typeof(WirelessManager)).Location), "Drivers");
            if (!Directory.Exists(folder))
            {
                LogError("JaldeVel.LoadDrivers: no driver folder " + folder);
                return false;
            }
            g.DeviceDriver.SetDriversFolder(folder);
            return true;
        }

        /// <summary>
        /// Registers one class; a name some other part already registered is left as it is.
        /// </summary>
        private static void Register(string iName, Type iType)
        {
            try
            {
                SmartConnect.PhoneDriver.RegisterClass(iName, iType);
            }
            catch (ArgumentException)
            {
            }
        }

        /// <summary>
        /// Copies (Install) or removes (UnInstall) the files of iSourceFolder, and of its
        /// sub-folders, into or from iTargetFolder. With iShared the files are counted in the
        /// system's shared DLL list, and an uninstall keeps a file other products still count.
        /// A file in use is replaced or removed at the next restart when iForce is set, and
        /// ioRequireReboot then becomes true.
        /// </summary>
        protected static void ProcessFiles(InstallAction iAction, bool iShared, bool iForce, string iSourceFolder, string iTargetFolder, ref bool ioRequireReboot)
        {
            if (!Directory.Exists(iSourceFolder))
            {
                LogFormatted("ProcessFiles: no folder {0}", iSourceFolder);
                return;
            }
            foreach (string source in Directory.GetFiles(iSourceFolder, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(iTargetFolder, source.Substring(iSourceFolder.Length).TrimStart(Path.DirectorySeparatorChar, '\\'));
                try
                {
                    if (iAction == InstallAction.Install)
                    {
                        InstallFile(source, target, iShared, iForce, ref ioRequireReboot);
                    }
                    else
                    {
                        UninstallFile(target, iShared, iForce, ref ioRequireReboot);
                    }
                }
                catch (Exception e)
                {
                    LogWarningFormat("ProcessFiles: {0} {1}: {2}", iAction, target, e.Message);
                }
            }
        }

        private static void InstallFile(string iSource, string iTarget, bool iShared, bool iForce, ref bool ioRequireReboot)
        {
            if (File.Exists(iTarget) && !iForce)
            {
                LogFormatted("ProcessFiles: {0} kept", iTarget);
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(iTarget));
                try
                {
                    File.Copy(iSource, iTarget, true);
                }
                catch (Exception e)
                {
                    if (!(e is IOException || e is UnauthorizedAccessException))
                    {
                        throw;
                    }
                    string pending = iTarget + ".new";
                    File.Copy(iSource, pending, true);
                    if (RebootFileOps.MoveAtReboot(pending, iTarget, MoveFileDelayUntilReboot | MoveFileReplaceExisting))
                    {
                        ioRequireReboot = true;
                    }
                }
            }
            if (iShared)
            {
                bool registered;
                UpdateSharedDllCounter(iTarget, true, out registered);
            }
        }

        private static void UninstallFile(string iTarget, bool iShared, bool iForce, ref bool ioRequireReboot)
        {
            if (!File.Exists(iTarget))
            {
                return;
            }
            if (iShared)
            {
                bool registered;
                if (UpdateSharedDllCounter(iTarget, false, out registered) > 0)
                {
                    LogFormatted("ProcessFiles: {0} still shared", iTarget);
                    return;
                }
            }
            try
            {
                File.Delete(iTarget);
            }
            catch (Exception e)
            {
                if (!(e is IOException || e is UnauthorizedAccessException))
                {
                    throw;
                }
                if (iForce && RebootFileOps.MoveAtReboot(iTarget, null, MoveFileDelayUntilReboot))
                {
                    ioRequireReboot = true;
                }
            }
        }
    }
}
