namespace ConnectionModel
{
    using System.ComponentModel;
    
    /// <summary>
    ///     Parameters passed with a network monitoring event.
    /// </summary>
    public class ProfileRequestEventArgs : System.EventArgs
    {
        private global::Devices.SecurityPromptKind requestedProcess;
        private string profileName;
        private string deviceName;
        /// <summary>
        /// Null unless the four-argument constructor was given a hotspot.
        /// </summary>
        private Quasato.Connection.AccessPointInformation hotspot;
        
        /// <summary>
        ///     Default constructor.
        /// </summary>
        public ProfileRequestEventArgs()
        {
            this.profileName = null;
            this.deviceName = null;
            this.hotspot = null;
            this.requestedProcess = global::Devices.SecurityPromptKind.UnknownAction;
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="request">Attempted Process Type</param>
        /// <param name="profileName">Profile name</param>
        /// <param name="deviceName">Device name</param>
        /// <param name="hotspot">Hotspot information</param>
        public ProfileRequestEventArgs(global::Devices.SecurityPromptKind request, string profileName,
           string deviceName, 
           Quasato.Connection.AccessPointInformation hotspot)
        {
            this.requestedProcess = request;
            this.profileName = profileName;
            this.deviceName = deviceName;
            this.hotspot = hotspot;
        }

        /// <summary>
        ///     Simple Constructor.
        /// </summary>
        /// <param name="request">Attempted Process Type</param>
        /// <param name="profileName">Profile name</param>
        /// <param name="deviceName">Device name</param>
        public ProfileRequestEventArgs(global::Devices.SecurityPromptKind request, string profileName,
                 string deviceName)
        {
            this.requestedProcess = request;
            this.profileName = profileName;
            this.deviceName = deviceName;
            this.hotspot = null;
        }

        /// <summary>
        ///     Accessor for the process being attempted.
        /// </summary>
        [ReadOnly(true)]
        public global::Devices.SecurityPromptKind RequestedProcess { get { return requestedProcess; } }

        /// <summary>
        ///     Accessor for the profile name.
        /// </summary>
        [ReadOnly(true)]
        public string ProfileName { get { return profileName; } }

        /// <summary>
        ///     Accessor for the device name.
        /// </summary>
        [ReadOnly(true)]
        public string DeviceName { get { return deviceName; } }

        /// <summary>
        ///     Accessor for the hotspot information
        /// </summary>
        [ReadOnly(true)]
        public Quasato.Connection.AccessPointInformation Hotspot { get { return hotspot; } }
    }
}
