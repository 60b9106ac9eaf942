using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using App.Phonebook;
using App.Contacts2;
using App.Contacts;
using App.Modem;
using App.Configuration;
using App.Storage;
using App.Contacts.Simulator;
using App.Contacts.Phone;
using ActiveSync;
using CellBroadcast;
using CountedFields;
using AutoClickHazardousDevice;

namespace ConnectionModel
{
    /// <summary>
    /// Wraps one attached phone or modem, keyed by its driver's serial number in a shared static
    /// table. An instance becomes visible as connected only once a TAPI line has been matched to
    /// one of its ports.
    /// </summary>
    public class ModemDevice : IDeviceConnection
    {
        #region Private variables

        /// <summary>
        /// TAPI Manager
        /// </summary>
        private static IDeviceLines tapiManager;
        /// <summary>
        /// Internal line object. Row TAPI line information from operating system.
        /// </summary>
        private TapiLine tapiLine;
        
        /// <summary>
        /// Dictionary of devices indexed by serial number.
        /// </summary>
        private static Dictionary<string, ModemDevice> allDevices = new Dictionary<string, ModemDevice>();
        /// <summary>
        /// Value to indicate if this object is connected to the device.
        /// </summary>
        private bool isConnected = false;
        /// <summary>
        /// RAS connection device object.
        /// </summary>
        private AtChannel rasCommand;

        /// <summary>
        /// RAS driver of the device.
        /// </summary>
        private AtDriver driver;
        /// <summary>
        /// Section of the ini file associated with this device.
        /// </summary>
        private IConfigStore iniSection;
        /// <summary>
        /// Serial port name to attach.
        /// </summary>
        private string rasPortLock;
        /// <summary>
        /// RAS name for the attached port.
        /// </summary>
        private string portName;
        /// <summary>
        /// Controls if the serial port has been obtained.
        /// </summary>
        private bool portFound;
        /// <summary>
        /// True to indicate event device discovered has been raised.
        /// </summary>
        private bool discoveredRaised;
        /// <summary>
        /// Datetime of the last creation of the device.
        /// </summary>
        private DateTime createdAt = DateTime.Now;
        /// <summary>
        /// Datetime of the last call to time to Attach.
        /// </summary>
        private DateTime lastAttachAt = DateTime.Now;
        /// <summary>
        /// Control that some thread is running to attach the serial port.
        /// </summary>
        private bool attaching = false;
        /// <summary>
        /// Times remaining. The first time that this device is created, times is equals than three. Each secuence
        /// is reduce one unit unitl it goes 0.
        /// </summary>
        private int remainingAttempts = 3;
        /// <summary>
        /// Exception produced while trying to community with the serial port.
        /// </summary>
        private Exception attachError = null;
        /// <summary>
        /// Indicates if the exception has been haneld.
        /// </summary>
        private bool errorHandled = false;

        /// <summary>
        /// Dictionary of attach failures indexed by serial number.
        /// </summary>
        private static Dictionary<string, AttachFailure> attachFailures = new Dictionary<string, AttachFailure>();

        #endregion

        #region Events

        /// <summary>
        /// Signature to handle the events of before and after attach the serial port on 
        /// BeforeAttach and AfterAttach
        /// </summary>
        /// <param name="serialNumber">Serial number of the device.</param>
        /// <param name="iCanContinue">When the delegate is invoked by BeforeAttach, the 
        /// caller can set true in this parameter to continue the process or false to 
        /// cancel.</param>
        public delegate void AttachCheckHandler(string serialNumber, ref bool iCanContinue);

        /// <summary>
        /// Signature to handle the events of new device discovery and lost.
        /// </summary>
        public delegate void DeviceEventHandler(ModemDevice iDevice);

        /// <summary>
        /// Event invoked every time a new device is found by the default device driver.
        /// </summary>
        public static event DeviceEventHandler DeviceDiscovered;

        /// <summary>
        /// Event invoked every time a device that was connected has been disconnected.
        /// </summary>
        public static event DeviceEventHandler DeviceLost;

