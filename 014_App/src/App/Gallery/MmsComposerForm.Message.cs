using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.CallLists;
using App.Localization;
using App.Logging;
using Configuration;

namespace App.Gallery
{
  internal partial class MmsComposerForm
  {
    private RecipientBox primaryRecipientBox;
    private RecipientBox secondaryRecipientBox;
    private CommandTable commands;
    private IMailboxNode folder;
    private global::App.Printing.MessageStore store;
    private ToolStripButton sendButton;

    /// <summary>
    /// The composer of a message of iPhone: iMode 0 a new message, 1 a reply, 2 a forward or a
    /// draft of iFolder; iRecipients start as recipients.
    /// </summary>
    public MmsComposerForm(PhoneForm iPhoneForm, IMailboxNode iFolder, int iMode, Contact[] iRecipients, PhoneBase iPhone, global::App.Printing.MessageStore iStore, global::g.DeviceDriver iDriver, int iState)
    {
      phoneForm = iPhoneForm;
      folder = iFolder;
      mode = iMode;
      phone = iPhone;
      store = iStore;
      state = iState;
      driver = new global::PhoneDriver(iPhone);
      maxMessageSize = driver.MaxMessageSize;
      maxItemCount = 20;
      maxTextLength = iPhone != null && iPhone.MaxSMSChar > 0 ? iPhone.MaxSMSChar * 10 : 1600;
      maxFileNameLength = 40;
      canSend = iStore != null && iStore.CanSend;
      tempFolder = Path.Combine(Path.GetTempPath(), "MmsComposer");
      Directory.CreateDirectory(tempFolder);
      InitializeComponent();
      ControlLocalizer.Localize(Localizer2.Localizer, this);
      commands = new CommandTable();
      commands.Add(toolStrip);
      commands.Updating += new EventHandler(OnCommandsUpdating);
      commands.Executing += new EventHandler<App.Dialogs.CommandEventArgs>(OnCommandExecuting);
      VisibleItemCount = Math.Max(1, GetVisibleIconCount());
      if (iRecipients != null)
      {
        AddRecipients(new ArrayList(iRecipients));
      }
      UpdateCommandStates();
    }

    public void SetRecipients(string iRecipients)
    {
      primaryRecipientBox.Text = iRecipients ?? "";
    }

    public void SetSubject(string iSubject)
    {
      subjectTextBox.Text = iSubject ?? "";
    }

    public void SetText(string iText)
    {
      messageTextBox.Text = iText ?? "";
    }

    private void OnCommandsUpdating(object sender, EventArgs e)
    {
      UpdateCommandStates();
    }

    private void OnCommandExecuting(object sender, App.Dialogs.CommandEventArgs e)
    {
      switch (e.Command)
      {
        case "":
          Send();
          break;
        case "save":
          modified = false;
          UpdateCommandStates();
          break;
        case "previewmms":
          previewPictureBox.Invalidate();
          break;
      }
    }

