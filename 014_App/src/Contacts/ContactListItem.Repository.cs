namespace Contacts
{
    using System;
    using System.Collections;
    using Configuration;

    public partial class ContactListItem
    {
        /// <summary>
        /// The address book the contact is shown from: its kind ("SIM", "PHONE"...), its column
        /// fields and its capabilities decide what the row shows.
        /// </summary>
        protected global::App.CallHistory.Repository parent;

        // ==========================================================================
        public ContactListItem(Contact iContact, global::App.CallHistory.Repository iParent)
        {
            this.contact = iContact;
            this.parent = iParent;
            UpdateDisplay();
        }

        // ==========================================================================
        public global::App.CallHistory.Repository ContactRepository
        {
            get
            {
                return parent;
            }
        }
    }
}
