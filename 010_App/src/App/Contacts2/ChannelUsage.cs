namespace App.Contacts2
{
    /// <summary>
    /// Who uses an open channel and for what: one record per open, stacked on the record of the
    /// previous open.
    /// </summary>
    public class ChannelUsage
    {
        protected ChannelUsage parent;

        protected App.Contacts.DeviceCatalog.PortFeatures usage;

        protected string owner;

        public ChannelUsage(ChannelUsage iParent, App.Contacts.DeviceCatalog.PortFeatures iUsage, string iOwner)
        {
            parent = iParent;
            usage = iUsage;
            owner = iOwner;
        }

        /// <summary>
        /// The record of the previous open, or null.
        /// </summary>
        public ChannelUsage Parent
        {
            get { return parent; }
        }

        public App.Contacts.DeviceCatalog.PortFeatures Usage
        {
            get { return usage; }
        }

        public string Owner
        {
            get { return owner; }
        }
    }
}
