using System;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using Configuration;

namespace App.Gallery
{
    /// <summary>
    /// Picks one of the phone numbers of a contact.
    /// </summary>
    public class ContactPicker : Form
    {
        private Contact contact;
        private Label labelName;
        private ListBox listNumbers;
        private Button buttonOk;
        private Button buttonCancel;

        public ContactPicker(Contact iContact)
        {
            this.contact = iContact;
            InitializeComponent();
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.labelName.Text = iContact.FullName;
            foreach (Contact.TypedValue number in iContact.PhoneNumbers)
            {
                this.listNumbers.Items.Add(number.Value);
            }
            if (this.listNumbers.Items.Count > 0)
            {
                this.listNumbers.SelectedIndex = 0;
            }
        }

        private void InitializeComponent()
        {
            this.labelName = new Label();
            this.listNumbers = new ListBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(12, 9);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(240, 18);
            this.labelName.TabIndex = 0;
            // 
            // listNumbers
            // 
            this.listNumbers.Location = new System.Drawing.Point(12, 30);
            this.listNumbers.Name = "listNumbers";
            this.listNumbers.Size = new System.Drawing.Size(240, 95);
            this.listNumbers.TabIndex = 1;
            this.listNumbers.DoubleClick += new EventHandler(this.OnNumberDoubleClick);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(96, 134);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "_LB_OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(177, 134);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "_LB_CANCEL";
            // 
            // ContactPicker
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(264, 169);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.listNumbers);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContactPicker";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_LB_CHOOSE_NUMBER";
            this.ResumeLayout(false);
        }

        private void OnNumberDoubleClick(object sender, EventArgs e)
        {
            if (this.listNumbers.SelectedItem != null)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// The number picked; null when the contact has none.
        /// </summary>
        public string SelectedPhoneNumber
        {
            get
            {
                return this.listNumbers.SelectedItem as string;
            }
        }
    }
}
