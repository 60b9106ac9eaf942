namespace App.VCardMessaging {

    using System;

    /// <summary>
    /// Rapi Channel specialized for direct device communication mode (RAPI).
    /// </summary>
    public class RapiChannel : global::App.Contacts2.Channel {
      #region Rapi Copy progress event

      /// <summary>
      /// Defines the set of values to return from ProgressCallback.
      /// </summary>
      public enum ProgressResult {
        ProgressContinue = 0,
        ProgressCancel = 1,
        ProgressStop = 2,
        ProgressQuiet = 3,
      }

      /// <summary>
      /// Called by RapiFile in the course of any file copying operation to notify the application program about the progress of the operation. 
      /// </summary>
      /// <param name="ProgressId">A unique identifier for this operation, typically the name of the file being copied.</param>
      /// <param name="MaxValue">The overall size of the file.</param>
      /// <param name="CurrentValue">The total number of bytes written thus far.</param>
      /// <returns>A constant chosen from the values defines in ProgressResult list.</returns>
      public delegate ProgressResult ProgressCallback(string ProgressId, int MaxValue, int CurrentValue);

      #endregion


      private global::SmartConnect.PhoneDriver _driver;

      /// <param name="iPortInfo">Needed information about the port</param>
      /// <param name="iDriver">The driver that call this upper level</param>
      public RapiChannel(global::App.Contacts.DeviceCatalog.Port iPortInfo, global::SmartConnect.PhoneDriver iDriver)
        : base(iPortInfo) {
        _driver = iDriver;

        // Subscribed in the constructor so every copy started through this channel feeds its byte
        // counts into ReportProgress; RaiseProgress only falls back to continue when the event has
        // no handlers left.
        OnProgressCallBack += new ProgressCallback(RapiChannel_OnProgressCallBack);
      }

      /// <summary>
      /// This method is the event handler of the interface dedicated to supervise the file coping.
      /// While an operation is performed, this handler is regularly called
      /// to update syncStatus of the real connexion progression.
      /// </summary>
      /// <param name="ProgressId">A unique identifier for this operation, typically the name of the file being copied.</param>
      /// <param name="MaxValue">The overall size of the file.</param>
      /// <param name="CurrentValue">The total number of bytes written thus far.</param>
      /// <returns>A constant chosen from the values defines in ProgressResult list.</returns>
      private ProgressResult RapiChannel_OnProgressCallBack(string ProgressId, int MaxValue, int CurrentValue) {
        // Only the byte counts are forwarded; ProgressId is dropped, so progress from concurrent
        // copies on the same channel cannot be told apart here.
        this.ReportProgress(CurrentValue, MaxValue);
        // Always continues, so this handler never cancels or stops a copy; a cancel must come from
        // another subscriber, and only the last handler's return value reaches RaiseProgress.
        return ProgressResult.ProgressContinue;
      }

      public override global::SmartConnect.PhoneDriver Driver { get { return _driver; } }
      /// <summary>
      /// RAPI has no serial port to manage; the device session is opened and closed by
      /// DeviceSession, so these overrides do nothing.
      /// </summary>
      protected override void ClosePort() {}
      protected override void OpenPort() {}
      protected override void ReopenPort() {}
      public override byte[] ReadBytes(int iLen, int iTimeout) {
        throw new Exception("The method or operation is not implemented.");
      }
      public override void WriteBytes(byte[] iData, int iPos, int iLen, int iTimeout) {
        throw new Exception("The method or operation is not implemented.");
      }

      public override object SyncRoot { get { return this; } }
      /// <summary>
      /// Resolves the static session on each access, so this returns null whenever DeviceSession
      /// has released or never opened a session.
      /// </summary>
      public global::Devices.CeRapiDesktop ceRapi { get { return DeviceSession.CeRapiInstance; } }

      public event ProgressCallback OnProgressCallBack;

      /// <summary>
      /// Returns the subscriber's answer so the file layer can cancel or stop a copy; with no
      /// subscribers it always answers continue.
      /// </summary>
      internal ProgressResult RaiseProgress(string ProgressId, int MaxValue, int CurrentValue) {
        if (OnProgressCallBack != null) {
          return OnProgressCallBack(ProgressId, MaxValue, CurrentValue);
        } else {
          return ProgressResult.ProgressContinue;
        }
      }
    }

    internal class RapiPortInfo : global::App.Contacts.DeviceCatalog.Port {
      public RapiPortInfo() {
        this.PortId = 729;
        this.TransportKind = global::App.Contacts.DeviceCatalog.TransportKind.Rapi;
        this.ProtocolKind = global::App.Contacts.DeviceCatalog.ProtocolKind.Rapi;

        // Six zero bytes fill the MAC field; RAPI transport carries no hardware address.
        this.MacBytes = new byte[6];
        this.DriverFlags = 0;
      }

      public override global::App.Contacts.DeviceCatalog.PortFeatures Features {
        get {
          return global::App.Contacts.DeviceCatalog.PortFeatures.Files | global::App.Contacts.DeviceCatalog.PortFeatures.VCards | global::App.Contacts.DeviceCatalog.PortFeatures.ATCmds |
            global::App.Contacts.DeviceCatalog.PortFeatures.VEvents | global::App.Contacts.DeviceCatalog.PortFeatures.VMessages | global::App.Contacts.DeviceCatalog.PortFeatures.VTodos;
        }
        // The setter ignores assignments, so the feature set always stays the fixed list above.
        set { }
      }

      public override string ToString() {
        return global::App.Contacts.DeviceCatalog.Port.GetPortName(this.PortId);
      }
    }
}
