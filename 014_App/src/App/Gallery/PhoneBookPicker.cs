using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.CallHistory;
using App.Common;
using App.Localization;
using App.Logging;
using Configuration;

namespace App.Gallery
{
    /// <summary>
    /// Picks a contact number from the phone books of a phone (its SIM and its own memory): one
    /// row per number, the name then the number.
    /// </summary>
    public partial class PhoneBookPicker : Form
    {
        private PluginHandler phoneBooks;
        private List<Repository> books = new List<Repository>();
        private int currentPhoneBook;
        private bool multiSelect;
        private bool closeOnDoubleClick;
        protected string initialText;

        public PhoneBookPicker(PluginHandler iPhoneBooks, int iCurrentPhoneBook, bool iMultiSelect, bool iCloseOnDoubleClick, string iInitialText)
        {
            InitializeComponent();
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.phoneBooks = iPhoneBooks;
            this.currentPhoneBook = iCurrentPhoneBook;
            this.multiSelect = iMultiSelect;
            this.closeOnDoubleClick = iCloseOnDoubleClick;
            this.initialText = iInitialText;
            this.listViewContacts.MultiSelect = iMultiSelect;
        }

        /// <summary>
        /// Reads the phone books of iPhoneBooks and shows the one picked last time.
        /// </summary>
        public void LoadPhoneBooks(PluginHandler iPhoneBooks)
        {
            this.phoneBooks = iPhoneBooks;
            this.books.Clear();
            this.comboBooks.Items.Clear();
            if (iPhoneBooks != null && iPhoneBooks.Phone != null)
            {
                AddBook(iPhoneBooks.Phone.SimContacts);
                AddBook(iPhoneBooks.Phone.PhoneContacts);
            }
            if (this.comboBooks.Items.Count > 0)
            {
                this.comboBooks.SelectedIndex = (this.currentPhoneBook >= 0 && this.currentPhoneBook < this.comboBooks.Items.Count) ? this.currentPhoneBook : 0;
            }
        }

        private void AddBook(Repository iBook)
        {
            if (iBook != null)
            {
                this.books.Add(iBook);
                this.comboBooks.Items.Add(Localizer2.Localizer.Translate("LB_" + iBook.Kind));
            }
        }

        /// <summary>
        /// The rows of the phone book shown: name and number, a row for each number.
        /// </summary>
        private void FillContacts()
        {
            this.listViewContacts.BeginUpdate();
            this.listViewContacts.Items.Clear();
            if (this.currentPhoneBook >= 0 && this.currentPhoneBook < this.books.Count)
            {
                foreach (Contact contact in this.books[this.currentPhoneBook].Contacts)
                {
                    foreach (Contact.TypedValue number in contact.PhoneNumbers)
                    {
                        ListViewItem item = new ListViewItem(contact.FullName);
                        item.SubItems.Add(number.Value);
                        item.Tag = contact;
                        this.listViewContacts.Items.Add(item);
                    }
                }
            }
            this.listViewContacts.EndUpdate();
        }

        private void OnBookSelected(object sender, EventArgs e)
        {
            this.currentPhoneBook = this.comboBooks.SelectedIndex;
            FillContacts();
        }

        private void OnContactsDoubleClick(object sender, EventArgs e)
        {
            if (this.closeOnDoubleClick && this.listViewContacts.SelectedItems.Count > 0)
            {
                OnContactsChosen();
            }
        }

        /// <summary>
        /// What a double click on a row does: closes the picker with it, unless a derived picker
        /// collects the rows.
        /// </summary>
        protected virtual void OnContactsChosen()
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        public int CurrentPhoneBook
        {
            get
            {
                return this.currentPhoneBook;
            }
        }

        public ListView ListViewContacts
        {
            get
            {
                return this.listViewContacts;
            }
        }

        public bool MultiSelect
        {
            get
            {
                return this.multiSelect;
            }
        }
    }
}
