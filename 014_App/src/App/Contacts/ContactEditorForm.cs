/*
 * Dialog that hosts a ContactEditor for one contact, with a resizable panel above OK and Cancel
 * buttons. OK saves only in the new and edit modes, and only after validation; Cancel and every
 * other OK path close with DialogResult.Cancel. UpdateOkButton keeps canSave in step with the OK
 * button's enabled state, and OnOkClick relies on it. When a phone form is attached, the dialog
 * adjusts that form's topmost state as it shows and closes, and on showing it moves focus to the
 * first field at tab index 10.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App.Export;
using App.Gallery;
using App.Logging;
using k;
using Configuration;

namespace App.Contacts
{
	public partial class ContactEditorForm : Form
	{
		/// <summary>
		/// Edit modes 0 to 3. OnOkClick saves only for values up to EditModeEdit, so the view and
		/// locked modes never save.
		/// </summary>
		public const int EditModeNew = 0;
		public const int EditModeEdit = 1;
		public const int EditModeView = 2;
		public const int EditModeLocked = 3;
		/// <summary>
		/// UpdateOkButton keeps this equal to okButton.Enabled, and OnOkClick clears it after each
		/// click.
		/// </summary>
		private bool canSave;
		private Contact contact;
		private Capabilities caps;
		/// <summary>
		/// The Cancel button sets this to true, and each OK click starts by setting it to false.
		/// </summary>
		private bool cancelled;
		private ContactEditor editor;
		private Panel panel;
		private Button cancelButton;
		private Button okButton;
		private int editMode;
		private PhoneForm phoneForm;

		/// <summary>
		/// Tab index at which FocusField starts searching when the dialog becomes visible.
		/// </summary>
		public const int FocusStartTabIndex = 10;

		private static string Localize(string iId)
		{
			return Localizer2.Localizer.Translate(iId);
		}

		/// <summary>
		/// Builds a new ToolStripButton from each item's Text, Image and Name and adds that button
		/// to iToolStrip; the given items themselves are not added.
		/// </summary>
		private void AddToolStripButtons(ToolStrip iToolStrip, ToolStripItem[] iItems)
		{
			foreach (ToolStripItem toolStripItem in iItems)
			{
				ToolStripButton toolStripButton = new ToolStripButton(toolStripItem.Text, toolStripItem.Image);
				toolStripButton.Name = toolStripItem.Name;
				iToolStrip.Items.Add(toolStripButton);
			}
		}

		/// <summary>
		/// Walks the editor's controls looking for the one whose TabIndex equals the target. A
		/// visible match gives focus to its first child that is not a Label, and the walk
		/// continues. A hidden match raises the target by one, so a control later in the collection
		/// with the next tab index is tried. Example: start 10, control 10 is hidden and control 11
		/// is visible and later in the list, so the first input child of control 11 is focused.
		/// </summary>
		private void FocusField(int startTabIndex)
		{
			int num = startTabIndex;
			foreach (Control control in this.editor.Controls)
			{
				if (control.TabIndex == num)
				{
					if (control.Visible)
					{
						foreach (Control control2 in control.Controls)
						{
							// Labels are passed over so that focus lands on the first child that
							// takes input.
							if (control2.GetType() != typeof(Label))
							{
							    control2.Focus();

								control2.Select();
								break;
							}
						}
						continue;
					}
					num++;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.panel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // f_Panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.Location = new System.Drawing.Point(12, 12);
            this.panel.Name = "f_Panel";
            this.panel.Size = new System.Drawing.Size(620, 240);
            this.panel.TabIndex = 2;
            // 
            // buttonCancel
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(557, 258);
            this.cancelButton.Name = "buttonCancel";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "_LB_CANCEL";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(OnCancelClick);
            // 
            // buttonOk
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(476, 258);
            this.okButton.Name = "buttonOk";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "_LB_OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOkClick);
            // 
            // ContactEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(644, 293);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.panel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContactEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "_LB_CONTACT_EDITOR";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnEditorFormClosed);
            this.VisibleChanged += new System.EventHandler(OnEditorVisibleChanged);
            this.Closing += new System.ComponentModel.CancelEventHandler(OnEditorClosing);
            this.Load += new System.EventHandler(OnEditorLoad);
            this.ResumeLayout(false);
		}

		/// <summary>
		/// An editor with no data disables OK and blocks saving; any data enables both.
		/// </summary>
		private void UpdateOkButton()
		{
			if (this.editor.HasNoData())
			{
				this.okButton.Enabled = false;
				this.canSave = false;
				return;
			}
			this.okButton.Enabled = true;
			this.canSave = true;
		}

		/// <summary>
		/// Shows an error dialog and fails when the editor holds fewer phone numbers than the
		/// capabilities' minimum for PHONE. With no capabilities set, the check always passes.
		/// Example: a minimum of 1 with 0 numbers shows the dialog and returns false.
		/// </summary>
		private bool ValidatePhoneNumbers()
		{
			int num = this.editor.PhoneCount();
			if (this.caps != null && num < this.caps.GetMinCount(Capabilities.CapabilityFlag.PHONE))
			{
				string @string = ContactEditorForm.Localize("MG_PHONE_NUMBER_REQUIRED");
				new AppError(ContactEditorForm.Localize("LB_ERROR"), @string).ShowDialog(this);
				return false;
			}
			return true;
		}

		/// <summary>
		/// A read-only editor skips the field checks and passes.
		/// </summary>
		private bool ValidateFields()
		{
			bool flag = true;
			if (!this.editor.ReadOnly)
			{
				flag = this.editor.ValidateFields();
			}
			return flag;
		}

		/// <summary>
		/// Setting DialogResult on a form shown modally closes it.
		/// </summary>
		private void OnCancelClick(object sender, EventArgs e)
		{
			this.cancelled = true;
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Saving happens only when the mode is at most 1 (new or edit) and canSave is set; every other path closes
		/// with Cancel. canSave is cleared afterwards, so a second click cannot save twice.
		/// </summary>
		private void OnOkClick(object sender, EventArgs e)
		{
			this.cancelled = false;
			if (this.editMode <= 1 && this.canSave)
			{
				// On invalid input the method returns before DialogResult is set, so the dialog
				// stays open and canSave stays true for another try.
				if (!this.IsValid())
				{
					return;
				}
				// The editor writes its fields into the contact before the OK result closes the
				// form.
				this.editor.SaveToContact();
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				this.DialogResult = DialogResult.Cancel;
			}
			this.canSave = false;
		}

		/// <summary>
		/// Runs on every visibility change but acts only when the dialog becomes visible with a
		/// phone form attached.
		/// </summary>
		private void OnEditorVisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible && this.phoneForm != null)
			{
				if (!this.phoneForm.TopMost)
				{
					this.phoneForm.SuspendTopMost();
				}
				this.FocusField(ContactEditorForm.FocusStartTabIndex);
			}
		}

		/// <summary>
		/// Lets the phone form recompute its topmost state once the editor has closed.
		/// </summary>
		private void OnEditorFormClosed(object sender, FormClosedEventArgs e)
		{
			if (this.phoneForm != null)
			{
				this.phoneForm.UpdateTopMost();
			}
		}

		private void OnEditorLoad(object sender, EventArgs e)
		{
			this.editor.RefreshLayout(null, null);
			// A PhoneBackedContact gets a fixed single border and no size grip; every other
			// contact gets a resizable window no smaller than 300 by 200.
			if (this.editor.Contact.GetType() == typeof(global::App.CallLists.ContactRepository.PhoneBackedContact))
			{
				this.FormBorderStyle = FormBorderStyle.FixedSingle;
				this.SizeGripStyle = SizeGripStyle.Hide;
				return;
			}
			this.MinimumSize = new Size(300, 200);
		}
	}
}
