/*
 * Shows the progress of a sync run: two status labels, a progress bar and a list with one row per
 * reading or updating phase. InitProgress must run first, because it stores the phone and creates
 * _itemsStack. StartSynchronization builds one worker item per settings entry, hooks its callbacks
 * and queues syncCallback on the thread pool. Progress messages from the workers are marshalled to
 * the UI thread with Invoke and applied by UpdateProgress. CancelItems asks every worker to
 * cancel, and ProgressFinished is raised from the worker thread when the run ends.
 */
using App.Logging;
using B;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

namespace App.SmartSyncUi
{
    public class SyncProgress : SyncCustomControl
    {
        #region NESTED CLASESS / ENUMS
        /// <summary>
        /// Links a list row to the worker item it tracks. Once the row reaches Done or Error the
        /// link is cleared, so the next message for the same item matches its next row. For
        /// example, an item's "Reading" row is closed at EndPrepare, and EndDoChanges then finds
        /// its "Updating" row.
        /// </summary>
        private class ItemTag
        {
            private int _count;
            private object _tag;

            public int Count
            {
                get { return _count; }
                set { _count = value; }
            }

            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }

            public ItemTag(global::SyncItem iItem)
            {
                _count = 0;
                _tag = iItem;
            }

            public void ClearTag()
            {
                _tag = null;
            }
        }

        /// <summary>
        /// Values double as image indices in _isProgress and are cast to int for ImageIndex. New
        /// rows start with image 0 (running), 1 marks done and 2 marks error.
        /// </summary>
        private enum ItemState
        {
            Unknown = -1,
            Running = 0,
            Done = 1,
            Error = 2
        }
        #endregion
        #region EVENTS
        public delegate void ProgressFinishedHandler();

        private delegate void UiCallback( object o );

        private ProgressFinishedHandler _progressFinishedEventHandler;

        /// <summary>
        /// The setter appends with +=, so it cannot remove or reset handlers.
        /// </summary>
        public ProgressFinishedHandler ProgressFinished
        {
            get { return _progressFinishedEventHandler; }
            set { _progressFinishedEventHandler += value; }
        }
        #endregion
        #region EVENTS CALLBACKS
        /// <summary>
        /// Called on the worker's thread. Invoke blocks until UpdateProgress has run on the UI
        /// thread, so messages are applied in order and the worker waits for each one. It requires
        /// the control's handle to exist.
        /// </summary>
        private void PIMSynchro_ProgressInformation( ProgressMessage iInfo )
        {
            UiCallback syncProgressState = UpdateProgress;
            base.Invoke( syncProgressState, iInfo );
        }

        /// <summary>
        /// Forwarded to the base class without Invoke, so it runs on whichever thread the item
        /// raises it.
        /// </summary>
        private void PIMSynchro_SettingsChanged( B.IEraseAleaSettings iItem )
        {
            SettingsChanged( iItem );
        }
        #endregion
        #region __NEW CODE__

