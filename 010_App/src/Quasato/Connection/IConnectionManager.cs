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
        /// Gets the name of the connection profile
        /// </summary>
        /// <param name="profile">Connection profile</param>
        string GetProfileName(ConnectionProfile profile);

        /// <summary>
        /// Gets the device connection statistics
        /// </summary>
        /// <param name="profile">Connection profile</param>
        /// <returns>Statistics information of the device connection status</returns>
        ConnectionStatistics GetStatistics(ConnectionProfile profile);

        /// <summary>
        /// Checks whether the book name is referred to.
        /// </summary>
        /// <param name="bookName">Book name to check</param>
        bool BookExists(string bookName);

        /// <summary>
        /// Checks whether the connection profile exists.
        /// </summary>
        /// <param name="profile">Connection profile</param>
        bool ProfileExists(ConnectionProfile profile);

        /// <summary>
        /// Initializes the connection manager
        /// </summary>
        void Initialize();

        /// <summary>
        /// Connects using the connection profile
        /// </summary>
        /// <param name="profile">Connection profile</param>
        void Connect(ConnectionProfile profile);

        /// <summary>
        /// Checks whether a connection can be launched with the connection profile
        /// </summary>
        /// <param name="profile">Connection profile</param>
        bool CanConnect(ConnectionProfile profile);

        /// <summary>
        /// Disconnects the connection of the connection profile
        /// </summary>
        /// <param name="profile">Connection profile</param>
        void Disconnect(ConnectionProfile profile);

        /// <summary>
        /// Dials the RAS connection profile on the device
        /// </summary>
        /// <param name="rasProfileToConnect">RasProfileToConnect</param>
        /// <param name="device">Device</param>
        /// <returns>It returns an empty string or the error message if something goes wrong</returns>
        string DialRas(ConnectionProfileRas rasProfileToConnect, global::ConnectionModel.ModemDevice device);

        /// <summary>
        /// Attaches the device
        /// </summary>
        /// <param name="device">Device</param>
        void AttachDevice(global::ConnectionModel.IDeviceConnection device);

        /// <summary>
        /// Applies the connection profile to the device
        /// </summary>
        /// <param name="profile">Connection profile</param>
        /// <param name="device">Device</param>
        /// <param name="setExtraInitializationCommands">SetExtraInitializationCommands</param>
        void ApplyProfile(ConnectionProfile profile, global::ConnectionModel.IDeviceConnection device, bool setExtraInitializationCommands);

        /// <summary>
        /// Checks whether the device can be used with the connection profile
        /// </summary>
        /// <param name="profile">Connection profile</param>
        /// <param name="device">Device</param>
        bool CanUseDevice(ConnectionProfile profile, global::ConnectionModel.IDeviceConnection device);

        /// <summary>
        /// Gets the names of the connection profiles
        /// </summary>
        string[] ListProfileNames();

        /// <summary>
        /// Gets the connection profiles
        /// </summary>
        /// <returns><see cref="ConnectionProfile"/> list</returns>
        List<ConnectionProfile> ListProfiles();

        /// <summary>
        /// Deletes the connection profiles of the book specified.
        /// </summary>
        /// <param name="connectionProfilesBookName">ConnectionProfilesBookName</param>
        bool DeleteProfiles(string connectionProfilesBookName);

        /// <summary>
        /// It checks whether the connection manager is ready to operate.
        /// </summary>
        /// <returns>Connection manager is ready</returns>
        bool IsReady();

        /// <summary>
        /// Assigns the device to the connection profile
        /// </summary>
        /// <param name="profile">Connection profile</param>
        /// <param name="device">Device</param>
        bool AssignDevice(ConnectionProfile profile, global::ConnectionModel.IDeviceConnection device);

        /// <summary>
        /// Saves the connection profile
        /// </summary>
        /// <param name="profile">Connection profile</param>
        bool SaveProfile(ConnectionProfile profile);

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
        /// Gets a collection wich matches all network interface card information with the interface name.
        /// </summary>
        /// <returns>Collection of network interface card (NIC) information and its  name as key</returns>
        IDictionary<string, NetworkInterfaceInformation> GetAllNetworkInterfaces();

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
        /// Refreshes the specified device.
        /// </summary>
        /// <param name="deviceName">Device to refresh.</param>
        void RefreshDevice(string deviceName);

        /// <summary>
        /// Checks whether the network device is available
        /// </summary>
        /// <param name="deviceName">Device to query on.</param>
        bool IsDeviceAvailable(string deviceName);

        /// <summary>
        /// Checks whether the network device is active
        /// </summary>
        /// <param name="deviceName">Device to query on.</param>
        bool IsDeviceActive(string deviceName);

        /// <summary>
        /// Configures the network device with the model specified.
        /// </summary>
        /// <param name="deviceName">Network device to query on.</param>
        /// <param name="model">Model.</param>
        bool ConfigureDevice(string deviceName, string model);

        /// <summary>
        /// Tries to set the model of the network device.
        /// </summary>
        /// <param name="deviceName">Network device to query on.</param>
        /// <param name="model">Model.</param>
        bool TrySetDeviceModel(string deviceName, string model);

        /// <summary>
        /// Sets the credentials used to connect through the web.
        /// </summary>
        /// <param name="login">Login credentials</param>
        /// <param name="password">Password credentials</param>
        /// <param name="defaultUrl">Default url to request.</param>
        bool SetWebCredentials(string login, string password, string defaultUrl);

        /// <summary>
        /// Resets the credentials.
        /// </summary>
        void ResetCredentials();

        /// <summary>
        /// Gets all the VPN connection profiles in the system that are currently supported.
        /// </summary>
        /// <param name="rasVpnProfiles"> All the VPN profiles that are available</param>
        void GetVpnProfiles(out System.Collections.Generic.IList<ConnectionProfileVPN> rasVpnProfiles);
    }
}
