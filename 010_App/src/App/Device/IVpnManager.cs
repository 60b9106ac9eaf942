namespace App.Device {
    
    
    public interface IVpnManager : global::System.IDisposable {
        
        /// <summary>
        /// A settable property, not an event, so assigning it replaces any earlier handler.
        /// </summary>
        global::System.EventHandler<global::CellBroadcast.VpnEventArgs> VPNManagerEventHandler {
            get;
            set;
        }
        
        global::App.SyncAt.VpnClientType VpnType {
            get;
        }
        
        bool IsConnected {
            get;
        }
        
        long Initialize(Quasato.Connection.IConnectionManager connectMgr);

        long Shutdown();

        void AddProfile(Quasato.Connection.ConnectionProfileVPN profileToAdd);

        /// <summary>
        /// Profiles are added as objects, but removed, found, connected and disconnected by name
        /// string.
        /// </summary>
        void RemoveProfile(string profileName);

        Quasato.Connection.ConnectionProfileVPN FindProfile(string profileToFind);

        System.Collections.Generic.List<Quasato.Connection.ConnectionProfileVPN> ListProfiles();

        void ConnectProfile(string vpnProfileToConnect);

        void DisconnectProfile(string vpnProfileToConnect);
    }
}
