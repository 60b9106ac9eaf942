using System;
using System.ComponentModel;
using System.Windows.Forms;
using App.Gallery;
using App.Localization;
using App.Logging;
using k;
using Configuration;

namespace App.Contacts
{
	public partial class ContactEditorForm
	{
		/// <summary>
		/// The editor of iContact, whose folder keeps what iCaps allows; iTemplates are the
		/// contacts of the folder (their values are offered while typing), iFreePositions the free
		/// SIM places from iMinIndex to iMaxIndex. OK writes the fields back to iContact.
		/// </summary>
		public ContactEditorForm(PhoneForm iPhoneForm, Contact iContact, Capabilities iCaps, Contact[] iTemplates, int[] iFreePositions, int iMinIndex, int iMaxIndex)
		{
			this.phoneForm = iPhoneForm;
			this.contact = iContact;
			this.caps = iCaps;
			this.editMode = ContactEditorForm.EditModeNew;
			this.InitializeComponent();
			ProfessionalColorTable colors = Localizer2.CurSkin != null ? Localizer2.CurSkin.ColorTable : new ProfessionalColorTable();
			this.editor = new ContactEditor(iContact, iCaps, iTemplates, colors, iFreePositions, iMinIndex, iMaxIndex);
			this.editor.CreateFields();
			this.editor.Dock = DockStyle.Fill;
			this.editor.OnChanged += new ContactEditor.ChangedHandler(this.UpdateOkButton);
			this.panel.Controls.Add(this.editor);
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			this.UpdateOkButton();
		}

		/// <summary>
		/// True when the fields and the phone numbers are acceptable for the folder.
		/// </summary>
		public bool IsValid()
		{
			return this.ValidateFields() && this.ValidatePhoneNumbers();
		}

		/// <summary>
		/// A close with OK that did not pass validation stays open.
		/// </summary>
		private void OnEditorClosing(object sender, CancelEventArgs e)
		{
			if (!this.cancelled && this.DialogResult == DialogResult.None)
			{
				e.Cancel = true;
			}
		}
	}
}
