using System;
using System.Collections.Generic;
using Configuration;

namespace B
{
	/// <summary>
	/// Synchronizes the events (or the to-dos) of a PIM folder (first side) with the phone's
	/// (second side). Two entries stand for the same one when their summaries and dates agree;
	/// with the date window set, only the entries inside it take part.
	/// </summary>
	public class CalendarSynchronizer : Synchronizer<RepositoryEvent>
	{
		private CalendarSettings settings;
		private DateTime now;

		public CalendarSynchronizer(string iFirstName, SyncSource iFirst, string iSecondName, SyncSource iSecond, CalendarSettings iSettings)
			: base(iFirstName, iFirst, iSecondName, iSecond, iSettings)
		{
			this.settings = iSettings;
			this.now = DateTime.Now;
			this.Compare();
		}

		protected override RepositoryEvent[] ItemsOf(SyncSource iSource)
		{
			return ((EventSource)iSource).Events;
		}

		protected override bool IsSelected(RepositoryEvent iItem, bool iOnFirst)
		{
			return this.settings.IsInWindow(CalendarSynchronizer.DateOf(iItem), this.now);
		}

		protected override bool Matches(RepositoryEvent iFirst, RepositoryEvent iSecond)
		{
			return String.Compare(iFirst.Summary.Trim(), iSecond.Summary.Trim(), StringComparison.CurrentCultureIgnoreCase) == 0
				&& CalendarSynchronizer.DateOf(iFirst) == CalendarSynchronizer.DateOf(iSecond);
		}

		/// <summary>
		/// iItem holds iOther when each of iOther's texts and dates is empty or equal to iItem's.
		/// </summary>
		protected override bool Includes(RepositoryEvent iItem, RepositoryEvent iOther)
		{
			return CalendarSynchronizer.Holds(iItem.Description, iOther.Description)
				&& CalendarSynchronizer.Holds(iItem.Location, iOther.Location)
				&& CalendarSynchronizer.Holds(iItem.Category, iOther.Category)
				&& CalendarSynchronizer.Holds(iItem.RecurrenceRule, iOther.RecurrenceRule)
				&& CalendarSynchronizer.Holds(iItem.EndDate, iOther.EndDate)
				&& CalendarSynchronizer.Holds(iItem.DueDate, iOther.DueDate)
				&& CalendarSynchronizer.Holds(iItem.CompletedDate, iOther.CompletedDate)
				&& CalendarSynchronizer.Holds(iItem.AlarmDate, iOther.AlarmDate)
				&& (iOther.Priority == 0 || iItem.Priority == iOther.Priority)
				&& (!iOther.AllDayEvent || iItem.AllDayEvent);
		}

		protected override bool Gains(RepositoryEvent iTarget, RepositoryEvent iSource)
		{
			return (String.IsNullOrEmpty(iTarget.Description) && !String.IsNullOrEmpty(iSource.Description))
				|| (String.IsNullOrEmpty(iTarget.Location) && !String.IsNullOrEmpty(iSource.Location))
				|| (String.IsNullOrEmpty(iTarget.Category) && !String.IsNullOrEmpty(iSource.Category))
				|| (String.IsNullOrEmpty(iTarget.RecurrenceRule) && !String.IsNullOrEmpty(iSource.RecurrenceRule))
				|| (iTarget.EndDate == DateTime.MinValue && iSource.EndDate != DateTime.MinValue)
				|| (iTarget.DueDate == DateTime.MinValue && iSource.DueDate != DateTime.MinValue)
				|| (iTarget.CompletedDate == DateTime.MinValue && iSource.CompletedDate != DateTime.MinValue)
				|| (iTarget.AlarmDate == DateTime.MinValue && iSource.AlarmDate != DateTime.MinValue)
				|| (iTarget.Priority == 0 && iSource.Priority != 0)
				|| (!iTarget.AllDayEvent && iSource.AllDayEvent);
		}

		protected override void Execute(SyncSource iTarget, List<Change> iOps, List<Change> oErrors)
		{
			EventSource target = (EventSource)iTarget;
			List<Connections.Repository.Operation> operations = new List<Connections.Repository.Operation>();
			Dictionary<Connections.Repository.Operation, Change> changes = new Dictionary<Connections.Repository.Operation, Change>();
			foreach (Change change in iOps)
			{
				Connections.Repository.Operation operation;
				switch (change.Action)
				{
				case ChangeAction.Delete:
					operation = new Connections.Repository.DeleteOperation(change.Target);
					break;
				case ChangeAction.Create:
					change.Target = target.Repository.CloneEventChecked(change.Source, true);
					if (change.Target == null)
					{
						change.Error = new global::l.SyncException();
						oErrors.Add(change);
						continue;
					}
					operation = new Connections.Repository.UpdateOperation(change.Target);
					break;
				case ChangeAction.Overwrite:
					change.Target.CopyFrom(change.Source);
					operation = new Connections.Repository.UpdateOperation(change.Target);
					break;
				default:
					CalendarSynchronizer.Complete(change.Target, change.Source);
					operation = new Connections.Repository.UpdateOperation(change.Target);
					break;
				}
				operations.Add(operation);
				changes[operation] = change;
			}
			int max = iOps.Count;
			target.Execute(operations.ToArray(), delegate(Connections.Repository.Operation iOperation, int iVal, int iMax)
			{
				if (iVal == iMax)
				{
					this.OnChangeDone(max);
				}
			});
			foreach (Connections.Repository.Operation operation in operations)
			{
				if (operation.Error != null)
				{
					changes[operation].Error = operation.Error;
					oErrors.Add(changes[operation]);
				}
			}
		}

		/// <summary>
		/// The date an entry is placed at: the start of an event, the due date of a to-do.
		/// </summary>
		private static DateTime DateOf(RepositoryEvent iItem)
		{
			return iItem.StartDate != DateTime.MinValue ? iItem.StartDate : iItem.DueDate;
		}

		/// <summary>
		/// Fills the empty texts and dates of iTarget from iSource.
		/// </summary>
		private static void Complete(RepositoryEvent iTarget, RepositoryEvent iSource)
		{
			if (String.IsNullOrEmpty(iTarget.Description)) iTarget.Description = iSource.Description;
			if (String.IsNullOrEmpty(iTarget.Location)) iTarget.Location = iSource.Location;
			if (String.IsNullOrEmpty(iTarget.Category)) iTarget.Category = iSource.Category;
			if (String.IsNullOrEmpty(iTarget.RecurrenceRule)) iTarget.RecurrenceRule = iSource.RecurrenceRule;
			if (iTarget.EndDate == DateTime.MinValue) iTarget.EndDate = iSource.EndDate;
			if (iTarget.DueDate == DateTime.MinValue) iTarget.DueDate = iSource.DueDate;
			if (iTarget.CompletedDate == DateTime.MinValue) iTarget.CompletedDate = iSource.CompletedDate;
			if (iTarget.AlarmDate == DateTime.MinValue) iTarget.AlarmDate = iSource.AlarmDate;
			if (iTarget.Priority == 0) iTarget.Priority = iSource.Priority;
			if (iSource.AllDayEvent) iTarget.AllDayEvent = true;
		}

		private static bool Holds(string iValue, string iOther)
		{
			return String.IsNullOrEmpty(iOther) || iValue == iOther;
		}

		private static bool Holds(DateTime iValue, DateTime iOther)
		{
			return iOther == DateTime.MinValue || iValue == iOther;
		}
	}
}
