using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JaldeVel;

namespace ConnectionParameters
{
    /// <summary>
    /// The userpane DirectSync manages/set the different Pim managers that are available to 
    /// do a DirectSync'ing with the active connection.
    /// </summary>
    public partial class DirectSyncPanel : System.Windows.Forms.UserControl
    {
        private bool m_isChanged;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBoxDirectSync;
        private EasyLine easyLine1;
        private System.Windows.Forms.ListView lvPimList;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lbInfoDirectSync;
        private System.Windows.Forms.Label labelPims;
        private System.Windows.Forms.ComboBox comboBoxPims;
        private System.Windows.Forms.Label labelSyncType;
        private System.Windows.Forms.Label labelWarningDirectSyncSelect;

        public DirectSyncPanel()
        {
            InitializeComponent();
            InitializeTexts();
        }

        private void lvPimList_Validating(object sender, CancelEventArgs e)
        {
        }

        private bool ValidatePimSelection()
        {
            bool isValid = false;
            if (lvPimList.SelectedItems == null || lvPimList.SelectedItems.Count == 0)
            {
                errorProvider.SetError(lvPimList, global::App.Logging.Localizer2.Localizer.Translate("ER_DIRECTSYNC"));
            }
            else
            {
                isValid = true;
                errorProvider.SetError(lvPimList, "");
            }
            return isValid;
        }

        private void lvPimList_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_isChanged = true;
        }

        private void PimSetting_Changed(object sender, EventArgs e)
        {
            m_isChanged = true;
        }

        /// <summary>
        /// Check if the variable indicating if the direct synchro selected pim has changed
        /// </summary>
        [ReadOnly(true)]
        public bool DirectSyncChanged { get { return m_isChanged; } }

        /// <summary>
        /// Adds a pim to the list of pims associated with the direct sync pane - in the very case of
        /// the WM 5.0 device, only setup - not user - indicate the available pims.
        /// </summary>
        public string AddPim
        {
            set
            {
                if (value != null)
                {
                
                    lvPimList.Items.Add(new ListViewItem(value));
                    // If the measured pim is the same as the one defined for the connection, then it is checked
                    if (lvPimList.Items[lvPimList.Items.Count - 1].Text == global::App.Sims.UserPreferences.DefaultPim)
                    {
                        lvPimList.Items[lvPimList.Items.Count - 1].Checked = true;
                        lvPimList.Items[lvPimList.Items.Count - 1].Selected = true;
                    }
                }
            }
        }
        /// <summary>
        /// Gets the pim that the user has chosen as the one for the new connection
        /// </summary>
        [ReadOnly(true)]
        public string GetSelectedPim
        {
            get 
            {
                if (lvPimList.SelectedItems.Count == 0)
                    return null;
                return lvPimList.SelectedItems[0].Text; 
            }
        }
        /// <summary>
        /// Functions and method used by the combobox allowing user to specify the type of manager
        /// </summary>
        #region Combobox usage
        private void comboBoxPims_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Nothing to do
            if (e.Index == -1 || e.Index >= comboBoxPims.Items.Count)
                return;