        private void UpdateProgress( object o )
        {
            ProgressMessage iInfo = (ProgressMessage)o;

            // Runs first for every message. For Synchronize and Operation it passes -1 and leaves
            // the bar unchanged, and their own cases then set real values. Every other type
            // switches the bar to marquee.
            UpdateProgressBar( iInfo.Type, -1, -1 );
            switch( iInfo.Type )
            {
                case SyncState.Cancel:   
                    _lblGlobalOperation.Text = "";
                    _lblCurrentOperation.Text = "";
                    SetItemState(iInfo.Item, ItemState.Error);
                    break;

                case SyncState.Error:   
                    _lblGlobalOperation.Text = "";
                    _lblCurrentOperation.Text = "";
                    SetItemState( iInfo.Item, ItemState.Error );
                    break;

                case SyncState.OutOfbound:
                    // Only logs the counts and changes nothing on screen; the cast requires the
                    // message to be an OutOfBoundMessage.
                    TraceLog.Write("Repository is out of bound NAME[{0}] OPCOUNT[{1}] NM_OF_ELEMENT[{2}] MAX[{3}]", iInfo.Text, ((OutOfBoundMessage)iInfo).OperationCount, ((OutOfBoundMessage)iInfo).NumberOfElement, ((OutOfBoundMessage)iInfo).Max);  
                    break;

                case SyncState.BeginPrepare:
                    _lblGlobalOperation.Text = Localizer2.Localizer.Translate( "LB_SMARTSYNC2_PROGRESS_PREPARE_CHANGES" );
                    _lblCurrentOperation.Text = Localizer2.Localizer.Translate( "LB_SMARTSYNC2_PROGRESS_RUNNING" );
                    AddReadingItem( iInfo.Item );
                    break;

                case SyncState.BeginSynchronize:
                    // The localized template carries a "{1}" placeholder that receives the message
                    // text.
                    _lblGlobalOperation.Text = Localizer2.Localizer.Translate( "LB_SMARTSYNC2_PROGRESS_SYNC_WITH" ).Replace( "{1}", iInfo.Text );
                    _lblCurrentOperation.Text = Localizer2.Localizer.Translate("LB_SMARTSYNC2_PROGRESS_RUNNING");
                    break;

                case SyncState.Synchronize:
                    _lblCurrentOperation.Text = Localizer2.Localizer.Translate( "LB_SMARTSYNC2_PROGRESS_REQUEST_INFO" );
                    UpdateProgressBar( iInfo.Type, ((SyncProgressMessage)iInfo).Pos, ((SyncProgressMessage)iInfo).Max );
                    break;

                case SyncState.EndPrepare:
                    _lblCurrentOperation.Text = Localizer2.Localizer.Translate( "LB_SMARTSYNC2_PROGRESS_DONE" );
                    SetItemState( iInfo.Item, ItemState.Done );
                    break;

                case SyncState.BeginDoChanges:
                    AddUpdatingItem( iInfo.Item );
                    break;

                case SyncState.BeginUpdate:
                    _lblGlobalOperation.Text = Localizer2.Localizer.Translate( "LB_SMARTSYNC2_PROGRESS_COMMIT_CHANGES" ).Replace( "{1}", iInfo.Text );
                    _lblCurrentOperation.Text = Localizer2.Localizer.Translate( "LB_SMARTSYNC2_PROGRESS_RUNNING" );
                    break;

                case SyncState.Operation:
                    switch( ((OperationMessage)iInfo).Action )
                    {
                        // A ChangeKind other than these three leaves the label as it was, but the
                        // bar is still updated.
                        case ChangeKind.Creation: _lblCurrentOperation.Text = Localizer2.Localizer.Translate("LB_CREATING_0").Replace("{0}", iInfo.Text); break;
                        case ChangeKind.Deletion: _lblCurrentOperation.Text = Localizer2.Localizer.Translate( "LB_DELETING_0" ).Replace( "{0}", iInfo.Text ); break;
                        case ChangeKind.Modification: _lblCurrentOperation.Text = Localizer2.Localizer.Translate("LB_UPDATING_0").Replace("{0}", iInfo.Text); break;
                    }
                    UpdateProgressBar( iInfo.Type, ( (OperationMessage)iInfo ).Pos, ( (OperationMessage)iInfo ).Max );
                    break;

                case SyncState.EndDoChanges:
                    _lblCurrentOperation.Text = Localizer2.Localizer.Translate("LB_SMARTSYNC2_PROGRESS_DONE");
                    SetItemState( iInfo.Item, ItemState.Done );
                    break;

                case SyncState.Done:
                    _lblGlobalOperation.Text = "";
                    _lblCurrentOperation.Text = "";
                    break;
            }
        }

