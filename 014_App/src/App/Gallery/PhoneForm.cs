/*
 * Runs the per-phone window for browsing and syncing a phone's messages, contacts, events, to-dos,
 * files and call logs, keeping at most one form per phone in the static openForms table keyed by
 * DeviceId. Long device work goes through StartOperation and RunWithProgress: a modal
 * SyncProgressForm is shown on the UI thread while a thread-pool worker runs an OperationDelegate,
 * optionally inside a channel taken from the phone's ChannelProvider. Workers report through the
 * SetProgress family and poll the aborting flag, which OnProgressCancel sets along with aborting
 * the open channel. A presence timer turns phone state into a SessionState that gates sync and
 * file commands. Drag and drop between windows is coordinated through static fields naming the
 * drag source, its form and the dragged items. ShowView swaps the preview viewers in the
 * right-hand panel to match the selected item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using App.Common;
using App.Dialogs;
using App.Export;
using App.Logging;
using Configuration;
using Timer = System.Windows.Forms.Timer;

namespace App.Gallery
{
    public partial class PhoneForm : Form
    {
        /// <summary>
        /// Number of refresh-timer ticks that the event, contact, message and file selection
        /// handlers pass to SetRefreshDelay. The preview therefore refreshes only after the
        /// selection has stayed unchanged for that many ticks.
        /// </summary>
        public const int DefaultCounter = 3;

        /// <summary>
        /// WndProc compares incoming messages with WmSize, and their WParam with SizeMinimized, to
        /// detect the window being minimised so that video playback can be paused.
        /// </summary>
        private const int WmSize = 5;
        private const int SizeMinimized = 1;
        /// <summary>
        /// BeginRename passes LvmGetItemRect to Metrics.GetItemRect and stores LvirLabel in
        /// rect.Left first. Under the list-view item-rectangle convention, the Left field going in
        /// names the part of the item whose bounds are wanted, which here is the label.
        /// </summary>
        private const int LvmGetItemRect = 4110;
        private const int LvirLabel = 2;
        /// <summary>
        /// OpenForm passes this to Metrics.ShowWindow to restore a form whose window is minimised
        /// rather than just showing it.
        /// </summary>
        private const int SwRestore = 9;

        private ViewType viewState;
        /// <summary>
        /// Handed to DialCenter.Release by reference in ReleaseFileSource, and only when it is not
        /// null.
        /// </summary>
        protected global::Drivers.DialCenter fileSource;
        /// <summary>
        /// ShowSyncAborted reads MaxProgressStep from this form and reports the aborted message
        /// against it.
        /// </summary>
        internal ProgressForm syncProgress;
        /// <summary>
        /// Event-tree node under the cursor that currently accepts the drag. It is null when the
        /// hovered node refuses the drop or when no drag is active.
        /// </summary>
        private LocalizedTreeNode dropTargetNode;
        /// <summary>
        /// Node that was selected when a drag entered the events tree. It is reselected on drop or
        /// leave, so hovering does not leave the user on a different repository.
        /// </summary>
        private LocalizedTreeNode dragStartNode;
        /// <summary>
        /// Event files accepted for the current drag over the events tree or list. A non-null value
        /// means a usable drag is in progress, and OnEventsTreeAfterSelect skips reloading the list
        /// while it is set.
        /// </summary>
        private ArrayList draggedEventFiles;
        private int eventCount;
        /// <summary>
        /// Node that was right-clicked in the events tree. Its context menu handlers act on it.
        /// </summary>
        private LocalizedTreeNode contextNode;
        private string eventsPath;
        private string todosPath;
        /// <summary>
        /// Kept alongside the event paths to track an event-tree node. It is not read in this part
        /// of the class.
        /// </summary>
        private LocalizedTreeNode lastEventNode;
        /// <summary>
        /// Delegate posted with BeginInvoke by OnEventsRefreshRequested. This lets the refresh run
        /// on the UI thread after the current event returns.
        /// </summary>
        private RefreshHandler eventsRefreshHandler;
        private ArrayList pendingEvents;
        private ArrayList pendingTodos;
        private ArrayList pendingCalls;
        /// <summary>
        /// Contacts-tree node that currently accepts the drop. OnContactsTreeDragOver sets it to
        /// null when the node refuses, and OnContactsTreeDragDrop acts only when it is set.
        /// </summary>
        private FolderTreeNode contactDropNode;
        /// <summary>
        /// Selected contacts node recorded on drag enter and restored by OnContactsTreeDragLeave.
        /// </summary>
        private FolderTreeNode contactDragStartNode;
        /// <summary>
        /// Contacts being dragged out of any PhoneForm. The field is static so a receiving form can
        /// find them, and it is cleared once DoDragDrop returns.
        /// </summary>
        private static Contact[] draggedContacts;
        /// <summary>
        /// Contacts selected when a drag started in this form's list. They are written to files for
        /// the data object.
        /// </summary>
        private Contact[] selectedDragContacts;
        private FolderTreeNode contactsRootNode;
        /// <summary>
        /// Id of the repository whose tree node is flagged IsSync. An empty string means no node is
        /// flagged.
        /// </summary>
        private string syncedFolderId;
        /// <summary>
        /// Node that OnSyncFolderChanged marks as the sync folder. Its repository Id is then stored
        /// in syncedFolderId.
        /// </summary>
        private FolderTreeNode syncFolderNode;
        private int contactCount;
        /// <summary>
        /// Posted with BeginInvoke along with the file paths (or null for a move), the target
        /// repository, and true when the drop was on the tree or false when it was on the list.
        /// </summary>
        private ContactsDropHandler contactsDropHandler;
        /// <summary>
        /// Effect decided once in OnContactsListDragEnter. OnContactsListDragOver returns it
        /// unchanged and OnContactsListDragDrop checks it for Copy.
        /// </summary>
        private DragDropEffects contactDropEffect;
        /// <summary>
        /// False once any dragged file fails IsContactFile. While false, OnContactsTreeDragOver
        /// reports None for every node.
        /// </summary>
        private bool isContactDragValid;
        private ArrayList draggedContactList;
        private RefreshHandler contactsRefreshHandler;
        /// <summary>
        /// One-shot countdown timer created by SchedulePaste. ClearPendingPastes disposes it and
        /// sets it to null, so the next SchedulePaste builds a fresh one.
        /// </summary>
        private Timer pasteTimer;
        /// <summary>
        /// Ticks left before ProcessPendingPastes runs. SchedulePaste sets it to 10, and
        /// OnPasteTimerTick decrements it once per tick.
        /// </summary>
        private int pasteCountdown;
        /// <summary>
        /// Queue of FileSelection entries that ProcessPendingPastes runs. It is null whenever no
        /// paste is scheduled, and AddPendingPaste requires it to exist.
        /// </summary>
        private ArrayList pendingPastes;
        private bool contactsLoaded;
        private bool eventsLoaded;
        /// <summary>
        /// Delegate that PrepareContactsDrag posts with BeginInvoke after writing the contact
        /// files, then waits on.
        /// </summary>
        private WorkHandler dragWorkHandler;
        /// <summary>
        /// File paths written for the contacts being dragged. StartContactsDrag builds its data
        /// object from them and does nothing else when the array is null or empty.
        /// </summary>
        private static string[] draggedContactFiles;
        public readonly string DataDirectory;
        private global::App.CallLists.PhoneBase phone;
        /// <summary>
        /// Only consulted while the form is hidden. OnDisconnected closes a hidden form when this
        /// is true.
        /// </summary>
        private bool closeOnDisconnect;
        /// <summary>
        /// Progress dialog for the operation now running. It is set by RunWithProgress and reset to
        /// null when the dialog closes, and worker threads test it for null before using it.
        /// </summary>
        private SyncProgressForm progressDialog;
        /// <summary>
        /// Text, or format string, that the SetProgress family sends to the dialog.
        /// SetNamedProgress formats it with the item name, so a value such as "Deleting {0}"
        /// becomes "Deleting a.jpg".
        /// </summary>
        private string progressMessage;
        private AppError lastError;
        /// <summary>
        /// Last IsConnected value seen by OnPresenceTimerTick. A difference from the phone's
        /// current value triggers the connect or disconnect path.
        /// </summary>
        private bool isConnected;
        /// <summary>
        /// Session state computed on each presence tick. PhoneReady is required by
        /// SynchronizeContacts unless the sync is forced, and by several file commands in
        /// OnFilesSelectionChanged.
        /// </summary>
        private SessionState status;
        /// <summary>
        /// DateTime ticks after which the presence timer queues UpdateRasDeviceWorker. Once queued
        /// it is set to long.MaxValue, so later ticks do not queue it again while that value
        /// stands.
        /// </summary>
        private long nextCheckTicks;
        /// <summary>
        /// LinkedPhone seen on the last state change. OnPresenceTimerTick compares it by reference
        /// to detect the phone switching to another linked device.
        /// </summary>
        private global::App.CallLists.PhoneBase phoneMode;
        /// <summary>
        /// Status of LinkedPhone seen on the last state change. It holds the enum default when
        /// there is no LinkedPhone.
        /// </summary>
        private global::App.CallLists.PhoneBase.DeviceStatus phoneSubMode;
        private global::K.FileSystemAccess phoneDriver;
        /// <summary>
        /// Control where the current drag started. It is static so every open PhoneForm can compare
        /// it against its own lists to refuse drops back onto the source.
        /// </summary>
        private static object dragSource;
        /// <summary>
        /// Form where the current drag started. Trash nodes accept a drag only when this is the
        /// receiving form. An event Move deletes through this form, and file drops copy from it.
        /// </summary>
        private static PhoneForm dragSourceForm;
        private Rectangle listViewRect;
        /// <summary>
        /// Set by CloseAllForms and CloseForPhone just before Close is called on the form.
        /// </summary>
        private bool isClosingAll;
        /// <summary>
        /// Cancel flag. The RunOperation family clears it at the start of each run,
        /// OnProgressCancel sets it from the UI thread, and workers on pool threads poll it between
        /// items.
        /// </summary>
        private bool aborting;
        /// <summary>
        /// Channel held by the running operation. It is set from the channel provider or by
        /// SetActiveChannel, and it is what OnProgressCancel aborts.
        /// </summary>
        private global::k.ChannelHandle currentChannel;
        private bool isLoaded;
        private ToolStripMenuItem toolStripMenuItemUtilities;
        private ToolStripMenuItem toolStripMenuItemAdvanced;
        private ToolStripMenuItem toolStripMenuItemTools;
        private ToolStripMenuItem toolStripMenuItemActivation;
        private ToolStripMenuItem toolStripMenuItemConnectionManager;
        private ToolStripMenuItem toolStripMenuItemConnectionManagerAdvanced;
        /// <summary>
        /// View type last applied by ShowView. ShowView compares against it to decide whether
        /// viewer visibility must change, and WndProc reads it to pause video.
        /// </summary>
        private ViewType currentView;
        private DefaultViewer defaultViewer;
        private PictureViewer pictureViewer;
        /// <summary>
        /// Set by OnSkinStyleChanged and consumed by the next OnFormPaint. That paint recolours the
        /// tool strips once, and the flag is then cleared.
        /// </summary>
        private bool formUpdating;
        /// <summary>
        /// Debounce timer for the preview. StartRefreshTimer recreates it, and OnRefreshTimerTick
        /// counts refreshCountdown down to zero on its ticks.
        /// </summary>
        private Timer refreshTimer;
        private int refreshCountdown;
        private ContactViewer contactViewer;
        private FileListViewer messageViewer;
        private EventViewer eventViewer;
        private Color backGroundPanels;
        private Color backGroundGroupBox;
        private Color shadowBackGroundGroupBox;
        private System.Windows.Forms.ToolTip toolTipItem;
        /// <summary>
        /// Index of the file-list item whose tooltip is current. DisposeItemToolTip sets it to -1,
        /// so any later item counts as new.
        /// </summary>
        private int itemIndex;
        private bool aborted;
        /// <summary>
        /// Not referenced in the methods here. The columns shown are driven by the ColumnSettings
        /// fields.
        /// </summary>
        private int[] columnVerOrderArray;
        private int currentSortColumn;
        private string DashboardFilePathConf;
        private NotifyHandler notifyHandler;
        /// <summary>
        /// Per-folder column settings. Each holds a sort column, a sort order and widths, and the
        /// matching Save method fills it from its list view.
        /// </summary>
        private ColumnSettings inboxColumns;
        private ColumnSettings outboxColumns;
        private ColumnSettings sentColumns;
        private ColumnSettings draftColumns;
        private ColumnSettings trashColumns;
        private ColumnSettings eventsColumns;
        private ColumnSettings todosColumns;
        private ColumnSettings fileColumns;
        private ColumnSettings callsColumns;
        private string contactSource;
        private PhoneGroup eventsGroup;
        /// <summary>
        /// Index of the file-list item being renamed. ShowRenameBox requires it to be zero or more.
        /// </summary>
        private int renameIndex;
        /// <summary>
        /// True while the rename box is open. Selection changes and scrolling end the rename
        /// without committing, and only while this is true do Escape and Return act.
        /// </summary>
        private bool isRenaming;
        /// <summary>
        /// Requested TopMost state that UpdateTopMost applies to the form after modal dialogs
        /// close.
        /// </summary>
        private bool topMost;
        private Timer closeTimer;
        /// <summary>
        /// Cleared only for the duration of RunAction, so code run by ShowGroupCommand can tell a
        /// programmatic switch from a user click.
        /// </summary>
        private bool userActionEnabled;
        private IContainer components;
        private ToolStrip toolStripPanels;
        private SplitContainer splitContainer1;
        private ColumnHeader columnCSName;
        private ColumnHeader columnCSLastAccess;
        private ColumnHeader columnCSSize;
        private ColumnHeader columnCSConvertDate;
        private ColumnHeader columnCSContentChanged;
        private ColumnHeader columnMsgName;
        private ColumnHeader columnMsgRecipients;
        private ColumnHeader columnMsgDate;
        private ColumnHeader columnMsgSize;
        private ColumnHeader columnMsgRead;
        private ColumnHeader columnMsgDelivered;
        private ColumnHeader columnMsgStatus;
        private ColumnHeader columnDate;
        private ColumnHeader columnEndDate;
        private ColumnHeader columnCategory;
        private ColumnHeader columnEvtName;
        private MenuStrip menuStrip1;
        private FolderTreeView treeViewFiles;
        private FolderTreeView treeViewMessages;
        private FolderTreeView treeViewContacts;
        private FolderTreeView treeViewEvents;
        private TreeView treeViewGroups;
        private TreeView treeViewCalls;
        private ImageList imageListUtils;
        private ImageList imageListMessages;
        private Timer timerPhonePresence;
        private Timer timerDrop;
        private ToolStripStatusLabel statusLabel;
        private StatusStrip statusStrip;
        private ImageList imagePhones;
        private ImageList image32x32;
        private SplitContainer splitContainerPictures;
        private ImageList imageList1;
        private ImageList imageList2;
        private ThumbnailGrid welcomePanel;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ToolStripStatusLabel statusLabel2;
        private ToolStripStatusLabel statusLabel3;
        private TextBox textBoxNewFileName;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private CalendarControl calendar;
        private PhoneBookTreeNode filesRootNode;
        private global::Connections.FileFolder currentFolder;
        /// <summary>
        /// FileEntry objects being dragged from a PhoneForm file list. When it is non-null,
        /// DropOnFolder copies from the source form; otherwise the drop holds local file paths.
        /// </summary>
        private static global::App.Sims.FileEntry[] draggedFiles;
        private global::App.Sims.FileEntry[] selectedDragFiles;
        private global::App.Sims.FileEntry[] draggedFileSelection;
        /// <summary>
        /// Items accepted by EvaluateFileDrag for the current drag. They are local path strings
        /// when draggedFiles is null, and FileEntry objects otherwise. The drag-leave and drop
        /// handlers clear it.
        /// </summary>
        private ArrayList droppedFiles;
        /// <summary>
        /// Local paths handed from DropOnFolder to OnDropTimerTick. The tick consumes them and sets
        /// the field back to null.
        /// </summary>
        protected string[] pendingDropFiles;
        protected bool isDragAccepted;
        private FolderTreeNode2 messagesRootNode;
        private ArrayList selectedMessages;

        /// <summary>
        /// Raised by OnProgressCancel after the abort flag and the channel abort.
        /// </summary>
        private event CancelHandler CancelEvt;

        /// <summary>
        /// Raised for every form with a Start command before a sync and a Stop command after it.
        /// BeginInvoke is used, so handlers run asynchronously and not on the UI thread.
        /// </summary>
        public static event EventHandler<PhoneActionEventArgs> UserAction;

        /// <summary>
        /// Open forms keyed by phone DeviceId. OpenForm adds to it, and CloseAllForms replaces it
        /// with an empty table before closing the old forms.
        /// </summary>
        protected static Hashtable openForms = new Hashtable();

        private void OnChannelChanged(global::k.ChannelHandle chnl, bool ignore)
        {
            // Forwards the channel change, so the channel a worker reports becomes the one that
            // OnProgressCancel would abort.
            this.SetActiveChannel(chnl, ignore);
        }

        /// <summary>
        /// Chooses ContainerFileSystem or Sms from phone.HasFileSystem. No device channel is opened,
        /// because iConnect is false.
        /// </summary>
        private AppError Backup(string iPath, global::App.Access.PhoneBackup.BackupCategories categories)
        {
            global::M.SessionHandler.ChannelUsageType usage = this.phone.HasFileSystem ? global::M.SessionHandler.ChannelUsageType.ContainerFileSystem : global::M.SessionHandler.ChannelUsageType.Sms;
            // syncFiles is 0, so the abort button follows FileSystem AutoSync when a DriverFile is
            // present. BackupWorker receives this form, the path and the categories as iParams[0],
            // [1] and [2].
            return this.StartOperation(usage, Localize("LB_BACKUPING_0"), 0, new OperationDelegate(this.BackupWorker), false, this, iPath, categories);
        }

        /// <summary>
        /// Runs on a pool thread. iParams holds [0] the form, [1] the path, [2] the categories and
        /// [3] the phone driver. HangUp runs before the restore, and AnswerCall runs in finally
        /// whether or not Restore throws.
        /// </summary>
        private void RestoreWorker(object[] iParams)
        {
            try
            {
                global::Dialer.DialerPanel.HangUp(((PhoneForm)iParams[0]).phone);
                // Item and step progress from the restore are routed to SetItemProgress and
                // SetProgressUnit, which drive the dialog started by Restore.
                global::App.Access.PhoneBackup.Restore((PhoneForm)iParams[0], (string)iParams[1], (global::App.Access.PhoneBackup.BackupCategories)iParams[2], (global::K.FileSystemAccess)iParams[3], this.phone, new global::App.Access.PhoneBackup.ItemProgressHandler(this.SetItemProgress), new global::App.Access.PhoneBackup.StepProgressHandler(this.SetProgressUnit));
            }
            finally
            {
                global::Dialer.DialerPanel.AnswerCall(((PhoneForm)iParams[0]).phone);
            }
        }

        private AppError Restore(string iPath, global::App.Access.PhoneBackup.BackupCategories categories, global::K.FileSystemAccess driverPhone)
        {
            global::M.SessionHandler.ChannelUsageType usage = this.phone.HasFileSystem ? global::M.SessionHandler.ChannelUsageType.ContainerFileSystem : global::M.SessionHandler.ChannelUsageType.Sms;
            // syncFiles 4 matches none of the user-action cases in RunWithProgress and is not 0,
            // so neither the user-action flag nor the abort visibility is changed. iConnect is
            // false, so the worker runs without this form opening a channel.
            return this.StartOperation(usage, Localize("LB_RESTORING_0"), 4, new OperationDelegate(this.RestoreWorker), false, this, iPath, categories, driverPhone);
        }

        /// <summary>
        /// Shows the product settings dialog modally. Afterwards it rebuilds the event and contact
        /// trees without forcing (false) and refreshes the status line, so the new settings show up
        /// at once.
        /// </summary>
        private void ShowPhoneSettings()
        {
            global::ConnectionParameters.SettingsForm settings = ConnectionBase.SetProductPages(new global::ConnectionParameters.SettingsForm(this.phone));
            this.ShowModal(settings);
            this.BuildEventTree(false);
            this.BuildContactTree(false);
            this.UpdateGroupStatus();
        }

        protected void UpdateWelcomePanel()
        {
            // The welcome grid is put into the left picture panel only while the Welcome group is
            // current, and it is rearranged each time it is added.
            if (this.CurrentGroup == PhoneGroup.Welcome)
            {
                this.splitContainerPictures.Panel1.Controls.Add(this.welcomePanel);
                this.welcomePanel.ArrangeItems();
                return;
            }
            this.splitContainerPictures.Panel1.Controls.Remove(this.welcomePanel);
        }

        private void DisableViewMenu()
        {
            this.commands.Get("view").SetAvailable(false);
        }

        /// <summary>
        /// Shows the group of the chosen node in the group bar. Nodes that are not PhoneGroupNode,
        /// and an empty selection, are ignored.
        /// </summary>
        private void OnGroupSelected(object sender, TreeViewEventArgs e)
        {
            if (this.treeViewGroups.SelectedNode != null)
            {
                PhoneGroupNode node = this.treeViewGroups.SelectedNode as PhoneGroupNode;
                if (node != null)
                    this.groupBar.Show(node.Group);
            }
        }

        private void ShowSyncAborted()
        {
            // Reports the aborted message with the step at its maximum (max of max), so the bar
            // ends full rather than part-way.
            int max = this.syncProgress.MaxProgressStep;
            this.syncProgress.UpdateProgress(Localize("MG_SYNCHRONIZATION_ABORTED"), max, max);
        }

        /// <summary>
        /// Reloads the call log, then the calls list, then the item count, in that order, so the
        /// count reflects the reloaded list.
        /// </summary>
        protected void RefreshAfterSelection()
        {
            this.ShowCallLog();
            this.ShowCalls();
            this.UpdateItemCount(this.listViewCalls);
        }

        /// <summary>
        /// Drops the call log reference and releases the dial-centre file source when one is held.
        /// Calling it with nothing held does nothing.
        /// </summary>
        protected void ReleaseFileSource()
        {
            if (this.callLog != null)
                this.callLog = null;
            if (this.fileSource != null)
                global::Drivers.DialCenter.Release(ref this.fileSource);
        }

        private void OnCallsTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            this.RefreshAfterSelection();
        }

        private void OnCallsRefresh(object sender, EventArgs e)
        {
            this.ShowCallLog();
        }

        private void OnCallsKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void OnCallsSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            this.UpdateItemCount(this.listViewCalls);
        }

        protected void OnSyncRequested(object sender, EventArgs e)
        {
            this.SynchronizeShownGroup(false);
        }

        /// <summary>
        /// Removes each selected call from the CallRecordList stored in the selected tree node's
        /// Tag, then reloads. This requires a selected tree node whenever call items are selected,
        /// and a Tag of another type skips the removal.
        /// </summary>
        protected void OnCallItemsClick(object sender, EventArgs e)
        {
            global::App.CallLists.CallRecordList settings;
            foreach (global::k.CallLogItem item in this.listViewCalls.SelectedItems)
            {
                if (item != null && item.Call != null)
                {
                    settings = this.treeViewCalls.SelectedNode.Tag as global::App.CallLists.CallRecordList;
                    if (settings != null)
                        settings.RemoveCall(item.Call);
                }
            }
            this.RefreshAfterSelection();
        }

        /// <summary>
        /// Shows the dialer for this phone when it is hidden or minimised, and otherwise only
        /// focuses it. Nothing happens when GetInstance returns null.
        /// </summary>
        protected void OnShowPhoneBookClick(object sender, EventArgs e)
        {
            global::Dialer.DialerPanel dialer = global::Dialer.DialerPanel.GetInstance(this.phone);
            if (dialer != null)
            {
                if (!dialer.Visible || global::M.Metrics.IsMinimized(dialer.Handle))
                {
                    dialer.ShowWindow();
                    return;
                }
                dialer.Focus();
            }
        }

        protected void OnUpdatePhoneBooks(object sender, EventArgs e)
        {
            this.OnSynchronizeAllContacts(sender, e);
        }

        private void OnEventsRefreshRequested(object sender, EventArgs e)
        {
            // BeginInvoke queues the refresh on the UI thread, so it runs after the current event
            // has returned.
            if (this.eventsRefreshHandler != null)
                this.BeginInvoke(this.eventsRefreshHandler, (object[])null);
        }

        /// <summary>
        /// Contacts are synced on show only when the phone has a Driver. A null sender and null
        /// args are passed because the handler does not use them.
        /// </summary>
        private void RefreshContactsIfConnected()
        {
            if (this.phone.Driver != null)
                this.OnSynchronizeContacts((object)null, (EventArgs)null);
        }

        /// <summary>
        /// Shows the repository name in upper case with its event count and MaxEvents. The second
        /// pair of counts is zero.
        /// </summary>
        protected void UpdateStatusLabel()
        {
            if (this.eventsFolder != null)
                this.SetStatusCounts(this.eventsFolder.Name.ToUpper(), this.eventsFolder.Events.Length, this.eventsFolder.MaxEvents, 0, 0);
        }

        private AppError SynchronizeItems(bool updateItemsCounter, bool forceSynchronization)
        {
            return this.SyncEvents(updateItemsCounter, forceSynchronization, (string)null);
        }

        private void OnEventsDropped(object sender, DroppedFilesEventArgs e)
        {
            // The drop handler is posted with the dropped events, their repository, and false.
            if (this.eventsDropHandler != null)
                this.BeginInvoke(this.eventsDropHandler, e.Events, e.Repository, false);
        }

        private void OnEventsKeyDown(object sender, KeyEventArgs e)
        {
            // Delete runs only when the deleteevent command can run. Handled is set first, so the
            // key is not processed twice.
            if (e.KeyData == Keys.Delete && !e.Handled && this.commands.Get("deleteevent").CanRun())
            {
                e.Handled = true;
                this.OnDeleteEvents((object)null, (EventArgs)null);
            }
        }

        /// <summary>
        /// The context menu is rebuilt on each right click. CanBeSynchronized with IsSyncSource gives a refresh through
        /// OnSynchronizeEvents(). Not CanBeSynchronized and not "TRASH" gives a refresh through OnReloadEvents().
        /// </summary>
        private void OnEventsNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.contextNode = (LocalizedTreeNode)e.Node;
                // A new menu is built on every right click, so the refresh choice always matches
                // the clicked repository's current flags.
                this.contextNode.ContextMenu = new ContextMenu();
                if (this.contextNode.Repository.CanBeSynchronized && this.contextNode.Repository.IsSyncSource)
                    this.contextNode.ContextMenu.MenuItems.Add(new MenuItem(Localize("LB_REFRESH"), new EventHandler(this.OnSynchronizeEvents)));
                else if (!this.contextNode.Repository.CanBeSynchronized && this.contextNode.Repository.Name != "TRASH")
                    this.contextNode.ContextMenu.MenuItems.Add(new MenuItem(Localize("LB_REFRESH"), new EventHandler(this.OnReloadEvents)));
                // An empty menu is cleared to null, so repositories such as TRASH get no context
                // menu at all.
                if (this.contextNode.ContextMenu.MenuItems.Count == 0)
                    this.contextNode.ContextMenu = null;
            }
        }

        private void OnEventsTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            // While an event drag is in progress, hovered nodes become selected to show the
            // target. Skipping the reload here keeps the list from changing under the drag.
            if (this.draggedEventFiles == null)
            {
                LocalizedTreeNode node = (LocalizedTreeNode)this.treeViewEvents.SelectedNode;
                if (node != null)
                {
                    if (this.CurrentGroup == PhoneGroup.Events)
                        this.eventsPath = node.FullPath;
                    else
                        this.todosPath = node.FullPath;
                    // The selected node's repository becomes the folder that the list, edits and
                    // drops act on.
                    this.eventsFolder = node.Repository;
                }
                this.ShowEvents();
            }
        }

        /// <summary>
        /// Edits only the first selected event: the loop ends after one pass, and earlier if the
        /// dialog is cancelled. The event is serialised before editing so that a failed save can
        /// roll it back.
        /// </summary>
        private void OnEditEvent(object sender, EventArgs e)
        {
            MemoryStream backup;
            EventEditorForm editor;
            foreach (EventListItem item in this.listViewEvents.SelectedItems)
            {
                backup = new MemoryStream();
                item.Event.Serialize(backup);
                // The third argument is 2 when eventsFolder.CanWriteEvent is true, otherwise 1.
                editor = new EventEditorForm(item.Event, this.eventsFolder.Caps, this.eventsFolder.CanWriteEvent ? 2 : 1, this.eventsFolder.Name);
                if (this.ShowModal(editor) != DialogResult.OK)
                    break;
                this.ShowView(ViewType.Default, false, null);
                // A non-null result from SaveEvent means the save failed. The stream is rewound
                // and the event is restored from it, so the list matches what was stored.
                if (this.SaveEvent(this.eventsFolder, item.Event) != null)
                {
                    backup.Position = 0L;
                    item.Event.Deserialize(backup);
                }
                else
                {
                    item.RefreshSubItems();
                }
                this.ShowView(ViewType.Event, this.eventsFolder.CanWriteEvent, item);
                break;
            }
        }

        private void OnEventsMouseDown(object sender, MouseEventArgs e)
        {
            this.alc = null;
        }

        /// <summary>
        /// Compares the extension in lower case, so "party.VCS" gives ".vcs" and passes, while
        /// "party.txt" fails.
        /// </summary>
        private bool IsEventFile(string iFilePath)
        {
            string lower = Path.GetExtension(iFilePath).ToLower();
            if (lower != null)
            {
                if (lower == ".backup" || lower == ".wph" || lower == ".vcs")
                    return true;
            }
            return false;
        }

        private void OnEventsListDragDrop(object sender, DragEventArgs e)
        {
            // The accepted paths are turned into a string array and posted with the shown folder
            // and false.
            if (this.eventsDropHandler != null)
                this.BeginInvoke(this.eventsDropHandler, (string[])this.draggedEventFiles.ToArray(typeof(string)), this.eventsFolder, false);
        }

        /// <summary>
        /// Drops on the list are refused when they come from the list itself, when eventsFolder is null, or
        /// when eventsFolder.CanWriteEvent is false. Otherwise TakeDraggedEventFiles(e) decides, and a non-null draggedEventFiles means
        /// Copy.
        /// </summary>
        private void OnEventsListDragEnter(object sender, DragEventArgs e)
        {
            if (dragSource == sender || this.eventsFolder == null || !this.eventsFolder.CanWriteEvent)
                this.draggedEventFiles = null;
            else
                this.TakeDraggedEventFiles(e);
            if (this.draggedEventFiles != null)
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Clearing draggedEventFiles makes a later drop on the list do nothing unless a new
        /// DragEnter accepts files again.
        /// </summary>
        private void OnEventsListDragLeave(object sender, EventArgs e)
        {
            this.draggedEventFiles = null;
        }

        /// <summary>
        /// Copies the selection to the clipboard first and then deletes it, so the delete acts on
        /// the same selection that was just copied.
        /// </summary>
        protected void OnCutEvents(object sender, EventArgs e)
        {
            Clipboard.Clear();
            this.CopyEventsToClipboard(this.SelectedEvents);
            this.OnDeleteEvents((object)null, (EventArgs)null);
        }

        protected void OnCopyEvents(object sender, EventArgs e)
        {
            Clipboard.Clear();
            this.CopyEventsToClipboard(this.SelectedEvents);
        }

        /// <summary>
        /// Only clipboard files that pass IsEventFile are added to the shown folder. When none
        /// pass, nothing happens.
        /// </summary>
        protected void OnPasteEvents(object sender, EventArgs e)
        {
            List<string> files = new List<string>();
            foreach (string file in Clipboard.GetFileDropList())
            {
                if (this.IsEventFile(file))
                    files.Add(file);
            }
            if (files.Count > 0)
                this.AddEventFiles(files.ToArray(), this.eventsFolder);
        }

        /// <summary>
        /// Unlike OnEditEvent, every selected event gets an editor in turn, and the preview view is
        /// left unchanged. A cancelled dialog just moves on to the next event.
        /// </summary>
        protected void OnOpenEvents(object sender, EventArgs e)
        {
            MemoryStream backup;
            EventEditorForm editor;
            foreach (EventListItem item in this.listViewEvents.SelectedItems)
            {
                backup = new MemoryStream();
                item.Event.Serialize(backup);
                editor = new EventEditorForm(item.Event, this.eventsFolder.Caps, this.eventsFolder.CanWriteEvent ? 2 : 1, this.eventsFolder.Name);
                if (this.ShowModal(editor) == DialogResult.OK)
                {
                    // A non-null SaveEvent result rolls the event back from the serialised copy.
                    // Success refreshes the row's sub-items.
                    if (this.SaveEvent(this.eventsFolder, item.Event) != null)
                    {
                        backup.Position = 0L;
                        item.Event.Deserialize(backup);
                    }
                    else
                    {
                        item.RefreshSubItems();
                    }
                }
            }
        }

        private void OnEventsTreeMouseDown(object sender, MouseEventArgs e)
        {
            // A right click selects the node under the pointer first, so context menu commands act
            // on the clicked repository.
            if (e.Button == MouseButtons.Right)
            {
                LocalizedTreeNode node = (LocalizedTreeNode)this.treeViewEvents.GetNodeAt(new Point(e.X, e.Y));
                if (node != null && !node.IsSelected)
                    this.treeViewEvents.SelectedNode = node;
            }
        }

        /// <summary>
        /// Records the start node so it can be restored afterwards. It then runs the DragOver logic
        /// at once, so the effect is correct before the first DragOver event.
        /// </summary>
        private void OnEventsTreeDragEnter(object sender, DragEventArgs e)
        {
            this.dropTargetNode = null;
            this.TakeDraggedEventFiles(e);
            this.dragStartNode = (LocalizedTreeNode)this.treeViewEvents.SelectedNode;
            this.OnEventsTreeDragOver(sender, e);
        }

        private void OnEventsTreeDragLeave(object sender, EventArgs e)
        {
            if (this.dropTargetNode != null)
            {
                // When the hovered target is the repository already shown, it is reselected. The
                // start node set next still takes precedence when one was recorded.
                if ((object)this.dropTargetNode.Repository == (object)this.eventsFolder)
                    this.treeViewEvents.SelectedNode = this.dropTargetNode;
                this.dropTargetNode = null;
            }
            if (this.dragStartNode != null)
            {
                this.treeViewEvents.SelectedNode = this.dragStartNode;
                this.dragStartNode = null;
            }
            // Clearing the files ends the drag state, so later selections reload the list again.
            this.draggedEventFiles = null;
        }

        /// <summary>
        /// Same target rules as the contacts tree. A repository with IsTrash accepts only drags from
        /// this form, as Move. One lacking CanWriteEvent or Synchronized refuses. A drag from the event list onto its
        /// own repository refuses.
        /// </summary>
        private void OnEventsTreeDragOver(object sender, DragEventArgs e)
        {
            if (this.draggedEventFiles != null)
            {
                LocalizedTreeNode node = (LocalizedTreeNode)this.treeViewEvents.GetNodeAt(this.treeViewEvents.PointToClient(new Point(e.X, e.Y)));
                if (node != null)
                {
                    if (node.Repository.IsTrash)
                    {
                        if ((object)dragSourceForm != (object)this)
                            node = null;
                    }
                    else if (!node.Repository.CanWriteEvent || !node.Repository.Synchronized)
                    {
                        node = null;
                    }
                    else if (dragSource == (object)this.listViewEvents && (object)node.Repository == (object)this.eventsFolder)
                    {
                        node = null;
                    }
                }
                // The selection follows the accepted node. A refused node sets dropTargetNode to
                // null and leaves the last selection in place.
                if ((object)node != (object)this.dropTargetNode)
                {
                    this.dropTargetNode = node;
                    if (this.dropTargetNode != null)
                        this.treeViewEvents.SelectedNode = this.dropTargetNode;
                }
            }
            if (this.dropTargetNode == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = this.dropTargetNode.Repository.IsTrash ? DragDropEffects.Move : DragDropEffects.Copy;
        }

        /// <summary>
        /// For a Move the source form deletes its selection through OnDeleteEvents(), the same call the Delete
        /// key and Cut use. A Copy adds the dragged files to the target repository. The start node
        /// is then reselected.
        /// </summary>
        private void OnEventsTreeDragDrop(object sender, DragEventArgs e)
        {
            if (this.draggedEventFiles != null && this.dropTargetNode != null)
            {
                if (e.Effect == DragDropEffects.Move)
                    dragSourceForm.OnDeleteEvents((object)null, (EventArgs)null);
                else
                    this.AddEventFiles((string[])this.draggedEventFiles.ToArray(typeof(string)), this.dropTargetNode.Repository);
                this.draggedEventFiles = null;
                if (this.dragStartNode != null)
                {
                    this.treeViewEvents.SelectedNode = this.dragStartNode;
                    this.dragStartNode = null;
                }
                this.ShowEvents();
            }
        }

        private void OnEventsRefreshClick(object sender, EventArgs e)
        {
            this.ReloadEvents();
        }

        private void OnEventsSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Selection changes delay the preview by DefaultCounter ticks and update the item
            // count at once.
            this.SetRefreshDelay(true, DefaultCounter);
            this.UpdateItemCount(this.listViewEvents);
        }

        protected void RefreshPhoneData()
        {
            // Saves the phone's info. ResetPhone calls it after clearing the caches.
            this.phone.SavePhoneInfo();
        }

        private void RefreshPhoneIfConnected()
        {
            // Messages are refreshed on show when either the phone's Driver or its LinkedPhone is
            // present.
            if (this.phone.Driver != null || this.phone.LinkedPhone != null)
                this.OnMessagesChanged((object)null, (EventArgs)null);
        }

        /// <summary>
        /// Accepts the extensions .msg, .backup, .wph and .vcf in any case. For example, "card.VCF"
        /// passes and "card.csv" fails.
        /// </summary>
        private bool IsContactFile(string iFilePath)
        {
            string lower = Path.GetExtension(iFilePath).ToLower();
            if (lower != null)
            {
                if (lower == ".msg" || lower == ".backup" || lower == ".wph" || lower == ".vcf")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Starts or restarts a one-second paste delay. The first call creates the queue and the
        /// timer. Each later call resets the countdown to 10 ticks of 100 ms, so the pastes run
        /// about one second after the most recent call.
        /// </summary>
        private void SchedulePaste()
        {
            if (this.pasteTimer == null)
            {
                this.pendingPastes = new ArrayList();
                this.pasteTimer = new Timer();
                this.pasteTimer.Tick += new EventHandler(this.OnPasteTimerTick);
                this.pasteTimer.Enabled = true;
            }
            this.pasteTimer.Interval = 100;
            this.pasteCountdown = 10;
            this.Cursor = Cursors.WaitCursor;
        }

        private void OnPasteTimerTick(object sender, EventArgs e)
        {
            this.pasteCountdown--;
            // The timer is disabled as soon as the count reaches zero, so the pastes run only
            // once per countdown.
            if (this.pasteCountdown == 0)
            {
                this.pasteTimer.Enabled = false;
                // The pastes run on the UI thread, which owns the cursor, the queue and the timer.
                // ProcessPendingPastes clears the queue and disposes the timer before it pastes.
                this.ProcessPendingPastes();
            }
        }

        /// <summary>
        /// Drops the timer and the list, then runs the queued selections in the order they were
        /// added: with no list kept, the paste handler pastes at once instead of queueing again.
        /// </summary>
        private void ProcessPendingPastes()
        {
            // The queue is copied to an array first, because ClearPendingPastes sets pendingPastes
            // to null before the pastes run.
            FileSelection[] pastes = (FileSelection[])this.pendingPastes.ToArray(typeof(FileSelection));
            this.ClearPendingPastes();
            foreach (FileSelection selection in pastes)
                this.PasteContactFiles(selection.Files, selection.Folder, selection.TreeView);
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Works with or without a timer and a queue. It discards anything queued, and it is called
        /// on drag leave and on list drag enter.
        /// </summary>
        private void ClearPendingPastes()
        {
            this.Cursor = Cursors.Default;
            if (this.pasteTimer != null)
                this.pasteTimer.Dispose();
            this.pasteTimer = null;
            if (this.pendingPastes != null)
                this.pendingPastes.Clear();
            this.pendingPastes = null;
        }

        /// <summary>
        /// Merges a selection into the queue. An entry for the same folder object and the same tree
        /// view gets the new files appended; otherwise the selection is added as a new entry. For
        /// example, queued [a, b] plus [c] for the same folder becomes [a, b, c] at the same index.
        /// </summary>
        private bool AddPendingPaste(FileSelection dropItem)
        {
            bool added = false;
            // A null selection returns false and leaves the queue unchanged. A non-null one
            // requires pendingPastes to exist.
            if (dropItem != null)
            {
                int index = 0;
                foreach (FileSelection selection in this.pendingPastes)
                {
                    if ((object)selection.Folder == (object)dropItem.Folder && selection.TreeView == dropItem.TreeView)
                    {
                        string[] files = new string[selection.Files.Length + dropItem.Files.Length];
                        for (int i = 0; i < selection.Files.Length; i++)
                            files[i] = selection.Files[i];
                        for (int j = 0; j < dropItem.Files.Length; j++)
                            files[j + selection.Files.Length] = dropItem.Files[j];
                        this.pendingPastes[index] = new FileSelection(files, selection.Folder, selection.TreeView);
                        added = true;
                        break;
                    }
                    index++;
                }
                if (!added)
                {
                    this.pendingPastes.Add(dropItem);
                    added = true;
                }
            }
            return added;
        }

        /// <summary>
        /// All the contacts go into one file written by WriteContactsFile, so the clipboard holds a
        /// single path.
        /// </summary>
        private void CopyContactsToClipboard(Contact[] iContacts)
        {
            StringCollection files = new StringCollection();
            files.Add(this.WriteContactsFile(iContacts));
            Clipboard.SetFileDropList(files);
        }

        /// <summary>
        /// Reselects the previous node by full path after BuildContactTree(true). Otherwise it falls back to the
        /// first root node, which must exist.
        /// </summary>
        private void RefreshContactsTree()
        {
            string path = null;
            if (this.treeViewContacts.SelectedNode != null)
                path = this.treeViewContacts.SelectedNode.FullPath;
            // The tree is rebuilt only when ContactFoldersChanged reports a change. Otherwise the
            // existing nodes are reused.
            if (this.ContactFoldersChanged())
                this.BuildContactTree(true);
            if (path != null)
            {
                TreeNode node = this.treeViewContacts.FindNode(this.treeViewContacts.Nodes, path);
                if (node != null)
                    this.treeViewContacts.SelectedNode = node;
                else
                    this.treeViewContacts.SelectedNode = this.treeViewContacts.Nodes[0];
            }
            else
            {
                this.treeViewContacts.SelectedNode = this.treeViewContacts.Nodes[0];
            }
            // The phone-books manager is dropped with a trace label, whether or not the tree was
            // rebuilt.
            this.UpdatePhoneBooksManager("Root_HierarchyChanged");
        }

        private void OnContactsRefreshRequested(object sender, EventArgs e)
        {
            if (this.contactsRefreshHandler != null)
                this.BeginInvoke(this.contactsRefreshHandler, (object[])null);
        }

        /// <summary>
        /// Clears the list, then adds one item per contact in the shown repository. Redraw is off
        /// while items are added and back on after. With no repository the list stays empty.
        /// </summary>
        protected void FillContactList(Contact iContact)
        {
            this.listViewContacts.Items.Clear();
            if (this.contactsFolder != null)
            {
                global::M.Metrics.SetRedraw(this.listViewContacts, false);
                foreach (Contact contact in this.contactsFolder.Contacts)
                    this.listViewContacts.Items.Add(new global::Contacts.ContactListItem(contact, this.contactsFolder));
                global::M.Metrics.SetRedraw(this.listViewContacts, true);
            }
        }

        /// <summary>
        /// When contactsFolder is a global::ChangeTracking.MapiContactRepository, the status shows "MAPI" with no capacity. A "MAPI" source
        /// without that shows nothing. "DEVICE" shows the list count with no capacity.
        /// </summary>
        protected void UpdateContactStatus()
        {
            if (this.contactsFolder != null)
            {
                int count = this.contactsFolder.Contacts.Length;
                int capacity = this.contactsFolder.MaxContacts;
                // The source is upper-cased, so the "MAPI" and "DEVICE" comparisons below ignore
                // case.
                string source = this.contactSource.ToUpper();
                if (this.contactsFolder.GetType() == typeof(global::ChangeTracking.MapiContactRepository))
                {
                    source = "MAPI";
                    capacity = 0;
                }
                else if (source == "MAPI")
                {
                    source = "";
                    capacity = 0;
                    count = 0;
                }
                else if (source == "DEVICE")
                {
                    capacity = 0;
                    count = this.listViewContacts.Items.Count;
                }
                // The trailing two zeros leave the second count and capacity pair empty.
                this.SetStatusCounts(source, count, capacity, 0, 0);
            }
        }

        /// <summary>
        /// Copies the sort column, sort order and column widths of the contact list back into the
        /// field settings of the shown repository.
        /// </summary>
        public void ApplyColumnWidths()
        {
            if (this.contactsFolder != null)
            {
                this.SetSortColumn(this.contactsFolder, this.listViewContacts.HeaderColumnItem);
                this.SetSortOrder(this.contactsFolder, (int)this.listViewContacts.OrderSort);
                ArrayList fields = this.GetContactColumns(this.contactsFolder);
                if (fields != null)
                {
                    int index = 0;
                    foreach (global::Contacts.ContactField field in fields)
                    {
                        // For a PHONE repository the Index field is fixed at 100 and does not
                        // advance the column index. Fields [Index, Name, Number] therefore take
                        // 100, Columns[0] and Columns[1].
                        if (this.contactsFolder.Kind == "PHONE" && field.FieldType == global::Contacts.ContactListItem.ContactFieldType.Index)
                            field.Width = 100;
                        else
                            field.Width = this.listViewContacts.Columns[index++].Width;
                    }
                }
            }
        }

        private void RefreshDeviceContacts()
        {
            // The third argument is true when a writable SIM folder exists with SIM contacts, or a
            // writable PHONE folder exists with phone contacts, because && binds tighter than ||.
            if (this.phone != null && this.IsDisplayAllsContacts)
                this.FindContactFolder("DEVICE", true, this.phone.HasSimContacts && this.FindContactFolder("SIM", false, false).CanWriteContact || this.phone.HasPhoneContacts && this.FindContactFolder("PHONE", false, false).CanWriteContact);
        }

        /// <summary>
        /// Returns null, not an empty array, when the Contacts group is not shown or nothing is
        /// selected. Otherwise it returns the contacts in selection order.
        /// </summary>
        protected Contact[] SelectedContacts
        {
            get
            {
                Contact[] contacts = null;
                if (this.CurrentGroup == PhoneGroup.Contacts && this.listViewContacts.SelectedItems.Count > 0)
                {
                    global::Contacts.ContactListItem[] items = new global::Contacts.ContactListItem[this.listViewContacts.SelectedItems.Count];
                    this.listViewContacts.SelectedItems.CopyTo(items, 0);
                    contacts = Array.ConvertAll<global::Contacts.ContactListItem, Contact>(items, delegate(global::Contacts.ContactListItem item)
                    {
                        return item.Contact;
                    });
                }
                return contacts;
            }
        }

        private void OnContactsTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            this.ShowContacts(true, false);
        }

        private void OnContactsDoubleClick(object sender, EventArgs e)
        {
            this.OnEditContact(sender, e);
        }

        private void OnContactsTreeMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                FolderTreeNode node = (FolderTreeNode)this.treeViewContacts.GetNodeAt(new Point(e.X, e.Y));
                if (node != null && !node.IsSelected)
                    this.treeViewContacts.SelectedNode = node;
            }
        }

        /// <summary>
        /// Any file that fails IsContactFile rejects the whole drag, and DragOver then reports None
        /// for every node.
        /// </summary>
        private DragDropEffects OnContactsTreeDragEnter(object sender, string[] filenames)
        {
            this.isContactDragValid = true;
            // dragStartContactsFolder records the repository shown when the drag entered, so DragOver can reject drops
            // back onto it.
            this.dragStartContactsFolder = this.contactsFolder;
            this.contactDropNode = null;
            this.contactDragStartNode = (FolderTreeNode)this.treeViewContacts.SelectedNode;
            foreach (string file in filenames)
            {
                if (!this.IsContactFile(file))
                    this.isContactDragValid = false;
            }
            if (!this.isContactDragValid)
                return DragDropEffects.None;
            return DragDropEffects.Copy;
        }

        /// <summary>
        /// Decides the effect for the node under the cursor. A node whose repository has IsTrash
        /// accepts only drags started in this form, and takes them as Move. A node without CanWriteContact
        /// refuses. A drag from this list onto the repository it came from (dragStartContactsFolder) refuses. Every
        /// other node is Copy.
        /// </summary>
        private DragDropEffects OnContactsTreeDragOver(object sender, DragDropEffects effects)
        {
            DragDropEffects effect = DragDropEffects.None;
            if (this.isContactDragValid)
            {
                Point point = this.treeViewContacts.PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y));
                FolderTreeNode node = (FolderTreeNode)this.treeViewContacts.GetNodeAt(point);
                Trace.Write(string.Concat("GetNodeAt: ", point.X.ToString(), " ", point.Y.ToString()));
                if (node != null)
                    Trace.Write(string.Concat(" Node = ", node.Text));
                else
                    Trace.Write(" Node = null");
                // The hovered node is selected before the checks below run, so a refused node can
                // appear selected while contactDropNode is null.
                if ((object)node != (object)this.contactDropNode)
                {
                    this.contactDropNode = node;
                    if (this.contactDropNode != null)
                        this.treeViewContacts.SelectedNode = this.contactDropNode;
                }
                if (node != null)
                {
                    if (node.Repository.IsTrash)
                    {
                        if ((object)dragSourceForm != (object)this)
                        {
                            this.contactDropNode = null;
                            Trace.Write(" s_OutPhoneDragSource!=this");
                        }
                    }
                    else if (!node.Repository.CanWriteContact)
                    {
                        this.contactDropNode = null;
                        Trace.Write(" CanWriteContact=false");
                    }
                    else if (dragSource == (object)this.listViewContacts && (object)node.Repository == (object)this.dragStartContactsFolder)
                    {
                        this.contactDropNode = null;
                        Trace.Write(" s_DragSource == f_ContactList");
                    }
                }
                if (this.contactDropNode == null)
                    effect = DragDropEffects.None;
                else
                    effect = this.contactDropNode.Repository.IsTrash ? DragDropEffects.Move : DragDropEffects.Copy;
            }
            else
            {
                effect = DragDropEffects.None;
            }
            Trace.WriteLine(string.Concat(" Effect=", effect.ToString()));
            return effect;
        }

        private void OnContactsTreeDragDrop(object sender, string[] filenames, DragDropEffects effects)
        {
            // Only Copy and Move drops act. SchedulePaste starts the wait cursor and countdown
            // before the handler is posted.
            if (effects == DragDropEffects.Copy || effects == DragDropEffects.Move)
            {
                if (this.contactDropNode != null && this.contactsDropHandler != null)
                {
                    this.SchedulePaste();
                    if (effects == DragDropEffects.Move)
                    {
                        // A Move passes null instead of the file paths, together with the trash
                        // repository, and true for a tree drop.
                        this.BeginInvoke(this.contactsDropHandler, null, this.contactDropNode.Repository, true);
                        return;
                    }
                    this.BeginInvoke(this.contactsDropHandler, filenames, this.contactDropNode.Repository, true);
                }
            }
        }

        /// <summary>
        /// Restores the selection saved on entry and discards any queued pastes, so a cancelled
        /// drag leaves nothing pending.
        /// </summary>
        private void OnContactsTreeDragLeave(object sender)
        {
            this.isContactDragValid = false;
            if (this.contactDropNode != null)
            {
                if ((object)this.contactDropNode.Repository == (object)this.contactsFolder)
                    this.treeViewContacts.SelectedNode = this.contactDropNode;
                this.contactDropNode = null;
            }
            if (this.contactDragStartNode != null)
            {
                this.treeViewContacts.SelectedNode = this.contactDragStartNode;
                this.contactDragStartNode = null;
            }
            this.ClearPendingPastes();
        }

        /// <summary>
        /// A fresh press clears the previous drag selection, so a new ItemDrag starts from an empty
        /// state.
        /// </summary>
        private void OnContactsMouseDown(object sender, MouseEventArgs e)
        {
            this.selectedDragContacts = null;
            this.draggedContactList = null;
        }

        /// <summary>
        /// Starts a drag from files prepared earlier. With no files it only clears the static drag
        /// fields. Move is offered only when the current repository has CanWriteContact true.
        /// </summary>
        private void StartContactsDrag()
        {
            if (draggedContactFiles != null && draggedContactFiles.Length > 0)
            {
                DataObject data = new DataObject(DataFormats.FileDrop, draggedContactFiles);
                draggedContacts = this.selectedDragContacts;
                dragSourceForm = this;
                try
                {
                    DragDropEffects effects = DragDropEffects.Copy;
                    if (this.contactsFolder != null && this.contactsFolder.CanWriteContact)
                        effects |= DragDropEffects.Move;
                    this.listViewContacts.DoDragDrop(data, effects);
                }
                finally
                {
                    draggedContacts = null;
                    dragSource = null;
                }
            }
            else
            {
                draggedContacts = null;
                dragSource = null;
            }
        }

        /// <summary>
        /// Writes the files for the selected contacts, then posts dragWorkHandler and waits for it
        /// to finish. Exceptions from either step are swallowed, and the cursor returns to Default
        /// either way.
        /// </summary>
        private void PrepareContactsDrag()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                draggedContactFiles = this.WriteContactFiles(this.selectedDragContacts);
                IAsyncResult result = this.BeginInvoke(this.dragWorkHandler, (object[])null);
                result.AsyncWaitHandle.WaitOne();
                this.EndInvoke(result);
            }
            catch
            {
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Starts a contact drag. draggedContacts, dragSource and dragSourceForm are static so the
        /// PhoneForm that receives the drop can find the source. DoDragDrop blocks until the drop
        /// ends, so the finally clears them only afterwards. Move is offered only when the current
        /// repository has CanWriteContact true.
        /// </summary>
        private void OnContactsItemDrag(object sender, ItemDragEventArgs e)
        {
            this.selectedDragContacts = this.SelectedContacts;
            this.draggedContactList = new ArrayList();
            foreach (global::Contacts.ContactListItem item in this.listViewContacts.SelectedItems)
                this.draggedContactList.Add(item.Contact);
            // Clearing the static file list here means StartContactsDrag will not reuse files from
            // an earlier drag.
            draggedContactFiles = null;
            dragSource = sender;
            // Mouse capture and the wait cursor cover the time WriteContactFiles needs to build the files for
            // the data object.
            this.listViewContacts.Capture = true;
            this.listViewContacts.Cursor = Cursors.WaitCursor;
            // The data object carries the written paths under FileDrop, so any target that takes
            // file drops, including another PhoneForm, receives real files.
            DataObject data = new DataObject(DataFormats.FileDrop, this.WriteContactFiles(this.selectedDragContacts));
            draggedContacts = this.selectedDragContacts;
            dragSource = sender;
            dragSourceForm = this;
            this.listViewContacts.Capture = false;
            this.listViewContacts.Cursor = Cursors.Default;
            try
            {
                DragDropEffects effects = DragDropEffects.Copy;
                if (this.contactsFolder != null && this.contactsFolder.CanWriteContact)
                    effects |= DragDropEffects.Move;
                this.listViewContacts.DoDragDrop(data, effects);
            }
            finally
            {
                draggedContacts = null;
                dragSource = null;
            }
        }

        private void OnContactsMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void OnContactsActivate(object sender, EventArgs e)
        {
            this.EditSelectedContact();
        }

        private void OnContactsSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            this.SetRefreshDelay(true, DefaultCounter);
            this.UpdateItemCount(this.listViewContacts);
        }

        private void OnContactsKeyDown(object sender, KeyEventArgs e)
        {
            // Delete runs only when the deletecontact command can run. Handled is set first, so
            // the key is not processed twice.
            if (e.KeyData == Keys.Delete && !e.Handled && this.commands.Get("deletecontact").CanRun())
            {
                e.Handled = true;
                this.OnDeleteContacts((object)null, (EventArgs)null);
            }
        }

        /// <summary>
        /// A drop on the list is allowed only as Copy, and only when all of these hold: the drag
        /// did not start in this list, the repository has CanWriteContact true, the repository holds fewer
        /// contacts than MaxContacts (250 of 250 refuses), and every file passes IsContactFile. One file
        /// with another extension refuses the whole drop.
        /// </summary>
        private DragDropEffects OnContactsListDragEnter(object sender, string[] filenames)
        {
            this.contactDropEffect = DragDropEffects.None;
            // Entering the list discards pastes queued by an earlier drag before the new effect is
            // decided.
            this.ClearPendingPastes();
            bool hasRoom = false;
            if (this.contactsFolder != null && this.contactsFolder.Contacts != null && this.contactsFolder.CanWriteContact)
            {
                int count = this.contactsFolder.Contacts.Length;
                int capacity = this.contactsFolder.MaxContacts;
                if (count < capacity)
                    hasRoom = true;
            }
            if (dragSource != sender)
            {
                if (hasRoom)
                {
                    this.contactDropEffect = DragDropEffects.Copy;
                    foreach (string file in filenames)
                    {
                        if (!this.IsContactFile(file))
                            this.contactDropEffect = DragDropEffects.None;
                    }
                }
            }
            return this.contactDropEffect;
        }

        /// <summary>
        /// Returns the value fixed at DragEnter, so the effect does not change while the pointer
        /// moves over the list.
        /// </summary>
        private DragDropEffects OnContactsListDragOver(object sender, DragDropEffects effects)
        {
            return this.contactDropEffect;
        }

        /// <summary>
        /// A Copy posts the files to the shown repository with false (a list drop), after
        /// SchedulePaste has started the delay.
        /// </summary>
        private void OnContactsListDragDrop(object sender, string[] filenames, DragDropEffects effects)
        {
            if (this.contactDropEffect == DragDropEffects.Copy && this.contactsDropHandler != null)
            {
                this.SchedulePaste();
                this.BeginInvoke(this.contactsDropHandler, filenames, this.contactsFolder, false);
            }
        }

        /// <summary>
        /// Resets the effect and discards queued pastes, so leaving the list cancels the drop.
        /// </summary>
        private void OnContactsListDragLeave(object sender)
        {
            this.contactDropEffect = DragDropEffects.None;
            this.ClearPendingPastes();
        }

        /// <summary>
        /// Moves the IsSync flag to syncFolderNode. When the old id still names a node, that node
        /// is cleared; an id with no matching node is reset to empty. With old id "A" and a new
        /// node of id "B", A loses the flag and syncedFolderId becomes "B".
        /// </summary>
        private void OnSyncFolderChanged(object sender, EventArgs e)
        {
            if (this.contactsRootNode != null)
            {
                if (this.syncedFolderId != "")
                {
                    FolderTreeNode node = this.contactsRootNode.FindNodeById(this.syncedFolderId);
                    if (node == null)
                        this.syncedFolderId = "";
                    else
                        node.IsSync = false;
                }
                this.syncFolderNode.IsSync = true;
                this.syncedFolderId = this.syncFolderNode.Repository.Id;
            }
        }

        /// <summary>
        /// Copies first and then deletes the same selection. A null SelectedContacts reaches
        /// CopyContactsToClipboard unchanged.
        /// </summary>
        protected void OnCutContacts(object sender, EventArgs e)
        {
            Clipboard.Clear();
            this.CopyContactsToClipboard(this.SelectedContacts);
            this.OnDeleteContacts((object)null, (EventArgs)null);
        }

        protected void OnCopyContacts(object sender, EventArgs e)
        {
            Clipboard.Clear();
            this.CopyContactsToClipboard(this.SelectedContacts);
        }

        /// <summary>
        /// Only clipboard files that pass IsContactFile are added to the shown repository, with
        /// both flags false. When none pass, nothing happens.
        /// </summary>
        protected void OnPasteContacts(object sender, EventArgs e)
        {
            List<string> files = new List<string>();
            foreach (string file in Clipboard.GetFileDropList())
            {
                if (this.IsContactFile(file))
                    files.Add(file);
            }
            if (files.Count > 0)
                this.AddContactFiles(files.ToArray(), this.contactsFolder, false, false);
        }

        /// <summary>
        /// Collects the selected contacts in list order and deletes them from the shown repository.
        /// </summary>
        protected void OnDeleteContacts(object sender, EventArgs e)
        {
            ArrayList contacts = new ArrayList();
            foreach (global::Contacts.ContactListItem item in this.listViewContacts.SelectedItems)
                contacts.Add(item.Contact);
            this.DeleteContacts(this.contactsFolder, contacts);
        }

        /// <summary>
        /// Selects, focuses and scrolls to the first list item whose contact equals the one given,
        /// using Equals. A null contact or no match leaves the selection as it was.
        /// </summary>
        protected void SelectContact(Contact contact)
        {
            if (contact == null)
                return;
            foreach (global::Contacts.ContactListItem item in this.listViewContacts.Items)
            {
                if (((object)item.Contact).Equals(contact))
                {
                    item.Selected = true;
                    item.Focused = true;
                    item.EnsureVisible();
                    break;
                }
            }
        }

        protected void OnOpenSettings(object sender, EventArgs e)
        {
            this.InternationalizeNumbers();
        }

        /// <summary>
        /// Requires the first selected contact to have a non-empty PhoneNumbers.
        /// </summary>
        protected void OnSendContactMessage(object sender, EventArgs e)
        {
            // SelectedItems[0] requires at least one selected item.
            global::Contacts.ContactListItem item = this.listViewContacts.SelectedItems[0] as global::Contacts.ContactListItem;
            if (item != null && item.Contact != null && item.Contact.PhoneNumbers.Length > 0)
            {
                global::Dialer.DialerPanel dialer = global::Dialer.DialerPanel.GetInstance(this.phone);
                if (dialer != null && dialer.PickContact(item.Contact))
                    dialer.ShowDialer(null);
            }
        }

        /// <summary>
        /// Adds the field when it is absent and removes it when it is present, except that the last
        /// remaining field stays. With fields [Name] only, toggling Name does nothing. The list is
        /// then rebuilt.
        /// </summary>
        protected void ToggleColumn(global::Contacts.ContactListItem.ContactFieldType fieldType)
        {
            ArrayList fields = this.GetContactColumns(this.contactsFolder);
            if (fields == null)
                return;
            global::Contacts.ContactField existing = global::Contacts.ContactListItem.FindField(fieldType, fields);
            if (existing != null)
            {
                if (fields.Count > 1)
                    fields.Remove(existing);
            }
            else
            {
                fields.Add(new global::Contacts.ContactField(fieldType));
            }
            this.ShowContacts(true, true);
        }

        protected void ToggleIndexColumn(object sender, EventArgs e)
        {
            this.ToggleColumn(global::Contacts.ContactListItem.ContactFieldType.Index);
        }

        protected void ToggleFullNameColumn(object sender, EventArgs e)
        {
            this.ToggleColumn(global::Contacts.ContactListItem.ContactFieldType.FullName);
        }

        protected void ToggleNameColumn(object sender, EventArgs e)
        {
            this.ToggleColumn(global::Contacts.ContactListItem.ContactFieldType.Name);
        }

        protected void ToggleFirstNameColumn(object sender, EventArgs e)
        {
            this.ToggleColumn(global::Contacts.ContactListItem.ContactFieldType.FirstName);
        }

        protected void ToggleNumberColumn(object sender, EventArgs e)
        {
            this.ToggleColumn(global::Contacts.ContactListItem.ContactFieldType.Number);
        }

        protected void ToggleCompanyColumn(object sender, EventArgs e)
        {
            this.ToggleColumn(global::Contacts.ContactListItem.ContactFieldType.Company);
        }

        /// <summary>
        /// The abort button is hidden here, and cancel is routed to merger.Cancel instead.
        /// </summary>
        private void MergeContactsWorker(object[] iParams)
        {
            // iParams[0] is the merger. Runs on a pool thread under the progress dialog.
            global::ChangeTracking.ContactMerger merger = (global::ChangeTracking.ContactMerger)iParams[0];
            this.progressDialog.SetAbortVisible(false);
            // The batch is opened before the merge and closed in finally, even when CommitChanges
            // throws or is cancelled.
            this.contactsFolder.BeginBatch();
            this.progressDialog.SetCancelCallback(new SyncProgressForm.CancelCallback(merger.Cancel));
            try
            {
                merger.Progress += new global::ChangeTracking.ContactMerger.ProgressHandler(this.OnMergeProgress);
                merger.CommitChanges();
            }
            finally
            {
                this.contactsFolder.EndBatch();
            }
        }

        /// <summary>
        /// Sets the dialog's step and maximum directly, then reports with -1 for both. Target 0
        /// leaves the message as the formatted merge text for the contact.
        /// </summary>
        private void OnMergeProgress(int iVal, int iMax, string iContactName)
        {
            this.progressMessage = string.Format(Localize("LB_MERGING_0"), iContactName);
            this.progressDialog.ProgressStep = iVal;
            this.progressDialog.MaxProgressStep = iMax;
            this.SetProgressWithTarget(-1, -1, 0);
        }

        /// <summary>
        /// Asks for a prefix, then applies it to the selected contacts. TopMost is suspended during
        /// the dialog and restored afterwards, whether or not OK was chosen.
        /// </summary>
        private void InternationalizeNumbers()
        {
            InternationalizeDialog dialog = new InternationalizeDialog();
            this.SuspendTopMost();
            if (this.ShowModal(dialog) == DialogResult.OK)
            {
                // The pattern skips leading characters other than 1 to 9 and "(", and captures the
                // rest as the number group. For example, "0612" skips "0" and captures "612", and
                // "+33 6" skips "+" and captures "33 6".
                string pattern = "[^1-9(]*(?<number>.*)";
                string prefix = dialog.Prefix;
                this.InternationalizeContacts(pattern, prefix);
            }
            this.UpdateTopMost();
        }

        /// <summary>
        /// iParams holds [0] the pattern and [1] the prefix. Progress steps count from 1 over the
        /// selection. A contact is written back only when AddInternationalPrefix() reports a change. The abort flag is
        /// checked after each progress update, and contactsFolder.BeginBatch() and contactsFolder.EndBatch() bracket the run.
        /// </summary>
        private void InternationalizeWorker(object[] iParams)
        {
            string pattern = (string)iParams[0];
            string prefix = (string)iParams[1];
            this.contactsFolder.BeginBatch();
            try
            {
                // Progress runs from 1 to the selection count, and it is updated before the abort
                // check so the bar moves even on the item where the run stops.
                int count = this.listViewContacts.SelectedItems.Count;
                int index = 1;
                global::k.Capabilities caps;
                foreach (global::Contacts.ContactListItem item in this.listViewContacts.SelectedItems)
                {
                    this.progressDialog.ProgressStep = index;
                    this.progressDialog.MaxProgressStep = count;
                    this.SetProgress(-1, -1);
                    if (this.aborting)
                        break;
                    caps = item.ContactRepository.Caps;
                    // Each contact uses the caps of its own repository rather than the shown
                    // folder's.
                    if (item.Contact.AddInternationalPrefix(pattern, prefix, caps))
                    {
                        this.progressMessage = string.Format(Localize("MG_UPDATING_0"), item.Contact.FullName);
                        item.ContactRepository.SaveContact(item.Contact);
                    }
                    index++;
                }
            }
            finally
            {
                this.contactsFolder.EndBatch();
            }
        }

        /// <summary>
        /// Unforced overload, so the sync does nothing unless the phone is PhoneReady.
        /// </summary>
        private AppError SynchronizeContacts(bool updateItemsCounter)
        {
            return this.SynchronizeContacts(updateItemsCounter, false);
        }

        /// <summary>
        /// Does nothing and returns null unless the phone is PhoneReady or the call is forced. The
        /// usage combines ChannelUsage of SimContacts and PhoneContacts when they are present. The tree and list are refreshed
        /// even after an error, but the books manager is updated only on success.
        /// </summary>
        private AppError SynchronizeContacts(bool updateItemsCounter, bool forceSynchronization)
        {
            AppError error = null;
            if (this.status == SessionState.PhoneReady || forceSynchronization)
            {
                if (UserAction != null)
                    UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncContacts), null, null);
                // Usage starts with no flags. A phone with only SIM contacts ends up with just
                // SimContacts.ChannelUsage, and a phone with both gets the two combined.
                global::M.SessionHandler.ChannelUsageType usage = default(global::M.SessionHandler.ChannelUsageType);
                if (this.phone.SimContacts != null)
                    usage |= this.phone.SimContacts.ChannelUsage;
                if (this.phone.PhoneContacts != null)
                    usage |= this.phone.PhoneContacts.ChannelUsage;
                // iConnect is false, so the worker runs without this form opening a channel, with
                // the contact text in the dialog title.
                error = this.StartOperation(usage, Localize("MG_SYNCHRONIZING_CTCS_OF_0"), 0, new OperationDelegate(this.SyncContactsWorker), false, new object[0]);
                this.RefreshContactsTree();
                this.ShowContacts(updateItemsCounter, false);
                if (error == null)
                    this.UpdatePhoneBooksManager("SynchronizeContacts");
                if (UserAction != null)
                    UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncContacts), null, null);
            }
            return error;
        }

        /// <summary>
        /// Returns defaultText unless it is null, empty or "UNTITLED". In that case it takes the
        /// first supported, non-empty field in the order Name, FirstName, FullName, Company,
        /// Nickname, preferred e-mail. For example, with default "UNTITLED", Name unsupported and
        /// FirstName "Ann" supported, the result is "Ann". With nothing usable it returns an empty
        /// string.
        /// </summary>
        private string GetDisplayText(string defaultText, Contact contact, global::k.Capabilities Caps)
        {
            if (string.IsNullOrEmpty(defaultText) || defaultText.CompareTo("UNTITLED") == 0)
            {
                string text = "";
                if (Caps.IsSupported(global::k.Capabilities.CapabilityFlag.Name) && !string.IsNullOrEmpty(contact.Name) && contact.Name.CompareTo("UNTITLED") != 0)
                    text = contact.Name;
                else if (Caps.IsSupported(global::k.Capabilities.CapabilityFlag.FirstName) && !string.IsNullOrEmpty(contact.FirstName))
                    text = contact.FirstName;
                else if (Caps.IsSupported(global::k.Capabilities.CapabilityFlag.FullName) && !string.IsNullOrEmpty(contact.FullName))
                    text = contact.FullName;
                else if (Caps.IsSupported(global::k.Capabilities.CapabilityFlag.Company) && !string.IsNullOrEmpty(contact.Company))
                    text = contact.Company;
                else if (Caps.IsSupported(global::k.Capabilities.CapabilityFlag.Nickname) && !string.IsNullOrEmpty(contact.Nickname))
                    text = contact.Nickname;
                else if (Caps.IsSupported(global::k.Capabilities.CapabilityFlag.Email) && !string.IsNullOrEmpty(contact.PrefEMail))
                    text = contact.PrefEMail;
                return text;
            }
            return defaultText;
        }

        /// <summary>
        /// True when a form is registered under the phone's DeviceId.
        /// </summary>
        public static bool IsPhoneOpen(global::App.CallLists.PhoneBase iPhone)
        {
            return openForms.ContainsKey(iPhone.DeviceId);
        }

        /// <summary>
        /// A missing key gives null from the Hashtable, so the result is null for an unknown id.
        /// </summary>
        public static PhoneForm FindBySerialNumber(string serialNumber)
        {
            return (PhoneForm)openForms[serialNumber];
        }

        public static PhoneForm OpenForPhone(global::App.CallLists.PhoneBase iPhone)
        {
            return OpenForm(iPhone, true);
        }

        /// <summary>
        /// Keeps one form per phone in openForms, keyed by DeviceId. A phone with LinkedPhone reuses the form of
        /// LinkedPhone when that form is open, and the form is switched to iPhone when its phone differs in
        /// IsConnected. A found form is restored if the handle test is true, otherwise shown and raised. If
        /// none is found, a new form is created and registered. sync calls RefreshAfterOpen() afterwards.
        /// </summary>
        private static PhoneForm OpenForm(global::App.CallLists.PhoneBase iPhone, bool sync)
        {
            PhoneForm form;
            if (iPhone.LinkedPhone != null)
            {
                global::App.CallLists.PhoneBase key = iPhone;
                if (IsPhoneOpen(iPhone.LinkedPhone))
                    key = iPhone.LinkedPhone;
                // The lookup can still return null, for example when neither the phone nor its
                // LinkedPhone has a form, and then a new form is created below.
                form = (PhoneForm)openForms[key.DeviceId];
                if (form != null && form.CurrentPhone != null && form.CurrentPhone.IsConnected != iPhone.IsConnected)
                    form.CurrentPhone = iPhone;
            }
            else
            {
                form = (PhoneForm)openForms[iPhone.DeviceId];
            }
            if (form != null)
            {
                form.Show();
                if (global::M.Metrics.IsMinimized(form.Handle))
                {
                    global::M.Metrics.ShowWindow(form.Handle, SwRestore);
                }
                else
                {
                    form.UpdateToolStrips();
                    form.Visible = true;
                    form.BringToFront();
                }
            }
            else
            {
                // A new form is registered under iPhone.DeviceId, even when the phone has a
                // LinkedPhone.
                form = new PhoneForm(iPhone);
                openForms.Add(iPhone.DeviceId, form);
            }
            if (sync)
                form.RefreshAfterOpen();
            return form;
        }

        /// <summary>
        /// Opens or reuses the phone's form without a sync, switches it to the messages group when
        /// another group is shown (the comparison ignores case), then runs sendreceive.
        /// </summary>
        public static PhoneForm OpenPhoneMessages(global::App.CallLists.PhoneBase iPhone)
        {
            PhoneForm form = OpenForm(iPhone, false);
            if (form != null && form.groupBar != null && form.groupBar.GetCurrent() != null)
            {
                if (string.Compare("messages", form.groupBar.GetCurrent().GetCommandName(), true) != 0)
                    form.RunAction("messages");
                form.RunCommand("sendreceive");
            }
            return form;
        }

        /// <summary>
        /// The table is swapped for an empty one before the loop, so the loop runs over a detached
        /// table that the closing forms cannot change.
        /// </summary>
        public static void CloseAllForms()
        {
            Hashtable forms = openForms;
            openForms = new Hashtable();
            foreach (PhoneForm form in forms.Values)
            {
                form.isClosingAll = true;
                form.Close();
            }
        }

        /// <summary>
        /// Marks the phone's form as closing-all and closes it. An unknown phone does nothing.
        /// </summary>
        public static void CloseForPhone(global::App.CallLists.PhoneBase phone)
        {
            PhoneForm form = (PhoneForm)openForms[phone.DeviceId];
            if (form != null)
            {
                form.isClosingAll = true;
                form.Close();
            }
        }

        public static void HideAllForms()
        {
            // Hides every open form without closing or unregistering it.
            foreach (PhoneForm form in openForms.Values)
                form.Hide();
        }

        public static void StopAllMedia()
        {
            foreach (PhoneForm form in openForms.Values)
            {
                if (form.mediaViewer != null)
                    form.mediaViewer.CloseMedia();
            }
        }

        /// <summary>
        /// Rebuilds the folder tree of each form that is showing either file group. Other forms are
        /// left untouched.
        /// </summary>
        public static void RefreshAllFiles()
        {
            foreach (PhoneForm form in openForms.Values)
            {
                if (form.CurrentGroup == PhoneGroup.Files || form.CurrentGroup == PhoneGroup.Files2)
                    form.RefreshFolders();
            }
        }

        /// <summary>
        /// The last step, OnCachesDropped(), is run on the UI thread when called from another thread.
        /// </summary>
        private void ResetPhone()
        {
            // The message manager, contacts and events are cleared before the phone info is saved
            // and the file source is released, so the later steps work on emptied caches.
            this.phone.ClearMsgMgr();
            this.ClearContacts();
            this.ClearEvents();
            this.RefreshPhoneData();
            this.ReleaseFileSource();
            if (this.InvokeRequired)
            {
                this.Invoke(new global::App.CallLists.PhoneBase.PhoneChangedHandler(this.OnCachesDropped));
                return;
            }
            this.OnCachesDropped();
        }

        /// <summary>
        /// Stores listViewFiles's sort column and order and its widths into fileColumns. Settings beyond the
        /// list's columns keep their old widths.
        /// </summary>
        public void SaveContactColumns()
        {
            // The sort column and order are stored first, then one width per setting slot that has
            // a list column.
            this.fileColumns.Column = this.listViewFiles.HeaderColumnItem;
            this.fileColumns.Order = (int)this.listViewFiles.OrderSort;
            for (int i = 0; i < this.fileColumns.ColumnNumber; i++)
            {
                if (i < this.listViewFiles.Columns.Count)
                    this.fileColumns.SetColumnWidth(i, this.listViewFiles.Columns[i].Width);
            }
        }

        /// <summary>
        /// Compares the shown folder by reference against the inbox, outbox, sent, drafts and trash
        /// folders, and saves the message list's columns into each matching settings object. A
        /// folder that is none of these saves nothing.
        /// </summary>
        public void SaveMessageColumns()
        {
            if (this.shownColumnsFolder != null)
            {
                if ((object)this.shownColumnsFolder == (object)this.InBoxMsgFolder)
                    this.SaveColumns(this.inboxColumns);
                if ((object)this.shownColumnsFolder == (object)this.OutBoxMsgFolder)
                    this.SaveColumns(this.outboxColumns);
                if ((object)this.shownColumnsFolder == (object)this.SentMsgFolder)
                    this.SaveColumns(this.sentColumns);
                if ((object)this.shownColumnsFolder == (object)this.DraftMsgFolder)
                    this.SaveColumns(this.draftColumns);
                if ((object)this.shownColumnsFolder == (object)this.TrashMsgFolder)
                    this.SaveColumns(this.trashColumns);
            }
        }

        /// <summary>
        /// Settings slots beyond the list's columns keep their old widths. With ColumnNumber 6 and
        /// a list of 4 columns, slots 0 to 3 are updated and slots 4 and 5 keep their widths.
        /// </summary>
        private void SaveColumns(ColumnSettings settings)
        {
            settings.Column = this.listViewMessages.HeaderColumnItem;
            settings.Order = (int)this.listViewMessages.OrderSort;
            for (int i = 0; i < settings.ColumnNumber; i++)
            {
                if (i < this.listViewMessages.Columns.Count)
                    settings.SetColumnWidth(i, this.listViewMessages.Columns[i].Width);
            }
        }

        /// <summary>
        /// Updates the title and tool strips only when a phone is attached.
        /// </summary>
        private void RefreshPhoneState()
        {
            if (this.phone == null)
                return;
            this.UpdateTitleAndToolStrips();
        }

        private void UpdateOptions()
        {
            this.UpdateCommands();
        }

        /// <summary>
        /// Since the events and to-dos share one list view, eventsGroup chooses which settings
        /// receive its columns. Any other group saves nothing.
        /// </summary>
        public void SaveEventColumns()
        {
            if (this.eventsGroup == PhoneGroup.Events)
            {
                this.eventsColumns.Column = this.listViewEvents.HeaderColumnItem;
                this.eventsColumns.Order = (int)this.listViewEvents.OrderSort;
                for (int i = 0; i < this.eventsColumns.ColumnNumber; i++)
                {
                    if (i < this.listViewEvents.Columns.Count)
                        this.eventsColumns.SetColumnWidth(i, this.listViewEvents.Columns[i].Width);
                }
                return;
            }
            if (this.eventsGroup == PhoneGroup.Todos)
            {
                this.todosColumns.Column = this.listViewEvents.HeaderColumnItem;
                this.todosColumns.Order = (int)this.listViewEvents.OrderSort;
                for (int i = 0; i < this.todosColumns.ColumnNumber; i++)
                {
                    if (i < this.listViewEvents.Columns.Count)
                        this.todosColumns.SetColumnWidth(i, this.listViewEvents.Columns[i].Width);
                }
            }
        }

        /// <summary>
        /// The same column save as the message lists, applied to the calls list and callsColumns.
        /// </summary>
        public void SaveCallColumns()
        {
            this.callsColumns.Column = this.listViewCalls.HeaderColumnItem;
            this.callsColumns.Order = (int)this.listViewCalls.OrderSort;
            for (int i = 0; i < this.callsColumns.ColumnNumber; i++)
            {
                if (i < this.listViewCalls.Columns.Count)
                    this.callsColumns.SetColumnWidth(i, this.listViewCalls.Columns[i].Width);
            }
        }

        private void OnFormShown(object sender, EventArgs e)
        {
            // The refresh key handler is attached here, once the form is first shown, before
            // messages and then contacts are refreshed.
            this.KeyUp += new KeyEventHandler(this.OnRefreshKeyUp);
            this.RefreshPhoneIfConnected();
            this.RefreshContactsIfConnected();
        }

        /// <summary>
        /// Runs only on the first paint after a skin change. It clears the flag, then recolours the
        /// tool strips with the skin's gradient end colour.
        /// </summary>
        private void OnFormPaint(object sender, PaintEventArgs e)
        {
            if (!this.formUpdating)
                return;
            this.formUpdating = false;
            if (this.foldersToolStrip != null)
                this.foldersToolStrip.BackColor = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
            if (this.itemsToolStrip != null)
                this.itemsToolStrip.BackColor = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
        }

        private void OnSkinStyleChanged(object sender, EventArgs e)
        {
            // The flag defers the tool-strip recolouring to the next paint. The list headers are
            // recoloured at once from the current skin.
            this.formUpdating = true;
            if (this.listViewMessages != null)
            {
                this.listViewMessages.HeaderBackColorBegin = Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
                this.listViewMessages.HeaderBackColorEnd = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
                this.listViewMessages.HeaderSelectBackColorBegin = Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
                this.listViewMessages.HeaderSelectBackColorEnd = Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
            }
            if (this.listViewContacts != null)
            {
                this.listViewContacts.HeaderBackColorBegin = Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
                this.listViewContacts.HeaderBackColorEnd = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
                this.listViewContacts.HeaderSelectBackColorBegin = Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
                this.listViewContacts.HeaderSelectBackColorEnd = Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
            }
            if (this.listViewFiles != null)
            {
                this.listViewFiles.HeaderBackColorBegin = Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
                this.listViewFiles.HeaderBackColorEnd = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
                this.listViewFiles.HeaderSelectBackColorBegin = Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
                this.listViewFiles.HeaderSelectBackColorEnd = Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
            }
            if (this.listViewEvents != null)
            {
                this.listViewEvents.HeaderBackColorBegin = Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
                this.listViewEvents.HeaderBackColorEnd = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
                this.listViewEvents.HeaderSelectBackColorBegin = Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
                this.listViewEvents.HeaderSelectBackColorEnd = Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
            }
            if (this.listViewCalls != null)
            {
                this.listViewCalls.HeaderBackColorBegin = Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
                this.listViewCalls.HeaderBackColorEnd = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
                this.listViewCalls.HeaderSelectBackColorBegin = Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
                this.listViewCalls.HeaderSelectBackColorEnd = Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
            }
        }

        public AppError LastError
        {
            get
            {
                return this.lastError;
            }
            set
            {
                this.lastError = value;
            }
        }

        /// <summary>
        /// Looks the id up through the shared localiser. Callers pass resource ids such as
        /// "MG_CONNECTED".
        /// </summary>
        public static string Localize(string iId)
        {
            return Localizer2.Localizer.Translate(iId);
        }

        /// <summary>
        /// Undefined when groupBar or its current entry is null. Otherwise groupBar.GetCurrent().GetGroupNumber() is cast straight
        /// to PhoneGroup.
        /// </summary>
        public PhoneGroup CurrentGroup
        {
            get
            {
                if (this.groupBar == null || this.groupBar.GetCurrent() == null)
                    return PhoneGroup.Undefined;
                else
                    return (PhoneGroup)this.groupBar.GetCurrent().GetGroupNumber();
            }
        }

        /// <summary>
        /// The presence timer is switched off while the phone is replaced and then back on.
        /// Re-enabling restarts its interval, so the next tick comes a full interval after the
        /// switch.
        /// </summary>
        public global::App.CallLists.PhoneBase CurrentPhone
        {
            get
            {
                return this.phone;
            }
            set
            {
                this.timerPhonePresence.Enabled = false;
                this.phone = value;
                this.timerPhonePresence.Enabled = true;
            }
        }

        /// <summary>
        /// Copies menu items into a tool strip as buttons with "..." removed, so "Open..." becomes
        /// "Open". Runs of separators collapse to one: [Sep, Sep, A] gives one separator followed
        /// by A.
        /// </summary>
        private void AddToolStripButtons(ToolStrip iToolStrip, ToolStripItem[] iItems)
        {
            bool lastWasSeparator = false;
            foreach (ToolStripItem item in iItems)
            {
                if (item is ToolStripSeparator)
                {
                    if (!lastWasSeparator)
                    {
                        iToolStrip.Items.Add(new ToolStripSeparator());
                        lastWasSeparator = true;
                    }
                }
                else
                {
                    ToolStripButton button = new ToolStripButton(item.Text.Replace("...", ""), item.Image);
                    button.Name = item.Name;
                    iToolStrip.Items.Add(button);
                    lastWasSeparator = false;
                }
            }
        }

        /// <summary>
        /// Tidies separators before the menu opens. A separator is hidden when it is the first
        /// item, or when no item passing the commands check has appeared since the last shown separator.
        /// A trailing shown separator is hidden at the end. Example: Sep, Open, Sep, Sep, Close
        /// (both commands passing) leaves only the separator between Open and Close.
        /// </summary>
        private void OnMenuDropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            ToolStripItem lastSeparator = null;
            int index = 0;
            foreach (ToolStripItem item in menuItem.DropDownItems)
            {
                if (typeof(ToolStripSeparator).IsAssignableFrom(item.GetType()))
                {
                    if (index == 0 || lastSeparator != null)
                    {
                        item.Visible = false;
                    }
                    else
                    {
                        item.Visible = true;
                        lastSeparator = item;
                    }
                }
                else if (this.commands.Get(item.Name).IsAvailable())
                {
                    lastSeparator = null;
                }
                index++;
            }
            if (lastSeparator != null)
                lastSeparator.Visible = false;
        }

        /// <summary>
        /// Applies the same separator tidying as the menu, over the items of a tool strip. Items
        /// whose command is not available do not count as content between separators.
        /// </summary>
        private void UpdateToolStripSeparators(ToolStrip tool)
        {
            ToolStripItem lastSeparator = null;
            int index = 0;
            foreach (ToolStripItem item in tool.Items)
            {
                if (typeof(ToolStripSeparator).IsAssignableFrom(item.GetType()))
                {
                    if (index == 0 || lastSeparator != null)
                    {
                        item.Visible = false;
                    }
                    else
                    {
                        item.Visible = true;
                        lastSeparator = item;
                    }
                }
                else if (this.commands.Get(item.Name).IsAvailable())
                {
                    lastSeparator = null;
                }
                index++;
            }
            if (lastSeparator != null)
                lastSeparator.Visible = false;
        }

        /// <summary>
        /// Checks only the view menu item with the given name and unchecks the rest. Every
        /// drop-down item is cast to ToolStripMenuItem, so the menu holds only menu items.
        /// </summary>
        private void CheckViewMenuItem(string name)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)this.menuStrip1.Items["view"];
            if (menuItem != null)
            {
                foreach (ToolStripItem item in menuItem.DropDownItems)
                {
                    if (item != null)
                        ((ToolStripMenuItem)item).Checked = item.Name == name;
                }
            }
        }

        /// <summary>
        /// Checks only the named item in the calendar view menu, with the same casting rule as
        /// CheckViewMenuItem.
        /// </summary>
        private void CheckCalendarMenuItem(string name)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)this.menuStrip1.Items["viewcalendar"];
            if (menuItem != null)
            {
                foreach (ToolStripItem item in menuItem.DropDownItems)
                {
                    if (item != null)
                        ((ToolStripMenuItem)item).Checked = item.Name == name;
                }
            }
        }

        private void OnUpdateCommands(object sender, EventArgs e)
        {
            // Re-evaluates the availability and enabled state of every command.
            this.commands.UpdateAll();
        }

        /// <summary>
        /// userActionEnabled is false only while ShowGroupCommand(action) runs.
        /// </summary>
        public void RunAction(string action)
        {
            this.userActionEnabled = false;
            this.ShowGroupCommand(action);
            this.userActionEnabled = true;
        }

        private void OnCommandClick(object sender, EventArgs e)
        {
            // The item's Name is the command name. A refused command returns without running
            // anything.
            if (this.commands.Refuses(((ToolStripItem)sender).Name))
                return;
            this.RunCommand(((ToolStripItem)sender).Name);
        }

        /// <summary>
        /// Refreshes the status line for the shown group. Files and Calls clear it, and Undefined
        /// or Welcome leave it as it is.
        /// </summary>
        private void UpdateGroupStatus()
        {
            switch (this.CurrentGroup)
            {
                case PhoneGroup.Contacts:
                    this.UpdateContactStatus();
                    return;
                case PhoneGroup.Files:
                case PhoneGroup.Files2:
                    this.SetStatusCounts("", 0, 0, 0, 0);
                    return;
                case PhoneGroup.Messages:
                    this.RefreshMessageSearch();
                    return;
                case PhoneGroup.Events:
                case PhoneGroup.Todos:
                    this.UpdateStatusLabel();
                    return;
                case PhoneGroup.Calls:
                    this.SetStatusCounts("", 0, 0, 0, 0);
                    return;
                default:
                    return;
            }
        }

        private void FocusCurrentGroup()
        {
            this.FocusGroup(this.CurrentGroup);
        }

        private void UpdateStatus()
        {
            this.UpdateConnectionStatus();
        }

        /// <summary>
        /// Shows the window as a modal dialog owned by this form and returns its result.
        /// </summary>
        private DialogResult ShowModal(Form window)
        {
            return window.ShowDialog(this);
        }

        /// <summary>
        /// Runs the delegate on the calling thread, with no progress dialog and no channel. An
        /// exception comes back as an AppError, and success returns null.
        /// </summary>
        public AppError RunOperation(OperationDelegate iDlgt, params object[] iParams)
        {
            this.aborting = false;
            try
            {
                iDlgt(iParams);
            }
            catch (Exception ex)
            {
                return new AppError(ex);
            }
            return null;
        }

        /// <summary>
        /// Synchronous variant with no progress dialog. The channel is opened for iUsage and
        /// released in finally. Any exception, including a missing ChannelProvider device, comes back as an
        /// AppError instead of being thrown.
        /// </summary>
        public AppError RunOperationWithUsage(global::M.SessionHandler.ChannelUsageType iUsage, OperationDelegate iDlgt, params object[] iParams)
        {
            this.aborting = false;
            try
            {
                global::Drivers.DriverBridge device = this.phone.ChannelProvider;
                if (device == null)
                    throw new global::M.NotConnectedException();
                // The handle obtained from the provider for iUsage, labelled "outphone", is kept
                // in currentChannel so a cancel can abort it. It is handed back in finally and the
                // field is cleared.
                this.currentChannel = ((global::O.ChannelProviderBase)device).B(iUsage, "outphone");
                try
                {
                    iDlgt(iParams);
                }
                finally
                {
                    ((global::O.ChannelProviderBase)device).B(this.currentChannel);
                    this.currentChannel = null;
                }
            }
            catch (Exception ex)
            {
                return new AppError(ex);
            }
            return null;
        }

        /// <summary>
        /// syncFiles 1, 2 and 3 select the write, read and delete user-action attributes of the
        /// driver file, 0 lets the abort button follow AutoSync, and other values do neither.
        /// iConnect chooses whether the worker opens a channel.
        /// </summary>
        public AppError StartOperation(global::M.SessionHandler.ChannelUsageType iUsage, string iText, int syncFiles, OperationDelegate iDlgt, bool iConnect, params object[] iParams)
        {
            return this.RunWithProgress(iUsage, iText, syncFiles, iDlgt, iConnect, iParams);
        }

        private AppError RunWithProgress(
            global::M.SessionHandler.ChannelUsageType iUsage,
            string iText,
            int syncFiles,
            OperationDelegate iDlgt,
            bool iConnect,
            object[] iParams)
        {
            // Each run starts uncancelled with a new dialog whose title is iText formatted with
            // the phone's name. For example, "Syncing {0}" becomes "Syncing " followed by that
            // name.
            this.aborting = false;
            this.progressDialog = new SyncProgressForm(this, new SyncProgressForm.CancelCallback(this.OnProgressCancel), syncFiles);
            this.progressDialog.Text = string.Format(iText, this.phone.Name);
            this.progressDialog.ReportProgress(Localize("MG_CONNECTING___"), "", 0, 0);
            // The user-action prompt and the abort visibility apply only to ContainerFileSystem
            // operations on a phone whose DriverFile is present.
            if (this.phone.DriverFile != null && iUsage == global::M.SessionHandler.ChannelUsageType.ContainerFileSystem)
            {
                switch (syncFiles)
                {
                    case 1:
                        this.progressDialog.UserActionRequiredOnPhone = this.phone.DriverFile.GetMainSection().GetBoolAttribute("WRITE_FILE_REQUIRE_USER_ACTION", false);
                        break;
                    case 2:
                        this.progressDialog.UserActionRequiredOnPhone = this.phone.DriverFile.GetMainSection().GetBoolAttribute("READ_FILE_REQUIRE_USER_ACTION", false);
                        break;
                    case 3:
                        this.progressDialog.UserActionRequiredOnPhone = this.phone.DriverFile.GetMainSection().GetBoolAttribute("DELETE_FILE_REQUIRE_USER_ACTION", false);
                        break;
                }
                // FileSystem2 is checked after FileSystem, so when both exist the AutoSync value
                // of FileSystem2 decides the abort visibility.
                if (this.phone.FileSystem != null && syncFiles == 0)
                    this.progressDialog.SetAbortVisible(!this.phone.FileSystem.AutoSync);
                if (this.phone.FileSystem2 != null && syncFiles == 0)
                    this.progressDialog.SetAbortVisible(!this.phone.FileSystem2.AutoSync);
            }
            AsyncCallContext context = new AsyncCallContext();
            context.Callback = iDlgt;
            context.Arguments = iParams;
            context.Usage = iUsage;
            context.Error = null;
            // The worker is queued before the modal dialog opens. It waits until the dialog is
            // created before it starts.
            if (iConnect)
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.RunConnectedOperation), context);
            else
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.RunOperationWorker), context);
            // ShowModal blocks here until the dialog closes. Only after that is the worker's Error
            // read and, when present, shown.
            this.ShowModal(this.progressDialog);
            if (context.Error != null)
                context.Error.ShowDialog(this);
            // The dialog reference is cleared, so late progress calls and the SetActiveChannel
            // forwarding skip it.
            this.progressDialog = null;
            return context.Error;
        }

        private void RunOperationWorker(object iParam)
        {
            // Runs on a pool thread. It waits in 10 ms steps for the dialog's handle, so
            // CompleteTransfer cannot reach the dialog before the dialog exists.
            AsyncCallContext context = (AsyncCallContext)iParam;
            if (this.progressDialog != null)
            {
                while (!this.progressDialog.Created)
                    Thread.Sleep(10);
            }
            try
            {
                context.Callback(context.Arguments);
            }
            catch (global::l.UserCancelledException)
            {
            }
            catch (Exception ex)
            {
                context.Error = new AppError(ex);
            }
            finally
            {
                // Completes the transfer on every exit path, including cancel and failure.
                if (this.progressDialog != null)
                    this.progressDialog.CompleteTransfer();
            }
        }

        private void RunConnectedOperation(object iParam)
        {
            AsyncCallContext context = (AsyncCallContext)iParam;
            if (this.progressDialog != null)
            {
                while (!this.progressDialog.Created)
                    Thread.Sleep(10);
            }
            global::Drivers.DriverBridge device = this.phone.ChannelProvider;
            try
            {
                // A missing ChannelProvider device ends up as an AppError through the general catch below.
                if (device == null)
                    throw new global::M.NotConnectedException();
                this.currentChannel = ((global::O.ChannelProviderBase)device).B(context.Usage, "outphone");
                try
                {
                    // The abort flag is checked after the channel opens, so a cancel pressed while
                    // connecting skips the callback and still releases the channel.
                    if (this.Aborting)
                        throw new global::l.UserCancelledException();
                    context.Callback(context.Arguments);
                }
                finally
                {
                    ((global::O.ChannelProviderBase)device).B(this.currentChannel);
                    this.currentChannel = null;
                }
            }
            catch (global::l.UserCancelledException)
            {
            }
            catch (Exception ex)
            {
                context.Error = new AppError(ex);
            }
            finally
            {
                if (this.progressDialog != null)
                    this.progressDialog.CompleteTransfer();
            }
        }

        /// <summary>
        /// Read by RunConnectedOperation and available to workers, which poll it between items.
        /// </summary>
        protected bool Aborting
        {
            get
            {
                return this.aborting;
            }
        }

        /// <summary>
        /// Replaces the channel a cancel would abort, and passes the ignore flag to the open dialog
        /// when there is one.
        /// </summary>
        public void SetActiveChannel(global::k.ChannelHandle chnl, bool ignore)
        {
            this.currentChannel = chnl;
            if (this.progressDialog == null)
                return;
            this.progressDialog.SetIgnoreFlag(ignore);
        }

        /// <summary>
        /// Called by the progress dialog on cancel. It sets aborting, which the workers poll
        /// between items, then calls Abort() on the open channel and raises CancelEvt.
        /// </summary>
        protected void OnProgressCancel()
        {
            this.aborting = true;
            // A local copy is taken because the worker thread sets currentChannel to null when it
            // finishes, which could happen between the test and the Abort call.
            global::k.ChannelHandle channel = this.currentChannel;
            if (channel != null)
                channel.Abort();
            if (this.CancelEvt != null)
                this.CancelEvt();
        }

        protected void SetProgress(int iVal, int iMax)
        {
            this.SetProgressWithTarget(iVal, iMax, 0);
        }

        /// <summary>
        /// Does nothing once the dialog is gone. Target 100 appends the counts, so "Copying a.jpg"
        /// with 3 of 10 reads "Copying a.jpg 3/10". Other targets keep the plain message.
        /// </summary>
        protected void SetProgressWithTarget(int iVal, int iMax, int target)
        {
            if (this.progressDialog == null || this.progressDialog.IsDisposed)
                return;
            string str = this.progressMessage;
            if (target == 100)
                str = string.Format("{0} {1}/{2}", this.progressMessage, iVal, iMax);
            this.progressDialog.ReportProgress(str, "", iVal, iMax);
        }

        /// <summary>
        /// The target and unit are ignored. The item name fills the progress message format.
        /// </summary>
        protected void SetItemProgress(string iItemName, int iVal, int iMax, int target, int unit)
        {
            this.SetNamedProgress(iItemName, iVal, iMax);
        }

        /// <summary>
        /// Step progress keeps its target, so target 100 shows the counts after the message.
        /// </summary>
        protected void SetProgressUnit(int iVal, int iMax, int target, int unit)
        {
            this.SetProgressWithTarget(iVal, iMax, target);
        }

        /// <summary>
        /// Sets the dialog maximum, then the value with the current message. Does nothing when
        /// there is no dialog or it is disposed.
        /// </summary>
        protected void SetMaxProgress(int iVal, int iMax)
        {
            if (this.progressDialog == null || this.progressDialog.IsDisposed)
                return;
            this.progressDialog.SetMaximum(iMax);
            this.progressDialog.SetProgressAndText(iVal, this.progressMessage);
        }

        /// <summary>
        /// progressMessage is a format string here. "Deleting {0}" with item "a.jpg" shows
        /// "Deleting a.jpg", and the name is also passed as the detail text.
        /// </summary>
        protected void SetNamedProgress(string iItemName, int iVal, int iMax)
        {
            if (this.progressDialog == null || this.progressDialog.IsDisposed)
                return;
            this.progressDialog.ReportProgress(string.Format(this.progressMessage, iItemName), iItemName, iVal, iMax);
        }

        /// <summary>
        /// A visible form only calls UpdateToolStrips(). A hidden form closes, and only when closeOnDisconnect is
        /// set.
        /// </summary>
        private void OnDisconnected()
        {
            if (this.Visible)
            {
                this.UpdateToolStrips();
                return;
            }
            if (this.closeOnDisconnect)
                this.Close();
        }

        /// <summary>
        /// True whenever the dashboard's connection status is anything other than Idle.
        /// </summary>
        public bool IsConnectionRunning
        {
            get
            {
                return !(AppHost.Dashboard.ConnectionStatus == global::l.DashboardStatus.Idle);
            }
        }

        /// <summary>
        /// The title reads like "Name (Connected)", using phone.Name and the localised state.
        /// </summary>
        protected void UpdateTitle()
        {
            this.Text = string.Format("{0} ({1})", this.phone.Name, Localize(this.isConnected ? "MG_CONNECTED" : "MG_DISCONNECTED"));
            this.UpdateStatus();
        }

        /// <summary>
        /// Runs a presence check at once, without waiting for the timer.
        /// </summary>
        protected void OnConnectionCheck()
        {
            this.OnPresenceTimerTick((object)null, (EventArgs)null);
        }

        /// <summary>
        /// Polls phone presence. A change in IsConnected flips isConnected and runs the connect or
        /// disconnect path before the title is updated.
        /// </summary>
        private void OnPresenceTimerTick(object sender, EventArgs e)
        {
            bool connected = this.phone.IsConnected;
            if (connected != this.isConnected)
            {
                this.isConnected = connected;
                if (this.isConnected)
                    this.OnPhoneBack();
                else
                    this.OnDisconnected();
                // The title is updated only when the connected state flips.
                this.UpdateTitle();
            }
            SessionState state = this.status;
            if (this.isConnected)
            {
                // Compared in DateTime ticks. Once the check is queued, long.MaxValue blocks
                // further queuing from later ticks.
                if (this.nextCheckTicks < DateTime.Now.Ticks)
                {
                    this.nextCheckTicks = long.MaxValue;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(this.UpdateRasDeviceWorker), null);
                }
                // Ready when the phone can manage messages, or when the phone or its LinkedPhone device
                // reports both IsConnected and IsMassStorageDevice. Otherwise the phone is busy.
                if (this.phone.HasFeature(global::M.SessionHandler.ChannelUsageType.Sms) || (this.phone.IsConnected && this.phone.IsMassStorageDevice || this.phone.LinkedPhone != null && this.phone.LinkedPhone.IsConnected && this.phone.LinkedPhone.IsMassStorageDevice))
                    state = SessionState.PhoneReady;
                else
                    state = SessionState.PhoneBusy;
            }
            else
            {
                state = SessionState.PhoneUnplugged;
            }
            // The form is refreshed only when the state, the LinkedPhone mode or the LinkedPhone sub-mode changes,
            // so an unchanged tick does no UI work.
            if (state != this.status || this.phoneMode != this.phone.LinkedPhone || this.phone.LinkedPhone != null && this.phoneSubMode != this.phone.LinkedPhone.Status)
            {
                this.status = state;
                this.phoneMode = this.phone.LinkedPhone;
                this.phoneSubMode = this.phone.LinkedPhone != null ? this.phone.LinkedPhone.Status : default(global::App.CallLists.PhoneBase.DeviceStatus);
                this.UpdateToolStrips();
                this.UpdateStatus();
            }
        }

        public void FocusGroup(PhoneGroup curgroup)
        {
            switch (curgroup)
            {
                case PhoneGroup.Events:
                case PhoneGroup.Todos:
                    this.treeViewEvents.Focus();
                    return;
                case PhoneGroup.Contacts:
                    this.treeViewContacts.Focus();
                    return;
                case PhoneGroup.Files:
                case PhoneGroup.Files2:
                    this.treeViewFiles.Focus();
                    return;
                case PhoneGroup.Calls:
                    this.treeViewCalls.Focus();
                    return;
                case PhoneGroup.Messages:
                    this.treeViewMessages.Focus();
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Closes the media when the form becomes hidden.
        /// </summary>
        private void OnVisibleChangedStopMedia(object sender, EventArgs e)
        {
            if (!this.Visible && this.mediaViewer != null)
                this.mediaViewer.CloseMedia();
        }

        private void OnStatusChanged(object sender, EventArgs e)
        {
        }

        public bool IsPictureViewer
        {
            get
            {
                return this.currentView == ViewType.Picture;
            }
        }

        /// <summary>
        /// Leaving the current view is refused while mediaViewer.IsPlaying() is true and mediaViewer.CanLeaveWhilePlaying() is false. With no
        /// item, every view except Caller, Welcome and Calendar falls back to Default. The content
        /// step runs on every call, but the viewer visibility changes only when the view type
        /// changes.
        /// </summary>
        public void ShowView(ViewType viewType, bool synchronized, object item)
        {
            bool collapsePanel = false;
            if (this.currentView != viewType)
            {
                // The refusal returns before anything changes, so currentView and the panel stay
                // as they were.
                if (this.mediaViewer != null && this.mediaViewer.IsPlaying() && !this.mediaViewer.CanLeaveWhilePlaying())
                    return;
                if (item == null && viewType != ViewType.Caller && viewType != ViewType.Welcome && viewType != ViewType.Calendar)
                    viewType = ViewType.Default;
            }
            switch (viewType)
            {
                case ViewType.Picture:
                    // Views that show an item keep the right panel at least 120 pixels wide.
                    this.splitContainerPictures.Panel2MinSize = 120;
                    this.pictureViewer.ClearPicture();
                    if (item != null)
                    {
                        PhoneFileItem pictureItem = (PhoneFileItem)item;
                        if (pictureItem.File != null)
                        {
                            this.pictureViewer.FileName = pictureItem.File.FileName;
                            this.pictureViewer.FileSize = pictureItem.FileSize;
                            this.pictureViewer.FileType = pictureItem.File.Extension;
                            // The panel falls back to file info alone when the file is not
                            // synchronized, when the caller passed synchronized false, or when
                            // ShowPicture fails on the cached file.
                            if (!pictureItem.File.Synchronized || !synchronized || !this.pictureViewer.ShowPicture(pictureItem.File.CacheFilePath))
                                this.pictureViewer.ApplyInfoVisibility(false, false);
                        }
                    }
                    break;
                case ViewType.Sound:
                case ViewType.Video:
                    this.splitContainerPictures.Panel2MinSize = 120;
                    if (item != null)
                    {
                        PhoneFileItem mediaItem = (PhoneFileItem)item;
                        if (mediaItem.File != null)
                        {
                            // Playback opens from the cached file only when both the file and the
                            // caller report it synchronized. Otherwise only the name, size and
                            // type are shown, and all player controls are off.
                            if (mediaItem.File.Synchronized && synchronized)
                            {
                                if (this.mediaViewer.Open(mediaItem.File.Extension, mediaItem.File.CacheFilePath))
                                {
                                    // After a successful open, the folder index is saved, and the
                                    // file's user info then records the duration.
                                    this.currentFolder.SaveIndex();
                                    // The duration text uses the current culture and holds mediaViewer.GetDuration()
                                    // multiplied by 1000.
                                    mediaItem.File.UserInfo1 = (string.Format(CultureInfo.CurrentCulture, "duration={0} ", this.mediaViewer.GetDuration() * 1000d));
                                }
                            }
                            else
                            {
                                this.mediaViewer.SetFileName(mediaItem.File.FileName);
                                this.mediaViewer.SetFileSize(mediaItem.FileSize);
                                this.mediaViewer.SetFileType(mediaItem.File.Extension);
                                this.mediaViewer.SetPlayerControls(false, false, false);
                            }
                        }
                    }
                    break;
                case ViewType.Event:
                case ViewType.Task:
                    this.splitContainerPictures.Panel2MinSize = 120;
                    if (item != null)
                        this.eventViewer.ShowEvent(viewType, ((EventListItem)item).Event, this.eventsFolder.Caps);
                    break;
                case ViewType.Contact:
                    this.splitContainerPictures.Panel2MinSize = 120;
                    if (item != null)
                    {
                        global::Contacts.ContactListItem contactItem = (global::Contacts.ContactListItem)item;
                        if (contactItem != null && contactItem.Contact != null)
                        {
                            // The contact's own repository caps win over those of the shown folder
                            // when the item carries a repository.
                            global::k.Capabilities caps = this.contactsFolder.Caps;
                            if (contactItem.ContactRepository != null)
                                caps = contactItem.ContactRepository.Caps;
                            this.contactViewer.TrySetContact(caps, contactItem.Contact);
                        }
                    }
                    break;
                case ViewType.Message:
                    this.splitContainerPictures.Panel2MinSize = 120;
                    if (item != null)
                    {
                        global::App.Access.MessageListItem messageItem = (global::App.Access.MessageListItem)item;
                        // The viewer is told whether the folder is the drafts folder. A false
                        // result turns the view into Default, and the panel is then reset to the
                        // default viewer.
                        if (this.messageViewer.ShowMessage(this.messagesFolder, messageItem.MessageIdx, (object)this.messagesFolder == (object)this.DraftMsgFolder, this.phone, this.treeViewMessages))
                        {
                            this.defaultViewer.Visible = false;
                            this.messageViewer.Visible = true;
                            // messagesFolder.Open() and messagesFolder.Close() bracket the update, with Close() running even on
                            // failure. phone.MsgMgr.SaveIndex() runs only when the update completes.
                            if (!messageItem.MessageIdx.IsRead)
                            {
                                this.messagesFolder.Open();
                                try
                                {
                                    // Incomplete messages stay unread but still get
                                    // UpdateReadState, and they are drawn in grey italics.
                                    if (!messageItem.MessageIdx.IsIncomplete && !messageItem.MessageIdx.IsRead)
                                        messageItem.MessageIdx.IsRead = true;
                                    messageItem.UpdateReadState();
                                    if (messageItem.MessageIdx.IsIncomplete)
                                    {
                                        messageItem.Font = new Font(this.listViewMessages.Font, FontStyle.Italic);
                                        messageItem.ForeColor = Color.Gray;
                                    }
                                    if (this.treeViewMessages.SelectedNode != null)
                                        ((FolderTreeNode2)this.treeViewMessages.SelectedNode).RefreshCaption();
                                    this.phone.MsgMgr.SaveIndex();
                                }
                                finally
                                {
                                    this.messagesFolder.Close();
                                }
                            }
                        }
                        else
                        {
                            viewType = ViewType.Default;
                        }
                    }
                    break;
                case ViewType.Caller:
                case ViewType.Welcome:
                case ViewType.Calendar:
                    collapsePanel = true;
                    break;
                case ViewType.Default:
                    break;
            }
            // The right panel is collapsed only for Caller, Welcome and Calendar. Any other view
            // expands it again.
            this.splitContainerPictures.Panel2Collapsed = collapsePanel;
            if (this.currentView != viewType)
            {
                switch (viewType)
                {
                    case ViewType.Default:
                        this.pictureViewer.Visible = false;
                        this.mediaViewer.Visible = false;
                        this.contactViewer.Visible = false;
                        this.messageViewer.Visible = false;
                        this.eventViewer.Visible = false;
                        this.defaultViewer.Visible = true;
                        break;
                    case ViewType.Picture:
                        this.mediaViewer.Visible = false;
                        this.defaultViewer.Visible = false;
                        this.contactViewer.Visible = false;
                        this.messageViewer.Visible = false;
                        this.eventViewer.Visible = false;
                        this.pictureViewer.Visible = true;
                        break;
                    case ViewType.Sound:
                    case ViewType.Video:
                        this.pictureViewer.Visible = false;
                        this.defaultViewer.Visible = false;
                        this.contactViewer.Visible = false;
                        this.messageViewer.Visible = false;
                        this.eventViewer.Visible = false;
                        this.mediaViewer.Visible = true;
                        break;
                    case ViewType.Contact:
                        this.pictureViewer.Visible = false;
                        this.mediaViewer.Visible = false;
                        this.defaultViewer.Visible = false;
                        this.messageViewer.Visible = false;
                        this.eventViewer.Visible = false;
                        this.contactViewer.Visible = true;
                        break;
                    case ViewType.Event:
                    case ViewType.Task:
                        this.pictureViewer.Visible = false;
                        this.mediaViewer.Visible = false;
                        this.defaultViewer.Visible = false;
                        this.contactViewer.Visible = false;
                        this.messageViewer.Visible = false;
                        this.eventViewer.Visible = true;
                        break;
                    case ViewType.Message:
                        this.pictureViewer.Visible = false;
                        this.mediaViewer.Visible = false;
                        this.defaultViewer.Visible = false;
                        this.contactViewer.Visible = false;
                        this.eventViewer.Visible = false;
                        this.messageViewer.Visible = true;
                        break;
                    case ViewType.Caller:
                    case ViewType.Welcome:
                    case ViewType.Calendar:
                        this.pictureViewer.Visible = false;
                        this.mediaViewer.Visible = false;
                        this.contactViewer.Visible = false;
                        this.messageViewer.Visible = false;
                        this.eventViewer.Visible = false;
                        this.defaultViewer.Visible = false;
                        break;
                }
            }
            // currentView is recorded last, after any switch to Default made above.
            this.currentView = viewType;
        }

        public ImageList SmallImgListPanels
        {
            get
            {
                return this.imageList1;
            }
        }

        public Color BackGroundPanels
        {
            get
            {
                return this.backGroundPanels;
            }
        }

        public Color BackGroundGroupBox
        {
            get
            {
                return this.backGroundGroupBox;
            }
        }

        public Color ShadowBackGroundGroupBox
        {
            get
            {
                return this.shadowBackGroundGroupBox;
            }
        }

        public global::c.MediaViewer MediaPlayer
        {
            get
            {
                return this.mediaViewer;
            }
        }

        public global::App.CallLists.PhoneBase ThePhone
        {
            get
            {
                return this.phone;
            }
        }

        /// <summary>
        /// Assigns TopMost only when it differs from the requested value.
        /// </summary>
        public void UpdateTopMost()
        {
            if (this.TopMost != this.topMost)
                this.TopMost = this.topMost;
        }

        /// <summary>
        /// The out flag telling whether the manager was just created is ignored.
        /// </summary>
        private PluginHandler PhoneBooksManager
        {
            get
            {
                bool created = false;
                return AppHost.Dashboard.GetPhoneBooks(this.phone, out created);
            }
        }

        /// <summary>
        /// Traces the calling label, then has the dashboard drop this phone's phone books.
        /// </summary>
        private void UpdatePhoneBooksManager(string function)
        {
            Trace.WriteLine(string.Format("{0} -=> UpdatePhoneBooksManager()", function));
            AppHost.Dashboard.DropPhoneBooks(this.phone);
        }

        /// <summary>
        /// Adds a viewer hidden to the right panel, filling it less 2 pixels each way and anchored
        /// on all sides. A 300 by 200 panel gives a viewer 298 by 198 at the panel's origin.
        /// </summary>
        private void AddViewer(UserControl control)
        {
            this.splitContainerPictures.Panel2.BackColor = Color.Transparent;
            control.Visible = false;
            control.AutoScroll = true;
            control.BorderStyle = BorderStyle.FixedSingle;
            this.splitContainerPictures.Panel2.Controls.Add(control);
            Rectangle area = this.splitContainerPictures.Panel2.ClientRectangle;
            control.Bounds = new Rectangle(area.Left, area.Top, area.Width - 2, area.Height - 2);
            control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>
        /// Returns false for the same index. For a new index it records the index and replaces the
        /// tooltip with a fresh one: 1 second initial delay, 2 seconds visible.
        /// </summary>
        private bool IsNewItemIndex(int index)
        {
            if (this.itemIndex == index)
                return false;
            this.itemIndex = index;
            if (this.toolTipItem != null)
            {
                this.toolTipItem.Dispose();
                this.toolTipItem = null;
            }
            this.toolTipItem = new System.Windows.Forms.ToolTip();
            this.toolTipItem.Active = true;
            this.toolTipItem.AutoPopDelay = 2000;
            this.toolTipItem.InitialDelay = 1000;
            this.toolTipItem.ReshowDelay = 1000;
            this.toolTipItem.ShowAlways = true;
            return true;
        }

        /// <summary>
        /// Clears and disposes the tooltip and resets the index to -1, so the next item hovered
        /// counts as new.
        /// </summary>
        private void DisposeItemToolTip()
        {
            if (this.toolTipItem != null)
            {
                this.toolTipItem.ShowAlways = false;
                this.toolTipItem.ToolTipTitle = "";
                this.toolTipItem.Dispose();
                this.toolTipItem = null;
            }
            this.itemIndex = -1;
        }

        /// <summary>
        /// Runs only when UpdateConnectionStatus() is true. With zero or one item selected the label shows the total.
        /// With several selected it shows the selection count.
        /// </summary>
        private void UpdateItemCount(ListView lv)
        {
            if (lv != null && this.UpdateConnectionStatus())
            {
                int count = lv.Items.Count;
                int selected = lv.SelectedItems.Count;
                // The label colour comes from the skin style, with black as the default.
                this.statusLabel.ForeColor = Localizer2.CurSkin.GetStyleColorOr("toolstripstatuslabel", Color.Black);
                if (selected <= 1)
                {
                    // For example, 12 items with one selected shows 12. With three selected the
                    // same format shows 3.
                    this.statusLabel.Text = string.Format(CultureInfo.CurrentCulture, Localize("LB_ITEMS"), count);
                    return;
                }
                this.statusLabel.Text = string.Format(CultureInfo.CurrentCulture, Localize("LB_ITEMS"), selected);
            }
        }

        /// <summary>
        /// Creates the timer disabled with a 100 ms interval. SetRefreshDelay enables it after
        /// setting the countdown.
        /// </summary>
        private void StartRefreshTimer()
        {
            this.StopRefreshTimer();
            this.refreshTimer = new Timer();
            this.refreshTimer.Tick += new EventHandler(this.OnRefreshTimerTick);
            this.refreshTimer.Enabled = false;
            this.refreshTimer.Interval = 100;
        }

        /// <summary>
        /// Disables the timer, unhooks it and disposes it, so no tick from the old timer can arrive
        /// after a restart.
        /// </summary>
        private void StopRefreshTimer()
        {
            if (this.refreshTimer != null)
            {
                this.refreshTimer.Enabled = false;
                this.refreshTimer.Tick -= new EventHandler(this.OnRefreshTimerTick);
                this.refreshTimer.Dispose();
                this.refreshTimer = null;
            }
        }

        /// <summary>
        /// Delays the preview refresh. Each call rebuilds the 100 ms timer and resets the counter,
        /// so with counter 3, RefreshPreview() runs once, about 300 ms after the last selection change.
        /// </summary>
        private void SetRefreshDelay(bool enable, int counter)
        {
            if (enable)
            {
                this.StartRefreshTimer();
                this.refreshCountdown = counter;
                this.refreshTimer.Enabled = true;
                return;
            }
            this.StopRefreshTimer();
        }

        /// <summary>
        /// The counter never goes below zero. The timer is torn down before RefreshPreview() so it cannot fire
        /// again during the refresh.
        /// </summary>
        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            if (this.refreshCountdown > 0)
                this.refreshCountdown--;
            if (this.refreshCountdown <= 0)
            {
                this.StopRefreshTimer();
                this.RefreshPreview();
            }
        }

        /// <summary>
        /// When the window is minimised while the video view is shown, mediaViewer.Pause() is called before the
        /// normal handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Only a minimise while the Video view is shown pauses playback. Every message still
            // reaches the base handler.
            if (m.Msg == WmSize && (int)m.WParam == SizeMinimized && this.currentView == ViewType.Video && this.mediaViewer != null)
                this.mediaViewer.Pause();
            base.WndProc(ref m);
        }

        protected void RefreshWithSelection()
        {
            // Refreshes the shown group with true.
            this.RefreshShownGroup(true);
        }

        /// <summary>
        /// Rebuilds the files tree from fileSystem.Root and keeps the selected folder by its FullName id. If
        /// that folder is gone the first top-level node is chosen. With no nodes, currentFolder
        /// becomes null.
        /// </summary>
        protected void RefreshFolders()
        {
            // The view menu check follows the file list's current view mode, with details as the
            // fallback.
            if (this.listViewFiles.View == View.LargeIcon)
                this.CheckViewMenuItem("iconview");
            else if (this.listViewFiles.View == View.List)
                this.CheckViewMenuItem("listview");
            else
                this.CheckViewMenuItem("detailsview");
            if (this.fileSystem != null)
            {
                this.UpdateItemCount(this.listViewFiles);
                string folderId = null;
                if (this.treeViewFiles.SelectedNode != null)
                    folderId = ((PhoneBookTreeNode)this.treeViewFiles.SelectedNode).Folder.FullName;
                this.treeViewFiles.BeginUpdate();
                this.treeViewFiles.Nodes.Clear();
                // The root node is built around fileSystem.Root but not added itself. Its children
                // become the top-level nodes.
                this.filesRootNode = new PhoneBookTreeNode(this.fileSystem.Root, new PhoneBookTreeNode.FolderNodeUpdatedHandler(this.OnFolderNodeUpdated));
                foreach (TreeNode node in this.filesRootNode.Nodes)
                    this.treeViewFiles.Nodes.Add(node);
                this.treeViewFiles.EndUpdate();
                PhoneBookTreeNode selected = null;
                if (folderId != null)
                    selected = this.filesRootNode.FindNode(folderId);
                if (selected == null && this.filesRootNode.Nodes.Count > 0)
                    selected = (PhoneBookTreeNode)this.filesRootNode.Nodes[0];
                if (selected != null)
                {
                    this.treeViewFiles.SelectedNode = selected;
                    this.currentFolder = selected.Folder;
                }
                else
                {
                    this.currentFolder = null;
                }
                // The list is refilled without keeping the selection, the saved column widths are
                // applied, and the status counts are cleared.
                this.RefreshFileList(false);
                this.ApplyFileColumnWidths(this.listViewFiles);
                this.SetStatusCounts("", 0, 0, 0, 0);
            }
        }

        protected void RefreshFileList(bool iKeepSelection)
        {
            this.FillFileList(iKeepSelection, (string[])null);
        }

        /// <summary>
        /// Loads a folder only when it has a name and no files yet. Otherwise it returns null
        /// without contacting the phone. The read runs with iConnect true, so a channel is opened
        /// for it.
        /// </summary>
        private AppError SynchronizeFolder(global::Connections.FileFolder iFolder)
        {
            AppError error = null;
            if (iFolder.Name.Length > 0 && iFolder.Files.Length == 0)
            {
                if (UserAction != null)
                    UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncFiles), null, null);
                error = this.StartOperation(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, Localize("MG_SYNCHRONIZING_FILES_OF_0"), 0, new OperationDelegate(this.ReadFolderWorker), true, iFolder);
                if (UserAction != null)
                    UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncFiles), null, null);
            }
            return error;
        }

        private AppError SynchronizeFiles(bool iSyncFilesContent)
        {
            return this.SyncFiles(iSyncFilesContent, false);
        }

        private AppError DownloadFiles(global::App.Sims.FileEntry[] iFiles)
        {
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncFiles), null, null);
            // syncFiles 2 selects the read-file user-action attribute. The files and a null are
            // passed to the worker.
            AppError error = this.StartOperation(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, Localize("MG_DOWNLOADING_FILES_OF_0"), 2, new OperationDelegate(this.DownloadFilesWorker), true, iFiles, null);
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncFiles), null, null);
            return error;
        }

        /// <summary>
        /// When every file already has Synchronized true, the export runs directly with no progress dialog
        /// and no device channel. Otherwise it goes through the connected progress path.
        /// </summary>
        private AppError ExportFiles(global::App.Sims.FileEntry[] iFiles, string iDestination)
        {
            bool allSynchronized = true;
            foreach (global::App.Sims.FileEntry file in iFiles)
            {
                if (!file.Synchronized)
                {
                    allSynchronized = false;
                    break;
                }
            }
            if (allSynchronized)
                return this.RunOperation(new OperationDelegate(this.ExportFilesWorker), iFiles, iDestination);
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncFiles), null, null);
            // syncFiles 0 lets the abort button follow AutoSync, and the worker gets the files and
            // the destination.
            AppError error = this.StartOperation(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, Localize("MG_DOWNLOADING_FILES_OF_0"), 0, new OperationDelegate(this.ExportFilesWorker), true, iFiles, iDestination);
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncFiles), null, null);
            return error;
        }

        /// <summary>
        /// Deletes files one at a time. A failed file gets its exception through LastException, is reported
        /// to the dialog, and the loop goes on. An abort throws the abort exception, which the
        /// worker swallows. ProgressStep advances only for files that were deleted.
        /// </summary>
        private void DeleteFilesWorker(object[] iParams)
        {
            global::App.Sims.FileEntry[] files = (global::App.Sims.FileEntry[])iParams[0];
            // The maximum is the number of files. Each file is first shown at 0 of 100 on its own.
            this.progressDialog.MaxProgressStep = files.Length;
            this.fileSystem.Open();
            try
            {
                foreach (global::App.Sims.FileEntry file in files)
                {
                    if (this.aborting)
                        throw new global::l.UserCancelledException();
                    this.progressMessage = string.Format(Localize("MG_DELETING_0"), file.FileName);
                    try
                    {
                        file.LastException = null;
                        this.progressDialog.ReportProgress(this.progressMessage, "", 0, 100);
                        // The file is registered with the dialog before the delete, so
                        // CompleteFile can report its outcome afterwards.
                        this.progressDialog.AddFileFiltered(file.FileName, 1, 3, false);
                        this.currentFolder.DeleteFile(file);
                        this.progressDialog.ProgressStep = this.progressDialog.ProgressStep + 1;
                        this.progressDialog.CompleteFile(4, (AppError)null);
                    }
                    catch (Exception ex)
                    {
                        file.LastException = ex;
                        this.progressDialog.CompleteFile(4, new AppError(ex));
                    }
                }
            }
            finally
            {
                this.fileSystem.Close();
            }
        }

        /// <summary>
        /// syncFiles 3 selects the delete-file user-action attribute, and iConnect true opens a
        /// channel for DeleteFilesWorker.
        /// </summary>
        private AppError DeleteFiles(global::App.Sims.FileEntry[] iFiles)
        {
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncFiles), null, null);
            AppError error = this.StartOperation(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, Localize("MG_DELETING_FILES_FROM_0"), 3, new OperationDelegate(this.DeleteFilesWorker), true, iFiles, null);
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncFiles), null, null);
            return error;
        }

        private AppError UploadFile(global::App.Sims.FileEntry iFile, string newFileName, bool bUpdateContent)
        {
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncFiles), null, null);
            // syncFiles 1 selects the write-file user-action attribute. The worker gets the file,
            // the current folder, a fresh one-slot error array, the new name and the content flag.
            AppError error = this.StartOperation(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, Localize("MG_SYNCHRONIZING_FILES_OF_0"), 1, new OperationDelegate(this.RenameFileWorker), true, iFile, this.currentFolder, new AppError[1], newFileName, bUpdateContent);
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncFiles), null, null);
            return error;
        }

        /// <summary>
        /// iParams holds [0] the local file paths, [1] the destination folder and [2] an optional
        /// AppError array. With the array, each file's result goes to the same index (null on
        /// success) and the loop goes on. Without it, the first failure is rethrown. The abort
        /// exception ends the loop and leaves later slots null. fileSystem.Open() and fileSystem.Close() bracket the
        /// whole copy, with Close() in finally.
        /// </summary>
        private void CopyFilesToFolderWorker(object[] iParams)
        {
            string[] files = (string[])iParams[0];
            global::Connections.FileFolder folder = (global::Connections.FileFolder)iParams[1];
            AppError[] errors = (AppError[])iParams[2];
            int index = 0;
            this.fileSystem.Open();
            try
            {
                AppError error;
                FileStream stream;
                FileInfo info;
                foreach (string file in files)
                {
                    error = null;
                    this.progressMessage = string.Format(Localize("MG_COPYING_0"), Path.GetFileName(file));
                    try
                    {
                        // Each source file is opened read-only and closed in finally, even when
                        // AddFile throws.
                        stream = new FileStream(file, FileMode.Open, FileAccess.Read);
                        try
                        {
                            info = new FileInfo(file);
                            // The size reported to the dialog is the file length cast to int.
                            this.progressDialog.AddFileFiltered(Path.GetFileName(file), (int)info.Length, 4, false);
                            folder.AddFile(Path.GetFileName(file), stream);
                            this.progressDialog.CompleteFile(2, (AppError)null);
                        }
                        finally
                        {
                            stream.Close();
                        }
                    }
                    catch (global::l.UserCancelledException)
                    {
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (errors != null)
                        {
                            error = new AppError(ex);
                            Trace.WriteLine("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                            Trace.WriteLine(string.Concat("Erreur:", error.Id.ToString()));
                            Trace.WriteLine(string.Concat("Msg:", error.Msg));
                            Trace.WriteLine(string.Concat("AdditionalMsg:", error.AdditionalMsg));
                            Trace.WriteLine("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                            this.progressDialog.CompleteFile(1, error);
                        }
                        else
                        {
                            throw;
                        }
                    }
                    // The index advances only when an error array was given, so slot i holds the
                    // result of file i.
                    if (errors != null)
                        errors[index++] = error;
                }
            }
            finally
            {
                this.fileSystem.Close();
            }
        }

        /// <summary>
        /// The worker gets the source form, the files and the destination folder, with a channel
        /// opened on this form's phone.
        /// </summary>
        private AppError CopyFilesFromForm(PhoneForm iSourceForm, global::App.Sims.FileEntry[] iFiles, global::Connections.FileFolder iDestination)
        {
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncFiles), null, null);
            AppError error = this.StartOperation(global::M.SessionHandler.ChannelUsageType.ContainerFileSystem, Localize("MG_COPYING_FILES_TO_0"), 0, new OperationDelegate(this.CopyFromPhoneWindowWorker), true, iSourceForm, iFiles, iDestination);
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncFiles), null, null);
            return error;
        }

        /// <summary>
        /// Resets the preview to Default, takes the selected node's folder (null when nothing is
        /// selected), and reloads the list.
        /// </summary>
        private void OnFilesTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            this.ShowView(ViewType.Default, false, null);
            this.currentFolder = null;
            if (this.treeViewFiles.SelectedNode != null)
                this.currentFolder = ((PhoneBookTreeNode)this.treeViewFiles.SelectedNode).Folder;
            this.RefreshFileList(false);
        }

        /// <summary>
        /// Loads a folder's contents on first expand when it has no files and a Source. A load
        /// error cancels the expansion.
        /// </summary>
        private void OnFilesTreeBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            global::Connections.FileFolder folder = ((PhoneBookTreeNode)e.Node).Folder;
            if (folder.Files.Length == 0 && folder.Source != null)
            {
                AppError error = this.SynchronizeFolder(folder);
                if (error != null)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// A fresh press clears the previous drag selection of files.
        /// </summary>
        private void OnFilesMouseDown(object sender, MouseEventArgs e)
        {
            this.selectedDragFiles = null;
            this.draggedFileSelection = null;
        }

        /// <summary>
        /// Runs once per drop. The timer disables itself, and the pending paths are taken and
        /// cleared before the copy. The list is then refilled with those names.
        /// </summary>
        private void OnDropTimerTick(object sender, EventArgs e)
        {
            this.timerDrop.Enabled = false;
            string[] files = this.pendingDropFiles;
            this.pendingDropFiles = null;
            this.CopyFilesToPhone(files, this.currentFolder);
            this.FillFileList(false, files);
        }

        private void OnFilesListDragDrop(object sender, DragEventArgs e)
        {
            this.DropOnFolder(sender, e, this.currentFolder);
        }

        /// <summary>
        /// Handles drops from both kinds of source. Local paths are copied later on the drop timer,
        /// after this handler returns. FileEntry items are copied at once from the source form, and
        /// the list is reloaded.
        /// </summary>
        private void DropOnFolder(object sender, DragEventArgs e, global::Connections.FileFolder dropFolder)
        {
            if (this.droppedFiles != null && dropFolder != null)
            {
                Trace.WriteLine("--> begin dragdrop");
                if (draggedFiles == null)
                {
                    this.currentFolder = dropFolder;
                    this.pendingDropFiles = (string[])this.droppedFiles.ToArray(typeof(string));
                    this.timerDrop.Enabled = true;
                }
                else
                {
                    global::App.Sims.FileEntry[] files = (global::App.Sims.FileEntry[])this.droppedFiles.ToArray(typeof(global::App.Sims.FileEntry));
                    this.CopyFilesFromForm(dragSourceForm, files, dropFolder);
                    this.RefreshFileList(false);
                }
            }
            // The accepted items are cleared after every drop, whether or not anything was copied.
            this.droppedFiles = null;
            this.UpdateStatus();
        }

        private void OnFilesListDragEnter(object sender, DragEventArgs e)
        {
            // The list accepts drops into the shown folder.
            this.EvaluateFileDrag(sender, e, this.currentFolder);
        }

        private void OnFilesListDragLeave(object sender, EventArgs e)
        {
            this.UpdateStatus();
            this.droppedFiles = null;
        }

        private void OnFilesTreeDragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The drop target is the node under the pointer, which is selected before the
                // drop. Exceptions are only traced, and the status is updated either way.
                TreeNode node = this.treeViewFiles.GetNodeAt(this.treeViewFiles.PointToClient(new Point(e.X, e.Y)));
                if (node != null)
                {
                    Trace.WriteLine(" --> DragDrop : dropnode = " + node.Text);
                    this.treeViewFiles.SelectedNode = node;
                    this.DropOnFolder(sender, e, ((PhoneBookTreeNode)node).Folder);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(" --> DragDrop : exception : " + ex.Message + " : " + ex.StackTrace);
            }
            this.UpdateStatus();
        }

        private void OnFilesTreeDragOver(object sender, DragEventArgs e)
        {
            // A point with no node passes a null folder to EvaluateFileDrag.
            TreeNode node = this.treeViewFiles.GetNodeAt(this.treeViewFiles.PointToClient(new Point(e.X, e.Y)));
            global::Connections.FileFolder folder = null;
            if (node != null)
                folder = ((PhoneBookTreeNode)node).Folder;
            this.EvaluateFileDrag(sender, e, folder);
            Trace.WriteLine(string.Concat((object)" --> DragEnter : ", (object)e.Effect));
        }

        private void OnFilesItemDrag(object sender, ItemDragEventArgs e)
        {
        }

        private void OnFilesTreeDragLeave(object sender, EventArgs e)
        {
            this.UpdateStatus();
            this.droppedFiles = null;
        }

        private void OnFilesMouseMove(object sender, MouseEventArgs e)
        {
            // No tooltip is shown while the left button is held, which covers drags.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                return;
            PhoneFileItem fileItemAt = (PhoneFileItem)this.listViewFiles.GetItemAt(e.X, e.Y);
            if (fileItemAt != null)
            {
                // The size is shown in kilobytes with two decimals in the current culture. A
                // FileSize of 1536 gives 1.50 followed by the kilobyte label.
                string str = string.Format(CultureInfo.CurrentCulture, "{0}{1:f2} {2}", new object[3]
                {
                    (object) Localize("LB_FILESIZE"),
                    (object) (fileItemAt.FileSize / 1024d),
                    (object) Localize("LB_KILOBYTE")
                });
                if (fileItemAt.HasLabel1)
                    str = str + "\r\n" + fileItemAt.Label1;
                if (fileItemAt.HasLabel2)
                    str += fileItemAt.Label2;
                bool flag = true;
                // A tooltip already titled with this file's name is left alone, so hovering the
                // same file does not rebuild it.
                if (this.toolTipItem != null && this.toolTipItem.ToolTipTitle == fileItemAt.File.FileName)
                    flag = false;
                if (flag && this.IsNewItemIndex(fileItemAt.Index))
                {
                    this.toolTipItem.Active = true;
                    this.toolTipItem.ShowAlways = true;
                    this.toolTipItem.ToolTipTitle = fileItemAt.File.FileName;
                    this.toolTipItem.SetToolTip((Control)sender, str);
                }
            }
            else
                this.DisposeItemToolTip();
        }

        /// <summary>
        /// Downloads only the selected files that are not yet synchronized, then reloads the list
        /// keeping the selection. With none to download it does nothing.
        /// </summary>
        protected void OnDownloadSelected(object sender, EventArgs e)
        {
            ArrayList arrayList = new ArrayList();
            foreach (PhoneFileItem fileItem in this.listViewFiles.SelectedItems)
            {
                if (!fileItem.File.Synchronized)
                    arrayList.Add((object)fileItem.File);
            }
            if (arrayList.Count <= 0)
                return;
            this.DownloadFiles((global::App.Sims.FileEntry[])arrayList.ToArray(typeof(global::App.Sims.FileEntry)));
            this.RefreshFileList(true);
        }

        protected void OnFileOpen(object sender, EventArgs e)
        {
            // SelectedItems[0] requires at least one selected item.
            PhoneFileItem fileItem = (PhoneFileItem)this.listViewFiles.SelectedItems[0];
            if (fileItem != null)
                this.OpenFile(fileItem);
        }

        private void OnFilesKeyDown(object sender, KeyEventArgs e)
        {
            // Delete acts only on a writable file system with something selected, and marks the
            // key handled.
            if (e.KeyData == Keys.Delete && !e.Handled && this.listViewFiles.SelectedItems.Count > 0 && !this.fileSystem.IsReadOnly)
            {
                this.OnDeleteFiles((object)null, (EventArgs)null);
                e.Handled = true;
            }
        }

        private void OnFilesKeyUp(object sender, KeyEventArgs e)
        {
            // F2 starts a rename only with exactly one item selected, on writable file systems,
            // when that file is synchronized.
            if (e.KeyData == Keys.F2 && this.listViewFiles.SelectedItems.Count == 1 && !this.fileSystem.IsReadOnly)
            {
                PhoneFileItem fileItem = (PhoneFileItem)this.listViewFiles.Items[this.listViewFiles.SelectedItems[0].Index];
                if (this.currentFolder != null && !this.currentFolder.FileSystem.IsReadOnly && fileItem != null && fileItem.File.Synchronized)
                    this.BeginRename((object)null, (EventArgs)null);
            }
        }

        /// <summary>
        /// Returns null when nothing is selected. On a read-only file system, unsynchronized files
        /// are left out of the result.
        /// </summary>
        private ArrayList GetSelectedFiles()
        {
            if (this.listViewFiles != null && this.listViewFiles.SelectedItems.Count > 0)
            {
                ArrayList files = new ArrayList();
                foreach (PhoneFileItem fileItem in this.listViewFiles.SelectedItems)
                {
                    if (!this.fileSystem.IsReadOnly || fileItem.File.Synchronized)
                        files.Add(fileItem.File);
                }
                return files;
            }
            return null;
        }

        private void OnCopyFiles(object sender, EventArgs e)
        {
            Clipboard.Clear();
            this.CopyFilesToClipboard(this.GetSelectedFiles());
        }

        /// <summary>
        /// Pasting needs a writable file system and a file list on the clipboard.
        /// </summary>
        private void OnPasteFiles(object sender, EventArgs e)
        {
            if (!this.fileSystem.IsReadOnly && Clipboard.ContainsFileDropList())
                this.PasteFiles();
        }

        protected void BeginRename(object sender, EventArgs e)
        {
            if (this.listViewFiles.SelectedItems.Count == 1)
            {
                // rect.Left is preset to LvirLabel before the call, so the rectangle returned is
                // that of the item's label.
                this.renameIndex = this.listViewFiles.SelectedItems[0].Index;
                global::M.Metrics.ItemRect rect = default(global::M.Metrics.ItemRect);
                rect.Left = LvirLabel;
                global::M.Metrics.GetItemRect(this.listViewFiles.Handle, LvmGetItemRect, this.renameIndex, ref rect);
                Rectangle bounds = new Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
                this.ShowRenameBox(bounds);
            }
        }

        /// <summary>
        /// The box is at least 100 px wide. Its MaxLength comes from phoneDriver.MaxFileNameLen.
        /// </summary>
        private void ShowRenameBox(Rectangle r)
        {
            if (this.renameIndex >= 0)
            {
                PhoneFileItem fileItem = (PhoneFileItem)this.listViewFiles.Items[this.renameIndex];
                this.textBoxNewFileName.Location = new Point(r.Left, r.Top);
                // The width is the label width less the box's new Left, with a minimum of 100. A
                // label at Left 40 with Width 180 gives 140, and Width 120 at the same Left gives
                // 100.
                int width = r.Width - this.textBoxNewFileName.Left;
                if (width < 100)
                    width = 100;
                this.textBoxNewFileName.Size = new Size(width, r.Height);
                this.textBoxNewFileName.MaxLength = this.phoneDriver.MaxFileNameLen;
                this.textBoxNewFileName.Text = fileItem.File.FileName;
                this.textBoxNewFileName.Show();
                this.textBoxNewFileName.BringToFront();
                this.textBoxNewFileName.SelectAll();
                this.textBoxNewFileName.Focus();
                this.isRenaming = true;
            }
        }

        /// <summary>
        /// Both counts are reset first. When selectedOnly is true and fileSystem.d() is false, only files
        /// with E() true are counted, and unsynchronizedCount stays 0.
        /// </summary>
        private void CountSynchronized(ListView lv, bool selectedOnly, ref int synchronizedCount, ref int unsynchronizedCount)
        {
            synchronizedCount = 0;
            unsynchronizedCount = 0;
            if (lv != null)
            {
                if (selectedOnly)
                {
                    if (lv.Items.Count > 0 && lv.SelectedItems.Count > 0)
                    {
                        // A writable file system counts both kinds. A read-only one counts only
                        // synchronized files.
                        if (!this.fileSystem.IsReadOnly)
                        {
                            foreach (PhoneFileItem fileItem in lv.SelectedItems)
                            {
                                if (!fileItem.File.Synchronized)
                                    unsynchronizedCount = unsynchronizedCount + 1;
                                else
                                    synchronizedCount = synchronizedCount + 1;
                            }
                        }
                        else
                        {
                            foreach (PhoneFileItem fileItem in lv.SelectedItems)
                            {
                                if (fileItem.File.Synchronized)
                                    synchronizedCount = synchronizedCount + 1;
                            }
                        }
                    }
                }
                else
                {
                    // Counting over all items ignores the read-only state.
                    foreach (PhoneFileItem fileItem in lv.Items)
                    {
                        if (!fileItem.File.Synchronized)
                            unsynchronizedCount = unsynchronizedCount + 1;
                        else
                            synchronizedCount = synchronizedCount + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Escape cancels the rename with EndRename(false). Return commits it with EndRename(true).
        /// </summary>
        private void OnRenameKeyDown(object sender, KeyEventArgs e)
        {
            if (this.isRenaming)
            {
                if (e.KeyCode == Keys.Escape)
                    this.EndRename(false);
                if (e.KeyCode == Keys.Return)
                    this.EndRename(true);
            }
        }

        private void OnRenameKeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallows the characters \ / : * ? " < > |, which Windows does not allow in file
            // names, so they never reach the box.
            e.Handled = e.KeyChar == '\\' || e.KeyChar == '/' || e.KeyChar == ':' || e.KeyChar == '*' || e.KeyChar == '?' || e.KeyChar == '"' || e.KeyChar == '<' || e.KeyChar == '>' || e.KeyChar == '|';
        }

        private void OnFilesSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Changing the selection abandons an open rename without committing it.
            if (this.isRenaming)
                this.EndRename(false);
            if (this.mediaViewer != null)
            {
                this.mediaViewer.SetAutoPlay(false);
                // When mediaViewer.GetAutoPlay() is true the preview refreshes at once. Otherwise it refreshes after
                // the three-tick delay.
                if (this.mediaViewer.GetAutoPlay())
                    this.RefreshPreview();
                else
                    this.SetRefreshDelay(true, DefaultCounter);
            }
            else
            {
                this.SetRefreshDelay(true, DefaultCounter);
            }
            if (this.listViewFiles.SelectedItems.Count > 0)
            {
                int unsynchronized = 0;
                int synchronized = 0;
                bool folderReady = this.currentFolder != null && this.currentFolder.Source != null;
                this.CountSynchronized(this.listViewFiles, true, ref synchronized, ref unsynchronized);
                // For example, a single unsynchronized file selected on a ready phone enables
                // download but not renamefile, which needs exactly one synchronized file.
                this.commands.Get("download").SetEnabled(!this.fileSystem.IsReadOnly && folderReady && this.status == SessionState.PhoneReady && unsynchronized > 0);
                this.commands.Get("renamefile").SetEnabled(!this.fileSystem.IsReadOnly && folderReady && this.status == SessionState.PhoneReady && synchronized == 1);
                this.commands.Get("deletefile").SetEnabled(!this.fileSystem.IsReadOnly && folderReady && this.status == SessionState.PhoneReady);
                this.commands.Get("exportfile").SetEnabled(this.listViewFiles.SelectedItems != null && folderReady && this.listViewFiles.SelectedItems.Count == 1);
                this.commands.Get("editpicture").SetEnabled(!this.fileSystem.IsReadOnly && folderReady && this.status == SessionState.PhoneReady && this.SelectedItemIsImage);
                // The counts are recomputed over every item, so downloadall depends on the whole
                // folder and not just the selection.
                this.CountSynchronized(this.listViewFiles, false, ref synchronized, ref unsynchronized);
                this.commands.Get("downloadall").SetEnabled(!this.fileSystem.IsReadOnly && folderReady && this.status == SessionState.PhoneReady && unsynchronized > 0);
            }
            else
            {
                this.commands.Get("download").SetEnabled(false);
                this.commands.Get("renamefile").SetEnabled(false);
                this.commands.Get("deletefile").SetEnabled(false);
                this.commands.Get("exportfile").SetEnabled(false);
                this.commands.Get("editpicture").SetEnabled(false);
            }
            this.UpdateItemCount(this.listViewFiles);
        }

        private void OnFilesScroll(object sender, ScrollEventArgs e)
        {
            if (this.isRenaming)
                this.EndRename(false);
        }

        /// <summary>
        /// True unless the phone, its DriverFile and the SYNCAT capability section all exist and
        /// the PICTURE_EDITION check on that section passes.
        /// </summary>
        private bool IsPictureEditionDisabled()
        {
            return this.phone == null || this.phone.DriverFile == null || this.phone.DriverFile.GetCapabilitySection("SYNCAT") == null || !this.phone.DriverFile.GetCapabilitySection("SYNCAT").F("PICTURE_EDITION", false);
        }

        /// <summary>
        /// True only with a selection and a connected phone that has a message manager.
        /// </summary>
        private bool IsMsgCanBeDeleted
        {
            get
            {
                bool canDelete = false;
                bool hasDevice = this.phone != null && this.phone.MsgMgr != null && this.phone.IsConnected;
                if (this.listViewMessages.SelectedItems.Count > 0)
                {
                    if (hasDevice)
                        canDelete = true;
                }
                return canDelete;
            }
        }

        /// <summary>
        /// Counts come from Driver.GetPduSmsApi() when it has GetSimMemory(), otherwise from Driver.GetTextSmsApi(). The status is shown
        /// only when some capacity is above zero and messagesFolder is set. Otherwise it is cleared.
        /// </summary>
        protected void RefreshMessageSearch()
        {
            if (this.phone != null && this.phone.Driver != null && this.CurrentGroup == PhoneGroup.Messages)
            {
                int inboxCount = 0;
                int inboxCapacity = 0;
                int outboxCount = 0;
                int outboxCapacity = 0;
                // The PDU API is preferred and the text API is the fallback. SIM memory fills the
                // first pair and phone memory, when present, fills the second.
                if (this.phone.Driver.GetPduSmsApi() != null && this.phone.Driver.GetPduSmsApi().GetSimMemory() != null)
                {
                    inboxCount = this.phone.Driver.GetPduSmsApi().GetSimMemory().GetMemoryUsed();
                    inboxCapacity = this.phone.Driver.GetPduSmsApi().GetSimMemory().GetMemoryTotal();
                    if (this.phone.Driver.GetPduSmsApi().GetPhoneMemory() != null)
                    {
                        outboxCount = this.phone.Driver.GetPduSmsApi().GetPhoneMemory().GetMemoryUsed();
                        outboxCapacity = this.phone.Driver.GetPduSmsApi().GetPhoneMemory().GetMemoryTotal();
                    }
                }
                else if (this.phone.Driver.GetTextSmsApi() != null && this.phone.Driver.GetTextSmsApi().GetSimMemory() != null)
                {
                    inboxCount = this.phone.Driver.GetTextSmsApi().GetSimMemory().GetMemoryUsed();
                    inboxCapacity = this.phone.Driver.GetTextSmsApi().GetSimMemory().GetMemoryTotal();
                    if (this.phone.Driver.GetTextSmsApi().GetPhoneMemory() != null)
                    {
                        outboxCount = this.phone.Driver.GetTextSmsApi().GetPhoneMemory().GetMemoryUsed();
                        outboxCapacity = this.phone.Driver.GetTextSmsApi().GetPhoneMemory().GetMemoryTotal();
                    }
                }
                if (inboxCapacity > 0 || outboxCapacity > 0)
                {
                    if (this.messagesFolder != null)
                    {
                        this.SetStatusCounts(this.messagesFolder.Name.ToUpper(), inboxCount, inboxCapacity, outboxCount, outboxCapacity);
                        return;
                    }
                }
                this.SetStatusCounts("", 0, 0, 0, 0);
            }
        }

        private void Wait(int ms)
        {
            if (ms < 10)
                ms = 10;
            for (int i = 0; i < ms; i++)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Captions of all message folders and the list are refreshed even when the worker returned
        /// an error.
        /// </summary>
        private AppError SynchronizeMessages()
        {
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncMessages), null, null);
            AppError error = this.StartOperation(global::M.SessionHandler.ChannelUsageType.Sms, Localize("MG_SEND_MSGS_OF_0"), 0, new OperationDelegate(this.ReceiveMessagesWorker), false, new object[0]);
            foreach (FolderTreeNode2 node in this.messagesRootNode.Nodes)
                node.RefreshCaption();
            this.RefreshMessages();
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncMessages), null, null);
            return error;
        }

        private AppError SendAndReceiveMessages()
        {
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StartSyncMessages), null, null);
            // The send counter is incremented before the operation starts, whatever its outcome.
            global::App.Obex2.UserStatistics2.Instance.Increment(Quasato.UserStatistics.CountersEnum.SendSms.ToString());
            AppError error = this.StartOperation(global::M.SessionHandler.ChannelUsageType.Sms, Localize("MG_SEND_MSGS_OF_0"), 0, new OperationDelegate(this.SendAndReceiveMessagesWorker), false, new object[0]);
            foreach (FolderTreeNode2 node in this.messagesRootNode.Nodes)
                node.RefreshCaption();
            this.RefreshMessages();
            if (UserAction != null)
                UserAction.BeginInvoke(this, new PhoneActionEventArgs(this.phone, SyncCommand.StopSyncMessages), null, null);
            return error;
        }

        /// <summary>
        /// A right click selects the folder under the pointer, so context commands act on it.
        /// </summary>
        private void OnMessagesTreeMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                FolderTreeNode2 node = (FolderTreeNode2)this.treeViewMessages.GetNodeAt(new Point(e.X, e.Y));
                if (node != null && !node.IsSelected)
                    this.treeViewMessages.SelectedNode = node;
            }
        }

        private void OnMessagesRefresh(object sender, EventArgs e)
        {
            this.OnSynchronizeMessages(sender, e);
        }

        private void OnMessagesMouseClick(object sender, MouseEventArgs e)
        {
        }

        private void OnMessagesDoubleClick(object sender, EventArgs e)
        {
            this.OpenSelectedMessage();
        }

        /// <summary>
        /// Delays the preview by DefaultCounter ticks and updates the count at once.
        /// </summary>
        private void OnMessagesSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            this.SetRefreshDelay(true, DefaultCounter);
            this.UpdateItemCount(this.listViewMessages);
        }

        protected void OnShowAllMessages(object sender, EventArgs e)
        {
            this.SetUnreadOnly(false);
        }

        protected void OnShowUnreadMessages(object sender, EventArgs e)
        {
            this.SetUnreadOnly(true);
        }

        /// <summary>
        /// Opens the composer with the selected contacts as recipients. When a message was sent and
        /// the phone supports Sms, a send and receive runs afterwards. The list is refreshed and
        /// the composer disposed in both cases.
        /// </summary>
        protected void OnNewMessage(object sender, EventArgs e)
        {
            this.SuspendTopMost();
            MmsComposerForm composer = new MmsComposerForm(this, null, 0, this.SelectedContacts, this.phone, this.phone.MsgMgr, this.phone.Driver, 0);
            if (composer != null)
            {
                this.ShowModal(composer);
                if (composer.Sent && this.phone.HasFeature(global::M.SessionHandler.ChannelUsageType.Sms))
                    this.SendAndReceive();
                this.RefreshMessages();
                composer.Dispose();
            }
            this.UpdateTopMost();
        }

        private void OnMessagesKeyDown(object sender, KeyEventArgs e)
        {
            // Delete is marked handled even when deletion is not possible, so it does not reach
            // other handlers.
            if (e.KeyData == Keys.Delete && !e.Handled)
            {
                e.Handled = true;
                if (this.IsMsgCanBeDeleted)
                    this.DeleteSelectedMessages((object)null, (EventArgs)null);
            }
        }

        protected void OnReplyClick(object sender, EventArgs e)
        {
            this.ReplyToMessage();
        }

        protected void OnDeleteClick(object sender, EventArgs e)
        {
            this.DeleteMessage();
        }

        protected void OnForwardClick(object sender, EventArgs e)
        {
            this.ForwardMessage();
        }

        public void ReplyToMessage()
        {
            // Each of the three actions sets exactly one flag of HandleSelectedMessage, in the
            // order reply, delete, forward.
            this.HandleSelectedMessage(true, false, false);
        }

        public void DeleteMessage()
        {
            this.HandleSelectedMessage(false, true, false);
        }

        public void ForwardMessage()
        {
            this.HandleSelectedMessage(false, false, true);
        }

        /// <summary>
        /// Toggles between Modem and MassStorage through DashBoardContext.SwitchPhone. It acts on the phone itself
        /// when HasDeviceModeSwitchingSupport is true, otherwise on phone.LinkedPhone.
        /// </summary>
        private void SwitchConnectionMode()
        {
            if (this.phone.HasDeviceModeSwitchingSupport)
            {
                if (this.phone.IsMassStorageDevice)
                {
                    AppHost.Dashboard.DashBoardContext.SwitchPhone(this.phone, SwitchTarget.Modem);
                    return;
                }
                AppHost.Dashboard.DashBoardContext.SwitchPhone(this.phone, SwitchTarget.MassStorage);
                return;
            }
            if (this.phone.IsMassStorageDevice)
            {
                AppHost.Dashboard.DashBoardContext.SwitchPhone(this.phone.LinkedPhone, SwitchTarget.MassStorage);
                return;
            }
            AppHost.Dashboard.DashBoardContext.SwitchPhone(this.phone.LinkedPhone, SwitchTarget.Modem);
        }

        private partial class EventListItem : ListViewItem
        {
            /// <summary>
            /// Chooses the column layout: Events get start, end and category, and any other group
            /// gets due date and category.
            /// </summary>
            protected PhoneGroup itemGroup;

            /// <summary>
            /// Rebuilds the row from the event. Dates equal to DateTime.MinValue show the none
            /// label, and others show the local long date.
            /// </summary>
            public void RefreshSubItems()
            {
                this.SubItems.Clear();
                this.Text = this.repositoryEvent.Summary;
                if (this.itemGroup == PhoneGroup.Events)
                {
                    this.SubItems.Add(this.repositoryEvent.StartDate == DateTime.MinValue ? Localize("LB_NONE") : this.repositoryEvent.StartDate.ToLocalTime().ToLongDateString());
                    this.SubItems.Add(this.repositoryEvent.EndDate == DateTime.MinValue ? Localize("LB_NONE") : this.repositoryEvent.EndDate.ToLocalTime().ToLongDateString());
                    // The category key is built from the upper-cased category with spaces turned
                    // into underscores. "Special Occasion" gives VEVENT_CATEGORY_SPECIAL_OCCASION.
                    // A result equal to VEVENT_CATEGORY_X-NONE is replaced by the NONE entry.
                    string str = Localize("VEVENT_CATEGORY_" + this.repositoryEvent.Category.ToUpper().Replace(' ', '_'));
                    if (str == "VEVENT_CATEGORY_X-NONE")
                        str = Localize("VEVENT_CATEGORY_NONE");
                    this.SubItems.Add(str);
                    return;
                }
                this.SubItems.Add(this.repositoryEvent.DueDate == DateTime.MinValue ? Localize("LB_NONE") : this.repositoryEvent.DueDate.ToLocalTime().ToLongDateString());
                string category = Localize("VEVENT_CATEGORY_" + this.repositoryEvent.Category.ToUpper().Replace(' ', '_'));
                if (category == "VEVENT_CATEGORY_X-NONE")
                    category = Localize("VEVENT_CATEGORY_NONE");
                this.SubItems.Add(category);
            }
        }

        /// <summary>
        /// Carries an operation from RunWithProgress to its pool-thread worker. The worker writes
        /// Error, and the UI thread reads it after the dialog closes.
        /// </summary>
        private class AsyncCallContext
        {
            public OperationDelegate Callback;
            public object[] Arguments;
            public AppError Error;
            public global::M.SessionHandler.ChannelUsageType Usage;
        }

        public delegate void WorkHandler();

        /// <summary>
        /// CurrentGroup casts groupBar.GetCurrent().GetGroupNumber() directly to this enum.
        /// </summary>
        public enum PhoneGroup : uint
        {
            Undefined = 0,
            Messages = 1,
            Contacts = 2,
            Events = 3,
            Todos = 4,
            Files = 5,
            Files2 = 6,
            Calls = 7,
            Welcome = 8,
        }

        /// <summary>
        /// Signature of CancelEvt, raised with no arguments by OnProgressCancel.
        /// </summary>
        private delegate void CancelHandler();

        /// <summary>
        /// Signature of the refresh delegates posted with BeginInvoke for events and contacts.
        /// </summary>
        public delegate void RefreshHandler();

        /// <summary>
        /// Values that ShowView switches on. Undef and Unknown match no case, so for them the panel
        /// is only expanded.
        /// </summary>
        public enum ViewType
        {
            Undef = -1,
            Unknown = 0,
            Default = 1,
            Picture = 2,
            Sound = 3,
            Video = 4,
            Contact = 5,
            Event = 6,
            Task = 7,
            Message = 8,
            Caller = 9,
            Welcome = 10,
            Calendar = 11,
        }

        public delegate void NotifyHandler();

        /// <summary>
        /// Workers take their arguments positionally in one object array and cast each slot by
        /// index, so callers must pass them in the order each worker expects.
        /// </summary>
        public delegate void OperationDelegate(object[] iParams);
    }
}
