/*
 * Panel for cache, preference and parameter options tied to the PhoneBase passed to its
 * constructor. It exposes three change flags read-only and has a select-all box that drives the
 * check state of every parameter list item.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using App.CallLists;
namespace ConnectionParameters
{
    public partial class SeamlessKeySettingsPanel : UserControl
    {
        /// <summary>
        /// Assigned after InitializeComponent and before SetText, so the controls exist when the
        /// device is stored.
        /// </summary>
        protected PhoneBase Device;

        /// <summary>
        /// Read through the matching read-only properties below.
        /// </summary>
        bool _storePrefsOnSeamlessKeyChanged = false;
        bool _storeCacheOnSeamlessKeyChanged = false;
        bool _removeCacheFromHardDiskChanged = false;

        private IContainer components = null;
        private EasyLine easyLine1;
        private PictureBox pictureBoxPrefs;
        private CheckBox checkBoxStorePrefs;
        private CheckBox checkBoxStoreCache;
        private PictureBox pictureBoxCache;
        private EasyLine easyLine2;
        private CheckBox checkBoxRemoveHDCache;
        private ListView listViewParameters;
        private EasyLine easyLineParameters;
        private PictureBox pictureBoxParameters;
        private Label lblParametersBackupDate;
        private CheckBox cbSelectAll;

        public SeamlessKeySettingsPanel(PhoneBase iPhone)
        {
            InitializeComponent();

            Device = iPhone;

            SetText();
        }

        public bool StorePrefsOnSeamlessKeyChanged
        {
            get { return _storePrefsOnSeamlessKeyChanged; }
        }

        public bool StoreCacheOnSeamlessKeyChanged
        {
            get { return _storeCacheOnSeamlessKeyChanged; }
        }

        public bool RemoveCacheFromHardDiskChanged
        {
            get { return _removeCacheFromHardDiskChanged; }
        }

        /// <summary>
        /// Copies the select-all state to every item, so unchecking it also unchecks items the user
        /// checked one by one.
        /// </summary>
        private void checkBoxAllCache_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewParameters.Items)
            {
                item.Checked = cbSelectAll.Checked;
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
            this.pictureBoxPrefs = new System.Windows.Forms.PictureBox();
            this.checkBoxStorePrefs = new System.Windows.Forms.CheckBox();
            this.checkBoxStoreCache = new System.Windows.Forms.CheckBox();
            this.pictureBoxCache = new System.Windows.Forms.PictureBox();
            this.checkBoxRemoveHDCache = new System.Windows.Forms.CheckBox();
            this.easyLine2 = new EasyLine();
            this.easyLine1 = new EasyLine();
            this.listViewParameters = new System.Windows.Forms.ListView();
            this.easyLineParameters = new EasyLine();
            this.pictureBoxParameters = new System.Windows.Forms.PictureBox();
            this.lblParametersBackupDate = new System.Windows.Forms.Label();
            this.cbSelectAll = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrefs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCache)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxParameters)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxPrefs
            // 
            this.pictureBoxPrefs.Location = new System.Drawing.Point(19, 102);
            this.pictureBoxPrefs.Name = "pictureBoxPrefs";
            this.pictureBoxPrefs.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxPrefs.TabIndex = 22;
            this.pictureBoxPrefs.TabStop = false;
            // 
            // checkBoxStorePrefs
            // 
            this.checkBoxStorePrefs.AutoSize = true;
            this.checkBoxStorePrefs.Location = new System.Drawing.Point(73, 102);
            this.checkBoxStorePrefs.Name = "checkBoxStorePrefs";
            this.checkBoxStorePrefs.Size = new System.Drawing.Size(213, 17);
            this.checkBoxStorePrefs.TabIndex = 23;
            this.checkBoxStorePrefs.Text = "_LB_SEAMLESSKEY_STORE_PREFS";
            this.checkBoxStorePrefs.UseVisualStyleBackColor = true;
            // 
            // checkBoxStoreCache
            // 
            this.checkBoxStoreCache.AutoSize = true;
            this.checkBoxStoreCache.Location = new System.Drawing.Point(73, 51);
            this.checkBoxStoreCache.Name = "checkBoxStoreCache";
            this.checkBoxStoreCache.Size = new System.Drawing.Size(214, 17);
            this.checkBoxStoreCache.TabIndex = 26;
            this.checkBoxStoreCache.Text = "_LB_SEAMLESSKEY_STORE_CACHE";
            this.checkBoxStoreCache.UseVisualStyleBackColor = true;
            // 
            // pictureBoxCache
            // 
            this.pictureBoxCache.Location = new System.Drawing.Point(19, 28);
            this.pictureBoxCache.Name = "pictureBoxCache";
            this.pictureBoxCache.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxCache.TabIndex = 25;
            this.pictureBoxCache.TabStop = false;
            // 
            // checkBoxRemoveHDCache
            // 
            this.checkBoxRemoveHDCache.AutoSize = true;
            this.checkBoxRemoveHDCache.Location = new System.Drawing.Point(73, 29);
            this.checkBoxRemoveHDCache.Name = "checkBoxRemoveHDCache";
            this.checkBoxRemoveHDCache.Size = new System.Drawing.Size(245, 17);
            this.checkBoxRemoveHDCache.TabIndex = 27;
            this.checkBoxRemoveHDCache.Text = "_LB_SEAMLESSKEY_REMOVE_HD_CACHE";
            this.checkBoxRemoveHDCache.UseVisualStyleBackColor = true;
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "_LB_SEAMLESSKEY_CACHE_SETTINGS";
            this.easyLine2.Location = new System.Drawing.Point(2, 7);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(431, 15);
            this.easyLine2.TabIndex = 24;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_SEAMLESSKEY_PREFS_SETTINGS";
            this.easyLine1.Location = new System.Drawing.Point(2, 81);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(431, 15);
            this.easyLine1.TabIndex = 1;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // listViewParameters
            // 
            this.listViewParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewParameters.CheckBoxes = true;
            this.listViewParameters.FullRowSelect = true;
            this.listViewParameters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewParameters.Location = new System.Drawing.Point(73, 167);
            this.listViewParameters.MultiSelect = false;
            this.listViewParameters.Name = "listViewParameters";
            this.listViewParameters.Size = new System.Drawing.Size(358, 48);
            this.listViewParameters.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewParameters.TabIndex = 29;
            this.listViewParameters.UseCompatibleStateImageBehavior = false;
            this.listViewParameters.View = System.Windows.Forms.View.Details;
            // 
            // easyLineParameters
            // 
            this.easyLineParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLineParameters.Caption = "_LB_SEAMLESSKEY_PARAMETERS_SETTINGS";
            this.easyLineParameters.Location = new System.Drawing.Point(3, 146);
            this.easyLineParameters.Name = "easyLineParameters";
            this.easyLineParameters.Size = new System.Drawing.Size(431, 15);
            this.easyLineParameters.TabIndex = 1;
            this.easyLineParameters.TitleLeftSpace = 0;
            // 
            // pictureBoxParameters
            // 
            this.pictureBoxParameters.Location = new System.Drawing.Point(19, 167);
            this.pictureBoxParameters.Name = "pictureBoxParameters";
            this.pictureBoxParameters.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxParameters.TabIndex = 22;
            this.pictureBoxParameters.TabStop = false;
            // 
            // lblParametersBackupDate
            // 
            this.lblParametersBackupDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblParametersBackupDate.Location = new System.Drawing.Point(73, 241);
            this.lblParametersBackupDate.Name = "lblParametersBackupDate";
            this.lblParametersBackupDate.Size = new System.Drawing.Size(358, 18);
            this.lblParametersBackupDate.TabIndex = 30;
            // 
            // cbSelectAll
            // 
            this.cbSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSelectAll.Location = new System.Drawing.Point(76, 221);
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.Size = new System.Drawing.Size(355, 17);
            this.cbSelectAll.TabIndex = 31;
            this.cbSelectAll.Text = "_LB_SELECT_ALL";
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.Visible = false;
            this.cbSelectAll.CheckedChanged += new System.EventHandler(this.checkBoxAllCache_CheckedChanged);
            // 
            // SeamlessKeySettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbSelectAll);
            this.Controls.Add(this.lblParametersBackupDate);
            this.Controls.Add(this.listViewParameters);
            this.Controls.Add(this.checkBoxRemoveHDCache);
            this.Controls.Add(this.checkBoxStoreCache);
            this.Controls.Add(this.pictureBoxCache);
            this.Controls.Add(this.easyLine2);
            this.Controls.Add(this.checkBoxStorePrefs);
            this.Controls.Add(this.pictureBoxParameters);
            this.Controls.Add(this.pictureBoxPrefs);
            this.Controls.Add(this.easyLineParameters);
            this.Controls.Add(this.easyLine1);
            this.Name = "SeamlessKeySettings";
            this.Size = new System.Drawing.Size(434, 270);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrefs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCache)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxParameters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
