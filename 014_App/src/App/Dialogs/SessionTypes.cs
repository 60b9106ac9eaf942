/*
 * Declares the session and connection-setup contracts that a phone dialog works against, with the
 * enums they use. IPhoneSession exposes read-only device state, connect and disconnect handlers
 * shaped as WinForms event handlers, phone switching and settings-page selection. It extends
 * IDisposable, so its owner ends a session by disposing it. IConnectionSetup carries a device, a
 * book name and a connection profile alongside Import and CancelImport.
 */
namespace App.Dialogs
{
    public interface IPhoneSession : System.IDisposable
    {
        OemType GetOEM { get; }
        global::l.DashboardStatus DashboardStatus { get; }
        System.Boolean IsWirelessConnection { get; }
        System.Boolean IsMassStorageDevice { get; }
        System.Boolean IsDirectSyncCompliant { get; }
        global::Drivers.IDevice DefaultPhonebookMobile { get; }
        System.Boolean UserActionInProgress { get; }

        void OnKeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e);
        void HandleConnectRequest(System.Object sender, System.EventArgs e);
        void HandleDisconnectRequest(System.Object sender, System.EventArgs e);
        System.Boolean TryConnect();
        System.Boolean TryDisconnect();
        System.Boolean IsSynchronizing();
        System.Boolean CanSynchronize();
        void SwitchPhone(global::App.CallLists.PhoneBase phoneToSwitch, SwitchTarget switchTo);
        void OnPhoneChanged(System.Object sender, global::App.CallLists.PhoneBase phone);
        void Refresh();
        System.Boolean IsDeviceSupported(global::Drivers.IDevice device);
        System.Boolean CanUsePhone(global::Drivers.IDevice phone);
        System.Boolean IsPhoneReady(global::Drivers.IDevice phone);
        void SelectNode(global::Drivers.IDevice phone, global::ConnectionParameters.SettingsForm.SettingsPage intialNode);
        void ResetSession();
        void StartSession();
    }
    
    /// <summary>
    /// The enum is backed by uint instead of int, so its values convert to unsigned integers.
    /// </summary>
    public enum SwitchTarget : uint
    {
        MassStorage = 0,
        Modem = 1
    }
    
    public enum OemType
    {
        OemMarketing = 0,
        OemEra = 1,
        OemObbemex = 2,
        OemEnterprise = 3,
        /// <summary>
        /// Its value 4 equals the number of members listed before it, the same pattern as
        /// ConnectionKind.MaxCount and ApplicationKind.MaxCount.
        /// </summary>
        MaxItemNumber = 4
    }
    
    public enum ConnectionKind
    {
        DialUp = 0,
        Wireless = 1,
        MaxCount = 2
    }

    public interface IConnectionSetup
    {
        void CancelImport();
        void Import();
        global::Drivers.IDevice Device
        {
            get;
            set;
        }
        string Book
        {
            get;
            set;
        }
        Quasato.Connection.ConnectionProfile ProfileToConnect
        {
            get;
            set;
        }
    }

    public enum ApplicationKind
    {
        StandardApplication = 0,
        InternetApplication = 1,
        MessageApplication = 2,
        MaxCount = 3
    }
}
