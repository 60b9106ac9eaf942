using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Gallery
{
    public partial class RemoveDuplicatesForm
    {
        private global::Animation.SortableListView listViewContacts;

        /// <summary>
        /// The group of duplicates shown; a new group from the merge thread replaces it.
        /// </summary>
        private global::Configuration.Contact[] shownContacts;

        /// <summary>
        /// Shows each group of duplicates the merge thread hands over (the merged contact, marked
        /// deleted, first), and closes the dialog once the work has stopped and the countdown ran
        /// out.
        /// </summary>
        private void HandleTimerCloseTick(object sender, EventArgs e)
        {
            global::Configuration.Contact[] group = this.contacts;
            if (!this.proceed && group != null && group != this.shownContacts)
            {
                this.shownContacts = group;
                this.Cursor = Cursors.Default;
                this.listViewContacts.BeginUpdate();
                this.listViewContacts.Items.Clear();
                for (int i = 0; i < group.Length; i++)
                {
                    bool merged = this.containsMerged && i == 0;
                    ContactListItem item = new ContactListItem(Localize(merged ? "LB_MERGED" : "LB_DUPLICATE"), group[i], merged ? 1 : 0);
                    item.Merged = merged;
                    item.New = merged;
                    this.listViewContacts.Items.Add(item);
                    item.Deleted = merged;
                }
                this.listViewContacts.EndUpdate();
                this.UpdateUIStartWork();
                this.btnProceed.Text = Localize("LB_NEXT");
                this.btnProceed.Enabled = true;
                this.btnProceed.Click -= new EventHandler(this.HandleBtnDecleatherClick);
                this.btnProceed.Click += new EventHandler(this.HandleBtnDecleatherClick);
                this.btnUndeleteAll.Enabled = this.containsMerged;
                if (this.listViewContacts.Items.Count > 0)
                {
                    this.listViewContacts.Items[0].Selected = true;
                }
                return;
            }
            if (this.workDone)
            {
                this.timerClose.Enabled = false;
                this.UpdateUIStopWork();
                return;
            }
            if (this.proceed && this.closeCountdown > 0)
            {
                this.closeCountdown--;
                if (this.closeCountdown == 0)
                {
                    this.UpdateUIStopWork();
                }
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelViewer = new Panel();
            this.listViewContacts = new global::Animation.SortableListView();
            this.columnState = new ColumnHeader();
            this.columnField1 = new ColumnHeader();
            this.columnField2 = new ColumnHeader();
            this.columnField3 = new ColumnHeader();
            this.columnField4 = new ColumnHeader();
            this.imageListStates = new ImageList(this.components);
            this.labelContactState = new Label();
            this.labelMessage = new Label();
            this.btnDelete = new Button();
            this.btnRestore = new Button();
            this.btnModify = new Button();
            this.btnUndeleteAll = new Button();
            this.btnProceed = new Button();
            this.btnCancel = new Button();
            this.timerClose = new Timer(this.components);
            this.panelViewer.SuspendLayout();
            this.SuspendLayout();
            // 
            // columns
            // 
            this.columnState.Text = "_LB_STATE";
            this.columnState.Width = 90;
            this.columnField1.Text = "_LB_NAME";
            this.columnField1.Width = 120;
            this.columnField2.Text = "_LB_FIRSTNAME";
            this.columnField2.Width = 100;
            this.columnField3.Text = "_LB_NUMBER";
            this.columnField3.Width = 110;
            this.columnField4.Text = "_LB_COMPANY";
            this.columnField4.Width = 100;
            // 
            // imageListStates
            // 
            this.imageListStates.ColorDepth = ColorDepth.Depth32Bit;
            this.imageListStates.ImageSize = new Size(16, 16);
            // 
            // listViewContacts
            // 
            this.listViewContacts.Columns.AddRange(new ColumnHeader[] { this.columnState, this.columnField1, this.columnField2, this.columnField3, this.columnField4 });
            this.listViewContacts.FullRowSelect = true;
            this.listViewContacts.HideSelection = false;
            this.listViewContacts.Location = new Point(8, 8);
            this.listViewContacts.Name = "listViewContacts";
            this.listViewContacts.Size = new Size(530, 140);
            this.listViewContacts.SmallImageList = this.imageListStates;
            this.listViewContacts.UseCompatibleStateImageBehavior = false;
            this.listViewContacts.View = View.Details;
            this.listViewContacts.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.HandleItemSelectionChanged);
            this.listViewContacts.ItemActivate += new EventHandler(this.HandleItemActivate);
            this.listViewContacts.MouseMove += new MouseEventHandler(this.HandleMouseMove);
            // 
            // labelContactState
            // 
            this.labelContactState.Location = new Point(8, 152);
            this.labelContactState.Name = "labelContactState";
            this.labelContactState.Size = new Size(530, 16);
            // 
            // panelViewer
            // 
            this.panelViewer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelViewer.Controls.Add(this.listViewContacts);
            this.panelViewer.Controls.Add(this.labelContactState);
            this.panelViewer.Location = new Point(4, 4);
            this.panelViewer.Name = "panelViewer";
            this.panelViewer.Size = new Size(546, 320);
            this.panelViewer.Visible = false;
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new Point(12, 12);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(530, 100);
            this.labelMessage.Text = "_LB_REMOVE_DUPLICATES_SEARCHING";
            // 
            // buttons
            // 
            this.btnDelete.Location = new Point(556, 12);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(90, 23);
            this.btnDelete.Text = "_LB_DELETE";
            this.btnDelete.Click += new EventHandler(this.HandleBtnDeleteClick);
            this.btnRestore.Location = new Point(556, 41);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new Size(90, 23);
            this.btnRestore.Text = "_LB_RESTORE";
            this.btnRestore.Click += new EventHandler(this.HandleBtnDeleteClick);
            this.btnModify.Location = new Point(556, 70);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new Size(90, 23);
            this.btnModify.Text = "_LB_MODIFY";
            this.btnModify.Click += new EventHandler(this.HandleBtnModifyClick);
            this.btnUndeleteAll.Location = new Point(556, 99);
            this.btnUndeleteAll.Name = "btnUndeleteAll";
            this.btnUndeleteAll.Size = new Size(90, 23);
            this.btnUndeleteAll.Text = "_LB_UNDO";
            this.btnUndeleteAll.Click += new EventHandler(this.HandleBtnUndeleteAllClick);
            this.btnProceed.Location = new Point(460, 332);
            this.btnProceed.Name = "btnProceed";
            this.btnProceed.Size = new Size(90, 23);
            this.btnProceed.Text = "_LB_PROCEED";
            this.btnCancel.Location = new Point(556, 332);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 23);
            this.btnCancel.Text = "_LB_CANCEL";
            // 
            // timerClose
            // 
            this.timerClose.Interval = 20;
            this.timerClose.Tick += new EventHandler(this.HandleTimerCloseTick);
            // 
            // RemoveDuplicatesForm
            // 
            this.ClientSize = new Size(656, 364);
            this.Controls.Add(this.panelViewer);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnModify);
            this.Controls.Add(this.btnUndeleteAll);
            this.Controls.Add(this.btnProceed);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoveDuplicatesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_LB_REMOVE_DUPLICATES";
            this.panelViewer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
