using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Gallery;
using App.Localization;

namespace App.Logging
{
    /// <summary>
    /// Saves the message of the form.
    /// </summary>
    public delegate void SaveSmsHandler(SmsSendForm iForm);

    public partial class SmsSendForm
    {
        private SaveSmsHandler saveSmsFunction;
        private CommandTable commands;
        private RecipientBox recipientBox;
        private TextBox messageTextBox;
        private Label dateLabel;

        /// <summary>
        /// Makes the window's controls and takes the commands of its menu and tool bar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new MenuStrip();
            this.toolStrip = new ToolStrip();
            this.statusStrip = new StatusStrip();
            this.statusLabel1 = new ToolStripStatusLabel();
            this.statusLabel2 = new ToolStripStatusLabel();
            this.recipientsButton = new Button();
            this.recipientBox = new RecipientBox();
            this.dateCaptionLabel = new Label();
            this.dateLabel = new Label();
            this.messageCaptionLabel = new Label();
            this.messageTextBox = new TextBox();
            this.optionsPanel = new Panel();
            this.optionsLine = new global::ConnectionParameters.EasyLine();
            this.requireAckCheckBox = new CheckBox();
            this.sendToStorageCheckBox = new CheckBox();
            this.storageComboBox = new ComboBox();
            this.messageClassLabel = new Label();
            this.messageClassComboBox = new ComboBox();
            this.SuspendLayout();
            ToolStripMenuItem close = new ToolStripMenuItem("_LB_CLOSE");
            close.Name = "close";
            ToolStripMenuItem file = new ToolStripMenuItem("_LB_FILE");
            file.DropDownItems.Add(close);
            ToolStripMenuItem send = new ToolStripMenuItem("_LB_SEND");
            send.Name = "";
            ToolStripMenuItem save = new ToolStripMenuItem("_LB_SAVE");
            save.Name = "save";
            ToolStripMenuItem message = new ToolStripMenuItem("_LB_MESSAGE");
            message.DropDownItems.AddRange(new ToolStripItem[] { send, save });
            this.menuStrip.Items.AddRange(new ToolStripItem[] { file, message });
            file.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.OnToolStripItemClicked);
            message.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.OnToolStripItemClicked);
            this.CopyToolStripItems(this.toolStrip, new ToolStripItem[] { send, save });
            this.toolStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.OnToolStripItemClicked);
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel1, this.statusLabel2 });
            this.statusLabel1.Spring = true;
            this.recipientsButton.Location = new Point(12, 60);
            this.recipientsButton.Size = new Size(75, 23);
            this.recipientsButton.Text = "_LB_TO";
            this.recipientsButton.Click += new EventHandler(this.OnRecipientsButtonClick);
            this.recipientBox.Location = new Point(95, 61);
            this.recipientBox.Size = new Size(310, 20);
            this.recipientBox.TextChanged += new EventHandler(this.OnRecipientsChanged);
            this.dateCaptionLabel.Location = new Point(12, 90);
            this.dateCaptionLabel.Size = new Size(75, 20);
            this.dateCaptionLabel.Text = "_LB_DATE";
            this.dateLabel.Location = new Point(95, 90);
            this.dateLabel.Size = new Size(310, 20);
            this.messageCaptionLabel.Location = new Point(12, 115);
            this.messageCaptionLabel.Size = new Size(75, 18);
            this.messageCaptionLabel.Text = "_LB_MESSAGE";
            this.messageTextBox.Location = new Point(12, 133);
            this.messageTextBox.Multiline = true;
            this.messageTextBox.Name = "aec";
            this.messageTextBox.ScrollBars = ScrollBars.Vertical;
            this.messageTextBox.Size = new Size(393, 150);
            this.messageTextBox.TextChanged += new EventHandler(this.OnMessageChanged);
            this.optionsLine.Caption = "_LB_OPTIONS";
            this.optionsLine.Location = new Point(0, 0);
            this.optionsLine.Size = new Size(393, 15);
            this.requireAckCheckBox.Location = new Point(0, 20);
            this.requireAckCheckBox.Name = "requireAckCheckBox";
            this.requireAckCheckBox.Size = new Size(300, 20);
            this.requireAckCheckBox.Text = "_LB_REQUIRE_ACK";
            this.requireAckCheckBox.CheckedChanged += new EventHandler(this.OnOptionChanged);
            this.sendToStorageCheckBox.Location = new Point(0, 45);
            this.sendToStorageCheckBox.Name = "sendToStorageCheckBox";
            this.sendToStorageCheckBox.Size = new Size(190, 20);
            this.sendToStorageCheckBox.Text = "_LB_SEND_TO_STORAGE";
            this.sendToStorageCheckBox.CheckedChanged += new EventHandler(this.OnSendToStorageCheckedChanged);
            this.storageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.storageComboBox.Enabled = false;
            this.storageComboBox.Location = new Point(200, 44);
            this.storageComboBox.Name = "storageComboBox";
            this.storageComboBox.Size = new Size(190, 21);
            this.storageComboBox.SelectedIndexChanged += new EventHandler(this.OnOptionChanged);
            this.messageClassLabel.Location = new Point(0, 75);
            this.messageClassLabel.Name = "messageClassLabel";
            this.messageClassLabel.Size = new Size(190, 20);
            this.messageClassLabel.Text = "_LB_MESSAGE_CLASS";
            this.messageClassComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.messageClassComboBox.Items.AddRange(Enum.GetNames(typeof(global::ConnectionParameters.StorageLocation)));
            this.messageClassComboBox.Location = new Point(200, 72);
            this.messageClassComboBox.Name = "messageClassComboBox";
            this.messageClassComboBox.Size = new Size(190, 21);
            this.messageClassComboBox.SelectedIndexChanged += new EventHandler(this.OnOptionChanged);
            this.optionsPanel.Controls.AddRange(new Control[] { this.optionsLine, this.requireAckCheckBox, this.sendToStorageCheckBox, this.storageComboBox, this.messageClassLabel, this.messageClassComboBox });
            this.optionsPanel.Location = new Point(12, 290);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.Size = new Size(393, 100);
            this.ClientSize = new Size(417, 420);
            this.Controls.AddRange(new Control[] { this.recipientsButton, this.recipientBox, this.dateCaptionLabel, this.dateLabel, this.messageCaptionLabel, this.messageTextBox, this.optionsPanel, this.toolStrip, this.menuStrip, this.statusStrip });
            this.MainMenuStrip = this.menuStrip;
            this.Name = "SmsSendForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_LB_NEW_MESSAGE";
            this.ResumeLayout(false);
            this.PerformLayout();
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.commands = new CommandTable();
            this.commands.Add(this.toolStrip, this.menuStrip);
            this.commands.Updating += delegate { this.UpdateCommandState(); };
            // The layout the options go back to (RestoreOriginalLayout).
            this.originalSize = this.Size;
            this.originalBounds = new Dictionary<string, Rectangle>();
            foreach (Control control in new Control[] { this.messageTextBox, this.optionsPanel, this.requireAckCheckBox, this.sendToStorageCheckBox, this.storageComboBox, this.messageClassLabel, this.messageClassComboBox })
            {
                this.originalBounds[control.Name] = control.Bounds;
            }
        }
    }
}