        /// <summary>
        /// Event invoked before to call to the internal 'Attach' method of RAS drivers.
        /// </summary>
        public static event AttachCheckHandler BeforeAttach;
        /// <summary>
        /// Event invoked alter the call internal 'Attach' method of RAS drivers.
        /// </summary>
        public static event AttachCheckHandler AfterAttach;

        #endregion

        #region Static public methods

        /// <summary>
        /// Convert the string of a port name to a numeric id/
        /// </summary>
        /// <param name="iStr">port name (ex: COM1, COM2, etc)</param>
        /// <returns>
        /// The numeric value that identifies the port. 0 when the string has bad format.
        /// </returns>
        private static int GetPortNumber(string iStr)
        {
            // 0 is the result for any name that does not end in "COM" followed by digits. Callers
            // treat 0 as "no port", because modem lines with port 0 are filtered out before
            // matching.
            int value = 0;

            // The pattern is anchored only at the end, so a name such as "\\.\COM12" also yields
            // 12.
            Match m = Regex.Match(iStr, @"COM(?<id>\d+)$");
            if (m.Success)
            {
                value = int.Parse(m.Groups["id"].Value);
            }

            return value;
        }

        /// <summary>
        /// Releases the port and restores the init string of the line.
        /// </summary>
        public void Disconnect()
        {
            // The port lock is released before the registry init string is restored.
            ReleaseConnection();

            if (TapiLine != null)
            {
                TapiLine.RestoreUserInitString();
            }
        }

