/*
 * Holds the picture-import dialog, a SIM-lock phone hook, a phone status reader, a photo backup
 * engine with its progress form, and a phone-number splitter. ImportForm shows candidate files in
 * a checked list; on Next it builds one image-editor tab for each ticked single picture.
 * ImportSelected passes the ticked files to ImportForm2, and OnImportFinished turns that result
 * into the dialog result and the file list. PhotoBackupEngine downloads only the pictures whose Id
 * is missing from a Cache.idx index in the target folder. PhotoBackupForm runs that download on a
 * thread-pool thread and routes progress back to the UI thread through Invoke.
 */
using System;

namespace App.Gallery
{
    public partial class ImportForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Re-entry guard for OnItemCheck. That handler sets an item's Checked, which raises
        /// ItemCheck again, and the nested call returns at once while this is true.
        /// </summary>
        private System.Boolean updatingChecks;
        /// <summary>
        /// Handed to ImportForm2 by ImportSelected, together with phone and driver.
        /// </summary>
        private ActionHandler importHandler = null;
        private global::App.CallLists.PhoneBase phone = null;
        private global::M.PhoneDriver driver = null;
        /// <summary>
        /// Holds the names reported by ImportForm2 after an import. It stays null until
        /// OnImportFinished finds at least one.
        /// </summary>
        private string[] importedFiles;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button importButton;
        private System.Windows.Forms.ToolStripStatusLabel infoLabel;
        /// <summary>
        /// Index of the selected editor tab. GetEditor uses it for the key, mouse and checkbox
        /// handlers.
        /// </summary>
        private System.Int32 currentTab;
        /// <summary>
        /// Becomes true in OnNextClick. Until then GetEditor returns null, so every editor handler
        /// does nothing.
        /// </summary>
        private System.Boolean editorsShown;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button nextButton;
        /// <summary>
        /// ImportSelected creates one for each import, and OnImportFinished disposes it.
        /// </summary>
        private ImportForm2 importer = null;
        private System.Windows.Forms.CheckBox doNotAddCheckBox;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel3;
        private System.Windows.Forms.Label hintLabel;
        private System.String statusText = "";
        private global::Connections.FileFolder contactData = null;

