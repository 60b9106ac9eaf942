using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.CallHistory;
using App.CallLists;
using App.Localization;
using App.Logging;
using Configuration;

namespace App.Gallery
{
    public partial class PhoneForm
    {
        /// <summary>
        /// Adds the event files iFiles to the folder iFolder; iTree tells they were dropped on the
        /// folder tree.
        /// </summary>
        private delegate void EventsDropHandler(string[] iFiles, Connections.Repository iFolder, bool iTree);

        #region Members of the shown items

        private CommandTable commands;
        private GroupBar groupBar;
        private global::c.MediaViewer mediaViewer;
        private global::App.CallHistory.Repository contactsFolder;
        private global::App.CallHistory.Repository dragStartContactsFolder;
        private Connections.Repository eventsFolder;
        private global::K.FileSystemAccess fileSystem;
        private IMailboxNode messagesFolder;
        private IMailboxNode shownColumnsFolder;
        private EventsDropHandler eventsDropHandler;
        private RepositoryEvent[] alc;
        private global::App.Telephony.CallLog2 callLog;
        private bool showUnreadOnly;

        #endregion

        #region Constructor

        /// <summary>
        /// The phone explorer of iPhone: its groups (messages, contacts, events, to-dos, files,
        /// calls) as the phone supports them. The window shows itself.
        /// </summary>
        public PhoneForm(PhoneBase iPhone)
        {
            this.phone = iPhone;
            this.DataDirectory = Path.Combine(Path.Combine(Path.GetTempPath(), "PhoneExplorer"), PhoneForm.SafeName(iPhone.DeviceId));
            Directory.CreateDirectory(this.DataDirectory);
            this.InitializeComponent();
            this.AddPanelImages();

            this.inboxColumns = new ColumnSettings(0, 1);
            this.outboxColumns = new ColumnSettings(0, 1);
            this.sentColumns = new ColumnSettings(0, 1);
            this.draftColumns = new ColumnSettings(0, 1);
            this.trashColumns = new ColumnSettings(0, 1);
            this.eventsColumns = new ColumnSettings(0, 1);
            this.todosColumns = new ColumnSettings(0, 1);
            this.fileColumns = new ColumnSettings(0, 1);
            this.callsColumns = new ColumnSettings(0, 1);
            this.syncedFolderId = "";
            this.contactSource = "";
            this.itemIndex = -1;
            this.renameIndex = -1;
            this.userActionEnabled = true;
            this.currentView = ViewType.Undef;

            if (Localizer2.CurSkin != null)
            {
                this.backGroundPanels = Localizer2.CurSkin.BkGndPanels;
                this.backGroundGroupBox = Localizer2.CurSkin.BkGndGroupBox;
                this.shadowBackGroundGroupBox = Localizer2.CurSkin.ShadowBkGndGroupBox;
            }
            else
            {
                this.backGroundPanels = SystemColors.Window;
                this.backGroundGroupBox = SystemColors.Control;
                this.shadowBackGroundGroupBox = SystemColors.ControlDark;
            }

            this.defaultViewer = new DefaultViewer(this);
            this.pictureViewer = new PictureViewer(this);
            this.contactViewer = new ContactViewer(this);
            this.messageViewer = new FileListViewer(this);
            this.eventViewer = new EventViewer(this);
            this.mediaViewer = new global::c.MediaViewer();
            this.AddViewer(this.defaultViewer);
            this.AddViewer(this.pictureViewer);
            this.AddViewer(this.contactViewer);
            this.AddViewer(this.messageViewer);
            this.AddViewer(this.eventViewer);
            this.AddViewer(this.mediaViewer);

            this.commands = new CommandTable();
            this.commands.Add(this.menuStrip1);
            this.commands.Updating += new EventHandler(this.OnCommandsUpdating);
            this.groupBar = new GroupBar(this.treeViewGroups);
            this.groupBar.GroupChanged += new EventHandler(this.OnGroupChanged);

            this.eventsRefreshHandler = new RefreshHandler(this.ShowEvents);
            this.contactsRefreshHandler = new RefreshHandler(this.RefreshContactsTree);
            this.contactsDropHandler = new ContactsDropHandler(this.PasteContactFiles);
            this.eventsDropHandler = new EventsDropHandler(this.AddEventFiles);
            this.dragWorkHandler = new WorkHandler(this.StartContactsDrag);
            this.fileSystem = iPhone.FileSystem;
            this.phoneDriver = iPhone.FileSystem;

            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.BuildGroups();
            this.UpdateTitle();
            this.Show();
            this.timerPhonePresence.Enabled = true;
            this.OnPresenceTimerTick(this, EventArgs.Empty);
        }

        private static string SafeName(string iName)
        {
            string name = string.IsNullOrEmpty(iName) ? "phone" : iName;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        /// <summary>
        /// The viewers show pictures of the panels' image list (the alarm one is the fifth), so
        /// it holds plain ones.
        /// </summary>
        private void AddPanelImages()
        {
            for (int i = 0; i < 8; i++)
            {
                this.imageList1.Images.Add(new Bitmap(16, 16));
            }
        }

        /// <summary>
        /// The groups the phone supports, then the welcome group shown first.
        /// </summary>
        private void BuildGroups()
        {
            this.groupBar.Clear();
            this.groupBar.Add(new PhoneGroupNode("welcome", PhoneGroup.Welcome, Localize("LB_WELCOME")));
            if (this.phone.HasSmsSupport || this.phone.HasMmsStorage)
            {
                this.groupBar.Add(new PhoneGroupNode("messages", PhoneGroup.Messages, Localize("LB_MESSAGES")));
            }
            if (this.phone.HasSimContacts || this.phone.HasPhoneContacts)
            {
                this.groupBar.Add(new PhoneGroupNode("contacts", PhoneGroup.Contacts, Localize("LB_CONTACTS")));
            }
            if (this.phone.HasEvents)
            {
                this.groupBar.Add(new PhoneGroupNode("events", PhoneGroup.Events, Localize("LB_EVENTS")));
            }
            if (this.phone.HasToDos)
            {
                this.groupBar.Add(new PhoneGroupNode("todos", PhoneGroup.Todos, Localize("LB_TODOS")));
            }
            if (this.phone.HasFileSystem)
            {
                this.groupBar.Add(new PhoneGroupNode("files", PhoneGroup.Files, Localize("LB_FILES")));
            }
            if (this.phone.CanManageCalls || this.phone.HasCallsHistory)
            {
                this.groupBar.Add(new PhoneGroupNode("calls", PhoneGroup.Calls, Localize("LB_CALLS")));
            }
            this.welcomePanel.ClearItems();
            foreach (PhoneGroupNode node in this.treeViewGroups.Nodes)
            {
                if (node.Group != PhoneGroup.Welcome)
                {
                    GalleryItem item = new GalleryItem(node.Text, null, node.Group);
                    item.ItemClicked += new EventHandler<GalleryItem.ItemClickedEventArgs>(this.OnWelcomeItemClicked);
                    this.welcomePanel.AddItem(item);
                }
            }
            this.groupBar.Show(PhoneGroup.Welcome);
        }

        private void OnWelcomeItemClicked(object sender, GalleryItem.ItemClickedEventArgs e)
        {
            this.groupBar.Show((PhoneGroup)e.Object);
        }

        #endregion

        #region Groups and commands

        /// <summary>
        /// Shows the tree, the list and the commands of the group chosen.
        /// </summary>
        private void OnGroupChanged(object sender, EventArgs e)
        {
            PhoneGroup group = this.CurrentGroup;
            this.treeViewMessages.Visible = group == PhoneGroup.Messages;
            this.treeViewContacts.Visible = group == PhoneGroup.Contacts;
            this.treeViewEvents.Visible = group == PhoneGroup.Events || group == PhoneGroup.Todos;
            this.treeViewFiles.Visible = group == PhoneGroup.Files || group == PhoneGroup.Files2;
            this.treeViewCalls.Visible = group == PhoneGroup.Calls;
            this.listViewMessages.Visible = group == PhoneGroup.Messages;
            this.listViewContacts.Visible = group == PhoneGroup.Contacts;
            this.listViewEvents.Visible = group == PhoneGroup.Events || group == PhoneGroup.Todos;
            this.listViewFiles.Visible = group == PhoneGroup.Files || group == PhoneGroup.Files2;
            this.listViewCalls.Visible = group == PhoneGroup.Calls;
            this.UpdateWelcomePanel();
            foreach (ToolStripMenuItem menu in this.menuStrip1.Items)
            {
                menu.Available = menu.Name == "file" || menu.Name == "view" || string.Compare(menu.Name, this.groupBar.GetCurrent().GetCommandName(), true) == 0
                    || (menu.Name == "events" && group == PhoneGroup.Todos);
            }
            this.toolStripPanels.Items.Clear();
            ToolStripMenuItem groupMenu = this.menuStrip1.Items[group == PhoneGroup.Todos ? "events" : this.groupBar.GetCurrent().GetCommandName()] as ToolStripMenuItem;
            if (groupMenu != null)
            {
                ToolStripItem[] items = new ToolStripItem[groupMenu.DropDownItems.Count];
                groupMenu.DropDownItems.CopyTo(items, 0);
                this.AddToolStripButtons(this.toolStripPanels, items);
            }
            switch (group)
            {
                case PhoneGroup.Messages:
                    this.RefreshMessages();
                    this.ShowView(ViewType.Default, false, null);
                    break;
                case PhoneGroup.Contacts:
                    this.BuildContactTree(true);
                    this.ShowView(ViewType.Default, false, null);
                    break;
                case PhoneGroup.Events:
                case PhoneGroup.Todos:
                    this.eventsGroup = group;
                    this.BuildEventTree(true);
                    this.ShowView(ViewType.Default, false, null);
                    break;
                case PhoneGroup.Files:
                case PhoneGroup.Files2:
                    this.RefreshFolders();
                    this.ShowView(ViewType.Default, false, null);
                    break;
                case PhoneGroup.Calls:
                    this.ShowCallLog();
                    this.ShowView(ViewType.Default, false, null);
                    break;
                default:
                    this.ShowView(ViewType.Welcome, false, null);
                    break;
            }
            this.UpdateGroupStatus();
            this.commands.UpdateAll();
            this.UpdateToolStripSeparators(this.toolStripPanels);
        }

        private void OnToolStripItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            this.OnCommandClick(e.ClickedItem, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the command named iName: a group name shows the group.
        /// </summary>
        private void ShowGroupCommand(string iName)
        {
            this.groupBar.ShowByName(iName);
        }

        private void OnRefreshKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5 && !e.Handled)
            {
                e.Handled = true;
                this.RefreshShownGroup(true);
            }
        }