    /// <summary>
    /// Sends the message to the recipients typed: as a text message without files, as a
    /// multimedia message with them.
    /// </summary>
    private void Send()
    {
      string[] numbers = PhoneNumberParser.SplitNumbers(primaryRecipientBox.Text + (secondaryRecipientBox.Text.Length > 0 ? ";" + secondaryRecipientBox.Text : ""));
      if (numbers == null || numbers.Length == 0 || store == null)
      {
        statusLabel.Text = Translate("MG_NO_RECIPIENT");
        return;
      }
      Connections.MessageEnvelope message = new Connections.MessageEnvelope();
      message.RecipientsText = primaryRecipientBox.Text;
      message.Msg.Recipients = numbers;
      message.Msg.Subject = subjectTextBox.Text;
      message.Msg.Text = messageTextBox.Text;
      Cursor = Cursors.WaitCursor;
      try
      {
        if (items.Count > 0)
        {
          // The files chosen go with the message, which is then a multimedia one.
          message.Msg.Message.Type = global::App.Core.SmsMessage.MessageType.MMS;
          foreach (MediaFileItem item in items)
          {
            message.Msg.Message.AddEnclosureFile(item.FullFileName);
          }
          store.SendMms(message);
        }
        else
        {
          store.SendSms(message);
        }
        sent = true;
        global::App.Obex2.UserStatistics2.Instance.Increment(Quasato.UserStatistics.CountersEnum.SendSms.ToString());
        DialogResult = DialogResult.OK;
        Close();
      }
      catch (Exception ex)
      {
        new App.Logging.AppError(ex).ShowDialog(this);
      }
      finally
      {
        Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Removes the selected files.
    /// </summary>
    private void OnDeleteClick(object sender, EventArgs e)
    {
      DeleteSelectedFiles();
    }

    /// <summary>
    /// Adds iCount files of iFiles to the message (iType 1 pictures, 2 sounds); the files that do
    /// not fit are left out with a message.
    /// </summary>
    private void AddFiles(int iCount, string[] iFiles, int iType)
    {
      for (int i = 0; i < iCount && i < iFiles.Length; i++)
      {
        string file = iFiles[i];
        global::PhoneDriver.ValidationResult result = driver.Validate(file);
        if (result.Fits == 0 || items.Count >= maxItemCount)
        {
          statusLabel.Text = string.Format(Translate("MG_FILE_NOT_SUPPORTED_0"), Path.GetFileName(file));
          continue;
        }
        string name = Path.GetFileName(file);
        if (ContainsFile(name, true))
        {
          name = GetUniqueFileName(file, maxFileNameLength);
          if (name.Length == 0)
          {
            continue;
          }
        }
        string copy = Path.Combine(tempFolder, name);
        File.Copy(file, copy, true);
        MediaFileItem item = new MediaFileItem(name);
        item.FileName = name;
        item.FullFileName = copy;
        item.Size = (int)new FileInfo(copy).Length;
        items.Add(item);
      }
      if (items.Count > VisibleItemCount || NeedsScrollBar())
      {
        scrollBar.Maximum = items.Count - 1;
        scrollBar.Show();
      }
      RefreshListView();
      modified = true;
      UpdateCommandStates();
    }

    /// <summary>
    /// The thumbnails of the files shown, one per file.
    /// </summary>
    private void UpdateThumbnails()
    {
      foreach (Image image in imageList.Images)
      {
        image.Dispose();
      }
      imageList.Images.Clear();
      for (int i = topIndex; i < items.Count; i++)
      {
        MediaFileItem item = (MediaFileItem)items[i];
        Image thumb = null;
        try
        {
          using (Image source = Image.FromFile(item.FullFileName))
          {
            thumb = new Bitmap(source, imageList.ImageSize);
          }
        }
        catch (Exception)
        {
          thumb = new Bitmap(imageList.ImageSize.Width, imageList.ImageSize.Height);
        }
        imageList.Images.Add(thumb);
        item.ImageIndex = imageList.Images.Count - 1;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.toolStrip = new ToolStrip();
      this.sendButton = new ToolStripButton();
      this.recipientsLabel = new Label();
      this.primaryRecipientBox = new RecipientBox();
      this.pickRecipientsButton = new Button();
      this.secondaryRecipientsLabel = new Label();
      this.secondaryRecipientBox = new RecipientBox();
      this.pickSecondaryRecipientsButton = new Button();
      this.subjectLabel = new Label();
      this.subjectTextBox = new TextBox();
      this.messageLabel = new Label();
      this.messageTextBox = new TextBox();
      this.listViewFiles = new ListView();
      this.imageList = new ImageList(this.components);
      this.scrollBar = new HScrollBar();
      this.addFilesButton = new Button();
      this.moveUpButton = new Button();
      this.moveDownButton = new Button();
      this.deleteButton = new Button();
      this.previewPictureBox = new PictureBox();
      this.statusStrip = new StatusStrip();
      this.statusLabel = new ToolStripStatusLabel();
      this.sizeLabel = new ToolStripStatusLabel();
      this.toolTip = new ToolTip(this.components);
      this.SuspendLayout();
      // 
      // sendButton
      // 
      this.sendButton.Name = "";
      this.sendButton.Text = "_LB_SEND";
      // 
      // toolStrip
      // 
      this.toolStrip.Items.AddRange(new ToolStripItem[] { this.sendButton });
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.OnToolStripItemClicked);
      // 
      // recipients
      // 
      this.recipientsLabel.Location = new Point(8, 34);
      this.recipientsLabel.Size = new Size(80, 18);
      this.recipientsLabel.Text = "_LB_TO";
      this.primaryRecipientBox.Location = new Point(90, 32);
      this.primaryRecipientBox.Name = "ecr";
      this.primaryRecipientBox.Size = new Size(300, 20);
      this.primaryRecipientBox.TextChanged += new EventHandler(this.OnContentChanged);
      this.pickRecipientsButton.Location = new Point(396, 30);
      this.pickRecipientsButton.Size = new Size(30, 23);
      this.pickRecipientsButton.Text = "...";
      this.pickRecipientsButton.Click += new EventHandler(this.OnPickPrimaryRecipientsClick);
      this.secondaryRecipientsLabel.Location = new Point(8, 60);
      this.secondaryRecipientsLabel.Size = new Size(80, 18);
      this.secondaryRecipientsLabel.Text = "_LB_CC";
      this.secondaryRecipientBox.Location = new Point(90, 58);
      this.secondaryRecipientBox.Name = "ecs";
      this.secondaryRecipientBox.Size = new Size(300, 20);
      this.secondaryRecipientBox.TextChanged += new EventHandler(this.OnContentChanged);
      this.pickSecondaryRecipientsButton.Location = new Point(396, 56);
      this.pickSecondaryRecipientsButton.Size = new Size(30, 23);
      this.pickSecondaryRecipientsButton.Text = "...";
      this.pickSecondaryRecipientsButton.Click += new EventHandler(this.OnPickSecondaryRecipientsClick);
      // 
      // subject and text
      // 
      this.subjectLabel.Location = new Point(8, 86);
      this.subjectLabel.Size = new Size(80, 18);
      this.subjectLabel.Text = "_LB_SUBJECT";
      this.subjectTextBox.Location = new Point(90, 84);
      this.subjectTextBox.Name = "subjectTextBox";
      this.subjectTextBox.Size = new Size(336, 20);
      this.subjectTextBox.TextChanged += new EventHandler(this.OnContentChanged);
      this.messageLabel.Location = new Point(8, 112);
      this.messageLabel.Size = new Size(80, 18);
      this.messageLabel.Text = "_LB_MESSAGE";
      this.messageTextBox.Location = new Point(90, 110);
      this.messageTextBox.Multiline = true;
      this.messageTextBox.Name = "messageTextBox";
      this.messageTextBox.ScrollBars = ScrollBars.Vertical;
      this.messageTextBox.Size = new Size(336, 90);
      this.messageTextBox.TextChanged += new EventHandler(this.OnMessageTextChanged);
      // 
      // files
      // 
      this.imageList.ColorDepth = ColorDepth.Depth32Bit;
      this.imageList.ImageSize = new Size(48, 48);
      this.listViewFiles.AllowDrop = true;
      this.listViewFiles.LargeImageList = this.imageList;
      this.listViewFiles.Location = new Point(8, 206);
      this.listViewFiles.Name = "listViewFiles";
      this.listViewFiles.Size = new Size(340, 80);
      this.listViewFiles.View = View.LargeIcon;
      this.listViewFiles.KeyDown += new KeyEventHandler(this.OnFilesKeyDown);
      this.listViewFiles.SelectedIndexChanged += new EventHandler(this.OnRefreshPreview);
      this.listViewFiles.DragDrop += new DragEventHandler(this.OnFilesDragDrop);
      this.listViewFiles.DragEnter += new DragEventHandler(this.OnFilesDragEnter);
      this.scrollBar.Location = new Point(8, 288);
      this.scrollBar.Size = new Size(340, 16);
      this.scrollBar.Visible = false;
      this.scrollBar.Scroll += new ScrollEventHandler(this.OnScrollBarScroll);
      this.addFilesButton.Location = new Point(354, 206);
      this.addFilesButton.Size = new Size(72, 23);
      this.addFilesButton.Text = "_LB_ADD";
      this.addFilesButton.Click += new EventHandler(this.OnAddFilesClick);
      this.moveUpButton.Location = new Point(354, 232);
      this.moveUpButton.Size = new Size(72, 23);
      this.moveUpButton.Text = "<";
      this.moveUpButton.Click += new EventHandler(this.OnMoveItemUpClick);
      this.moveDownButton.Location = new Point(354, 258);
      this.moveDownButton.Size = new Size(72, 23);
      this.moveDownButton.Text = ">";
      this.moveDownButton.Click += new EventHandler(this.OnMoveItemDownClick);
      this.deleteButton.Location = new Point(354, 284);
      this.deleteButton.Size = new Size(72, 23);
      this.deleteButton.Text = "_LB_DELETE";
      this.deleteButton.Click += new EventHandler(this.OnDeleteClick);
      this.previewPictureBox.Location = new Point(8, 310);
      this.previewPictureBox.Size = new Size(96, 72);
      this.previewPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel, this.sizeLabel });
      this.statusStrip.Name = "statusStrip";
      this.statusLabel.Spring = true;
      // 
      // MmsComposerForm
      // 
      this.ClientSize = new Size(436, 414);
      this.Controls.AddRange(new Control[] { this.recipientsLabel, this.primaryRecipientBox, this.pickRecipientsButton, this.secondaryRecipientsLabel, this.secondaryRecipientBox, this.pickSecondaryRecipientsButton, this.subjectLabel, this.subjectTextBox, this.messageLabel, this.messageTextBox, this.listViewFiles, this.scrollBar, this.addFilesButton, this.moveUpButton, this.moveDownButton, this.deleteButton, this.previewPictureBox, this.statusStrip, this.toolStrip });
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.Name = "MmsComposerForm";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "_LB_NEW_MESSAGE";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }

  /// <summary>
  /// The recipients of a message as typed: "number&lt;name&gt;;" each.
  /// </summary>
  internal class RecipientBox : TextBox
  {
    /// <summary>
    /// How many recipients are typed.
    /// </summary>
    public int GetRecipientCount()
    {
      string[] numbers = PhoneNumberParser.SplitNumbers(Text);
      return numbers != null ? numbers.Length : 0;
    }

    /// <summary>
    /// Adds the recipient iNumber, named iName.
    /// </summary>
    public void AddRecipient(string iName, string iNumber)
    {
      string text = Text;
      if (text.Length > 0 && !text.EndsWith(";"))
      {
        text += ";";
      }
      if (string.IsNullOrEmpty(iName))
      {
        Text = text + iNumber + ";";
      }
      else
      {
        Text = text + iNumber + "<" + iName + ">;";
      }
    }
  }
}

namespace App.Gallery
{
  /// <summary>
  /// The settings of the message composer.
  /// </summary>
  internal class ComposerSettings
  {
  }
}
