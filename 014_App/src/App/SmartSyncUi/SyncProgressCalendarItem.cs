/*
 * Runs the calendar side of a two-repository sync for one item, either events or tasks, by
 * overriding the sync hooks of its base item. PrepareSynchronization decides whether to proceed.
 * It stops with a status and a progress message when both repositories are empty, when planned
 * creates and deletes would exceed either repository's capacity, or when no change is planned;
 * otherwise it builds the change list. It is the only place that creates the CalendarSynchronizer,
 * so UpdateFirst and UpdateSecond, which use it without a null check, depend on it having run.
 * Each update brackets its work with begin and end messages and subscribes ReportProgress only
 * while it runs.
 */
using System;
using App.Logging;
using B;

using App.CallLists;
namespace App.SmartSyncUi
{
	internal class SyncProgressCalendarItem : global::SyncItem
	{
		/// <summary>
		/// Null until PrepareSynchronization gets past its empty check; Abort and OnSyncFinished
		/// check for null, but the update methods do not.
		/// </summary>
		private CalendarSynchronizer synchronizer;
		public CalendarSynchronizer Sync
		{
			get
			{
				return this.synchronizer;
			}
		}
		/// <summary>
		/// Builds a localized string keyed by the item kind and the settings' Phonebook, followed
		/// by the repository's own name; any kind other than Events or Tasks yields an empty
		/// string.
		/// </summary>
		public string FirstRepositoryName
		{
			get
			{
				string result = "";
				switch (this.itemKind)
				{
				case ItemKind.Events:
					result = Localizer2.Localizer.Translate("LB_EVENTS_" + this.settings.Phonebook) + " - " + this.calendarRepository.GetName();
					break;
				case ItemKind.Tasks:
					result = Localizer2.Localizer.Translate("LB_TODOS_" + this.settings.Phonebook) + " - " + this.calendarRepository.GetName();
					break;
				}
				return result;
			}
		}
		/// <summary>
		/// NotSupported is checked second, so an item that is both disabled and unsupported ends up
		/// NotSupported.
		/// </summary>
		public SyncProgressCalendarItem(PhoneBase iPhone, IEraseAleaSettings iItem, ItemKind iType) : base(iPhone, iType, iItem)
		{
			if (!this.settings.Enabled)
			{
				this.status = SyncStatus.NotEnabled;
			}
			if (!this.settings.Supported)
			{
				this.status = SyncStatus.NotSupported;
			}
		}
		/// <summary>
		/// Completes only when the base reports success, and calls Complete on one object only: the
		/// portal sync if one exists, otherwise the local synchronizer if it was created.
		/// </summary>
		public override bool OnSyncFinished()
		{
			bool functionReturnValue = base.OnSyncFinished();
			if (functionReturnValue)
			{
				if (this.PortalCalendarSync != null)
				{
					this.PortalCalendarSync.Complete();
				}
				else if (this.synchronizer != null)
				{
					this.synchronizer.Complete();
				}
			}
			return functionReturnValue;
		}
		/// <summary>
		/// Both repository hooks pass the erase flag through unchanged; they differ only in which
		/// repository and display name they hand to SyncRepository.
		/// </summary>
		protected override bool SyncFirstRepository(bool bEraseAlea)
		{
			return this.SyncRepository(this.calendarRepository, this.FirstRepositoryName, bEraseAlea);
		}
		protected override bool SyncSecondRepository(bool bEraseAlea)
		{
			return this.SyncRepository(this.secondRepository, this.SecondRepositoryName, bEraseAlea);
		}
		protected override bool PrepareSynchronization()
		{
			TraceLog.Debug("SyncProgressCalendarItem.PrepareSynchronization [begin]");
			// Empty means GetItems returns no items in either repository; this sets the status
			// Empty, which is distinct from NoChange below.
			if (this.calendarRepository.GetItems().Length == 0 && this.secondRepository.GetItems().Length == 0)
			{
				TraceLog.Debug("SyncProgressCalendarItem.PrepareSynchronization [nothing to synchronize]");
				this.status = SyncStatus.Empty;
				this.ProgressInformation(new NoChangeMessage(this));
				return false;
			}
			this.synchronizer = new CalendarSynchronizer(this.FirstRepositoryName, this.calendarRepository, this.SecondRepositoryName, this.secondRepository, (CalendarSettings)this.settings);
			// The projected size is current items plus planned creates minus planned deletes. For
			// example, with capacity 100, 95 items, 10 to create and 3 to delete, 95 + 10 - 3 =
			// 102 exceeds 100 and the item becomes OutOfBound. The first repository is checked
			// before the second, so only the first overflow is reported.
			if (this.calendarRepository.GetMaxCount() < this.calendarRepository.GetItems().Length + this.synchronizer.FirstToCreate - this.synchronizer.FirstToDelete)
			{
				TraceLog.Debug("SyncProgressCalendarItem.PrepareSynchronization [repository 1 overflow]");
				this.status = SyncStatus.OutOfBound;
				// Passes the net change (creates minus deletes), the current count and the
				// capacity so the message can show the shortfall.
				this.ProgressInformation(new OutOfBoundMessage(this.synchronizer.FirstToCreate - this.synchronizer.FirstToDelete, this.calendarRepository.GetItems().Length, this.calendarRepository.GetMaxCount(), this, this.FirstRepositoryName));
				return false;
			}
			if (this.secondRepository.GetMaxCount() < this.secondRepository.GetItems().Length + this.synchronizer.SecondToCreate - this.synchronizer.SecondToDelete)
			{
				TraceLog.Debug("SyncProgressCalendarItem.PrepareSynchronization [repository 2 overflow]");
				this.status = SyncStatus.OutOfBound;
				this.ProgressInformation(new OutOfBoundMessage(this.synchronizer.SecondToCreate - this.synchronizer.SecondToDelete, this.secondRepository.GetItems().Length, this.secondRepository.GetMaxCount(), this, this.SecondRepositoryName));
				return false;
			}
			// Modifications count toward this check but not toward the capacity checks above; all
			// six counts must be zero for NoChange.
			if (this.synchronizer.FirstToCreate + this.synchronizer.FirstToDelete + this.synchronizer.FirstToModify == 0 && this.synchronizer.SecondToCreate + this.synchronizer.SecondToDelete + this.synchronizer.SecondToModify == 0)
			{
				TraceLog.Debug("SyncProgressCalendarItem.PrepareSynchronization [no change]");
				this.status = SyncStatus.NoChange;
				this.ProgressInformation(new NoChangeMessage(this));
				return false;
			}
			TraceLog.Debug("SyncProgressCalendarItem.PrepareSynchronization [create list of changes]");
			// The change list is built only after every guard has passed, so a refused sync never
			// builds one.
			this.synchronizer.BuildChangeList();
			TraceLog.Debug("SyncProgressCalendarItem.PrepareSynchronization [done]");
			return true;
		}
		protected override bool UpdateFirst()
		{
			this.ProgressInformation(new BeginUpdateMessage(this, this.FirstRepositoryName));
			// ReportProgress is attached only while this update runs and is removed in the finally
			// block, so it is not left subscribed when UpdateSecond attaches it again.
			this.synchronizer.Progress += new CalendarSynchronizer.ProgressHandler(this.ReportProgress);
			bool functionReturnValue;
			try
			{
				try
				{
					// Reports zero of the first repository's total operations before any work
					// starts.
					this.ReportProgress(0, this.synchronizer.FirstOps.Count);
					this.synchronizer.UpdateFirst();
					functionReturnValue = true;
				}
				catch (Exception)
				{
					// Logs the failure and rethrows the original exception; the finally block
					// still runs.
					TraceLog.Info("SyncProgressCalendarItem.UpdateFirst NAME[" + this.FirstRepositoryName + "] FAILED");
					throw;
				}
			}
			finally
			{
				this.synchronizer.Progress -= new CalendarSynchronizer.ProgressHandler(this.ReportProgress);
				this.ProgressInformation(new EndUpdateMessage(this, this.FirstRepositoryName));
				// Errors recorded for the first repository make the method throw after the end
				// message, even when UpdateFirst itself returned without an exception.
				if (this.synchronizer.FirstRepErrors.Count > 0)
				{
					throw new Exception();
				}
			}
			return functionReturnValue;
		}
		protected override bool UpdateSecond()
		{
			this.ProgressInformation(new BeginUpdateMessage(this, this.SecondRepositoryName));
			this.synchronizer.Progress += new CalendarSynchronizer.ProgressHandler(this.ReportProgress);
			bool functionReturnValue;
			try
			{
				try
				{
					this.ReportProgress(0, this.synchronizer.SecondOps.Count);
					this.synchronizer.UpdateSecond();
					functionReturnValue = true;
				}
				catch (Exception)
				{
					TraceLog.Info("SyncProgressCalendarItem.UpdateSecond NAME[" + this.SecondRepositoryName + "] FAILED");
					throw;
				}
			}
			finally
			{
				this.synchronizer.Progress -= new CalendarSynchronizer.ProgressHandler(this.ReportProgress);
				this.ProgressInformation(new EndUpdateMessage(this, this.SecondRepositoryName));
				if (this.synchronizer.SecondRepErrors.Count > 0)
				{
					throw new Exception();
				}
			}
			return functionReturnValue;
		}
		/// <summary>
		/// Returns true whether or not a synchronizer existed to abort.
		/// </summary>
		protected override bool Abort()
		{
			if (this.synchronizer != null)
			{
				this.synchronizer.Abort();
			}
			return true;
		}
	}
}