        /// <summary>
        /// Runs the command named iName.
        /// </summary>
        private void RunCommand(string iName)
        {
            switch (iName)
            {
                case "close": this.Close(); break;
                case "phonesettings": this.ShowPhoneSettings(); break;
                case "backup": this.ShowBackupRestore(BackupRestoreForm.BackupMode.Backup); break;
                case "restore": this.ShowBackupRestore(BackupRestoreForm.BackupMode.Restore); break;
                case "iconview": this.SetFilesView(View.LargeIcon, iName); break;
                case "listview": this.SetFilesView(View.List, iName); break;
                case "detailsview": this.SetFilesView(View.Details, iName); break;
                case "sendreceive": this.SendAndReceiveMessages(); this.RefreshMessages(); break;
                case "synccontacts": this.SynchronizeContacts(true, true); break;
                case "newcontact": this.NewContact(); break;
                case "importcontacts": this.ImportContacts(); break;
                case "exportcontacts": this.ExportContacts(); break;
                case "printcontacts": this.PrintContacts(); break;
                case "removeduplicates": this.RemoveDuplicates(); break;
                case "syncevents": this.SynchronizeItems(true, true); break;
                case "newevent": this.NewEvent(); break;
                case "deleteevent": this.OnDeleteEvents(this, EventArgs.Empty); break;
                case "syncfiles": this.SynchronizeFiles(false); this.RefreshFolders(); break;
                case "downloadall": this.DownloadAllFiles(); break;
                case "deletefile": this.OnDeleteFiles(this, EventArgs.Empty); break;
                case "exportfile": this.ExportSelectedFile(); break;
                case "uploadfile": this.AddFilesToFolder(); break;
                case "editpicture": this.EditSelectedPicture(); break;
                case "synccalls": this.ReadCallLog(); break;
                case "dialcall": this.DialSelectedCall(); break;
                case "deletecall": this.OnCallItemsClick(this, EventArgs.Empty); break;
                case "newmessage": this.OnNewMessage(this, EventArgs.Empty); break;
                case "reply": this.OnReplyClick(this, EventArgs.Empty); break;
                case "forward": this.OnForwardClick(this, EventArgs.Empty); break;
                case "deletemessage": this.OnDeleteClick(this, EventArgs.Empty); break;
                case "showall": this.OnShowAllMessages(this, EventArgs.Empty); break;
                case "showunread": this.OnShowUnreadMessages(this, EventArgs.Empty); break;
                case "editcontact": this.OnEditContact(this, EventArgs.Empty); break;
                case "deletecontact": this.OnDeleteContacts(this, EventArgs.Empty); break;
                case "cutcontact": this.OnCutContacts(this, EventArgs.Empty); break;
                case "copycontact": this.OnCopyContacts(this, EventArgs.Empty); break;
                case "pastecontact": this.OnPasteContacts(this, EventArgs.Empty); break;
                case "internationalize": this.OnOpenSettings(this, EventArgs.Empty); break;
                case "sendcontactmessage": this.OnSendContactMessage(this, EventArgs.Empty); break;
                case "showdialer": this.OnShowPhoneBookClick(this, EventArgs.Empty); break;
                case "editevent": this.OnEditEvent(this, EventArgs.Empty); break;
                case "cutevent": this.OnCutEvents(this, EventArgs.Empty); break;
                case "copyevent": this.OnCopyEvents(this, EventArgs.Empty); break;
                case "pasteevent": this.OnPasteEvents(this, EventArgs.Empty); break;
                case "download": this.OnDownloadSelected(this, EventArgs.Empty); break;
                case "openfile": this.OnFileOpen(this, EventArgs.Empty); break;
                case "renamefile": this.BeginRename(this, EventArgs.Empty); break;
                case "copyfile": this.OnCopyFiles(this, EventArgs.Empty); break;
                case "pastefile": this.OnPasteFiles(this, EventArgs.Empty); break;
                default: this.ShowGroupCommand(iName); break;
            }
        }

        /// <summary>
        /// Enables the commands for the phone's state and the selection.
        /// </summary>
        private void OnCommandsUpdating(object sender, EventArgs e)
        {
            bool ready = this.status == SessionState.PhoneReady;
            bool contacts = this.contactsFolder != null;
            bool writable = contacts && this.contactsFolder.CanWriteContact;
            int contactCount = this.listViewContacts.SelectedItems.Count;
            this.commands.Get("sendreceive").SetEnabled(ready && this.phone.MsgMgr != null);
            this.commands.Get("newmessage").SetEnabled(this.phone.MsgMgr != null && this.phone.MsgMgr.CanSend);
            this.commands.Get("reply").SetEnabled(this.listViewMessages.SelectedItems.Count == 1);
            this.commands.Get("forward").SetEnabled(this.listViewMessages.SelectedItems.Count == 1);
            this.commands.Get("deletemessage").SetEnabled(this.IsMsgCanBeDeleted);
            this.commands.Get("synccontacts").SetEnabled(ready);
            this.commands.Get("newcontact").SetEnabled(writable);
            this.commands.Get("editcontact").SetEnabled(contactCount == 1);
            this.commands.Get("deletecontact").SetEnabled(writable && contactCount > 0);
            this.commands.Get("cutcontact").SetEnabled(writable && contactCount > 0);
            this.commands.Get("copycontact").SetEnabled(contactCount > 0);
            this.commands.Get("pastecontact").SetEnabled(writable);
            this.commands.Get("importcontacts").SetEnabled(writable);
            this.commands.Get("exportcontacts").SetEnabled(contacts && this.contactsFolder.Contacts.Length > 0);
            this.commands.Get("printcontacts").SetEnabled(contacts && this.contactsFolder.Contacts.Length > 0);
            this.commands.Get("removeduplicates").SetEnabled(writable && this.contactsFolder.Contacts.Length > 1);
            this.commands.Get("internationalize").SetEnabled(writable && contactCount > 0);
            this.commands.Get("sendcontactmessage").SetEnabled(contactCount == 1 && this.phone.CanManageCalls);
            this.commands.Get("showdialer").SetEnabled(this.phone.CanManageCalls);
            bool events = this.eventsFolder != null;
            this.commands.Get("syncevents").SetEnabled(ready);
            this.commands.Get("newevent").SetEnabled(events && this.eventsFolder.CanWriteEvent);
            this.commands.Get("editevent").SetEnabled(this.listViewEvents.SelectedItems.Count == 1);
            this.commands.Get("deleteevent").SetEnabled(events && this.eventsFolder.CanWriteEvent && this.listViewEvents.SelectedItems.Count > 0);
            this.commands.Get("cutevent").SetEnabled(events && this.eventsFolder.CanWriteEvent && this.listViewEvents.SelectedItems.Count > 0);
            this.commands.Get("copyevent").SetEnabled(this.listViewEvents.SelectedItems.Count > 0);
            this.commands.Get("pasteevent").SetEnabled(events && this.eventsFolder.CanWriteEvent);
            this.commands.Get("syncfiles").SetEnabled(ready && this.fileSystem != null);
            this.commands.Get("uploadfile").SetEnabled(ready && this.fileSystem != null && !this.fileSystem.IsReadOnly && this.currentFolder != null);
            this.commands.Get("openfile").SetEnabled(this.listViewFiles.SelectedItems.Count == 1);
            this.commands.Get("copyfile").SetEnabled(this.listViewFiles.SelectedItems.Count > 0);
            this.commands.Get("pastefile").SetEnabled(ready && this.fileSystem != null && !this.fileSystem.IsReadOnly);
            this.commands.Get("synccalls").SetEnabled(this.phone.CanManageCalls);
            this.commands.Get("deletecall").SetEnabled(this.listViewCalls.SelectedItems.Count > 0);
            this.commands.Get("dialcall").SetEnabled(this.listViewCalls.SelectedItems.Count == 1 && this.phone.CanManageCalls);
            this.commands.Get("backup").SetEnabled(ready);
            this.commands.Get("restore").SetEnabled(ready);
        }

        /// <summary>
        /// The state of the window follows the phone's: commands, title and status.
        /// </summary>
        private void UpdateToolStrips()
        {
            this.commands.UpdateAll();
            this.UpdateToolStripSeparators(this.toolStripPanels);
        }

