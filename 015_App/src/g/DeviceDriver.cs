namespace g
{
    using System;
    using System.Collections.Generic;
    using App.Contacts;
    using App.Contacts2;
    using k;
    using M;
    using PhoneDriver = SmartConnect.PhoneDriver;

    /// <summary>
    /// The driver of a connected phone as the engine uses it: the phone driver of 010
    /// (SmartConnect.PhoneDriver, one class per phone family registered by
    /// WirelessManager.LoadDrivers) with the engine's calls. Each service of the phone (status,
    /// calls, phonebook, SMS, calendar...) is handed out by a Get method and is null when the
    /// phone does not have it.
    /// </summary>
    public class DeviceDriver : global::o.IRasSource
    {
        #region Types

        public delegate void CapsChangedHandler(SessionHandler.ChannelUsageType iNewCaps);

        #endregion

        #region Fields

        private readonly PhoneDriver driver;

        private readonly Dictionary<CapsChangedHandler, PhoneDriver.CapsChangedHandler> capsHandlers = new Dictionary<CapsChangedHandler, PhoneDriver.CapsChangedHandler>();

        private readonly Dictionary<ChannelHandle.UnsolicitedHandler, Channel.CommandHandler> unsolicitedHandlers = new Dictionary<ChannelHandle.UnsolicitedHandler, Channel.CommandHandler>();

        private object activityCache;

        private global::Phone.MmsDriver mmsDriver;

        private bool connected;

        #endregion

        #region Constructor and factory

        public DeviceDriver(PhoneDriver iDriver)
        {
            if (iDriver == null)
            {
                throw new ArgumentNullException("iDriver");
            }
            driver = iDriver;
        }

        /// <summary>
        /// The driver of a discovered device, chosen from the driver files by manufacturer, model
        /// and serial number; null when no driver file or driver class matches.
        /// </summary>
        public static DeviceDriver Create(string iManufacturer, string iModel, string iSerialNumber)
        {
            PhoneDriver d = PhoneDriver.CreateDriver(iManufacturer, iModel, iSerialNumber);
            return d == null ? null : new DeviceDriver(d);
        }

        /// <summary>
        /// Folder under which each phone has its cache folder.
        /// </summary>
        public static string GetGlobalCacheFolder()
        {
            return PhoneDriver.GlobalCacheFolder;
        }

        /// <summary>
        /// Name of the index file built in the drivers folder.
        /// </summary>
        public static string GetDriversIndexFileName()
        {
            return PhoneDriver.DriversIndexFileName;
        }

        /// <summary>
        /// Sets the folder of the driver files and indexes them.
        /// </summary>
        public static void SetDriversFolder(string iDriversFolder)
        {
            PhoneDriver.SetDriversFolder(iDriversFolder);
        }

        #endregion

        #region Identity and settings

        /// <summary>
        /// The 010 driver.
        /// </summary>
        public PhoneDriver Driver
        {
            get { return driver; }
        }

        public string GetManufacturer()
        {
            return driver.Manufacturer;
        }

        public string GetModel()
        {
            return driver.Model;
        }

        public string GetSerialNumber()
        {
            return driver.SerialNumber;
        }

        public string GetSimNumber()
        {
            return driver.SimNumber;
        }

        public string GetImsi()
        {
            return driver.SimNumber;
        }

        /// <summary>
        /// Number of the SIM, as stored with the SIM's phonebook.
        /// </summary>
        public string b1()
        {
            return driver.SimNumber;
        }

        public global::H.DriverFile2 GetSettings()
        {
            return new global::H.DriverFile2(driver.IniFile);
        }

        public global::H.DriverFile2 GetDriverFile()
        {
            return GetSettings();
        }

        #endregion

        #region Connection

        public void SetPinCode(string iCode)
        {
            driver.SecurityCode = iCode;
        }

        public void SetSupportPin2(bool iSupport)
        {
            driver.SupportPin2 = iSupport;
        }

        public void SetOutphone(bool iSupport)
        {
            driver.OutphoneSupported = iSupport;
        }

        public void SetForceOperator(string iOperator)
        {
            driver.ForceOperator = iOperator;
        }

        /// <summary>
        /// The cache of AT command answers shared by the phones of a product (an
        /// App.Contacts.AtCommandCache); other objects are kept but not used by the driver.
        /// </summary>
        public void SetActivityCache(object iCache)
        {
            activityCache = iCache;
            App.Configuration.AtCommandCache cache = iCache as App.Configuration.AtCommandCache;
            if (cache != null)
            {
                driver.ATCommandsCache = cache;
            }
        }

        public void SetFlightMode(bool iFlightMode)
        {
            driver.InitInFlightMode = iFlightMode;
        }

        /// <summary>
        /// Opens the phone's channels, which also checks the SIM. A SIM waiting for a code raises
        /// P.SecurityCodeRequiredException, a SIM locked to another network P.SimLockedException.
        /// </summary>
        public void Initialize()
        {
            try
            {
                driver.InitializeChannels();
                connected = true;
            }
            catch (App.Connectivity.SimPinException e)
            {
                driver.SecurityCodeFailed = driver.SecurityCodeFailed || !String.IsNullOrEmpty(driver.SecurityCode);
                global::P.SecurityStatusCode status = global::P.SecurityCodeRequiredException.FromSimState(e.PinStatus);
                if (status == global::P.SecurityStatusCode.NetworkLockRequested || status == global::P.SecurityStatusCode.Blocked)
                {
                    throw new global::P.SimLockedException(e.Message, e);
                }
                throw new global::P.SecurityCodeRequiredException(status, global::P.PinTriesInfo.From(e.PinTries), e);
            }
        }

        public bool IsConnected()
        {
            return connected;
        }

        public void Disconnect()
        {
            connected = false;
            driver.OnDisconnected();
        }

        /// <summary>
        /// Closes every channel the driver opened.
        /// </summary>
        public void Close()
        {
            foreach (Channel c in new List<Channel>(driver.OpenedChannels))
            {
                try
                {
                    c.Close();
                }
                catch (Exception e)
                {
                    Logger.Warning("DeviceDriver.Close: " + e.Message);
                }
            }
            connected = false;
        }

        /// <summary>
        /// Closes the channels opened for a usage, so the next use opens them again.
        /// </summary>
        public void CloseChannels(SessionHandler.ChannelUsageType iUsage)
        {
            foreach (Channel c in new List<Channel>(driver.OpenedChannels))
            {
                if (((int)c.Usage & (int)iUsage) != 0)
                {
                    try
                    {
                        c.Close();
                    }
                    catch (Exception e)
                    {
                        Logger.Warning("DeviceDriver.CloseChannels: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Drops what the phone's services cached, so it is read from the phone again.
        /// </summary>
        public void Reset()
        {
            if (driver.PhoneVCardApi != null)
            {
                driver.PhoneVCardApi.Reset();
            }
            if (driver.SimVCardApi != null)
            {
                driver.SimVCardApi.Reset();
            }
        }

        public ChannelHandle OpenChannel(SessionHandler.ChannelUsageType iUsage, string iOwnerName)
        {
            return new ChannelHandle(driver.OpenChannelForOwner((DeviceCatalog.PortFeatures)iUsage, iOwnerName));
        }

        /// <summary>
        /// Tells the driver that a channel handed out by the channel provider is in use.
        /// </summary>
        public void NotifyChannelOpened(ChannelHandle iChannel)
        {
            driver.OnChannelOpened(iChannel.Channel);
        }

        /// <summary>
        /// Tells the driver that a channel handed out by the channel provider is given back.
        /// </summary>
        public void NotifyChannelClosed(ChannelHandle iChannel)
        {
            driver.OnChannelClosed(iChannel.Channel);
        }

        public SessionHandler.ChannelUsageType GetAvailableFeatures()
        {
            return (SessionHandler.ChannelUsageType)driver.AvailableFeatures;
        }

        public SessionHandler.ChannelUsageType GetDeviceFeatures()
        {
            return (SessionHandler.ChannelUsageType)driver.AllFeatures;
        }

        public void AddCapsChangedHandler(CapsChangedHandler iHandler)
        {
            lock (capsHandlers)
            {
                if (capsHandlers.ContainsKey(iHandler))
                {
                    return;
                }
                PhoneDriver.CapsChangedHandler h = delegate(DeviceCatalog.PortFeatures f) { iHandler((SessionHandler.ChannelUsageType)f); };
                capsHandlers.Add(iHandler, h);
                driver.CapsChanged += h;
            }
        }

        public void RemoveCapsChangedHandler(CapsChangedHandler iHandler)
        {
            lock (capsHandlers)
            {
                PhoneDriver.CapsChangedHandler h;
                if (capsHandlers.TryGetValue(iHandler, out h))
                {
                    driver.CapsChanged -= h;
                    capsHandlers.Remove(iHandler);
                }
            }
        }

        /// <summary>
        /// Listens to the unsolicited lines of the phone (RING, +CLIP, +CMTI...).
        /// </summary>
        public void AddUnsolicitedHandler(ChannelHandle.UnsolicitedHandler iHandler)
        {
            lock (unsolicitedHandlers)
            {
                if (unsolicitedHandlers.ContainsKey(iHandler))
                {
                    return;
                }
                Channel.CommandHandler h = new Channel.CommandHandler(iHandler.Invoke);
                unsolicitedHandlers.Add(iHandler, h);
                driver.AddHandler(h);
            }
        }

        public void RemoveUnsolicitedHandler(ChannelHandle.UnsolicitedHandler iHandler)
        {
            lock (unsolicitedHandlers)
            {
                Channel.CommandHandler h;
                if (unsolicitedHandlers.TryGetValue(iHandler, out h))
                {
                    driver.RemoveHandler(h);
                    unsolicitedHandlers.Remove(iHandler);
                }
            }
        }

        #endregion

        #region Security

        public global::P.PinTriesInfo GetPinTries()
        {
            return global::P.PinTriesInfo.From(driver.PinTries);
        }

        public bool GetSecurityCodeFailed()
        {
            return driver.SecurityCodeFailed;
        }

        #endregion

        #region Kind of device

        public bool IsUsbMassStorage()
        {
            return driver.IsMassStorageDevice;
        }

        /// <summary>
        /// True when the mass storage of the device can be written.
        /// </summary>
        public bool HasWriteAccess()
        {
            return driver.IsMassStorageDevice && driver.FileSystemApi != null;
        }

        public bool HasWindowsFileExplorer()
        {
            return driver.SupportWindowsFileExplorer;
        }

        public bool HasModeSwitching()
        {
            return driver.HasDeviceModeSwitchingSupport;
        }

        public bool HasGsm()
        {
            return driver.HasGsmSupport;
        }

        /// <summary>
        /// True for the machine-to-machine modules, which are reported by their own driver class.
        /// </summary>
        public bool IsIotDevice()
        {
            return this is global::m.IotDriver;
        }

        public bool HasRasSupport()
        {
            return driver.HasRasSupport;
        }

        /// <summary>
        /// Name of the phone's modem for the dial-up service: RAS_DEVICE_NAME of the driver file,
        /// else the phone's name.
        /// </summary>
        public string GetRasDeviceName()
        {
            return GetSettings().GetBaseNode().GetAttribute("RAS_DEVICE_NAME", driver.Name);
        }

        #endregion

        #region Services

        public PhoneStatus GetPhoneStatus()
        {
            return driver.InfoApi == null ? null : new PhoneStatus(driver.InfoApi, driver.NetworkApi);
        }

        public NetworkProvider GetNetworkProvider()
        {
            return driver.NetworkApi == null ? null : new NetworkProvider(driver.NetworkApi);
        }

        public MuxInterface GetMuxInterface()
        {
            return driver.MuxApi == null ? null : new MuxInterface(driver.MuxApi);
        }

        public object GetPinManager()
        {
            return driver.PinApi;
        }

        public object GetFileSystem()
        {
            return driver.FileSystemApi;
        }

        public object GetVCardManager()
        {
            return driver.PhoneVCardApi;
        }

        public object GetVCardStore()
        {
            return driver.SimVCardApi;
        }

        public object GetMMContactStore()
        {
            return driver.MmsVCardApi;
        }

        public global::Network.DriverSession GetAddressBooks()
        {
            return driver.ContactApi == null ? null : new global::Network.DriverSession(driver.ContactApi);
        }

        public global::Network.DriverSession GetPhonebookManager()
        {
            return GetAddressBooks();
        }

        public global::Network.DriverSession i()
        {
            return GetAddressBooks();
        }

        public IBasicDriver GetBasicOp()
        {
            return driver.DialApi == null ? null : new BasicDriver(driver.DialApi, this);
        }

        public IBasicDriver GetCallManager()
        {
            return GetBasicOp();
        }

        public object GetSmsManager()
        {
            return driver.SmsApi;
        }

        public object GetTextoManager()
        {
            return driver.TextoApi;
        }

        public object GetMmsSender()
        {
            return driver.MmsSendApi;
        }

        public object GetMmsStorage()
        {
            return driver.MmsStorageApi;
        }

        public object GetPhotoSystem()
        {
            return driver.PhotoApi;
        }

        public object GetEventManager()
        {
            return driver.VEventApi;
        }

        public object GetTodoManager()
        {
            return driver.VToDoApi;
        }

        public IEventApi GetEventApi()
        {
            return driver.VEventApi == null ? null : new EventApi(driver.VEventApi);
        }

        public IEventApi GetTaskApi()
        {
            return driver.VToDoApi == null ? null : new EventApi(driver.VToDoApi);
        }

        /// <summary>
        /// SMS in PDU form.
        /// </summary>
        public global::Phone.PduSmsApi GetPduSmsApi()
        {
            return driver.SmsApi == null ? null : new global::Phone.PduSmsApi(driver.SmsApi);
        }

        /// <summary>
        /// SMS in text form, for phones without PDU mode.
        /// </summary>
        public global::Phone.SmsApi GetTextSmsApi()
        {
            return driver.TextoApi == null ? null : new global::Phone.SmsApi(driver.TextoApi);
        }

        /// <summary>
        /// MMS kept in the phone.
        /// </summary>
        public global::Phone.MmsStore GetMmsStore()
        {
            return driver.MmsStorageApi == null ? null : new global::Phone.MmsStore(driver.MmsStorageApi);
        }

        /// <summary>
        /// MMS sending; one for the driver, which keeps the transaction started by its first
        /// message until the message store ends the session.
        /// </summary>
        public global::Phone.MmsDriver GetMmsDriver()
        {
            if (mmsDriver == null && driver.MmsSendApi != null)
            {
                mmsDriver = new global::Phone.MmsDriver(driver.MmsSendApi);
            }
            return mmsDriver;
        }

        /// <summary>
        /// The phone status service, which readies the phone's message memories before they are
        /// read.
        /// </summary>
        public PhoneStatus p()
        {
            return GetPhoneStatus();
        }

        /// <summary>
        /// The file system of the phone.
        /// </summary>
        public global::K.FileSystemService GetFileSystemService()
        {
            return driver.FileSystemApi == null ? null : new global::K.FileSystemService(driver.FileSystemApi);
        }

        #endregion

        #region Properties of the phone

        public object GetProperty(ChannelHandle iChannel, string iName)
        {
            return driver.GetProperty(iChannel.Channel, iName);
        }

        public void SetProperty(ChannelHandle iChannel, string iName, object iValue)
        {
            driver.SetProperty(iChannel.Channel, iName, iValue);
        }

        public bool HasProperty(string iName)
        {
            return driver.HasGetter(iName);
        }

        public bool IsPropertySupported(string iName)
        {
            return driver.HasSetter(iName);
        }

        public string[] GetPropertyNames()
        {
            return driver.GetAllPropertyNames();
        }

        #endregion

        public override string ToString()
        {
            return driver.Manufacturer + " " + driver.Model + " (" + driver.SerialNumber + ")";
        }
    }
}
