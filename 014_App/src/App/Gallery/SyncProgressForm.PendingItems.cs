using System;
using System.Collections;
using System.Windows.Forms;

using App.Logging;

namespace App.Gallery
{
    public partial class SyncProgressForm
    {
        /// <summary>
        /// The progress window of an operation of iPhoneForm. iGuiState picks the layout: 0 shows
        /// the main bar only and closes when the transfer completes; the others also list the
        /// files, with an error page.
        /// </summary>
        public SyncProgressForm(PhoneForm iPhoneForm, CancelCallback iCancelDlgt, int iGuiState)
        {
            this.phoneForm = iPhoneForm;
            this.cancelCallback = iCancelDlgt;
            this.guiState = iGuiState;
            this.pendingItems = new ArrayList();
            this.currentItemIndex = -1;
            this.maxProgressStep = 1;
            this.transferUnit = TransferUnit.Number;
            this.refreshHandler = new RefreshCallback(this.ProcessPendingItems);
            this.stateHandler = new StateCallback(this.OnStateChanged);

            InitializeComponent();
        }

        /// <summary>
        /// Applies the queued file rows on the UI thread: a new row, a progress update of the
        /// current row, or its completion (an error row goes to the error page too).
        /// </summary>
        private void ProcessPendingItems()
        {
            ProgressItem[] items;
            lock (pendingItems)
            {
                items = (ProgressItem[])pendingItems.ToArray(typeof(ProgressItem));
                pendingItems.Clear();
            }
            foreach (ProgressItem d in items)
            {
                if (d.Completed)
                {
                    if (d.ItemIndex >= 0 && d.ItemIndex < listViewFiles.Items.Count)
                    {
                        ListViewItem row = listViewFiles.Items[d.ItemIndex];
                        pb_progressFilter.Visible = false;
                        if (d.ErrorId == 0)
                        {
                            row.ImageIndex = GetInitialState(d.Operation, targetMemory);
                        }
                        else
                        {
                            row.ForeColor = System.Drawing.Color.Red;
                            AddErrorEntry(row.Text, d.ErrorId, d.ErrorText);
                        }
                    }
                    currentItemIndex = -1;
                }
                else if (d.Updating)
                {
                    if (d.ItemIndex >= 0 && d.ItemIndex < listViewFiles.Items.Count)
                    {
                        if (d.Maximum > 0)
                        {
                            pb_progressFilter.Minimum = d.Minimum;
                            pb_progressFilter.Maximum = d.Maximum;
                        }
                        pb_progressFilter.Value = Math.Max(pb_progressFilter.Minimum, Math.Min(pb_progressFilter.Maximum, d.Value));
                        PlaceItemProgressBar(d.ItemIndex);
                    }
                }
                else if (d.Item != null)
                {
                    d.Item.ImageIndex = GetInitialState(d.Item.ImageIndex, targetMemory);
                    listViewFiles.Items.Add(d.Item);
                    currentItemIndex = d.Item.Index;
                    d.Item.EnsureVisible();
                    pb_progressFilter.Value = pb_progressFilter.Minimum;
                }
            }
        }

        /// <summary>
        /// While the user is asked to confirm on the phone, the hint blinks.
        /// </summary>
        private void OnAnimationTick(object sender, EventArgs e)
        {
            label3.Visible = !label3.Visible;
        }
    }
}
