/*
 * List view row for one contact, whose columns UpdateDisplay rebuilds from the parent object's
 * settings. When the parent has a ColumnField list, positions 0 to 5 are looked up in order
 * through GetFieldAt. The first shown field becomes the row's Text and each later one becomes a
 * subitem. Without that list, a fixed layout is chosen from the parent's Kind and its address-book
 * capability flags. GetAdditionnalOrFullname supplies a fallback label when the main name is
 * empty, and the static HasField and FindField search a column list by field type.
 */
namespace Contacts
{
    using System;
    using App.Export;
    using System.Windows.Forms;
    using System.Collections;
    using k;
    using Configuration;

    public partial class ContactListItem : ListViewItem
    {
        protected Contact contact;
        protected bool suppressPhoneIndex;
        protected bool isFlagged;

        public enum ContactFieldType
        {
            None,
            FullName,
            Name,
            FirstName,
            Number,
            Company,
            Index
        }

        // ==========================================================================
        public void UpdateDisplay()
        {
            // Cleared first so that calling UpdateDisplay again rebuilds the columns instead of
            // appending to them.
            this.SubItems.Clear (); 
            if (parent.ColumnField != null  &&  parent.ColumnField.Count > 0 )
            {
                int count = 0;              
                // A position with no configured field adds nothing, so the fields after it move
                // one column left.
                for (int col = 0; col < 6; col++)
                {
                    ContactField field = GetFieldAt (col);

                    if (field != null)
                    {
                        bool notShow = false;
                        // On a PHONE list the Index field is skipped unless suppressPhoneIndex is
                        // set. A skipped field does not advance count, so the next shown field can
                        // still become the row's Text.
                        if (parent.Kind == "PHONE" && field.FieldType == ContactFieldType.Index && !this.suppressPhoneIndex)
                            notShow = true;

                        if (!notShow)
                        {

                            string fieldText = null;
                            // The counter is incremented before the text is known; null text is
                            // shown as an empty cell so the later fields keep their columns.
                            count++;
                            switch (field.FieldType)
                            {
                                case ContactFieldType.Index:
                                    // Only SIM rows have an index value (MeId); rows of other
                                    // kinds show an empty cell.
                                    if (parent.Kind == "SIM")
                                        fieldText = contact.MeId;
                                    else
                                        fieldText = "";
                                    break;

                                case ContactFieldType.FullName:
                                    fieldText = contact.FullName;
                                    break;

                                case ContactFieldType.Name:
                                    fieldText = contact.Name;
                                    break;

                                case ContactFieldType.FirstName:
                                    fieldText = contact.FirstName;
                                    break;

                                case ContactFieldType.Number:
                                    fieldText = contact.PrefPhoneNumber;
                                    break;

                                case ContactFieldType.Company:
                                    fieldText = contact.Company;
                                    break;
                            }


                            if (fieldText == null)
                                fieldText = "";

                            if (fieldText != null)
                            {
                                // Outside SIM lists, a FullName in the first column goes through
                                // the fallback. For example, an empty full name with the FULL_NAME
                                // flag and a non-empty Name shows Name instead. SIM rows show the
                                // text unchanged.
                                if (parent.Kind != "SIM")
                                {
                                    if (count == 1)
                                    {
                                        if (field.FieldType == ContactFieldType.FullName)
                                            Text = GetAdditionnalOrFullname(fieldText, parent.Caps);
                                        else
                                            Text = fieldText;
                                    }
                                    else SubItems.Add(fieldText);
                                }
                                else
                                {
                                    if (count == 1)
                                        Text = fieldText;
                                    else SubItems.Add(fieldText);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without column settings, SIM lists and PHONE lists lacking the FIRST_NAME style
                // show full name and number. When suppressPhoneIndex is set they show name, first
                // name and number instead. Every other case shows name (with fallback), first name
                // and number.
                if (parent.Kind == "SIM"
                    || (parent.Kind == "PHONE"
                        && !parent.Caps.HasFlag(Capabilities.CapabilityFlag.ADDRBOOK_STYLE_FIRST_NAME)))
                {
                    if (!suppressPhoneIndex)
                    {
                        // SIM Contact
                        Text = contact.FullName;
                        SubItems.Add(contact.PrefPhoneNumber);
                    }
                    else
                    {
                        Text = GetAdditionnalOrFullname(contact.Name, parent.Caps);
                        SubItems.Add(contact.FirstName);
                        SubItems.Add(contact.PrefPhoneNumber);
                    }
                }
                else
                {
                    Text = GetAdditionnalOrFullname(contact.Name, parent.Caps);
                    SubItems.Add(contact.FirstName);
                    SubItems.Add(contact.PrefPhoneNumber);
                }
            }

            // Name mirrors Text so the row can be looked up by key in the ListView's Items
            // collection.
            Name = Text;
        }

        // ==========================================================================
        public ContactField GetFieldAt(int index)
        {
            ContactField cf = null;    
           // Returns the first field in list order with a matching Index, so if two fields share a
           // position the later one is never shown. Returns null when there is no list, the list
           // is empty or nothing matches.
           if(parent.ColumnField != null && parent.ColumnField.Count > 0)
           {
                foreach (ContactField fi in parent.ColumnField)
                {
                    if (fi.Index == index)
                    {
                        cf = fi;
                        break;
                    }
                }
           }
            return cf;
        }

        // ==========================================================================
        public static bool HasField(ContactFieldType field, ArrayList arr)
        {
            bool res = false;
            // A null or empty list gives false. Every element is cast to ContactField, so the list
            // must hold only that type.
            if (arr != null && arr.Count > 0)
            {
                foreach (ContactField fi in arr)
                {
                    if (fi.FieldType == field)
                    {
                        res = true;
                        break;
                    }
                }
            }

            return res;
        }

        // ==========================================================================
        public static ContactField FindField(ContactFieldType field, ArrayList arr)
        {
            ContactField cf = null;
            // Same search as HasField, but returns the first matching field itself, or null.
            if (arr != null && arr.Count > 0)
            {
                foreach (ContactField fi in arr)
                {
                    if (fi.FieldType == field)
                    {
                        cf = fi;
                        break;
                    }
                }
            }

            return cf;
        }

        // ==========================================================================
        private string GetAdditionnalOrFullname(string defaultText, Capabilities Caps)
        {
            // The fallback runs only for a null or empty text. The flags are tried in a fixed
            // order, and each needs its own value to be non-empty. For example, FULL_NAME set with
            // Name empty, plus FIRST_NAME set with FirstName filled, gives FirstName. With no
            // match the result is an empty string.
            if (string.IsNullOrEmpty(defaultText))
            {
                string
                    strText = "";
                if (Caps.HasFlag(Capabilities.CapabilityFlag.ADDRBOOK_STYLE_FULL_NAME) && !string.IsNullOrEmpty(contact.Name))
                    strText = contact.Name;
                else
                if (Caps.HasFlag(Capabilities.CapabilityFlag.ADDRBOOK_STYLE_FIRST_NAME) && !string.IsNullOrEmpty(contact.FirstName))
                    strText = contact.FirstName;
                else
                if (Caps.HasFlag(Capabilities.CapabilityFlag.ADDRBOOK_STYLE_COMPANY) && !string.IsNullOrEmpty(contact.Company))
                    strText = contact.Company;
                else
                if (Caps.HasFlag(Capabilities.CapabilityFlag.ADDRBOOK_STYLE_LAST_NAME) && !string.IsNullOrEmpty(contact.Name))
                    strText = contact.Name;
                else
                if (Caps.HasFlag(Capabilities.CapabilityFlag.ADDRBOOK_STYLE_NICKNAME) && !string.IsNullOrEmpty(contact.Nickname))
                    strText = contact.Nickname;
                else
                if (Caps.HasFlag(Capabilities.CapabilityFlag.ADDRBOOK_STYLE_TEL_HOME) && !string.IsNullOrEmpty(contact.PrefPhoneNumber))
                    strText = contact.PrefPhoneNumber;
                return strText;
            }
            else
                return defaultText;
        }

        // ==========================================================================
        public Contact Contact
        {
            get
            {
                return contact;
            }
        }
    }
}