        /// <summary>
        /// Check all the ports and find new devices. Attach ports to the devices.
        /// </summary>
        public static void AttachDevices()
        {
            // Only one attach error is kept, and it is rethrown after the device lock is released.
            // That way DeviceDiscovered handlers still run and the lock is never held while the
            // exception unwinds.
            Exception exception = null;

            if (tapiManager != null)
            {
                // Only data-modem lines are candidates. Lines without a COM port number are
                // dropped below, since a port number of 0 could never match a device port.
                LineCollection serialLines = tapiManager.GetDeviceLines(ServiceType.DataModem);
                if (serialLines != null)
                {
                    List<LineDevice> modemLines = new List<LineDevice>();
                    foreach (LineDevice lineInfo in serialLines)
                    {
                        if (lineInfo.PortNumber > 0)
                        {
                            modemLines.Add(lineInfo);
                        }
                    }

                    List<ModemDevice> connectedDevices = new List<ModemDevice>();

                    // The whole scan runs under the device lock. Events are only collected here
                    // and raised after the lock is left, so handlers can call FindDevice or
                    // RemoveDevice without deadlocking.
                    lock (allDevices)
                    {
                        foreach (ModemDevice connectedDevice in allDevices.Values)
                        {
                            // Devices that already have a port are skipped entirely, so a matched
                            // device is never re-matched or re-attached.
                            if (!connectedDevice.portFound && connectedDevice.driver != null)
                            {
                                DeviceCatalog.Device2 enumeratePorts = DeviceCatalog.FindDevice(connectedDevice.driver.SerialNumber);
                                if (enumeratePorts != null)
                                {
                                    // Check all the ports.
                                    foreach (DeviceCatalog.Port portInfo in enumeratePorts.Ports)
                                    {
                                        // Several TAPI lines may share one COM port. The loop
                                        // keeps the line whose MaxRate best fits the port speed.
                                        // For example, with port speed 115200 and lines at 57600
                                        // and 230400, the first is taken because index is -1. The
                                        // 230400 line then replaces it, because the current speed
                                        // is below the port speed and 230400 covers it.
                                        int port = GetPortNumber(portInfo.Name);
                                        int index = -1;
                                        int speed = 0;
                                        for (int i = 0; i < modemLines.Count; i++)
                                        {
                                            if (modemLines[i].PortNumber == port)
                                            {
                                                // The first match is always taken. A later line wins
                                                // if it covers the port speed while the current one
                                                // does not, or if its rate is closer to the port
                                                // speed.
                                                if (index == -1 || 
                                                    (speed < portInfo.Speed && modemLines[i].MaxRate >= portInfo.Speed) ||
                                                    Math.Abs(modemLines[i].MaxRate - portInfo.Speed) < Math.Abs(speed - portInfo.Speed))
                                                {
                                                    index = i;
                                                    speed = modemLines[i].MaxRate;
                                                }
                                            }
                                        }

                                        // A port was found. Now create a line.
                                        if (index >= 0)
                                        {
                                            // Create the Line
                                            connectedDevice.tapiLine = new TapiLine(modemLines[index].LineName, modemLines[index].DevSpecificField);
                                            // If several ports of the device match a line, the
                                            // last matching port in enumeration order overwrites
                                            // tapiLine and portName.
                                            connectedDevice.portName = portInfo.Name;
                                            connectedDevice.portFound = true;

                                            // A successful match clears any failure recorded for
                                            // this serial number by an earlier attach attempt.
                                            lock (attachFailures)
                                            {
                                                if (attachFailures.ContainsKey(connectedDevice.driver.SerialNumber))
                                                {
                                                    attachFailures.Remove(connectedDevice.driver.SerialNumber);
                                                }
                                            }
                                        }
                                    }
                                }

                                // The worker thread's error is turned into a failure record only
                                // for these two exact types; subclasses do not match. Any other
                                // exception stays in attachError and is reported once through the
                                // branch below.
                                if (connectedDevice.attachError != null)
                                {
                                    if (connectedDevice.attachError.GetType() == typeof(ModemOperationException))
                                    {
                                        ModemOperationException ex = (ModemOperationException)connectedDevice.attachError;

                                        // The first failure recorded for a serial number is kept.
                                        // Later failures are ignored until a match removes the
                                        // record.
                                        lock (attachFailures)
                                        {
                                            if (!attachFailures.ContainsKey(connectedDevice.driver.SerialNumber))
                                            {
                                                attachFailures.Add(
                                                    connectedDevice.driver.SerialNumber,
                                                    new AttachFailure(AttachFailure.AttachReason.CannotAttachPort, ex.PortNumber, ex.ModemSpeed)
                                                    );
                                            }
                                        }
                                        connectedDevice.attachError = null;
                                    }
                                    else if (connectedDevice.attachError.GetType() == typeof(ModemFailure))
                                    {
                                        ModemFailure ex = (ModemFailure)connectedDevice.attachError;

                                        lock (attachFailures)
                                        {
                                            if (!attachFailures.ContainsKey(connectedDevice.driver.SerialNumber))
                                            {
                                                attachFailures.Add(
                                                    connectedDevice.driver.SerialNumber,
                                                    new AttachFailure(AttachFailure.AttachReason.NeedAdministrationPrivileges, ex.PortNumber, ex.ModemSpeed)
                                                    );
                                            }
                                        }
                                        connectedDevice.attachError = null;
                                    }
                                }

                                // RelatedPort is never found
                                if (!connectedDevice.portFound && !connectedDevice.attaching && connectedDevice.remainingAttempts > 0)
                                {
                                    DateTime now = DateTime.Now;
                                    TimeSpan ts = now.Subtract(connectedDevice.createdAt);
                                    if (ts.TotalSeconds > 15)
                                    {
                                        // 30 seconds expressed in DateTime ticks; one tick is 100
                                        // ns, so a second is 10,000,000 ticks.
                                        long ticksForWait = 30 * 10000000;

                                        if (connectedDevice.lastAttachAt.Ticks + ticksForWait < DateTime.Now.Ticks)
                                        {
                                            // The flag is set before queueing so the next scan
                                            // cannot start a second worker for the same device.
                                            // The worker clears it when it finishes.
                                            connectedDevice.attaching = true;
                                            ThreadPool.QueueUserWorkItem(new WaitCallback(connectedDevice.AttachPortWorker), connectedDevice);
                                        }
                                    }
                                }
                                else if (connectedDevice.attachError != null && !connectedDevice.errorHandled)
                                {
                                    // If several devices have errors, only the last one seen is
                                    // rethrown. errorHandled makes sure each device's error is
                                    // surfaced at most once.
                                    exception = connectedDevice.attachError;
                                    connectedDevice.errorHandled = true;
                                }

                                // DeviceDiscovered fires only once per device object, and only
                                // after a line has been assigned.
                                if (connectedDevice.tapiLine != null && !connectedDevice.discoveredRaised)
                                {
                                    connectedDevice.discoveredRaised = true;
                                    connectedDevices.Add(connectedDevice);
                                }
                            }
                        }
                    }

                    if (DeviceDiscovered != null)
                    {
                        foreach (ModemDevice device in connectedDevices)
                        {
                            DeviceDiscovered(device);
                        }
                    }
                }
            }

            if (exception != null)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Gets or sets the tapi manager.
        /// </summary>
        public static IDeviceLines TapiManager
        {
            get
            {
                return tapiManager;
            }
            set
            {
                tapiManager = value;
            }
        }

        /// <summary>
        /// Get a RAS device of an specific driver. If the device does not exists, a new device is created.
        /// Devices that are created with this method must be cleaned with RemoveDevice
        /// when they are not anymore useful. This is used internally.
        /// </summary>
        /// <param name="iDriver">Driver object</param>
        /// <returns>Device that implements the serial number</returns>
        public static ModemDevice ForDriver(AtDriver iDriver)
        {
            ModemDevice dev;
            lock (allDevices)
            {
                // Repeated calls with the same serial number return the same instance. The
                // constructor runs only for the first call.
                if (allDevices.ContainsKey(iDriver.SerialNumber))
                {
                    dev = allDevices[iDriver.SerialNumber];
                }
                else
                {
                    dev = new ModemDevice(iDriver);
                    allDevices.Add(iDriver.SerialNumber, dev);
                }
            }
            return dev;
        }

        /// <summary>
        /// Cleans the reference to a device with the specified serial number.
        /// This must be called only when a device is plugged-out.
        /// </summary>
        /// <param name="iSerialNumber">The serial number of the device.</param>
        public static void RemoveDevice(string iSerialNumber)
        {
            ModemDevice dev;

            lock (allDevices)
            {
                // Removal marks the device disconnected even if other callers still hold a
                // reference to it.
                if (!allDevices.TryGetValue(iSerialNumber, out dev))
                {
                    dev = null;
                }

                if (dev != null)
                {
                    // now the device has been disconnected.
                    dev.isConnected = false;

                    allDevices.Remove(iSerialNumber);
                }
            }

            // DeviceLost is raised outside the lock, and only for devices that had been announced
            // with a line.
            if (dev != null && DeviceLost != null && dev.tapiLine != null)
            {
                DeviceLost(dev);
            }
        }

        public static ModemDevice FindDevice(string iSerialNumber)
        {
            ModemDevice dev = null;

            lock (allDevices)
            {
                if (allDevices.ContainsKey(iSerialNumber))
                {
                    dev = allDevices[iSerialNumber];
                }
            }

            return dev;
        }

        /// <summary>
        /// This read does not take the attachFailures lock. An exception from a concurrent change
        /// is swallowed and reported as "no failure".
        /// </summary>
        public static AttachFailure GetAttachFailure(string serialNumber)
        {
            try
            {
                if (attachFailures.ContainsKey(serialNumber))
                {
                    return attachFailures[serialNumber];
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Get the array of all the connected devices
        /// </summary>
        public static ModemDevice[] ConnectedDevices
        {
            get
            {
                List<ModemDevice> devices = new List<ModemDevice>();

                lock (allDevices)
                {
                    foreach (ModemDevice device in allDevices.Values)
                    {
                        // Devices that have no matched TAPI line yet are left out.
                        if (device.tapiLine != null)
                        {
                            devices.Add(device);
                        }
                    }
                }

                return devices.ToArray();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Check if the the port is free.
        /// </summary>
        /// <returns>true when the port is free. false otherway.</returns>
        public bool IsPortFree()
        {
            // Ports are compared by COM number, not by full name. The method returns false if the
            // device or its port is not found, so "unknown" reads the same as "busy".
            DeviceCatalog.Device2 match = DeviceCatalog.FindDevice(driver.SerialNumber);
            if (match != null)
            {
                foreach (DeviceCatalog.Port pi in match.Ports)
                {
                    if (GetPortNumber(pi.Name) == GetPortNumber(portName))
                    {
                        return pi.OwnerProcessId == 0;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// It attach the real device to the serial port that was found.
        /// </summary>
        /// <returns>
        /// True when the serial port has been attached. False when the serial port is
        /// missing or cannot be found.
        /// </returns>
        public bool OpenConnection()
        {
            // Returns false when the lock could not be taken. The returned lock name must be
            // passed to ReleaseConnection to free the port.
            rasPortLock = DeviceCatalog.LockDeviceForcing(driver.SerialNumber, DeviceCatalog.PortFeatures.RAS, driver.IsMultiplexAllowed(DeviceCatalog.PortFeatures.RAS), "RAS", portName, true);
            return rasPortLock != null;
        }

        /// <summary>
        /// Detach the port. The port will be free again for all the programs.
        /// </summary>
        public void ReleaseConnection()
        {
            if (rasPortLock != null)
            {
                DeviceCatalog.ReleasePort(rasPortLock);
                rasPortLock = null;
            }
        }

        /// <summary>
        /// Creates an internal RAS instance object that is used to invoke all the API methods. 
        /// Other internal RAS command methods cannot be used until this method is called.
        /// </summary>
        public void EnsureRasCommand()
        {
            // The channel is created only once. Later calls reuse it until ReleaseRasCommand
            // closes it.
            AtDriver driver = this.driver;
            if (driver != null && rasCommand == null)
            {
                // Uses the RAS port that was matched in AttachDevices; portName is null until that
                // match happens.
                rasCommand = (AtChannel)driver.OpenChannelOnPort(DeviceCatalog.PortFeatures.RAS, "RASCMD", portName);
            }
        }

        /// <summary>
        /// Gets the name of the TAPI line of the device.
        /// </summary>
        /// <returns>The name of the line.</returns>
        public override string ToString()
        {
            if (tapiLine != null)
            {
                return tapiLine.Name;
            }

            return base.ToString();
        }

        /// <summary>
        /// Destroys de internal RAS instance object.
        /// </summary>
        public void ReleaseRasCommand()
        {
            if (rasCommand != null)
            {
                rasCommand.Close();
                rasCommand = null;
            }
        }

        public string GetExtraInitCommand()
        {
            return driver.RasApi.GetExtraInitCommands();
        }

        public bool RequiresExtraInitCommands()
        {
            return iniSection != null && iniSection.GetBoolOrDefault("MUST_SET_EXTRA_INITIALIZATION_COMMANDS", false);
        }

        public bool SendInitCommands()
        {
            return driver.RasApi.SendExtraInitCommands(rasCommand);
        }

        public bool HasUmtsQos()
        {
            return driver.RasApi.HasUmtsQos(rasCommand);
        }

        public bool UsesExtendedInitCommands()
        {
            return driver.RasApi.UsesExtendedInitCommands();
        }

        public bool DialsDefaultContext()
        {
            return driver.RasApi.DialsDefaultContext();
        }

        public string GetInitCommandSeparator()
        {
            return driver.RasApi.GetInitCommandSeparator();
        }

        public string BuildContextParameters(bool bShortParameters, int contextNumber, string accessPointName, string ipAddress, bool softwareCompression, bool ipHeaderCompression)
        {
            return driver.RasApi.BuildContextCommand(bShortParameters, contextNumber, accessPointName, ipAddress, softwareCompression, ipHeaderCompression);
        }

        public void ApplyContextParameters(bool bShortParameters, int contextNumber, string accessPointName, string ipAddress, bool softwareCompression, bool ipHeaderCompression)
        {
            driver.RasApi.ApplyContext(rasCommand, bShortParameters, contextNumber, accessPointName, ipAddress, softwareCompression, ipHeaderCompression);
        }

        public string BuildMinimumQos(int cid, int precedence, int delay, int reliability, int peak, int mean)
        {
            return driver.RasApi.BuildMinQosCommand(cid, precedence, delay, reliability, peak, mean);
        }

        public void ApplyMinimumQos(int cid, int precedence, int delay, int reliability, int peak, int mean)
        {
            driver.RasApi.ApplyMinQos(rasCommand, cid, precedence, delay, reliability, peak, mean);
        }

        public string BuildRequestedQos(int cid, int precedence, int delay, int reliability, int peak, int mean)
        {
            return driver.RasApi.BuildRequestedQosCommand(cid, precedence, delay, reliability, peak, mean);
        }

        public void ApplyRequestedQos(int cid, int precedence, int delay, int reliability, int peak, int mean)
        {
            driver.RasApi.ApplyRequestedQos(rasCommand, cid, precedence, delay, reliability, peak, mean);
        }

        // normal pdp.
        public string BuildMinimumUmtsQos(int cid, int trafficClass, int maxBitrateUpload, int maxBitrateDownload, int gtdBitrateUpload, int gtdBitrateDownload, int deliveryOrder, int maxSDUSize, string sduErrorRatio, string residualBer, int deliveryOfErroneousSdus, int transferDelay, int trafficHandlingPriority)
        {
            return driver.RasApi.BuildMinUmtsQosCommand(cid, trafficClass, maxBitrateUpload, maxBitrateDownload, gtdBitrateUpload, gtdBitrateDownload, deliveryOrder, maxSDUSize, sduErrorRatio, residualBer, deliveryOfErroneousSdus, transferDelay, trafficHandlingPriority);
        }

        public void ApplyMinimumUmtsQos(int cid, int trafficClass, int maxBitrateUpload, int maxBitrateDownload, int gtdBitrateUpload, int gtdBitrateDownload, int deliveryOrder, int maxSDUSize, string sduErrorRatio, string residualBer, int deliveryOfErroneousSdus, int transferDelay, int trafficHandlingPriority)
        {
            driver.RasApi.ApplyMinUmtsQos(rasCommand, cid, trafficClass,
                maxBitrateUpload, maxBitrateDownload, gtdBitrateUpload, gtdBitrateDownload, deliveryOrder,
                maxSDUSize, sduErrorRatio, residualBer, deliveryOfErroneousSdus, transferDelay, trafficHandlingPriority);
        }

        // minimum pdp.
        public string BuildRequestedUmtsQos(int cid, int trafficClass, int maxBitrateUpload, int maxBitrateDownload, int gtdBitrateUpload, int gtdBitrateDownload, int deliveryOrder, int maxSDUSize, string sduErrorRatio, string residualBer, int deliveryErrRation, int transfertDelay, int trafficHandlingPriority)
        {
            return driver.RasApi.BuildRequestedUmtsQosCommand(cid, trafficClass, maxBitrateUpload, maxBitrateDownload, gtdBitrateUpload, gtdBitrateDownload, deliveryOrder, maxSDUSize, sduErrorRatio, residualBer, deliveryErrRation, transfertDelay, trafficHandlingPriority);
        }

        public void ApplyRequestedUmtsQos(int cid, int trafficClass, int maxBitrateUpload, int maxBitrateDownload, int gtdBitrateUpload, int gtdBitrateDownload, int deliveryOrder, int maxSDUSize, string sduErrorRatio, string residualBer, int deliveryErrRation, int transfertDelay, int trafficHandlingPriority)
        {
            driver.RasApi.ApplyRequestedUmtsQos(rasCommand, cid, trafficClass,
                maxBitrateUpload, maxBitrateDownload, gtdBitrateUpload, gtdBitrateDownload, deliveryOrder,
                maxSDUSize, sduErrorRatio, residualBer, deliveryErrRation, transfertDelay, trafficHandlingPriority);
        }

        public string GetDialNumber(int contextNumber)
        {
            return driver.RasApi.GetDialNumber(contextNumber);
        }

        public string GetConnectionSpec(int speed, int name, int connectionElement)
        {
            return driver.RasApi.BuildBearerCommand(speed, name, connectionElement);
        }

        public void ApplyConnectionSpec(int speed, int name, int connectionElement)
        {
            driver.RasApi.ApplyBearer(rasCommand, speed, name, connectionElement);
        }

        public string GetAuthSettings(global::App.Storage.DialUpSettings.PapChapMode papChapMode)
        {
            return driver.RasApi.BuildAuthCommand(papChapMode);
        }

        public void ApplyAuthMode(global::App.Storage.DialUpSettings.PapChapMode papChapMode)
        {
            driver.RasApi.ApplyAuth(rasCommand, papChapMode);
        }

        /// <summary>
        /// Gets the internal line. This represents the device information from operating system.
        /// </summary>
        public TapiLine TapiLine
        {
            get
            {
                return tapiLine;
            }
        }

        /// <summary>
        /// Test the device. It returns true when the device is connected and ready to work.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
        }

        /// <summary>
        /// Returns the ini file of the device.
        /// </summary>
        public IConfigStore IniSection
        {
            get
            {
                return iniSection;
            }
        }

        /// <summary>
        /// Returns the serial number of this device.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return driver.SerialNumber;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Determines the rank to choose the port and the driver of the device if there are more than one port.
        /// </summary>
        /// <param name="iInfo"></param>
        /// <returns></returns>
        private int GetPortRank(DeviceCatalog.Port iInfo)
        {
            int value = 0;

            // Ports without the RAS feature get -1. The worker requires a rank above 0, so these
            // ports are never picked.
            if ((iInfo.Features & DeviceCatalog.PortFeatures.RAS) == 0)
            {
                return -1;
            }

            // A port whose only feature is RAS outranks any shared port. For example, a RAS-only
            // USB port scores 1400, while a RAS+other USB port scores 400.
            if (iInfo.Features == DeviceCatalog.PortFeatures.RAS)
            {
                value += 1000;
            }

            switch (iInfo.Transport)
            {
                case DeviceCatalog.TransportKind.IrDA:
                    value += 100;
                    break;
                case DeviceCatalog.TransportKind.BluetoothMS:
                    value += 200;
                    break;
                case DeviceCatalog.TransportKind.BluetoothWidcomm:
                    value += 200;
                    break;
                case DeviceCatalog.TransportKind.BluetoothToshiba:
                    value += 200;
                    break;
                case DeviceCatalog.TransportKind.Serial:
                    value += 300;
                    break;
                case DeviceCatalog.TransportKind.Usb:
                    value += 400;
                    break;
                case DeviceCatalog.TransportKind.Unknown:
                    value += 100;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Thread
        /// </summary>
        /// <param name="iParam"></param>
        private void AttachPortWorker(object iParam)
        {
            // When BeforeAttach has handlers, the attach proceeds only if a handler explicitly
            // sets canContinue to true. A handler that throws cancels the attach.
            bool canContinue = true;
            if (BeforeAttach != null)
            {
                try
                {
                    canContinue = false;
                    BeforeAttach(SerialNumber, ref canContinue);
                }
                catch
                {
                    canContinue = false;
                }
            }

            if (!canContinue)
            {
                // A cancelled attempt does not update lastAttachAt or remainingAttempts, so a
                // later scan can try again right away.
                attaching = false;
                return;
            }

            try
            {
                DeviceCatalog.Device2 enumeratePorts = DeviceCatalog.FindDevice(driver.SerialNumber);
                if (enumeratePorts != null)
                {
                    int maxValue = 0;
                    DeviceCatalog.Port foundPortInfo = null;

                    // Ties keep the first port found, since only a strictly higher rank replaces
                    // it.
                    foreach (DeviceCatalog.Port portInfo in enumeratePorts.Ports)
                    {
                        if (GetPortRank(portInfo) > maxValue)
                        {
                            maxValue = GetPortRank(portInfo);
                            foundPortInfo = portInfo;
                        }
                    }

                    if (foundPortInfo != null)
                    {
                        // The port is locked only for the configuration call and is always
                        // released in the finally block below.
                        string rasName = DeviceCatalog.LockDeviceOnPort(
                            driver.SerialNumber,
                            driver.IsMultiplexAllowed(DeviceCatalog.PortFeatures.RAS),
                            "TapiAttach",
                            foundPortInfo.Name);

                        if (rasName != null)
                        {
                            try
                            {
                                // Takes the trailing digits of the port name. If there are none,
                                // int.Parse throws, and that exception is stored as attachError.
                                Match portNumberMatch = Regex.Match(foundPortInfo.Name, @"\d+$");
                                int port = int.Parse(portNumberMatch.Value);
                                BaudRate speed = BaudRate.Rate115200;
                                bool result;
                                // The modem is configured at a fixed 115200 rate.
                                if (TapiManager2.ConfigureModem(port, speed, out result))
                                {
                                    lock (attachFailures)
                                    {
                                        if (attachFailures.ContainsKey(SerialNumber))
                                        {
                                            attachFailures.Remove(SerialNumber);
                                        }
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                // The error is stored for AttachDevices to read on its next scan,
                                // because exceptions cannot leave a thread-pool callback safely.
                                this.attachError = exception;
                            }
                            finally
                            {
                                DeviceCatalog.ReleasePort(rasName);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (AfterAttach != null)
                {
                    AfterAttach(this.SerialNumber, ref canContinue);
                }

                // These updates always run, even when an exception escapes, so the attaching flag
                // is always cleared and every attempt counts against the limit.
                lastAttachAt = DateTime.Now;
                remainingAttempts--;
                attaching = false;
            }
        }

        #endregion

        private ModemDevice(AtDriver iDriver)
        {
            driver = iDriver;
            // The device has no section attribute in config; its ini section is always the
            // "CONNECTION" section of the driver's file.
            iniSection = driver.IniFile.GetSectionOrEmpty("CONNECTION");

            DeviceCatalog.Device2 enumeratePorts = DeviceCatalog.FindDevice(driver.SerialNumber);
            // isConnected is true only if the catalog already knows the serial number when the
            // object is built.
            if (enumeratePorts != null)
            { 
                isConnected = true;
                return;
            }

            Log.LogWarning("RasDevice: No device found.");
        }

        public NetworkTechnology GetNetworkType()
        {
            NetworkTechnology networkType = NetworkTechnology.NotDetermined;
            if (driver.NetworkApi != null)
            {
                try
                {
                    // The channel is opened just for this query and always closed afterwards, even
                    // if it was already open before the call.
                    EnsureRasCommand();

                    if (rasCommand != null)
                    {
                        networkType = driver.NetworkApi.GetNetworkTechnology(rasCommand);
                        Log.LogInfo("GetNetworkType: network is {0} (!CMUX).", networkType);
                    }
                }
                catch (ApplicationException e)
                {
                    Log.LogError("{0} {1}", e.Message, e.StackTrace);
                }
                finally
                {
                    if (rasCommand != null)
                    {
                        ReleaseRasCommand();
                    }
                }
            }

            return networkType;  
        }

        /// <summary>
        /// Information about a port that could not be attached.
        /// </summary>
        public class AttachFailure
        {
            private int port;
            private int speed;
            private AttachReason reason;

            public int Port
            {
                get
                {
                    return port;
                }
                set
                {
                    port = value;
                }
            }

            public int Speed
            {
                get
                {
                    return speed;
                }
                set
                {
                    speed = value;
                }
            }

            public AttachReason TheReason
            {
                get
                {
                    return reason;
                }
                set
                {
                    reason = value;
                }
            }

            public AttachFailure(AttachReason reason, int port, int speed)
            {
                this.reason = reason;
                this.port = port;
                this.speed = speed;
            }

            public enum AttachReason
            {
                Unknown = 0,
                NeedAdministrationPrivileges = 1,
                CannotAttachPort = 2,
            }
        }
    }
}