        /// <summary>
        /// Brings the status bar up to date; false while no phone answers.
        /// </summary>
        private bool UpdateConnectionStatus()
        {
            switch (this.status)
            {
                case SessionState.PhoneReady:
                    this.statusLabel3.Text = Localize("MG_CONNECTED");
                    return true;
                case SessionState.PhoneBusy:
                case SessionState.UsingPhone:
                    this.statusLabel3.Text = Localize("MG_BUSY");
                    return true;
                default:
                    this.statusLabel3.Text = Localize("MG_DISCONNECTED");
                    return false;
            }
        }

        /// <summary>
        /// The status bar text: iSource (SIM, PHONE...) with how many items of how many it holds,
        /// then the same for a second memory.
        /// </summary>
        private void SetStatusCounts(string iSource, int iCount, int iCapacity, int iCount2, int iCapacity2)
        {
            if (string.IsNullOrEmpty(iSource))
            {
                this.statusLabel2.Text = "";
                return;
            }
            string text = iCapacity > 0 ? string.Format("{0}: {1}/{2}", iSource, iCount, iCapacity) : string.Format("{0}: {1}", iSource, iCount);
            if (iCapacity2 > 0)
            {
                text += string.Format(" - {0}/{1}", iCount2, iCapacity2);
            }
            this.statusLabel2.Text = text;
        }

        private void OnPhoneStateChanged()
        {
            this.UpdateToolStrips();
        }

        /// <summary>
        /// The phone came back: the shown group is read again.
        /// </summary>
        private void OnPhoneBack()
        {
            this.BuildGroups();
            this.UpdateToolStrips();
        }

        /// <summary>
        /// Everything the phone holds is read again after the window opened for it.
        /// </summary>
        private void RefreshAfterOpen()
        {
            this.RefreshShownGroup(true);
        }

        /// <summary>
        /// Reads the phone's state again on the pool thread, then allows the next check 30 s later.
        /// </summary>
        private void UpdateRasDeviceWorker(object iUnused)
        {
            try
            {
                this.phone.UpdateRasDevice();
            }
            catch (Exception)
            {
            }
            this.nextCheckTicks = DateTime.Now.AddSeconds(30).Ticks;
        }

        /// <summary>
        /// Refreshes the shown group, keeping the selection (F5).
        /// </summary>
        private void RefreshShownGroup(bool iKeepSelection)
        {
            switch (this.CurrentGroup)
            {
                case PhoneGroup.Messages: this.RefreshMessages(); break;
                case PhoneGroup.Contacts: this.ShowContacts(true, false); break;
                case PhoneGroup.Events:
                case PhoneGroup.Todos: this.ShowEvents(); break;
                case PhoneGroup.Files:
                case PhoneGroup.Files2: this.RefreshFileList(iKeepSelection); break;
                case PhoneGroup.Calls: this.ShowCallLog(); break;
            }
        }

        private void UpdateTitleAndToolStrips()
        {
            this.UpdateTitle();
            this.UpdateToolStrips();
        }

        private void UpdateCommands()
        {
            this.commands.UpdateAll();
        }

        /// <summary>
        /// Drops TopMost while a dialog of the window is shown; UpdateTopMost puts it back.
        /// </summary>
        public void SuspendTopMost()
        {
            this.topMost = this.TopMost;
            this.TopMost = false;
        }

        /// <summary>
        /// The lists are read again after the phone's caches were dropped.
        /// </summary>
        private void OnCachesDropped()
        {
            this.BuildGroups();
        }

        private void SetFilesView(View iView, string iCommand)
        {
            this.listViewFiles.View = iView;
            this.CheckViewMenuItem(iCommand);
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            this.timerPhonePresence.Enabled = false;
            this.StopRefreshTimer();
            if (this.mediaViewer != null)
            {
                this.mediaViewer.CloseMedia();
            }
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            this.ReleaseFileSource();
            if (!this.isClosingAll && openForms[this.phone.DeviceId] == this)
            {
                openForms.Remove(this.phone.DeviceId);
            }
        }

        /// <summary>
        /// Refreshes the preview of the item selected in the shown list.
        /// </summary>
        private void RefreshPreview()
        {
            ListView list = null;
            ViewType view = ViewType.Default;
            switch (this.CurrentGroup)
            {
                case PhoneGroup.Messages: list = this.listViewMessages; view = ViewType.Message; break;
                case PhoneGroup.Contacts: list = this.listViewContacts; view = ViewType.Contact; break;
                case PhoneGroup.Events: list = this.listViewEvents; view = ViewType.Event; break;
                case PhoneGroup.Todos: list = this.listViewEvents; view = ViewType.Task; break;
                case PhoneGroup.Files:
                case PhoneGroup.Files2: list = this.listViewFiles; view = ViewType.Picture; break;
            }
            if (list == null || list.SelectedItems.Count != 1)
            {
                this.ShowView(ViewType.Default, false, null);
                this.commands.UpdateAll();
                return;
            }
            object item = list.SelectedItems[0];
            PhoneFileItem file = item as PhoneFileItem;
            if (file != null)
            {
                view = this.IsPicture(file.File) ? ViewType.Picture : ViewType.Default;
            }
            this.ShowView(view, true, item);
            this.commands.UpdateAll();
        }

        #endregion

        #region Messages

        public IMailboxNode InBoxMsgFolder { get { return this.FindMessageFolder("INBOX"); } }

        public IMailboxNode OutBoxMsgFolder { get { return this.FindMessageFolder("OUTBOX"); } }

        public IMailboxNode SentMsgFolder { get { return this.FindMessageFolder("SENTBOX"); } }

        public IMailboxNode DraftMsgFolder { get { return this.FindMessageFolder("DRAFT"); } }

        public IMailboxNode TrashMsgFolder { get { return this.FindMessageFolder("TRASH"); } }

        /// <summary>
        /// The folder of the message store whose name holds iName ("INBOX", "@INBOX"...).
        /// </summary>
        private IMailboxNode FindMessageFolder(string iName)
        {
            if (this.phone.MsgMgr == null || this.phone.MsgMgr.Root == null)
            {
                return null;
            }
            foreach (IMailboxNode folder in this.phone.MsgMgr.Root.Children)
            {
                if (folder.Name.ToUpperInvariant().Contains(iName))
                {
                    return folder;
                }
            }
            return null;
        }

        /// <summary>
        /// The folders of the message store and the messages of the folder chosen.
        /// </summary>
        private void RefreshMessages()
        {
            if (this.phone.MsgMgr == null)
            {
                return;
            }
            string selected = this.messagesFolder != null ? this.messagesFolder.Name : null;
            this.treeViewMessages.BeginUpdate();
            this.treeViewMessages.Nodes.Clear();
            this.messagesRootNode = new FolderTreeNode2(this.phone.MsgMgr.Root);
            foreach (TreeNode node in this.messagesRootNode.Nodes)
            {
                this.treeViewMessages.Nodes.Add(node);
            }
            this.treeViewMessages.EndUpdate();
            FolderTreeNode2 select = selected != null ? this.messagesRootNode.FindNode(selected) : null;
            if (select == null && this.treeViewMessages.Nodes.Count > 0)
            {
                select = (FolderTreeNode2)this.treeViewMessages.Nodes[0];
            }
            if (select != null)
            {
                this.treeViewMessages.SelectedNode = select;
            }
            this.FillMessages();
        }

        private void OnMessagesTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            this.SaveMessageColumns();
            FolderTreeNode2 node = this.treeViewMessages.SelectedNode as FolderTreeNode2;
            this.messagesFolder = node != null ? node.Folder : null;
            this.shownColumnsFolder = this.messagesFolder;
            this.FillMessages();
        }

        private void FillMessages()
        {
            this.listViewMessages.BeginUpdate();
            this.listViewMessages.Items.Clear();
            if (this.messagesFolder != null)
            {
                foreach (StoredMessage message in this.messagesFolder.Indexes)
                {
                    if (!this.showUnreadOnly || !message.IsRead)
                    {
                        this.listViewMessages.Items.Add(new global::App.Access.MessageListItem(message));
                    }
                }
            }
            this.listViewMessages.EndUpdate();
            this.RefreshMessageSearch();
            this.UpdateItemCount(this.listViewMessages);
        }

        private void OnSynchronizeMessages(object sender, EventArgs e)
        {
            this.SynchronizeMessages();
        }

        private void SetUnreadOnly(bool iUnreadOnly)
        {
            this.showUnreadOnly = iUnreadOnly;
            this.FillMessages();
        }

        /// <summary>
        /// Opens the message chosen: a draft in the composer, any other in the viewer.
        /// </summary>
        private void OpenSelectedMessage()
        {
            if (this.listViewMessages.SelectedItems.Count != 1)
            {
                return;
            }
            if (this.messagesFolder == this.DraftMsgFolder)
            {
                this.HandleSelectedMessage(false, false, true);
                return;
            }
            this.ShowView(ViewType.Message, true, this.listViewMessages.SelectedItems[0]);
        }

        /// <summary>
        /// Replies to, deletes or forwards the selected messages.
        /// </summary>
        private void HandleSelectedMessage(bool iReply, bool iDelete, bool iForward)
        {
            if (this.messagesFolder == null || this.listViewMessages.SelectedItems.Count == 0)
            {
                return;
            }
            if (iDelete)
            {
                this.DeleteSelectedMessages(this, EventArgs.Empty);
                return;
            }
            global::App.Access.MessageListItem item = (global::App.Access.MessageListItem)this.listViewMessages.SelectedItems[0];
            global::App.CallHistory.IDeviceMessage message = this.messagesFolder.GetMessage(item.MessageIdx.MessageId);
            this.SuspendTopMost();
            using (MmsComposerForm composer = new MmsComposerForm(this, this.messagesFolder, iReply ? 1 : 2, null, this.phone, this.phone.MsgMgr, this.phone.Driver, 0))
            {
                if (message != null && message.Msg != null)
                {
                    if (iReply)
                    {
                        composer.SetRecipients(message.Msg.Sender);
                        composer.SetSubject(message.Msg.Subject);
                    }
                    else
                    {
                        composer.SetSubject(message.Msg.Subject);
                        composer.SetText(message.Msg.Text);
                    }
                }
                this.ShowModal(composer);
                if (composer.Sent)
                {
                    this.RefreshMessages();
                }
            }
            this.UpdateTopMost();
        }