            // Fill background
            e.DrawBackground();
            SyncManagerEntry sitem = (SyncManagerEntry)comboBoxPims.Items[e.Index];
            if (sitem == null)
                return;
            e.Graphics.FillRectangle(new SolidBrush(e.BackColor), e.Bounds);
            e.Graphics.DrawString(sitem.ManagerLabel, this.Font, new SolidBrush(e.ForeColor),
                new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));

            // Focus rectangle
            if ((e.State & DrawItemState.Focus) != 0)
                e.DrawFocusRectangle();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBoxDirectSync = new System.Windows.Forms.PictureBox();
            this.lvPimList = new System.Windows.Forms.ListView();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lbInfoDirectSync = new System.Windows.Forms.Label();
            this.labelPims = new System.Windows.Forms.Label();
            this.comboBoxPims = new System.Windows.Forms.ComboBox();
            this.labelSyncType = new System.Windows.Forms.Label();
            this.labelWarningDirectSyncSelect = new System.Windows.Forms.Label();
            this.easyLine1 = new EasyLine();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDirectSync)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxDirectSync
            // 
            this.pictureBoxDirectSync.Location = new System.Drawing.Point(15, 23);
            this.pictureBoxDirectSync.Name = "pictureBoxDirectSync";
            this.pictureBoxDirectSync.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxDirectSync.TabIndex = 8;
            this.pictureBoxDirectSync.TabStop = false;
            // 
            // lvPimList
            // 
            this.lvPimList.FullRowSelect = true;
            this.lvPimList.HideSelection = false;
            this.lvPimList.Location = new System.Drawing.Point(79, 161);
            this.lvPimList.MultiSelect = false;
            this.lvPimList.Name = "lvPimList";
            this.lvPimList.Size = new System.Drawing.Size(220, 80);
            this.lvPimList.TabIndex = 1;
            this.lvPimList.UseCompatibleStateImageBehavior = false;
            this.lvPimList.View = System.Windows.Forms.View.List;
            this.lvPimList.Validating += new System.ComponentModel.CancelEventHandler(this.lvPimList_Validating);
            this.lvPimList.SelectedIndexChanged += new System.EventHandler(this.lvPimList_SelectedIndexChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lbInfoDirectSync
            // 
            this.lbInfoDirectSync.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbInfoDirectSync.Location = new System.Drawing.Point(76, 33);
            this.lbInfoDirectSync.Name = "lbInfoDirectSync";
            this.lbInfoDirectSync.Size = new System.Drawing.Size(250, 42);
            this.lbInfoDirectSync.TabIndex = 9;
            this.lbInfoDirectSync.Text = "_LB_INFOS_DIRECTSYNC";
            // 
            // labelPims
            // 
            this.labelPims.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelPims.Location = new System.Drawing.Point(76, 145);
            this.labelPims.Name = "labelPims";
            this.labelPims.Size = new System.Drawing.Size(223, 13);
            this.labelPims.TabIndex = 10;
            this.labelPims.Text = "_LB_AVAILABLE_PIM";
            // 
            // comboBoxPims
            // 
            this.comboBoxPims.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxPims.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPims.FormattingEnabled = true;
            this.comboBoxPims.Location = new System.Drawing.Point(79, 95);
            this.comboBoxPims.Name = "comboBoxPims";
            this.comboBoxPims.Size = new System.Drawing.Size(220, 21);
            this.comboBoxPims.TabIndex = 12;
            this.comboBoxPims.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxPims_DrawItem);
            this.comboBoxPims.SelectedIndexChanged += new System.EventHandler(this.comboBoxPims_SelectedIndexChanged);
            // 
            // labelSyncType
            // 
            this.labelSyncType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelSyncType.Location = new System.Drawing.Point(76, 79);
            this.labelSyncType.Name = "labelSyncType";
            this.labelSyncType.Size = new System.Drawing.Size(223, 13);
            this.labelSyncType.TabIndex = 13;
            this.labelSyncType.Text = "_LB_SYNC_MANAGER";
            // 
            // labelWarningDirectSyncSelect
            // 
            this.labelWarningDirectSyncSelect.AutoSize = true;
            this.labelWarningDirectSyncSelect.Location = new System.Drawing.Point(76, 243);
            this.labelWarningDirectSyncSelect.Name = "labelWarningDirectSyncSelect";
            this.labelWarningDirectSyncSelect.Size = new System.Drawing.Size(207, 13);
            this.labelWarningDirectSyncSelect.TabIndex = 16;
            this.labelWarningDirectSyncSelect.Text = "_LB_WARNING_DIRECTSYNC_SELECT";
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.easyLine1.Caption = "_LB_DIRECTSYNC_SETTINGS";
            this.easyLine1.Location = new System.Drawing.Point(2, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(363, 15);
            this.easyLine1.TabIndex = 0;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // DirectSync
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelWarningDirectSyncSelect);
            this.Controls.Add(this.labelSyncType);
            this.Controls.Add(this.comboBoxPims);
            this.Controls.Add(this.labelPims);
            this.Controls.Add(this.lbInfoDirectSync);
            this.Controls.Add(this.lvPimList);
            this.Controls.Add(this.pictureBoxDirectSync);
            this.Controls.Add(this.easyLine1);
            this.Name = "DirectSync";
            this.Size = new System.Drawing.Size(367, 269);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDirectSync)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    
    /// <summary>
    /// The structure to store the Sync Manager type and the label that will be used in the combo box creation.
    /// </summary>
    public class SyncManagerEntry
    {
        private JaldeVel.PrefSyncUse m_syncType;
        private string m_syncLabel;

        /// <summary>
        /// Constructor to create this structure with the type of a sync manager and the label.
        /// </summary>
        /// <param name="sType">The type</param>
        /// <param name="label">The label</param>
        public SyncManagerEntry(JaldeVel.PrefSyncUse sType, string label)
        {
            m_syncType = sType;
            m_syncLabel = label;
        }
        /// <summary>
        /// Gets the Type of the sync manager managed by this structure.
        /// </summary>
        public JaldeVel.PrefSyncUse ManagerType { get { return m_syncType; } }
        /// <summary>
        /// Gets the Label of the sync manager managed by this structure.
        /// </summary>
        public string ManagerLabel { get { return m_syncLabel; } }
    }
}
