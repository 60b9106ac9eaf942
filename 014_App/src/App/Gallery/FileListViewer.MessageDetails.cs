using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.CallLists;
using Configuration;

namespace App.Gallery
{
  public partial class FileListViewer
  {
    private Label senderLabel;
    private Label recipientsLabel;
    private Label dateLabel;

    /// <summary>
    /// Shows the message iMessage of iFolder: sender, recipients, date and subject, its text and
    /// its attachments (written to temporary files, which a double click opens). False when the
    /// message cannot be read from the store.
    /// </summary>
    public bool ShowMessage(IMailboxNode iFolder, StoredMessage iMessage, bool iIsDraft, PhoneBase iPhone, TreeView iTree)
    {
      this.ClearViewer();
      this.connectedPhone = iPhone;
      global::App.CallHistory.IDeviceMessage message = iFolder.GetMessage(iMessage.MessageId);
      if (message == null || message.Msg == null)
      {
        return false;
      }
      global::App.Sims.MessageContent content = message.Msg;
      this.firstText = iMessage.Sender;
      this.secondText = iMessage.Recipients;
      this.senderLabel.Text = iIsDraft ? "" : this.firstText;
      this.recipientsLabel.Text = this.secondText;
      this.dateLabel.Text = string.Format("{0}  {1}", iMessage.Date == DateTime.MinValue ? "" : iMessage.Date.ToString(), content.Subject);
      this.infoLabel6.Text = content.GetBody();
      this.fileListView.Visible = false;
      foreach (string name in content.GetAttachmentNames())
      {
        byte[] data = content.GetAttachment(name);
        if (data == null)
        {
          continue;
        }
        string path = Path.Combine(Path.GetTempPath(), Path.GetFileName(name));
        File.WriteAllBytes(path, data);
        this.tempFiles.Add(path);
        Icon icon = Icon.ExtractAssociatedIcon(path);
        this.fileImageList.Images.Add(icon != null ? icon.ToBitmap() : new Bitmap(16, 16));
        ListViewItem item = new ListViewItem(Path.GetFileName(name), this.fileImageList.Images.Count - 1);
        item.Tag = path;
        this.fileListView.Items.Add(item);
      }
      this.itemCount = this.fileListView.Items.Count;
      this.fileListView.Visible = this.itemCount > 0;
      return true;
    }

    /// <summary>
    /// Empties the viewer.
    /// </summary>
    private void ClearViewer()
    {
      if (this.IsDisposed || this.fileListView == null)
      {
        return;
      }
      this.ClearFileList();
      this.senderLabel.Text = "";
      this.recipientsLabel.Text = "";
      this.dateLabel.Text = "";
      this.infoLabel6.Text = "";
      this.itemCount = 0;
    }

    private void OnAttachmentDoubleClick(object sender, EventArgs e)
    {
      if (this.fileListView.SelectedItems.Count == 1)
      {
        try
        {
          System.Diagnostics.Process.Start((string)this.fileListView.SelectedItems[0].Tag);
        }
        catch (Exception)
        {
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The designer part of the viewer.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.infoLabel1 = new Label();
      this.infoLabel2 = new Label();
      this.senderLabel = new Label();
      this.recipientsLabel = new Label();
      this.dateLabel = new Label();
      this.infoLabel6 = new Label();
      this.fileListView = new ListView();
      this.fileImageList = new ImageList(this.components);
      this.SuspendLayout();
      // 
      // f_From
      // 
      this.infoLabel1.AutoSize = true;
      this.infoLabel1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
      this.infoLabel1.Location = new Point(8, 8);
      this.infoLabel1.Name = "f_From";
      this.infoLabel1.Text = "_LB_FROM";
      // 
      // f_To
      // 
      this.infoLabel2.AutoSize = true;
      this.infoLabel2.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
      this.infoLabel2.Location = new Point(8, 28);
      this.infoLabel2.Name = "f_To";
      this.infoLabel2.Text = "_LB_TO";
      // 
      // f_Sender
      // 
      this.senderLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.senderLabel.Location = new Point(90, 8);
      this.senderLabel.Name = "f_Sender";
      this.senderLabel.Size = new Size(300, 18);
      // 
      // f_Recipients
      // 
      this.recipientsLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.recipientsLabel.Location = new Point(90, 28);
      this.recipientsLabel.Name = "f_Recipients";
      this.recipientsLabel.Size = new Size(300, 18);
      // 
      // f_Subject
      // 
      this.dateLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.dateLabel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Italic);
      this.dateLabel.Location = new Point(8, 48);
      this.dateLabel.Name = "f_Subject";
      this.dateLabel.Size = new Size(382, 18);
      // 
      // f_Text
      // 
      this.infoLabel6.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.infoLabel6.Location = new Point(8, 70);
      this.infoLabel6.Name = "f_Text";
      this.infoLabel6.Size = new Size(382, 44);
      // 
      // f_Files
      // 
      this.fileListView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.fileListView.Location = new Point(8, 116);
      this.fileListView.Name = "f_Files";
      this.fileListView.Size = new Size(382, 26);
      this.fileListView.SmallImageList = this.fileImageList;
      this.fileListView.View = View.List;
      this.fileListView.Visible = false;
      this.fileListView.DoubleClick += new EventHandler(this.OnAttachmentDoubleClick);
      this.fileListView.Leave += new EventHandler(this.OnClearSelection);
      // 
      // fileImageList
      // 
      this.fileImageList.ColorDepth = ColorDepth.Depth32Bit;
      this.fileImageList.ImageSize = new Size(16, 16);
      // 
      // FileListViewer
      // 
      this.Controls.Add(this.infoLabel1);
      this.Controls.Add(this.infoLabel2);
      this.Controls.Add(this.senderLabel);
      this.Controls.Add(this.recipientsLabel);
      this.Controls.Add(this.dateLabel);
      this.Controls.Add(this.infoLabel6);
      this.Controls.Add(this.fileListView);
      this.Name = "FileListViewer";
      this.Size = new Size(398, 146);
      this.VisibleChanged += new EventHandler(this.OnVisibilityChanged);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
