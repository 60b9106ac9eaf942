using System;
using System.Collections.Generic;
using App.SmartFilterUi;
using Configuration;

namespace B
{
	/// <summary>
	/// Synchronizes the contacts of a PIM folder (first side) with the phone's (second side). Two
	/// contacts stand for the same person when Contact.IsDuplicateOf says so; only the computer's
	/// contacts that pass the selected smart filter go to the phone.
	/// </summary>
	public class ContactSynchronizer : Synchronizer<Contact>
	{
		private FilterEvaluator filter;

		public ContactSynchronizer(string iFirstName, SyncSource iFirst, string iSecondName, SyncSource iSecond, ContactSettings iSettings)
			: base(iFirstName, iFirst, iSecondName, iSecond, iSettings)
		{
			this.filter = new FilterEvaluator(iSettings.SelectedFilterId);
			this.Compare();
		}

		protected override Contact[] ItemsOf(SyncSource iSource)
		{
			return ((ContactSource)iSource).Contacts;
		}

		/// <summary>
		/// The smart filter rejects the computer contacts it matches; the phone's are all taken.
		/// </summary>
		protected override bool IsSelected(Contact iItem, bool iOnFirst)
		{
			if (!iOnFirst || !this.filter.HasActiveSet())
			{
				return true;
			}
			return !this.filter.Matches(iItem);
		}

		protected override bool Matches(Contact iFirst, Contact iSecond)
		{
			bool conflict;
			return iFirst.IsDuplicateOf(iSecond, out conflict);
		}

		protected override bool Includes(Contact iItem, Contact iOther)
		{
			return iItem.Includes(iOther);
		}

		protected override bool Gains(Contact iTarget, Contact iSource)
		{
			Contact merged = new Contact();
			merged.CopyFrom(iTarget);
			merged.MergeFrom(iSource);
			return merged.Weight > iTarget.Weight;
		}

		protected override void Execute(SyncSource iTarget, List<Change> iOps, List<Change> oErrors)
		{
			ContactSource target = (ContactSource)iTarget;
			List<App.CallHistory.Repository.RepositoryOperation> operations = new List<App.CallHistory.Repository.RepositoryOperation>();
			Dictionary<App.CallHistory.Repository.RepositoryOperation, Change> changes = new Dictionary<App.CallHistory.Repository.RepositoryOperation, Change>();
			foreach (Change change in iOps)
			{
				App.CallHistory.Repository.RepositoryOperation operation;
				switch (change.Action)
				{
				case ChangeAction.Delete:
					operation = new App.CallHistory.Repository.DeleteOperation(change.Target);
					break;
				case ChangeAction.Create:
					change.Target = target.Repository.CopyContact(change.Source);
					if (change.Target == null)
					{
						change.Error = new global::l.SyncException();
						oErrors.Add(change);
						continue;
					}
					operation = new App.CallHistory.Repository.UpdateOperation(change.Target);
					break;
				case ChangeAction.Overwrite:
					change.Target.OverwriteWith(change.Source);
					operation = new App.CallHistory.Repository.UpdateOperation(change.Target);
					break;
				default:
					change.Target.MergeFrom(change.Source);
					operation = new App.CallHistory.Repository.UpdateOperation(change.Target);
					break;
				}
				operations.Add(operation);
				changes[operation] = change;
			}
			int max = iOps.Count;
			target.Execute(operations.ToArray(), delegate(App.CallHistory.Repository.RepositoryOperation iOperation, int iVal, int iMax)
			{
				if (iVal == iMax)
				{
					this.OnChangeDone(max);
				}
			});
			foreach (App.CallHistory.Repository.RepositoryOperation operation in operations)
			{
				if (operation.Error != null)
				{
					changes[operation].Error = operation.Error;
					oErrors.Add(changes[operation]);
				}
			}
		}
	}
}
