namespace App.Gallery
{
    public partial class SyncProgressForm
    {
        private System.Windows.Forms.TabControl tabControl1;
        private global::Animation.SortableListView listViewFiles;
        private global::Animation.SortableListView listView_Errors;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.progressPage = new System.Windows.Forms.TabPage();
            this.listViewFiles = new global::Animation.SortableListView();
            this.ColFile = new System.Windows.Forms.ColumnHeader();
            this.ColSize = new System.Windows.Forms.ColumnHeader();
            this.ColStatus = new System.Windows.Forms.ColumnHeader();
            this.pb_progressFilter = new System.Windows.Forms.ProgressBar();
            this.resultPage = new System.Windows.Forms.TabPage();
            this.listView_Errors = new global::Animation.SortableListView();
            this.ColLoc = new System.Windows.Forms.ColumnHeader();
            this.ColComments = new System.Windows.Forms.ColumnHeader();
            this.imageListActions = new System.Windows.Forms.ImageList(this.components);
            this.imageListStatus = new System.Windows.Forms.ImageList(this.components);
            this.pb_progress = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cancelBt = new System.Windows.Forms.Button();
            this.rejectBox = new System.Windows.Forms.CheckBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.f_deselect_Timer = new System.Windows.Forms.Timer(this.components);
            this.tabControl1.SuspendLayout();
            this.progressPage.SuspendLayout();
            this.resultPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(460, 16);
            this.label2.TabIndex = 0;
            this.label2.Text = "";
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.DarkRed;
            this.label3.Location = new System.Drawing.Point(12, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(460, 16);
            this.label3.TabIndex = 1;
            this.label3.Text = "_MG_CONFIRM_ON_PHONE";
            this.label3.Visible = false;
            // 
            // pb_progress
            // 
            this.pb_progress.Location = new System.Drawing.Point(12, 30);
            this.pb_progress.Name = "pb_progress";
            this.pb_progress.Size = new System.Drawing.Size(354, 16);
            this.pb_progress.TabIndex = 2;
            // 
            // cancelBt
            // 
            this.cancelBt.Location = new System.Drawing.Point(291, 54);
            this.cancelBt.Name = "cancelBt";
            this.cancelBt.Size = new System.Drawing.Size(75, 23);
            this.cancelBt.TabIndex = 3;
            this.cancelBt.Text = "_LB_CANCEL";
            this.cancelBt.UseVisualStyleBackColor = true;
            this.cancelBt.Click += new System.EventHandler(this.f_Cancel_Click);
            // 
            // rejectBox
            // 
            this.rejectBox.AutoSize = true;
            this.rejectBox.Location = new System.Drawing.Point(12, 58);
            this.rejectBox.Name = "rejectBox";
            this.rejectBox.Size = new System.Drawing.Size(200, 17);
            this.rejectBox.TabIndex = 4;
            this.rejectBox.Text = "_LB_REMOVE_NOT_SENT_MESSAGES";
            this.rejectBox.UseVisualStyleBackColor = true;
            this.rejectBox.Visible = false;
            // 
            // ColFile
            // 
            this.ColFile.Text = "_LB_FILE";
            this.ColFile.Width = 250;
            // 
            // ColSize
            // 
            this.ColSize.Text = "_LB_SIZE";
            this.ColSize.Width = 80;
            // 
            // ColStatus
            // 
            this.ColStatus.Text = "_LB_STATUS";
            this.ColStatus.Width = 100;
            // 
            // pb_progressFilter
            // 
            this.pb_progressFilter.Location = new System.Drawing.Point(20, 20);
            this.pb_progressFilter.Name = "pb_progressFilter";
            this.pb_progressFilter.Size = new System.Drawing.Size(100, 10);
            this.pb_progressFilter.TabIndex = 1;
            this.pb_progressFilter.Visible = false;
            // 
            // listViewFiles
            // 
            this.listViewFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColFile,
            this.ColSize,
            this.ColStatus});
            this.listViewFiles.Controls.Add(this.pb_progressFilter);
            this.listViewFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewFiles.FullRowSelect = true;
            this.listViewFiles.Name = "listViewFiles";
            this.listViewFiles.SmallImageList = this.imageListActions;
            this.listViewFiles.TabIndex = 0;
            this.listViewFiles.UseCompatibleStateImageBehavior = false;
            this.listViewFiles.View = System.Windows.Forms.View.Details;
            this.listViewFiles.HScrollChanged += new System.Windows.Forms.ScrollEventHandler(this.ListView_ControlUpdated);
            this.listViewFiles.VScrollChanged += new System.Windows.Forms.ScrollEventHandler(this.ListView_ControlUpdated);
            this.listViewFiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListView_OnMouseEvent);
            this.listViewFiles.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.ListView_OnMouseEvent);
            // 
            // progressPage
            // 
            this.progressPage.Controls.Add(this.listViewFiles);
            this.progressPage.Location = new System.Drawing.Point(4, 22);
            this.progressPage.Name = "progressPage";
            this.progressPage.Size = new System.Drawing.Size(452, 170);
            this.progressPage.TabIndex = 0;
            this.progressPage.Text = "_LB_PROGRESS";
            this.progressPage.UseVisualStyleBackColor = true;
            // 
            // ColLoc
            // 
            this.ColLoc.Text = "_LB_FILE";
            this.ColLoc.Width = 180;
            // 
            // ColComments
            // 
            this.ColComments.Text = "_LB_ERROR";
            this.ColComments.Width = 250;
            // 
            // listView_Errors
            // 
            this.listView_Errors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColLoc,
            this.ColComments});
            this.listView_Errors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_Errors.FullRowSelect = true;
            this.listView_Errors.Name = "listView_Errors";
            this.listView_Errors.SmallImageList = this.imageListStatus;
            this.listView_Errors.TabIndex = 0;
            this.listView_Errors.UseCompatibleStateImageBehavior = false;
            this.listView_Errors.View = System.Windows.Forms.View.Details;
            // 
            // resultPage
            // 
            this.resultPage.Controls.Add(this.listView_Errors);
            this.resultPage.Location = new System.Drawing.Point(4, 22);
            this.resultPage.Name = "resultPage";
            this.resultPage.Size = new System.Drawing.Size(452, 170);
            this.resultPage.TabIndex = 1;
            this.resultPage.Text = "_LB_ERRORS";
            this.resultPage.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.progressPage);
            this.tabControl1.Controls.Add(this.resultPage);
            this.tabControl1.Location = new System.Drawing.Point(12, 84);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(460, 196);
            this.tabControl1.TabIndex = 5;
            // 
            // imageListActions
            // 
            this.imageListActions.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListActions.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // imageListStatus
            // 
            this.imageListStatus.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListStatus.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // timer
            // 
            this.timer.Interval = 500;
            this.timer.Tick += new System.EventHandler(this.OnAnimationTick);
            // 
            // f_deselect_Timer
            // 
            this.f_deselect_Timer.Enabled = true;
            this.f_deselect_Timer.Interval = 30000;
            this.f_deselect_Timer.Tick += new System.EventHandler(this.f_deselect_Timer_Tick);
            // 
            // SyncProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 292);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.rejectBox);
            this.Controls.Add(this.cancelBt);
            this.Controls.Add(this.pb_progress);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StateDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "_LB_APP";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.f_stateDlg_Closed);
            this.Load += new System.EventHandler(this.StateDlg_Load);
            this.LostFocus += new System.EventHandler(this.StateDlg_LostFocus);
            this.tabControl1.ResumeLayout(false);
            this.progressPage.ResumeLayout(false);
            this.resultPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
