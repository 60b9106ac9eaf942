/*
 * Implements a message composer window in which recipients, subject, text and attached picture or
 * sound files are put together. Attached files live in a full backing list, while the list view
 * only shows a window of VisibleItemCount entries starting at topIndex. The scroll bar, arrow
 * keys, move and delete actions change topIndex or the backing list and then call RefreshListView
 * and SelectItem with an index inside that window. Content changes set modified and call
 * UpdateCommandStates, which recomputes file presence and total size before enabling the preview,
 * send and save commands.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using App.CallLists;
namespace App.Gallery
{
  internal partial class MmsComposerForm : Form
  {
    /// <summary>
    /// Composition modes; mode is compared against 1, the ModeSingle value, to refuse deleting and
    /// dropping files and to treat the file list as empty.
    /// </summary>
    public const int ModeNone = 0;
    public const int ModeSingle = 1;
    public const int ModeMultiple = 2;
    /// <summary>
    /// Number of slots the list view shows at once; the window, the key handling and the selection
    /// indices are all bounded by it.
    /// </summary>
    public int VisibleItemCount;
    private bool sent;
    private HScrollBar scrollBar;
    private ListView listViewFiles;
    private ImageList imageList;
    private IContainer components;
    private bool canSend;
    private bool hasFiles;
    private bool hasText;
    private bool modified;
    private int state;
    private PhoneForm phoneForm;
    private int mode;
    private int pictureWidth;
    private int pictureHeight;
    private int picturePosition;
    private int delayBetweenPictures;
    /// <summary>
    /// Sum computed by UpdateSizeStatus from text lengths and item sizes; UpdateCommandStates
    /// compares it with maxMessageSize before allowing sending.
    /// </summary>
    private long totalSize;
    private long maxMessageSize;
    private int reserved;
    private int maxTextLength;
    private int maxFileNameLength;
    private int maxItemCount;
    /// <summary>
    /// Current preview content; each is disposed and nulled when an item is removed, and the
    /// preview box repaints only while one of them is set.
    /// </summary>
    private Image previewImage;
    private Icon previewIcon;
    /// <summary>
    /// Full ordered list of MediaFileItem entries; the list view holds only the visible slice, so a
    /// backing-list index equals the visible slot plus topIndex.
    /// </summary>
    private ArrayList items = new ArrayList();
    /// <summary>
    /// Backing-list index of the item shown in the list view's first slot.
    /// </summary>
    private int topIndex;
    private ComposerSettings settings = new ComposerSettings();
    private ActionHandler importHandler;
    private global::App.CallLists.PhoneBase phone;
    private Button pickRecipientsButton;
    private Button pickSecondaryRecipientsButton;
    private Label recipientsLabel;
    private Label secondaryRecipientsLabel;
    private Label subjectLabel;
    private TextBox subjectTextBox;
    private Label messageLabel;
    private Button moveUpButton;
    private Button moveDownButton;
    private Button deleteButton;
    private PictureBox previewPictureBox;
    private TextBox messageTextBox;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;
    private ToolStripStatusLabel sizeLabel;
    private MenuStrip menuStrip;
    private ToolStrip toolStrip;
    private ToolTip toolTip;
    private global::PhoneDriver driver;
    private PictureBox iconPictureBox;
    private Button addFilesButton;
    private Image defaultImage;
    private string tempFolder;
    private OpenFileDialog openFileDialog;
    private int currentPhoneBook;
    /// <summary>
    /// Set to the full path of the first chosen file and used as the dialog's initial directory on
    /// the next call.
    /// </summary>
    private string lastPath;
    public bool Sent
    {
      [DebuggerNonUserCode] get { return sent; }
    }
    [DebuggerStepThrough]
    private void OnMessageTextChanged(object sender, EventArgs e)
    {
      // hasText is recomputed from the length rather than toggled, so emptying the box turns
      // preview off when no files are attached either.
      if (messageTextBox.TextLength > 0) hasText = true;
      else hasText = false;
      modified = true;
      UpdateCommandStates();
    }
    [DebuggerStepThrough]
    private void OnContentChanged(object sender, EventArgs e)
    {
      modified = true;
      UpdateCommandStates();
    }
    [DebuggerStepThrough]
    private void OnRefreshPreview(object sender, EventArgs e)
    {
      // The non-short-circuit | evaluates both checks; a repaint is forced only while a picture or
      // icon preview exists, and Update paints at once after Invalidate.
      if ((previewImage != null) | (previewIcon != null))
      {
        previewPictureBox.Invalidate();
        previewPictureBox.Update();
      }
    }
    [DebuggerStepThrough]
    private void OnFilesKeyDown(object sender, KeyEventArgs e)
    {
      // Apart from Delete and Ctrl+A, the keys move the visible window: they act only when the
      // selection sits at an edge slot, shift topIndex and the scroll bar together, rebuild the
      // view and reselect a slot.
      switch (e.KeyCode)
      {
        case Keys.Delete:
          OnDeleteClick(this, new EventArgs());
          return;
        case Keys.A:
          if (!e.Control) return;
          SelectAllItems();
          return;
        case Keys.Home:
          if (listViewFiles.SelectedItems.Count <= 0) return;
          int homeIndex = listViewFiles.SelectedItems[0].Index;
          // Nothing to do when the first item of the whole list is already in the first slot.
          if (homeIndex <= 0 && topIndex <= 0) return;
          if (ScrollBar.Value > ScrollBar.Minimum) ScrollBar.Value = ScrollBar.Minimum;
          SetTopIndex(0);
          RefreshListView();
          SelectItem(0);
          return;
        case Keys.End:
          if (listViewFiles.SelectedItems.Count <= 0) return;
          int endIndex = listViewFiles.SelectedItems[0].Index;
          // Skipped when the last slot is selected and the window already reaches the end;
          // otherwise the window moves so the last item shows in the last slot: with 10 items and
          // 4 slots, topIndex becomes 6 and slot 3 holds item 9.
          if (endIndex + 1 >= VisibleItemCount && topIndex + VisibleItemCount >= ItemsListViewArray.Count) return;
          // The scroll value is kept in step with topIndex, as Maximum minus the window width less
          // one.
          if (ScrollBar.Value < ScrollBar.Maximum - (VisibleItemCount - 1)) ScrollBar.Value = ScrollBar.Maximum - (VisibleItemCount - 1);
          SetTopIndex(ItemsListViewArray.Count - VisibleItemCount);
          RefreshListView();
          SelectItem(VisibleItemCount - 1);
          return;
        case Keys.Left:
          if (listViewFiles.SelectedItems.Count <= 0) return;
          int leftIndex = listViewFiles.SelectedItems[0].Index;
          // Left only scrolls when the first slot is selected and items exist before the window;
          // otherwise nothing happens here.
          if (leftIndex != 0 || topIndex <= 0) return;
          if (ScrollBar.Value > ScrollBar.Minimum) checked { ScrollBar.Value -= 1; }
          SetTopIndex(topIndex - 1);
          RefreshListView();
          SelectItem(0);
          return;
        case Keys.Right:
          if (listViewFiles.SelectedItems.Count > 0)
          {
            int rightIndex = listViewFiles.SelectedItems[0].Index;
            // Right scrolls by one only when the last slot is selected and items remain beyond the
            // window, then keeps the selection on the last slot so the newly shown item is
            // selected.
            if (rightIndex + 1 >= VisibleItemCount && topIndex + VisibleItemCount < ItemsListViewArray.Count)
            {
              if (ScrollBar.Value < ScrollBar.Maximum) checked { ScrollBar.Value += 1; }
              int newTop = topIndex;
              if (newTop < ItemsListViewArray.Count)
              {
                newTop = checked(newTop + 1);
                SetTopIndex(newTop);
              }
              RefreshListView();
              SelectItem(VisibleItemCount - 1);
            }
          }
          return;
        case Keys.Up:
          return;
      }
    }
    [DebuggerStepThrough]
    private void HandleIgnoredEvent(object sender, EventArgs e)
    {
    }
    [DebuggerStepThrough]
    private void OnPickPrimaryRecipientsClick(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      // The picker receives the current recipient text and the phone book used last time; the wait
      // cursor only covers building the dialog.
      RecipientPickerDialog picker = new RecipientPickerDialog(PhoneBooksManager, currentPhoneBook, true, false, primaryRecipientBox.Text);
      Cursor = Cursors.Default;
      if (picker.ShowDialog(this) == DialogResult.OK)
      {
        ListView recipients = null;
        int count = default;
        currentPhoneBook = picker.CurrentPhoneBook;
        recipients = picker.ListViewRecipients;
        if ((recipients != null))
        {
          count = recipients.Items.Count;
          if (count > 0)
          {
            string text = "";
            if (text.Length > 0 && text.Substring(text.Length - 1, 1) != ";") text += ";";
            checked
            {
              int first = 0;
              int last = count - 1;
              // Each picked row becomes number<name>; with spaces removed from the number, or just
              // number; when the name is empty: rows ("Desk", "12 34") and ("", "56") give
              // "1234<Desk>;56;".
              for (int i = first; i <= last; i++)
              {
                string name = recipients.Items[i].SubItems[0].Text;
                string number = recipients.Items[i].SubItems[1].Text;
                number = number.Replace(" ", "");
                string previous;
                if (name != null && name.Length > 0)
                {
                  previous = text;
                  string[] parts = new string[5];
                  parts[0] = previous;
                  parts[1] = number;
                  parts[2] = "<";
                  parts[3] = name;
                  parts[4] = ">;";
                  text = string.Concat(parts);
                }
                else
                {
                  text = string.Concat(text, number, ";");
                }
              }
            }
            // The box text is replaced rather than appended to, and is left unchanged when the
            // picker returns no rows.
            primaryRecipientBox.Text = text;
          }
        }
      }
      // Disposed on every path, Cancel included, since a form shown with ShowDialog is not
      // disposed when it closes.
      picker.Dispose();
    }
    [DebuggerStepThrough]
    private void OnPickSecondaryRecipientsClick(object sender, EventArgs e)
    {
      // Same flow as the primary picker, writing its result into the secondary recipient box.
      Cursor = Cursors.WaitCursor;
      RecipientPickerDialog picker = new RecipientPickerDialog(PhoneBooksManager, currentPhoneBook, true, false, secondaryRecipientBox.Text);
      Cursor = Cursors.Default;
      if (picker.ShowDialog(this) == DialogResult.OK)
      {
        ListView recipients = null;
        int count = default;
        currentPhoneBook = picker.CurrentPhoneBook;
        recipients = picker.ListViewRecipients;
        if ((recipients != null))
        {
          count = recipients.Items.Count;
          checked
          {
            if (count > 0)
            {
              string text = "";
              if (text.Length > 0 && text.Substring(text.Length - 1, 1) != ";") text += ";";
              int first = 0;
              int last = count - 1;
              for (int i = first; i <= last; i++)
              {
                string name = recipients.Items[i].SubItems[0].Text;
                string number = recipients.Items[i].SubItems[1].Text;
                number = number.Replace(" ", "");
                string previous;
                if (name != null && name.Length > 0)
                {
                  previous = text;
                  string[] parts = new string[5];
                  parts[0] = previous;
                  parts[1] = number;
                  parts[2] = "<";
                  parts[3] = name;
                  parts[4] = ">;";
                  text = string.Concat(parts);
                }
                else
                {
                  text = string.Concat(text, number, ";");
                }
              }
              secondaryRecipientBox.Text = text;
            }
          }
        }
      }
      picker.Dispose();
    }
    [DebuggerStepThrough]
    private void OnAddFilesClick(object sender, EventArgs e)
    {
      // Filter index 1 opens the dialog on its first entry; commands are refreshed only when files
      // were actually chosen.
      if (ChooseFiles(1))
      {
        UpdateCommandStates();
      }
    }
    [DebuggerStepThrough]
    private void OnMoveItemUpClick(object sender, EventArgs e)
    {
      // Moving needs exactly one selected item; with several selected nothing moves.
      int selectedCount = listViewFiles.SelectedItems.Count;
      if (selectedCount == 1)
      {
        int visibleIndex = listViewFiles.SelectedIndices[0];
        // The visible slot becomes a backing-list index by adding topIndex.
        int itemIndex = checked(visibleIndex + topIndex);
        if (itemIndex > 0)
        {
          MediaFileItem item = (MediaFileItem) ItemsListViewArray[itemIndex];
          if ((item != null))
          {
            // A fresh item with the same text, image index, names and size takes the new position,
            // and the original instance is dropped from the backing list.
            MediaFileItem copy = new MediaFileItem(item.Text);
            copy.ImageIndex = item.ImageIndex;
            copy.FileName = item.FileName;
            copy.FullFileName = item.FullFileName;
            copy.Size = item.Size;
            // Inserting the copy one place earlier shifts the original up by one, hence the
            // removal at itemIndex + 1: for [A,B,C] and itemIndex 1, insert gives [B',A,B,C] and
            // removal gives [B',A,C].
            ItemsListViewArray.Insert(checked(itemIndex - 1), copy);
            ItemsListViewArray.RemoveAt(checked(itemIndex + 1));
            // The selection follows the item; from slot 0 the window itself scrolls back by one
            // instead.
            if (visibleIndex > 0)
            {
              checked { visibleIndex -= 1; }
            }
            else
            {
              if (ScrollBar.Value > ScrollBar.Minimum) checked { ScrollBar.Value -= 1; }
              int newTop = topIndex;
              if (newTop > 0)
              {
                checked { newTop -= 1; }
                SetTopIndex(newTop);
              }
            }
          }
          RefreshListView();
          modified = true;
          UpdateCommandStates();
        }
        // Runs even when nothing moved, reselecting the same slot.
        SelectItem(visibleIndex);
      }
    }
    [DebuggerStepThrough]
    private void OnMoveItemDownClick(object sender, EventArgs e)
    {
      int selectedCount = listViewFiles.SelectedItems.Count;
      if (selectedCount == 1)
      {
        int visibleIndex = listViewFiles.SelectedIndices[0];
        int itemIndex = checked(visibleIndex + topIndex);
        if (itemIndex < checked(ItemsListViewArray.Count - 1))
        {
          MediaFileItem item = (MediaFileItem) ItemsListViewArray[itemIndex];
          if ((item != null))
          {
            MediaFileItem copy = new MediaFileItem(item.Text);
            copy.ImageIndex = item.ImageIndex;
            copy.FileName = item.FileName;
            copy.FullFileName = item.FullFileName;
            copy.Size = item.Size;
            // Inserting two places ahead and then removing the original makes the swap: [A,B,C]
            // with itemIndex 1 becomes [A,B,C,B'] and then [A,C,B'].
            ItemsListViewArray.Insert(checked(itemIndex + 2), copy);
            ItemsListViewArray.RemoveAt(itemIndex);
            // From the last slot the window scrolls forward by one so the moved item stays visible
            // in that slot.
            if (visibleIndex < checked(VisibleItemCount - 1))
            {
              checked { visibleIndex += 1; }
            }
            else
            {
              if (ScrollBar.Value < ScrollBar.Maximum) checked { ScrollBar.Value += 1; }
              int newTop = topIndex;
              if (newTop < ItemsListViewArray.Count)
              {
                checked { newTop += 1; }
                SetTopIndex(newTop);
              }
            }
          }
          RefreshListView();
          modified = true;
          UpdateCommandStates();
        }
        SelectItem(visibleIndex);
      }
    }
    public static string Translate(string iId)
    {
      // Resolves a resource key to the current UI text through the shared localizer.
      return global::App.Logging.Localizer2.Localizer.Translate(iId);
    }
    private static bool TryDeleteFile(string fullFilename)
    {
      try
      {
        // The read-only attribute is cleared first because File.Delete refuses read-only files.
        if ((File.GetAttributes(fullFilename) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
          File.SetAttributes(fullFilename, FileAttributes.Normal);
        }
        File.Delete(fullFilename);
      }
      catch (IOException)
      {
      }
      // Success is judged by the file's absence afterwards, so a file that never existed also
      // counts as deleted; an IOException is swallowed.
      return !File.Exists(fullFilename);
    }
    private global::App.Common.PluginHandler PhoneBooksManager
    {
      get
      {
        bool found = default;
        // Phone books are looked up again for the current phone each time the property is read.
        return global::App.Logging.AppHost.Dashboard.GetPhoneBooks(phone, out found);
      }
    }
    private void AddRecipients(ArrayList collection)
    {
      // Every number of every contact goes to both recipient boxes under the contact's full name,
      // so a contact with two numbers adds two entries to each box.
      foreach (global::Configuration.Contact contact in collection)
      {
        foreach (global::Configuration.Contact.TypedValue value in contact.PhoneNumbers)
        {
          primaryRecipientBox.AddRecipient(contact.FullName, value.Value);
          secondaryRecipientBox.AddRecipient(contact.FullName, value.Value);
        }
      }
    }
    [DebuggerStepThrough]
    private void CopyItemsToToolStrip(ToolStrip iToolStrip, ToolStripItem[] iItems)
    {
      // Mirrors each menu item as a toolbar button with the same name and image and its text minus
      // "...": "Open..." becomes "Open". Keeping the name matters because OnToolStripItemClicked
      // executes the command named after the clicked item.
      foreach (ToolStripItem source in iItems)
      {
        ToolStripButton button;
        button = new ToolStripButton(source.Text, source.Image);
        button.Name = source.Name;
        button.Text = source.Text.Replace("...", "");
        iToolStrip.Items.Add(button);
      }
    }
    private void UpdateSizeStatus()
    {
      statusLabel.Text = "";
      // Text size is the character count of subject plus message, with 1024 added whenever any
      // text exists: 10 subject and 90 message characters give 1124 before file sizes are added.
      long size = checked(subjectTextBox.TextLength + messageTextBox.TextLength);
      if (size > 0L) size = checked(size + 1024L);
      int count = ItemsListViewArray.Count;
      int last = count - 1;
      for (int i = 0; i <= last; i = checked(i + 1))
      {
        MediaFileItem item = (MediaFileItem) ItemsListViewArray[i];
        size = checked(size + item.Size);
      }
      totalSize = size;
      // Both values are shown in KB, so a total of 1124 shows as about 1.1.
      double sizeKb = size / 1024d;
      double maxKb = maxMessageSize / 1024d;
      sizeLabel.Text = string.Format(CultureInfo.CurrentCulture, Translate("LB_SIZE_MMS"), sizeKb, maxKb);
      // The warning replaces the item count when either the size limit or maxItemCount is
      // exceeded.
      if (totalSize > maxMessageSize || ItemsListViewArray.Count > maxItemCount)
      {
        statusLabel.Text = Translate("MG_MMS_REDUCE_SIZE");
      }
      else
      {
        statusLabel.Text = string.Format(CultureInfo.CurrentCulture, Translate("LB_ITEMS"), count);
      }
    }
    [DebuggerStepThrough]
    private void UpdateCommandStates()
    {
      // Order matters: UpdateButtonStates sets hasFiles and UpdateSizeStatus sets totalSize, and
      // both are read just below.
      UpdateButtonStates();
      UpdateSizeStatus();
      if (hasText || hasFiles)
      {
        commands.Get("previewmms").SetEnabled(true);
        // Sending also needs canSend and a total within maxMessageSize, and stays off while the
        // folder is @INBOX or @SENTBOX.
        if (canSend && totalSize <= maxMessageSize)
        {
          bool enabled = true;
          if (folder != null)
          {
            if (folder.Name == "@INBOX" || folder.Name == "@SENTBOX")
            {
              enabled = false;
            }
          }
          commands.Get("").SetEnabled(enabled);
        }
        else
        {
          commands.Get("").SetEnabled(false);
        }
      }
      else
      {
        commands.Get("previewmms").SetEnabled(false);
        commands.Get("").SetEnabled(false);
      }
      // Save follows modified alone, whatever the content.
      commands.Get("save").SetEnabled(modified);
    }
    private void UpdateButtonStates()
    {
      // Counts only the visible slice; mode 1 treats the list as empty, turning off hasFiles and
      // all three file buttons. The move buttons are only ever turned off here, never on.
      int count = listViewFiles.Items.Count;
      if (count > 0 && mode != 1)
      {
        hasFiles = true;
        if (count <= 1)
        {
          moveUpButton.Enabled = false;
          moveDownButton.Enabled = false;
        }
      }
      else
      {
        hasFiles = false;
        moveUpButton.Enabled = false;
        moveDownButton.Enabled = false;
        deleteButton.Enabled = false;
      }
    }
    [DebuggerStepThrough]
    private void OnToolStripItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // Toolbar clicks are routed to the command whose name matches the clicked button.
      commands.Execute(e.ClickedItem.Name);
    }
    [DebuggerStepThrough]
    private void OnCommandRequested(object sender, EventArgs e)
    {
      commands.UpdateAll();
    }
    [DebuggerStepThrough]
    private bool ChooseFiles(int type)
    {
      bool chosen = false;
      string pictureExtensions = "";
      string soundExtensions = "";
      // Extension lists come from the phone driver; an empty list leaves its filter out.
      pictureExtensions = driver.GetPictureTypes();
      soundExtensions = driver.GetSoundTypes();
      openFileDialog = new OpenFileDialog();
      openFileDialog.Multiselect = true;
      string pictureFilter = "";
      string soundFilter = "";
      string filter = "";
      int filterCount = 0;
      string allExtensions = "";
      if (driver.GetPictureTypes().Length > 0)
      {
        // Each translated filter format receives the extension list as both of its arguments, and
        // the lists are also gathered, joined with ;, for the combined entry.
        pictureFilter = string.Format(CultureInfo.CurrentCulture, Translate("LB_PICTURES_FILTER"), pictureExtensions, pictureExtensions);
        if (allExtensions.Length > 0) allExtensions += ";";
        allExtensions += pictureExtensions;
        filterCount = checked(filterCount + 1);
      }
      if (driver.GetSoundTypes().Length > 0)
      {
        soundFilter = string.Format(CultureInfo.CurrentCulture, Translate("LB_SOUNDS_FILTER"), soundExtensions, soundExtensions);
        if (allExtensions.Length > 0) allExtensions += ";";
        allExtensions += soundExtensions;
        filterCount = checked(filterCount + 1);
      }
      if (pictureFilter.Length > 0)
      {
        // Entries are joined with |; the trailing | left by a lone picture filter is trimmed
        // below.
        filter = filter + pictureFilter + "|";
      }
      if (soundFilter.Length > 0)
      {
        filter += soundFilter;
      }
      // The all-supported entry is added in front only when both kinds exist, so FilterIndex 1
      // then selects it; with one kind, that kind's entry is first.
      if (filter.Length > 0 && filterCount > 1)
      {
        string allFormat = Translate("LB_ALLSUPPORTED_FILTER");
        string allFilter = string.Format(CultureInfo.CurrentCulture, allFormat, allExtensions, allExtensions);
        allFilter += "|";
        filter = allFilter + filter;
      }
      if (filter.Length > 0 && filter[checked(filter.Length - 1)] == '|')
      {
        filter = filter.Remove(checked(filter.Length - 1), 1);
      }
      if ((filter != null))
      {
        openFileDialog.Filter = filter;
      }
      string title = Translate("LB_CHOOSE_FILE");
      if ((title != null))
      {
        openFileDialog.Title = title;
      }
      openFileDialog.FilterIndex = type;
      openFileDialog.RestoreDirectory = true;
      if (!string.IsNullOrEmpty(lastPath)) openFileDialog.InitialDirectory = lastPath;
      // The FileOk check below can reject the choice while the dialog stays open.
      openFileDialog.FileOk += OnFileDialogOk;
      if (openFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        int fileCount = 0;
        string[] fileNames = openFileDialog.FileNames;
        fileCount = openFileDialog.FileNames.Length;
        if (fileCount > 0)
        {
          // Only the first name decides lastPath; all names go to AddFiles.
          lastPath = Path.GetFullPath(fileNames[0]);
          AddFiles(fileCount, fileNames, 1);
          chosen = true;
        }
      }
      // A new dialog is built on every call and disposed here whatever the result.
      openFileDialog.Dispose();
      return chosen;
    }
    [DebuggerStepThrough]
    private void OnFileDialogOk(object sender, CancelEventArgs e)
    {
      // Any .lnk or .exe name, compared in lower case so .EXE counts too, or any name whose
      // extension cannot be read, cancels the whole selection and keeps the dialog open.
      bool cancel = false;
      string[] fileNames = openFileDialog.FileNames;
      foreach (string fileName in fileNames)
      {
        string extension;
        try
        {
          extension = Path.GetExtension(fileName).ToLower();
          if (extension == ".lnk" || extension == ".exe") cancel = true;
        }
        catch (Exception)
        {
          cancel = true;
        }
      }
      e.Cancel = cancel;
    }
    [DebuggerStepThrough]
    private void DeleteSelectedFiles()
    {
      // Files cannot be removed in mode 1.
      if (mode == 1)
      {
        return;
      }
      int newSelection = 0;
      int selectedCount = listViewFiles.SelectedItems.Count;
      if (selectedCount > 0)
      {
        // Afterwards the selection goes to the slot before the first selected one, clamped to 0.
        newSelection = checked(listViewFiles.SelectedItems[0].Index - 1);
        if (newSelection < 0) newSelection = 0;
        ArrayList selected = new ArrayList();
        // Selected items are copied first because removing items changes SelectedItems while it is
        // being enumerated.
        selected.AddRange(ListViewFiles.SelectedItems);
        foreach (MediaFileItem item in selected)
        {
          // The index is the visible slot, used to reach the matching thumbnail in the image list.
          int index = ListViewFiles.Items.IndexOf(item);
          if ((previewImage != null)) previewImage.Dispose();
          previewImage = null;
          if ((previewIcon != null)) previewIcon.Dispose();
          previewIcon = null;
          ListViewFiles.Items[checked(index)].Selected = false;
          ListViewFiles.Items.Remove(item);
          ItemsListViewArray.Remove(item);
          ListViewImageList.Images[checked(index)].Dispose();
          string fileName = "";
          fileName = item.FileName;
          // Each attachment may have two temporary files in tempFolder, one named after the file
          // and one with an M prefix; both are removed.
          TryDeleteFile(Path.Combine(tempFolder, fileName));
          fileName = "M" + item.FileName;
          if (File.Exists(Path.Combine(tempFolder, fileName)))
          {
            TryDeleteFile(Path.Combine(tempFolder, fileName));
          }
          // topIndex moves back by one per removed item and never drops below 0.
          if (topIndex > 0) checked { topIndex -= 1; }
        }
        int remaining = ItemsListViewArray.Count;
        // The scroll bar's range is rebuilt from the remaining count and its value pulled back by
        // the number removed, not below 0; it stays visible only while items outnumber the slots
        // or the row is wider than the view.
        if (remaining > VisibleItemCount || NeedsScrollBar())
        {
          scrollBar.Maximum = checked(ItemsListViewArray.Count - 1);
          if (checked(scrollBar.Value - selectedCount >= 0)) checked { scrollBar.Value -= selectedCount; }
          else scrollBar.Value = 0;
          if (scrollBar.Value < 0) scrollBar.Value = 0;
          ScrollBar.Show();
        }
        else
        {
          ScrollBar.Hide();
        }
        // With items left the view is rebuilt; with none the preview is cleared and repainted
        // empty, since RefreshListView returns early on an empty list.
        if (remaining > 0)
        {
          RefreshListView();
          SelectItem(newSelection);
        }
        else
        {
          if ((previewImage != null)) previewImage.Dispose();
          previewImage = null;
          if ((previewIcon != null)) previewIcon.Dispose();
          previewIcon = null;
          previewPictureBox.Invalidate();
          previewPictureBox.Update();
        }
        modified = true;
        UpdateCommandStates();
      }
    }
    [DebuggerStepThrough]
    private void SelectAllItems()
    {
      int last = checked(listViewFiles.Items.Count - 1);
      for (int i = 0; i <= last; i = checked(i + 1))
      {
        listViewFiles.Items[i].Selected = true;
      }
    }
    [DebuggerStepThrough]
    private void OnScrollBarScroll(object sender, ScrollEventArgs e)
    {
      int newValue = e.NewValue;
      // A scroll that leaves the value unchanged does nothing.
      if (ScrollBar.Value == newValue) return;
      // The selected slot is remembered so the same position is reselected in the new window; with
      // no selection, slot 0 is used.
      int selectedIndex = -1;
      if (listViewFiles.SelectedItems.Count > 0)
      {
        selectedIndex = listViewFiles.SelectedItems[0].Index;
      }
      int last = checked(ListViewFiles.Items.Count - 1);
      for (int i = 0; i <= last; i = checked(i + 1))
      {
        ListViewFiles.Items[i].Selected = false;
      }
      // The scroll value is used directly as the new topIndex.
      SetTopIndex(newValue);
      RefreshListView();
      if (selectedIndex == -1) selectedIndex = 0;
      SelectItem(selectedIndex);
    }
    public void ClearFiles()
    {
      ArrayList all = new ArrayList();
      // Iterates over a copy because items are removed from the backing list inside the loop.
      all.AddRange(ItemsListViewArray);
      foreach (MediaFileItem item in all)
      {
        // Items outside the visible window are not in the list view, so IndexOf gives -1 and the
        // view and thumbnail steps are skipped for them.
        int index = ListViewFiles.Items.IndexOf(item);
        if ((previewImage != null)) previewImage.Dispose();
        previewImage = null;
        if ((previewIcon != null)) previewIcon.Dispose();
        previewIcon = null;
        if (index >= 0) ListViewFiles.Items[checked(index)].Selected = false;
        ListViewFiles.Items.Remove(item);
        ItemsListViewArray.Remove(item);
        if (index >= 0) ListViewImageList.Images[checked(index)].Dispose();
        if (index >= 0) ListViewImageList.Images.RemoveAt(index);
        string fileName = "";
        fileName = item.FileName;
        TryDeleteFile(Path.Combine(tempFolder, fileName));
        fileName = "M" + item.FileName;
        if (File.Exists(Path.Combine(tempFolder, fileName)))
        {
          TryDeleteFile(Path.Combine(tempFolder, fileName));
        }
        if (topIndex > 0) checked { topIndex -= 1; }
      }
    }
    public ImageList ListViewImageList
    {
      get { return imageList; }
    }
    public ListView ListViewFiles
    {
      get { return listViewFiles; }
    }
    public HScrollBar ScrollBar
    {
      get { return scrollBar; }
    }
    public ArrayList ItemsListViewArray
    {
      get { return items; }
    }
    public int GetPictureWidth
    {
      [DebuggerNonUserCode] get { return pictureWidth; }
    }
    public int GetPictureHeight
    {
      [DebuggerNonUserCode] get { return pictureHeight; }
    }
    public int GetDelayBetween2Pictures
    {
      [DebuggerNonUserCode] get { return delayBetweenPictures; }
    }
    public int GetPicturePosition
    {
      [DebuggerNonUserCode] get { return picturePosition; }
    }
    public int GetMmsMaxFilenameLength
    {
      [DebuggerNonUserCode] get { return maxFileNameLength; }
    }
    public int MmsMaxTextLength
    {
      [DebuggerNonUserCode] get { return maxTextLength; }
      [DebuggerNonUserCode] set { maxTextLength = value; }
    }
    public global::PhoneDriver GetDriverPhone
    {
      [DebuggerNonUserCode] get { return driver; }
    }
    public ActionHandler DelegateImport
    {
      [DebuggerNonUserCode] get { return importHandler; }
      [DebuggerNonUserCode] set { importHandler = value; }
    }
    /// <summary>
    /// Value is assigned last so it is checked against the new Minimum and Maximum; a value outside
    /// them makes the scroll bar throw.
    /// </summary>
    public void SetScrollRange(int mini, int maxi, int newWidth, int newIndex)
    {
      ScrollBar.Minimum = mini;
      ScrollBar.Maximum = maxi;
      ScrollBar.LargeChange = newWidth;
      ScrollBar.Value = newIndex;
    }
    public void RefreshListView()
    {
      // With an empty backing list the view is left as it is.
      if (ItemsListViewArray.Count <= 0) return;
      ListViewFiles.Clear();
      UpdateThumbnails();
      checked
      {
        // Fills at most VisibleItemCount slots from topIndex on: with 10 items, topIndex 4 and 3
        // slots, items 4, 5 and 6 are shown.
        for (int i = topIndex; i < ItemsListViewArray.Count; i++)
        {
          if (ListViewFiles.Items.Count < VisibleItemCount)
          {
            MediaFileItem item = (MediaFileItem) ItemsListViewArray[i];
            ListViewFiles.Items.Add(item);
          }
        }
      }
    }
    public void SetTopIndex(int index)
    {
      // An index outside the backing list resets the window to the start: with 5 items, both 5 and
      // -1 give 0.
      if (index < 0 | index >= ItemsListViewArray.Count)
      {
        topIndex = 0;
        return;
      }
      topIndex = index;
    }
    [DebuggerStepThrough]
    public void SelectItem(int index)
    {
      // index is a visible-slot index; values out of range are ignored and leave the selection as
      // it was.
      if (ListViewFiles.Items.Count < 0 || index < 0 || index >= ListViewFiles.Items.Count)
      {
        return;
      }
      int last = checked(ListViewFiles.Items.Count - 1);
      for (int i = 0; i <= last; i = checked(i + 1))
      {
        ListViewFiles.Items[i].Selected = false;
      }
      // Focus moves to the list view so the selection and key handling apply to it.
      ListViewFiles.Select();
      ListViewFiles.Items[index].Selected = true;
      ListViewFiles.Items[index].Focused = true;
    }
    public bool ContainsFile(string FileName, bool checkWithExtension)
    {
      bool found = false;
      int count = ItemsListViewArray.Count;
      checked
      {
        for (int i = 0; i < count; i++)
        {
          MediaFileItem item = (MediaFileItem) ItemsListViewArray[i];
          // The comparison ignores case; without extensions only base names count, so "a.jpg"
          // matches "A.png".
          if (checkWithExtension && string.Compare(item.FileName, FileName, true) == 0)
          {
            found = true;
            break;
          }
          if (!checkWithExtension && string.Compare(Path.GetFileNameWithoutExtension(item.FileName), Path.GetFileNameWithoutExtension(FileName), true) == 0)
          {
            found = true;
            break;
          }
        }
        return found;
      }
    }
    public string GetUniqueFileName(string fullFileName, int maxLength)
    {
      string result = null;
      checked
      {
        // Room kept for the "(n)" counter; four characters fit counters up to (99).
        int suffixLength = 4;
        string baseName = Path.GetFileNameWithoutExtension(fullFileName);
        string extension = Path.GetExtension(fullFileName);
        int available = maxLength - extension.Length;
        int keepLength = baseName.Length;
        // The base name is cut when it and the counter would not fit beside the extension: for
        // maxLength 20, ".jpg" and "holiday_picture" (15), 15 + 4 exceeds 16, so 12 characters
        // remain and the first candidate is "holiday_pict(1).jpg".
        if (baseName.Length + suffixLength > available)
        {
          keepLength = maxLength - (extension.Length + suffixLength);
        }
        string prefix = baseName.Substring(0, keepLength);
        bool exists = true;
        int counter = 1;
        // The counter rises while the candidate's base name is taken and the candidate is shorter
        // than maxLength; if the last name tried is still taken, an empty string is returned. A
        // counter is added even when the plain name is free.
        do
        {
          result = string.Format(CultureInfo.CurrentCulture, "{0}({1}){2}", prefix, counter++, extension);
          exists = ContainsFile(result, false);
        } while (exists && result.Length < maxLength);
        if (exists)
        {
          result = "";
        }
        return result;
      }
    }
    [DebuggerStepThrough]
    private void OnFilesDragDrop(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        string[] fileNames;
        int fileCount = 0;
        fileNames = (string[]) e.Data.GetData(DataFormats.FileDrop);
        fileCount = fileNames.Length;
        if (fileCount > 0)
        {
          // Dropped names go to AddFiles just as names chosen in the dialog do.
          AddFiles(fileCount, fileNames, 1);
        }
      }
    }
    [DebuggerStepThrough]
    private void OnFilesDragEnter(object sender, DragEventArgs e)
    {
      // Only file drops outside mode 1 show the copy cursor; anything else is refused.
      if (e.Data.GetDataPresent(DataFormats.FileDrop) && mode != 1)
      {
        e.Effect = DragDropEffects.Copy;
        return;
      }
      e.Effect = DragDropEffects.None;
    }
    private bool NeedsScrollBar()
    {
      bool needed = false;
      checked
      {
        int count = ItemsListViewArray.Count;
        if (count > 0)
        {
          Size clientSize = listViewFiles.ClientSize;
          int iconWidth = IconWidth;
          // A scroll bar is needed once the items' total width reaches the client width: 4 items
          // at 75 in a 300-wide view give 300, so it is needed.
          int totalWidth = count * iconWidth;
          if (totalWidth >= clientSize.Width)
          {
            needed = true;
          }
        }
        return needed;
      }
    }
    [DebuggerStepThrough]
    private int GetVisibleIconCount()
    {
      checked
      {
        int visible = 0;
        Size clientSize = listViewFiles.ClientSize;
        int iconWidth = IconWidth;
        // Integer division drops a partly visible slot, so a 320-wide view holds 4.
        visible = clientSize.Width / iconWidth;
        return visible;
      }
    }
    private int IconWidth
    {
      [DebuggerNonUserCode]
      get
      {
        checked
        {
          global::M.Metrics.GetSystemMetric(global::M.Metrics.MetricKind.IconWidth);
          // Layout uses a fixed width of 75 pixels per icon.
          return 75;
        }
      }
    }
  }
}
