namespace App.Contacts.Simulator
{
    /// <summary>
    /// This class contains the data stored in a profile.
    /// </summary>
    public class NetworkProfile : global::App.Core.ControlBase
    {
        /// <summary>Default constructor</summary>
        public NetworkProfile()
        {
        }

        /// <summary>
        /// Copies the given values; no range or null checks are made.
        /// </summary>
        public NetworkProfile(int profileId, string label, int priority)
        {
            this.profileId = profileId;
            this.label = label;
            this.priority = priority;
        }
    }

}