        /// <summary>
        /// Deletes the selected messages from the phone and the store.
        /// </summary>
        private void DeleteSelectedMessages(object sender, EventArgs e)
        {
            if (this.messagesFolder == null)
            {
                return;
            }
            ArrayList messages = new ArrayList();
            foreach (global::App.Access.MessageListItem item in this.listViewMessages.SelectedItems)
            {
                messages.Add(item.MessageIdx);
            }
            this.StartOperation(global::M.SessionHandler.ChannelUsageType.Sms, Localize("MG_DELETING_FROM_0"), 0, new OperationDelegate(this.DeleteMessagesWorker), false, messages);
            this.RefreshMessages();
        }

        private void DeleteMessagesWorker(object[] iParams)
        {
            ArrayList messages = (ArrayList)iParams[0];
            int index = 0;
            foreach (StoredMessage message in messages)
            {
                if (this.aborting)
                {
                    throw new global::l.UserCancelledException();
                }
                this.progressMessage = Localize("MG_DELETING_MESSAGE");
                this.SetProgressWithTarget(index++, messages.Count, 0);
                // Deleted on the phone, then from the folder shown.
                this.messagesFolder.Delete(message.MessageId);
                this.messagesFolder.RemoveMessage(message.MessageId);
            }
            this.phone.MsgMgr.SaveIndex();
        }

        /// <summary>
        /// Reads the messages of the phone.
        /// </summary>
        private void ReceiveMessagesWorker(object[] iParams)
        {
            this.phone.MsgMgr.Receive();
            this.phone.MsgMgr.SaveIndex();
        }

        /// <summary>
        /// Reads the messages of the phone and sends the waiting ones.
        /// </summary>
        private void SendAndReceiveMessagesWorker(object[] iParams)
        {
            this.ReceiveMessagesWorker(iParams);
        }

        private void OnMessagesChanged(object sender, EventArgs e)
        {
            if (this.CurrentGroup == PhoneGroup.Messages)
            {
                this.RefreshMessages();
            }
        }

        private void SendAndReceive()
        {
            this.SendAndReceiveMessages();
        }

        #endregion

        #region Contacts

        public bool IsDisplayAllsContacts
        {
            get { return this.CurrentGroup == PhoneGroup.Contacts; }
        }

        /// <summary>
        /// The contact folders of the phone: the SIM and the phone's memory.
        /// </summary>
        private List<global::App.CallHistory.Repository> ContactFolders()
        {
            List<global::App.CallHistory.Repository> folders = new List<global::App.CallHistory.Repository>();
            if (this.phone.HasSimContacts && this.phone.SimContacts != null)
            {
                folders.Add(this.phone.SimContacts);
            }
            if (this.phone.HasPhoneContacts && this.phone.PhoneContacts != null)
            {
                folders.Add(this.phone.PhoneContacts);
            }
            return folders;
        }

        /// <summary>
        /// The contact folder of kind iKind ("SIM", "PHONE"; "DEVICE" the first of them); iSelect
        /// shows it, iRefresh reads its contacts again.
        /// </summary>
        private global::App.CallHistory.Repository FindContactFolder(string iKind, bool iSelect, bool iRefresh)
        {
            global::App.CallHistory.Repository found = null;
            foreach (global::App.CallHistory.Repository folder in this.ContactFolders())
            {
                if (iKind == "DEVICE" || folder.Kind == iKind)
                {
                    found = folder;
                    break;
                }
            }
            if (found != null && iSelect)
            {
                FolderTreeNode node = this.contactsRootNode != null ? this.contactsRootNode.FindNodeById(found.Id) : null;
                if (node != null)
                {
                    this.treeViewContacts.SelectedNode = node;
                }
                if (iRefresh)
                {
                    this.ShowContacts(true, false);
                }
            }
            return found;
        }

        /// <summary>
        /// True when the contact folders differ from the tree's.
        /// </summary>
        private bool ContactFoldersChanged()
        {
            return this.contactsRootNode == null || this.contactsRootNode.Nodes.Count != this.ContactFolders().Count;
        }

        /// <summary>
        /// Builds the tree of the contact folders again (iSelect shows the first one).
        /// </summary>
        private void BuildContactTree(bool iSelect)
        {
            this.treeViewContacts.BeginUpdate();
            this.treeViewContacts.Nodes.Clear();
            this.contactsRootNode = new FolderTreeNode(new ContactFolderList(this.ContactFolders()), "FOLDER");
            foreach (TreeNode node in this.contactsRootNode.Nodes)
            {
                this.treeViewContacts.Nodes.Add(node);
            }
            this.treeViewContacts.EndUpdate();
            if (iSelect && this.treeViewContacts.Nodes.Count > 0 && this.treeViewContacts.SelectedNode == null)
            {
                this.treeViewContacts.SelectedNode = this.treeViewContacts.Nodes[0];
            }
            this.ShowContacts(true, false);
        }

        /// <summary>
        /// Shows the contacts of the folder chosen; iRebuildColumns lays the columns out again.
        /// </summary>
        private void ShowContacts(bool iUpdateCounter, bool iRebuildColumns)
        {
            FolderTreeNode node = this.treeViewContacts.SelectedNode as FolderTreeNode;
            global::App.CallHistory.Repository folder = node != null ? node.Repository : null;
            if (folder != this.contactsFolder || iRebuildColumns || this.listViewContacts.Columns.Count == 0)
            {
                this.contactsFolder = folder;
                this.BuildContactColumns();
            }
            this.contactSource = folder != null ? folder.Kind : "";
            this.FillContactList(null);
            if (iUpdateCounter)
            {
                this.UpdateContactStatus();
                this.UpdateItemCount(this.listViewContacts);
            }
            this.commands.UpdateAll();
        }

        private void BuildContactColumns()
        {
            this.listViewContacts.Columns.Clear();
            ArrayList fields = this.GetContactColumns(this.contactsFolder);
            if (fields == null)
            {
                return;
            }
            foreach (global::Contacts.ContactField field in fields)
            {
                if (this.contactsFolder.Kind == "PHONE" && field.FieldType == global::Contacts.ContactListItem.ContactFieldType.Index)
                {
                    continue;
                }
                this.listViewContacts.Columns.Add(Localize("LB_CONTACT_" + field.FieldType.ToString().ToUpperInvariant()), field.Width);
            }
        }

        /// <summary>
        /// The columns of a contact folder, made on first use: full name and number (each field
        /// has its fixed place in the row, and the SIM index comes last).
        /// </summary>
        private ArrayList GetContactColumns(global::App.CallHistory.Repository iFolder)
        {
            if (iFolder == null)
            {
                return null;
            }
            if (iFolder.ColumnField == null)
            {
                ArrayList fields = new ArrayList();
                fields.Add(new global::Contacts.ContactField(global::Contacts.ContactListItem.ContactFieldType.FullName));
                fields.Add(new global::Contacts.ContactField(global::Contacts.ContactListItem.ContactFieldType.Number));
                iFolder.ColumnField = fields;
            }
            return iFolder.ColumnField;
        }

        /// <summary>
        /// Remembers the sort column of the folder's list.
        /// </summary>
        private void SetSortColumn(global::App.CallHistory.Repository iFolder, int iColumn)
        {
            ArrayList fields = this.GetContactColumns(iFolder);
            if (fields == null)
            {
                return;
            }
            int index = 0;
            foreach (global::Contacts.ContactField field in fields)
            {
                field.Sorted = index++ == iColumn;
            }
        }

        /// <summary>
        /// Remembers the sort order of the folder's list.
        /// </summary>
        private void SetSortOrder(global::App.CallHistory.Repository iFolder, int iOrder)
        {
            ArrayList fields = this.GetContactColumns(iFolder);
            if (fields == null)
            {
                return;
            }
            foreach (global::Contacts.ContactField field in fields)
            {
                if (field.Sorted)
                {
                    field.OrderSort = iOrder;
                }
            }
        }

        /// <summary>
        /// Reads the phone's contacts (the contact stores of the phone).
        /// </summary>
        private void SyncContactsWorker(object[] iParams)
        {
            foreach (global::App.CallHistory.Repository folder in this.ContactFolders())
            {
                if (this.aborting)
                {
                    throw new global::l.UserCancelledException();
                }
                global::App.Sims.ContactsStore store = folder as global::App.Sims.ContactsStore;
                if (store != null)
                {
                    this.progressMessage = string.Format(Localize("MG_SYNCHRONIZING_0"), Localize("LB_" + store.Kind));
                    store.ProgressHandler += new global::App.CallHistory.Repository.ProgressCallback(this.SetProgressUnit);
                    try
                    {
                        store.Synchronize();
                    }
                    finally
                    {
                        store.ProgressHandler -= new global::App.CallHistory.Repository.ProgressCallback(this.SetProgressUnit);
                    }
                }
            }
        }

        private void OnSynchronizeContacts(object sender, EventArgs e)
        {
            this.SynchronizeContacts(true);
        }