        /// <summary>
        /// Localizes the form and colours the list header from the current skin's tool-strip and
        /// overflow-button gradients, with no header images. It then calls SelectAllItems on the
        /// list.
        /// </summary>
        private void ImportForm_Load(System.Object sender, System.EventArgs e)
        {
            global::App.Localization.ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this);
            updatingChecks = false;
            this.fileList.HeaderBackColorBegin = global::App.Logging.Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
            this.fileList.HeaderBackColorEnd = global::App.Logging.Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
            this.fileList.HeaderSelectBackColorBegin = global::App.Logging.Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
            this.fileList.HeaderSelectBackColorEnd = global::App.Logging.Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
            this.fileList.SetHeaderImageList((System.Windows.Forms.ImageList)null);
            this.fileList.SelectAllItems();
        }

        /// <summary>
        /// ItemCheck is raised before the item's state changes, so this handler decides the new
        /// state itself. A tick on an unsupported item is turned back into Unchecked through
        /// e.NewValue, any other tick is kept, and an untick stays an untick.
        /// </summary>
        private void OnItemCheck(System.Object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (updatingChecks != false)
            {
                return;
            }
            updatingChecks = true;
            global::L.ImportFileItem item = (global::L.ImportFileItem)(this.fileList.Items[e.Index]);
            bool isChecked = false;
            if (e.NewValue == System.Windows.Forms.CheckState.Checked)
            {
                if (this.IsSupported(item) == false)
                {
                    e.NewValue = System.Windows.Forms.CheckState.Unchecked;
                    isChecked = false;
                }
                else
                {
                    isChecked = true;
                }
            }
            else
            {
                isChecked = false;
            }
            // Writing Checked now makes the new state visible to the count below, which would
            // otherwise still see the old one. The ItemCheck this raises hits the guard above and
            // returns.
            this.fileList.Items[e.Index].Checked = isChecked;
            System.Int32 checkedCount = 0;
            // Counts only checked items whose File.GetKind() is non-zero, the same test IsSupported
            // uses, so Import stays disabled when nothing importable is ticked.
            foreach (global::L.ImportFileItem entry in this.fileList.Items)
            {
                if ((entry.Checked == true) && (entry.File.GetKind() != 0))
                {
                    checkedCount++;
                }
            }
            // Example: if B is the only supported ticked item, unticking B drops the count to 0
            // and disables Import; ticking it again gives 1 and enables Import.
            if (checkedCount > 0)
            {
                this.importButton.Enabled = true;
            }
            else
            {
                this.importButton.Enabled = false;
            }
            updatingChecks = false;
        }

        /// <summary>
        /// Switches from the file list to the editor tabs. It hides the list, the hint and the Next
        /// button, moves Import into Next's place, shows the three status labels and builds the
        /// tabs under a wait cursor.
        /// </summary>
        private void OnNextClick(System.Object sender, System.EventArgs e)
        {
            this.editorTabs.BackGroundColor = this.BackColor;
            this.editorTabs.DarkBackGroundColor = global::App.Logging.Localizer2.CurSkin.ColorTable.MenuStripGradientBegin;
            this.hintLabel.Visible = false;
            this.fileList.Visible = false;
            this.editorTabs.Visible = true;
            this.nextButton.Visible = false;
            this.importButton.Left = this.nextButton.Left;
            this.editorsShown = true;
            this.statusLabel1.Visible = true;
            this.statusLabel2.Visible = true;
            this.statusLabel3.Visible = true;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.BuildEditorTabs();
            this.Cursor = System.Windows.Forms.Cursors.Default;
            // Editor handlers act on tab 0 until OnTabSelected records another tab.
            this.currentTab = 0;
            // The do-not-add checkbox is made visible only when more than one editor tab exists.
            if (this.editorTabs.TabCount > 1)
            {
                this.doNotAddCheckBox.Visible = true;
            }
        }

        private void OnCloseClick(System.Object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// currentTab is updated before the checkbox. Any CheckedChanged this raises therefore
        /// sends OnDoNotAddChanged to the newly selected editor, which just writes the same value
        /// back.
        /// </summary>
        private void OnTabSelected(System.Object sender, System.Windows.Forms.TabControlEventArgs e)
        {
            this.currentTab = this.editorTabs.SelectedIndex;
            global::App.Core.ImageEditor editor = this.GetEditor(this.currentTab);
            if (editor != null)
            {
                this.doNotAddCheckBox.Checked = editor.DoNotAdd;
            }
        }

        private void OnEditorKeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            global::App.Core.ImageEditor editor = this.GetEditor(this.currentTab);
            if (editor != null)
            {
                editor.HandleKeyDown(sender, e);
            }
        }

        /// <summary>
        /// Every mouse event routed here goes to the current editor's HandleMouseWheel.
        /// </summary>
        private void OnEditorMouseEvent(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            global::App.Core.ImageEditor editor = this.GetEditor(this.currentTab);
            if (editor != null)
            {
                editor.HandleMouseWheel(sender, e);
            }
        }

        /// <summary>
        /// Stores the checkbox state on the current tab's editor. When no editor is shown,
        /// GetEditor returns null and the change is not kept anywhere.
        /// </summary>
        private void OnDoNotAddChanged(System.Object sender, System.EventArgs e)
        {
            global::App.Core.ImageEditor editor = this.GetEditor(this.currentTab);
            if (editor != null)
            {
                editor.DoNotAdd = this.doNotAddCheckBox.Checked;
            }
        }

        private void ShowInfo(System.String strInfos)
        {
            this.infoLabel.Text = strInfos;
        }

        /// <summary>
        /// Any item whose File.GetKind() is zero is treated as unsupported; OnItemCheck and the checked
        /// count rely on this same test.
        /// </summary>
        private System.Boolean IsSupported(global::L.ImportFileItem mediaItem)
        {
            return !(mediaItem.File.GetKind() == 0);
        }

        /// <summary>
        /// Copies the Name of each ImportName in ImportedList into importedFiles. It then maps an
        /// ImportationResultat of 1 to OK and any other value to Cancel. On a form shown with
        /// ShowDialog, setting DialogResult closes it, and the importer is disposed afterwards.
        /// </summary>
        private void OnImportFinished()
        {
            if ((this.importer.ImportedList != null) && (this.importer.ImportedList.Count > 0))
            {
                System.Collections.ArrayList files = new System.Collections.ArrayList();
                System.Int32 index;
                for (index = 0; index < this.importer.ImportedList.Count; index++)
                {
                    ImportForm2.ImportName imported = (ImportForm2.ImportName)(this.importer.ImportedList[index]);
                    files.Add(imported.Name);
                }
                // If ImportedList is null or empty, importedFiles keeps whatever it held before.
                this.importedFiles = (System.String[])files.ToArray(typeof(System.String));
            }
            if (this.importer.ImportationResultat == 1)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            if (this.importer != null)
            {
                this.importer.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds the editor tabs from scratch, one for each list item that is ticked, has
        /// ReadableCount() equal to 1 and has GetKind() of 1 or 3. tabCount counts only the tabs
        /// created: if items 0 and 2 qualify, their pages are tabPage0 and tabPage1, with
        /// ListViewIndex 0 and 2.
        /// </summary>
        private void BuildEditorTabs()
        {
            this.editorTabs.Controls.Clear();
            this.editorTabs.TabPages.Clear();
            this.editorTabs.ResetTabRegions();
            System.Int32 tabCount = 0;

            foreach (global::L.ImportFileItem item in this.fileList.Items)
            {
                if ((item.Checked == true) && (item.File.ReadableCount() == 1))
                {
                    if ((item.File.GetKind() == 1) || (item.File.GetKind() == 3))
                    {
                        System.Windows.Forms.TabPage page = new System.Windows.Forms.TabPage();
                        this.editorTabs.Controls.Add(page);
                        page.Name = "tabPage" + tabCount.ToString();
                        page.TabIndex = tabCount;
                        page.Text = item.File.GetShownName();
                        page.UseVisualStyleBackColor = true;
                        // The editor receives its page here and is docked to fill it below.
                        // GetEditor later finds it as the page's first control.
                        global::App.Core.ImageEditor editor = new global::App.Core.ImageEditor(page);
                        if (editor != null)
                        {
                            global::M.PhoneDriver.PictureSettings settings = this.driver.GetPictureSettings();
                            // The size limits and export settings from the driver apply only when
                            // settings.MaxSize is positive; otherwise the editor keeps its own defaults.
                            if (settings.MaxSize > 0)
                            {
                                editor.SelectionMaximum = new System.Drawing.Size(settings.Width, settings.Height);
                                editor.SelectionDefault = new System.Drawing.Size(settings.Width, settings.Height);
                                editor.PreviewSize = this.driver.GetPreviewSize(0);
                            }
                            // The file-name length and naming style come from the driver whatever
                            // MaxSize is.
                            editor.MaxFileName = this.driver.GetMaxFileNameLength();
                            editor.FileNameAsSystem = this.driver.UsesPlainFileNames();
                            // ListViewIndex ties the editor back to its row in fileList. Tab
                            // indexes and row indexes differ once unticked or unsupported items
                            // are skipped.
                            editor.ListViewIndex = item.Index;
                            editor.SetStatusStrip(statusStrip);
                            editor.LoadPicture(item.File.GetPath());
                            if (settings.MaxSize > 0)
                            {
                                editor.CreatePreview = settings.HasPreview;
                                editor.ExportFileSize = settings.MaxSize;
                                System.String directory = System.IO.Path.GetDirectoryName(item.File.GetPath());
                                // The export name keeps the source folder and swaps the extension
                                // for settings.Extension, for example "C:\p\a.jpg" with ".gif" becomes
                                // "C:\p\a.gif".
                                editor.ExportFileName = System.IO.Path.Combine(directory, global::System.IO.Path.GetFileNameWithoutExtension(item.File.GetPhoneName()) + settings.Extension);
                                editor.ExportExt = settings.Extension;
                            }
                            editor.Dock = System.Windows.Forms.DockStyle.Fill;
                            page.Controls.Add(editor);
                        }
                        tabCount++;
                    }
                }
            }
            // Skin styling is applied once to the whole tab control, after every page exists.
            global::App.Logging.Localizer2.CurSkin.ApplyStyleToControl(this.editorTabs);
        }

        /// <summary>
        /// Returns the editor on tab tabIndex. It returns null before OnNextClick, when there are
        /// no tabs, or when the index is out of range. It relies on BuildEditorTabs placing the
        /// editor first among the page's controls.
        /// </summary>
        private global::App.Core.ImageEditor GetEditor(System.Int32 tabIndex)
        {
            global::App.Core.ImageEditor editor = null;
            if ((this.editorsShown == true) && (this.editorTabs.TabPages.Count > 0) && (tabIndex >= 0) && (tabIndex < this.editorTabs.TabPages.Count))
            {
                System.Windows.Forms.TabPage page = this.editorTabs.TabPages[tabIndex];
                if (page != null)
                {
                    editor = (global::App.Core.ImageEditor)(page.Controls[0]);
                }
            }
            return editor;
        }

        /// <summary>
        /// Null until an import finishes having reported at least one file.
        /// </summary>
        public System.String[] GetImportedFiles
        {
            get
            {
                return this.importedFiles;
            }
        }

        /// <summary>
        /// Collects the File object of every ticked item, supported or not. Only when there is at
        /// least one does it create a new ImportForm2 and show it with this form and the list.
        /// </summary>
        public void ImportSelected()
        {
            System.Collections.ArrayList files = new System.Collections.ArrayList();
            if (files != null)
            {
                foreach (global::L.ImportFileItem item in this.fileList.Items)
                {
                    if (item.Checked == true)
                    {
                        files.Add(item.File);
                    }
                }
                if (files.Count > 0)
                {
                    this.importer = new ImportForm2(this.phone, 2, this.importHandler, this.driver);
                    this.importer.ShowImportDialog(this, files);
                }
            }
        }
    }
}

