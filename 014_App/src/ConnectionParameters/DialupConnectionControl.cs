using System;
using System.Drawing;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using DORRITIX.Software.SystemTools.Log;
using Quasato.Connection;

namespace ConnectionParameters
{
    /// <summary>
    /// Settings page of the mobile (2G-3G) connections: the profiles that the connection manager
    /// keeps, less the VPN and wireless LAN ones. New opens the connection editor's wizard, Modify
    /// the editor on a copy of the selected profile; the changes are kept on the page until the
    /// settings are saved.
    /// </summary>
    public partial class DialupConnectionControl : ProfileManagerBase
    {
        private string currentOperator;

        private Button buttonSetDefault;
        private Button buttonRemoveConnection;
        private Button buttonNewConnection;
        private Button buttonModifyConnection;
        private Label labelConnection;
        private Label labelOperator;
        private PictureBox pictureBoxConnection;
        private EasyLine easyLine1;

        public DialupConnectionControl()
        {
            InitializeComponent();
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.listviewProfiles.SelectedIndexChanged += new EventHandler(this.OnProfileSelectionChanged);
            this.listviewProfiles.DoubleClick += new EventHandler(this.OnModifyConnectionClicked);
        }

        /// <summary>
        /// Name of the phone's operator, shown above the list.
        /// </summary>
        public string CurrentOperator
        {
            get
            {
                return this.currentOperator;
            }
            set
            {
                this.currentOperator = value;
                this.labelOperator.Text = value ?? "";
            }
        }

        /// <summary>
        /// True hides the choice of the default profile (SmartConnect chooses); the list is shown
        /// again.
        /// </summary>
        public bool DisableButtonDefault
        {
            get
            {
                return this.loadCompleted;
            }
            set
            {
                this.loadCompleted = value;
                this.OnSortIndexChanged(-1);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OnSortIndexChanged(-1);
        }

        /// <summary>
        /// Shows the mobile profiles this page holds.
        /// </summary>
        protected override void OnSortIndexChanged(int indexSel)
        {
            FillProfiles(CurrentProfiles(delegate(ConnectionProfile profile)
            {
                return !(profile is ConnectionProfileVPN) && !(profile is ConnectionProfileWirelessLan);
            }));
            OnProfileSelectionChanged(this, EventArgs.Empty);
        }

        private void OnProfileSelectionChanged(object sender, EventArgs e)
        {
            bool selected = listviewProfiles.SelectedItems.Count != 0;
            buttonModifyConnection.Enabled = selected;
            buttonRemoveConnection.Enabled = selected;
            buttonSetDefault.Enabled = selected && !DisableButtonDefault;
        }

        private void OnNewConnectionClicked(object sender, EventArgs e)
        {
            SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Debug, "DialupConnection.buttonNewConnection_Click.");
            ConnectionsEditorForm dialog = new ConnectionsEditorForm(this, listviewProfiles.Items.Count != 0);
            dialog.BackColorDlg = BackColor;
            dialog.DarkBackGroundColor = DarkBackGroundColor;
            if (dialog.ShowEditorWithOwner(this) == DialogResult.OK)
            {
                AddProfiles(dialog);
                OnSortIndexChanged(-1);
            }
        }

        private void OnModifyConnectionClicked(object sender, EventArgs e)
        {
            string name = SelectedProfileName;
            if (name == null)
            {
                return;
            }
            if (((PhonebookSettings)listviewProfiles.SelectedItems[0].Tag).State != ProfileState.Editable)
            {
                new AppError(Localizer2.Localizer.Translate("ER_PROFILE_CANNOT_BE_MODIFIED")).Show();
                return;
            }
            ModifyProfile(name);
            OnSortIndexChanged(-1);
        }

        private void OnRemoveConnectionClicked(object sender, EventArgs e)
        {
            string name = SelectedProfileName;
            if (name != null)
            {
                SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Debug, string.Format("DialupConnection: Remove profile {0}.", name));
                RemoveProfileByName(name);
                OnSortIndexChanged(-1);
            }
        }

        private void OnSetDefaultClicked(object sender, EventArgs e)
        {
            string name = SelectedProfileName;
            if (name != null)
            {
                SetDefaultProfile(name);
                OnSortIndexChanged(-1);
            }
        }

