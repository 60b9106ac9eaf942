namespace App.Contacts2
{
    /// <summary>
    /// This class contains the data stored in a profile.
    /// </summary>
    public class DeviceProfile: global::App.Core.ControlBase
    {
        /// <summary>Default constructor</summary>
        public DeviceProfile() : base()
        {
        }

        /// <summary>
        /// Copies the given values; no range or null checks are made.
        /// </summary>
        public DeviceProfile(int profileId, string label, int priority)
        {
            this.profileId = profileId;
            this.label = label;
            this.priority = priority;
        }
    }

}
