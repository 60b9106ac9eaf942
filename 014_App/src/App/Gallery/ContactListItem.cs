/*
 * Wraps a contact as a list view row: the first column holds the given state text and four
 * sub-items show name, first name, preferred phone and company. Four flags record what the
 * duplicate-removal dialog did to the contact, and setting Deleted also restyles the row. After
 * the contact is edited, RefreshSubItems copies its fields back into the same columns.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Configuration;

namespace App.Gallery
{
    class ContactListItem : ListViewItem
    {
        global::Configuration.Contact contact;
        bool deleted;
        bool merged;
        bool modified;
        bool isNew;

        public ContactListItem(String columnState, global::Configuration.Contact contact, int imageIndex)
        {
            Text = columnState;
            this.contact = contact;
            this.merged = false;
            this.modified = false;
            this.isNew = false;

            SubItems.Add(this.contact.Name);
            SubItems.Add(this.contact.FirstName);
            SubItems.Add(this.contact.PrefPhoneNumber);
            SubItems.Add(this.contact.Company);

            // A negative image index leaves the row's default image untouched.
            if (imageIndex >= 0)
                this.ImageIndex = imageIndex;
        }

        /// <summary>
        /// Sub-item 0 is the state text, so indexes 1 to 4 follow the order of the Add calls in the
        /// constructor.
        /// </summary>
        public void RefreshSubItems()
        {
            SubItems[1].Text = contact.Name;
            SubItems[2].Text = contact.FirstName;
            SubItems[3].Text = contact.PrefPhoneNumber;
            SubItems[4].Text = contact.Company;
        }

        #region Attributes

        public bool New
        {
            get { return this.isNew; }
            set { this.isNew = value; }
        }

        public bool Modified
        {
            get { return this.modified; }
            set { this.modified = value; }
        }

        public bool Merged
        {
            get { return this.merged; }
            set { this.merged = value; }
        }

        public bool Deleted
        {
            get { return deleted; }
            set
            {
                deleted = value;
                // Deleting greys the text and strikes it through; new Font(Font, style) replaces
                // the whole style, so restoring with Regular also drops any bold or italic.
                if (deleted == true)
                {
                    ForeColor = SystemColors.GrayText;
                    Font = new Font(Font, FontStyle.Strikeout);
                }
                else
                {
                    // A row not yet inside a ListView keeps the grey colour after being undeleted.
                    if (this.ListView != null)
                    {
                        this.ForeColor = this.ListView.ForeColor;
                    }
                    Font = new Font(Font, FontStyle.Regular);
                }
            }
        }

        public global::Configuration.Contact Contact
        {
            get { return contact; }
            set { contact = value; }
        }
        #endregion
    }
}
