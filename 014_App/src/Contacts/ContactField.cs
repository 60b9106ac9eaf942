/*
 * Describes one column of the contact list. The constructor picks a fixed position from 0 to 5 and
 * a default width from the field type. A sort flag and a sort order can be changed by the caller.
 * ContactListItem finds the column for each position by comparing Index, so the position is fixed
 * at construction while width, sorted and order stay settable.
 */
namespace Contacts
{
    using System;

    public class ContactField
    {
        private ContactListItem.ContactFieldType		field;
        private int				index;
        private bool			sorted;
        private int				orderSort;
        private int				width;

        /// <summary>
        /// Delegates with sorted set to false.
        /// </summary>
        public ContactField(ContactListItem.ContactFieldType field)
            : this(field, false)
        {
            // nothing to do
        }

        // ==========================================================================
        public ContactField(ContactListItem.ContactFieldType field, bool sorted)
        {
            this.field	= field;
            this.sorted	= sorted;
            // These defaults stay for None and for any type not in the switch: order 1, width 100
            // and position 0. Position 0 is the same position FullName takes.
            orderSort	= 1;
            width		= 100;
            index		= 0;

            switch(field)
            {
                // Index takes the last of the six positions a row shows, after Company.
                case ContactListItem.ContactFieldType.Index:
                    width	= 100;
                    index	= 5;
                    break;
                case ContactListItem.ContactFieldType.FullName:
                    width	= 176;
                    index	= 0;
                    break;
                case ContactListItem.ContactFieldType.Name:
                    width	= 176;
                    index	= 1;
                    break;
                case ContactListItem.ContactFieldType.FirstName:
                    width	= 176;
                    index	= 2;
                    break;
                // Number is the only type given width 172; the name and company fields get 176.
                case ContactListItem.ContactFieldType.Number:
                    width	= 172;
                    index	= 3;
                    break;
                case ContactListItem.ContactFieldType.Company:
                    width	= 176;
                    index	= 4;
                    break;
            }
        }

        // ==========================================================================
        public ContactListItem.ContactFieldType FieldType
        {
            get
            {
                return this.field;
            }
        }

        // ==========================================================================
        public int Index
        {
            get
            {
                return index;
            }
        }

        // ==========================================================================
        public int Width
        {
            get
            {
                return width;
            }

            set
            {
                width = value;
            }
        }

        // ==========================================================================
        public bool Sorted
        {
            get
            {
                return sorted;
            }

            set
            {
                sorted = value;
            }
        }

        // ==========================================================================
        public int OrderSort
        {
            get
            {
                return orderSort;
            }

            set
            {
                orderSort = value;
            }
        }
    }
}
