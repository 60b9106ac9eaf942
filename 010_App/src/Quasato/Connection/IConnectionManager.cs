using System;
using System.Collections.Generic;

namespace Quasato.Connection
{
    /// <summary>
    /// This interface is the contract supported by connection manager implementations.
    /// </summary>
    public interface IConnectionManager : IDisposable
    {
        /// <summary>
        /// Sets or gets the method that should be called when a connection event occurs.
        /// </summary>
        EventHandler<ConnectionManagerEventArgs> ConnectionManagerEventHandler
        { get; set; }

        /// <summary>
        /// Sets or gets the method that should be called when a network device in not available in the system.
        /// </summary>
        EventHandler<NetworkDeviceDetectedEventArgs> NetworkDeviceDetectedEventHandler
        { get; set; }

        /// <summary>
        /// Sets the method that should be called when we want to suspend the internal dialer.
        /// </summary>
        global::ConnectionModel.ModemDevice.AttachCheckHandler SuspendDialer
        { get; set; }

        /// <summary>
        /// Sets the method that should be called when we want to resume the internal dialer.
        /// </summary>
        global::ConnectionModel.ModemDevice.AttachCheckHandler ResumeDialer 
        { get; set; }

        /// <summary>
        /// Gets statistics manager reference that refers to this connection manager instance.
        /// </summary>
        ConnectionStatisticsManager StatisticsManager
        { get; }

        /// <summary>
        /// Gets or sets the default <see cref="ConnectionProfile"/> that will be used when launch a connection without pass a 
        /// connection profile to the connection startup.
        /// </summary>
        ConnectionProfile DefaultConnectionProfile
        { get; set; }

        /// <summary>
        /// Gets phonebook path of the application that is running this instance.
        /// </summary>
        string RootPath
        { get; }

        /// <summary>
        /// Gets the file name of the phonebook that keeps the modem information
        /// </summary>
        string PersonalPhonebook
        { get; }
        
        /// <summary>
        /// Gets the IP address of the connection of the connection profile
        /// </summary>
        /// <param name="profile">Connection profile</param>
        string GetIpAddress(ConnectionProfile profile);

        /// <summary>
        /// Gets the device connection statistics
        /// </summary>
        /// <param name="profile">Connection profile</param>
        /// <returns>Statistics information of the device connection status</returns>
        ConnectionStatistics GetStatistics(ConnectionProfile profile);

        /// <summary>
        /// Makes the book the current one when it exists.
        /// </summary>
        /// <param name="bookName">Book name to check</param>
        bool SelectBook(string bookName);

        /// <summary>
        /// Checks whether the connection profile is connected.
        /// </summary>
        /// <param name="profile">Connection profile</param>
        bool IsConnected(ConnectionProfile profile);

        /// <summary>
        /// Disconnects the default connection profile of the current book
        /// </summary>
        void DisconnectDefault();

        /// <summary>
        /// Disconnects the connection of the connection profile
        /// </summary>
        /// <param name="profile">Connection profile</param>
        void Disconnect(ConnectionProfile profile);

        /// <summary>
        /// Disconnects the connection profile and waits until it is disconnected
        /// </summary>
        /// <param name="profile">Connection profile</param>
        bool DisconnectAndWait(ConnectionProfile profile);

        /// <summary>
        /// Releases the device held by the connection profile
        /// </summary>
        /// <param name="profile">Connection profile</param>
        void ReleaseDevice(ConnectionProfile profile);

        /// <summary>
        /// Builds the extra initialization commands of the RAS connection profile for the device
        /// </summary>
        /// <param name="rasProfileToConnect">RasProfileToConnect</param>
        /// <param name="device">Device</param>
        /// <returns>It returns an empty string or the error message if something goes wrong</returns>
        string GetExtraInitializationCommands(ConnectionProfileRas rasProfileToConnect, global::ConnectionModel.ModemDevice device);

        /// <summary>
        /// Connects the default connection profile of the current book on the device
        /// </summary>
        /// <param name="device">Device</param>
        void ConnectDefault(global::ConnectionModel.IDeviceConnection device);

        /// <summary>
        /// Connects using the connection profile on the device
        /// </summary>
        /// <param name="profile">Connection profile</param>
        /// <param name="device">Device</param>
        /// <param name="setExtraInitializationCommands">SetExtraInitializationCommands</param>
        void Connect(ConnectionProfile profile, global::ConnectionModel.IDeviceConnection device, bool setExtraInitializationCommands);

        /// <summary>
        /// Connects using the connection profile on the device and waits until it is connected
        /// </summary>
        /// <param name="profile">Connection profile</param>
        /// <param name="device">Device</param>
        bool ConnectAndWait(ConnectionProfile profile, global::ConnectionModel.IDeviceConnection device);