        /// <summary>
        /// Block mode is used only when a real maximum arrives, for example Pos 3 and Max 10 shows
        /// 30%. Maximum is set before Value because ProgressBar throws when Value falls outside
        /// Minimum..Maximum, which means a Pos greater than Max fails here.
        /// </summary>
        private void UpdateProgressBar( SyncState iType, int iPos, int iMax )
        {
            switch( iType )
            {
                case SyncState.Synchronize:
                case SyncState.Operation:

                    if( iMax != -1 )
                    {
                        if( _progress.Style != ProgressBarStyle.Blocks )
                        {
                            _progress.Style = ProgressBarStyle.Blocks;
                        }
                        _progress.Maximum = iMax;
                        _progress.Value = iPos;
                    }
                    break;

                default:
                    if( _progress.Style != ProgressBarStyle.Marquee )
                    {
                        _progress.Style = ProgressBarStyle.Marquee;
                        // The animation speed is set only on the switch to marquee, not on every
                        // message.
                        _progress.MarqueeAnimationSpeed = 50;
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Worker items of the current run. It is refilled by StartSynchronization, then walked by
        /// the pool thread in syncCallback and by CancelItems.
        /// </summary>
        private ArrayList      _itemsStack;
        private App.CallLists.PhoneBase          _phone;

        private IContainer components;
        private Panel panel;
        private ProgressBar _progress;
        private Label _lblGlobalOperation;
        private Label _lblCurrentOperation;
        private ListView _lvProgress;
        private ImageList _isProgress;
        private ColumnHeader columnHeader4;

        public SyncProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Records the full designed size as the expanded size, then collapses the control to
        /// height 0 and hides it.
        /// </summary>
        public void InitProgress( App.CallLists.PhoneBase iPhone )
        {
            TraceLog.Write("SyncProgress::Init");

            base.SetExpandedSize(Size);

            _phone = iPhone;
            _itemsStack = new ArrayList();

            Size = new Size( Size.Width, 0 );
            Visible = false;

            TraceLog.WriteEnd("SyncProgress::Init");
        }
        
        protected override void OnVisibilityChanged( bool iVisible )
        {
            TraceLog.Write("SyncProgress::ToggleControlVisibility VALUE[" + iVisible + "]");

            _lblGlobalOperation.Visible = iVisible;
            _lblCurrentOperation.Visible = iVisible;
            _progress.Visible = iVisible;

            TraceLog.WriteEnd("SyncProgress::ToggleControlVisibility");
        }

        /// <summary>
        /// An unknown kind yields an empty label.
        /// </summary>
        private string GetTypeLabel( ItemKind iType )
        {
            string label = "";

            switch( iType )
            {
                case ItemKind.Contacts: label = Localizer2.Localizer.Translate( "LB_CONTACTS" );    break;
                case ItemKind.Events: label = Localizer2.Localizer.Translate( "LB_VEVENTS" );       break;
                case ItemKind.Tasks: label = Localizer2.Localizer.Translate( "LB_VTODOS" );        break;
            }

            return label;
        }

        /// <summary>
        /// Items whose status is already Error or NotSupported get no row, so SetItemState later
        /// finds nothing for them. The "{1}" placeholder receives the type label, and image 0 marks
        /// the row running.
        /// </summary>
        private void AddReadingItem( global::SyncItem iItem )
        {
            if( iItem.Status != SyncStatus.Error && iItem.Status != SyncStatus.NotSupported )
            {
                ListViewItem item = new ListViewItem( Localizer2.Localizer.Translate("LB_SMARTSYNC2_PROGRESS_READING").Replace( "{1}", GetTypeLabel( iItem.Type ) ), 0 );

                if( item != null )
                {
                    item.Tag = new ItemTag( iItem );
                    _lvProgress.Items.Add( item );
                }
            }
        }

        private void AddUpdatingItem( global::SyncItem iItem )
        {
            if( iItem.Status != SyncStatus.Error && iItem.Status != SyncStatus.NotSupported )
            {
                ListViewItem item = new ListViewItem( Localizer2.Localizer.Translate("LB_SMARTSYNC2_PROGRESS_UPDATING").Replace( "{1}", GetTypeLabel( iItem.Type ) ), 0 );

                if( item != null )
                {
                    item.Tag = new ItemTag( iItem );
                    _lvProgress.Items.Add( item );
                }
            }
        }

        /// <summary>
        /// Acts on the first row still linked to iItem. Done and Error set its icon and unlink it.
        /// Other states match the row but change nothing, and the loop stops at the first match
        /// either way.
        /// </summary>
        private void SetItemState( global::SyncItem iItem, ItemState iState )
        {
            foreach( ListViewItem item in _lvProgress.Items )
            {
                ItemTag progressTag = (ItemTag)item.Tag;
                if( progressTag.Tag == iItem )
                {
                    switch( iState )
                    {
                        case ItemState.Done:
                        case ItemState.Error:
                            item.ImageIndex = (int)iState;
                            progressTag.ClearTag();
                            break;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Must be called on the UI thread, since it clears the list view. It drops the previous
        /// run, then casts each entry to the concrete settings type its Type names; other types are
        /// skipped. It returns as soon as the work is queued.
        /// </summary>
        public void StartSynchronization( ArrayList iItemsStack )
        {
            _itemsStack.Clear();
            _lvProgress.Items.Clear();

            foreach( B.IEraseAleaSettings config in iItemsStack )
            {
                global::SyncItem item = null;

                switch( config.Type )
                {
                    case B.ItemType.Contact:   item = new SyncProgressContactItem( _phone, (B.ContactSettings)config );                break;
                    case B.ItemType.Event:     item = new SyncProgressCalendarItem( _phone, (B.CalendarSettings)config, ItemKind.Events );  break;
                    case B.ItemType.Task:      item = new SyncProgressCalendarItem( _phone, (B.CalendarSettings)config, ItemKind.Tasks );  break;
                }

                if( item != null )
                {
                    item.ProgressInformation = new global::SyncItem.ProgressInformationHandler(PIMSynchro_ProgressInformation);
                    item.SettingsChanged = new global::SyncItem.SettingsChangedHandler(PIMSynchro_SettingsChanged);
                    
                    _itemsStack.Add( item );
                }
            }
            // The null state is passed on to every Prepare, DoChanges and Finish call as their
            // argument.
            ThreadPool.QueueUserWorkItem( syncCallback, null );
        }

        /// <summary>
        /// Runs on a thread-pool thread. Every item first runs Prepare. The changes are applied with DoChanges
        /// only if the user confirms and _phone.IsConnected returns true, and the result dialog is shown
        /// only after that. Finish then runs for every item either way, before ProgressFinished is
        /// raised.
        /// </summary>
        private void syncCallback( object o )
        {
            foreach( global::SyncItem PIMSync in _itemsStack )
            {
                // Yields the rest of the time slice before each item's step.
                System.Threading.Thread.Sleep(0);
                PIMSync.Prepare( o );
            }

            SyncDialog confirm = new SyncDialog( _phone, _itemsStack, SyncDialog.SyncDialogStage.BeforeSynchronization );
            // IsConnected is read after the dialog closes, so a disconnect during confirmation
            // skips DoChanges and the result dialog.
            if( confirm.ShowDialog(this) == DialogResult.OK && _phone.IsConnected )
            {
                foreach( global::SyncItem PIMSync in _itemsStack )
                {
                    System.Threading.Thread.Sleep(0);
                    PIMSync.DoChanges( o );
                }

                confirm = new SyncDialog( _phone, _itemsStack, SyncDialog.SyncDialogStage.Result );
                confirm.ShowDialog(this);
            }

            foreach( global::SyncItem PIMSync in _itemsStack )
            {
                System.Threading.Thread.Sleep(0);
                PIMSync.Finish( o );
            }

            // Called directly on the pool thread with no null check, so ProgressFinished must have
            // a handler before the run ends, and any UI work in it must be marshalled by the
            // handler.
            _progressFinishedEventHandler();        
        }
        
        /// <summary>
        /// Calls Cancel on each worker from last to first without removing any. Entries that are
        /// not SyncItem are skipped.
        /// </summary>
        public void CancelItems()
        {
            for( int i = _itemsStack.Count - 1; i >= 0; i-- )
            {
                global::SyncItem item = _itemsStack[i] as global::SyncItem;
                if( item != null )
                {
                    item.Cancel();
                }
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel = new System.Windows.Forms.Panel();
            this._lvProgress = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this._isProgress = new System.Windows.Forms.ImageList(this.components);
            this._lblGlobalOperation = new System.Windows.Forms.Label();
            this._lblCurrentOperation = new System.Windows.Forms.Label();
            this._progress = new System.Windows.Forms.ProgressBar();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.Color.GhostWhite;
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel.Controls.Add(this._lvProgress);
            this.panel.Controls.Add(this._lblGlobalOperation);
            this.panel.Controls.Add(this._lblCurrentOperation);
            this.panel.Controls.Add(this._progress);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Margin = new System.Windows.Forms.Padding(4);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(615, 279);
            this.panel.TabIndex = 0;
            // 
            // _lvProgress
            // 
            this._lvProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this._lvProgress.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4});
            this._lvProgress.FullRowSelect = true;
            this._lvProgress.GridLines = true;
            this._lvProgress.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._lvProgress.Location = new System.Drawing.Point(4, 118);
            this._lvProgress.Margin = new System.Windows.Forms.Padding(4);
            this._lvProgress.Name = "lvProgress";
            this._lvProgress.Size = new System.Drawing.Size(602, 147);
            this._lvProgress.SmallImageList = this._isProgress;
            this._lvProgress.TabIndex = 2;
            this._lvProgress.UseCompatibleStateImageBehavior = false;
            this._lvProgress.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Width = 432;
            // 
            // _isProgress
            // 
            this._isProgress.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this._isProgress.ImageSize = new System.Drawing.Size(16, 16);
            this._isProgress.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _lblGlobalOperation
            // 
            this._lblGlobalOperation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblGlobalOperation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblGlobalOperation.Location = new System.Drawing.Point(4, 16);
            this._lblGlobalOperation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lblGlobalOperation.Name = "globalOperation";
            this._lblGlobalOperation.Size = new System.Drawing.Size(603, 28);
            this._lblGlobalOperation.TabIndex = 1;
            this._lblGlobalOperation.Text = "Share the data (Creations on device)";
            this._lblGlobalOperation.Visible = false;
            // 
            // _lblCurrentOperation
            // 
            this._lblCurrentOperation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblCurrentOperation.Location = new System.Drawing.Point(4, 44);
            this._lblCurrentOperation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lblCurrentOperation.Name = "currentOperation";
            this._lblCurrentOperation.Size = new System.Drawing.Size(603, 28);
            this._lblCurrentOperation.TabIndex = 1;
            this._lblCurrentOperation.Visible = false;
            // 
            // _progress
            // 
            this._progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._progress.Location = new System.Drawing.Point(4, 76);
            this._progress.Margin = new System.Windows.Forms.Padding(4);
            this._progress.Name = "progress";
            this._progress.Size = new System.Drawing.Size(603, 23);
            this._progress.TabIndex = 0;
            this._progress.Value = 28;
            this._progress.Visible = false;
            // 
            // SyncProgress
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SyncProgress";
            this.Size = new System.Drawing.Size(615, 279);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