        private void OnSynchronizeAllContacts(object sender, EventArgs e)
        {
            this.SynchronizeContacts(true, true);
        }

        private void ClearContacts()
        {
            this.contactsFolder = null;
            this.listViewContacts.Items.Clear();
        }

        /// <summary>
        /// Edits the contact chosen.
        /// </summary>
        private void OnEditContact(object sender, EventArgs e)
        {
            this.EditSelectedContact();
        }

        private void EditSelectedContact()
        {
            if (this.contactsFolder == null || this.listViewContacts.SelectedItems.Count != 1)
            {
                return;
            }
            global::Contacts.ContactListItem item = (global::Contacts.ContactListItem)this.listViewContacts.SelectedItems[0];
            this.EditContact(item.ContactRepository ?? this.contactsFolder, item.Contact);
        }

        private void NewContact()
        {
            if (this.contactsFolder == null || !this.contactsFolder.CanWriteContact)
            {
                return;
            }
            Contact contact = this.contactsFolder.CreateContact();
            if (contact != null)
            {
                this.EditContact(this.contactsFolder, contact);
            }
        }

        /// <summary>
        /// The contact editor on iContact; what is kept is written to iFolder.
        /// </summary>
        private void EditContact(global::App.CallHistory.Repository iFolder, Contact iContact)
        {
            this.SuspendTopMost();
            using (global::App.Contacts.ContactEditorForm editor = new global::App.Contacts.ContactEditorForm(this, iContact, iFolder.Caps, iFolder.Contacts, new int[0], 0, iFolder.MaxContacts))
            {
                if (this.ShowModal(editor) == DialogResult.OK && iFolder.CanWriteContact)
                {
                    this.RunOperation(new OperationDelegate(this.SaveContactWorker), iFolder, iContact);
                    this.ShowContacts(true, false);
                    this.SelectContact(iContact);
                }
            }
            this.UpdateTopMost();
        }

        private void SaveContactWorker(object[] iParams)
        {
            global::App.CallHistory.Repository folder = (global::App.CallHistory.Repository)iParams[0];
            Contact contact = (Contact)iParams[1];
            contact.ApplyCapabilities(folder.Caps);
            folder.SaveContact(contact);
        }

        /// <summary>
        /// Deletes iContacts from iFolder.
        /// </summary>
        private void DeleteContacts(global::App.CallHistory.Repository iFolder, ArrayList iContacts)
        {
            if (iFolder == null || iContacts.Count == 0)
            {
                return;
            }
            this.StartOperation(global::M.SessionHandler.ChannelUsageType.Contacts, Localize("MG_DELETING_FROM_0"), 0, new OperationDelegate(this.DeleteContactsWorker), false, iFolder, iContacts);
            this.ShowContacts(true, false);
        }

        private void DeleteContactsWorker(object[] iParams)
        {
            global::App.CallHistory.Repository folder = (global::App.CallHistory.Repository)iParams[0];
            ArrayList contacts = (ArrayList)iParams[1];
            folder.BeginBatch();
            try
            {
                int index = 0;
                foreach (Contact contact in contacts)
                {
                    if (this.aborting)
                    {
                        throw new global::l.UserCancelledException();
                    }
                    this.progressMessage = string.Format(Localize("MG_DELETING_0"), contact.FullName);
                    this.SetProgressWithTarget(index++, contacts.Count, 0);
                    folder.DeleteContact(contact);
                }
            }
            finally
            {
                folder.EndBatch();
            }
        }

        /// <summary>
        /// Adds the contacts of the vCard files iFiles to iFolder. With no files, the contacts
        /// dragged from another phone window are copied.
        /// </summary>
        private void AddContactFiles(string[] iFiles, global::App.CallHistory.Repository iFolder, bool iTree, bool iMove)
        {
            if (iFolder == null || !iFolder.CanWriteContact)
            {
                return;
            }
            List<Contact> contacts = new List<Contact>();
            if (iFiles == null)
            {
                if (draggedContacts != null)
                {
                    contacts.AddRange(draggedContacts);
                }
            }
            else
            {
                foreach (string file in iFiles)
                {
                    contacts.AddRange(ContactFiles.Read(file));
                }
            }
            if (contacts.Count == 0)
            {
                return;
            }
            this.StartOperation(global::M.SessionHandler.ChannelUsageType.Contacts, Localize("MG_COPYING_CONTACTS_TO_0"), 0, new OperationDelegate(this.AddContactsWorker), false, iFolder, contacts);
            this.ShowContacts(true, false);
        }

        private void AddContactsWorker(object[] iParams)
        {
            global::App.CallHistory.Repository folder = (global::App.CallHistory.Repository)iParams[0];
            List<Contact> contacts = (List<Contact>)iParams[1];
            folder.BeginBatch();
            try
            {
                int index = 0;
                foreach (Contact contact in contacts)
                {
                    if (this.aborting)
                    {
                        throw new global::l.UserCancelledException();
                    }
                    if (folder.Contacts.Length >= folder.MaxContacts)
                    {
                        throw new global::l.ContactException(global::q.ErrorCode.DEFAULT, Localize("MG_PHONEBOOK_FULL"));
                    }
                    this.progressMessage = string.Format(Localize("MG_COPYING_0"), contact.FullName);
                    this.SetProgressWithTarget(index++, contacts.Count, 0);
                    Contact copy = folder.CopyContact(contact);
                    copy.ApplyCapabilities(folder.Caps);
                    folder.SaveContact(copy);
                }
            }
            finally
            {
                folder.EndBatch();
            }
        }

        /// <summary>
        /// The paste of the queued files (see SchedulePaste).
        /// </summary>
        private void PasteContactFiles(string[] iFiles, global::App.CallHistory.Repository iFolder, bool iTree)
        {
            if (this.pendingPastes != null)
            {
                this.AddPendingPaste(new FileSelection(iFiles, iFolder, iTree));
            }
            else
            {
                this.AddContactFiles(iFiles, iFolder, iTree, false);
            }
        }

        /// <summary>
        /// Writes iContacts into a vCard file of the window's folder and returns its path.
        /// </summary>
        private string WriteContactsFile(Contact[] iContacts)
        {
            string path = Path.Combine(this.DataDirectory, "contacts.vcf");
            ContactFiles.Write(path, iContacts);
            return path;
        }

        /// <summary>
        /// One vCard file per dragged contact, named after it.
        /// </summary>
        private string[] WriteContactFiles(Contact[] iContacts)
        {
            if (iContacts == null)
            {
                return new string[0];
            }
            List<string> files = new List<string>();
            foreach (Contact contact in iContacts)
            {
                string name = PhoneForm.SafeName(string.IsNullOrEmpty(contact.FullName) ? "contact" : contact.FullName);
                string path = Path.Combine(this.DataDirectory, name + ".vcf");
                ContactFiles.Write(path, new Contact[] { contact });
                files.Add(path);
            }
            return files.ToArray();
        }

