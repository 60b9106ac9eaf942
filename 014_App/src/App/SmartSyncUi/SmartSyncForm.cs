namespace App.SmartSyncUi
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using App.Logging;
	using B;

	using App.CallLists;
	public partial class SmartSyncForm : Form
	{
		// current step of this smart sync
		enum SyncStep {
			/// <summary>
			/// Each value is handled in AdvanceStep, which moves Init to Settings and then switches
			/// between Settings and Progress.
			/// </summary>
			Init,		// initializing, the items panel will be showed after init
			Settings,	// interacting with the items panel
			Progress,	// progress panel showing
		};

		#region Private members
		private PhoneBase phone;

		private Timer syncStateTimer;

		private ArrayList syncItemsChanged;

		private SyncStep curStep;

		private IContainer components;
		private Button btnClose;
		private Button btnSync;
		private SyncItems syncItems;
		private SyncProgress syncProgress;
		private Panel f_buttonsPanel;
		#endregion Private members
		
		/// <summary>
		/// private method Resize: the form grows or shrinks by iAmount and the sync panels fill
		/// the room above the buttons, so a collapsing panel is 0 high once that room is gone,
		/// whatever height earlier runs left a hidden panel at.
		/// </summary>
		/// <param name="iAmount">
		/// An integer indicating the amount to change.
		/// </param>
		private void Resize(int iAmount)
		{
			Size = new System.Drawing.Size(Size.Width, Size.Height + iAmount);
			syncItems.Height = syncProgress.Height = Math.Max(0, f_buttonsPanel.Top);
		}

		private void OnSettingsChanged(IEraseAleaSettings iItem)
		{
			TraceLog.Write("SmartSync::OnSettingsChanged");

			// Each changed item is recorded only once; this list is the set handed to
			// StartSynchronization.
			if (!syncItemsChanged.Contains(iItem))
			{
				syncItemsChanged.Add(iItem);
			}

			// Sync is enabled only when at least one recorded item is really changed and the phone
			// is connected.
			btnSync.Enabled = false;

			foreach (IEraseAleaSettings _Item in syncItemsChanged)
			{
				if (_Item.IsChanged() && phone.IsConnected)
				{
					btnSync.Enabled = true;
					return;
				}
			}


			// This end trace is skipped when an item enables the Sync button and the method
			// returns early.
			TraceLog.WriteEnd("SmartSync::OnSettingsChanged");
		}

		/// <summary>
		/// Reload the settings of the items and advance to the next step
		/// </summary>
		private void syncStep1()
		{
			syncItems.ReloadSettings();

			AdvanceStep();
		}

		/// <summary>
		/// Adjust status of the 'Sync' button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnTimer(object sender, System.EventArgs e)
		{
			// Rechecked on each tick because the phone can disconnect or the changes can be
			// reverted while the dialog is open.
			foreach (IEraseAleaSettings _Item in syncItemsChanged)
			{
				if (_Item.IsChanged() && phone.IsConnected)
				{
					btnSync.Enabled = true;
					return;
				}
			}

			btnSync.Enabled = false;
		}

		#region Public members and methods
		/// <summary>
		/// Step one of sync, either triggered by a click of the 'Sync' button or
		/// fired directly after initializing.
		/// </summary>
		public void AdvanceStep()
		{
			switch (curStep) {
				case SyncStep.Init:
					TraceLog.Write("Show the items panel first");
					syncItems.Expand();
					curStep = SyncStep.Settings;
					break;
				case SyncStep.Settings:
					TraceLog.Write("Go to progress step");
					btnSync.Enabled = false;
					btnClose.Text = Localizer2.Localizer.Translate("LB_CANCEL");
					// The timer is stopped during progress so it cannot turn the Sync button back
					// on while synchronization runs.
					syncStateTimer.Stop();
					syncItems.Collapse();
					syncProgress.Expand();
					// The step is set before synchronization starts, so the Close button cancels
					// from then on.
					curStep = SyncStep.Progress;
					syncProgress.StartSynchronization(syncItemsChanged);
					break;
				case SyncStep.Progress:
					TraceLog.Write("Return to settings step");
					btnSync.Enabled = true;
					btnClose.Text = Localizer2.Localizer.Translate("LB_CLOSE");
					syncStateTimer.Start();
					syncProgress.Collapse();
					syncItems.Expand();
					curStep = SyncStep.Settings;
					break;
			}
		}

		private void OnClose(object sender, System.EventArgs e)
		{
			TraceLog.Write("SmartSync::ButtonClose::Clicked");

			switch (curStep) {
				case SyncStep.Progress:
					// While synchronization runs, Close only cancels the items; the step changes
					// back to Settings only through AdvanceStep.
					syncProgress.CancelItems();
					break;
				case SyncStep.Settings:
					// In the Init step the button does nothing, so the dialog cannot close before
					// the items panel is shown.
					Close();
					break;
			}

			TraceLog.WriteEnd("SmartSync::ButtonClose::Clicked");
		}
		#endregion Public members and methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSync = new System.Windows.Forms.Button();
			this.syncProgress = new SyncProgress();
			this.syncItems = new SyncItems();
			this.f_buttonsPanel = new System.Windows.Forms.Panel();
			this.f_buttonsPanel.SuspendLayout();
			this.SuspendLayout();

			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(382, 8);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "_LB_CLOSE";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.OnClose);

			this.btnSync.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSync.Location = new System.Drawing.Point(265, 8);
			this.btnSync.Name = "btnSync";
			this.btnSync.Size = new System.Drawing.Size(111, 23);
			this.btnSync.TabIndex = 1;
			this.btnSync.Text = "_LB_SMARTSYNC_MAIN_BUTTON_SYNC";
			this.btnSync.UseVisualStyleBackColor = true;
			this.btnSync.Click += new System.EventHandler(this.OnSyncClick);

			this.syncProgress.ControlResized = null;
			this.syncProgress.Dock = System.Windows.Forms.DockStyle.Fill;
			this.syncProgress.Location = new System.Drawing.Point(0, 0);
			this.syncProgress.Margin = new System.Windows.Forms.Padding(4);
			this.syncProgress.Name = "syncProgress";
			this.syncProgress.ProgressFinished = null;
			this.syncProgress.SettingsChanged = null;
			this.syncProgress.Size = new System.Drawing.Size(469, 347);
			this.syncProgress.TabIndex = 4;
			this.syncProgress.Visible = false;

			this.syncItems.ControlResized = null;
			this.syncItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.syncItems.Location = new System.Drawing.Point(0, 0);
			this.syncItems.Margin = new System.Windows.Forms.Padding(4);
			this.syncItems.Name = "syncItems";
			this.syncItems.SettingsChanged = null;
			this.syncItems.Size = new System.Drawing.Size(469, 347);
			this.syncItems.TabIndex = 3;

			this.f_buttonsPanel.Controls.Add(this.btnClose);
			this.f_buttonsPanel.Controls.Add(this.btnSync);
			this.f_buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.f_buttonsPanel.Location = new System.Drawing.Point(0, 347);
			this.f_buttonsPanel.Name = "f_buttonsPanel";
			this.f_buttonsPanel.Size = new System.Drawing.Size(469, 46);
			this.f_buttonsPanel.TabIndex = 5;
			
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(469, 393);
			this.ControlBox = false;
			this.Controls.Add(this.syncProgress);
			this.Controls.Add(this.syncItems);
			this.Controls.Add(this.f_buttonsPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SmartSync";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "_LB_SMARTSYNC_MAIN_TITLE";
			this.f_buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
