/*
 * Runs a contact merge on a pool thread and lets the user review and edit its result before it is
 * applied. The merger's FullMerge callback hands over the contacts and then blocks, polling every
 * 100 ms, until the user proceeds or the form closes; the contacts the user marked deleted go back
 * through its out parameter. When MergeDuplicates returns, the outcome is posted to the UI thread
 * through the SynchronizationContext captured in the constructor. The contacts and deletedContacts
 * arrays are volatile because both the callback thread and the UI thread use them.
 */
using System;
using System.Threading;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Drawing;
using global::System.Windows.Forms;
using global::JaldeVel;

namespace App.Gallery
{
    public partial class RemoveDuplicatesForm : Form
    {
        /// <summary>
        /// Starting value put into closeCountdown whenever the close timer is started.
        /// </summary>
        private const int CloseDelay = 250;
        
		global::ChangeTracking.ContactMerger merger;
        bool formClosed;
        bool proceed;
        /// <summary>
        /// Set by the merge callback and passed to the contact editor as the list it works against.
        /// </summary>
        volatile global::Configuration.Contact[] contacts;
        global::Configuration.Contact currentContact;
        /// <summary>
        /// Written by the UI when the user proceeds and read by the waiting merge callback; null
        /// when no row is marked deleted.
        /// </summary>
        volatile global::Configuration.Contact[] deletedContacts;
        bool containsMerged;
        global::k.Capabilities contactCaps;
        ContactViewer contactViewer;
        int closeCountdown;
        bool workDone;
        /// <summary>
        /// Indices captured by SaveListView and reapplied by RestoreListView.
        /// </summary>
        int[] savedSelection;
        SynchronizationContext uiContext;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnProceed;
        private System.Windows.Forms.Timer timerClose;
        private System.Windows.Forms.ImageList imageListStates;
        private System.Windows.Forms.ColumnHeader columnState;
        private System.Windows.Forms.ColumnHeader columnField1;
        private System.Windows.Forms.ColumnHeader columnField2;
        private System.Windows.Forms.ColumnHeader columnField3;
        private System.Windows.Forms.ColumnHeader columnField4;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Button btnUndeleteAll;
        private System.Windows.Forms.Panel panelViewer;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label labelContactState;
        private System.Windows.Forms.Button btnRestore;
                
        /// <summary>
        /// The merge handler is subscribed and the UI context captured before the worker is queued,
        /// because the worker relies on both.
        /// </summary>
        public RemoveDuplicatesForm(global::ChangeTracking.ContactMerger iMerger, global::k.Capabilities caps)
		{
            InitializeComponent();

			//Définition des couleurs de la toolstrip.
            this.listViewContacts.HeaderBackColorBegin = global::App.Logging.Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
            this.listViewContacts.HeaderBackColorEnd = global::App.Logging.Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
            this.listViewContacts.HeaderSelectBackColorBegin = global::App.Logging.Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
            this.listViewContacts.HeaderSelectBackColorEnd = global::App.Logging.Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
            global::App.Localization.ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this);

            contactCaps = caps;
            merger = iMerger;
            btnCancel.Click += new EventHandler(this.HandleBtnCancelClick);
            Closed += new EventHandler(this.HandleFormClosed);


            contactViewer = new ContactViewer(null);
            contactViewer.AutoScroll = true;
            contactViewer.BackColor = Color.White;
            this.panelViewer.Controls.Add(this.contactViewer);

            // apply skin:
            global::App.Logging.Localizer2.CurSkin.ApplyTheme(this, global::App.Core.NetworkInfo.UsesVisualStyles());

            // Copied after ApplyTheme so the viewer takes whatever background the form has after
            // theming, not the white set above.
            contactViewer.BackColor = this.BackColor;
            // Places the viewer 10 pixels below the state label and fills the rest of the panel;
            // e.g. with labelContactState.Bottom at 30 the viewer starts at 40 and is
            // panelViewer.Height minus 40 tall.
            contactViewer.Bounds = new Rectangle(this.listViewContacts.Left, this.labelContactState.Bottom + 10, listViewContacts.Width, panelViewer.Height - (labelContactState.Bottom + 10));
            contactViewer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
                        AnchorStyles.Left | AnchorStyles.Right;

            merger.FullMerge += new global::ChangeTracking.ContactMerger.MergeHandler(this.HandleMergeCallback);
            // Shows the wait cursor, disables Proceed and starts the close timer while the merge
            // runs; the proceed flag it sets is cleared again by the merge callback.
            this.UpdateUIStopAndQuit();