        private void ImportContacts()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Localize("LB_VCARD_FILTER") + "|*.vcf";
                dialog.Multiselect = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.AddContactFiles(dialog.FileNames, this.contactsFolder, false, false);
                }
            }
        }

        private void ExportContacts()
        {
            if (this.contactsFolder == null)
            {
                return;
            }
            this.SuspendTopMost();
            global::App.Export.ContactExporter exporter = new global::App.Export.ContactExporter(this.contactsFolder.Contacts, this.SelectedContacts);
            exporter.Export(null);
            this.UpdateTopMost();
        }

        private void PrintContacts()
        {
            if (this.contactsFolder == null)
            {
                return;
            }
            this.SuspendTopMost();
            global::App.Export.ContactExporter exporter = new global::App.Export.ContactExporter(this.contactsFolder.Contacts, this.SelectedContacts);
            exporter.ShowPrintDialog();
            this.UpdateTopMost();
        }

        /// <summary>
        /// Finds the duplicates of the folder shown; what the user keeps is written back.
        /// </summary>
        private void RemoveDuplicates()
        {
            if (this.contactsFolder == null)
            {
                return;
            }
            global::ChangeTracking.ContactMerger merger = new global::ChangeTracking.ContactMerger(this.contactsFolder);
            this.SuspendTopMost();
            using (RemoveDuplicatesForm form = new RemoveDuplicatesForm(merger, this.contactsFolder.Caps))
            {
                if (this.ShowModal(form) == DialogResult.OK && form.HasMergeChanges())
                {
                    this.StartOperation(global::M.SessionHandler.ChannelUsageType.Contacts, Localize("LB_MERGING_0"), 0, new OperationDelegate(this.MergeContactsWorker), false, merger);
                }
            }
            this.UpdateTopMost();
            this.ShowContacts(true, false);
        }

        /// <summary>
        /// Writes the internationalised numbers of the selected contacts back.
        /// </summary>
        private void InternationalizeContacts(string iPattern, string iPrefix)
        {
            this.StartOperation(global::M.SessionHandler.ChannelUsageType.Contacts, Localize("MG_UPDATING_CONTACTS_OF_0"), 0, new OperationDelegate(this.InternationalizeWorker), false, iPattern, iPrefix);
            this.ShowContacts(true, false);
        }

        /// <summary>
        /// The root of the contact folder tree: the phone's contact folders as its sub-folders.
        /// </summary>
        private class ContactFolderList : global::App.CallHistory.Repository
        {
            private readonly List<global::App.CallHistory.Repository> folders;

            public ContactFolderList(List<global::App.CallHistory.Repository> iFolders)
                : base(null, "DEVICE")
            {
                this.folders = iFolders;
            }

            public override string Name
            {
                get { return "DEVICE"; }
            }

            public override global::App.CallHistory.Repository[] SubRepositories
            {
                get { return this.folders.ToArray(); }
            }

            public override bool HasPendingChanges()
            {
                return false;
            }

            public override void Refresh()
            {
            }

            public override bool Purge(bool iEraseAlea)
            {
                return false;
            }

            public override bool IsAvailable()
            {
                return true;
            }
        }

        #endregion

        #region Events and to-dos

        /// <summary>
        /// The events or to-dos of the phone.
        /// </summary>
        private Connections.Repository EventFolder
        {
            get { return this.eventsGroup == PhoneGroup.Todos ? (Connections.Repository)this.phone.ToDos : this.phone.Events; }
        }

        /// <summary>
        /// Builds the tree of the event folders again and shows the events of the first one.
        /// </summary>
        private void BuildEventTree(bool iSelect)
        {
            this.treeViewEvents.BeginUpdate();
            this.treeViewEvents.Nodes.Clear();
            Connections.Repository folder = this.EventFolder;
            if (folder != null)
            {
                this.treeViewEvents.Nodes.Add(new LocalizedTreeNode(folder));
            }
            this.treeViewEvents.EndUpdate();
            if (iSelect && this.treeViewEvents.Nodes.Count > 0)
            {
                this.treeViewEvents.SelectedNode = this.treeViewEvents.Nodes[0];
            }
            this.ShowEvents();
        }

        /// <summary>
        /// Shows the events of the folder chosen.
        /// </summary>
        private void ShowEvents()
        {
            this.listViewEvents.BeginUpdate();
            this.listViewEvents.Items.Clear();
            if (this.eventsFolder != null)
            {
                foreach (RepositoryEvent item in this.eventsFolder.Events)
                {
                    this.listViewEvents.Items.Add(new EventListItem(item, this.eventsGroup));
                }
            }
            this.listViewEvents.EndUpdate();
            this.UpdateStatusLabel();
            this.UpdateItemCount(this.listViewEvents);
            this.commands.UpdateAll();
        }

        private void ClearEvents()
        {
            this.eventsFolder = null;
            this.listViewEvents.Items.Clear();
        }

        /// <summary>
        /// Reads the events of the phone again.
        /// </summary>
        private void OnSynchronizeEvents(object sender, EventArgs e)
        {
            this.SynchronizeItems(true, true);
        }

        private void OnReloadEvents(object sender, EventArgs e)
        {
            this.ReloadEvents();
        }

        private void ReloadEvents()
        {
            if (this.eventsFolder != null)
            {
                this.eventsFolder.Refresh();
            }
            this.ShowEvents();
        }

        /// <summary>
        /// Reads the events and to-dos of the phone.
        /// </summary>
        private AppError SyncEvents(bool iUpdateCounter, bool iForce, string iFolderId)
        {
            AppError error = null;
            if (this.status == SessionState.PhoneReady || iForce)
            {
                if (UserAction != null)
                {
                    UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncEvents), null, null);
                }
                error = this.StartOperation(global::M.SessionHandler.ChannelUsageType.PIMEvent, Localize("MG_SYNCHRONIZING_EVENTS_OF_0"), 0, new OperationDelegate(this.SyncEventsWorker), false, new object[0]);
                this.BuildEventTree(true);
                if (UserAction != null)
                {
                    UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncEvents), null, null);
                }
            }
            return error;
        }

        private void SyncEventsWorker(object[] iParams)
        {
            Connections.Repository folder = this.EventFolder;
            if (folder != null)
            {
                folder.ProgressProc = new Connections.Repository.ProgressHandler(this.SetProgressUnit);
                try
                {
                    folder.Reload(false);
                }
                finally
                {
                    folder.ProgressProc = null;
                }
            }
        }

        private void SynchronizeShownGroup(bool iForce)
        {
            switch (this.CurrentGroup)
            {
                case PhoneGroup.Contacts: this.SynchronizeContacts(true, iForce); break;
                case PhoneGroup.Events:
                case PhoneGroup.Todos: this.SynchronizeItems(true, iForce); break;
                case PhoneGroup.Messages: this.SynchronizeMessages(); break;
                case PhoneGroup.Files:
                case PhoneGroup.Files2: this.SynchronizeFiles(false); break;
            }
        }

        private void NewEvent()
        {
            if (this.eventsFolder == null || !this.eventsFolder.CanWriteEvent)
            {
                return;
            }
            RepositoryEvent item = this.eventsFolder.NewEvent();
            this.SuspendTopMost();
            using (EventEditorForm editor = new EventEditorForm(item, this.eventsFolder.Caps, 2, this.eventsFolder.Name))
            {
                if (this.ShowModal(editor) == DialogResult.OK)
                {
                    this.SaveEvent(this.eventsFolder, item);
                    this.ShowEvents();
                }
            }
            this.UpdateTopMost();
        }

        /// <summary>
        /// Writes iEvent to iFolder; the error when it failed.
        /// </summary>
        private AppError SaveEvent(Connections.Repository iFolder, RepositoryEvent iEvent)
        {
            return this.RunOperation(new OperationDelegate(this.SaveEventWorker), iFolder, iEvent);
        }

        private void SaveEventWorker(object[] iParams)
        {
            Connections.Repository folder = (Connections.Repository)iParams[0];
            folder.AddEvent((RepositoryEvent)iParams[1]);
            folder.Commit();
        }

        public RepositoryEvent[] SelectedEvents
        {
            get
            {
                List<RepositoryEvent> events = new List<RepositoryEvent>();
                foreach (EventListItem item in this.listViewEvents.SelectedItems)
                {
                    events.Add(item.Event);
                }
                return events.ToArray();
            }
        }

        /// <summary>
        /// Deletes the selected events.
        /// </summary>
        private void OnDeleteEvents(object sender, EventArgs e)
        {
            if (this.eventsFolder == null)
            {
                return;
            }
            AppError error = this.RunOperation(new OperationDelegate(this.DeleteEventsWorker), this.eventsFolder, this.SelectedEvents);
            if (error != null)
            {
                error.ShowDialog(this);
            }
            this.ShowEvents();
        }

        private void DeleteEventsWorker(object[] iParams)
        {
            Connections.Repository folder = (Connections.Repository)iParams[0];
            folder.BeginBatch();
            try
            {
                foreach (RepositoryEvent item in (RepositoryEvent[])iParams[1])
                {
                    folder.DeleteEvent(item);
                }
            }
            finally
            {
                folder.EndBatch();
            }
            folder.Commit();
        }

        /// <summary>
        /// Puts the events on the clipboard as vCalendar files.
        /// </summary>
        private void CopyEventsToClipboard(RepositoryEvent[] iEvents)
        {
            StringCollection files = new StringCollection();
            int index = 0;
            foreach (RepositoryEvent item in iEvents)
            {
                string path = Path.Combine(this.DataDirectory, string.Format("event{0}.vcs", index++));
                EventFiles.Write(path, item);
                files.Add(path);
            }
            if (files.Count > 0)
            {
                Clipboard.SetFileDropList(files);
            }
        }

        /// <summary>
        /// The event files dragged into the window, kept in draggedEventFiles.
        /// </summary>
        private void TakeDraggedEventFiles(DragEventArgs e)
        {
            this.draggedEventFiles = null;
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null)
            {
                return;
            }
            ArrayList accepted = new ArrayList();
            foreach (string file in files)
            {
                if (this.IsEventFile(file))
                {
                    accepted.Add(file);
                }
            }
            if (accepted.Count > 0)
            {
                this.draggedEventFiles = accepted;
            }
        }

        /// <summary>
        /// Adds the events of the vCalendar files iFiles to iFolder.
        /// </summary>
        private void AddEventFiles(string[] iFiles, Connections.Repository iFolder)
        {
            this.AddEventFiles(iFiles, iFolder, false);
        }

        private void AddEventFiles(string[] iFiles, Connections.Repository iFolder, bool iTree)
        {
            if (iFolder == null || !iFolder.CanWriteEvent || iFiles == null)
            {
                return;
            }
            List<RepositoryEvent> events = new List<RepositoryEvent>();
            foreach (string file in iFiles)
            {
                foreach (RepositoryEvent item in EventFiles.Read(file, iFolder))
                {
                    events.Add(item);
                }
            }
            if (events.Count > 0)
            {
                this.RunOperation(new OperationDelegate(this.AddEventsWorker), iFolder, events);
                this.ShowEvents();
            }
        }

        private void AddEventsWorker(object[] iParams)
        {
            Connections.Repository folder = (Connections.Repository)iParams[0];
            folder.BeginBatch();
            try
            {
                foreach (RepositoryEvent item in (List<RepositoryEvent>)iParams[1])
                {
                    folder.AddEvent(item);
                }
            }
            finally
            {
                folder.EndBatch();
            }
            folder.Commit();
        }

        private partial class EventListItem
        {
            private RepositoryEvent repositoryEvent;

            public EventListItem(RepositoryEvent iEvent, PhoneGroup iGroup)
            {
                this.repositoryEvent = iEvent;
                this.itemGroup = iGroup;
                this.RefreshSubItems();
            }

            public RepositoryEvent Event
            {
                get { return this.repositoryEvent; }
            }
        }

        #endregion

        #region Files

        public bool SelectedItemIsImage
        {
            get
            {
                return this.listViewFiles.SelectedItems.Count == 1 && this.IsPicture(((PhoneFileItem)this.listViewFiles.SelectedItems[0]).File);
            }
        }

        private bool IsPicture(global::App.Sims.FileEntry iFile)
        {
            switch (iFile.Extension.ToLowerInvariant())
            {
                case "jpg":
                case "jpeg":
                case "gif":
                case "png":
                case "bmp":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the files of the folder chosen; iKeepSelection keeps the files chosen, iSelect
        /// chooses the files named.
        /// </summary>
        private void FillFileList(bool iKeepSelection, string[] iSelect)
        {
            List<string> selected = new List<string>();
            if (iKeepSelection)
            {
                foreach (PhoneFileItem item in this.listViewFiles.SelectedItems)
                {
                    selected.Add(item.File.FileName);
                }
            }
            if (iSelect != null)
            {
                foreach (string file in iSelect)
                {
                    selected.Add(Path.GetFileName(file));
                }
            }
            this.listViewFiles.BeginUpdate();
            this.listViewFiles.Items.Clear();
            if (this.currentFolder != null)
            {
                foreach (global::App.Sims.FileEntry file in this.currentFolder.Files)
                {
                    PhoneFileItem item = new PhoneFileItem(file, this.IsPicture(file) ? 1 : 0);
                    this.listViewFiles.Items.Add(item);
                    item.Selected = selected.Contains(file.FileName);
                }
            }
            this.listViewFiles.EndUpdate();
            this.UpdateItemCount(this.listViewFiles);
            this.commands.UpdateAll();
        }

        private void OnFolderNodeUpdated(PhoneBookTreeNode iNode)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PhoneBookTreeNode.FolderNodeUpdatedHandler(this.OnFolderNodeUpdated), iNode);
                return;
            }
            if (iNode.Folder == this.currentFolder)
            {
                this.RefreshFileList(true);
            }
        }

        /// <summary>
        /// Applies the column widths of the file list.
        /// </summary>
        private void ApplyFileColumnWidths(ListView iList)
        {
            for (int i = 0; i < iList.Columns.Count && i < this.fileColumns.ColumnNumber; i++)
            {
                int width = this.fileColumns.GetColumnWidth(i);
                if (width > 0)
                {
                    iList.Columns[i].Width = width;
                }
            }
        }

        /// <summary>
        /// Opens the file chosen: its contents are read from the phone first.
        /// </summary>
        private void OpenFile(PhoneFileItem iItem)
        {
            if (!iItem.File.Synchronized)
            {
                this.DownloadFiles(new global::App.Sims.FileEntry[] { iItem.File });
            }
            if (iItem.File.Synchronized)
            {
                this.ShowView(this.IsPicture(iItem.File) ? ViewType.Picture : ViewType.Default, true, iItem);
            }
        }

        /// <summary>
        /// Puts the files on the clipboard, read from the phone first.
        /// </summary>
        private void CopyFilesToClipboard(ArrayList iFiles)
        {
            if (iFiles == null || iFiles.Count == 0)
            {
                return;
            }
            global::App.Sims.FileEntry[] files = (global::App.Sims.FileEntry[])iFiles.ToArray(typeof(global::App.Sims.FileEntry));
            this.ExportFiles(files, this.DataDirectory);
            StringCollection paths = new StringCollection();
            foreach (global::App.Sims.FileEntry file in files)
            {
                paths.Add(Path.Combine(this.DataDirectory, file.FileName));
            }
            Clipboard.SetFileDropList(paths);
        }

        /// <summary>
        /// Pastes the files of the clipboard into the folder shown.
        /// </summary>
        private void PasteFiles()
        {
            StringCollection files = Clipboard.GetFileDropList();
            string[] paths = new string[files.Count];
            files.CopyTo(paths, 0);
            this.CopyFilesToPhone(paths, this.currentFolder);
            this.FillFileList(false, paths);
        }

        /// <summary>
        /// Copies the files iFiles of the computer into iFolder on the phone.
        /// </summary>
        private void CopyFilesToPhone(string[] iFiles, Connections.FileFolder iFolder)
        {
            if (iFiles == null || iFiles.Length == 0 || iFolder == null)
            {
                return;
            }
            if (UserAction != null)
            {
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncFiles), null, null);
            }
            this.StartOperation(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, Localize("MG_COPYING_FILES_TO_0"), 1, new OperationDelegate(this.CopyFilesToFolderWorker), true, iFiles, iFolder, new AppError[iFiles.Length]);
            if (UserAction != null)
            {
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncFiles), null, null);
            }
        }

        /// <summary>
        /// Evaluates files dragged over the file list or tree: files of the computer or of another
        /// phone window, into a folder that can take them.
        /// </summary>
        private void EvaluateFileDrag(object sender, DragEventArgs e, Connections.FileFolder iFolder)
        {
            this.droppedFiles = null;
            e.Effect = DragDropEffects.None;
            if (iFolder == null || this.fileSystem == null || this.fileSystem.IsReadOnly)
            {
                return;
            }
            if (draggedFiles != null)
            {
                if (dragSourceForm != this)
                {
                    this.droppedFiles = new ArrayList(draggedFiles);
                    e.Effect = DragDropEffects.Copy;
                }
                return;
            }
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files != null && files.Length > 0)
            {
                this.droppedFiles = new ArrayList(files);
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Reads the folders of the phone's file system (iContent: their files' contents too).
        /// </summary>
        private AppError SyncFiles(bool iContent, bool iForce)
        {
            if (this.fileSystem == null)
            {
                return null;
            }
            if (UserAction != null)
            {
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncFiles), null, null);
            }
            AppError error = this.StartOperation(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, Localize("MG_SYNCHRONIZING_FILES_OF_0"), 0, new OperationDelegate(this.SyncFilesWorker), true, iContent);
            if (UserAction != null)
            {
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncFiles), null, null);
            }
            return error;
        }

        private void SyncFilesWorker(object[] iParams)
        {
            this.fileSystem.Open();
            try
            {
                // The tree read from the phone; the files become writable once it is.
                this.fileSystem.BeginSync();
                if ((bool)iParams[0])
                {
                    this.MaterializeAll(this.fileSystem.Root);
                }
                this.fileSystem.Root.SaveIndex();
            }
            finally
            {
                this.fileSystem.Close();
            }
        }

        private void MaterializeAll(Connections.FileFolder iFolder)
        {
            foreach (global::App.Sims.FileEntry file in iFolder.Files)
            {
                if (this.aborting)
                {
                    throw new global::l.UserCancelledException();
                }
                file.Materialize();
            }
            foreach (Connections.FileFolder sub in iFolder.Folders)
            {
                this.MaterializeAll(sub);
            }
        }

        /// <summary>
        /// Reads the folder iParams[0] from the phone.
        /// </summary>
        private void ReadFolderWorker(object[] iParams)
        {
            Connections.FileFolder folder = (Connections.FileFolder)iParams[0];
            this.fileSystem.Open();
            try
            {
                folder.ReadFromPhone(false);
                this.fileSystem.Root.SaveIndex();
            }
            finally
            {
                this.fileSystem.Close();
            }
        }

        /// <summary>
        /// Reads the contents of the files iParams[0] from the phone.
        /// </summary>
        private void DownloadFilesWorker(object[] iParams)
        {
            global::App.Sims.FileEntry[] files = (global::App.Sims.FileEntry[])iParams[0];
            this.progressDialog.MaxProgressStep = files.Length;
            this.fileSystem.Open();
            try
            {
                foreach (global::App.Sims.FileEntry file in files)
                {
                    if (this.aborting)
                    {
                        throw new global::l.UserCancelledException();
                    }
                    this.progressMessage = string.Format(Localize("MG_DOWNLOADING_0"), file.FileName);
                    this.progressDialog.AddFileFiltered(file.FileName, file.Size, 2, false);
                    try
                    {
                        file.Materialize();
                        this.progressDialog.CompleteFile(2, null);
                    }
                    catch (Exception ex)
                    {
                        file.LastException = ex;
                        this.progressDialog.CompleteFile(2, new AppError(ex));
                    }
                    this.progressDialog.ProgressStep = this.progressDialog.ProgressStep + 1;
                }
            }
            finally
            {
                this.fileSystem.Close();
            }
        }

        /// <summary>
        /// Copies the files iParams[0] into the folder iParams[1] of the computer.
        /// </summary>
        private void ExportFilesWorker(object[] iParams)
        {
            global::App.Sims.FileEntry[] files = (global::App.Sims.FileEntry[])iParams[0];
            string destination = (string)iParams[1];
            foreach (global::App.Sims.FileEntry file in files)
            {
                if (this.aborting)
                {
                    throw new global::l.UserCancelledException();
                }
                string target = Directory.Exists(destination) ? Path.Combine(destination, file.FileName) : destination;
                using (FileStream output = new FileStream(target, FileMode.Create, FileAccess.Write))
                {
                    file.WriteTo(output);
                }
            }
        }

        /// <summary>
        /// Renames the file iParams[0] to iParams[3].
        /// </summary>
        private void RenameFileWorker(object[] iParams)
        {
            global::App.Sims.FileEntry file = (global::App.Sims.FileEntry)iParams[0];
            Connections.FileFolder folder = (Connections.FileFolder)iParams[1];
            string newName = (string)iParams[3];
            if (!string.IsNullOrEmpty(newName) && newName != file.FileName)
            {
                folder.RenameFile(file, newName);
                folder.SaveIndex();
            }
        }

        /// <summary>
        /// Copies the files iParams[1] of the phone window iParams[0] into the folder iParams[2].
        /// </summary>
        private void CopyFromPhoneWindowWorker(object[] iParams)
        {
            global::App.Sims.FileEntry[] files = (global::App.Sims.FileEntry[])iParams[1];
            Connections.FileFolder destination = (Connections.FileFolder)iParams[2];
            foreach (global::App.Sims.FileEntry file in files)
            {
                if (this.aborting)
                {
                    throw new global::l.UserCancelledException();
                }
                using (MemoryStream data = new MemoryStream())
                {
                    file.WriteTo(data);
                    data.Position = 0;
                    destination.AddFile(file.FileName, data);
                }
            }
            destination.SaveIndex();
        }

        /// <summary>
        /// Deletes the selected files.
        /// </summary>
        private void OnDeleteFiles(object sender, EventArgs e)
        {
            ArrayList files = this.GetSelectedFiles();
            if (files != null && files.Count > 0)
            {
                this.DeleteFiles((global::App.Sims.FileEntry[])files.ToArray(typeof(global::App.Sims.FileEntry)));
                this.RefreshFileList(false);
            }
        }

        /// <summary>
        /// Ends the rename of a file: iCommit renames it on the phone.
        /// </summary>
        private void EndRename(bool iCommit)
        {
            if (!this.isRenaming)
            {
                return;
            }
            this.isRenaming = false;
            this.textBoxNewFileName.Hide();
            if (iCommit && this.renameIndex >= 0 && this.renameIndex < this.listViewFiles.Items.Count)
            {
                PhoneFileItem item = (PhoneFileItem)this.listViewFiles.Items[this.renameIndex];
                string name = this.textBoxNewFileName.Text.Trim();
                if (name.Length > 0 && name != item.File.FileName)
                {
                    this.UploadFile(item.File, name, false);
                    this.RefreshFileList(false);
                }
            }
            this.renameIndex = -1;
        }

        private void OnRenameLeave(object sender, EventArgs e)
        {
            this.EndRename(false);
        }

        private void DownloadAllFiles()
        {
            if (this.currentFolder == null)
            {
                return;
            }
            List<global::App.Sims.FileEntry> files = new List<global::App.Sims.FileEntry>();
            foreach (global::App.Sims.FileEntry file in this.currentFolder.Files)
            {
                if (!file.Synchronized)
                {
                    files.Add(file);
                }
            }
            if (files.Count > 0)
            {
                this.DownloadFiles(files.ToArray());
                this.RefreshFileList(true);
            }
        }

        private void ExportSelectedFile()
        {
            if (this.listViewFiles.SelectedItems.Count != 1)
            {
                return;
            }
            PhoneFileItem item = (PhoneFileItem)this.listViewFiles.SelectedItems[0];
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.FileName = item.File.FileName;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.ExportFiles(new global::App.Sims.FileEntry[] { item.File }, dialog.FileName);
                }
            }
        }

        private void AddFilesToFolder()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.CopyFilesToPhone(dialog.FileNames, this.currentFolder);
                    this.FillFileList(false, dialog.FileNames);
                }
            }
        }

        /// <summary>
        /// The picture editor on the picture chosen; the edited picture is copied to the phone.
        /// </summary>
        private void EditSelectedPicture()
        {
            if (!this.SelectedItemIsImage || this.IsPictureEditionDisabled())
            {
                return;
            }
            PhoneFileItem item = (PhoneFileItem)this.listViewFiles.SelectedItems[0];
            this.OpenFile(item);
            if (!item.File.Synchronized)
            {
                return;
            }
            this.SuspendTopMost();
            // The editor works on a copy named as the phone's file, the name the edited picture
            // goes back to the phone under.
            string picture = Path.Combine(global::App.Configuration.FileHelper.CreateTempDir(this.phone.SerialNumber, true), item.File.FileName);
            File.Copy(item.File.CacheFilePath, picture, true);
            using (PictureEditorForm editor = new PictureEditorForm(picture, this.fileSystem))
            {
                if (this.ShowModal(editor) == DialogResult.OK && editor.SavedFile != null)
                {
                    this.CopyFilesToPhone(new string[] { editor.SavedFile }, this.currentFolder);
                    this.FillFileList(false, new string[] { editor.SavedFile });
                }
            }
            this.UpdateTopMost();
        }

        #endregion

        #region Calls

        /// <summary>
        /// Reads the call log and shows the lists of calls.
        /// </summary>
        private void ShowCallLog()
        {
            if (this.fileSource == null && this.phone.CanManageCalls)
            {
                try
                {
                    this.fileSource = new Drivers.DialCenter(this.phone);
                }
                catch (Exception)
                {
                    this.fileSource = null;
                }
            }
            if (this.fileSource != null && this.callLog == null)
            {
                this.callLog = this.fileSource.CallsHistory;
            }
            // The lists are put in the tree once for the call log read; choosing one of them
            // comes back here (RefreshAfterSelection) and only shows its calls.
            bool built = this.callLog != null && this.treeViewCalls.Nodes.Count > 0 && this.treeViewCalls.Nodes[0].Tag == this.callLog.DialedCalls;
            if (!built)
            {
                this.treeViewCalls.BeginUpdate();
                this.treeViewCalls.Nodes.Clear();
                if (this.callLog != null)
                {
                    this.AddCallList("DIALED", this.callLog.DialedCalls);
                    this.AddCallList("RECEIVED", this.callLog.ReceivedCalls);
                    this.AddCallList("MISSED", this.callLog.MissedCalls);
                }
                this.treeViewCalls.EndUpdate();
                if (this.treeViewCalls.Nodes.Count > 0)
                {
                    this.treeViewCalls.SelectedNode = this.treeViewCalls.Nodes[0];
                }
            }
            this.ShowCalls();
        }

        /// <summary>
        /// Reads the call log of the phone again and shows it.
        /// </summary>
        private void ReadCallLog()
        {
            this.ShowCallLog();
            if (this.callLog == null)
            {
                return;
            }
            try
            {
                this.callLog.ReloadAll();
            }
            catch (Exception ex)
            {
                new AppError(ex).ShowDialog(this);
            }
            this.ShowCallLog();
        }

        private void AddCallList(string iName, CallRecordList iCalls)
        {
            TreeNode node = new TreeNode(Localize("LB_CALLS_" + iName));
            node.Name = iName;
            node.Tag = iCalls;
            this.treeViewCalls.Nodes.Add(node);
        }

        /// <summary>
        /// Shows the calls of the list chosen.
        /// </summary>
        private void ShowCalls()
        {
            this.listViewCalls.BeginUpdate();
            this.listViewCalls.Items.Clear();
            TreeNode node = this.treeViewCalls.SelectedNode;
            CallRecordList calls = node != null ? node.Tag as CallRecordList : null;
            // A list the phone does not keep comes from the engine's own log of the calls, as in
            // CallLog2.GetLastCalls.
            if (node != null && calls == null && this.callLog != null)
            {
                calls = this.callLog.FullCalls;
            }
            if (calls != null)
            {
                foreach (global::App.CallLog.CallRecord call in calls)
                {
                    if (node.Tag != null || PhoneForm.IsOfCallList(node.Name, call.CallState))
                    {
                        this.listViewCalls.Items.Add(new global::k.CallLogItem(call));
                    }
                }
            }
            this.listViewCalls.EndUpdate();
        }

        private static bool IsOfCallList(string iName, global::App.CallLog.CallRecord.CallStatus iState)
        {
            switch (iState)
            {
                case global::App.CallLog.CallRecord.CallStatus.OutgoingTerminated:
                case global::App.CallLog.CallRecord.CallStatus.OutgoingAborted:
                    return iName == "DIALED";
                case global::App.CallLog.CallRecord.CallStatus.IncomingReplied:
                case global::App.CallLog.CallRecord.CallStatus.IncomingRejected:
                    return iName == "RECEIVED";
                case global::App.CallLog.CallRecord.CallStatus.IncomingMissed:
                    return iName == "MISSED";
                default:
                    return false;
            }
        }

        private void DialSelectedCall()
        {
            if (this.listViewCalls.SelectedItems.Count != 1)
            {
                return;
            }
            global::Dialer.DialerPanel dialer = global::Dialer.DialerPanel.GetInstance(this.phone);
            if (dialer != null)
            {
                dialer.ShowDialer(null);
                dialer.Dial(((global::k.CallLogItem)this.listViewCalls.SelectedItems[0]).Call.Number);
            }
        }

        #endregion

        #region Backup and restore

        private void ShowBackupRestore(BackupRestoreForm.BackupMode iMode)
        {
            this.SuspendTopMost();
            using (BackupRestoreForm form = new BackupRestoreForm(this, this.phone, iMode))
            {
                if (this.ShowModal(form) == DialogResult.OK)
                {
                    if (iMode == BackupRestoreForm.BackupMode.Backup)
                    {
                        this.Backup(form.FileName, form.Categories);
                    }
                    else
                    {
                        this.Restore(form.FileName, form.Categories, this.fileSystem);
                        this.BuildGroups();
                    }
                }
            }
            this.UpdateTopMost();
        }

        /// <summary>
        /// Writes the categories iParams[2] of the phone into the file iParams[1].
        /// </summary>
        private void BackupWorker(object[] iParams)
        {
            global::App.Access.PhoneBackup.Backup((PhoneForm)iParams[0], (string)iParams[1], (global::App.Access.PhoneBackup.BackupCategories)iParams[2], this.phone, new global::App.Access.PhoneBackup.ItemProgressHandler(this.SetItemProgress), new global::App.Access.PhoneBackup.StepProgressHandler(this.SetProgressUnit));
        }

        #endregion
    }
}
