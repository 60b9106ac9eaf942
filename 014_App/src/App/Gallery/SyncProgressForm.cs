/*
 * Shows a synchronisation progress dialog with an overall bar that advances 1000 units per step, a
 * file list that gets one row per transferred file with its own small bar over the current row,
 * and an error tab. Callers are expected to add a row with AddFile or AddFileFiltered, report its
 * progress with repeated ReportProgress calls, close it with CompleteFile, and finish with
 * CompleteTransfer. Row changes are queued as ProgressItem records in pendingItems under a lock,
 * and RequestRefresh passes them to the form's thread by posting refreshHandler with BeginInvoke.
 * ReportProgress and CompleteTransfer re-run themselves through Invoke when called off the form's
 * thread, and visual state switches go through PostStateChange, which posts stateHandler. The
 * cancel button calls the stored cancel callback until CompleteTransfer switches it to a plain
 * close button.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using M;
using App.Logging;
using App.Localization;

namespace App.Gallery
{
    /// <summary>
    /// Dialog to display synchronisation status.
    /// </summary>
    public partial class SyncProgressForm : Form
    {
        // states enum
        public const int StateCode0 = 0;
        /// <summary>
        /// guiState is compared against these codes. StateCode0 hides the tabs, shrinks the form,
        /// ignores added files and closes on completion. StateCode4 and StateCode5 leave the main
        /// bar untouched in ReportProgress. StateCode6 and StateCode7 accept files whose size is
        /// below 1.
        /// </summary>
        public const int StateCode1 = 1;
        public const int StateCode2 = 2;
        public const int StateCode3 = 3;
        public const int StateCode4 = 4;
        public const int StateCode5 = 5;
        public const int StateCode6 = 6;
        public const int StateCode7 = 7;

        // Image list indexes
        public const int ImageIndex01 = 1;
        /// <summary>
        /// Values repeat across the groups (ImageIndex04, ImageIndex09 and ImageIndex38 are all 0),
        /// so renumbering one constant does not move the others.
        /// </summary>
        public const int ImageIndex02 = 2;
        public const int ImageIndex03 = 3;
        public const int ImageIndex04 = 0;
        public const int ImageIndex05 = 1;
        public const int ImageIndex06 = 2;
        public const int ImageIndex07 = 3;
        public const int ImageIndex08 = 4;
        public const int ImageIndex09 = 0;
        public const int ImageIndex10 = 1;
        public const int ImageIndex11 = 2;
        public const int ImageIndex12 = 3;
        public const int ImageIndex13 = 4;
        public const int ImageIndex14 = 5;
        public const int ImageIndex15 = 6;
        public const int ImageIndex16 = 7;
        public const int ImageIndex17 = 8;
        public const int ImageIndex18 = 9;
        public const int ImageIndex19 = 10;
        public const int ImageIndex20 = 11;
        public const int ImageIndex21 = 12;
        /// <summary>
        /// GetInitialState uses this as the base image for the PcCard target, and uses the two Pim
        /// constants below for PimNotes and PimVista.
        /// </summary>
        public const int PcCardIconIndex = 13;
        public const int ImageIndex23 = 14;
        public const int ImageIndex24 = 15;
        public const int ImageIndex25 = 16;
        public const int ImageIndex26 = 17;
        public const int ImageIndex27 = 18;
        public const int ImageIndex28 = 19;
        public const int ImageIndex29 = 20;
        public const int ImageIndex30 = 21;
        public const int ImageIndex31 = 22;
        public const int ImageIndex32 = 23;
        public const int ImageIndex33 = 24;
        public const int PimNotesIconIndex = 25;
        public const int ImageIndex35 = 26;
        public const int PimVistaIconIndex = 27;
        public const int ImageIndex37 = 28;
        public const int ImageIndex38 = 0;
        public const int ImageIndex39 = 10;
        public const int ImageIndex40 = 11;
        public const int ImageIndex41 = 12;
        public const int ImageIndex42 = 13;
        public const int ImageIndex43 = 14;
        public const int ImageIndex44 = 15;
        public const int ImageIndex45 = 16;
        public const int ImageIndex46 = 17;
        public const int ImageIndex47 = 18;
        public const int ImageIndex48 = 19;
        public const int ImageIndex49 = 20;
        public const int ImageIndex50 = 21;
        public const int ImageIndex51 = 22;
        public const int ImageIndex52 = 23;

        // Progress File state
        public delegate void RefreshCallback();
        /// <summary>
        /// RequestRefresh posts this delegate with BeginInvoke, so it runs on the form's thread
        /// after items have been queued in pendingItems.
        /// </summary>
        private SyncProgressForm.RefreshCallback refreshHandler;

        /// <summary>
        /// SetCancelCallback stores a delegate of this type, and f_Cancel_Click calls it whenever
        /// the dialog is not yet in close-only mode.
        /// </summary>
        public delegate void CancelCallback();

        /// <summary>
        /// OnStateChanged matches this signature, and PostStateChange posts stateHandler with the
        /// two flags in this order.
        /// </summary>
        public delegate void StateCallback(bool confirmation, bool showErrors);

        private SyncProgressForm.StateCallback stateHandler;

        /// <summary>
        /// Passed into each TransferFileItem when a row is built. SetTransferUnit ignores
        /// UnDefined, so the previously set unit stays in place.
        /// </summary>
        public enum TransferUnit
        {
            Number = 0,
            FileSizeInKo = 1,
            UnDefined = 99
        }

        private SyncProgressForm.TransferUnit transferUnit;

        /// <summary>
        /// Compared against the StateCode constants to pick the layout and decide which parts of
        /// the progress, file and completion handling run.
        /// </summary>
        private int guiState;

        /// <summary>
        /// SetTarget casts a plain int into this enum without a range check, so values that match
        /// no member reach GetInitialState and keep the generic base image 1.
        /// </summary>
        public enum TargetMemory
        {
            Unknown = 0,
            Sim = 1,
            Phone = 2,
            PcCard = 3,
            Peripheral = 4,
            Usb = 5,
            UsbModem = 6,
            PimWab = 7,
            PimOutlook = 8,
            PimNotes = 9,
            PimVista = 10,
            Counter = 100
        }
        private SyncProgressForm.TargetMemory targetMemory;

        /// <summary>
        /// Set to 2 when a file is added while user action is required on the phone. Each
        /// ReportProgress call with a positive value decrements it, and the call that finds it at 1
        /// posts the normal state instead. Example: 2, then the first positive report makes it 1,
        /// then the second ends the confirmation animation. A non-confirmation PostStateChange on a
        /// visible form resets it to 0.
        /// </summary>
        private int animationCountdown;
        private bool detailsShown;
        /// <summary>
        /// When true, ReportProgress returns at once without touching the rows, the label or the
        /// bar.
        /// </summary>
        private bool progressIgnored;
        /// <summary>
        /// Row of listViewFiles currently being transferred. A value of -1 stops the item bar from
        /// being repositioned. ReportProgress and CompleteFile act only when it is between 0 and
        /// Items.Count - 1.
        /// </summary>
        private int currentItemIndex;

        /// <summary>
        /// True from the first ReportProgress call on the current row until CompleteFile. While it
        /// is set, Cancel marks the run aborted, and scrolling or mouse events reposition the item
        /// bar.
        /// </summary>
        private bool transfert=false;
        private bool userActionRequired=false;
        private bool aborted=false;
        /// <summary>
        /// Set by CompleteTransfer; afterwards the cancel button only closes the form and no longer
        /// calls the cancel callback.
        /// </summary>
        private bool closeOnly=false;

        private readonly string logPrefix="StateDlg";

        /// <summary>
        /// While this dialog is visible and loses focus, the phone form's topmost behaviour is
        /// suspended; it is restored when the dialog closes.
        /// </summary>
        private PhoneForm phoneForm;

        /// <summary>
        /// A queued instruction for the refresh handler. AddFileFiltered queues a new row with Item
        /// set and ItemIndex -1. ReportProgress queues Updating records with bar range or value.
        /// CompleteFile queues Completed records that carry Operation and the error id and text.
        /// </summary>
        public struct ProgressItem
        {
            public App.Access.TransferFileItem Item;
            public int ItemIndex;
            public bool Updating;
            public bool Completed;
            public int Minimum;
            public int Maximum;
            public int Value;
            public int Operation;
            public int ErrorId;
            public string ErrorText;
        }

        /// <summary>
        /// True only while PlaceItemProgressBar moves and resizes the item bar.
        /// </summary>
        private bool updatingBar;
        private bool completed;
        /// <summary>
        /// When true, clicks on the cancel button are dropped before anything else runs;
        /// SetIgnoreFlag sets it.
        /// </summary>
        private bool ignoreCancel;
        protected CancelCallback cancelCallback;

        protected int progressStep; // current step in the progression
        protected int maxProgressStep; // maximum progression Step in the progress bar
        protected int stepCounter; // Current progess status at each step if current action doesn't know STEP Count

        /// <summary>
        /// Filled from worker threads and read by the refresh handler; every add in this class
        /// happens inside lock(pendingItems).
        /// </summary>
        protected ArrayList pendingItems;
        private System.Windows.Forms.ImageList imageListActions;
        private System.Windows.Forms.ColumnHeader ColFile;
        private System.Windows.Forms.ColumnHeader ColAction;
        private System.Windows.Forms.ColumnHeader ColSize;
        private System.Windows.Forms.ColumnHeader ColFrom;
        private System.Windows.Forms.ColumnHeader ColTo;
        private System.Windows.Forms.ColumnHeader ColFolder;
        private System.Windows.Forms.ColumnHeader ColModified;
        private System.Windows.Forms.ColumnHeader ColCreated;
        private System.Windows.Forms.ColumnHeader ColStatus;
        private System.Windows.Forms.ColumnHeader ColLoc;
        private System.Windows.Forms.ColumnHeader ColComments;
        private System.Windows.Forms.ImageList imageListStatus;
        private System.Windows.Forms.ProgressBar pb_progress;
        private System.Windows.Forms.ProgressBar pb_progressFilter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button cancelBt;
        private System.Windows.Forms.TabPage resultPage;
        private System.Windows.Forms.TabPage progressPage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Timer timer;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox rejectBox;
        /// <summary>
        /// Its tick handler repeatedly calls the kernel32 SetThreadExecutionState function.
        /// </summary>
        private System.Windows.Forms.Timer f_deselect_Timer;

        /// <summary>
        /// Returns the initial image index of a progress file item
        /// for the given operation and memory target type.
        /// </summary>
        /// <param name="operation">Operation type id</param>
        /// <param name="targetMemory">Memory target type</param>
        
        private int GetInitialState( int operation, TargetMemory targetMemory) 
        {
            // With a known target, the base image comes from the memory type, then operations 1, 4
            // and 5 move to the next image and operation 3 forces image 3. Example: Phone with
            // operation 1 gives 11 + 1 = 12, and Sim with operation 3 gives 3. A target that
            // matches no case keeps 1, so operation 1 gives 2.
            int state = 0;

            if ( targetMemory != TargetMemory.Unknown )
            {
                state = 1;

                switch( targetMemory )
                {
                    case TargetMemory.PcCard:
                        state = PcCardIconIndex;
                        break;
                    case TargetMemory.Peripheral:
                        state = 15;
                        break;
                    case TargetMemory.Phone:
                        state = 11;
                        break;
                    case TargetMemory.Sim:
                        state = 9;
                        break;
                    case TargetMemory.Usb:
                        state = 17;
                        break;
                    case TargetMemory.UsbModem:
                        state = 19;
                        break;
                    case TargetMemory.PimWab:
                        state = 21;
                        break;
                    case TargetMemory.PimOutlook:
                        state = 23;
                        break;
                    case TargetMemory.PimNotes:
                        state = PimNotesIconIndex;
                        break;
                    case TargetMemory.PimVista:
                        state = PimVistaIconIndex;
                        break;
                }
                switch( operation )
                {
                    case 1:
                    case 4:
                    case 5:
                        state++;
                        break;
                    case 3:
                        state = 3;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With no target, only the operation matters: 2 gives 1, 1, 4 and 5 give 2, 3
                // gives 3, and anything else gives 0.
                switch( operation )
                {
                    case 2:
                        state = 1;
                        break;
                    case 1:
                    case 4:
                    case 5:
                        state = 2;
                        break;
                    case 3:
                        state = 3;
                        break;
                    default:
                        break;
                }
            }

            return( state );
        }

        /// <summary>
        /// Draws bmDev and then bmToMerge at the origin of a new 16x16 transparent bitmap, so the
        /// second image paints over the first and anything larger than 16x16 is clipped.
        /// MakeTransparent changes the caller's bmDev in place.
        /// </summary>
        private Bitmap Merge( Bitmap bmDev, Bitmap bmToMerge )
        {
            Bitmap bmDest = new Bitmap(16, 16);

            bmDev.MakeTransparent();
            Graphics gfx = Graphics.FromImage( bmDest );

            if ( gfx != null )
            {
                bmDest.MakeTransparent();
                gfx.DrawImage( bmDev, new Point(0,0) );
                gfx.DrawImage( bmToMerge, new Point(0,0) );
                gfx.Dispose();
            }

            return( bmDest );
        }

        private void f_deselect_Timer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception from the native call is swallowed so that a failed call does not
                // stop the timer's ticks.
                ExecutionStateNative.SetThreadExecutionState( 1 );
            }
            catch {}
        }

       	/// <summary>
       	/// Toggles label3 on each click, and detailsShown records which way the last click went.
       	/// </summary>
       	private void f_detailView_Click(object sender, System.EventArgs e)
		{
			if ( detailsShown )
			{
				detailsShown = false;
                label3.Hide();
				return;
            }
        
			detailsShown = true;
            label3.Show();
		}

        /// <summary>
        /// The timer is stopped and disposed on both the disposing and the finalizer path, before
        /// the designer components are released.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( timer != null )
            {
                timer.Enabled = false;
                timer.Dispose();
            }

            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Shows either the confirmation state (animation running) or the normal state,
        /// or switches to the error page when errors have to be shown.
        /// </summary>
        /// <param name="confirmation">True when a user action is awaited</param>
        /// <param name="showErrors">True to display the error page</param>

        private void OnStateChanged(bool confirmation, bool showErrors)
        {
            // Runs on the form's thread through stateHandler. With confirmation, the animation
            // timer starts and label3 replaces label2; otherwise the timer stops and label2
            // returns. showErrors overrides both cases and only selects the second tab, leaving
            // the timer as it is.
            if ( !showErrors )
            {
                if ( confirmation )
                {
                    timer.Enabled = true;
                    label2.Hide();
                    label3.Show();
                }
                else
                {
                    timer.Enabled = false;
                    label3.Hide();
                    label2.Show();
                }
                return;
            }
            else
            {
                tabControl1.SelectedIndex = 1;
                return;
            }
        }

        private void StateDlg_Load(object sender, System.EventArgs e)
        {
            // Localization runs first, and then the skin colours are applied to the headers of
            // both list views.
            ControlLocalizer.Localize( Localizer2.Localizer, this );

            listViewFiles.HeaderBackColorBegin = Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
            listViewFiles.HeaderBackColorEnd = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
            listViewFiles.HeaderSelectBackColorBegin = Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
            listViewFiles.HeaderSelectBackColorEnd = Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
            listViewFiles.SetHeaderImageList( (ImageList)null );
            listViewFiles.SelectAllItems();

            listView_Errors.HeaderBackColorBegin = Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
            listView_Errors.HeaderBackColorEnd = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
            listView_Errors.HeaderSelectBackColorBegin = Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
            listView_Errors.HeaderSelectBackColorEnd = Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
            listView_Errors.SetHeaderImageList( (ImageList)null );
            listView_Errors.SelectAllItems();

            // Compact mode: the tabs are hidden and the height shrinks by the list's height plus
            // the distance from the list's top to the bar's bottom. The width is fixed at 386.
            if ( guiState == StateCode0 )
            {
                tabControl1.Visible = false;
                this.Height -= listViewFiles.Height + ( pb_progress.Bottom - listViewFiles.Top ) ;
                this.Width = 386; 
            }         
	    }

        private void f_stateDlg_Closed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if ( phoneForm != null )
            {
                // Gives the phone form back its topmost handling once this dialog has closed.
                phoneForm.UpdateTopMost();
            }
        }

        private void StateDlg_LostFocus(object sender, System.EventArgs e)
        {
            // Acts only while this dialog is visible and the phone form is not currently topmost.
            if ( this.Visible && ( phoneForm != null ) && !phoneForm.TopMost )
            {
                phoneForm.SuspendTopMost();
            }
        }

        private void f_Cancel_Click(object sender, System.EventArgs e)
        {
            // ignoreCancel is checked before the button is disabled, so an ignored click leaves
            // the button usable.
            if ( ignoreCancel )
            {
                return;
            }

            // Disabling the button first keeps a second click from reaching the callback again.
            // CompleteTransfer enables it again for close-only mode.
            cancelBt.Enabled   = false;

            AppGlobals.Logger.C(logPrefix + " f_Cancel_Click()" );

            // Posting the normal state stops the confirmation animation and resets
            // animationCountdown.
            this.PostStateChange( false, false /*No error Msg*/);

            // Check if the cancel button push is indicating that the application will close 
            if ( closeOnly )
            {
               
                Close();
                return;
            }
            else
            {
                // During a transfer, aborted is set so that CompleteTransfer closes after its
                // pause even when errors were listed. The item bar is hidden, and then the
                // callback runs. Both paths require SetCancelCallback to have been called first.
                if ( this.Transfert )
                {
                    AppGlobals.Logger.C(logPrefix + " f_Cancel_Click()-> Transfer aborting...");
                    aborted = true;
                    label2.Text = Translate( "MG_SYNCHRONIZATION_ABORTED" );
                    pb_progressFilter.Visible = false;
                    cancelCallback();
                    return;

                }
                cancelCallback();
            }
        }

        /// <summary>
        /// Common exit method point when Check file dialogue is displayed
        /// </summary>
    
        private void RequestRefresh()
        {
            // examine the list of progress file to update
            BeginInvoke( refreshHandler, null );
        }

        /// <summary>
        /// Set by ReportProgress on the first report for a row and cleared by CompleteFile. The
        /// cancel handler and the item bar placement read it.
        /// </summary>
        public bool Transfert
        {
            get
            {
                return( transfert );
            }
            set
            {  
				transfert = value;

            }
        }

        /// <summary>
        /// When true, every file that AddFileFiltered accepts posts the confirmation state and arms
        /// animationCountdown at 2.
        /// </summary>
        public bool UserActionRequiredOnPhone
        {
            get
            {
                return userActionRequired;
            }
            set
            {
                userActionRequired = value;
               

            }
        }


        /// <summary>
        /// Does nothing while the form is hidden. BeginInvoke makes it callable from any thread
        /// without waiting. Only a non-confirmation request resets animationCountdown, and it does
        /// so right after posting.
        /// </summary>
        private void PostStateChange( bool showConfirmation, bool showErrors ) 
        {
            if ( this.Visible )
            {
                BeginInvoke(stateHandler, new object [] { showConfirmation, showErrors });

                if (!showConfirmation)
                    animationCountdown = 0;

            }
        }

        private void ListView_ControlUpdated(object sender, ScrollEventArgs e)
        {
            // A scroll moves the current row, so the item bar is placed again while a transfer
            // runs.
            if ( currentItemIndex != -1 && this.Transfert )
            {
                PlaceItemProgressBar( currentItemIndex);
            }
        }

        private void PlaceItemProgressBar( int currentItem)
        {
            // Gets the rectangle of sub-item column 2 of the row. The bar is shown only when that
            // rectangle lies entirely inside the list's client area.
            Rectangle bounds = Metrics.GetSubItemRect(listViewFiles.Handle, currentItem, 2);

            if ( listViewFiles.ClientRectangle.Contains(bounds) )
            {
                updatingBar = true;
                if (!pb_progressFilter.Visible)
                {
                    pb_progressFilter.Visible = true;
                }

                // Modify progress bar location to match with bounds of item.
                int X = bounds.Left + imageListActions.ImageSize.Width;
                // The bar starts after an action icon's width and is centred vertically. Example:
                // top 40, bottom 56 and bar height 8 give Y = 40 + 8 - 4 = 44.
                int Y = bounds.Top +(bounds.Bottom-bounds.Top)/2 - pb_progressFilter.Height/2;
                pb_progressFilter.Location = new System.Drawing.Point(X, Y);
                // The width leaves room for the icon plus 2 pixels.
                pb_progressFilter.Width = bounds.Width - (imageListActions.ImageSize.Width + 2);
                updatingBar= false;
              
            }
            else
            {
                 // A row that is partly or fully scrolled out of view hides the bar instead of
                 // drawing it over other controls.
                 pb_progressFilter.Visible = false;
            }
        }

        private void ListView_OnMouseEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Mouse events on the list trigger the same placement as scrolling.
            if ( currentItemIndex != -1 && this.Transfert )
            {
                PlaceItemProgressBar( currentItemIndex);
            }
        }

        /// <summary>
        /// Set the action to do when user cancels the synchronisation
        /// </summary>
        /// <param name="iCancelDlgt"></param>

        public void SetCancelCallback(CancelCallback iCancelDlgt) 
        {
             // f_Cancel_Click calls this delegate without a null check.
             this.cancelCallback = iCancelDlgt;
        }

        public void CompleteTransfer()
        {
            // The phone form's workers call this and ReportProgress from their own threads: the
            // window changes on its own thread, as Windows does for them.
            if ( InvokeRequired )
            {
                // Invoke waits until the form's thread has run the completion.
                Invoke( new RefreshCallback( CompleteTransfer ) );
                return;
            }
            completed = true;

            // In clipBoard mode, the dialog has to be closed
            if (guiState == SyncProgressForm.StateCode0 )
            {
                // In StateCode0 the dialog closes straight away and none of the close-button or
                // error handling below runs.
                Close();
                return;
            }

            // From here on, the cancel button acts as a Close button, because closeOnly makes
            // f_Cancel_Click call Close.
            cancelBt.Text    = Translate( "LB_CLOSE" );
            cancelBt.Enabled = true;
            closeOnly = true;
            label2.Text = Translate( "MG_SYNCHRONIZATION_COMPLETED" );
            pb_progress.Visible = false;

            // With no errors, or after an abort, the form pauses two seconds on its own thread and
            // then closes if the button is enabled, which it was just set to be.
            if ( listView_Errors.Items.Count == 0 || aborted )
                 
            {
                // Wait to be sure that user stop movment on his phone  
                Thread.Sleep(2000);
                if ( cancelBt.Enabled)
                     Close();          // if user does not click anything
               
            }

            // When errors were listed, the button stays visible and the error tab is selected
            // through the posted state change.
            if ( listView_Errors.Items.Count > 0 )
            {
                cancelBt.Visible = true;
                // Show the error page
                PostStateChange(false, true);
            }
        }

        public void ReportProgress( string action, string iName, int iVal, int iMax )
        {
            if ( InvokeRequired )
            {
                // Invoke waits, so the worker resumes only after the form's thread has handled
                // this report.
                Invoke( (MethodInvoker) delegate { ReportProgress( action, iName, iVal, iMax ); } );
                return;
            }
            if ( progressIgnored )
            {
                return; 
            }

            // Only positive values count down the confirmation animation, and the report that
            // finds the counter at 1 ends it.
            if ( iVal > 0 )
            {
                if ( animationCountdown == 1 )
                {
                    PostStateChange(false, false /*no error Msg*/);
                }
                else 
                {
                    animationCountdown--;
                }
            }	       

            // The first report for a row sets Transfert and queues a range of 0 to iMax with value
            // 0, so that first iVal is not shown on the row. Later reports queue only the value.
            // Here RequestRefresh is posted while the lock is still held.
            if ( guiState != SyncProgressForm.StateCode0 && listViewFiles.Items.Count > 0 && currentItemIndex >= 0 && currentItemIndex < listViewFiles.Items.Count)
            {
                SyncProgressForm.ProgressItem d = new SyncProgressForm.ProgressItem();
                d.ItemIndex = currentItemIndex;
                d.Updating = true;
                if (!this.Transfert)
                {
                    this.Transfert = true;
                    d.Minimum = 0;
                    d.Maximum = iMax;
                    d.Value = 0;
                }
                else
                {
                    d.Value = iVal;
                }

                lock(pendingItems) 
                {
                    pendingItems.Add(d);
                    RequestRefresh();
                }               
            }

            // Sets action Name
            if ( action != null )
            {
                label2.Text = action;
            }

            // The main bar is left alone in StateCode4 and StateCode5.
            if ( guiState != SyncProgressForm.StateCode4 && guiState != SyncProgressForm.StateCode5 )
            {
                // Compute progression for this operation
                if ( iMax == -1 ) 
                {
                    if ( iVal < 990 ) 
                    {
						iVal = stepCounter += 10;
                    }
                }
                else 
                {
                    // iVal is clamped to iMax and scaled to 0 to 1000 per step. Example: 250 of
                    // 500 gives 500. For iVal above 2,147,483, iVal * 1000 exceeds the int range
                    // and wraps in the default unchecked context. iMax 0 leaves iVal unscaled.
                    if ( iVal > iMax ) 
                    {
                        iVal = iMax;
                    }

                    if ( iMax > 0 ) 
                    {
                        iVal = iVal * 1000 / iMax;
                    }	

                    stepCounter = 0;
                }

                // Each step owns 1000 units. Example: maxProgressStep 3, progressStep 1 and iVal
                // 500 give Maximum 3000 and Value 1500. Totals outside the range are clamped to
                // Minimum or Maximum.
                pb_progress.Maximum = 1000 * maxProgressStep;

                if (pb_progress.Minimum > progressStep*1000 + iVal) 
                {
                    pb_progress.Value = pb_progress.Minimum;
                }
                else if ( pb_progress.Maximum >= progressStep*1000 + iVal) 
                {
                    pb_progress.Value = progressStep * 1000 + iVal;
                }
                else
                {
                    pb_progress.Value = pb_progress.Maximum;
                }
            }
        }

        /// <summary>
        /// Sets the maximum of the progress bar
        /// </summary>
        /// <param name="iMax">Maximum progression Step in the progress bar </param>

        public void SetMaximum( int iMax) 
        {
            // A value of -1 leaves the maximum unchanged. The next ReportProgress outside
            // StateCode4 and StateCode5 sets Maximum to 1000 * MaxProgressStep again.
            if ( iMax != -1 )
            {
                pb_progress.Maximum = iMax;
            }
        }

        /// <summary>
        /// Sets the current value of the progress bar and the action text
        /// </summary>
        /// <param name="iVal"></param>
        /// <param name="action"></param>

        public void SetProgressAndText(int iVal, string action)
        {
            // A value of -1 changes only the text. Other values are assigned unclamped, and a
            // ProgressBar throws ArgumentOutOfRangeException for values outside Minimum to
            // Maximum.
            if(iVal != -1)
                pb_progress.Value = iVal;

            label2.Text = action;
        }

        /// <summary>
        /// Read by ReportProgress to size the main bar at 1000 units per step.
        /// </summary>
        public int MaxProgressStep
        {
            get
            {
                return( maxProgressStep );
            }
            set
            {
                maxProgressStep = value;
            }
        }

        public int ProgressStep
        {
            set
            {      
                // Each step shifts the bar's base by 1000 on the next report, and entering a step
                // while the animation is armed ends the confirmation animation.
                progressStep=value;

                if (animationCountdown > 0)
                {
                    PostStateChange(false, false /*no error Msg*/);
                }
            }

            get
            {
                return( progressStep );
            }
        }

        public void SetTarget( int target )
        {
            // No range check is made, so any int is accepted and GetInitialState handles unmatched
            // values.
            targetMemory = (TargetMemory)target;
        }

        public void SetTransferUnit( SyncProgressForm.TransferUnit unit )
        {
            // UnDefined is ignored so that the unit already in use stays.
            if ( unit != SyncProgressForm.TransferUnit.UnDefined )
            {
                transferUnit = unit;
            }
        }
        
        public void AddFile( string fileName, int fileSize, int imageIndex )
        {
            // Adds with filtering on, so characters outside the allowed set become spaces.
            AddFileFiltered( fileName, fileSize, imageIndex, true );
        }
        
        public void AddFileFiltered( string fileName, int fileSize, int imageIndex, bool filter )
        {
            bool add = true;

            // Nothing is added in StateCode0 or for an empty name. Sizes below 1 are also rejected
            // unless the state is StateCode6 or StateCode7.
            if ( guiState != SyncProgressForm.StateCode0 && fileName.Length > 0 )
            {
                if ( guiState != SyncProgressForm.StateCode6 && guiState != SyncProgressForm.StateCode7  && fileSize < 1 ) 
                {   
                    add = false;
                }
            }
            else
                add = false;

            if ( add ) 
            {
                global::k.TransferFile pf = new global::k.TransferFile();
				int lLength = fileName.Length;

				string strProgressFileName = null;

				// With filtering on, every character that is not a letter, digit, whitespace or
				// one of the listed characters becomes a space; with it off, only control
				// characters below 32 are replaced. Example: "a:b" with filtering becomes "a b".
				// The name length is kept.
				for(int c = 0; c < lLength; c++)
				{
					char ch = fileName[c];

					if (filter)
					{
                        if (!(char.IsLetterOrDigit(fileName,c) ||
                               (char.IsWhiteSpace(fileName, c))  || 
								(ch == '-')  ||             
                               (ch == '_')  || 
								(ch == '.')  || 
								(ch == '\x20AC') || 
								(ch == '/'))) 
									ch = ' ';	   						
					}
					else if (ch < 32)
					{
						ch = ' ';
                    }
                                   	
					strProgressFileName += ch;				
				}
                
				pf.FileName = strProgressFileName;

                pf.FileSize = fileSize;

				SyncProgressForm.ProgressItem d = new SyncProgressForm.ProgressItem();

				d.Item = new App.Access.TransferFileItem( pf, this.transferUnit);
                d.Item.ImageIndex = imageIndex;
                // ItemIndex -1 together with a set Item marks the record as a new row for the
                // refresh handler.
                d.ItemIndex = -1; // item to update
                d.Updating = false;// change validate item
                d.Completed = false;

                lock ( pendingItems )       
                {    
                    pendingItems.Add( d );
                }

                // Posted after the lock is released, unlike in ReportProgress.
                RequestRefresh();

                // Adding a file while the phone waits for the user starts the confirmation
                // animation, which ends on the second positive progress report.
                if (UserActionRequiredOnPhone)
                {
                    this.PostStateChange( true  /*ask challenge*/, false /*No error Msg*/);  
                    animationCountdown = 2; 
                }                
            }
        }    
        
        public void CompleteFile( int operation, AppError error)
        {
            AppGlobals.Logger.InfoFormat( "{0} >>> End of Transfert  ProgressFile.State({1}),  Cu.Task={2}\n",
                                 new object[] { logPrefix, operation, currentItemIndex } );

			// Acts only while the current row is valid. Clearing Transfert makes the next
			// ReportProgress start a fresh 0-to-iMax range for the following row.
			if ( guiState != SyncProgressForm.StateCode0 && listViewFiles.Items.Count > 0 && currentItemIndex >= 0 && currentItemIndex < listViewFiles.Items.Count )
            {
                this.Transfert = false;
            
                // Hide operation in progress image
                this.PostStateChange( false, false /*No error Msg*/ );

                // Completion records carry an empty TransferFile, so the row's file name and size
                // come from the record queued when the row was added.
                global::k.TransferFile pf = new global::k.TransferFile();

				SyncProgressForm.ProgressItem dProg = new SyncProgressForm.ProgressItem();
                dProg.Item = new App.Access.TransferFileItem( pf, this.transferUnit );

				dProg.Operation = operation;

				if ( error == null ) 
                { 
                    dProg.ErrorId = 0; // No error   
                }
                else
                {
                    dProg.ErrorId = error.ProgressFileId;

                    // AdditionalMsg wins when it is non-empty. Newlines are stripped so that the
                    // text fits on one row.
                    if ( error.AdditionalMsg.Length == 0 )
                    {
                        dProg.ErrorText = error.Msg.Replace( "\n", "");
                    }
                    else
                    {
                        dProg.ErrorText = error.AdditionalMsg.Replace( "\n", "");
                    }
                    
                    // Only the translated long-timeout message gets the phone's name in place of
                    // its {name} placeholder, and only when that name is known.
                    if ( dProg.ErrorText == Translate( "ER_LONG_TIMEOUT" ) && phoneForm != null && phoneForm.ThePhone != null && phoneForm.ThePhone.Name != null )
                    {
                        dProg.ErrorText = dProg.ErrorText.Replace( "{name}", phoneForm.ThePhone.Name );
                    }

                    AppGlobals.Logger.InfoFormat( "{0} ProgressFile.State() Error {1}={2}", new object[] { logPrefix, error.Id, error.Msg } );
                }

                // Completed true with Updating false tells the refresh handler to finish the row
                // and apply the operation and error.
                dProg.ItemIndex = currentItemIndex;
				dProg.Completed = true;
				dProg.Updating = false;

                lock( pendingItems )
                {
                    pendingItems.Add( dProg );
                }

                RequestRefresh();
			
			}
        }	
		
        public void SetAbortVisible( bool bActivate )
        {
            // Shows or hides the cancel button without changing whether it is enabled.
            this.cancelBt.Visible = bActivate;
        }

        /// <summary>
        /// Sets whether clicks on the cancel button are ignored
        /// </summary>
        /// <param name="ignore"></param>

        public void SetIgnoreFlag( bool ignore )
        {
            ignoreCancel = ignore;
        }
      
        /// <summary>
        /// An empty or null strError maps the error code to a translated message, and unknown codes
        /// get the generic synchronisation error. Example: 13 gives MG_IMPORT_CONTACT_ERROR.
        /// Non-empty text is used as given. Each row gets image 6 of the error list.
        /// </summary>
        private void AddErrorEntry( string fileName, int Error, string strError ) 
        {
            string msg = "";
            ColumnTypes.FailedFile errorEntry = new ColumnTypes.FailedFile();

            errorEntry.FileName = fileName;
        
            if ( strError == null || strError.Length == 0)
            {
                switch ( Error )
                {
                    case 20: // Transfer aborted
                        msg = Translate("MG_IMPORT_ABORTED");
                        break;
                    case 10: // Deleting from SIM
                        msg = Translate("MG_DELETE_SIM_CONTACT_ERROR");
                        break;
                    case 11: // Importing into SIM
                        msg = Translate("MG_IMPORT_SIM_CONTACT_ERROR");
                        break;
                    case 12: // Deleting from P Book
                        msg = Translate("MG_DELETE_CONTACT_ERROR");
                        break;
                    case 13: // Importing into P Book
                        msg = Translate("MG_IMPORT_CONTACT_ERROR");
                        break;
                    case 14: // Deleting Event
                        msg = Translate("MG_DELETE_EVENT_ERROR");
                        break;
                    case 15: // Importing Event
                        msg = Translate("MG_IMPORT_EVENT_ERROR");
                        break;
                    case 16: // Deleting Task
                        msg = Translate("MG_DELETE_TODO_ERROR");
                        break;
                    case 17: // Importing Task
                        msg = Translate("MG_IMPORT_TODO_ERROR");
                        break;
                    case 18: // Deleting SMS
                        msg = Translate("MG_DELETE_MESSAGE_ERROR");
                        break;
                    case 19: // Importing SMS
                        msg = Translate("MG_IMPORT_MESSAGE_ERROR");
                        break;
                    case 21: // Deleting File
                        msg = Translate("MG_DELETE_FILE_ERROR");
                        break;
                    case 22: // Importing File
                        msg = Translate("MG_IMPORT_FILE_ERROR");
                        break;
                    case 23: 
                        msg = Translate("ER_MM_IMP_FileStateNotSupported");
                        break;
                    default:
                        msg = Translate("MG_SYNCHRONIZATION_ERROR");
                        break;
                }
            }
            else
            {
                msg = strError;
            }

            errorEntry.Comment = msg;

            ListViewItem itemError = new global::k.ErrorRow(errorEntry);
            itemError.ImageIndex = 6;
            listView_Errors.Items.Add(itemError);
        }

        // Work around used to Modify style of any list view
        private void SetExtendedStyle(ListView listview, int newStyle ) 
        {
        	// Get the style from the given ListView (LVM_GETEXTENDEDLISTVIEWSTYLE)
        	int style = Metrics.SendMessage( listview.Handle, 0x1037, 0, 0);
        
        	// Mask in the new style using a logical OR
        	style = style | newStyle;
        
        	// Write the changes back to the object (LVM_SETEXTENDEDLISTVIEWSTYLE)
        	Metrics.SendMessage( listview.Handle, 0x1036, 0 , style);
        }

        /// <summary>
        /// Return the state of check file box
        /// </summary>

        public bool RemoveNotSentMessages 
        {
            get
            {
                // Reads the check box directly, so the value reflects its state at the moment of
                // the call.
                return rejectBox.Checked;
            }
        }

        public static string Translate( string iId)
        {
            // A static entry point that other code can use without an instance; every lookup goes
            // through the shared localizer.
            return( Localizer2.Localizer.Translate( iId));
        }

        /// <summary>
        /// Holds the native import that the keep-alive timer calls.
        /// </summary>
        private abstract class ExecutionStateNative
        {
            /// <summary>
            /// SetThreadExecutionState is exported by kernel32 and takes the flags as a plain int
            /// here.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "SetThreadExecutionState")]
            public static extern int SetThreadExecutionState(int esFlags);
        }
    }
}
