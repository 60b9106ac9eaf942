using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Common;

namespace App.Dialogs
{
    public partial class WirelessProfileForm
    {
        private System.Windows.Forms.TabControl tabControl;
        private WirelessSecurityControl securityControl;

        private void OnProfileNameValidating(object sender, CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(profileNameTextBox.Text))
            {
                errorProvider.SetError(profileNameTextBox, App.Logging.Localizer2.Translate("LB_INVALID_PROFILE_NAME"));
                e.Cancel = true;
                return;
            }
            errorProvider.SetError(profileNameTextBox, string.Empty);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl = new TabControl();
            this.generalTabPage = new TabPage();
            this.securityTabPage = new TabPage();
            this.securityControl = new WirelessSecurityControl();
            this.nextButton = new Button();
            this.cancelButton = new Button();
            this.headerPictureBox = new PictureBox();
            this.logoPictureBox = new PictureBox();
            this.easyLine = new global::ConnectionParameters.EasyLine();
            this.profileNameLabel = new Label();
            this.profileNameTextBox = new TextBox();
            this.ssidLabel = new Label();
            this.ssidTextBox = new TextBox();
            this.modeLabel = new Label();
            this.infrastructureRadioButton = new RadioButton();
            this.adHocRadioButton = new RadioButton();
            this.passwordCheckBox = new CheckBox();
            this.passwordTextBox = new TextBox();
            this.errorProvider = new ErrorProvider(this.components);
            this.SuspendLayout();
            this.headerPictureBox.Location = new Point(0, 0);
            this.headerPictureBox.Size = new Size(420, 50);
            this.logoPictureBox.Location = new Point(370, 5);
            this.logoPictureBox.Size = new Size(40, 40);
            this.easyLine.Location = new Point(5, 52);
            this.easyLine.Size = new Size(410, 15);
            this.profileNameLabel.Location = new Point(8, 15);
            this.profileNameLabel.Size = new Size(110, 20);
            this.profileNameLabel.Text = "_LB_PROFILE_NAME";
            this.profileNameTextBox.Location = new Point(120, 12);
            this.profileNameTextBox.Name = "profileNameTextBox";
            this.profileNameTextBox.Size = new Size(260, 20);
            this.profileNameTextBox.Validating += new CancelEventHandler(this.OnProfileNameValidating);
            this.ssidLabel.Location = new Point(8, 45);
            this.ssidLabel.Size = new Size(110, 20);
            this.ssidLabel.Text = "_LB_SSID";
            this.ssidTextBox.Location = new Point(120, 42);
            this.ssidTextBox.Name = "ssidTextBox";
            this.ssidTextBox.Size = new Size(260, 20);
            this.ssidTextBox.Validating += new CancelEventHandler(this.OnSsidValidating);
            this.modeLabel.Location = new Point(8, 75);
            this.modeLabel.Size = new Size(110, 20);
            this.modeLabel.Text = "_LB_NETWORK_MODE";
            this.infrastructureRadioButton.Checked = true;
            this.infrastructureRadioButton.Location = new Point(120, 72);
            this.infrastructureRadioButton.Size = new Size(130, 20);
            this.infrastructureRadioButton.Text = "_LB_INFRASTRUCTURE";
            this.adHocRadioButton.Location = new Point(250, 72);
            this.adHocRadioButton.Size = new Size(130, 20);
            this.adHocRadioButton.Text = "_LB_AD_HOC";
            this.passwordCheckBox.Location = new Point(8, 105);
            this.passwordCheckBox.Size = new Size(110, 20);
            this.passwordCheckBox.Text = "_LB_PASSWORD";
            this.passwordCheckBox.CheckedChanged += new EventHandler(this.OnProfilePasswordCheckedChanged);
            this.passwordTextBox.Location = new Point(120, 102);
            this.passwordTextBox.Size = new Size(260, 20);
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.Visible = false;
            this.generalTabPage.Controls.AddRange(new Control[] { this.profileNameLabel, this.profileNameTextBox, this.ssidLabel, this.ssidTextBox, this.modeLabel, this.infrastructureRadioButton, this.adHocRadioButton, this.passwordCheckBox, this.passwordTextBox });
            this.generalTabPage.Text = "_LB_GENERAL";
            this.securityControl.Location = new Point(4, 4);
            this.securityTabPage.Controls.Add(this.securityControl);
            this.securityTabPage.Text = "_LB_NETWORK_SECURITY";
            this.tabControl.Controls.Add(this.generalTabPage);
            this.tabControl.Controls.Add(this.securityTabPage);
            this.tabControl.Location = new Point(5, 70);
            this.tabControl.Size = new Size(410, 300);
            this.nextButton.Location = new Point(259, 378);
            this.nextButton.Size = new Size(75, 23);
            this.nextButton.Text = "_LB_NEXT";
            this.nextButton.Click += new EventHandler(this.OnNextButtonClick);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(340, 378);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "_LB_CANCEL";
            this.AcceptButton = this.nextButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(420, 410);
            this.Controls.AddRange(new Control[] { this.logoPictureBox, this.headerPictureBox, this.easyLine, this.tabControl, this.nextButton, this.cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WirelessProfileForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// The wireless profiles that ProfileListForm lists.
    /// </summary>
    public class ProfileCollection : List<Quasato.Connection.ConnectionProfile>
    {
    }

    public partial class ProfileListForm
    {
        private System.Windows.Forms.ListView profileListView;

        /// <summary>
        /// Removes the selected profiles from the list and from the profiles it shows.
        /// </summary>
        private void OnDelete(object sender, EventArgs e)
        {
            foreach (ListViewItem item in new System.Collections.ArrayList(profileListView.SelectedItems))
            {
                this.Remove(item);
            }
        }

        /// <summary>
        /// Removes every profile.
        /// </summary>
        private void OnDeleteAll(object sender, EventArgs e)
        {
            foreach (ListViewItem item in new System.Collections.ArrayList(profileListView.Items))
            {
                this.Remove(item);
            }
        }

        private void Remove(ListViewItem iItem)
        {
            if (profiles != null)
            {
                profiles.Remove(iItem.Tag as Quasato.Connection.ConnectionProfile);
            }
            profileListView.Items.Remove(iItem);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.profileListView = new ListView();
            this.profileGrid = new DataGridView();
            this.addButton = new Button();
            this.editButton = new Button();
            this.deleteButton = new Button();
            this.closeButton = new Button();
            this.helpProvider = new HelpProvider();
            this.toolTip = new ToolTip(this.components);
            ((ISupportInitialize)this.profileGrid).BeginInit();
            this.SuspendLayout();
            this.profileListView.Columns.Add("_LB_PROFILE_NAME");
            this.profileListView.Columns.Add("_LB_SSID");
            this.profileListView.FullRowSelect = true;
            this.profileListView.Location = new Point(10, 10);
            this.profileListView.Size = new Size(380, 250);
            this.profileListView.View = View.Details;
            this.profileListView.ColumnWidthChanged += delegate { this.OnColumnHeadersResized(this, EventArgs.Empty); };
            this.profileListView.KeyDown += new KeyEventHandler(this.OnProfileListViewKeyDown);
            this.profileGrid.Location = new Point(10, 10);
            this.profileGrid.Size = new Size(380, 250);
            this.profileGrid.Visible = false;
            this.addButton.Location = new Point(400, 10);
            this.addButton.Size = new Size(75, 23);
            this.addButton.Text = "_LB_ADD";
            this.editButton.Location = new Point(400, 40);
            this.editButton.Size = new Size(75, 23);
            this.editButton.Text = "_LB_EDIT";
            this.deleteButton.Location = new Point(400, 70);
            this.deleteButton.Size = new Size(75, 23);
            this.deleteButton.Text = "_LB_DELETE";
            this.deleteButton.Click += new EventHandler(this.OnDelete);
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Location = new Point(400, 237);
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.Text = "_LB_CLOSE";
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(485, 270);
            this.Controls.AddRange(new Control[] { this.profileListView, this.profileGrid, this.addButton, this.editButton, this.deleteButton, this.closeButton });
            this.Name = "ProfileListForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Resize += new EventHandler(this.OnResized);
            ((ISupportInitialize)this.profileGrid).EndInit();
            this.ResumeLayout(false);
        }
    }
}