namespace App.Logging
{
    public class SimLockPhone : global::App.CallLists.PhoneBase
    {
        private static System.Boolean alertDisabled = false;

        /// <summary>
        /// Factory handed to PhoneBase.Factory by RegisterHandlers, so phones created through it
        /// are SimLockPhone instances.
        /// </summary>
        private static global::App.CallLists.PhoneBase Create()
        {
            return new SimLockPhone();
        }

        /// <summary>
        /// Always returns "0" whether or not the alert is shown; the alert text uses the phone's
        /// name as its format argument.
        /// </summary>
        private static System.String OnSimLocked(global::App.CallLists.PhoneBase iPhone)
        {
            if (alertDisabled == false)
            {
                new AppError(System.String.Format(Localizer2.Translate("MG_ALERT_SIM_LOCK"), iPhone.Name)).Show();
            }
            return "0";
        }

        /// <summary>
        /// Registers Create as the factory of the phones the engine finds, then OnSimLocked as the
        /// handler for the SIM-lock case.
        /// </summary>
        public static void RegisterHandlers()
        {
            // Both subscriptions use +=, so calling RegisterHandlers twice adds each handler
            // twice.
            global::App.CallLists.PhoneBase.Factory += new global::App.CallLists.PhoneBase.PhoneFactory(SimLockPhone.Create);
            global::App.CallLists.PhoneBase.OnAlertSimLock += new global::App.CallLists.PhoneBase.SecurityCodeHandler(SimLockPhone.OnSimLocked);
        }

