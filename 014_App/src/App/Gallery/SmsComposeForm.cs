/*
 * A form for composing an SMS, with a recipient box, a message box, a split-message checkbox and
 * an SMS class combo box. Input and content changes call UpdateControls, which recomputes the
 * hasRecipients and hasText flags and enables the command entries and the split checkbox. Toolbar
 * clicks run the command whose key is the clicked item's Name. In mode 1 (ModeLocked), sending and
 * saving are disabled and the split checkbox is hidden. The recipient picker rewrites the
 * recipient text as semicolon-terminated entries.
 */
namespace App.Gallery
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    internal partial class SmsComposeForm : Form
    {
        /// <summary>
        /// The code checks the literal 1 rather than the constant name, so these values must keep
        /// their numbers.
        /// </summary>
        public const int ModeNormal = 0;
        public const int ModeLocked = 1;
        public const int ModeDraft = 2;
        private bool sent;
        private PhoneForm phoneForm;
        private int freeMessageLength;
        private int splitLength;
        private bool hasRecipients;
        private bool hasText;
        private CheckBox splitCheckBox;
        private Button actionButton;
        private Label splitAtUnitLabel;
        private Label splitAtLabel;
        private ToolStrip toolStrip;
        private MenuStrip menuStrip;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private ToolStripStatusLabel countLabel;
        private int mode;
        private global::App.CallLists.PhoneBase phone;
        private ComboBox classComboBox;
        private Label classLabel;
        /// <summary>
        /// Phone book index passed to the recipient picker and taken back from it, so the next
        /// picker opens on the same book.
        /// </summary>
        private int currentPhoneBook;

        public bool Sent
        {
            get
            {
                return this.sent;
            }
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            global::App.Localization.ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this);
            // Strips every "..." from the localized title, so "Compose..." becomes "Compose".
            this.Text = this.Text.Replace("...", "");
            this.InitializeCommands();
            // With no phone, the split checkbox keeps whatever visibility it already had.
            if (this.phone != null) {
                this.splitCheckBox.Visible = this.phone.HasMessageStoreAndSendOnMultiPdusSupport && (this.mode != 1);
            }
        }

        private bool HasRecipients(string[] recipients)
        {
            // The result is true when at least one element is non-null and non-empty; a null or
            // empty array gives false.
            bool flag = false;
            if ((recipients != null) && (recipients.Length > 0)) {
                foreach (string str in recipients) {
                    if ((str != null) && (str.Length > 0)) {
                        flag = true;
                    }
                }
            }
            return flag;
        }

        private void OnInputChanged(object sender, EventArgs e)
        {
            this.UpdateControls();
        }

        private void OnContentChanged(object sender, EventArgs e)
        {
            this.UpdateControls();
        }

        private void OnToolStripItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The item's Name is the command key, which is why AddToolStripButtons copies Name
            // onto each new button.
            commands.Execute(e.ClickedItem.Name);
        }

        private void OnCommandClick(object sender, EventArgs e)
        {
            commands.UpdateAll();
        }

        private void OnSelectRecipientsClick(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            RecipientPickerDialog z = new RecipientPickerDialog(this.PhoneBooksManager, this.currentPhoneBook, false, false, this.recipientBox.Text);
            // The wait cursor covers only building the dialog and is reset before the modal dialog
            // is shown.
            this.Cursor = Cursors.Default;
            if (z.ShowDialog(this) == DialogResult.OK) {
                ListView listViewRecipients = null;
                int count = 0;
                this.currentPhoneBook = z.CurrentPhoneBook;
                listViewRecipients = z.ListViewRecipients;
                if (listViewRecipients != null) {
                    count = listViewRecipients.Items.Count;
                    if (count > 0) {
                        // Subitem 1 with its spaces removed is the number and subitem 0 is the
                        // name, so "Ann" with "+1 555" gives "+1555<Ann>;" and an empty name gives
                        // "+1555;". The box is overwritten only when at least one item was picked.
                        string text = "";
                        for (int i = 0; i < count; i++) {
                            string str2 = listViewRecipients.Items[i].SubItems[0].Text;
                            string str3 = listViewRecipients.Items[i].SubItems[1].Text;
                            str3 = str3.Replace(" ", "");
                            if ((str2 != null) && (str2.Length > 0)) {
                                string str4 = text;
                                text = str4 + str3 + "<" + str2 + ">;";
                            }
                            else {
                                text = text + str3 + ";";
                            }
                        }
                        this.recipientBox.Text = text;
                        this.OnCommandsUpdating(null, null);
                    }
                }
            }
            // Reached whether the dialog was confirmed or cancelled.
            z.Dispose();
        }

        private global::App.Common.PluginHandler PhoneBooksManager
        {
            get
            {
                bool flag = false;
                // GetPhoneBooks runs on every read of this property, and its out flag is
                // discarded.
                return global::App.Logging.AppHost.Dashboard.GetPhoneBooks(this.phone, out flag);
            }
        }

        private void AddRecipients(ArrayList collection)
        {
            // Adds one recipient per phone number of each contact; an element that is not a
            // Contact throws InvalidCastException in the foreach.
            foreach (global::Configuration.Contact local in collection) {
                foreach (global::Configuration.Contact.TypedValue local2 in local.PhoneNumbers) {
                    this.recipientBox.AddRecipient(local.FullName, local2.Value);
                }
            }
        }

        private static string Translate(string iId)
        {
            return global::App.Logging.Localizer2.Localizer.Translate(iId);
        }

        private void AddToolStripButtons(ToolStrip iToolStrip, ToolStripItem[] iItems)
        {
            foreach (ToolStripItem item in iItems) {
                // New buttons are created instead of moving the given items, and only text, image
                // and name carry over.
                ToolStripButton button = new ToolStripButton(item.Text, item.Image);
                button.Name = item.Name;
                iToolStrip.Items.Add(button);
            }
        }

        private void UpdateControls()
        {
            int length = 0;
            int textLength = 0;
            bool flag = false;
            bool iDisplayLeftRecipients = false;
            length = this.recipientBox.GetRecipientCount();
            textLength = this.messageTextBox.TextLength;
            if (length > 0) {
                this.hasRecipients = true;
            }
            else {
                this.hasRecipients = false;
            }
            if (textLength > 0) {
                this.hasText = true;
            }
            else {
                this.hasText = false;
            }
            if ((length > 0) && (textLength > 0)) {
                flag = true;
            }
            else {
                flag = false;
            }
            // The command under the empty key needs at least one recipient and non-empty text,
            // while save needs only a mode other than 1.
            this.commands.Get("").SetEnabled((this.mode == 1) ? false : flag);
            this.commands.Get("save").SetEnabled(this.mode != 1);
            // The split checkbox follows the parsed recipient text rather than the recipient count
            // above, and the out flag is unused.
            string[] recipients = this.ParseRecipients(this.recipientBox.Text, out iDisplayLeftRecipients);
            if ((recipients != null) && (recipients.Length >= 1)) {
                this.splitCheckBox.Enabled = true;
            }
            else {
                this.splitCheckBox.Enabled = false;
            }
        }

        public global::ConnectionParameters.StorageLocation ClassSMS
        {
            get
            {
                // The combo index is cast straight to the enum, so item order must match the enum
                // values, and no selection (-1) yields the enum value -1.
                return (global::ConnectionParameters.StorageLocation) this.classComboBox.SelectedIndex;
            }
            set
            {
                this.classComboBox.SelectedIndex = (int) value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

    }
}
