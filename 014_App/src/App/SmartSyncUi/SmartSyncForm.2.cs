namespace App.SmartSyncUi
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using App.CallLists;
	using App.Localization;
	using App.Logging;
	using B;

	public partial class SmartSyncForm
	{
		/// <summary>
		/// SmartSync of iPhone: its items panel opens first; a changed item enables Sync.
		/// </summary>
		public SmartSyncForm(PhoneBase iPhone)
		{
			sd = iPhone;
			syncItemsChanged = new ArrayList();
			curStep = SyncStep.Init;
			InitializeComponent();
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			components = new System.ComponentModel.Container();
			syncStateTimer = new Timer(components);
			syncStateTimer.Interval = 1000;
			syncStateTimer.Tick += new EventHandler(OnTimer);
			syncItems.InitItems(sd);
			syncProgress.InitProgress(sd);
			syncItems.SettingsChanged = new SyncCustomControl.ControlSettingsHandler(OnSettingsChanged);
			syncItems.ControlResized = new SyncCustomControl.ControlResizedHandler(Resize);
			syncProgress.ControlResized = new SyncCustomControl.ControlResizedHandler(Resize);
			syncProgress.ProgressFinished = new SyncProgress.ProgressFinishedHandler(AdvanceStep);
			Load += new EventHandler(OnSmartSyncLoad);
		}

		private void OnSmartSyncLoad(object sender, EventArgs e)
		{
			syncStep1();
			syncStateTimer.Start();
		}

		/// <summary>
		/// Starts synchronising the changed items.
		/// </summary>
		private void OnSyncClick(object sender, EventArgs e)
		{
			if (curStep == SyncStep.Settings)
			{
				AdvanceStep();
			}
		}
	}
}
