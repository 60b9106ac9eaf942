using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using App.Common;

namespace App.Gallery
{
    /// <summary>
    /// Picks the recipients of a message: the rows chosen from the phone books (Add, or a double
    /// click) go to the recipient list, which starts with the recipients already typed
    /// ("0612345678&lt;Name&gt;;...").
    /// </summary>
    public class RecipientPickerDialog : PhoneBookPicker
    {
        private ListView listViewRecipients;
        private ColumnHeader columnRecipientName;
        private ColumnHeader columnRecipientNumber;
        private Button buttonAdd;
        private Button buttonRemove;

        public RecipientPickerDialog(PluginHandler iPhoneBooks, int iCurrentPhoneBook, bool iMultiSelect, bool iCloseOnDoubleClick, string iRecipients)
            : base(iPhoneBooks, iCurrentPhoneBook, iMultiSelect, true, iRecipients)
        {
            InitializeRecipients();
            App.Localization.ControlLocalizer.Localize(App.Logging.Localizer2.Localizer, this);
            this.LoadPhoneBooks(iPhoneBooks);
            AddTypedRecipients(iRecipients);
        }

        private void InitializeRecipients()
        {
            this.listViewRecipients = new ListView();
            this.columnRecipientName = new ColumnHeader();
            this.columnRecipientNumber = new ColumnHeader();
            this.buttonAdd = new Button();
            this.buttonRemove = new Button();
            this.SuspendLayout();
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(340, 100);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(40, 23);
            this.buttonAdd.TabIndex = 4;
            this.buttonAdd.Text = ">";
            this.buttonAdd.Click += new EventHandler(this.OnAddClick);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Location = new System.Drawing.Point(340, 130);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(40, 23);
            this.buttonRemove.TabIndex = 5;
            this.buttonRemove.Text = "<";
            this.buttonRemove.Click += new EventHandler(this.OnRemoveClick);
            // 
            // columnRecipientName
            // 
            this.columnRecipientName.Text = "_LB_NAME";
            this.columnRecipientName.Width = 150;
            // 
            // columnRecipientNumber
            // 
            this.columnRecipientNumber.Text = "_LB_NUMBER";
            this.columnRecipientNumber.Width = 110;
            // 
            // listViewRecipients
            // 
            this.listViewRecipients.Columns.AddRange(new ColumnHeader[] {
            this.columnRecipientName,
            this.columnRecipientNumber});
            this.listViewRecipients.FullRowSelect = true;
            this.listViewRecipients.HideSelection = false;
            this.listViewRecipients.Location = new System.Drawing.Point(388, 40);
            this.listViewRecipients.Name = "listViewRecipients";
            this.listViewRecipients.Size = new System.Drawing.Size(280, 220);
            this.listViewRecipients.TabIndex = 6;
            this.listViewRecipients.UseCompatibleStateImageBehavior = false;
            this.listViewRecipients.View = View.Details;
            // 
            // RecipientPickerDialog
            // 
            this.ClientSize = new System.Drawing.Size(680, 305);
            this.buttonOk.Left = 512;
            this.buttonCancel.Left = 593;
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.listViewRecipients);
            this.Name = "RecipientPickerDialog";
            this.Text = "_LB_RECIPIENTS";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The recipients already typed: a number, optionally followed by its name in &lt;&gt;, then
        /// ';'.
        /// </summary>
        private void AddTypedRecipients(string iRecipients)
        {
            if (string.IsNullOrEmpty(iRecipients))
            {
                return;
            }
            foreach (Match match in Regex.Matches(iRecipients, "(?<number>[0-9\\+\\*\\#]+)(\\<(?<name>[^<>]*)\\>)?"))
            {
                AddRecipient(match.Groups["name"].Value, match.Groups["number"].Value);
            }
        }

        private void AddRecipient(string iName, string iNumber)
        {
            foreach (ListViewItem existing in this.listViewRecipients.Items)
            {
                if (existing.SubItems[1].Text == iNumber)
                {
                    return;
                }
            }
            ListViewItem item = new ListViewItem(iName);
            item.SubItems.Add(iNumber);
            this.listViewRecipients.Items.Add(item);
        }

        private void OnAddClick(object sender, EventArgs e)
        {
            OnContactsChosen();
        }

        private void OnRemoveClick(object sender, EventArgs e)
        {
            while (this.listViewRecipients.SelectedItems.Count > 0)
            {
                this.listViewRecipients.Items.Remove(this.listViewRecipients.SelectedItems[0]);
            }
        }

        /// <summary>
        /// The chosen rows join the recipients; the picker stays open.
        /// </summary>
        protected override void OnContactsChosen()
        {
            foreach (ListViewItem row in this.ListViewContacts.SelectedItems)
            {
                AddRecipient(row.Text, row.SubItems[1].Text.Replace(" ", ""));
            }
        }

        public ListView ListViewRecipients
        {
            get
            {
                return this.listViewRecipients;
            }
        }
    }
}
