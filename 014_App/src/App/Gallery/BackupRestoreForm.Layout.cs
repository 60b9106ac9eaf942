using System;
using System.Drawing;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using static App.Access.PhoneBackup;

namespace App.Gallery
{
    public partial class BackupRestoreForm
    {
        private ListView categoryList;
        private BackupCategories chosenCategories = BackupCategories.None;

        /// <summary>
        /// Lists the categories of the mode: what the phone holds for a backup or a restore, the
        /// message folders for a message export or import.
        /// </summary>
        private void ListCategories()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            updateLocked = true;
            bool backup = backupMode == BackupMode.Backup || backupMode == BackupMode.Restore;
            titleLabel.Text = Localizer2.Localizer.Translate(backupMode == BackupMode.Backup ? "LB_BACKUP_TITLE" : backupMode == BackupMode.Restore ? "LB_RESTORE_TITLE" : "LB_MESSAGES");
            Text = titleLabel.Text;
            if (backup)
            {
                BackupCategories available = phone != null ? Available(phone) : BackupCategories.None;
                AddCategory(Localizer2.Localizer.Translate("LB_SIM_CONTACTS"), SystemIcons.Application, "SIM", (int)BackupCategories.SimContacts, (available & BackupCategories.SimContacts) != 0);
                AddCategory(Localizer2.Localizer.Translate("LB_PHONE_CONTACTS"), SystemIcons.Application, "PHONE", (int)BackupCategories.PhoneContacts, (available & BackupCategories.PhoneContacts) != 0);
                AddCategory(Localizer2.Localizer.Translate("LB_EVENTS"), SystemIcons.Application, "EVENTS", (int)BackupCategories.Events, (available & BackupCategories.Events) != 0);
                AddCategory(Localizer2.Localizer.Translate("LB_TODOS"), SystemIcons.Application, "TODOS", (int)BackupCategories.ToDos, (available & BackupCategories.ToDos) != 0);
                AddCategory(Localizer2.Localizer.Translate("LB_FILES"), SystemIcons.Application, "FILES", (int)BackupCategories.Files, (available & BackupCategories.Files) != 0);
            }
            else
            {
                AddCategory(Localizer2.Localizer.Translate("LB_INBOX"), SystemIcons.Application, "INBOX", (int)MailboxFolders.Inbox, true);
                AddCategory(Localizer2.Localizer.Translate("LB_OUTBOX"), SystemIcons.Application, "OUTBOX", (int)MailboxFolders.OutBox, true);
                AddCategory(Localizer2.Localizer.Translate("LB_SENTBOX"), SystemIcons.Application, "SENTBOX", (int)MailboxFolders.SentBox, true);
                AddCategory(Localizer2.Localizer.Translate("LB_DRAFTBOX"), SystemIcons.Application, "DRAFTBOX", (int)MailboxFolders.DraftBox, true);
            }
            updateLocked = false;
            AdjustLayout();
            UpdateButtons();
        }

