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
			phone = iPhone;
			syncItemsChanged = new ArrayList();
			curStep = SyncStep.Init;
			InitializeComponent();
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			components = new System.ComponentModel.Container();
			syncStateTimer = new Timer(components);
			syncStateTimer.Interval = 1000;
			syncStateTimer.Tick += new EventHandler(OnTimer);
			// The items report their settings while they are initialized, so the handlers come
			// first.
			syncItems.SettingsChanged = new SyncCustomControl.ControlSettingsHandler(OnSettingsChanged);
			syncProgress.SettingsChanged = new SyncCustomControl.ControlSettingsHandler(OnProgressSettingsChanged);
			syncItems.ControlResized = new SyncCustomControl.ControlResizedHandler(Resize);
			syncProgress.ControlResized = new SyncCustomControl.ControlResizedHandler(Resize);
			syncProgress.ProgressFinished = new SyncProgress.ProgressFinishedHandler(OnProgressFinished);
			syncItems.InitItems(phone);
			syncProgress.InitProgress(phone);
			Load += new EventHandler(OnSmartSyncLoad);
		}

		private void OnSmartSyncLoad(object sender, EventArgs e)
		{
			syncStep1();
			syncStateTimer.Start();
		}

		/// <summary>
		/// The progress panel ends its run on its worker thread; the form goes back to the items
		/// panel on its own thread.
		/// </summary>
		private void OnProgressFinished()
		{
			BeginInvoke(new MethodInvoker(AdvanceStep));
		}

		/// <summary>
		/// An item that ended its run has its outcome (date, state) shown once the items panel is
		/// back.
		/// </summary>
		private void OnProgressSettingsChanged(IEraseAleaSettings iItem)
		{
			BeginInvoke(new MethodInvoker(syncItems.ReloadSettings));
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
