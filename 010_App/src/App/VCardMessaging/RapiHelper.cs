/*
 * Keeps one process-wide device session and builds the driver that uses it. DeviceSession holds
 * static state: the chosen device, its contact store (which CeRapiInstance returns as the RAPI
 * instance) and the cached identity strings. TryGetIdentity fills this state by picking the first
 * connected device and opening a session, and ReleaseSession clears it. ConnectedDevice wraps the
 * identity in a device object and reuses it while the serial number stays the same.
 * RapiDriver.InitChannel requires a connected device, unlocks the SIM when configured, then
 * creates each service API and drops any that fail to start; CreateChannel builds channels only
 * for RAPI ports.
 */
namespace App.VCardMessaging {

    using System;
    using System.Runtime.InteropServices;

    public class DeviceSession {
      // Manufacturer name of connected device
      protected static string manufacturer;
      // Model name of connected device
      protected static string model;
      // Serial number of connected device
      protected static string serialNumber;
      // Sim Phone number of connected device
      protected static string simNumber;
      // current device being connected
      protected static global::App.Ndis.RapiDevice device;
      // current rapi session
      protected static RapiContactStore rapi;
      // Last external defined device
      protected static global::App.Contacts.DeviceCatalog.Device2 connectedDevice;

      /// <summary>
      /// Drops the device and store but keeps the cached identity strings; returns whether the
      /// desktop RAPI layer is available.
      /// </summary>
      public static bool TryInitialize() {
        rapi = null;
        device = null;
        return global::Devices.CeRapiDesktop.IsAvailable;
      }

      public static void Release() {
        ReleaseSession();
      }

      /// <summary>
      /// On every path the outputs are the cached fields. After a failure they are empty strings if
      /// a session was released, or the earlier cached values if no device was found. With an open
      /// session, device info is re-read only when any of the four strings is empty; with a closed
      /// session, OpenSession reads it.
      /// </summary>
      public static bool TryGetIdentity(
          out string oManufacturer,
          out string oModel,
          out string oSerialNumber,
          out string oSimNumber) {
        bool rTryGetSuccess = global::Devices.CeRapiDesktop.HasDeviceConnected;

        if (rTryGetSuccess) {
          // Pick the first connected device if there's none selected yet
          if (device == null) {
            System.Collections.Generic.List<global::App.Ndis.RapiDevice> rDevices = global::Devices.CeRapiDesktop.ConnectedDevices;
            if (rDevices != null && rDevices.Count > 0) {
              device = global::Devices.CeRapiDesktop.ConnectedDevices[0];
            }
          }

          if (device == null) {
            rTryGetSuccess = false;
          } else {
            if (device.Session.IsOpen) {
              if (
                string.IsNullOrEmpty(manufacturer) ||
                string.IsNullOrEmpty(model) ||
                string.IsNullOrEmpty(serialNumber) ||
                string.IsNullOrEmpty(simNumber)) {
                if (rapi == null)
                  rapi = new RapiContactStore(device);
                rapi.ReadDeviceInfo(
                  out manufacturer,
                  out model,
                  out serialNumber,
                  out simNumber);
              }
            } else {
              // Whether the session opened decides success here; OpenSession always builds a fresh
              // store.
              rTryGetSuccess = OpenSession();
            }
          }
        }

        // If OpenSession already released the session, device is null by now and the release is
        // not repeated.
        if (!rTryGetSuccess) {
          if (device != null) {
            ReleaseSession();
          }
        }

        oManufacturer = manufacturer;
        oModel = model;
        oSerialNumber = serialNumber;
        oSimNumber = simNumber;
        return rTryGetSuccess;
      }

      /// <summary>
      /// Get the actual connected Mobile device.
      /// </summary>
      public static global::App.Contacts.DeviceCatalog.Device2 ConnectedDevice {
        // Each read queries the identity, which can open or release the session. A new device
        // object is built only when the serial number differs: switching handsets gives a new
        // object, while rereading the same handset returns the same one. A failed query sets the
        // field to null.
        get {
          string _strManufacturer, _strModel, _strSerialNumber, _strSimNumber;

          bool rIsConnected = TryGetIdentity(
            out _strManufacturer,
            out _strModel,
            out _strSerialNumber,
            out _strSimNumber);

          if (rIsConnected) {
            if (connectedDevice == null ||
                    connectedDevice.SerialNumber != _strSerialNumber) {
              connectedDevice = new WindowsMobileDevice(
                _strManufacturer, _strModel, _strSerialNumber, _strSimNumber);
            }
          } else {
            connectedDevice = null;
          }
          return connectedDevice;
        }
      }

