/*
 * Shows a dialog that lists categories as checkable list items and turns the checked ones into a
 * result when OK is pressed. The constructor stores the owner form, phone and mode, then fills the
 * list. Each item's Tag holds its category value, with 0xF000 OR-ed in when the category cannot be
 * chosen. Every check, selection or file-name change goes through UpdateButtons, which recomputes
 * which selection buttons and OK are enabled. OnOkClick folds the checked tags into
 * chosenCategories or messageCategories, depending on the mode, and the public properties return
 * them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static App.Access.PhoneBackup;

namespace App.Gallery
{
    /// <summary>
    /// Dialog choosing the categories to back up, restore, export or import.
    /// </summary>
    public partial class BackupRestoreForm : Form
    {
        private global::App.CallLists.PhoneBase phone;
        private BackupMode backupMode;
        /// <summary>
        /// Stays None unless OK is pressed in one of the two message modes.
        /// </summary>
        private MailboxFolders messageCategories = MailboxFolders.None;

        private PhoneForm outputPhone;

        /// <summary>
        /// While true, UpdateButtons leaves every button as it is; only EnableControls changes it.
        /// </summary>
        private bool updateLocked = false;

        /// <summary>
        /// Copy of the text box contents, refreshed at the start of every UpdateButtons call.
        /// </summary>
        private string fileName = "";

        /// <summary>
        /// Decides which result OnOkClick builds: Backup and Restore fill chosenCategories, and the
        /// two message modes fill messageCategories.
        /// </summary>
        public enum BackupMode
        {
            Backup,
            Restore,
            ExportMessage,
            ImportMessage
        }
        /// <summary>
        /// Each folder is its own bit, so checked folders combine with OR; Inbox and SentBox, for
        /// example, give 5.
        /// </summary>
        [Flags]
        public enum MailboxFolders
        {
            None = 0,
            Inbox = 1,
            OutBox = 2,
            SentBox = 4,
            DraftBox = 8
        }

        public BackupRestoreForm(PhoneForm outphone, global::App.CallLists.PhoneBase iPhone, BackupMode mode)
        {
            InitializeComponent();
            
            outputPhone = outphone;
            phone = iPhone;
            backupMode = mode;

            ListCategories();
        }

        /// <summary>
        /// Moves the file row up so its label sits 5 pixels below the icon, then shifts the title,
        /// list, selection buttons and bottom line down by the file row's former overlap with the
        /// bottom line. For example, with the label's Top at 60 and the icon's Bottom at 40, the
        /// file row rises by 15.
        /// </summary>
        private void AdjustLayout()
        {
            // Measured before the file row moves, so the block below shifts by the original gap.
            int delta_after = browseButton.Bottom - bottomLine.Top;
            int delta_between = backupFileLabel.Top - (iconPictureBox.Bottom + 5);

            backupFileLabel.Top -= delta_between;
            fileNameTextBox.Top -= delta_between;
            browseButton.Top -= delta_between;
            topLine.Top -= delta_between;

            titleLabel.Top += delta_after + titleLabel.Height;
            titleLabel.Left = categoryList.Left;
            categoryList.Top += delta_after;
            selectAllButton.Top += delta_after;
            toggleSelectionButton.Top += delta_after;
            selectNoneButton.Top += delta_after;
            selectOnlyButton.Top += delta_after;
            bottomLine.Top += delta_after;
        }


        /// <summary>
        /// Appends the icon to the shared image list and points the new item at it. An unavailable
        /// category is added unchecked and gray.
        /// </summary>
        private void AddCategory(string categoryText, Icon icon, string iconName, int category, bool available)
        {
            categoryImages.Images.Add(iconName, icon);
            // The image just added is always the last one, which gives its index.
            int index = categoryImages.Images.Count - 1;

            ListViewItem item = new ListViewItem(categoryText, index);
            item.Checked = available;
            if (!available)
            {
                // Category 4, for example, becomes 0xF004; the high bits mark the item for every
                // later mask test.
                item.Tag = category | 0xF000; // not available
                item.ForeColor = Color.Gray;
            }
            else
                item.Tag = category;

            categoryList.Items.Add(item);
        }

        /// <summary>
        /// Counts the checked available items and the unavailable ones, looks at the first selected
        /// item, and enables the buttons from those counts. OK also needs a non-empty file name.
        /// </summary>
        private void UpdateButtons()
        {
            fileName = fileNameTextBox.Text;

            int nb_available_checked = 0;
            int nb_not_available = 0;

            bool isSelectedItemChecked = false;
            bool isSelectedItemNotAvailable = false;

            // Returns only after fileName has been refreshed, so FileName stays current even while
            // the controls are locked.
            if (updateLocked == true)
                return; // no update necessary     

            foreach (ListViewItem item in categoryList.Items)
            {
                // Only items with all four high bits set count as unavailable.
                if ((((int)item.Tag) & 0xF000) != 0xF000) // not unavailable
                {
                    if (item.Checked)
                        nb_available_checked++;
                }
                else
                {
                    nb_not_available++;
                }
            }

            if (categoryList.Items.Count > 0 && categoryList.SelectedItems.Count > 0)
            {
                ListViewItem selected_item = categoryList.SelectedItems[0];

                if ((((int)selected_item.Tag) & 0xF000) != 0xF000) // not unavailable
                    isSelectedItemChecked = selected_item.Checked;
                else
                    isSelectedItemNotAvailable = true;
            }

            if (nb_available_checked > 0)
            {
                // the backup/restore operation is valid
                okButton.Enabled = (fileName.Length > 0);

                selectNoneButton.Enabled = true;
                selectOnlyButton.Enabled = true;

                // This holds only when every item is available and checked, so nothing is left to
                // check or toggle.
                if (nb_available_checked == categoryList.Items.Count)
                {
                    selectAllButton.Enabled = false;
                    toggleSelectionButton.Enabled = false;
                }
                else
                {
                    selectAllButton.Enabled = !isSelectedItemNotAvailable;
                    // Toggle stays enabled while some available item is unchecked. With 4 items, 1
                    // unavailable and 2 checked, 1 + 2 < 4, so it is enabled.
                    toggleSelectionButton.Enabled = (nb_not_available + nb_available_checked) < categoryList.Items.Count;

                    if (!isSelectedItemChecked)
                    {
                        selectNoneButton.Enabled = false;
                        selectAllButton.Enabled = !isSelectedItemNotAvailable;
                    }
                    else
                    {
                        selectNoneButton.Enabled = true;
                        selectAllButton.Enabled = false;
                    }
                }
            }
            else
            {
                // we can't validate if no category is selected
                okButton.Enabled = false;

                // With nothing checked, Select All and Toggle still need at least one item. Select
                // All is also off when the selected item is unavailable.
                selectAllButton.Enabled = !isSelectedItemNotAvailable && categoryList.Items.Count > 0;
                toggleSelectionButton.Enabled = (categoryList.Items.Count > 0);
                selectNoneButton.Enabled = false;
                selectOnlyButton.Enabled = false;
            }


        }

        /// <summary>
        /// Rebuilds the result from scratch on each press, so an earlier OK does not leak into the
        /// new value.
        /// </summary>
        private void OnOkClick(object sender, System.EventArgs e)
        {
            if (backupMode == BackupMode.Backup || backupMode == BackupMode.Restore)
            {
                chosenCategories = BackupCategories.None;
                foreach (ListViewItem item in categoryList.Items)
                {
                    // Tags are added rather than OR-ed. The sum equals the union of the categories
                    // only while each tag is a distinct bit; checked tags 1 and 4, for example,
                    // give 5.
                    if (item.Checked)
                        chosenCategories = (BackupCategories)(chosenCategories + ((int)item.Tag));
                }
            }
            else if (backupMode == BackupMode.ExportMessage || backupMode == BackupMode.ImportMessage)
            {
                messageCategories = MailboxFolders.None;
                foreach (ListViewItem item in categoryList.Items)
                {
                    if (item.Checked)
                    {
                        messageCategories = (messageCategories | (MailboxFolders)item.Tag);
                    }
                }
            }

            Close();
        }

        private void OnFormLoad(object sender, System.EventArgs e)
        {
        }

        private void OnCheckSelectedClick(object sender, System.EventArgs e)
        {
            // Acts only when exactly one item is selected. The bounds check guards the index
            // before it is used.
            if (categoryList.SelectedIndices.Count == 1)
            {
                int index = categoryList.SelectedIndices[0];

                if (index >= 0 && index < categoryList.Items.Count)
                    categoryList.Items[index].Checked = true;
            }
        }

        private void OnCheckAllClick(object sender, System.EventArgs e)
        {
            foreach (ListViewItem item in categoryList.Items)
                item.Checked = true;
        }

        private void OnUncheckSelectedClick(object sender, System.EventArgs e)
        {
            if (categoryList.SelectedIndices.Count == 1)
            {
                int index = categoryList.SelectedIndices[0];

                if (index >= 0 && index < categoryList.Items.Count)
                    categoryList.Items[index].Checked = false;
            }
        }

        private void OnUncheckAllClick(object sender, System.EventArgs e)
        {
            foreach (ListViewItem item in categoryList.Items)
                item.Checked = false;
        }

        /// <summary>
        /// Disabling sets the lock first, so the UpdateButtons call below returns early and every
        /// button stays off. Enabling clears the lock, and that call decides which buttons stay on.
        /// </summary>
        private void EnableControls(bool enable)
        {
            updateLocked = !enable;
            categoryList.Enabled = enable;
            fileNameTextBox.Enabled = enable;
            browseButton.Enabled = enable;

            selectAllButton.Enabled = enable;
            toggleSelectionButton.Enabled = enable;
            selectNoneButton.Enabled = enable;
            selectOnlyButton.Enabled = enable;

            UpdateButtons();
        }

        private void OnFileNameChanged(object sender, System.EventArgs e)
        {
            UpdateButtons();
        }

        private void OnCategoryItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e != null && e.Item != null)
            {
                // Unavailable categories are unchecked again as soon as they are checked, so they
                // never count in UpdateButtons or OnOkClick.
                if ((((int)(e.Item.Tag)) & 0xF000) == 0xF000) // category not available
                {
                    e.Item.Checked = false;
                }
            }

            UpdateButtons();
        }

        private void OnSelectionChanged(object sender, System.EventArgs e)
        {
            UpdateButtons();
        }

        public String FileName
        {
            get
            {
                // The suffix test is case-sensitive: "photos" becomes "photos.backup", "a.BACKUP"
                // becomes "a.BACKUP.backup", and an empty name gives ".backup".
                if (fileName.EndsWith(".backup"))
                    return fileName;
                else
                    return fileName + ".backup";
            }
        }
        public BackupCategories Categories
        {
            get
            {
                // Holds whatever the last OK press in Backup or Restore mode built.
                return chosenCategories;
            }
        }

        public MailboxFolders MessageCategories
        {
            get
            {
                return messageCategories;
            }
        }

        private delegate void FileNameCallback(String filename);

        private void SetFileName(String fileNameDlg)
        {
            fileNameTextBox.Text = fileNameDlg;
        }
    }
}
