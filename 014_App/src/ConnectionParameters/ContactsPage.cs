/*
 * Settings page for contacts. The user picks a local phone book from a drop-down list and chooses
 * how synchronisation updates are confirmed with three radio buttons. UpdateMode maps the radio
 * buttons to a ConfirmationMode and back, and each choice made by the user is passed to the parent
 * SettingsForm through ApplyUpdateMode. Changing the phone book only raises the PhoneBookChanged
 * flag. The constructor hooks ApplyContactSyncMode to the parent's OnApplySettings event, and the
 * finalizer unhooks it.
 */
using DORRITIX.Software.SystemTools.Log;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ConnectionParameters
{
    public partial class ContactsPage : UserControl
    {
        #region Initialization

        /// <summary>
        /// The controls are created before parentForm is stored, the handler is registered and
        /// LoadSettings runs.
        /// </summary>
        public ContactsPage(SettingsForm parent)
        {
            InitializeComponent();
            parentForm = parent;
            parentForm.OnApplySettings += new SettingsForm.ApplySettingsHandler(ApplyContactSyncMode);
            LoadSettings();
        }

        ~ContactsPage()
        {
            // The null check matters because a finalizer also runs for an instance whose
            // constructor threw before parentForm was set.
            if (parentForm != null)
            {
                parentForm.OnApplySettings -= new SettingsForm.ApplySettingsHandler(ApplyContactSyncMode);
            }
        }
        #endregion  // Initialization

        #region Private Event Handler Methods

        private void ApplyUpdateMode()
        {
            // The chosen mode is passed to the parent only when its IsConnected() check returns true;
            // otherwise the change stays on the radio buttons alone.
            if (this.parentForm.IsConnected())
            {
                this.parentForm.SaveUpdateMode(this.UpdateMode, SettingsForm.SettingsPage.PhoneContacts);
            }
        }

        /// <summary>
        /// Handlers listen for MouseUp and Click rather than CheckedChanged, so setting UpdateMode
        /// in code never pushes the mode back to the parent.
        /// </summary>
        private void OnAutomaticMouseUp(object sender, MouseEventArgs e)
        {
            this.UpdateMode = ConfirmationMode.Automatic;
            ApplyUpdateMode();
        }

        private void OnAskUserMouseUp(object sender, MouseEventArgs e)
        {
            this.UpdateMode = ConfirmationMode.AskUser;
            ApplyUpdateMode();
        }

        private void OnManualMouseUp(object sender, MouseEventArgs e)
        {
            this.UpdateMode = ConfirmationMode.Manual;
            ApplyUpdateMode();
        }

        /// <summary>
        /// Click is also raised when a button is chosen with the keyboard.
        /// </summary>
        private void OnModeClick(object sender, EventArgs e)
        {
            // A mouse click raises both Click and MouseUp, so ApplyUpdateMode can run twice for
            // one choice with the same mode.
            ApplyUpdateMode();
        }
        #endregion // Private Event Handler Methods

        #region Private Member Functions
   
        private void OnPhoneBookSelectionChanged(object sender, EventArgs e)
        {
            // Set on every SelectedIndexChanged, whichever index was chosen.
            phoneBookChanged = true;
        }
        #endregion  // Private Member Functions

        #region Public Properties

        public bool PhoneBookChanged
        {
            get { return phoneBookChanged; }
        }

        public ConfirmationMode UpdateMode
        {
            get
            {
                // Automatic is tested before AskUser. When neither is checked, including when no
                // button is checked at all, the result is Manual.
                if (this.radioButtonAutomatic.Checked) { return ConfirmationMode.Automatic; }
                if (this.radioButtonAskUser.Checked) { return ConfirmationMode.AskUser; }
                return ConfirmationMode.Manual;
            }
            set
            {
                // Any value other than Automatic or AskUser checks Manual. Checking one radio
                // button clears the others because all three share this control as their parent.
                if (value == ConfirmationMode.Automatic)
                {
                    this.radioButtonAutomatic.Checked = true;
                }
                else if (value == ConfirmationMode.AskUser)
                {
                    this.radioButtonAskUser.Checked = true;
                }
                else
                {
                    this.radioButtonManual.Checked = true;
                }
            }
        }
        #endregion  // Public Properties

        #region Private Members

        private SettingsForm parentForm = null;
        private bool phoneBookChanged = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private PictureBox pictureBoxContacts;
        private EasyLine easyLine1;
        private Label labelContacts;
        private ComboBox comboBoxLocalPhoneBooks;
        private RadioButton radioButtonAskUser;
        private RadioButton radioButtonManual;
        private Label labelUpdateMode;
        private RadioButton radioButtonAutomatic;
        private PictureBox pictureBoxSync;
        private EasyLine easyLine2;

        #endregion // Private Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Each radio button wires MouseUp to the handler for its own mode and Click to the shared
        /// OnModeClick. Their common parent lets WinForms keep only one of them checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxContacts = new PictureBox();
            this.easyLine1 = new EasyLine();
            this.labelContacts = new Label();
            this.comboBoxLocalPhoneBooks = new ComboBox();
            this.radioButtonAskUser = new RadioButton();
            this.radioButtonManual = new RadioButton();
            this.labelUpdateMode = new Label();
            this.radioButtonAutomatic = new RadioButton();
            this.pictureBoxSync = new PictureBox();
            this.easyLine2 = new EasyLine();
            ((ISupportInitialize)this.pictureBoxContacts).BeginInit();
            ((ISupportInitialize)this.pictureBoxSync).BeginInit();
            SuspendLayout();
            this.pictureBoxContacts.Location = new Point(19, 23);
            this.pictureBoxContacts.Name = "pictureBoxContacts";
            this.pictureBoxContacts.Size = new Size(39, 40);
            this.pictureBoxContacts.TabIndex = 10;
            this.pictureBoxContacts.TabStop = false;
            this.easyLine1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.easyLine1.Caption = "_LB_CONTACTS_SETTINGS";
            this.easyLine1.Location = new Point(3, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new Size(429, 15);
            this.easyLine1.TabIndex = 0;
            this.easyLine1.TitleLeftSpace = 0;
            this.labelContacts.AutoSize = true;
            this.labelContacts.Location = new Point(74, 23);
            this.labelContacts.Name = "labelContacts";
            this.labelContacts.Size = new Size(147, 13);
            this.labelContacts.TabIndex = 1;
            this.labelContacts.Text = "_LB_SELECT_PHONEBOOK";
            this.comboBoxLocalPhoneBooks.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxLocalPhoneBooks.FormattingEnabled = true;
            this.comboBoxLocalPhoneBooks.Location = new Point(77, 42);
            this.comboBoxLocalPhoneBooks.Name = "comboBoxLocalPhoneBooks";
            this.comboBoxLocalPhoneBooks.Size = new Size(194, 21);
            this.comboBoxLocalPhoneBooks.TabIndex = 2;
            this.comboBoxLocalPhoneBooks.SelectedIndexChanged += new EventHandler(this.OnPhoneBookSelectionChanged);
            this.radioButtonAskUser.AutoSize = true;
            this.radioButtonAskUser.Location = new Point(77, 144);
            this.radioButtonAskUser.Name = "radioButtonAskUser";
            this.radioButtonAskUser.Size = new Size(71, 17);
            this.radioButtonAskUser.TabIndex = 6;
            this.radioButtonAskUser.TabStop = true;
            this.radioButtonAskUser.Text = "_LB_ASK";
            this.radioButtonAskUser.UseVisualStyleBackColor = true;
            this.radioButtonAskUser.MouseUp += new MouseEventHandler(this.OnAskUserMouseUp);
            this.radioButtonAskUser.Click += new EventHandler(this.OnModeClick);
            this.radioButtonManual.AutoSize = true;
            this.radioButtonManual.Location = new Point(77, 167);
            this.radioButtonManual.Name = "radioButtonManual";
            this.radioButtonManual.Size = new Size(95, 17);
            this.radioButtonManual.TabIndex = 7;
            this.radioButtonManual.TabStop = true;
            this.radioButtonManual.Text = "_LB_MANUAL";
            this.radioButtonManual.UseVisualStyleBackColor = true;
            this.radioButtonManual.MouseUp += new MouseEventHandler(this.OnManualMouseUp);
            this.radioButtonManual.Click += new EventHandler(this.OnModeClick);
            this.labelUpdateMode.AutoSize = true;
            this.labelUpdateMode.Location = new Point(74, 98);
            this.labelUpdateMode.Name = "labelUpdateMode";
            this.labelUpdateMode.Size = new Size(161, 13);
            this.labelUpdateMode.TabIndex = 4;
            this.labelUpdateMode.Text = "_LB_SELECT_UPDATE_MODE";
            this.radioButtonAutomatic.AutoSize = true;
            this.radioButtonAutomatic.Location = new Point(77, 121);
            this.radioButtonAutomatic.Name = "radioButtonAutomatic";
            this.radioButtonAutomatic.Size = new Size(80, 17);
            this.radioButtonAutomatic.TabIndex = 5;
            this.radioButtonAutomatic.TabStop = true;
            this.radioButtonAutomatic.Text = "_LB_AUTO";
            this.radioButtonAutomatic.UseVisualStyleBackColor = true;
            this.radioButtonAutomatic.MouseUp += new MouseEventHandler(this.OnAutomaticMouseUp);
            this.radioButtonAutomatic.Click += new EventHandler(this.OnModeClick);
            this.pictureBoxSync.Location = new Point(19, 98);
            this.pictureBoxSync.Name = "pictureBoxSync";
            this.pictureBoxSync.Size = new Size(39, 40);
            this.pictureBoxSync.TabIndex = 14;
            this.pictureBoxSync.TabStop = false;
            this.easyLine2.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.easyLine2.Caption = "_LB_SYNCHRONIZATION_TITLE";
            this.easyLine2.Location = new Point(3, 77);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new Size(429, 15);
            this.easyLine2.TabIndex = 3;
            this.easyLine2.TitleLeftSpace = 0;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.radioButtonAskUser);
            base.Controls.Add(this.radioButtonManual);
            base.Controls.Add(this.labelUpdateMode);
            base.Controls.Add(this.radioButtonAutomatic);
            base.Controls.Add(this.pictureBoxSync);
            base.Controls.Add(this.easyLine2);
            base.Controls.Add(this.comboBoxLocalPhoneBooks);
            base.Controls.Add(this.labelContacts);
            base.Controls.Add(this.pictureBoxContacts);
            base.Controls.Add(this.easyLine1);
            base.Name = "Contacts";
            base.Size = new Size(434, 290);
            ((ISupportInitialize)this.pictureBoxContacts).EndInit();
            ((ISupportInitialize)this.pictureBoxSync).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
