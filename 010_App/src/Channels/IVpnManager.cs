using System;
using System.Collections.Generic;
using Quasato.Connection;

namespace App.Phonebook
{
    /// <summary>
    /// A VPN client that the VPN manager drives: its profiles, connect and disconnect, and the
    /// state changes it reports.
    /// </summary>
    public interface IVpnManager : IDisposable
    {
        EventHandler<global::CellBroadcast.VpnEventArgs> VPNManagerEventHandler { get; set; }

        bool IsConnected { get; }

        IConnectionManager ConnectMgr { set; }

        void AddVpnProfile(ConnectionProfileVPN profileToAdd);

        void RemoveVpnProfile(string profileToRemove);

        ConnectionProfileVPN FindVpnProfile(string profileToFind);

        List<ConnectionProfileVPN> GetVpnProfiles();

        void ConnectVpn(string vpnProfileToConnect);

        void DisconnectVpn(string vpnProfileToDisconnect);
    }
}
