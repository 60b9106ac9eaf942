namespace App.Contacts2
{
    /// <summary>
    /// Who uses an open channel and for what: one record per open, stacked on the record of the
    /// previous open.
    /// </summary>
    public class m
    {
        protected m parent;

        protected App.Contacts.DeviceCatalog.PortFeatures usage;

        protected string owner;

        public m(m iParent, App.Contacts.DeviceCatalog.PortFeatures iUsage, string iOwner)
        {
            parent = iParent;
            usage = iUsage;
            owner = iOwner;
        }

        /// <summary>
        /// The record of the previous open, or null.
        /// </summary>
        public m Parent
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
