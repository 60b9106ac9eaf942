namespace App.Gallery
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using App.Logging;

    internal partial class SmsComposeForm
    {
        private CommandTable commands;
        private RecipientBox recipientBox;
        private TextBox messageTextBox;
        private Button recipientsButton;
        private Label recipientsLabel;

        /// <summary>
        /// The composer of a text message of iPhone: iMode is ModeNormal, ModeLocked (the message
        /// is only shown) or ModeDraft; iRecipients and iText start the message.
        /// </summary>
        public SmsComposeForm(PhoneForm iPhoneForm, global::App.CallLists.PhoneBase iPhone, int iMode, string iRecipients, string iText)
        {
            this.phoneForm = iPhoneForm;
            this.phone = iPhone;
            this.mode = iMode;
            this.InitializeComponent();
            this.recipientBox.Text = iRecipients ?? "";
            this.messageTextBox.Text = iText ?? "";
        }

        /// <summary>
        /// Takes the commands of the tool bar and the menu, then brings the window up to date.
        /// </summary>
        private void InitializeCommands()
        {
            this.commands = new CommandTable();
            this.commands.Add(this.toolStrip, this.menuStrip);
            this.commands.Updating += new EventHandler(this.OnCommandsUpdating);
            this.commands.Executing += new EventHandler<App.Dialogs.CommandEventArgs>(this.OnCommandExecuting);
            this.recipientBox.ReadOnly = this.messageTextBox.ReadOnly = this.mode == ModeLocked;
            this.UpdateControls();
        }

        /// <summary>
        /// The recipients changed.
        /// </summary>
        private void OnCommandsUpdating(object sender, EventArgs e)
        {
            if (this.commands != null)
            {
                this.UpdateControls();
            }
        }

        /// <summary>
        /// The numbers of iText ("number&lt;name&gt;;" each); oUnreadable is true when part of the
        /// text is no recipient.
        /// </summary>
        private string[] ParseRecipients(string iText, out bool oUnreadable)
        {
            string[] numbers = PhoneNumberParser.SplitNumbers(iText ?? "");
            oUnreadable = (iText ?? "").Trim().Length > 0 && (numbers == null || numbers.Length == 0);
            return numbers;
        }

        /// <summary>
        /// "" sends the message to the recipients, "save" keeps it as it is.
        /// </summary>
        private void OnCommandExecuting(object sender, App.Dialogs.CommandEventArgs e)
        {
            if (e.Command != "" || this.phone == null || this.phone.MsgMgr == null)
            {
                return;
            }
            bool unreadable;
            Connections.MessageEnvelope message = new Connections.MessageEnvelope();
            message.RecipientsText = this.recipientBox.Text;
            message.Msg.Recipients = this.ParseRecipients(this.recipientBox.Text, out unreadable);
            message.Msg.Text = this.messageTextBox.Text;
            try
            {
                this.phone.MsgMgr.SendSms(message);
                this.sent = true;
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                new AppError(ex).ShowDialog(this);
            }
        }

        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.toolStrip = new ToolStrip();
            this.statusStrip = new StatusStrip();
            this.statusLabel = new ToolStripStatusLabel();
            this.countLabel = new ToolStripStatusLabel();
            this.recipientsLabel = new Label();
            this.recipientBox = new RecipientBox();
            this.recipientsButton = new Button();
            this.messageTextBox = new TextBox();
            this.classLabel = new Label();
            this.classComboBox = new ComboBox();
            this.splitCheckBox = new CheckBox();
            this.splitAtLabel = new Label();
            this.splitAtUnitLabel = new Label();
            this.actionButton = new Button();
            this.SuspendLayout();
            ToolStripMenuItem send = new ToolStripMenuItem("_LB_SEND");
            send.Name = "";
            ToolStripMenuItem save = new ToolStripMenuItem("_LB_SAVE");
            save.Name = "save";
            ToolStripMenuItem message = new ToolStripMenuItem("_LB_MESSAGE");
            message.Name = "message";
            message.DropDownItems.AddRange(new ToolStripItem[] { send, save });
            this.menuStrip.Items.Add(message);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.OnToolStripItemClicked);
            message.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.OnToolStripItemClicked);
            this.AddToolStripButtons(this.toolStrip, new ToolStripItem[] { send, save });
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.OnToolStripItemClicked);
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel, this.countLabel });
            this.statusStrip.Name = "statusStrip";
            this.statusLabel.Spring = true;
            this.recipientsLabel.Location = new Point(12, 60);
            this.recipientsLabel.Size = new Size(60, 20);
            this.recipientsLabel.Text = "_LB_TO";
            this.recipientBox.Location = new Point(80, 58);
            this.recipientBox.Name = "eeb";
            this.recipientBox.Size = new Size(260, 20);
            this.recipientBox.TextChanged += new EventHandler(this.OnInputChanged);
            this.recipientsButton.Location = new Point(346, 56);
            this.recipientsButton.Size = new Size(30, 23);
            this.recipientsButton.Text = "...";
            this.recipientsButton.Click += new EventHandler(this.OnSelectRecipientsClick);
            this.messageTextBox.Location = new Point(12, 86);
            this.messageTextBox.Multiline = true;
            this.messageTextBox.Name = "edt";
            this.messageTextBox.ScrollBars = ScrollBars.Vertical;
            this.messageTextBox.Size = new Size(364, 150);
            this.messageTextBox.TextChanged += new EventHandler(this.OnContentChanged);
            this.classLabel.Location = new Point(12, 245);
            this.classLabel.Size = new Size(60, 20);
            this.classLabel.Text = "_LB_STORAGE";
            this.classComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.classComboBox.Items.AddRange(Enum.GetNames(typeof(global::ConnectionParameters.StorageLocation)));
            this.classComboBox.Location = new Point(80, 242);
            this.classComboBox.Size = new Size(120, 21);
            this.splitCheckBox.AutoSize = true;
            this.splitCheckBox.Location = new Point(210, 244);
            this.splitCheckBox.Text = "_LB_SPLIT_MESSAGE";
            this.splitAtLabel.Location = new Point(12, 270);
            this.splitAtLabel.AutoSize = true;
            this.splitAtUnitLabel.Location = new Point(120, 270);
            this.splitAtUnitLabel.AutoSize = true;
            this.actionButton.Location = new Point(301, 268);
            this.actionButton.Size = new Size(75, 23);
            this.actionButton.Text = "_LB_SEND";
            this.actionButton.Click += new EventHandler(this.OnCommandClick);
            this.ClientSize = new Size(388, 322);
            this.Controls.Add(this.recipientsLabel);
            this.Controls.Add(this.recipientBox);
            this.Controls.Add(this.recipientsButton);
            this.Controls.Add(this.messageTextBox);
            this.Controls.Add(this.classLabel);
            this.Controls.Add(this.classComboBox);
            this.Controls.Add(this.splitCheckBox);
            this.Controls.Add(this.splitAtLabel);
            this.Controls.Add(this.splitAtUnitLabel);
            this.Controls.Add(this.actionButton);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.statusStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "SmsComposeForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_LB_NEW_MESSAGE";
            this.Load += new EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
