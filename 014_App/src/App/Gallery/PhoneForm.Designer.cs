using System.Windows.Forms;

namespace App.Gallery
{
    public partial class PhoneForm
    {
        private global::Animation.SortableListView listViewContacts;
        private global::Animation.SortableListView listViewMessages;
        private global::Animation.SortableListView listViewEvents;
        private global::Animation.SortableListView listViewFiles;
        private global::Animation.SortableListView listViewCalls;
        private ToolStrip foldersToolStrip;
        private ToolStrip itemsToolStrip;
        private SplitContainer splitContainerTrees;
        private ToolStripMenuItem menu_file;
        private ToolStripMenuItem menu_view;
        private ToolStripMenuItem menu_messages;
        private ToolStripMenuItem menu_contacts;
        private ToolStripMenuItem menu_events;
        private ToolStripMenuItem menu_files;
        private ToolStripMenuItem menu_calls;
        private ToolStripMenuItem cmd_phonesettings;
        private ToolStripMenuItem cmd_backup;
        private ToolStripMenuItem cmd_restore;
        private ToolStripMenuItem cmd_close;
        private ToolStripMenuItem cmd_iconview;
        private ToolStripMenuItem cmd_listview;
        private ToolStripMenuItem cmd_detailsview;
        private ToolStripMenuItem cmd_sendreceive;
        private ToolStripMenuItem cmd_newmessage;
        private ToolStripMenuItem cmd_reply;
        private ToolStripMenuItem cmd_forward;
        private ToolStripMenuItem cmd_deletemessage;
        private ToolStripMenuItem cmd_showall;
        private ToolStripMenuItem cmd_showunread;
        private ToolStripMenuItem cmd_synccontacts;
        private ToolStripMenuItem cmd_newcontact;
        private ToolStripMenuItem cmd_editcontact;
        private ToolStripMenuItem cmd_deletecontact;
        private ToolStripMenuItem cmd_cutcontact;
        private ToolStripMenuItem cmd_copycontact;
        private ToolStripMenuItem cmd_pastecontact;
        private ToolStripMenuItem cmd_importcontacts;
        private ToolStripMenuItem cmd_exportcontacts;
        private ToolStripMenuItem cmd_printcontacts;
        private ToolStripMenuItem cmd_removeduplicates;
        private ToolStripMenuItem cmd_internationalize;
        private ToolStripMenuItem cmd_sendcontactmessage;
        private ToolStripMenuItem cmd_showdialer;
        private ToolStripMenuItem cmd_syncevents;
        private ToolStripMenuItem cmd_newevent;
        private ToolStripMenuItem cmd_editevent;
        private ToolStripMenuItem cmd_deleteevent;
        private ToolStripMenuItem cmd_cutevent;
        private ToolStripMenuItem cmd_copyevent;
        private ToolStripMenuItem cmd_pasteevent;
        private ToolStripMenuItem cmd_syncfiles;
        private ToolStripMenuItem cmd_download;
        private ToolStripMenuItem cmd_downloadall;
        private ToolStripMenuItem cmd_openfile;
        private ToolStripMenuItem cmd_renamefile;
        private ToolStripMenuItem cmd_deletefile;
        private ToolStripMenuItem cmd_exportfile;
        private ToolStripMenuItem cmd_uploadfile;
        private ToolStripMenuItem cmd_copyfile;
        private ToolStripMenuItem cmd_pastefile;
        private ToolStripMenuItem cmd_editpicture;
        private ToolStripMenuItem cmd_synccalls;
        private ToolStripMenuItem cmd_deletecall;
        private ToolStripMenuItem cmd_dialcall;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new MenuStrip();
            this.toolStripPanels = new ToolStrip();
            this.foldersToolStrip = new ToolStrip();
            this.itemsToolStrip = new ToolStrip();
            this.splitContainer1 = new SplitContainer();
            this.splitContainerTrees = new SplitContainer();
            this.splitContainerPictures = new SplitContainer();
            this.treeViewGroups = new TreeView();
            this.treeViewMessages = new FolderTreeView();
            this.treeViewContacts = new FolderTreeView();
            this.treeViewEvents = new FolderTreeView();
            this.treeViewFiles = new FolderTreeView();
            this.treeViewCalls = new TreeView();
            this.listViewContacts = new global::Animation.SortableListView();
            this.listViewMessages = new global::Animation.SortableListView();
            this.listViewEvents = new global::Animation.SortableListView();
            this.listViewFiles = new global::Animation.SortableListView();
            this.listViewCalls = new global::Animation.SortableListView();
            this.columnCSName = new ColumnHeader();
            this.columnCSSize = new ColumnHeader();
            this.columnCSLastAccess = new ColumnHeader();
            this.columnMsgName = new ColumnHeader();
            this.columnMsgRecipients = new ColumnHeader();
            this.columnMsgDate = new ColumnHeader();
            this.columnMsgSize = new ColumnHeader();
            this.columnEvtName = new ColumnHeader();
            this.columnDate = new ColumnHeader();
            this.columnEndDate = new ColumnHeader();
            this.columnCategory = new ColumnHeader();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.statusStrip = new StatusStrip();
            this.statusLabel = new ToolStripStatusLabel();
            this.statusLabel2 = new ToolStripStatusLabel();
            this.statusLabel3 = new ToolStripStatusLabel();
            this.textBoxNewFileName = new TextBox();
            this.welcomePanel = new ThumbnailGrid();
            this.calendar = new CalendarControl();
            this.imageListUtils = new ImageList(this.components);
            this.imageListMessages = new ImageList(this.components);
            this.imagePhones = new ImageList(this.components);
            this.image32x32 = new ImageList(this.components);
            this.imageList1 = new ImageList(this.components);
            this.imageList2 = new ImageList(this.components);
            this.timerPhonePresence = new Timer(this.components);
            this.timerDrop = new Timer(this.components);
            this.menu_file = new ToolStripMenuItem();
            this.menu_view = new ToolStripMenuItem();
            this.menu_messages = new ToolStripMenuItem();
            this.menu_contacts = new ToolStripMenuItem();
            this.menu_events = new ToolStripMenuItem();
            this.menu_files = new ToolStripMenuItem();
            this.menu_calls = new ToolStripMenuItem();
            this.cmd_phonesettings = new ToolStripMenuItem();
            this.cmd_backup = new ToolStripMenuItem();
            this.cmd_restore = new ToolStripMenuItem();
            this.cmd_close = new ToolStripMenuItem();
            this.cmd_iconview = new ToolStripMenuItem();
            this.cmd_listview = new ToolStripMenuItem();
            this.cmd_detailsview = new ToolStripMenuItem();
            this.cmd_sendreceive = new ToolStripMenuItem();
            this.cmd_newmessage = new ToolStripMenuItem();
            this.cmd_reply = new ToolStripMenuItem();
            this.cmd_forward = new ToolStripMenuItem();
            this.cmd_deletemessage = new ToolStripMenuItem();
            this.cmd_showall = new ToolStripMenuItem();
            this.cmd_showunread = new ToolStripMenuItem();
            this.cmd_synccontacts = new ToolStripMenuItem();
            this.cmd_newcontact = new ToolStripMenuItem();
            this.cmd_editcontact = new ToolStripMenuItem();
            this.cmd_deletecontact = new ToolStripMenuItem();
            this.cmd_cutcontact = new ToolStripMenuItem();
            this.cmd_copycontact = new ToolStripMenuItem();
            this.cmd_pastecontact = new ToolStripMenuItem();
            this.cmd_importcontacts = new ToolStripMenuItem();
            this.cmd_exportcontacts = new ToolStripMenuItem();
            this.cmd_printcontacts = new ToolStripMenuItem();
            this.cmd_removeduplicates = new ToolStripMenuItem();
            this.cmd_internationalize = new ToolStripMenuItem();
            this.cmd_sendcontactmessage = new ToolStripMenuItem();
            this.cmd_showdialer = new ToolStripMenuItem();
            this.cmd_syncevents = new ToolStripMenuItem();
            this.cmd_newevent = new ToolStripMenuItem();
            this.cmd_editevent = new ToolStripMenuItem();
            this.cmd_deleteevent = new ToolStripMenuItem();
            this.cmd_cutevent = new ToolStripMenuItem();
            this.cmd_copyevent = new ToolStripMenuItem();
            this.cmd_pasteevent = new ToolStripMenuItem();
            this.cmd_syncfiles = new ToolStripMenuItem();
            this.cmd_download = new ToolStripMenuItem();
            this.cmd_downloadall = new ToolStripMenuItem();
            this.cmd_openfile = new ToolStripMenuItem();
            this.cmd_renamefile = new ToolStripMenuItem();
            this.cmd_deletefile = new ToolStripMenuItem();
            this.cmd_exportfile = new ToolStripMenuItem();
            this.cmd_uploadfile = new ToolStripMenuItem();
            this.cmd_copyfile = new ToolStripMenuItem();
            this.cmd_pastefile = new ToolStripMenuItem();
            this.cmd_editpicture = new ToolStripMenuItem();
            this.cmd_synccalls = new ToolStripMenuItem();
            this.cmd_deletecall = new ToolStripMenuItem();
            this.cmd_dialcall = new ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainerTrees.Panel1.SuspendLayout();
            this.splitContainerTrees.Panel2.SuspendLayout();
            this.splitContainerTrees.SuspendLayout();
            this.splitContainerPictures.Panel1.SuspendLayout();
            this.splitContainerPictures.SuspendLayout();
            this.SuspendLayout();
            // 
            // menu_file
            // 
            this.menu_file.DropDownItems.AddRange(new ToolStripItem[] {
            this.cmd_phonesettings,
            this.cmd_backup,
            this.cmd_restore,
            this.cmd_close});
            this.menu_file.Name = "file";
            this.menu_file.Text = "_LB_MENU_FILE";
            this.menu_file.DropDownOpening += new System.EventHandler(this.OnMenuDropDownOpening);
            // 
            // menu_view
            // 
            this.menu_view.DropDownItems.AddRange(new ToolStripItem[] {
            this.cmd_iconview,
            this.cmd_listview,
            this.cmd_detailsview});
            this.menu_view.Name = "view";
            this.menu_view.Text = "_LB_MENU_VIEW";
            this.menu_view.DropDownOpening += new System.EventHandler(this.OnMenuDropDownOpening);
            // 
            // menu_messages
            // 
            this.menu_messages.DropDownItems.AddRange(new ToolStripItem[] {
            this.cmd_sendreceive,
            this.cmd_newmessage,
            this.cmd_reply,
            this.cmd_forward,
            this.cmd_deletemessage,
            this.cmd_showall,
            this.cmd_showunread});
            this.menu_messages.Name = "messages";
            this.menu_messages.Text = "_LB_MENU_MESSAGES";
            this.menu_messages.DropDownOpening += new System.EventHandler(this.OnMenuDropDownOpening);
            // 
            // menu_contacts
            // 
            this.menu_contacts.DropDownItems.AddRange(new ToolStripItem[] {
            this.cmd_synccontacts,
            this.cmd_newcontact,
            this.cmd_editcontact,
            this.cmd_deletecontact,
            this.cmd_cutcontact,
            this.cmd_copycontact,
            this.cmd_pastecontact,
            this.cmd_importcontacts,
            this.cmd_exportcontacts,
            this.cmd_printcontacts,
            this.cmd_removeduplicates,
            this.cmd_internationalize,
            this.cmd_sendcontactmessage,
            this.cmd_showdialer});
            this.menu_contacts.Name = "contacts";
            this.menu_contacts.Text = "_LB_MENU_CONTACTS";
            this.menu_contacts.DropDownOpening += new System.EventHandler(this.OnMenuDropDownOpening);
            // 
            // menu_events
            // 
            this.menu_events.DropDownItems.AddRange(new ToolStripItem[] {
            this.cmd_syncevents,
            this.cmd_newevent,
            this.cmd_editevent,
            this.cmd_deleteevent,
            this.cmd_cutevent,
            this.cmd_copyevent,
            this.cmd_pasteevent});
            this.menu_events.Name = "events";
            this.menu_events.Text = "_LB_MENU_EVENTS";
            this.menu_events.DropDownOpening += new System.EventHandler(this.OnMenuDropDownOpening);
            // 
            // menu_files
            // 
            this.menu_files.DropDownItems.AddRange(new ToolStripItem[] {
            this.cmd_syncfiles,
            this.cmd_download,
            this.cmd_downloadall,
            this.cmd_openfile,
            this.cmd_renamefile,
            this.cmd_deletefile,
            this.cmd_exportfile,
            this.cmd_uploadfile,
            this.cmd_copyfile,
            this.cmd_pastefile,
            this.cmd_editpicture});
            this.menu_files.Name = "files";
            this.menu_files.Text = "_LB_MENU_FILES";
            this.menu_files.DropDownOpening += new System.EventHandler(this.OnMenuDropDownOpening);
            // 
            // menu_calls
            // 
            this.menu_calls.DropDownItems.AddRange(new ToolStripItem[] {
            this.cmd_synccalls,
            this.cmd_deletecall,
            this.cmd_dialcall});
            this.menu_calls.Name = "calls";
            this.menu_calls.Text = "_LB_MENU_CALLS";
            this.menu_calls.DropDownOpening += new System.EventHandler(this.OnMenuDropDownOpening);
            // 
            // cmd_phonesettings
            // 
            this.cmd_phonesettings.Name = "phonesettings";
            this.cmd_phonesettings.Text = "_LB_PHONE_SETTINGS";
            this.cmd_phonesettings.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_backup
            // 
            this.cmd_backup.Name = "backup";
            this.cmd_backup.Text = "_LB_BACKUP";
            this.cmd_backup.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_restore
            // 
            this.cmd_restore.Name = "restore";
            this.cmd_restore.Text = "_LB_RESTORE";
            this.cmd_restore.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_close
            // 
            this.cmd_close.Name = "close";
            this.cmd_close.Text = "_LB_CLOSE";
            this.cmd_close.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_iconview
            // 
            this.cmd_iconview.Name = "iconview";
            this.cmd_iconview.Text = "_LB_ICON_VIEW";
            this.cmd_iconview.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_listview
            // 
            this.cmd_listview.Name = "listview";
            this.cmd_listview.Text = "_LB_LIST_VIEW";
            this.cmd_listview.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_detailsview
            // 
            this.cmd_detailsview.Name = "detailsview";
            this.cmd_detailsview.Text = "_LB_DETAILS_VIEW";
            this.cmd_detailsview.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_sendreceive
            // 
            this.cmd_sendreceive.Name = "sendreceive";
            this.cmd_sendreceive.Text = "_LB_SEND_RECEIVE";
            this.cmd_sendreceive.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_newmessage
            // 
            this.cmd_newmessage.Name = "newmessage";
            this.cmd_newmessage.Text = "_LB_NEW_MESSAGE";
            this.cmd_newmessage.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_reply
            // 
            this.cmd_reply.Name = "reply";
            this.cmd_reply.Text = "_LB_REPLY";
            this.cmd_reply.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_forward
            // 
            this.cmd_forward.Name = "forward";
            this.cmd_forward.Text = "_LB_FORWARD";
            this.cmd_forward.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_deletemessage
            // 
            this.cmd_deletemessage.Name = "deletemessage";
            this.cmd_deletemessage.Text = "_LB_DELETE";
            this.cmd_deletemessage.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_showall
            // 
            this.cmd_showall.Name = "showall";
            this.cmd_showall.Text = "_LB_SHOW_ALL";
            this.cmd_showall.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_showunread
            // 
            this.cmd_showunread.Name = "showunread";
            this.cmd_showunread.Text = "_LB_SHOW_UNREAD";
            this.cmd_showunread.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_synccontacts
            // 
            this.cmd_synccontacts.Name = "synccontacts";
            this.cmd_synccontacts.Text = "_LB_SYNCHRONIZE";
            this.cmd_synccontacts.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_newcontact
            // 
            this.cmd_newcontact.Name = "newcontact";
            this.cmd_newcontact.Text = "_LB_NEW_CONTACT";
            this.cmd_newcontact.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_editcontact
            // 
            this.cmd_editcontact.Name = "editcontact";
            this.cmd_editcontact.Text = "_LB_EDIT_CONTACT";
            this.cmd_editcontact.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_deletecontact
            // 
            this.cmd_deletecontact.Name = "deletecontact";
            this.cmd_deletecontact.Text = "_LB_DELETE";
            this.cmd_deletecontact.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_cutcontact
            // 
            this.cmd_cutcontact.Name = "cutcontact";
            this.cmd_cutcontact.Text = "_LB_CUT";
            this.cmd_cutcontact.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_copycontact
            // 
            this.cmd_copycontact.Name = "copycontact";
            this.cmd_copycontact.Text = "_LB_COPY";
            this.cmd_copycontact.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_pastecontact
            // 
            this.cmd_pastecontact.Name = "pastecontact";
            this.cmd_pastecontact.Text = "_LB_PASTE";
            this.cmd_pastecontact.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_importcontacts
            // 
            this.cmd_importcontacts.Name = "importcontacts";
            this.cmd_importcontacts.Text = "_LB_IMPORT";
            this.cmd_importcontacts.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_exportcontacts
            // 
            this.cmd_exportcontacts.Name = "exportcontacts";
            this.cmd_exportcontacts.Text = "_LB_EXPORT";
            this.cmd_exportcontacts.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_printcontacts
            // 
            this.cmd_printcontacts.Name = "printcontacts";
            this.cmd_printcontacts.Text = "_LB_PRINT";
            this.cmd_printcontacts.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_removeduplicates
            // 
            this.cmd_removeduplicates.Name = "removeduplicates";
            this.cmd_removeduplicates.Text = "_LB_REMOVE_DUPLICATES";
            this.cmd_removeduplicates.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_internationalize
            // 
            this.cmd_internationalize.Name = "internationalize";
            this.cmd_internationalize.Text = "_LB_INTERNATIONALIZE";
            this.cmd_internationalize.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_sendcontactmessage
            // 
            this.cmd_sendcontactmessage.Name = "sendcontactmessage";
            this.cmd_sendcontactmessage.Text = "_LB_CALL_CONTACT";
            this.cmd_sendcontactmessage.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_showdialer
            // 
            this.cmd_showdialer.Name = "showdialer";
            this.cmd_showdialer.Text = "_LB_DIALER";
            this.cmd_showdialer.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_syncevents
            // 
            this.cmd_syncevents.Name = "syncevents";
            this.cmd_syncevents.Text = "_LB_SYNCHRONIZE";
            this.cmd_syncevents.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_newevent
            // 
            this.cmd_newevent.Name = "newevent";
            this.cmd_newevent.Text = "_LB_NEW_EVENT";
            this.cmd_newevent.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_editevent
            // 
            this.cmd_editevent.Name = "editevent";
            this.cmd_editevent.Text = "_LB_EDIT_EVENT";
            this.cmd_editevent.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_deleteevent
            // 
            this.cmd_deleteevent.Name = "deleteevent";
            this.cmd_deleteevent.Text = "_LB_DELETE";
            this.cmd_deleteevent.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_cutevent
            // 
            this.cmd_cutevent.Name = "cutevent";
            this.cmd_cutevent.Text = "_LB_CUT";
            this.cmd_cutevent.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_copyevent
            // 
            this.cmd_copyevent.Name = "copyevent";
            this.cmd_copyevent.Text = "_LB_COPY";
            this.cmd_copyevent.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_pasteevent
            // 
            this.cmd_pasteevent.Name = "pasteevent";
            this.cmd_pasteevent.Text = "_LB_PASTE";
            this.cmd_pasteevent.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_syncfiles
            // 
            this.cmd_syncfiles.Name = "syncfiles";
            this.cmd_syncfiles.Text = "_LB_SYNCHRONIZE";
            this.cmd_syncfiles.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_download
            // 
            this.cmd_download.Name = "download";
            this.cmd_download.Text = "_LB_DOWNLOAD";
            this.cmd_download.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_downloadall
            // 
            this.cmd_downloadall.Name = "downloadall";
            this.cmd_downloadall.Text = "_LB_DOWNLOAD_ALL";
            this.cmd_downloadall.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_openfile
            // 
            this.cmd_openfile.Name = "openfile";
            this.cmd_openfile.Text = "_LB_OPEN";
            this.cmd_openfile.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_renamefile
            // 
            this.cmd_renamefile.Name = "renamefile";
            this.cmd_renamefile.Text = "_LB_RENAME";
            this.cmd_renamefile.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_deletefile
            // 
            this.cmd_deletefile.Name = "deletefile";
            this.cmd_deletefile.Text = "_LB_DELETE";
            this.cmd_deletefile.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_exportfile
            // 
            this.cmd_exportfile.Name = "exportfile";
            this.cmd_exportfile.Text = "_LB_EXPORT";
            this.cmd_exportfile.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_uploadfile
            // 
            this.cmd_uploadfile.Name = "uploadfile";
            this.cmd_uploadfile.Text = "_LB_ADD_FILES";
            this.cmd_uploadfile.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_copyfile
            // 
            this.cmd_copyfile.Name = "copyfile";
            this.cmd_copyfile.Text = "_LB_COPY";
            this.cmd_copyfile.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_pastefile
            // 
            this.cmd_pastefile.Name = "pastefile";
            this.cmd_pastefile.Text = "_LB_PASTE";
            this.cmd_pastefile.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_editpicture
            // 
            this.cmd_editpicture.Name = "editpicture";
            this.cmd_editpicture.Text = "_LB_EDIT_PICTURE";
            this.cmd_editpicture.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_synccalls
            // 
            this.cmd_synccalls.Name = "synccalls";
            this.cmd_synccalls.Text = "_LB_SYNCHRONIZE";
            this.cmd_synccalls.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_deletecall
            // 
            this.cmd_deletecall.Name = "deletecall";
            this.cmd_deletecall.Text = "_LB_DELETE";
            this.cmd_deletecall.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // cmd_dialcall
            // 
            this.cmd_dialcall.Name = "dialcall";
            this.cmd_dialcall.Text = "_LB_CALL";
            this.cmd_dialcall.Click += new System.EventHandler(this.OnCommandClick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.menu_file,
            this.menu_view,
            this.menu_messages,
            this.menu_contacts,
            this.menu_events,
            this.menu_files,
            this.menu_calls});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(792, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // toolStripPanels
            // 
            this.toolStripPanels.Location = new System.Drawing.Point(0, 24);
            this.toolStripPanels.Name = "toolStripPanels";
            this.toolStripPanels.Size = new System.Drawing.Size(792, 25);
            this.toolStripPanels.TabIndex = 1;
            this.toolStripPanels.ItemClicked += new ToolStripItemClickedEventHandler(this.OnToolStripItemClicked);
            // 
            // foldersToolStrip
            // 
            this.foldersToolStrip.Dock = DockStyle.Top;
            this.foldersToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.foldersToolStrip.Name = "anr";
            this.foldersToolStrip.Text = "_LB_FOLDERS";
            // 
            // itemsToolStrip
            // 
            this.itemsToolStrip.Dock = DockStyle.Top;
            this.itemsToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.itemsToolStrip.Name = "anq";
            this.itemsToolStrip.Text = "_LB_ITEMS";
            // 
            // treeViewGroups
            // 
            this.treeViewGroups.Dock = DockStyle.Fill;
            this.treeViewGroups.HideSelection = false;
            this.treeViewGroups.Name = "treeViewGroups";
            this.treeViewGroups.ImageList = this.imageListUtils;
            this.treeViewGroups.AfterSelect += new TreeViewEventHandler(this.OnGroupSelected);
            // 
            // treeViewMessages
            // 
            this.treeViewMessages.Dock = DockStyle.Fill;
            this.treeViewMessages.HideSelection = false;
            this.treeViewMessages.Name = "treeViewMessages";
            this.treeViewMessages.ImageList = this.imageListUtils;
            this.treeViewMessages.Visible = false;
            // 
            // treeViewContacts
            // 
            this.treeViewContacts.Dock = DockStyle.Fill;
            this.treeViewContacts.HideSelection = false;
            this.treeViewContacts.Name = "treeViewContacts";
            this.treeViewContacts.ImageList = this.imageListUtils;
            this.treeViewContacts.Visible = false;
            // 
            // treeViewEvents
            // 
            this.treeViewEvents.Dock = DockStyle.Fill;
            this.treeViewEvents.HideSelection = false;
            this.treeViewEvents.Name = "treeViewEvents";
            this.treeViewEvents.ImageList = this.imageListUtils;
            this.treeViewEvents.Visible = false;
            // 
            // treeViewFiles
            // 
            this.treeViewFiles.Dock = DockStyle.Fill;
            this.treeViewFiles.HideSelection = false;
            this.treeViewFiles.Name = "treeViewFiles";
            this.treeViewFiles.ImageList = this.imageListUtils;
            this.treeViewFiles.Visible = false;
            // 
            // treeViewCalls
            // 
            this.treeViewCalls.Dock = DockStyle.Fill;
            this.treeViewCalls.HideSelection = false;
            this.treeViewCalls.Name = "treeViewCalls";
            this.treeViewCalls.ImageList = this.imageListUtils;
            this.treeViewCalls.Visible = false;
            this.treeViewMessages.MouseDown += new MouseEventHandler(this.OnMessagesTreeMouseDown);
            this.treeViewMessages.AfterSelect += new TreeViewEventHandler(this.OnMessagesTreeAfterSelect);
            this.treeViewContacts.AfterSelect += new TreeViewEventHandler(this.OnContactsTreeAfterSelect);
            this.treeViewContacts.MouseDown += new MouseEventHandler(this.OnContactsTreeMouseDown);
            this.treeViewContacts.SmartDragEnter += new global::Animation.SmartDragEnterHandler(this.OnContactsTreeDragEnter);
            this.treeViewContacts.SmartDragOver += new global::Animation.SmartDragOverHandler(this.OnContactsTreeDragOver);
            this.treeViewContacts.SmartDragDrop += new global::Animation.SmartDragDropHandler(this.OnContactsTreeDragDrop);
            this.treeViewContacts.SmartDragLeave += new global::Animation.SmartDragLeaveHandler(this.OnContactsTreeDragLeave);
            this.treeViewEvents.AfterSelect += new TreeViewEventHandler(this.OnEventsTreeAfterSelect);
            this.treeViewEvents.MouseDown += new MouseEventHandler(this.OnEventsTreeMouseDown);
            this.treeViewEvents.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.OnEventsNodeMouseClick);
            this.treeViewEvents.AllowDrop = true;
            this.treeViewEvents.DragEnter += new DragEventHandler(this.OnEventsTreeDragEnter);
            this.treeViewEvents.DragOver += new DragEventHandler(this.OnEventsTreeDragOver);
            this.treeViewEvents.DragDrop += new DragEventHandler(this.OnEventsTreeDragDrop);
            this.treeViewEvents.DragLeave += new System.EventHandler(this.OnEventsTreeDragLeave);
            this.treeViewFiles.AfterSelect += new TreeViewEventHandler(this.OnFilesTreeAfterSelect);
            this.treeViewFiles.BeforeExpand += new TreeViewCancelEventHandler(this.OnFilesTreeBeforeExpand);
            this.treeViewFiles.AllowDrop = true;
            this.treeViewFiles.DragOver += new DragEventHandler(this.OnFilesTreeDragOver);
            this.treeViewFiles.DragDrop += new DragEventHandler(this.OnFilesTreeDragDrop);
            this.treeViewFiles.DragLeave += new System.EventHandler(this.OnFilesTreeDragLeave);
            this.treeViewCalls.AfterSelect += new TreeViewEventHandler(this.OnCallsTreeAfterSelect);
            this.columnCSName.Text = "_LB_NAME";
            this.columnCSName.Width = 200;
            this.columnCSSize.Text = "_LB_SIZE";
            this.columnCSSize.Width = 80;
            this.columnCSLastAccess.Text = "_LB_TYPE";
            this.columnCSLastAccess.Width = 80;
            this.columnMsgName.Text = "_LB_FROM";
            this.columnMsgName.Width = 160;
            this.columnMsgRecipients.Text = "_LB_TO";
            this.columnMsgRecipients.Width = 160;
            this.columnMsgDate.Text = "_LB_DATE";
            this.columnMsgDate.Width = 130;
            this.columnMsgSize.Text = "_LB_SUBJECT";
            this.columnMsgSize.Width = 200;
            this.columnEvtName.Text = "_LB_SUMMARY";
            this.columnEvtName.Width = 200;
            this.columnDate.Text = "_LB_START";
            this.columnDate.Width = 150;
            this.columnEndDate.Text = "_LB_END";
            this.columnEndDate.Width = 150;
            this.columnCategory.Text = "_LB_CATEGORY";
            this.columnCategory.Width = 100;
            this.columnHeader1.Text = "_LB_NUMBER";
            this.columnHeader1.Width = 160;
            this.columnHeader2.Text = "_LB_DATE";
            this.columnHeader2.Width = 150;
            this.columnHeader3.Text = "_LB_DURATION";
            this.columnHeader3.Width = 80;
            // 
            // listViewContacts
            // 
            this.listViewContacts.Dock = DockStyle.Fill;
            this.listViewContacts.FullRowSelect = true;
            this.listViewContacts.HideSelection = false;
            this.listViewContacts.Name = "listViewContacts";
            this.listViewContacts.SmallImageList = this.imageListMessages;
            this.listViewContacts.LargeImageList = this.image32x32;
            this.listViewContacts.UseCompatibleStateImageBehavior = false;
            this.listViewContacts.View = View.Details;
            this.listViewContacts.Visible = false;
            this.listViewContacts.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.OnContactsSelectionChanged);
            // 
            // listViewMessages
            // 
            this.listViewMessages.Columns.AddRange(new ColumnHeader[] {
            this.columnMsgName,
            this.columnMsgRecipients,
            this.columnMsgDate,
            this.columnMsgSize});
            this.listViewMessages.Dock = DockStyle.Fill;
            this.listViewMessages.FullRowSelect = true;
            this.listViewMessages.HideSelection = false;
            this.listViewMessages.Name = "listViewMessages";
            this.listViewMessages.SmallImageList = this.imageListMessages;
            this.listViewMessages.LargeImageList = this.image32x32;
            this.listViewMessages.UseCompatibleStateImageBehavior = false;
            this.listViewMessages.View = View.Details;
            this.listViewMessages.Visible = false;
            this.listViewMessages.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.OnMessagesSelectionChanged);
            // 
            // listViewEvents
            // 
            this.listViewEvents.Columns.AddRange(new ColumnHeader[] {
            this.columnEvtName,
            this.columnDate,
            this.columnEndDate,
            this.columnCategory});
            this.listViewEvents.Dock = DockStyle.Fill;
            this.listViewEvents.FullRowSelect = true;
            this.listViewEvents.HideSelection = false;
            this.listViewEvents.Name = "listViewEvents";
            this.listViewEvents.SmallImageList = this.imageListMessages;
            this.listViewEvents.LargeImageList = this.image32x32;
            this.listViewEvents.UseCompatibleStateImageBehavior = false;
            this.listViewEvents.View = View.Details;
            this.listViewEvents.Visible = false;
            this.listViewEvents.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.OnEventsSelectionChanged);
            // 
            // listViewFiles
            // 
            this.listViewFiles.Columns.AddRange(new ColumnHeader[] {
            this.columnCSName,
            this.columnCSSize,
            this.columnCSLastAccess});
            this.listViewFiles.Dock = DockStyle.Fill;
            this.listViewFiles.FullRowSelect = true;
            this.listViewFiles.HideSelection = false;
            this.listViewFiles.Name = "listViewFiles";
            this.listViewFiles.SmallImageList = this.imageListMessages;
            this.listViewFiles.LargeImageList = this.image32x32;
            this.listViewFiles.UseCompatibleStateImageBehavior = false;
            this.listViewFiles.View = View.Details;
            this.listViewFiles.Visible = false;
            this.listViewFiles.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.OnFilesSelectionChanged);
            // 
            // listViewCalls
            // 
            this.listViewCalls.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listViewCalls.Dock = DockStyle.Fill;
            this.listViewCalls.FullRowSelect = true;
            this.listViewCalls.HideSelection = false;
            this.listViewCalls.Name = "listViewCalls";
            this.listViewCalls.SmallImageList = this.imageListMessages;
            this.listViewCalls.LargeImageList = this.image32x32;
            this.listViewCalls.UseCompatibleStateImageBehavior = false;
            this.listViewCalls.View = View.Details;
            this.listViewCalls.Visible = false;
            this.listViewCalls.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.OnCallsSelectionChanged);
            this.listViewContacts.DoubleClick += new System.EventHandler(this.OnContactsDoubleClick);
            this.listViewContacts.KeyDown += new KeyEventHandler(this.OnContactsKeyDown);
            this.listViewContacts.MouseDown += new MouseEventHandler(this.OnContactsMouseDown);
            this.listViewContacts.MouseMove += new MouseEventHandler(this.OnContactsMouseMove);
            this.listViewContacts.ItemDrag += new ItemDragEventHandler(this.OnContactsItemDrag);
            this.listViewContacts.ItemActivate += new System.EventHandler(this.OnContactsActivate);
            this.listViewContacts.AllowSmartDrop = true;
            this.listViewContacts.SmartDragEnter += new global::Animation.SmartDragEnterHandler(this.OnContactsListDragEnter);
            this.listViewContacts.SmartDragOver += new global::Animation.SmartDragOverHandler(this.OnContactsListDragOver);
            this.listViewContacts.SmartDragDrop += new global::Animation.SmartDragDropHandler(this.OnContactsListDragDrop);
            this.listViewContacts.SmartDragLeave += new global::Animation.SmartDragLeaveHandler(this.OnContactsListDragLeave);
            this.listViewMessages.DoubleClick += new System.EventHandler(this.OnMessagesDoubleClick);
            this.listViewMessages.KeyDown += new KeyEventHandler(this.OnMessagesKeyDown);
            this.listViewMessages.MouseClick += new MouseEventHandler(this.OnMessagesMouseClick);
            this.listViewEvents.DoubleClick += new System.EventHandler(this.OnEditEvent);
            this.listViewEvents.KeyDown += new KeyEventHandler(this.OnEventsKeyDown);
            this.listViewEvents.MouseDown += new MouseEventHandler(this.OnEventsMouseDown);
            this.listViewEvents.AllowDrop = true;
            this.listViewEvents.DragEnter += new DragEventHandler(this.OnEventsListDragEnter);
            this.listViewEvents.DragDrop += new DragEventHandler(this.OnEventsListDragDrop);
            this.listViewEvents.DragLeave += new System.EventHandler(this.OnEventsListDragLeave);
            this.listViewFiles.DoubleClick += new System.EventHandler(this.OnFileOpen);
            this.listViewFiles.KeyDown += new KeyEventHandler(this.OnFilesKeyDown);
            this.listViewFiles.KeyUp += new KeyEventHandler(this.OnFilesKeyUp);
            this.listViewFiles.MouseDown += new MouseEventHandler(this.OnFilesMouseDown);
            this.listViewFiles.MouseMove += new MouseEventHandler(this.OnFilesMouseMove);
            this.listViewFiles.ItemDrag += new ItemDragEventHandler(this.OnFilesItemDrag);
            this.listViewFiles.AllowDrop = true;
            this.listViewFiles.DragEnter += new DragEventHandler(this.OnFilesListDragEnter);
            this.listViewFiles.DragDrop += new DragEventHandler(this.OnFilesListDragDrop);
            this.listViewFiles.DragLeave += new System.EventHandler(this.OnFilesListDragLeave);
            this.listViewFiles.HScrollChanged += new ScrollEventHandler(this.OnFilesScroll);
            this.listViewFiles.VScrollChanged += new ScrollEventHandler(this.OnFilesScroll);
            this.listViewCalls.KeyUp += new KeyEventHandler(this.OnCallsKeyUp);
            // 
            // textBoxNewFileName
            // 
            this.textBoxNewFileName.Name = "textBoxNewFileName";
            this.textBoxNewFileName.Size = new System.Drawing.Size(100, 20);
            this.textBoxNewFileName.Visible = false;
            this.textBoxNewFileName.KeyDown += new KeyEventHandler(this.OnRenameKeyDown);
            this.textBoxNewFileName.KeyPress += new KeyPressEventHandler(this.OnRenameKeyPress);
            this.textBoxNewFileName.Leave += new System.EventHandler(this.OnRenameLeave);
            this.welcomePanel.Dock = DockStyle.Fill;
            this.welcomePanel.Name = "welcomePanel";
            this.calendar.Dock = DockStyle.Fill;
            this.calendar.Name = "calendar";
            this.calendar.Visible = false;
            // 
            // splitContainerTrees
            // 
            this.splitContainerTrees.Dock = DockStyle.Fill;
            this.splitContainerTrees.Orientation = Orientation.Horizontal;
            this.splitContainerTrees.Name = "splitContainerTrees";
            this.splitContainerTrees.Panel1.Controls.Add(this.treeViewGroups);
            this.splitContainerTrees.Panel2.Controls.Add(this.treeViewMessages);
            this.splitContainerTrees.Panel2.Controls.Add(this.treeViewContacts);
            this.splitContainerTrees.Panel2.Controls.Add(this.treeViewEvents);
            this.splitContainerTrees.Panel2.Controls.Add(this.treeViewFiles);
            this.splitContainerTrees.Panel2.Controls.Add(this.treeViewCalls);
            this.splitContainerTrees.Panel2.Controls.Add(this.foldersToolStrip);
            this.splitContainerTrees.SplitterDistance = 150;
            // 
            // splitContainerPictures
            // 
            this.splitContainerPictures.Dock = DockStyle.Fill;
            this.splitContainerPictures.Orientation = Orientation.Horizontal;
            this.splitContainerPictures.Name = "splitContainerPictures";
            this.splitContainerPictures.Panel1.Controls.Add(this.listViewContacts);
            this.splitContainerPictures.Panel1.Controls.Add(this.listViewMessages);
            this.splitContainerPictures.Panel1.Controls.Add(this.listViewEvents);
            this.splitContainerPictures.Panel1.Controls.Add(this.listViewFiles);
            this.splitContainerPictures.Panel1.Controls.Add(this.listViewCalls);
            this.splitContainerPictures.Panel1.Controls.Add(this.calendar);
            this.splitContainerPictures.Panel1.Controls.Add(this.textBoxNewFileName);
            this.splitContainerPictures.Panel1.Controls.Add(this.itemsToolStrip);
            this.splitContainerPictures.SplitterDistance = 260;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.splitContainerTrees);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainerPictures);
            this.splitContainer1.SplitterDistance = 200;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.statusLabel,
            this.statusLabel2,
            this.statusLabel3});
            this.statusStrip.Name = "statusStrip";
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabel2.Name = "statusLabel2";
            this.statusLabel3.Name = "statusLabel3";
            this.imageListUtils.ColorDepth = ColorDepth.Depth32Bit;
            this.imageListUtils.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListMessages.ColorDepth = ColorDepth.Depth32Bit;
            this.imageListMessages.ImageSize = new System.Drawing.Size(16, 16);
            this.imagePhones.ColorDepth = ColorDepth.Depth32Bit;
            this.imagePhones.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList2.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
            this.image32x32.ColorDepth = ColorDepth.Depth32Bit;
            this.image32x32.ImageSize = new System.Drawing.Size(32, 32);
            this.timerPhonePresence.Interval = 1000;
            this.timerPhonePresence.Tick += new System.EventHandler(this.OnPresenceTimerTick);
            this.timerDrop.Interval = 100;
            this.timerDrop.Tick += new System.EventHandler(this.OnDropTimerTick);
            // 
            // PhoneForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStripPanels);
            this.Controls.Add(this.menuStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "PhoneForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "_LB_PHONE_EXPLORER";
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.Paint += new PaintEventHandler(this.OnFormPaint);
            this.VisibleChanged += new System.EventHandler(this.OnVisibleChangedStopMedia);
            this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            this.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainerTrees.Panel1.ResumeLayout(false);
            this.splitContainerTrees.Panel2.ResumeLayout(false);
            this.splitContainerTrees.ResumeLayout(false);
            this.splitContainerPictures.Panel1.ResumeLayout(false);
            this.splitContainerPictures.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