        /// <summary>
        /// A save dialog for a backup or an export, an open dialog for a restore or an import.
        /// </summary>
        private void OnBrowseClick(object sender, EventArgs e)
        {
            FileDialog dialog;
            if (backupMode == BackupMode.Backup || backupMode == BackupMode.ExportMessage)
            {
                dialog = new SaveFileDialog();
            }
            else
            {
                dialog = new OpenFileDialog();
            }
            using (dialog)
            {
                dialog.Filter = Localizer2.Localizer.Translate("LB_BACKUP_FILTER") + " (*.backup)|*.backup";
                dialog.FileName = fileNameTextBox.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SetFileName(dialog.FileName);
                }
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.titleLabel = new Label();
            this.iconPictureBox = new PictureBox();
            this.backupFileLabel = new Label();
            this.fileNameTextBox = new TextBox();
            this.browseButton = new Button();
            this.topLine = new global::ConnectionParameters.EasyLine();
            this.categoryList = new ListView();
            this.categoryColumn = new ColumnHeader();
            this.categoryImages = new ImageList(this.components);
            this.selectAllButton = new Button();
            this.toggleSelectionButton = new Button();
            this.selectNoneButton = new Button();
            this.selectOnlyButton = new Button();
            this.bottomLine = new global::ConnectionParameters.EasyLine();
            this.okButton = new Button();
            this.cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // iconPictureBox
            // 
            this.iconPictureBox.Location = new Point(12, 12);
            this.iconPictureBox.Name = "iconPictureBox";
            this.iconPictureBox.Size = new Size(32, 32);
            this.iconPictureBox.Image = SystemIcons.Application.ToBitmap();
            // 
            // backupFileLabel
            // 
            this.backupFileLabel.Location = new Point(12, 60);
            this.backupFileLabel.Name = "backupFileLabel";
            this.backupFileLabel.Size = new Size(300, 16);
            this.backupFileLabel.Text = "_LB_BACKUP_FILE";
            // 
            // fileNameTextBox
            // 
            this.fileNameTextBox.Location = new Point(12, 78);
            this.fileNameTextBox.Name = "fileNameTextBox";
            this.fileNameTextBox.Size = new Size(300, 20);
            this.fileNameTextBox.TextChanged += new EventHandler(this.OnFileNameChanged);
            // 
            // browseButton
            // 
            this.browseButton.Location = new Point(318, 76);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new Size(75, 23);
            this.browseButton.Text = "_LB_BROWSE";
            this.browseButton.Click += new EventHandler(this.OnBrowseClick);
            // 
            // topLine
            // 
            this.topLine.Location = new Point(12, 104);
            this.topLine.Name = "topLine";
            this.topLine.Size = new Size(381, 10);
            // 
            // titleLabel
            // 
            this.titleLabel.Location = new Point(12, 116);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new Size(381, 16);
            // 
            // categoryColumn
            // 
            this.categoryColumn.Width = 270;
            // 
            // categoryList
            // 
            this.categoryList.CheckBoxes = true;
            this.categoryList.Columns.AddRange(new ColumnHeader[] { this.categoryColumn });
            this.categoryList.HeaderStyle = ColumnHeaderStyle.None;
            this.categoryList.HideSelection = false;
            this.categoryList.Location = new Point(12, 136);
            this.categoryList.MultiSelect = false;
            this.categoryList.Name = "acc";
            this.categoryList.Size = new Size(290, 130);
            this.categoryList.SmallImageList = this.categoryImages;
            this.categoryList.UseCompatibleStateImageBehavior = false;
            this.categoryList.View = View.Details;
            this.categoryList.ItemChecked += new ItemCheckedEventHandler(this.OnCategoryItemChecked);
            this.categoryList.SelectedIndexChanged += new EventHandler(this.OnSelectionChanged);
            // 
            // categoryImages
            // 
            this.categoryImages.ColorDepth = ColorDepth.Depth32Bit;
            this.categoryImages.ImageSize = new Size(16, 16);
            // 
            // selectAllButton
            // 
            this.selectAllButton.Location = new Point(308, 136);
            this.selectAllButton.Name = "selectAllButton";
            this.selectAllButton.Size = new Size(85, 23);
            this.selectAllButton.Text = "_LB_SELECT_ALL";
            this.selectAllButton.Click += new EventHandler(this.OnCheckAllClick);
            // 
            // toggleSelectionButton
            // 
            this.toggleSelectionButton.Location = new Point(308, 165);
            this.toggleSelectionButton.Name = "toggleSelectionButton";
            this.toggleSelectionButton.Size = new Size(85, 23);
            this.toggleSelectionButton.Text = "_LB_SELECT";
            this.toggleSelectionButton.Click += new EventHandler(this.OnCheckSelectedClick);
            // 
            // selectNoneButton
            // 
            this.selectNoneButton.Location = new Point(308, 194);
            this.selectNoneButton.Name = "selectNoneButton";
            this.selectNoneButton.Size = new Size(85, 23);
            this.selectNoneButton.Text = "_LB_SELECT_NONE";
            this.selectNoneButton.Click += new EventHandler(this.OnUncheckAllClick);
            // 
            // selectOnlyButton
            // 
            this.selectOnlyButton.Location = new Point(308, 223);
            this.selectOnlyButton.Name = "selectOnlyButton";
            this.selectOnlyButton.Size = new Size(85, 23);
            this.selectOnlyButton.Text = "_LB_UNSELECT";
            this.selectOnlyButton.Click += new EventHandler(this.OnUncheckSelectedClick);
            // 
            // bottomLine
            // 
            this.bottomLine.Location = new Point(12, 272);
            this.bottomLine.Name = "bottomLine";
            this.bottomLine.Size = new Size(381, 10);
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(237, 288);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "_LB_OK";
            this.okButton.Click += new EventHandler(this.OnOkClick);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(318, 288);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "_LB_CANCEL";
            // 
            // BackupRestoreForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(405, 323);
            this.Controls.Add(this.iconPictureBox);
            this.Controls.Add(this.backupFileLabel);
            this.Controls.Add(this.fileNameTextBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.topLine);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.categoryList);
            this.Controls.Add(this.selectAllButton);
            this.Controls.Add(this.toggleSelectionButton);
            this.Controls.Add(this.selectNoneButton);
            this.Controls.Add(this.selectOnlyButton);
            this.Controls.Add(this.bottomLine);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackupRestoreForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.OnFormLoad);
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