        private void InitializeComponent()
        {
            this.buttonSetDefault = new Button();
            this.buttonRemoveConnection = new Button();
            this.buttonNewConnection = new Button();
            this.buttonModifyConnection = new Button();
            this.labelConnection = new Label();
            this.labelOperator = new Label();
            this.pictureBoxConnection = new PictureBox();
            this.easyLine1 = new EasyLine();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonSetDefault
            // 
            this.buttonSetDefault.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.buttonSetDefault.Enabled = false;
            this.buttonSetDefault.Location = new Point(0, 263);
            this.buttonSetDefault.Name = "buttonSetDefault";
            this.buttonSetDefault.Size = new Size(100, 23);
            this.buttonSetDefault.TabIndex = 29;
            this.buttonSetDefault.Text = "_LB_SET_DEFAULT";
            this.buttonSetDefault.UseVisualStyleBackColor = true;
            this.buttonSetDefault.Click += new EventHandler(this.OnSetDefaultClicked);
            // 
            // buttonNewConnection
            // 
            this.buttonNewConnection.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.buttonNewConnection.Location = new Point(106, 263);
            this.buttonNewConnection.Name = "buttonNewConnection";
            this.buttonNewConnection.Size = new Size(100, 23);
            this.buttonNewConnection.TabIndex = 30;
            this.buttonNewConnection.Text = "_LB_NEW";
            this.buttonNewConnection.UseVisualStyleBackColor = true;
            this.buttonNewConnection.Click += new EventHandler(this.OnNewConnectionClicked);
            // 
            // buttonModifyConnection
            // 
            this.buttonModifyConnection.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.buttonModifyConnection.Enabled = false;
            this.buttonModifyConnection.Location = new Point(212, 263);
            this.buttonModifyConnection.Name = "buttonModifyConnection";
            this.buttonModifyConnection.Size = new Size(100, 23);
            this.buttonModifyConnection.TabIndex = 35;
            this.buttonModifyConnection.Text = "_LB_MODIFY";
            this.buttonModifyConnection.UseVisualStyleBackColor = true;
            this.buttonModifyConnection.Click += new EventHandler(this.OnModifyConnectionClicked);
            // 
            // buttonRemoveConnection
            // 
            this.buttonRemoveConnection.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.buttonRemoveConnection.Enabled = false;
            this.buttonRemoveConnection.Location = new Point(318, 263);
            this.buttonRemoveConnection.Name = "buttonRemoveConnection";
            this.buttonRemoveConnection.Size = new Size(100, 23);
            this.buttonRemoveConnection.TabIndex = 32;
            this.buttonRemoveConnection.Text = "_LB_DELETE";
            this.buttonRemoveConnection.UseVisualStyleBackColor = true;
            this.buttonRemoveConnection.Click += new EventHandler(this.OnRemoveConnectionClicked);
            // 
            // labelConnection
            // 
            this.labelConnection.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.labelConnection.Location = new Point(72, 23);
            this.labelConnection.Name = "labelConnection";
            this.labelConnection.Size = new Size(352, 20);
            this.labelConnection.TabIndex = 26;
            this.labelConnection.Text = "_LB_INFOS_MOBILE_CONNECTIONS";
            // 
            // labelOperator
            // 
            this.labelOperator.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.labelOperator.Location = new Point(72, 46);
            this.labelOperator.Name = "labelOperator";
            this.labelOperator.Size = new Size(352, 20);
            this.labelOperator.TabIndex = 27;
            // 
            // pictureBoxConnection
            // 
            this.pictureBoxConnection.Location = new Point(19, 23);
            this.pictureBoxConnection.Name = "pictureBoxConnection";
            this.pictureBoxConnection.Size = new Size(39, 40);
            this.pictureBoxConnection.TabIndex = 34;
            this.pictureBoxConnection.TabStop = false;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.easyLine1.Caption = "_LB_MOBILE_CONNECTIONS_SETTINGS";
            this.easyLine1.Location = new Point(2, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new Size(430, 15);
            this.easyLine1.TabIndex = 25;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // DialupConnectionControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.buttonSetDefault);
            this.Controls.Add(this.labelConnection);
            this.Controls.Add(this.labelOperator);
            this.Controls.Add(this.buttonModifyConnection);
            this.Controls.Add(this.buttonNewConnection);
            this.Controls.Add(this.pictureBoxConnection);
            this.Controls.Add(this.buttonRemoveConnection);
            this.Controls.Add(this.easyLine1);
            this.Name = "DialupConnectionControl";
            this.Controls.SetChildIndex(this.listviewProfiles, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnection)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
