/*
 * Sets up a fixed contact-capability profile by calling base-class setters once, in the
 * constructor. Each contact field gets a count range, a length limit and, where set, allowed type
 * flags: for example one to five telephone numbers of 42 characters, up to two addresses and two
 * e-mail addresses, one URL, organization, title and note. Groups receive limits but are then
 * marked read-only and unsupported. Picture limits are set at the end, and picture writing is
 * turned off.
 */
using System.Text.RegularExpressions;

using App.Contacts2;
using App.Storage;

namespace App.Connectivity
{
    public class DefaultContactCard : ActiveSync.ContactCapsBase
  {
        /// <summary>
        /// A null owner is replaced by a built-in default name before reaching the base
        /// constructor.
        /// </summary>
        public DefaultContactCard(string iOwner)
            : base((iOwner != null ? iOwner : "LG Me"))
        {
            SetMaxLength(ContactCapabilities.ContactField.FullName, 32);

            SetMaxCount(ContactCapabilities.ContactField.Address, 2);
            SetMinCount(ContactCapabilities.ContactField.Address, 0);
            {
                SetMaxLength(ContactCapabilities.ContactField.Address, 128);
                SetMaxLength(ContactCapabilities.ContactField.Street, 128);
                SetMaxLength(ContactCapabilities.ContactField.Extended, 128);
                SetMaxLength(ContactCapabilities.ContactField.Locality, 128);
                SetMaxLength(ContactCapabilities.ContactField.POBox, 128);
                SetMaxLength(ContactCapabilities.ContactField.Postal, 128);
                SetMaxLength(ContactCapabilities.ContactField.Region, 128);
                SetMaxLength(ContactCapabilities.ContactField.Country, 128);

                // SetTypes takes the allowed flags combined into one value. SetExtTypes takes an
                // ordered array of the same flags for a field value cast from a number.
                SetTypes(ContactCapabilities.ContactField.Address,
                    PhoneBookCapabilities.CapabilityFlags.Home | PhoneBookCapabilities.CapabilityFlags.Work);
                SetExtTypes((ContactCapabilities.ContactField)128,
                    new PhoneBookCapabilities.CapabilityFlags[] {
                        PhoneBookCapabilities.CapabilityFlags.Home,
                        PhoneBookCapabilities.CapabilityFlags.Work });
            }
            SetMaxCount(ContactCapabilities.ContactField.Telephone, 5);
            SetMinCount(ContactCapabilities.ContactField.Telephone, 1);
            SetMaxLength(ContactCapabilities.ContactField.Telephone, 42);
            {
                SetTypes(ContactCapabilities.ContactField.Telephone,
                    PhoneBookCapabilities.CapabilityFlags.Home | PhoneBookCapabilities.CapabilityFlags.Work
                    | PhoneBookCapabilities.CapabilityFlags.Fax | PhoneBookCapabilities.CapabilityFlags.Cell
                    | PhoneBookCapabilities.CapabilityFlags.Other
                    | PhoneBookCapabilities.CapabilityFlags.Pager);
                // This array lists the same six flags as SetTypes above, but in a different order,
                // starting with Cell.
                SetExtTypes((ContactCapabilities.ContactField)32768,
                    new PhoneBookCapabilities.CapabilityFlags[] {
                        PhoneBookCapabilities.CapabilityFlags.Cell, PhoneBookCapabilities.CapabilityFlags.Home,
                        PhoneBookCapabilities.CapabilityFlags.Work, PhoneBookCapabilities.CapabilityFlags.Fax,
                        PhoneBookCapabilities.CapabilityFlags.Pager, PhoneBookCapabilities.CapabilityFlags.Other });
            }
            SetMaxCount(ContactCapabilities.ContactField.eMail, 2);
            SetMinCount(ContactCapabilities.ContactField.eMail, 0);
            SetMaxLength(ContactCapabilities.ContactField.eMail, 128);
            {
                SetTypes(ContactCapabilities.ContactField.eMail,
                    PhoneBookCapabilities.CapabilityFlags.Home | PhoneBookCapabilities.CapabilityFlags.Work);
                SetExtTypes((ContactCapabilities.ContactField)65536,
                    new PhoneBookCapabilities.CapabilityFlags[] {
                        PhoneBookCapabilities.CapabilityFlags.Home,
                        PhoneBookCapabilities.CapabilityFlags.Work });
            }
            SetMaxCount(ContactCapabilities.ContactField.URL, 1);
            SetMinCount(ContactCapabilities.ContactField.URL, 0);
            SetMaxLength(ContactCapabilities.ContactField.URL, 128);
            {
                SetTypes(ContactCapabilities.ContactField.URL, PhoneBookCapabilities.CapabilityFlags.Internet);
            }
            SetMaxCount(ContactCapabilities.ContactField.Org, 1);
            SetMinCount(ContactCapabilities.ContactField.Org, 0);
            SetMaxLength(ContactCapabilities.ContactField.Org, 128);
            SetMaxCount(ContactCapabilities.ContactField.Title, 1);
            SetMinCount(ContactCapabilities.ContactField.Title, 0);
            SetMaxLength(ContactCapabilities.ContactField.Title, 128);
            SetMaxCount(ContactCapabilities.ContactField.Note, 1);
            SetMinCount(ContactCapabilities.ContactField.Note, 0);
            SetMaxLength(ContactCapabilities.ContactField.Note, 1024);
            SetMaxCount(ContactCapabilities.ContactField.Group, 65535);
            SetMinCount(ContactCapabilities.ContactField.Group, 0);
            SetMaxLength(ContactCapabilities.ContactField.Group, 31);
            // Group gets limits like the other fields but is then marked read-only and
            // unsupported.
            SetReadOnly(ContactCapabilities.ContactField.Group, true);
            SetSupported(ContactCapabilities.ContactField.Group, false);

            MaxPictureSize = 16384;
            MaxPictWidth = 999;
            MaxPictHeight = 999;
            ((PhoneBookCapabilities)this).CanWritePicture = false;
        }
    }

}