      /// <summary>
      /// Returns true only if the store opens, the paths initialize and a serial number is read; a
      /// missing manufacturer, model or SIM number is only logged as a warning. If the session is
      /// already open, it returns false without reading anything.
      /// </summary>
      protected static bool OpenSession() {
        bool rIsConnected = false;

        if (device != null) {
          // Replaces any earlier store for this device.
          rapi = new RapiContactStore(device);

          global::App.Contacts2.IChannelPort rSession = device.Session;

          if (!rSession.IsOpen) {
            rIsConnected = rapi.OpenSession();

            // Only a failed open releases here; later failures are left for the caller, which
            // releases when the result is false.
            if (!rIsConnected) {
              ReleaseSession();
            } else {
              rIsConnected = rapi.InitializePaths();

              if (rIsConnected) {
                // Send machine info
                rapi.ReadDeviceInfo(
                  out manufacturer,
                  out model,
                  out serialNumber,
                  out simNumber);

                global::App.Contacts2.Log.LogInfo(string.Format(
                  "Rapi session opened for {0}{1}{2}{3}...", manufacturer, model, serialNumber, simNumber));

                if (string.IsNullOrEmpty(manufacturer)) {
                  global::App.Contacts2.Log.LogWarning("Retrieving Mobile Identity through RAPI, Manufacturer is missing!");
                }
                if (string.IsNullOrEmpty(model)) {
                  global::App.Contacts2.Log.LogWarning("Retrieving Mobile Identity through RAPI, Model is missing!");
                }
                // The serial number is the one required value, since ConnectedDevice compares
                // devices by it.
                if (string.IsNullOrEmpty(serialNumber)) {
                  rIsConnected = false;
                  global::App.Contacts2.Log.LogError("Error retrieving mobile identity through RAPI, IMEI is missing!");
                }
                if (string.IsNullOrEmpty(simNumber)) {
                  global::App.Contacts2.Log.LogWarning("Retrieving Mobile Identity through RAPI, IMSI is missing!");
                }
              }
            }
          }
        }
        return rIsConnected;
      }

      /// <summary>
      /// Reports whether the store still looked healthy, and a COM error during that check is
      /// logged and counts as false. The store and device are cleared in finally, so they are gone
      /// even when another exception propagates. The identity strings are reset to empty only when
      /// the method completes.
      /// </summary>
      protected static bool ReleaseSession() {
        bool rIsReleasedCorrectly = false;

        global::App.Contacts2.Log.LogInfo(string.Format(
          "Releasing rapi session for {0}{1}{2}{3}...", manufacturer, model, serialNumber, simNumber));
        try {
          if (rapi != null) {
            rIsReleasedCorrectly = rapi.IsSessionHealthy();
          }
        } catch (COMException ex) {
          global::App.Contacts2.Log.LogError("An error occured during the release of the Rapi session : " + ex.ToString());
        } finally {
          rapi = null;
          device = null;
        }

        global::App.Contacts2.Log.LogInfo("... Rapi session released.");

        manufacturer = String.Empty;
        model = String.Empty;
        serialNumber = String.Empty;
        simNumber = String.Empty;
        return rIsReleasedCorrectly;
      }

      /// <summary>
      /// Null whenever no store exists; channels and file items check for this before device calls.
      /// </summary>
      public static global::Devices.CeRapiDesktop CeRapiInstance { get { return rapi; } }
    }

    public class RapiDriver : global::SmartConnect.PhoneDriver {
      /// <summary>
      /// Each API field stays null when it is not configured or fails to start, and the getters
      /// return the field as it is, so callers must check for null.
      /// </summary>
      protected global::AutoClickHazardousDevice.SmsApiBase smsApi;
      protected global::Devices.ISmsService textoApi;
      protected global::DriveSwitching.ITelephony dialApi;
      protected global::SmartConnect.IPhoneModem infoApi;
      protected global::App.Ndis.MmsTransaction mmsSendApi;
      protected global::CountedFields.IDeviceClock dateApi;
      protected global::App.Core.IFileSystem fileSystemApi;
      protected global::AutoClickHazardousDevice.ContactApiBase contactApi;
      protected global::CountedFields.IPhonebookStore phonebookStore;
      protected global::CountedFields.IPhonebookStore simVCardApi;
      protected global::CountedFields.IPhonebookStore mmsVCardApi;
      protected global::App.Connectivity.IPinManager pinApi;

      public RapiDriver(global::App.Configuration.IniFile iDrvFile) : base(iDrvFile) { }

