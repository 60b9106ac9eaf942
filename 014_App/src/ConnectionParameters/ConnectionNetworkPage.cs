/*
 * Lists the network connection profiles held by ProfileManagerBase and lets the user create or
 * change them through ConnectionsEditorForm. A new profile is stored in addedProfileMap under its
 * name, and a changed one goes through EditProfile. Both paths then call RefreshConnectionList and
 * set profilesDirty. Removing a profile and setting the default one are wired to the inherited
 * OnRemoveProfile and OnSetDefaultProfile handlers.
 */
using App.Logging;
using DORRITIX.Software.SystemTools.Log;
using Quasato.Connection;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ConnectionParameters
{
    /// <summary>
    /// Optionen für die Netzwerkverbindungen
    /// </summary>
    public partial class ConnectionNetworkPage : ProfileManagerBase
    {
        #region Private Members
        
        
        /// <summary>
        /// Das Container-Attribut wurde vom Komponenten-Designer-Support zu Rekonstruktionszwecken benötigt.
        /// </summary>
        private IContainer components;

        private Button buttonSetDefault;
        private Button buttonRemoveConnection;
        private Button buttonNewConnection;
        private SettingsForm parentForm;
        private ListViewItem selectedItem;
        private Label labelConnection;
        private PictureBox pictureBoxConnection;
        private EasyLine easyLine1;
        private Button buttonModifyConnection;
        
        #endregion // Private Members

        #region Public Properties

        /// <summary>
        /// Reads and writes the inherited loadCompleted flag. Writing it also calls
        /// OnSortIndexChanged(-1), so the list is refreshed with the new value.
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

        #endregion //Public Properties

        #region Overidden Methods

        /// <summary>
        /// The list is refreshed only after the base OnLoad has run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshConnectionList();
        }

        #endregion // Overidden Methods

        #region Private Event Handler Methods

        /// <summary>
        /// Ist der Button gedrückt, so wird der Dialog ConnectionsEditorForm aufgerufen
        /// der zum anlegen einer neuen Netzwerk Verbindung führt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNewConnectionClicked(object sender, EventArgs e)
        {
            SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Debug, "ConnectionNetwork.buttonNewConnection_Click.");

            try
            {
                // ein Verbindungsdialog mit Titel "Neue Netzwerk-Verbindung" wird angezeigt
                ConnectionsEditorForm dialog = new ConnectionsEditorForm(this, listviewProfiles.Items.Count != 0, true);

                // The first constructor argument tells the editor whether the list already holds
                // any entry. The dialog takes this page's colours before it is shown.
                dialog.BackColorDlg = BackColor;
                dialog.DarkBackGroundColor = base.DarkBackGroundColor;
                if (dialog.ShowEditorWithOwner(this) == DialogResult.OK)
                {
                    // An OK result with any other ConnectionMaker value returns without changing
                    // anything and without writing the abort log line.
                    if (dialog.ConnectionMaker == ConnectionChoice.NewConnectionNetwork)
                    {
                        // Names are unique keys in addedProfileMap. A clash is raised as
                        // NameExistsException, so nothing is added and the catch below shows the
                        // localized error.
                        if (this.addedProfileMap.ContainsKey(dialog.EditedConnectionProfile.Profile.Name))
                        {
                            throw new NameExistsException(dialog.EditedConnectionProfile.Profile.Name);
                        }
                        SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Debug, string.Format("ConnectionNetwork: Add profile {0}.", dialog.EditedConnectionProfile.Profile.Name));
                        this.addedProfileMap.Add(dialog.EditedConnectionProfile.Profile.Name, dialog.EditedConnectionProfile);
                        // The list is redrawn and the page marked dirty only once the new profile
                        // is in the map.
                        RefreshConnectionList();
                        this.profilesDirty = true;
                    }
                    return;
                }

                SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Debug, "buttonNewConnection_Click: aborted by user.");
            }
            catch (OutOfMemoryException ex)
            {
                // Out-of-memory failures are only logged, and the user sees no message.
                SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, ex.Message);
            }
            catch (InvalidNameException ex)
            {
                // InvalidNameException is not thrown in this method, so it comes from the calls
                // inside the try. The message is the translated text followed directly by the
                // rejected name.
                string message = Localizer2.Localizer.Translate("ER_DASHBOARD_INVALIDCONNECTION_NAME") + ex.Name;
                SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, message);
                new AppError(message).Show();
            }
            catch (NameExistsException ex)
            {
                string message = Localizer2.Localizer.Translate("ER_DASHBOARD_CONNECTIONNAME_ALREADY_EXIST") + ex.Name;
                SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, message);
                new AppError(message).Show();
            }
        }

        /// <summary>
        /// Ist der Button "Ändern" in der Liste der Netzwerk-Verbindungen gedrückt,
        /// so wird der markierte Eintrag zur Bearbeitung übergeben.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnModifyConnectionClicked(object sender, EventArgs e)
        {
            SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Debug, "ConnectionNetwork.buttonModifyConnection_Click.");

            // With nothing selected the click does nothing. With several entries selected only the
            // first is used.
            if (listviewProfiles.SelectedItems.Count != 0)
            {
                ListViewItem item = null;
                item = listviewProfiles.SelectedItems[0];

                // Only entries whose Tag is PhonebookSettings in Editable state may be changed.
                // The text of the second column (SubItems[1]) is what EditProfile receives.
                if (item != null && ((ProfileManagerBase.PhonebookSettings)item.Tag).State == ProfileManagerBase.ProfileState.Editable)
                {
                    EditProfile(item.SubItems[1].Text);
                    RefreshConnectionList();
                    this.profilesDirty = true;
                    return;
                }
                
                // Reached for a non-editable entry, which is left as it was.
                new AppError(Localizer2.Localizer.Translate("ER_PROFILE_CANNOT_BE_MODIFIED")).Show();
            }
        }

        #endregion // Private Event Handler Methods

        #region Public Methods

        /// <summary>
        /// Zeig die Netzwerk-Verbindungen in einer Liste an.
        /// </summary>
        public void RefreshConnectionList()
        {
            // OnSortIndexChanged(-1) runs first. Invalidate followed by Update then makes the list
            // view repaint at once instead of waiting for the next paint message.
            OnSortIndexChanged(-1);
            listviewProfiles.Invalidate();
            listviewProfiles.Update();
        }

        #endregion // Public Methods

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose call, not from the
        /// finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The four action buttons sit in one row at y 263, anchored bottom-right. Each is 100 wide
        /// with a 6 pixel gap, giving x 0, 106, 212 and 318. Modify and Remove start disabled. Each
        /// SetChildIndex(…, 0) call brings a control to the front, so listviewProfiles, handled
        /// last, ends up frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonSetDefault = new Button();
            this.buttonRemoveConnection = new Button();
            this.buttonNewConnection = new Button();
            this.labelConnection = new Label();
            this.pictureBoxConnection = new PictureBox();
            this.easyLine1 = new EasyLine();
            this.buttonModifyConnection = new Button();
            ((ISupportInitialize)this.pictureBoxConnection).BeginInit();
            SuspendLayout();
            this.buttonSetDefault.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.buttonSetDefault.Location = new Point(0, 263);
            this.buttonSetDefault.Name = "buttonSetDefault";
            this.buttonSetDefault.Size = new Size(100, 23);
            this.buttonSetDefault.TabIndex = 29;
            this.buttonSetDefault.Text = "_LB_SET_DEFAULT";
            this.buttonSetDefault.UseVisualStyleBackColor = true;
            this.buttonSetDefault.Click += new EventHandler(this.OnSetDefaultProfile);
            this.buttonRemoveConnection.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.buttonRemoveConnection.Enabled = false;
            this.buttonRemoveConnection.Location = new Point(318, 263);
            this.buttonRemoveConnection.Name = "buttonRemoveConnection";
            this.buttonRemoveConnection.Size = new Size(100, 23);
            this.buttonRemoveConnection.TabIndex = 32;
            this.buttonRemoveConnection.Text = "_LB_DELETE";
            this.buttonRemoveConnection.UseVisualStyleBackColor = true;
            this.buttonRemoveConnection.Click += new EventHandler(this.OnRemoveProfile);
            this.buttonNewConnection.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.buttonNewConnection.Location = new Point(106, 263);
            this.buttonNewConnection.Name = "buttonNewConnection";
            this.buttonNewConnection.Size = new Size(100, 23);
            this.buttonNewConnection.TabIndex = 30;
            this.buttonNewConnection.Text = "_LB_NEW";
            this.buttonNewConnection.UseVisualStyleBackColor = true;
            this.buttonNewConnection.Click += new EventHandler(this.OnNewConnectionClicked);
            this.labelConnection.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.labelConnection.Location = new Point(72, 33);
            this.labelConnection.Name = "labelConnection";
            this.labelConnection.Size = new Size(352, 20);
            this.labelConnection.TabIndex = 26;
            this.labelConnection.Text = "_LB_INFOS_NETWORK_CONNECTIONS";
            this.pictureBoxConnection.Location = new Point(19, 23);
            this.pictureBoxConnection.Name = "pictureBoxConnection";
            this.pictureBoxConnection.Size = new Size(39, 40);
            this.pictureBoxConnection.TabIndex = 34;
            this.pictureBoxConnection.TabStop = false;
            this.easyLine1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.easyLine1.Caption = "_LB_NETWORK_CONNECTIONS_SETTINGS";
            this.easyLine1.Location = new Point(2, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new Size(430, 15);
            this.easyLine1.TabIndex = 25;
            this.easyLine1.TitleLeftSpace = 0;
            this.buttonModifyConnection.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.buttonModifyConnection.Enabled = false;
            this.buttonModifyConnection.Location = new Point(212, 263);
            this.buttonModifyConnection.Name = "buttonModifyConnection";
            this.buttonModifyConnection.Size = new Size(100, 23);
            this.buttonModifyConnection.TabIndex = 35;
            this.buttonModifyConnection.Text = "_LB_MODIFY";
            this.buttonModifyConnection.UseVisualStyleBackColor = true;
            this.buttonModifyConnection.Click += new EventHandler(this.OnModifyConnectionClicked);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.buttonSetDefault);
            base.Controls.Add(this.labelConnection);
            base.Controls.Add(this.buttonModifyConnection);
            base.Controls.Add(this.buttonNewConnection);
            base.Controls.Add(this.pictureBoxConnection);
            base.Controls.Add(this.buttonRemoveConnection);
            base.Controls.Add(this.easyLine1);
            base.Name = "ConnectionNetwork";
            base.Controls.SetChildIndex(this.easyLine1, 0);
            base.Controls.SetChildIndex(this.buttonRemoveConnection, 0);
            base.Controls.SetChildIndex(this.pictureBoxConnection, 0);
            base.Controls.SetChildIndex(this.buttonNewConnection, 0);
            base.Controls.SetChildIndex(this.buttonModifyConnection, 0);
            base.Controls.SetChildIndex(this.labelConnection, 0);
            base.Controls.SetChildIndex(this.buttonSetDefault, 0);
            base.Controls.SetChildIndex(this.listviewProfiles, 0);
            ((ISupportInitialize)this.pictureBoxConnection).EndInit();
            ResumeLayout(false);
        }
    }
}
