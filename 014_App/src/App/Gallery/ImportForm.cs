using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace App.Gallery
{
    public partial class ImportForm
    {
        private global::Animation.SortableListView fileList;
        private global::Animation.ThemedTabControl editorTabs;

        /// <summary>
        /// The import of iFiles to the pictures of iPhone: the files are ticked in a list, the
        /// pictures then shaped in an editor each (cut to what the phone takes), and imported;
        /// iDone runs once they are on the phone.
        /// </summary>
        public ImportForm(global::App.CallLists.PhoneBase iPhone, string[] iFiles, ActionHandler iDone)
        {
            this.phone = iPhone;
            this.importHandler = iDone;
            this.driver = new global::M.PhoneDriver(iPhone);
            this.InitializeComponent();
            foreach (string file in iFiles)
            {
                global::L.ImportFileItem item = new global::L.ImportFileItem(new ProgressDialog.ImportedFile(file, this.driver.Kind(file)));
                this.fileList.Items.Add(item);
            }
        }

        /// <summary>
        /// The pictures shaped in the editors replace their files (or leave the list when they
        /// are not to be added), then the files ticked are imported.
        /// </summary>
        private void OnImportClick(object sender, EventArgs e)
        {
            if (this.editorsShown)
            {
                foreach (TabPage page in this.editorTabs.TabPages)
                {
                    global::App.Core.ImageEditor editor = (global::App.Core.ImageEditor)page.Controls[0];
                    global::L.ImportFileItem item = (global::L.ImportFileItem)this.fileList.Items[editor.ListViewIndex];
                    if (editor.DoNotAdd)
                    {
                        item.Checked = false;
                    }
                    else if ((editor.HasChanged || editor.FileRenamed) && editor.ExportSelection())
                    {
                        item.File.Replace(editor.ExportFileName);
                    }
                }
            }
            this.ImportSelected();
            if (this.importer != null)
            {
                this.OnImportFinished();
            }
        }

        private void InitializeComponent()
        {
            this.fileList = new global::Animation.SortableListView();
            this.editorTabs = new global::Animation.ThemedTabControl();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.hintLabel = new Label();
            this.doNotAddCheckBox = new CheckBox();
            this.nextButton = new Button();
            this.importButton = new Button();
            this.cancelButton = new Button();
            this.statusStrip = new StatusStrip();
            this.statusLabel1 = new ToolStripStatusLabel();
            this.statusLabel2 = new ToolStripStatusLabel();
            this.statusLabel3 = new ToolStripStatusLabel();
            this.infoLabel = new ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // hintLabel
            // 
            this.hintLabel.Location = new Point(12, 9);
            this.hintLabel.Name = "hintLabel";
            this.hintLabel.Size = new Size(560, 20);
            this.hintLabel.Text = "_LB_IMPORT_CHOOSE_FILES";
            // 
            // fileList
            // 
            this.fileList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fileList.CheckBoxes = true;
            this.fileList.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3 });
            this.fileList.FullRowSelect = true;
            this.fileList.Location = new Point(12, 32);
            this.fileList.Name = "f_FileList";
            this.fileList.Size = new Size(560, 300);
            this.fileList.View = View.Details;
            this.fileList.ItemCheck += new ItemCheckEventHandler(this.OnItemCheck);
            this.columnHeader1.Text = "_LB_NAME";
            this.columnHeader1.Width = 200;
            this.columnHeader2.Text = "_LB_TYPE";
            this.columnHeader2.Width = 100;
            this.columnHeader3.Text = "_LB_FOLDER";
            this.columnHeader3.Width = 240;
            // 
            // editorTabs
            // 
            this.editorTabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.editorTabs.Controls.Add(this.tabPage1);
            this.editorTabs.Controls.Add(this.tabPage2);
            this.editorTabs.Location = new Point(12, 12);
            this.editorTabs.Name = "f_Editors";
            this.editorTabs.Size = new Size(560, 320);
            this.editorTabs.Visible = false;
            this.editorTabs.Selected += new TabControlEventHandler(this.OnTabSelected);
            this.tabPage1.Name = "tabPage1";
            this.tabPage2.Name = "tabPage2";
            // 
            // doNotAddCheckBox
            // 
            this.doNotAddCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.doNotAddCheckBox.AutoSize = true;
            this.doNotAddCheckBox.Location = new Point(12, 344);
            this.doNotAddCheckBox.Name = "f_DoNotAdd";
            this.doNotAddCheckBox.Text = "_LB_DO_NOT_ADD";
            this.doNotAddCheckBox.Visible = false;
            this.doNotAddCheckBox.CheckedChanged += new EventHandler(this.OnDoNotAddChanged);
            // 
            // buttons
            // 
            this.nextButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.nextButton.Location = new Point(335, 340);
            this.nextButton.Name = "f_Next";
            this.nextButton.Size = new Size(75, 23);
            this.nextButton.Text = "_LB_NEXT";
            this.nextButton.Click += new EventHandler(this.OnNextClick);
            this.importButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.importButton.Enabled = false;
            this.importButton.Location = new Point(416, 340);
            this.importButton.Name = "f_Import";
            this.importButton.Size = new Size(75, 23);
            this.importButton.Text = "_LB_IMPORT";
            this.importButton.Click += new EventHandler(this.OnImportClick);
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(497, 340);
            this.cancelButton.Name = "f_Cancel";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "_LB_CANCEL";
            this.cancelButton.Click += new EventHandler(this.OnCloseClick);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel1, this.statusLabel2, this.statusLabel3, this.infoLabel });
            this.statusStrip.Name = "statusStrip";
            this.statusLabel1.Visible = false;
            this.statusLabel2.Visible = false;
            this.statusLabel3.Visible = false;
            this.infoLabel.Spring = true;
            // 
            // ImportForm
            // 
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(584, 392);
            this.Controls.Add(this.hintLabel);
            this.Controls.Add(this.fileList);
            this.Controls.Add(this.editorTabs);
            this.Controls.Add(this.doNotAddCheckBox);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.importButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.statusStrip);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "ImportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_LB_IMPORT";
            this.Load += new EventHandler(this.ImportForm_Load);
            this.KeyDown += new KeyEventHandler(this.OnEditorKeyDown);
            this.MouseWheel += new MouseEventHandler(this.OnEditorMouseEvent);
            this.statusStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

namespace App.Logging
{
    using System;
    using System.IO;

    internal partial class PhotoBackupEngine
    {
        /// <summary>
        /// Downloads the picture iId (named iName, of extension iExtension) into the image folder
        /// under a name no other file there has; the name the file got, or null when it failed.
        /// </summary>
        protected string DownloadPicture(global::k.ChannelHandle iChannel, string iId, string iName, string iExtension)
        {
            try
            {
                byte[] data = this.pictureSource.ReadPhoto(iChannel.Channel, iId);
                if (data == null)
                {
                    return null;
                }
                string name = SanitizeFileName(iName);
                string ext = string.IsNullOrEmpty(iExtension) ? "" : "." + SanitizeFileName(iExtension);
                string fileName = name + ext;
                for (int index = 1; File.Exists(Path.Combine(this.imageDirectory, fileName)); index++)
                {
                    fileName = name + "_" + index + ext;
                }
                File.WriteAllBytes(Path.Combine(this.imageDirectory, fileName), data);
                return fileName;
            }
            catch (global::l.UserCancelledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                global::k.Logger.a("Picture " + iName + " not saved: " + ex.Message);
                return null;
            }
        }
    }
}
