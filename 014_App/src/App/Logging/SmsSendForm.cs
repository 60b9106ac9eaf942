/*
 * Implements a Windows Forms dialog for composing, editing or viewing one SMS and choosing its
 * recipients and delivery options. Callers set the public properties (phone, recipients, message,
 * support flags, storages) and read back the results. Recipient text is kept as "number<name>;"
 * entries, and when it holds no such pair the current phone's phone books resolve the names.
 * Layout adapts to the phone: option rows it does not support are hidden and their space goes to
 * the message box. The private methods for hiding and restoring options all move and resize the
 * same controls and the form height, so their order matters. Every edit marks the form modified
 * and refreshes which commands are enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Gallery;
using ConnectionParameters;
using App.Common;
using System.Text.RegularExpressions;

namespace App.Logging
{
    public partial class SmsSendForm : Form
    {
        /// <summary>
        /// Whether the message is being created, edited or only viewed. View disables the send and
        /// save commands and stops recipient changes from toggling the options.
        /// </summary>
        public enum FormMode
        {
            New = 0,
            Edit = 1,
            View = 2
        }

        public enum SaveTarget
        {
            Store = 0,
            Send = 1
        }

        public enum SmsDirection
        {
            Delivered = 0,
            Submitted = 1
        }
        /// <summary>
        /// Current form mode, returned unchanged by the Mode property.
        /// </summary>
        private SmsSendForm.FormMode mode;
        private SmsSendForm.SmsDirection messageDirection;
        private int maxMsgChars;
        private int validityPeriod;

        /// <summary>
        /// Длительность существования сообщения
        /// </summary>
        public int ValidityPeriod
        {
            get { return validityPeriod; }
            set { validityPeriod = value; }
        }

        private bool supportAck;

        /// <summary>
        /// Можно ли отправлять сообщения с запросом подтверждения о доставке для текущего телефона
        /// </summary>
        public bool SupportAck
        {
            get { return supportAck; }
            set { supportAck = value; }
        }

        private bool supportStoreAndSend;

        /// <summary>
        /// Поддерживает ли текущий телефон запись сообщений в сотовую память
        /// </summary>
        public bool SupportStoreAndSend
        {
            get { return supportStoreAndSend; }
            set { supportStoreAndSend = value; }
        }

        private bool supportMessageClass;

        /// <summary>
        /// Если true - отправляемое сообщение является стандартным и поддерживает отсылку классов
        /// </summary>
        public bool SupportMessageClass
        {
            get { return supportMessageClass; }
            set { supportMessageClass = value; }
        }

        /// <summary>
        /// Set by every change handler and required, along with a recipient, for the "save" command
        /// to be enabled.
        /// </summary>
        private bool isModified;
        /// <summary>
        /// Set from the recipient count picked in the dialog: true when more than one recipient was
        /// chosen.
        /// </summary>
        private bool multipleRecipients;
        private App.CallLists.PhoneBase currentPhone;

        /// <summary>
        /// Телефон, с которого производится отправка
        /// </summary>
        public App.CallLists.PhoneBase CurrentPhone
        {
            get { return currentPhone; }
            set { currentPhone = value; }
        }

        public string Message
        {
            get { return messageTextBox.Text; }
            set { messageTextBox.Text = value; }
        }

        /// <summary>
        /// DateTime.MinValue means "no date" and leaves the label as it is. Any other value is
        /// shown in local time.
        /// </summary>
        public DateTime DateTime
        {
            set
            {
                if (value != DateTime.MinValue)
                    dateLabel.Text = value.ToLocalTime().ToString();
            }
        }

        /// <summary>
        /// Writes the same box as Recipients, so a received message's sender shows where recipients
        /// would, with names resolved.
        /// </summary>
        public string Sender
        {
            set
            {
                recipientBox.Text = value;
                ResolveRecipientNames();
            }
        }

        public string Recipients
        {
            get { return recipientBox.Text; }
            set
            {
                recipientBox.Text = value;
                ResolveRecipientNames();
            }
        }

        public bool RequireAck
        {
            get { return requireAckCheckBox.Checked; }
            set { requireAckCheckBox.Checked = value; }
        }

        /// <summary>
        /// The combo box index is cast directly to StorageLocation, so the item order must match
        /// the enum values.
        /// </summary>
        public StorageLocation MessageClass
        {
            get { return (StorageLocation)messageClassComboBox.SelectedIndex; }
            set { messageClassComboBox.SelectedIndex = (int)value; }
        }

        public SmsSendForm.FormMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public SmsSendForm.SmsDirection MessageDirection
        {
            get { return messageDirection; }
            set { messageDirection = value; }
        }

        private int teId;
        private int currentPhoneBook;
        private bool send;

        public bool Send
        {
            get { return send; }
        }

        private bool saved;

        public bool Saved
        {
            get { return saved; }
        }

        public bool SendToStorage
        {
            get { return sendToStorageCheckBox.Checked; }
            set { sendToStorageCheckBox.Checked = value; }
        }

        public int TeId
        {
            get { return teId; }
            set { teId = value; }
        }

        public int MaxMsgChars
        {
            get { return maxMsgChars; }
            set { maxMsgChars = value; }
        }

        /// <summary>
        /// Combo box entry for one storage. The Storages setter finds entries by comparing
        /// Memory.GetName() with the given names.
        /// </summary>
        private sealed class StorageItem
        {
            private n.MessageStorage memory;
            public n.MessageStorage Memory
            {
                get { return memory; }
            }
            public StorageItem(n.MessageStorage memory)
            { this.memory = memory; }
        }

        /// <summary>
        /// False turns off storage preselection in the Storages setter and the recipient-count
        /// option switching in OnRecipientsButtonClick.
        /// </summary>
        public enum StorageFilter
        {
            All = 0,
            Short = 1,
            False = 2
        }
        private SmsSendForm.StorageFilter storageFilter;
        private IDictionary<string, Rectangle> originalBounds;
        private Size originalSize;
        private string[] storages;
        private IContainer components;
        private ToolStrip toolStrip;
        private MenuStrip menuStrip;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel1;
        private ToolStripStatusLabel statusLabel2;
        private Button recipientsButton;
        private Label dateCaptionLabel;
        private Label messageCaptionLabel;
        private Panel optionsPanel;
        private EasyLine optionsLine;
        private ComboBox storageComboBox;
        private CheckBox requireAckCheckBox;
        private CheckBox sendToStorageCheckBox;
        private Label messageClassLabel;
        private ComboBox messageClassComboBox;
        /// <summary>
        /// With one name, the first combo entry with that name is selected. With several names,
        /// every entry is checked against every name, so the selection ends on the last matching
        /// entry in combo order. A null array or the False filter only stores the value.
        /// </summary>
        public string[] Storages
        {
            get { return storages; }
            set
            {
                storages = value;
                if (storages != null && storageFilter != SmsSendForm.StorageFilter.False)
                    if (value.Length == 1)
                    {
                        foreach (SmsSendForm.StorageItem item in storageComboBox.Items)
                            if (item.Memory.GetName() == value[0])
                            {
                                storageComboBox.SelectedItem = item;
                                break;
                            }
                    }
                    else
                        foreach (SmsSendForm.StorageItem item in storageComboBox.Items)
                            foreach (String s in value)
                                if (item.Memory.GetName() == s)
                                {
                                    storageComboBox.SelectedItem = item;
                                    break;
                                }
            }
        }

        public SaveSmsHandler SaveSMSFunction
        {
            set { saveSmsFunction = value; }
            get { return saveSmsFunction; }
        }

        public SmsSendForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Queries the dashboard again on each access, and the returned open flag is ignored.
        /// </summary>
        private PluginHandler PhoneBooksManager
        {
            get
            {
                bool isTEOpen;
                return AppHost.Dashboard.GetPhoneBooks(CurrentPhone, out isTEOpen);
            }
        }

        /// <summary>
        /// Text already holding at least one "number&lt;name&gt;" pair, such as
        /// "+7123&lt;Ann&gt;;", is kept as is. Plain text such as "+7123;" is given to the phone
        /// books to resolve.
        /// </summary>
        private void ResolveRecipientNames()
        {
            var regex = new Regex(@"(?<num>\+?\d+)\<(?<name>[^\>]*)\>");
            var matches = regex.Matches(recipientBox.Text);
            if (matches.Count == 0)
            {
                recipientBox.Text = PhoneBooksManager.ResolveNames(recipientBox.Text);
                return;
            }

            foreach (Match m in matches)
            {
                if (!m.Success)
                {
                    recipientBox.Text = PhoneBooksManager.ResolveNames(recipientBox.Text);
                    break;
                }
            }
        }

        /// <summary>
        /// Упрощенный режим - когда только тело сообщения и номер для отправки
        /// </summary>
        private void SetSimpleMode()
        {
            dateCaptionLabel.Visible = false;
            dateLabel.Visible = false;

            // The vertical gap between the hidden date caption and the message caption is taken
            // back by moving the message up. The box grows by the same amount, so its bottom edge
            // stays where it was.
            var deltaTop = messageCaptionLabel.Top - dateCaptionLabel.Top;
            messageCaptionLabel.Top -= deltaTop;
            messageTextBox.Top -= deltaTop;
            messageTextBox.Size = new Size(messageTextBox.Size.Width, messageTextBox.Size.Height + deltaTop);
        }

        /// <summary>
        /// ctrlTop adds up the vertical space freed by each hidden row, top to bottom. If all three
        /// options are unsupported, the whole panel is hidden instead.
        /// </summary>
        private void HideUnsupportedOptions()
        {
            if (!supportMessageClass && !supportStoreAndSend && !supportAck)
            {
                HideOptionsPanel();
                return;
            }

            int ctrlTop = 0;
            int ctrlTopOld = 0;
            if (!supportAck)
            {
                requireAckCheckBox.Visible = false;
                ctrlTop += sendToStorageCheckBox.Top - requireAckCheckBox.Top;
            }

            // ctrlTopOld is taken before the store-and-send block, so its controls move up only by
            // the space freed above them and not by their own height.
            ctrlTopOld = ctrlTop;
            if (!supportStoreAndSend)
            {
                storageComboBox.Visible = false;
                sendToStorageCheckBox.Visible = false;
                sendToStorageCheckBox.Checked = false;
                ctrlTop += messageClassComboBox.Top - storageComboBox.Top;
            }

            sendToStorageCheckBox.Top -= ctrlTopOld;
            storageComboBox.Top -= ctrlTopOld;

            ctrlTopOld = ctrlTop;
            if (!supportMessageClass)
            {
                messageClassLabel.Visible = false;
                messageClassComboBox.Visible = false;
                // Hiding the last row frees everything from its top to the panel bottom.
                ctrlTop += optionsPanel.Height - messageClassComboBox.Top;
            }

            messageClassComboBox.Top -= ctrlTopOld;
            messageClassLabel.Top -= ctrlTopOld;

            var avaliableMessageHeight = messageTextBox.Size.Height;
            var statusStripTop = statusStrip.Top;
            // The message box may grow by ctrlTop but must end 5 pixels above the status strip.
            // For example, with top 50, height 200, ctrlTop 30 and strip top 260, 280 > 260, so
            // the base height becomes 260 - 85 = 175 and the final height 205, which ends at 255.
            if (messageTextBox.Top + messageTextBox.Size.Height + ctrlTop > statusStripTop)
            {
                avaliableMessageHeight = statusStripTop - (messageTextBox.Top + ctrlTop + 5);
            }
            messageTextBox.Size = new Size(messageTextBox.Size.Width, avaliableMessageHeight + ctrlTop);
            // The panel gives up ctrlTop at its top edge and keeps its bottom edge, and the form
            // shrinks by the same amount.
            optionsPanel.Size = new Size(optionsPanel.Size.Width, optionsPanel.Size.Height - ctrlTop);
            optionsPanel.Top += ctrlTop;
            Size = new Size(Size.Width, Size.Height - ctrlTop);
        }

        /// <summary>
        /// Restoring the saved layout before hiding again is needed because HideUnsupportedOptions
        /// only shifts controls from where they are. Called twice on the shifted layout, it would
        /// shift them twice.
        /// </summary>
        private void ShowAllOptions()
        {
            RestoreOriginalLayout();
        }

        private void HideOptionsPanel()
        {
            // The Visible check keeps a repeated call from growing the message box and shrinking
            // the form a second time.
            if (optionsPanel.Visible)
            {
                optionsPanel.Visible = false;
                messageTextBox.Size = new Size(messageTextBox.Size.Width, messageTextBox.Size.Height + optionsPanel.Height);
                Size = new Size(Size.Width, Size.Height - optionsPanel.Height);
            }
        }

        /// <summary>
        /// Resets the form size and every recorded control's bounds and makes those controls
        /// visible again, then hides what is still unsupported. Layout stays suspended so the
        /// intermediate moves are not drawn. A key is looked up in the options panel first, then
        /// among the form's own controls.
        /// </summary>
        private void RestoreOriginalLayout()
        {
            SuspendLayout();
            Size = originalSize;
            Control control;
            foreach (string key in originalBounds.Keys)
            {
                control = null;

                if (optionsPanel.Controls.ContainsKey(key))
                {
                    control = optionsPanel.Controls.Find(key, false)[0];
                    control.Location = originalBounds[key].Location;
                    control.Size = originalBounds[key].Size;
                }
                else if (Controls.ContainsKey(key))
                {
                    control = Controls.Find(key, false)[0];
                    control.Location = originalBounds[key].Location;
                    control.Size = originalBounds[key].Size;
                }

                control.Visible = true;
            }
            HideUnsupportedOptions();
            ResumeLayout();
        }

        /// <summary>
        /// The "" command needs a mode other than View and at least one recipient. "save" also
        /// needs an unsaved change.
        /// </summary>
        private void UpdateCommandState()
        {
            if (commands != null)
            {
                commands.Get("").SetEnabled(Mode != SmsSendForm.FormMode.View && recipientBox.GetRecipientCount() > 0);
                commands.Get("save").SetEnabled(Mode != SmsSendForm.FormMode.View && recipientBox.GetRecipientCount() > 0 && isModified);
            }

            if (menuStrip.Items.Count > 0)
            {
                // Assumes the second top-level menu item is a ToolStripMenuItem. Its entries are
                // enabled when there is any recipient or any message text.
                var tmenu = (ToolStripMenuItem)menuStrip.Items[1];
                var flag = recipientBox.GetRecipientCount() > 0 || messageTextBox.TextLength > 0;
                foreach (ToolStripItem tmsg in tmenu.DropDownItems)
                    tmsg.Enabled = flag;
            }
        }

        /// <summary>
        /// Only text, image and name are copied, with no click handlers. Clicks reach commands
        /// through OnToolStripItemClicked, which runs the command named like the button, so the
        /// name must be kept.
        /// </summary>
        private void CopyToolStripItems(ToolStrip iToolStrip, ToolStripItem[] iItems)
        {
            foreach (ToolStripItem item in iItems)
            {
                var t = new ToolStripButton(item.Text, item.Image);
                t.Name = item.Name;
                iToolStrip.Items.Add(t);
            }
        }

        private string Translate(string iId)
        {
            return Localizer2.Localizer.Translate(iId);
        }

        private void OnToolStripItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            commands.Execute(e.ClickedItem.Name);
        }

        private void OnCommandButtonClick(object sender, EventArgs e)
        {
            commands.UpdateAll();
        }

        private void OnRecipientsButtonClick(object sender, EventArgs e)
        {
            var phoneBooksManager = PhoneBooksManager;
            // The wait cursor and mouse capture cover only the dialog's construction, which loads
            // the phone books.
            Cursor = Cursors.WaitCursor;
            Capture = true;
            var dialog = new RecipientPickerDialog(phoneBooksManager, currentPhoneBook, false, false, recipientBox.Text);
            Cursor = Cursors.Default;
            Capture = false;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                ListView recipients = null;
                currentPhoneBook = dialog.CurrentPhoneBook;
                recipients = dialog.ListViewRecipients;

                if (recipients != null)
                {
                    var num = recipients.Items.Count;
                    if (num > 0)
                    {
                        var s = "";
                        for (var index = 0; index < num; ++index)
                        {
                            // Sub-item 0 is the contact name and 1 the number. Spaces are removed
                            // from the number, so "Ann" with "+7 123" becomes "+7123<Ann>;", and a
                            // contact without a name becomes "+7123;".
                            var text1 = recipients.Items[index].SubItems[0].Text;
                            var text2 = recipients.Items[index].SubItems[1].Text;
                            text2 = text2.Replace(" ", "");
                            if (text1 != null && text1.Length > 0)
                                s += text2 + "<" + text1 + ">;";
                            else
                                s = s + text2 + ";";
                        }
                        // Set on the box directly, not through Recipients, so name resolution does
                        // not run. The entries already carry their names.
                        recipientBox.Text = s;
                        if (storageFilter != SmsSendForm.StorageFilter.False && mode != SmsSendForm.FormMode.View)
                        {
                            // Storing in the phone's memory is turned off when there are several
                            // recipients and turned back on for one. ShowAllOptions then rebuilds
                            // the layout from its saved bounds.
                            if (num > 1)
                            {
                                multipleRecipients = true;
                                supportStoreAndSend = false;
                                HideUnsupportedOptions();
                            }
                            else
                            {
                                multipleRecipients = false;
                                supportStoreAndSend = true;
                                ShowAllOptions();
                            }
                        }
                    }
                }
            }

            // The dialog is disposed whether it was confirmed or cancelled.
            dialog.Dispose();
        }

        private void OnSendToStorageCheckedChanged(object sender, EventArgs e)
        {
            isModified = true;
            // The storage choice can be used only while saving to storage is checked.
            storageComboBox.Enabled = sendToStorageCheckBox.Checked;
            UpdateCommandState();
        }

        private void OnRecipientsChanged(object sender, EventArgs e)
        {
            isModified = true;
            UpdateCommandState();
        }

        private void OnMessageChanged(object sender, EventArgs e)
        {
            isModified = true;
            UpdateCommandState();
        }

        private void OnOptionChanged(object sender, EventArgs e)
        {
            isModified = true;
            UpdateCommandState();
        }

        /// <summary>
        /// Designer-generated components are disposed only on an explicit dispose, not during
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