        public override System.Int32 RefreshInfoFreqInSecs
        {
            get;
        }

        /// <summary>
        /// Any exception from base.Connect is swallowed, so Connect returns normally even when
        /// connecting fails.
        /// </summary>
        public override void Connect()
        {
            try
            {
                base.Connect();
            }
            catch (System.Exception)
            {
                // Ignored
            }
        }
    }

    /// <summary>
    /// Reads phone status through the object that phone.Driver.p() returns. A channel provider must
    /// be set through ChannelProvider before TryRunCommand does anything.
    /// </summary>
    public class PhoneStatusReader
    {
        protected global::Drivers.DriverBridge channelProvider;
        protected global::App.CallLists.PhoneBase phone;

        public PhoneStatusReader(global::App.CallLists.PhoneBase iPhone)
        {
            this.phone = iPhone;
        }

        /// <summary>
        /// Returns false without sending anything unless a channel provider is set, IsConnected is true and
        /// p() exists. The channel is handed back in finally even if the command throws.
        /// </summary>
        public System.Boolean TryRunCommand()
        {
            if ((this.channelProvider != null) && (this.phone.IsConnected == true) && (this.phone.Driver.p() != null))
            {
                global::k.ChannelHandle channel = ((global::O.ChannelProviderBase)this.channelProvider).B(global::M.SessionHandler.ChannelUsageType.PropertyManager, "info");
                if (channel != null)
                {
                    try
                    {
                        this.phone.Driver.p().RefreshCellInfo(channel);
                        return true;
                    }
                    finally
                    {
                        ((global::O.ChannelProviderBase)this.channelProvider).B(channel);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns -1 when the driver or p() is null; otherwise the driver's value is passed
        /// through unchanged.
        /// </summary>
        public System.Int32 BatteryCharge
        {
            get
            {
                if ((this.phone.Driver != null) && (this.phone.Driver.p() != null))
                {
                    return this.phone.Driver.p().GetBatteryCharge();
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Follows the same -1 rule as BatteryCharge.
        /// </summary>
        public System.Int32 SignalQuality
        {
            get
            {
                if ((this.phone.Driver != null) && (this.phone.Driver.p() != null))
                {
                    return this.phone.Driver.p().GetSignalQuality();
                }
                else
                {
                    return -1;
                }
            }
        }

        public global::Drivers.DriverBridge ChannelProvider
        {
            get
            {
                return this.channelProvider;
            }
            set
            {
                this.channelProvider = value;
            }
        }
    }

    internal partial class PhotoBackupEngine
    {
        /// <summary>
        /// Maps a picture Id to the file name saved for it, relative to imageDirectory. Download
        /// skips every picture whose Id is a key here.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.String, System.String> cacheIndex;
        /// <summary>
        /// Holds "name.ext" for each picture that DownloadPicture failed to save; callers read it
        /// through ErrorsList.
        /// </summary>
        private System.Collections.ArrayList errors;
        /// <summary>
        /// Sum of Size over the pictures saved during the current Download.
        /// </summary>
        protected System.Int32 bytesDone;
        /// <summary>
        /// Counts the pictures started so far out of totalFiles pending ones. While a picture is in
        /// progress the count is 1-based.
        /// </summary>
        protected System.Int32 filesDone;
        protected System.Int32 totalFiles;
        protected System.String currentFileName;
        /// <summary>
        /// Set for the span of one Download and cleared in its finally, so progress raised after
        /// that reaches nobody.
        /// </summary>
        protected PhotoBackupEngine.ProgressHandler progressCallback;
        protected global::App.CallLists.PhoneBase phone;
        protected global::CiscoVpn.IPhotoStorage pictureSource;
        protected System.String imageDirectory;
        /// <summary>
        /// Checked before each picture, so the flag on its own stops the loop only between files.
        /// </summary>
        protected bool cancelRequested = false;

        /// <summary>
        /// The index always sits beside the images, as Cache.idx in the given folder.
        /// </summary>
        public static System.String GetIndexPath(System.String iImageDir)
        {
            return System.IO.Path.Combine(iImageDir, "Cache.idx");
        }

        /// <summary>
        /// Reads the layout SaveIndex writes: an Int32 count, then that many pairs of
        /// length-prefixed strings (Id, file name). Pairs whose file no longer exists in the folder
        /// are dropped. Any failure, such as a truncated file or a repeated Id, stops reading and
        /// returns the entries loaded so far. A missing file gives an empty dictionary.
        /// </summary>
        public static System.Collections.Generic.Dictionary<System.String, System.String> LoadIndex(System.String iImageDir)
        {
            System.Collections.Generic.Dictionary<System.String, System.String> index = new System.Collections.Generic.Dictionary<System.String, System.String>();
            try
            {
                if (System.IO.File.Exists(GetIndexPath(iImageDir)) == true)
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.FileStream(GetIndexPath(iImageDir), System.IO.FileMode.Open)))
                    {
                        System.Int32 count = reader.ReadInt32();
                        while (count > 0)
                        {
                            count--;
                            System.String key = reader.ReadString();
                            System.String fileName = reader.ReadString();
                            if (System.IO.File.Exists(System.IO.Path.Combine(iImageDir, fileName)) == true)
                            {
                                index.Add(key, fileName);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return index;
        }

        /// <summary>
        /// Downloads without progress reporting, through a fresh engine and so a freshly loaded
        /// index.
        /// </summary>
        public static void Backup(global::App.CallLists.PhoneBase iPhone, System.String iImageDir)
        {
            BackupWithProgress(iPhone, iImageDir, null);
        }

        public static void BackupWithProgress(global::App.CallLists.PhoneBase iPhone, System.String iImageDir, ProgressHandler iProgressDel)
        {
            PhotoBackupEngine engine = new PhotoBackupEngine(iPhone, iImageDir);
            engine.Run(iProgressDel);
        }

        /// <summary>
        /// Opens a ContainerFileSystem channel named "PhotoBackup" and downloads only when the
        /// driver's photo system is an IPhotoStorage. The channel is closed in finally, whether or
        /// not it was used or Download threw.
        /// </summary>
        public void Run(PhotoBackupEngine.ProgressHandler iProgressDel)
        {
            global::k.ChannelHandle channel = phone.OpenChannel(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, "PhotoBackup");
            try
            {
                pictureSource = phone.Driver.GetPhotoSystem() as global::CiscoVpn.IPhotoStorage;
                if (pictureSource != null)
                {
                    Download(channel, iProgressDel);
                }
            }
            finally
            {
                channel.Close();
            }
        }

        /// <summary>
        /// Removes \, /, :, ? and * rather than replacing them, so "a/b:c" becomes "abc". A name
        /// that is empty, or made only of these characters, becomes "0000".
        /// </summary>
        protected static System.String SanitizeFileName(System.String iName)
        {
            System.String name = iName.Replace("\\", "").Replace("/", "").Replace(":", "").Replace("?", "").Replace("*", "");
            if (System.String.IsNullOrEmpty(name) == true)
            {
                name = "0000";
            }
            return name;
        }

        /// <summary>
        /// ImageDir is set first, so the index is loaded from the destination and the folder is
        /// created there. Folder-creation failures are swallowed here, as in the setter.
        /// </summary>
        public PhotoBackupEngine(global::App.CallLists.PhoneBase iPhone, System.String iDestPath)
        {
            this.phone = iPhone;
            ImageDir = iDestPath;
            cacheIndex = PhotoBackupEngine.LoadIndex(ImageDir);
            errors = new System.Collections.ArrayList();
            try
            {
                if (System.IO.Directory.Exists(this.imageDirectory) == false)
                {
                    System.IO.Directory.CreateDirectory(this.imageDirectory);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the layout LoadIndex reads, truncating any existing Cache.idx. Failures are
        /// swallowed, so the in-memory index can be newer than the file. Download adds entries only
        /// in memory, so downloads are skipped next time only after this runs.
        /// </summary>
        public void SaveIndex()
        {
            try
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(new System.IO.FileStream(PhotoBackupEngine.GetIndexPath(ImageDir), System.IO.FileMode.Create)))
                {
                    writer.Write(cacheIndex.Count);
                    foreach (System.String key in cacheIndex.Keys)
                    {
                        writer.Write(key);
                        writer.Write(cacheIndex[key]);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// PhotoBackupForm calls this on the UI thread while Download runs on a worker. It raises
        /// the flag checked between pictures and also calls Cancel on the photo source when one is
        /// set.
        /// </summary>
        public void Cancel()
        {
            this.cancelRequested = true;
            if (this.pictureSource != null)
            {
                this.pictureSource.Cancel();
            }
        }

        /// <summary>
        /// Resets the counters, lists every picture on the phone, keeps only those whose Id is not
        /// in cacheIndex and downloads them one by one. For example, 5 listed pictures with 3
        /// already indexed give totalFiles 2.
        /// </summary>
        public void Download(global::k.ChannelHandle iChannel, PhotoBackupEngine.ProgressHandler iProgressDel)
        {
            this.cancelRequested = false;
            // Hands ReportProgressDetail to the channel as a ChannelStateHandler. While
            // progressCallback is set, calls to it reach the caller with the current file name and
            // counters.
            iChannel.g(new global::k.ChannelHandle.ChannelStateHandler(this.ReportProgressDetail));
            this.progressCallback = iProgressDel;
            this.currentFileName = "";
            this.filesDone = 0;
            this.totalFiles = 0;
            System.Collections.ArrayList pending = new System.Collections.ArrayList();
            System.Collections.ArrayList pictures = new System.Collections.ArrayList();
            this.pictureSource.ListPhotos(iChannel.Channel, pictures);
            System.Int32 totalSize = 0;
            foreach (global::CellBroadcast.IMediaItem picture in pictures)
            {
                totalSize += picture.Size;
                if (this.cacheIndex.ContainsKey(picture.Id) == false)
                {
                    pending.Add(picture);
                }
            }
            this.bytesDone = 0;
            this.filesDone = 0;
            this.totalFiles = pending.Count;
            try
            {
                foreach (global::CellBroadcast.IMediaItem picture in pending)
                {
                    // Cancelling throws l.UserCancelledException, which stops the loop; the finally below still clears
                    // the callback.
                    if (this.cancelRequested == true)
                    {
                        throw new global::l.UserCancelledException();
                    }
                    // Incremented before the download, so reports during it carry a 1-based file
                    // position, which OnProgress turns into filesDone - 1 finished files.
                    this.filesDone++;
                    this.currentFileName = picture.Name;
                    System.String savedName = this.DownloadPicture(iChannel, picture.Id, picture.Name, picture.Extension);
                    if (savedName != null)
                    {
                        this.bytesDone += picture.Size;
                        // A saved picture joins the index at once, so a later Download in the same
                        // engine skips it even before SaveIndex runs.
                        this.cacheIndex.Add(picture.Id, savedName);
                    }
                    else
                    {
                        this.errors.Add(picture.Name + "." + picture.Extension);
                    }
                }
            }
            finally
            {
                this.progressCallback = null;
            }
        }

        /// <summary>
        /// Reports with target and unit both set to 0.
        /// </summary>
        protected void ReportProgress(System.Int32 iPos, System.Int32 iMax)
        {
            ReportProgressDetail(iPos, iMax, 0, 0);
        }

        /// <summary>
        /// Forwards channel progress with the engine's file name and counters. It does nothing
        /// outside a Download.
        /// </summary>
        protected void ReportProgressDetail(System.Int32 iPos, System.Int32 iMax, System.Int32 target, System.Int32 unit)
        {
            if (this.progressCallback != null)
            {
                this.progressCallback(this.currentFileName, this.filesDone, this.totalFiles, iPos, iMax, target, unit);
            }
        }

        /// <summary>
        /// The setter creates the folder when it is missing. If that throws, the error is swallowed
        /// and the previous value is kept.
        /// </summary>
        public System.String ImageDir
        {
            get
            {
                return this.imageDirectory;
            }
            set
            {
                try
                {
                    if (System.IO.Directory.Exists(value) == false)
                    {
                        System.IO.Directory.CreateDirectory(value);
                    }
                    this.imageDirectory = value;
                }
                catch
                {
                }
            }
        }

        public System.Collections.ArrayList ErrorsList
        {
            get { return this.errors; }
        }

        /// <summary>
        /// Reports the current file name, its 1-based position among the pending files, progress
        /// iPos of iMax within that file, and the target and unit values received unchanged.
        /// </summary>
        public delegate void ProgressHandler(System.String iFileName, System.Int32 iFilePos, System.Int32 iFileMax, System.Int32 iPos, System.Int32 iMax, System.Int32 target, System.Int32 unit);
    }
    
    /// <summary>
    /// Modeless form whose single button walks through Download, Cancel and Exit. The download runs
    /// on a thread-pool thread and reports back through OnProgress.
    /// </summary>
    internal class PhotoBackupForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button downloadButton = null;
        private System.Windows.Forms.CheckBox deleteCheckBox = null;
        private System.Windows.Forms.TextBox destinationTextBox = null;
        private System.Windows.Forms.ProgressBar fileProgressBar = null;
        private System.Windows.Forms.Label fileProgressLabel = null;
        private System.Windows.Forms.Label destinationLabel = null;
        private System.Windows.Forms.Label helpLabel = null;
        private System.Windows.Forms.Label overallProgressLabel = null;
        private System.Windows.Forms.ProgressBar overallProgressBar = null;
        private System.ComponentModel.Container components = null;
        protected global::App.CallLists.PhoneBase phone;
        protected PhotoBackupEngine engine;
        /// <summary>
        /// Starts at DOWNLOAD, the enum's default value, because nothing sets it before the first
        /// click.
        /// </summary>
        protected PhotoBackupForm.ProgressState state;

        /// <summary>
        /// The form shows itself at the end of the constructor, so creating it is enough to display
        /// it.
        /// </summary>
        public PhotoBackupForm(global::App.CallLists.PhoneBase iPhone)
        {
            InitializeComponent();
            this.phone = iPhone;
            // The engine is created with a null destination, and the read-only box shows whatever
            // ImageDir then holds.
            engine = new PhotoBackupEngine(this.phone, null);
            destinationTextBox.Text = engine.ImageDir;
            base.Show();
        }

        protected override void Dispose(System.Boolean disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. Both progress bars and their labels start hidden and appear only
        /// once a download starts.
        /// </summary>
        private void InitializeComponent()
        {
            this.fileProgressBar = new System.Windows.Forms.ProgressBar();
            this.fileProgressLabel = new System.Windows.Forms.Label();
            this.downloadButton = new System.Windows.Forms.Button();
            this.deleteCheckBox = new System.Windows.Forms.CheckBox();
            this.destinationTextBox = new System.Windows.Forms.TextBox();
            this.destinationLabel = new System.Windows.Forms.Label();
            this.helpLabel = new System.Windows.Forms.Label();
            this.overallProgressLabel = new System.Windows.Forms.Label();
            this.overallProgressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // f_Progress
            // 
            this.fileProgressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.fileProgressBar.Location = new System.Drawing.Point(40, 40);
            this.fileProgressBar.Name = "f_Progress";
            this.fileProgressBar.Size = new System.Drawing.Size(416, 23);
            this.fileProgressBar.TabIndex = 0;
            this.fileProgressBar.Visible = false;
            // 
            // f_ProgressLabel
            // 
            this.fileProgressLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.fileProgressLabel.Location = new System.Drawing.Point(40, 24);
            this.fileProgressLabel.Name = "f_ProgressLabel";
            this.fileProgressLabel.Size = new System.Drawing.Size(408, 16);
            this.fileProgressLabel.TabIndex = 3;
            this.fileProgressLabel.Visible = false;
            // 
            // f_DownloadBtn
            // 
            this.downloadButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.downloadButton.Location = new System.Drawing.Point(384, 200);
            this.downloadButton.Name = "f_DownloadBtn";
            this.downloadButton.Size = new System.Drawing.Size(80, 23);
            this.downloadButton.TabIndex = 4;
            this.downloadButton.Text = "Download";
            this.downloadButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // f_DeleteCheck
            // 
            this.deleteCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.deleteCheckBox.Location = new System.Drawing.Point(40, 200);
            this.deleteCheckBox.Name = "f_DeleteCheck";
            this.deleteCheckBox.Size = new System.Drawing.Size(160, 24);
            this.deleteCheckBox.TabIndex = 5;
            this.deleteCheckBox.Text = "Delete file from the phone ";
            // 
            // f_DestEdit
            // 
            this.destinationTextBox.Location = new System.Drawing.Point(40, 152);
            this.destinationTextBox.Name = "f_DestEdit";
            this.destinationTextBox.ReadOnly = true;
            this.destinationTextBox.Size = new System.Drawing.Size(376, 20);
            this.destinationTextBox.TabIndex = 6;
            this.destinationTextBox.Text = "";
            // 
            // f_DestLabel
            // 
            this.destinationLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.destinationLabel.Location = new System.Drawing.Point(40, 136);
            this.destinationLabel.Name = "f_DestLabel";
            this.destinationLabel.Size = new System.Drawing.Size(184, 16);
            this.destinationLabel.TabIndex = 7;
            this.destinationLabel.Text = "Destination folder:";
            // 
            // f_HelpLabel
            // 
            this.helpLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.helpLabel.Location = new System.Drawing.Point(40, 16);
            this.helpLabel.Name = "f_HelpLabel";
            this.helpLabel.Size = new System.Drawing.Size(416, 104);
            this.helpLabel.TabIndex = 8;
            this.helpLabel.Text = "Click \"Download\" to retreived your pictures from your handset";
            // 
            // f_OProgressLabel
            // 
            this.overallProgressLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.overallProgressLabel.Location = new System.Drawing.Point(40, 80);
            this.overallProgressLabel.Name = "f_OProgressLabel";
            this.overallProgressLabel.Size = new System.Drawing.Size(408, 16);
            this.overallProgressLabel.TabIndex = 10;
            this.overallProgressLabel.Visible = false;
            // 
            // f_OProgress
            // 
            this.overallProgressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.overallProgressBar.Location = new System.Drawing.Point(40, 96);
            this.overallProgressBar.Name = "f_OProgress";
            this.overallProgressBar.Size = new System.Drawing.Size(416, 23);
            this.overallProgressBar.TabIndex = 9;
            this.overallProgressBar.Visible = false;
            // 
            // PhotoBackupProgress
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(472, 238);
            this.Controls.Add(this.overallProgressLabel);
            this.Controls.Add(this.overallProgressBar);
            this.Controls.Add(this.destinationLabel);
            this.Controls.Add(this.destinationTextBox);
            this.Controls.Add(this.deleteCheckBox);
            this.Controls.Add(this.downloadButton);
            this.Controls.Add(this.fileProgressLabel);
            this.Controls.Add(this.fileProgressBar);
            this.Controls.Add(this.helpLabel);
            this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Name = "PhotoBackupProgress";
            this.Text = "PhotoBackupProgress";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs on a thread-pool thread; control updates here and in OnProgress are passed to the UI thread.
        /// </summary>
        private void RunBackup(System.Object iUnused)
        {
            // Only System.ApplicationException is caught and turned into an error message. The
            // final UI update runs through Invoke whenever the download returns or throws one of
            // those.
            AppError error = null;
            try
            {
                global::k.ChannelHandle channel = this.phone.OpenChannel(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, "PhotoBackup");
                try
                {
                    // Download is called directly with OnProgress, so the channel is opened and
                    // closed here rather than by Run.
                    this.engine.Download(channel, new PhotoBackupEngine.ProgressHandler(this.OnProgress));
                }
                finally
                {
                    channel.Close();
                }
            }
            catch (System.ApplicationException exception)
            {
                error = new AppError(exception);
            }
            // The captured error decides the message. Switching to EXIT makes the next click close
            // the form.
            this.Invoke((System.Windows.Forms.MethodInvoker)delegate
            {
                if (error == null)
                {
                    this.helpLabel.Text = "Sucess";
                }
                else
                {
                    this.helpLabel.Text = "Failed: " + error.ToString();
                }
                this.SetState(PhotoBackupForm.ProgressState.EXIT);
                this.helpLabel.Visible = true;
                this.fileProgressLabel.Visible = false;
                this.fileProgressBar.Visible = false;
                this.overallProgressLabel.Visible = false;
                this.overallProgressBar.Visible = false;
            });
        }

        /// <summary>
        /// One button drives three states: DOWNLOAD queues RunBackup and turns the button into
        /// Cancel, CANCEL asks the engine to stop, and EXIT closes the form. CANCEL does not change
        /// the state, so the button reads Cancel until RunBackup ends and sets EXIT.
        /// </summary>
        private void OnButtonClick(System.Object sender, System.EventArgs e)
        {
            switch (state)
            {
                case PhotoBackupForm.ProgressState.DOWNLOAD:
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.RunBackup));
                    SetState(PhotoBackupForm.ProgressState.CANCEL);
                    this.overallProgressLabel.Text = "Overall progress";
                    this.helpLabel.Visible = false;
                    this.fileProgressLabel.Visible = true;
                    this.fileProgressBar.Visible = true;
                    this.overallProgressLabel.Visible = true;
                    this.overallProgressBar.Visible = true;
                    break;

                case PhotoBackupForm.ProgressState.CANCEL:
                    this.engine.Cancel();
                    break;

                case PhotoBackupForm.ProgressState.EXIT:
                    this.Close();
                    break;
            }
        }

        /// <summary>
        /// Re-invokes itself on the UI thread when called from the worker. Invoke waits, so the
        /// download pauses until the controls are updated.
        /// </summary>
        protected void OnProgress(System.String iFileName, System.Int32 iFilePos, System.Int32 iFileMax, System.Int32 iPos, System.Int32 iMax, System.Int32 target, System.Int32 unit)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new PhotoBackupEngine.ProgressHandler(this.OnProgress), new System.Object[] { iFileName, iFilePos, iFileMax, iPos, iMax, target, unit });
                return;
            }
            // An empty file name, such as before any picture starts, updates only the per-file
            // bar.
            if (System.String.IsNullOrEmpty(iFileName) == true)
            {
                this.fileProgressLabel.Text = "Loading picture list...";
            }
            else
            {
                this.fileProgressLabel.Text = "Loading " + iFileName + "...";
                this.overallProgressLabel.Text = "File " + iFilePos + " on " + iFileMax;
                // The overall bar uses 100 steps per file. File 2 of 4 at 30 of 60 gives Maximum
                // 400 and Value 100 + 3000 / 60 = 150.
                this.overallProgressBar.Maximum = iFileMax * 100;
                this.overallProgressBar.Value = (iFilePos - 1) * 100 + iPos * 100 / iMax;
            }
            this.fileProgressBar.Maximum = iMax;
            this.fileProgressBar.Value = iPos;
        }

        /// <summary>
        /// Only CANCEL and EXIT relabel the button; DOWNLOAD leaves the text as it is.
        /// </summary>
        protected void SetState(PhotoBackupForm.ProgressState iState)
        {
            this.state = iState;
            switch (this.state)
            {
                case PhotoBackupForm.ProgressState.CANCEL:
                    this.downloadButton.Text = "Cancel";
                    break;

                case PhotoBackupForm.ProgressState.EXIT:
                    this.downloadButton.Text = "Exit";
                    break;
            }
        }

        protected enum ProgressState
        {
            DOWNLOAD,
            CANCEL,
            EXIT
        }
    }
    
    public class PhoneNumberParser
    {
        /// <summary>
        /// Splits a ';'-separated list into its numbers, each made of digits, '+', '*' and '#', and
        /// optionally followed by a &lt;...&gt; tag that is dropped. A trailing ';' is added when
        /// missing so the last entry matches too; "0612;+33*5&lt;Home&gt;" gives ["0612", "+33*5"].
        /// An empty string returns null rather than an empty array. Text that is not a number is
        /// skipped, so "abc;12" gives ["12"].
        /// </summary>
        public static System.String[] SplitNumbers(System.String strTo)
        {
            System.Collections.ArrayList numbers = new System.Collections.ArrayList();
            System.String[] result = null;
            System.Int32 length = strTo.Length;
            if (length > 0)
            {
                if (strTo[length - 1] != ';')
                {
                    strTo += ";";
                }
                length = strTo.Length;
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("(((?<number>[0-9\\+\\*\\#]+)(\\<[^<^>]*\\>)?);)");
                System.Text.RegularExpressions.Match match = regex.Match(strTo);
                while (match.Success == true)
                {
                    numbers.Add(match.Groups["number"].Value);
                    match = match.NextMatch();
                }
                result = (System.String[])numbers.ToArray(typeof(System.String));
            }
            return result;
        }

        public static void ShowMessage(global::App.Contacts.NumberParserMessage msg)
        {
        }
    }
}