			// Captured here on the UI thread; ThreadRunner posts through it to get back to this
			// thread.
			uiContext = SynchronizationContext.Current;
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.ThreadRunner), null);
        }

        /// <summary>
        /// Runs on the pool thread after the merge finishes. The cursor, label and buttons are
        /// changed on the UI thread, by ShowMergeResult posted to the context captured in the
        /// constructor.
        /// </summary>
        void ThreadRunner(object iUnused)
        {
            // Blocks this pool thread until the merger returns.
            merger.MergeDuplicates();

            workDone = true;
            closeCountdown = -1;

            try
            {
                // If posting fails with InvalidOperationException the result is never shown and
                // the thread simply ends.
                uiContext.Post(new SendOrPostCallback(this.ShowMergeResult), null);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread once the merge has finished; a form already closed shows
        /// nothing.
        /// </summary>
        void ShowMergeResult(object iUnused)
        {
            // The form may already have been closed and disposed while the merge was finishing.
            if (this.IsDisposed)
            {
                return;
            }
            Cursor = Cursors.Default;

            if (merger.Canceled == false)
            {
                int ctCorrespond = merger.ToBeDeleted;
                int ctFinalNeutral = merger.ToBeModified;
                int mergedContactCount = merger.ToBeAdded;
                // Deleted plus added form the count passed as {1}, modified as {0}; e.g. 3 to
                // delete, 0 to modify and 2 to add give 0 and 5 with the plain proceed message.
                int ctFinal = mergedContactCount + ctCorrespond;

                // With nothing to delete, modify or add, the dialog ends with a message and only a
                // Close button.
                if (ctFinal != 0 || ctFinalNeutral != 0)
                {
                    string txt = "\n";

                    if (ctFinalNeutral == 0)
                    {
                        txt += string.Format(Localize("LB_REMOVE_DUPLICATES_ASK_FOR_PROCEED"), ctFinalNeutral, ctFinal);
                    }
                    else
                    {
                        txt += string.Format(Localize("LB_REMOVE_MERGE_DUPLICATES_ASK_FOR_PROCEED"), ctFinalNeutral, ctFinal);
                    }
                    this.labelMessage.Text = txt;

                    this.btnProceed.Text = Localize("LB_PROCEED");
                    this.btnProceed.Enabled = true;
                    // Proceed's Click handler is attached only here, once results exist, so it
                    // cannot fire during the merge.
                    this.btnProceed.Click += new EventHandler(HandleBtnOkClick);
                }
                else
                {
                    this.labelMessage.Text = Localize("LB_REMOVE_DUPLICATES_END");
                    this.btnProceed.Hide();
                    this.btnCancel.Text = Localize("LB_CLOSE");
                }
            }
            else
            {
                this.labelMessage.Text = Localize("LB_REMOVE_DUPLICATES_CANCELED");
                this.btnProceed.Hide();
                this.btnCancel.Text = Localize("LB_CLOSE");
            }
        }

        #region MergeCallback event
        private void HandleMergeCallback(global::ChangeTracking.ContactMerger iMerger, global::Configuration.Contact[] iContacts, bool iContainsMerged, bool iHasConflict, out global::Configuration.Contact[] oDeleted)
        {
            // Stores the merge result for the UI, then holds the thread that raised the event in
            // the loop below.
            contacts = iContacts;
            containsMerged = iContainsMerged;
            // Clears the flag that the constructor's UpdateUIStopAndQuit left set, so the loop
            // waits for a later proceed or close.
            proceed = false;

            // Polls every 100 ms until the UI sets proceed or closing sets formClosed.
            while (formClosed == false && proceed == false)
            {
                System.Threading.Thread.Sleep(100);
            }

            // Null when the user marked nothing deleted.
            oDeleted = deletedContacts;
        }
		#endregion

		#region Methodes Statiques
		public static string Localize(string iId)
		{
			return global::App.Logging.Localizer2.Localizer.Translate(iId);
		}
		#endregion

		#region Event handler
		private void HandleMouseMove(object sender, EventArgs e)
		{
		}

		private void HandleFormClosed(object sender, EventArgs e)
		{
            // Stops the close timer and sets formClosed, which also releases a merge callback
            // still waiting.
            timerClose.Enabled = false;
            this.formClosed = true;
		}

		private void HandleItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			int tmp = listViewContacts.SelectedItems.Count;

            if (tmp > 0)
            {
                int tmpDeleted = 0;
                int tmpNotDeleted = 0;
                bool bEnableDelete = false;
                foreach (ContactListItem contactListViewItem in this.listViewContacts.SelectedItems)
                {
                    if (contactListViewItem.Deleted == true)
                    {
                        tmpDeleted++;
                    }
                    else
                    {
                        tmpNotDeleted++;
                    }
                }
                // Only deleted rows selected enables Restore, only live rows enables Delete; a
                // mixed selection leaves bEnableDelete false, so it also enables Restore.
                if ((tmpDeleted > 0) && (tmpNotDeleted == 0))
                {
                    bEnableDelete = false;
                }
                if ((tmpDeleted == 0) && (tmpNotDeleted > 0))
                {
                    bEnableDelete = true;
                }
                if (tmp == 1)
                {
                    ContactListItem plvItem = (ContactListItem)this.listViewContacts.SelectedItems[0];
                    this.SetEnableDelete(bEnableDelete);
                    // Editing is offered only for a single row that is not deleted.
                    this.btnModify.Enabled = (tmpNotDeleted == 1) ? true : false;
                    // Label precedence is deleted, then modified, then merged; a merged row reads
                    // as merged when New and as regrouped otherwise.
                    if (plvItem.Deleted == true)
                    {
                        this.labelContactState.Text = Localize("LB_REMOVE_DUPLICATES_CONTACT_DELETED");
                    }
                    else if (plvItem.Modified == true)
                    {
                        this.labelContactState.Text = Localize("LB_REMOVE_DUPLICATES_CONTACT_MODIFIED");
                    }
                    else if (plvItem.Merged == true)
                    {
                        if (plvItem.New == true)
                        {
                            this.labelContactState.Text = Localize("LB_REMOVE_DUPLICATES_CONTACT_MERGED");
                        }
                        else
                        {
                            this.labelContactState.Text = Localize("LB_REMOVE_DUPLICATES_CONTACT_REGROUPED");
                        }
                    }
                    else
                    {
                        this.labelContactState.Text = "";
                    }
                }
                else
                {
                    // With several rows selected the state label keeps its previous text.
                    this.SetEnableDelete(bEnableDelete);
                }
            }
            else
            {
                this.labelContactState.Text = "";
                this.btnDelete.Enabled = false;
                this.btnRestore.Enabled = false;
                this.btnModify.Enabled = false;
            }

			// The viewer shows a contact only for a single selection.
			if (tmp == 1)
			{
                this.contactViewer.TrySetContact(this.contactCaps, ((ContactListItem)this.listViewContacts.SelectedItems[0]).Contact);
                this.contactViewer.Visible = true;
			}
			else
                this.contactViewer.Show = false;
		}

		private void HandleItemActivate(object sender, System.EventArgs e)
		{
            // Activating a row opens the editor through the modify handler, which repeats its own
            // selection checks.
            this.HandleBtnModifyClick(this, null);
		}

		private void HandleBtnOkClick(object sender, System.EventArgs e)
		{
            DialogResult = DialogResult.OK;
            // Closing sets formClosed, which releases the waiting merge callback with whatever
            // deletedContacts holds.
            Close();
		}

		private void HandleBtnCancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
            // Cancel is requested before Close, so the merger is already flagged when closing
            // releases the waiting callback.
            merger.Cancel();
			Close();
		}

		/// <summary>
		/// Gathers every row marked deleted into deletedContacts, null when there are none, then
		/// sets proceed through UpdateUIStopAndQuit, which lets the waiting merge callback return
		/// that array.
		/// </summary>
		private void HandleBtnDecleatherClick(object sender, System.EventArgs e)
		{

            this.btnProceed.Click -= new System.EventHandler(this.HandleBtnDecleatherClick);

            // Collect deleted contacts from UI
            List<global::Configuration.Contact> deleted = new List<global::Configuration.Contact>();

            foreach (ContactListItem contact in this.listViewContacts.Items)
            {
                if (contact.Deleted == true)
                    deleted.Add(contact.Contact);
            }

            // Return deleted contacts to caller.
            if (deleted.Count > 0)
                deletedContacts = deleted.ToArray();
            else
                deletedContacts = null;

            // Continue to contact work.
            this.UpdateUIStopAndQuit();
        }

        private void HandleBtnDeleteClick(object sender, System.EventArgs e)
        {
            // SaveListView and RestoreListView bracket the loop: BeginUpdate and the viewer lock
            // are paired with Unlock and EndUpdate, and the selection is reapplied afterwards.
            this.SaveListView();

            // Toggles each selected row; undeleting a row that is both merged and new re-enables
            // Undelete All.
            foreach (ContactListItem contact in this.listViewContacts.SelectedItems)
            {
                if (contact.Deleted == true)
                {
                    contact.Deleted = false;
                    if ((contact.Merged == true) && (contact.New == true))
                    {
                        this.btnUndeleteAll.Enabled = true;
                    }
                }
                else
                {
                    contact.Deleted = true;
                }
            }

            this.RestoreListView();
        }

        private void HandleBtnUndeleteAllClick(object sender, System.EventArgs e)
        {
            // Every merged row is marked deleted and every other row restored; the button stays
            // disabled until the delete handler enables it again.
            this.btnUndeleteAll.Enabled = false;
            this.SaveListView();

            foreach (ContactListItem contact in this.listViewContacts.Items)
            {
                if (contact.Merged == false)
                {
                    contact.Deleted = false;
                }
                else
                {
                    contact.Deleted = true;
                }
            }

            this.RestoreListView();
        }

		private void HandleBtnModifyClick(object sender, System.EventArgs e)
		{
            if (this.listViewContacts.SelectedItems.Count == 1)
            {
                ContactListItem plvItem = (ContactListItem)this.listViewContacts.SelectedItems[0];
                if ((plvItem != null) && (plvItem.Deleted == false))
                {

                    // Index kept so the same row can be reselected after the edit.
                    int indexToRestore = this.listViewContacts.SelectedItems[0].Index;
                    // Opened with a null PhoneForm, the contact array from the merge callback and
                    // an empty index list.
                    using (global::App.Contacts.ContactEditorForm editor = new global::App.Contacts.ContactEditorForm((PhoneForm)null, plvItem.Contact, this.contactCaps, this.contacts, new int[] { }, 0, 0))
                    {
                        if (editor != null)
                        {
                            if (editor.ShowDialog(this) == DialogResult.OK)
                            {
                                plvItem.Modified = true;
                                plvItem.RefreshSubItems();

                                ((ContactListItem)this.listViewContacts.SelectedItems[0]).Contact = plvItem.Contact;

                                // Clearing and reselecting raises the selection handler again, so
                                // the state label reads modified and the viewer shows the edited
                                // contact.
                                this.listViewContacts.SelectedItems.Clear();
                                this.listViewContacts.Items[indexToRestore].Selected = true;
                            }
                        }
                    }

                }
            }
		}
		#endregion

		#region Manage UI
        /// <summary>
        /// Switches from the message view to the review view by showing the viewer panel and edit
        /// buttons and hiding the message; UpdateUIStopWork does the reverse.
        /// </summary>
        private void UpdateUIStartWork()
		{
            panelViewer.Visible = true;
            labelMessage.Visible = false;
            btnDelete.Show();
            btnModify.Show();
            btnUndeleteAll.Show();
            btnRestore.Show();
		}

		private void UpdateUIStopWork()
		{
            panelViewer.Visible = false;
            labelMessage.Visible = true;
            btnDelete.Hide();
            btnModify.Hide();
            btnUndeleteAll.Hide();
            btnRestore.Hide();
		}

		/// <summary>
		/// Must be followed by RestoreListView, which undoes BeginUpdate and the viewer lock; row
		/// indices must not change in between.
		/// </summary>
		private void SaveListView()
		{
			savedSelection = null;

            listViewContacts.BeginUpdate();
            contactViewer.Lock();

			System.Windows.Forms.ListView.SelectedIndexCollection collection = listViewContacts.SelectedIndices;

			savedSelection = new int[collection.Count];

            listViewContacts.SelectedIndices.CopyTo(savedSelection, 0);
		}

		private void RestoreListView()
		{
            // Clearing first means only the saved indices end up selected.
            this.listViewContacts.SelectedItems.Clear();

            this.listViewContacts.Focus();
			if (savedSelection != null)
			{
				foreach (int i in savedSelection)
				{
                    this.listViewContacts.Items[i].Selected = true;
				}
			}

            this.contactViewer.Unlock();
            this.listViewContacts.EndUpdate();
            this.listViewContacts.Focus();
		}

		/// <summary>
		/// Setting proceed releases a merge callback already waiting, and the countdown restarts at
		/// CloseDelay each time this runs.
		/// </summary>
		private void UpdateUIStopAndQuit()
		{
            Cursor = Cursors.WaitCursor;
            btnProceed.Enabled = false;
			proceed = true;
			closeCountdown = CloseDelay;
            timerClose.Enabled = true;
		}

		/// <summary>
		/// Delete and Restore are kept opposite: exactly one of them is enabled.
		/// </summary>
		private void SetEnableDelete(bool benable)
		{
			if (benable == true)
			{
				this.btnDelete.Enabled = true;
                this.btnRestore.Enabled = false;
			}
            else
			{
                this.btnDelete.Enabled = false;
                this.btnRestore.Enabled = true;
			}
		}
        #endregion

		#region Methodes publiques
		public bool HasMergeChanges()
		{
            // True when the merger reports any pending delete, modify or add; e.g. counts 0, 0 and
            // 1 give true, and a null merger gives false.
            return this.merger != null && (this.merger.ToBeDeleted + this.merger.ToBeModified + this.merger.ToBeAdded) > 0;
		}
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
