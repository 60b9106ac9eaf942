/*
 * Shows SMS, MMS and synchronization settings for a phone. Each combo box maps its selected index
 * straight to an enum, and the radio buttons map to ConfirmationMode. Mode handlers save the mode
 * through the parent SettingsForm only while it reports a connection. On load, visible controls
 * move up to close gaps left by hidden top rows.
 */
using System;
using System.Windows.Forms;
using App.Logging;

namespace ConnectionParameters
{
	public partial class MessagesPanel : UserControl
	{
		#region Fields

        private string oldLabelText = "Messages_Apply";
		private SettingsForm settings;
		private App.CallLists.PhoneBase phone;
		#endregion

		#region Constructor

		public MessagesPanel(App.CallLists.PhoneBase phone, SettingsForm parent)
		{
			settings = parent;

			InitializeComponent();

			this.phone = phone;
			LoadPhoneSettings(phone);
		}

		private void ApplyAndNotify()
		{
			// While disconnected nothing is saved; the choice remains only on the radio buttons.
			if (!settings.IsConnected())
				return;
			
			this.settings.SaveUpdateMode(this.UpdateMode, SettingsForm.SettingsPage.PhoneMessages);
		}
		#endregion

		#region OnLoad

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Example: a hidden check box gives 48-23=25; if the class combo is also hidden, 72-48
			// adds 24, so the rows move up 49 pixels.
			int top = 0;
			if (!checkBoxAskAck.Visible)
				top += comboBoxClass.Top - checkBoxAskAck.Top;
			if (!comboBoxClass.Visible)
				top += comboBoxValidityPeriod.Top - comboBoxClass.Top;

			foreach (Control c in Controls)
			{
				// Matches the designer Name values, so the section title and its icon stay put;
				// hidden controls keep their place.
				if (c.Name == "easyLine1" || c.Name == "pictureBoxMessages" || !c.Visible)
					continue;

				c.Top -= top;
			}
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// These handlers run on MouseUp, and OnModeClick on Click (a choice made with the keyboard
		/// too); setting UpdateMode in code does not apply a mode.
		/// </summary>
		private void OnModeAutomaticMouseUp(object sender, MouseEventArgs e)
		{
			UpdateMode = ConfirmationMode.Automatic;
			ApplyAndNotify();
		}

		private void OnModeAskUserMouseUp(object sender, MouseEventArgs e)
		{
			UpdateMode = ConfirmationMode.AskUser;
			ApplyAndNotify();
		}

		private void OnModeManuaMouseUp(object sender, MouseEventArgs e)
		{
			UpdateMode = ConfirmationMode.Manual;
			ApplyAndNotify();
		}

		/// <summary>
		/// A mouse choice raises both Click and MouseUp, so ApplyAndNotify can run twice for it.
		/// </summary>
		private void OnModeClick(object sender, EventArgs e)
		{
			ApplyAndNotify();
		}
		#endregion

		#region Properties

		public StorageLocation ClassSMS
		{
			// SelectedIndex is -1 when nothing is selected and is cast unchanged.
			get { return (StorageLocation) comboBoxClass.SelectedIndex; }
		}

		public CacheRetention ValidityPeriod
		{
			get { return (CacheRetention) comboBoxValidityPeriod.SelectedIndex; }
			// The enum value is used as an index and must lie within the items of the list.
			set { comboBoxValidityPeriod.SelectedIndex = (int) value; }
		}
	
		public MmsSizeLimit SizeMMS
		{
			get { return (MmsSizeLimit) comboBoxMMSMaxSize.SelectedIndex; }
			set { comboBoxMMSMaxSize.SelectedIndex = (int) value; }
		}

		public MmsDelay DelayMMS
		{
			get { return (MmsDelay) comboBoxDelay2Objects.SelectedIndex; }
			set { comboBoxDelay2Objects.SelectedIndex = (int) value; }
		}

		public MmsFileCountLimit NumberOfFilesMMS
		{
			get { return (MmsFileCountLimit) comboBoxNumberofFiles.SelectedIndex; }
			set { comboBoxNumberofFiles.SelectedIndex = (int) value; }
		}

		public ConfirmationMode UpdateMode
		{
			get	
			{ 
				// With no button checked this reports Manual.
				return radioButtonAutomatic.Checked? ConfirmationMode.Automatic :
					radioButtonAskUser.Checked? ConfirmationMode.AskUser : 
					ConfirmationMode.Manual;
			}
			set
			{
				switch (value)
				{
					case ConfirmationMode.Automatic	:	radioButtonAutomatic.Checked = true; break;
					case ConfirmationMode.AskUser		:	radioButtonAskUser.Checked = true; break;
					default		:	radioButtonManual.Checked = true; break;
				}
			}
		}
		#endregion

		private void OnComboBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			// Handled drops the key: only '+', digits and backspace (0x8) get through, so 'a' is
			// rejected.
			e.Handled = "+0123456789".IndexOf(e.KeyChar) == -1 && e.KeyChar != 0x8;
		}

		private void OnComboBoxValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // e.Cancel is never set, so focus can leave with an error showing; 15 characters pass,
            // 16 are too long.
            if (String.IsNullOrEmpty(textBoxSMSC.Text))
                errorProvider.SetError(textBoxSMSC,
                    Localizer2.GetWord("ER_PHONE_NUMBER_EMPTY"));
            else if (textBoxSMSC.TextLength >= 16)
                errorProvider.SetError(textBoxSMSC,
                    Localizer2.GetWord("ER_PHONE_NUMBER_TOO_LONG"));
            else
                errorProvider.SetError(textBoxSMSC, "");
		}
	}
}