        /// <summary>
        /// Gets the names of the profiles books
        /// </summary>
        string[] ListBookNames();

        /// <summary>
        /// Gets the connection profiles
        /// </summary>
        /// <returns><see cref="ConnectionProfile"/> list</returns>
        List<ConnectionProfile> ListProfiles();

        /// <summary>
        /// Creates the book specified.
        /// </summary>
        /// <param name="connectionProfilesBookName">ConnectionProfilesBookName</param>
        bool CreateBook(string connectionProfilesBookName);

        /// <summary>
        /// Deletes the current book.
        /// </summary>
        /// <returns>Whether the book was deleted</returns>
        bool DeleteCurrentBook();

        /// <summary>
        /// Adds the connection profile to the current book and to the system
        /// </summary>
        /// <param name="profile">Connection profile</param>
        /// <param name="device">Device</param>
        bool AddProfile(ConnectionProfile profile, global::ConnectionModel.IDeviceConnection device);

        /// <summary>
        /// Removes the connection profile from the current book and from the system
        /// </summary>
        /// <param name="profile">Connection profile</param>
        bool RemoveProfile(ConnectionProfile profile);

        /// <summary>
        /// Gets the <see cref="ConnectionProfile"/> that matches the profile name specified.
        /// </summary>
        /// <param name="profileName">Profile name</param>
        ConnectionProfile GetProfile(string profileName);

        /// <summary>
        /// Checks whether the service provider, that is, the type of connection adapter or network interface hardware, is supported 
        /// within the current device.
        /// </summary>
        /// <param name="component"><see cref="ComponentEnums"/> Type of connection  adapter</param>
        /// <returns>Whether the network provider hardware is supported.
        /// </returns>
        bool IsComponentAvailable(ComponentEnums component);

        /// <summary>
        /// Gets a collection wich matches network interface card information with the interface name.
        /// </summary>
        /// <returns>Collection of network interface card (NIC) information and its  name as key</returns>
        IDictionary<string, NetworkInterfaceInformation> GetNetworkInterfaces();

        /// <summary>
        /// Gets a collection wich matches wireless network interface card information with the interface name.
        /// </summary>
        /// <returns>Collection of network interface card (NIC) information and its  name as key</returns>
        IDictionary<string, NetworkInterfaceInformation> GetWirelessNetworkInterfaces();

        /// <summary>
        /// Gets a list of the access points en range of the wireless LAN (Wifi).
        /// </summary>
        /// <param name="deviceName">Device name to request on ("ndis0:")</param>
        /// <returns><see cref="AccessPointInformation"/> list of the access points en range.</returns>
        IList<AccessPointInformation> GetAccessPoints(string deviceName);

        /// <summary>
        /// Gets the NIC information to the specified device.
        /// </summary>
        /// <param name="deviceName">Device to get information about</param>
        NetworkInterfaceInformation GetNetworkInterface(string deviceName);

        /// <summary>
        /// Forces the specified wireless device to disassociate.
        /// </summary>
        /// <param name="deviceName">Device to disassociate.</param>
        void ForceDeAssociation(string deviceName);

        /// <summary>
        /// Checks whether the network device supports WPA
        /// </summary>
        /// <param name="deviceName">Device to query on.</param>
        bool IsWpaSupported(string deviceName);

        /// <summary>
        /// Checks whether the network device supports WPA2
        /// </summary>
        /// <param name="deviceName">Device to query on.</param>
        bool IsWpa2Supported(string deviceName);

        /// <summary>
        /// Checks whether the network adapter whose id is the model has an IP address up, with a DNS server that answers.
        /// </summary>
        /// <param name="deviceName">Network device to query on.</param>
        /// <param name="model">Model.</param>
        bool CheckForIPAddressUp(string deviceName, string model);

        /// <summary>
        /// Checks whether the network adapter whose id is the model has a gateway up.
        /// </summary>
        /// <param name="deviceName">Network device to query on.</param>
        /// <param name="model">Model.</param>
        bool CheckForGatewayUp(string deviceName, string model);

        /// <summary>
        /// Logs in to the smart client with the credentials.
        /// </summary>
        /// <param name="login">Login credentials</param>
        /// <param name="password">Password credentials</param>
        /// <param name="defaultUrl">Default url to request.</param>
        bool SmartClientLogin(string login, string password, string defaultUrl);

        /// <summary>
        /// Logs off the smart client.
        /// </summary>
        void SmartClientLogoff();

        /// <summary>
        /// Gets all the VPN connection profiles in the system that are currently supported.
        /// </summary>
        /// <param name="rasVpnProfiles"> All the VPN profiles that are available</param>
        void GetVpnProfiles(out System.Collections.Generic.IList<ConnectionProfileVPN> rasVpnProfiles);
    }
}
