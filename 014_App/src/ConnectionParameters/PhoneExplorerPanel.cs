/*
 * Lets the user pick a ConfirmationMode with three radio buttons and reports each accepted choice
 * to a caller-supplied delegate. When a button becomes checked, ConfirmChanges decides: on true
 * the mode is posted to the delegate and kept in savedValue, otherwise savedValue is put back on
 * the buttons.
 */
using System;
using System.Windows.Forms;

namespace ConnectionParameters
{
	public partial class PhoneExplorerPanel : UserControl
	{
		#region Fields

		private Delegate callback;
        /// <summary>
        /// False until OnLoad, so modes set during setup do not reach the callback.
        /// </summary>
        private bool loaded;
        private bool restoringValue;
        private ConfirmationMode savedValue;
		#endregion

		#region Constructor

		public PhoneExplorerPanel(Delegate callback)
		{
			InitializeComponent();
			this.callback = callback;
			LocalizeControls();
		}

		private void ApplyAndNotify()
		{
			if (callback != null && loaded)
			{
				// BeginInvoke posts the call to the UI thread's message queue, so the callback
				// runs after this handler returns, with the mode as its one argument.
				BeginInvoke(callback, UpdateMode);
			}
            
            // Updated even before load, so a mode set then becomes the one to restore.
            savedValue = UpdateMode;
		}
		#endregion

		#region OnLoad
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			loaded = true;
            savedValue = UpdateMode;
		}
		#endregion

		#region Event handlers

		private void OnModeAutomaticCheckedChanged(object sender, EventArgs e)
		{
            // CheckedChanged fires for the button losing the check as well; this test keeps only
            // the newly checked one.
            if (radioButtonAutomatic.Checked)
            {
                if (ConfirmChanges())
                {
			        ApplyAndNotify();
                    restoringValue = false;
                }
                else
                {
                    // Set before the restore, so it is already true while the restored button's
                    // CheckedChanged runs.
                    restoringValue = true;
                    UpdateMode = savedValue;
                }
            }
		}

		private void OnModeAskUserCheckedChanged(object sender, EventArgs e)
		{
            if (radioButtonAskUser.Checked)
            {
                if (ConfirmChanges())
                {
                    ApplyAndNotify();
                    restoringValue = false;
                }
                else
                {
                    restoringValue = true;
                    UpdateMode = savedValue;
                }
            }
		}

		private void OnModeManualCheckedChanged(object sender, EventArgs e)
		{
            if (radioButtonManual.Checked)
            {
                if (ConfirmChanges())
                {
                    ApplyAndNotify();
                    restoringValue = false;
                }
                else
                {
                    restoringValue = true;
                    UpdateMode = savedValue;
                }
            }
		}

		#endregion

		#region Methods

		public ConfirmationMode UpdateMode
		{
			get	
			{ 
				return radioButtonAutomatic.Checked? ConfirmationMode.Automatic :
					radioButtonAskUser.Checked? ConfirmationMode.AskUser : 
				ConfirmationMode.Manual;
			}
			set
			{
				switch (value)
				{
					case ConfirmationMode.Automatic	: radioButtonAutomatic.Checked = true; break;
					case ConfirmationMode.AskUser		: radioButtonAskUser.Checked = true; break;
					default		: radioButtonManual.Checked = true; break;
				}
			}
		}

		public void ResetState()
		{
		}
		#endregion
	}
}