      /// <summary>
      /// this method is dedicated to check the channel 
      /// which is the only object able to communicate with the device.
      /// And so, the driver is enabled to supervise the
      /// Opening and closing of this channel
      /// </summary>
      /// <param name="iChannel">The channel</param>
      protected override void InitChannel(global::App.Contacts2.Channel iChannel) {
        // The base setup runs first, before any device checks.
        base.InitChannel(iChannel);

        // check if the stub point to a real connected device
        // (because the stub is created even if nothing is connected)
        // If not connecte throw an exception
        global::App.Contacts.DeviceCatalog.Device2 rCeDevice = DeviceSession.ConnectedDevice;

        // Without a connected device, no API is created and the channel setup fails.
        if (rCeDevice == null)
          throw new global::App.Obex2.UnknownException();

        this.deviceManufacturer = rCeDevice.Manufacturer;
        // OVERRIDE_ keys replace the reported manufacturer and model, while the values from the
        // device are kept in separate fields.
        this.manufacturer = this.iniFile.MainSection.GetStringOrDefault("OVERRIDE_MANUFACTURER", this.deviceManufacturer);
        this.deviceModel = rCeDevice.Model;
        this.model = this.iniFile.MainSection.GetStringOrDefault("OVERRIDE_MODEL", this.deviceModel);
        this.serialNumber = rCeDevice.SerialNumber;
        this.simNumber = rCeDevice.SimNumber;

        // because this is really for sending to device, the test smart is "HAS_XXX"
        if (this.iniFile.MainSection.IsTrue("HAS_PIN_API")) {
          pinApi = new RapiSimApi(this, iniFile.MainSection);
          // The pin API is kept only while the pin is locked; otherwise it is dropped and the
          // unlock step below is skipped.
          if (!pinApi.IsPinLocked(iChannel))
            pinApi = null;
        }

        // Unlocking needs a stored security code. A missing code or a failed SetPinCode clears it
        // and throws SimPinException, so the same code is not tried again.
        if (pinApi != null && RapiSimApi.IsSimLocked(iChannel)) {
          // sets the security code if not already given
          if (string.IsNullOrEmpty(SecurityCode)) {
            SecurityCode = null;
            throw new global::App.Connectivity.SimPinException();
          }
          try {
            RapiSimApi.SetPinCode(iChannel, SecurityCode);
          } catch (Exception) {
            SecurityCode = null;
            throw new global::App.Connectivity.SimPinException();
          }
        }

        if (this.iniFile.MainSection.IsTrue("HAS_SMS_API")) {
          smsApi = new RapiSmsTransport(this, this.iniFile.MainSection);
          // Each optional API is kept only if its start call succeeds.
          if (!smsApi.Connect(iChannel))
            smsApi = null;
        }

        if (this.iniFile.MainSection.IsTrue("HAS_MMS_API")) {
          mmsSendApi = new RapiMmsTransaction(this);
          if (!mmsSendApi.Start(iChannel))
            mmsSendApi = null;
        }

        // The file system is created on every run and kept unless Mount returns false; an
        // exception from Mount ends InitChannel.
        fileSystemApi = new RapiFileSystem(this, this.iniFile.MainSection);
        if (!fileSystemApi.Mount(iChannel))
          fileSystemApi = null;

        phonebookStore = new PrimaryHandler(this, this.iniFile.MainSection);
        if (!phonebookStore.Initialize(iChannel))
          phonebookStore = null;

        simVCardApi = new SecondaryHandler(this, this.iniFile.MainSection);
        if (!simVCardApi.Initialize(iChannel))
          simVCardApi = null;

        // Always null for this driver.
        mmsVCardApi = null;

        // Named getters that read status values through the channel when asked.
        this.RegisterGetter("SimCaps", new global::Channels.ChannelResolver(RapiContactStore.ReadSimCapsFromChannel));
        this.RegisterGetter("HandsetMemoryStatus", new global::Channels.ChannelResolver(RapiContactStore.ReadSystemInfoFromChannel));
        this.RegisterGetter("HandsetStorageStatus", new global::Channels.ChannelResolver(RapiContactStore.ReadDeviceIdentityFromChannel));
        this.RegisterGetter("SimStatus", new global::Channels.ChannelResolver(RapiContactStore.ReadSimStatusFromChannel));
      }

      public override global::DriveSwitching.ITelephony DialApi {
        get { return dialApi; }
      }

      public override global::AutoClickHazardousDevice.SmsApiBase SmsApi {
        get { return smsApi; }
      }

      public override global::Devices.ISmsService TextoApi {
        get { return textoApi; }
      }

      public override global::SmartConnect.IPhoneModem InfoApi {
        get { return infoApi; }
      }

      public override global::CountedFields.IDeviceClock DateApi {
        get { return dateApi; }
      }

      public override global::App.Ndis.MmsTransaction MmsSendApi {
        get { return mmsSendApi; }
      }

      public override global::CountedFields.IPhonebookStore PhoneVCardApi {
        get { return phonebookStore; }
      }

      public override global::CountedFields.IPhonebookStore SimVCardApi {
        get { return simVCardApi; }
      }

      public override global::App.Core.IFileSystem FileSystemApi {
        get { return fileSystemApi; }
      }

      public override global::AutoClickHazardousDevice.ContactApiBase ContactApi {
        get { return contactApi; }
      }

      public override global::CountedFields.IPhonebookStore MmsVCardApi {
        get { return mmsVCardApi; }
      }

      public override global::App.Connectivity.IPinManager PinApi {
        get { return pinApi; }
      }

      /// <summary>
      /// Returns null for any port that is not a RAPI port.
      /// </summary>
      protected override global::App.Contacts2.Channel CreateChannel(global::App.Contacts.DeviceCatalog.Port iPortInfo) {
        global::App.Contacts2.Channel rChannel = null;
        if (iPortInfo.Protocol == global::App.Contacts.DeviceCatalog.ProtocolKind.Rapi) {
          // no need to dispose because we return it to the parent
          rChannel = new RapiChannel(iPortInfo, this);
        }

        return rChannel;
      }
    }
}
