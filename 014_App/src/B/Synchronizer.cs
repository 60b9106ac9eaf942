using System;
using System.Collections.Generic;

namespace B
{
	/// <summary>
	/// Compares the two sides of a SmartSync item and carries out the changes that make them agree.
	/// The first side is the PIM folder, the second the phone. Entries are paired when they match
	/// (Matches); then, by the item's method:
	/// - ReplaceOnDevice: the phone gets the computer's data: unpaired phone entries are deleted,
	///   paired ones that differ are overwritten, unpaired computer entries are created on it.
	///   With EraseData the phone's entries are all deleted and the computer's all created.
	/// - ReplaceOnComputer: the same the other way.
	/// - ShareData: each side gets the entries it lacks, and paired entries take the values the
	///   other side has and they lack (Gains); values both sides hold differently are kept;
///   nothing is deleted.
	/// Entries that are not selected (outside the date window or the smart filter) take no part.
	/// </summary>
	public abstract class Synchronizer<TItem> where TItem : class
	{
		public delegate void ProgressHandler(int iPos, int iMax);

		/// <summary>
		/// Raised after each change carried out by UpdateFirst or UpdateSecond.
		/// </summary>
		public event ProgressHandler Progress;

		/// <summary>
		/// A change planned on one side: creating a copy of Source, overwriting or completing Target
		/// with Source, or deleting Target. Error is set when carrying it out failed.
		/// </summary>
		public class Change
		{
			private ChangeAction action;
			private TItem target;
			private TItem source;
			private Exception error;

			public Change(ChangeAction iAction, TItem iTarget, TItem iSource)
			{
				this.action = iAction;
				this.target = iTarget;
				this.source = iSource;
			}

			public ChangeAction Action
			{
				get
				{
					return this.action;
				}
			}

			public TItem Target
			{
				get
				{
					return this.target;
				}
				set
				{
					this.target = value;
				}
			}

			public TItem Source
			{
				get
				{
					return this.source;
				}
			}

			public Exception Error
			{
				get
				{
					return this.error;
				}
				set
				{
					this.error = value;
				}
			}
		}

		public enum ChangeAction
		{
			Create,
			Overwrite,
			Merge,
			Delete
		}

		private string firstName;
		private string secondName;
		private SyncSource first;
		private SyncSource second;
		private IEraseAleaSettings settings;
		private List<Change> firstChanges = new List<Change>();
		private List<Change> secondChanges = new List<Change>();
		private List<Change> firstOps = new List<Change>();
		private List<Change> secondOps = new List<Change>();
		private List<Change> firstRepErrors = new List<Change>();
		private List<Change> secondRepErrors = new List<Change>();
		private volatile bool aborted;
		private int done;

		protected Synchronizer(string iFirstName, SyncSource iFirst, string iSecondName, SyncSource iSecond, IEraseAleaSettings iSettings)
		{
			this.firstName = iFirstName;
			this.secondName = iSecondName;
			this.first = iFirst;
			this.second = iSecond;
			this.settings = iSettings;
		}

		#region Counts and lists
		public string FirstName
		{
			get
			{
				return this.firstName;
			}
		}

		public string SecondName
		{
			get
			{
				return this.secondName;
			}
		}

		public int FirstToCreate
		{
			get
			{
				return Synchronizer<TItem>.Count(this.firstChanges, ChangeAction.Create);
			}
		}

		public int FirstToModify
		{
			get
			{
				return Synchronizer<TItem>.Count(this.firstChanges, ChangeAction.Overwrite) + Synchronizer<TItem>.Count(this.firstChanges, ChangeAction.Merge);
			}
		}

		public int FirstToDelete
		{
			get
			{
				return Synchronizer<TItem>.Count(this.firstChanges, ChangeAction.Delete);
			}
		}

		public int SecondToCreate
		{
			get
			{
				return Synchronizer<TItem>.Count(this.secondChanges, ChangeAction.Create);
			}
		}

		public int SecondToModify
		{
			get
			{
				return Synchronizer<TItem>.Count(this.secondChanges, ChangeAction.Overwrite) + Synchronizer<TItem>.Count(this.secondChanges, ChangeAction.Merge);
			}
		}

		public int SecondToDelete
		{
			get
			{
				return Synchronizer<TItem>.Count(this.secondChanges, ChangeAction.Delete);
			}
		}

		/// <summary>
		/// The changes UpdateFirst carries out (filled by BuildChangeList).
		/// </summary>
		public List<Change> FirstOps
		{
			get
			{
				return this.firstOps;
			}
		}

		public List<Change> SecondOps
		{
			get
			{
				return this.secondOps;
			}
		}

		/// <summary>
		/// The changes of the first side that failed.
		/// </summary>
		public List<Change> FirstRepErrors
		{
			get
			{
				return this.firstRepErrors;
			}
		}

		public List<Change> SecondRepErrors
		{
			get
			{
				return this.secondRepErrors;
			}
		}

		public bool Aborted
		{
			get
			{
				return this.aborted;
			}
		}
		#endregion

		/// <summary>
		/// Pairs the entries of both sides and plans the changes of each side.
		/// </summary>
		protected void Compare()
		{
			this.firstChanges.Clear();
			this.secondChanges.Clear();
			List<TItem> firstItems = new List<TItem>(this.ItemsOf(this.first));
			List<TItem> secondItems = new List<TItem>(this.ItemsOf(this.second));
			List<TItem> unpairedFirst = new List<TItem>();
			List<TItem> pairedFirst = new List<TItem>();
			List<TItem> pairedSecond = new List<TItem>();
			List<TItem> unpairedSecond = new List<TItem>(secondItems);
			foreach (TItem item in firstItems)
			{
				TItem match = null;
				foreach (TItem candidate in unpairedSecond)
				{
					if (this.Matches(item, candidate))
					{
						match = candidate;
						break;
					}
				}
				if (match == null)
				{
					unpairedFirst.Add(item);
				}
				else
				{
					unpairedSecond.Remove(match);
					pairedFirst.Add(item);
					pairedSecond.Add(match);
				}
			}

			switch (this.settings.Method)
			{
			case SyncMethod.ReplaceOnDevice:
				this.PlanReplace(this.secondChanges, secondItems, firstItems, unpairedSecond, unpairedFirst, pairedSecond, pairedFirst, false);
				break;
			case SyncMethod.ReplaceOnComputer:
				this.PlanReplace(this.firstChanges, firstItems, secondItems, unpairedFirst, unpairedSecond, pairedFirst, pairedSecond, true);
				break;
			default:
				foreach (TItem item in unpairedSecond)
				{
					if (this.IsSelected(item, false))
					{
						this.firstChanges.Add(new Change(ChangeAction.Create, null, item));
					}
				}
				foreach (TItem item in unpairedFirst)
				{
					if (this.IsSelected(item, true))
					{
						this.secondChanges.Add(new Change(ChangeAction.Create, null, item));
					}
				}
				for (int i = 0; i < pairedFirst.Count; i++)
				{
					if (!this.IsSelected(pairedFirst[i], true) || !this.IsSelected(pairedSecond[i], false))
					{
						continue;
					}
					if (this.Gains(pairedFirst[i], pairedSecond[i]))
					{
						this.firstChanges.Add(new Change(ChangeAction.Merge, pairedFirst[i], pairedSecond[i]));
					}
					if (this.Gains(pairedSecond[i], pairedFirst[i]))
					{
						this.secondChanges.Add(new Change(ChangeAction.Merge, pairedSecond[i], pairedFirst[i]));
					}
				}
				break;
			}
		}

		/// <summary>
		/// Plans the changes that make the target side a copy of the source side.
		/// </summary>
		private void PlanReplace(List<Change> oChanges, List<TItem> iTargetItems, List<TItem> iSourceItems, List<TItem> iUnpairedTarget, List<TItem> iUnpairedSource, List<TItem> iPairedTarget, List<TItem> iPairedSource, bool iTargetIsFirst)
		{
			if (this.settings.EraseData)
			{
				foreach (TItem item in iTargetItems)
				{
					if (this.IsSelected(item, iTargetIsFirst))
					{
						oChanges.Add(new Change(ChangeAction.Delete, item, null));
					}
				}
				foreach (TItem item in iSourceItems)
				{
					if (this.IsSelected(item, !iTargetIsFirst))
					{
						oChanges.Add(new Change(ChangeAction.Create, null, item));
					}
				}
				return;
			}
			foreach (TItem item in iUnpairedTarget)
			{
				if (this.IsSelected(item, iTargetIsFirst))
				{
					oChanges.Add(new Change(ChangeAction.Delete, item, null));
				}
			}
			for (int i = 0; i < iPairedTarget.Count; i++)
			{
				if (!this.IsSelected(iPairedTarget[i], iTargetIsFirst) || !this.IsSelected(iPairedSource[i], !iTargetIsFirst))
				{
					continue;
				}
				if (!this.Includes(iPairedTarget[i], iPairedSource[i]) || !this.Includes(iPairedSource[i], iPairedTarget[i]))
				{
					oChanges.Add(new Change(ChangeAction.Overwrite, iPairedTarget[i], iPairedSource[i]));
				}
			}
			foreach (TItem item in iUnpairedSource)
			{
				if (this.IsSelected(item, !iTargetIsFirst))
				{
					oChanges.Add(new Change(ChangeAction.Create, null, item));
				}
			}
		}

		/// <summary>
		/// Lists the changes each side is to get, deletions first so that a store full before the
		/// synchronization has room for the creations.
		/// </summary>
		public void BuildChangeList()
		{
			Synchronizer<TItem>.Order(this.firstChanges, this.firstOps);
			Synchronizer<TItem>.Order(this.secondChanges, this.secondOps);
		}

		public void UpdateFirst()
		{
			this.done = 0;
			this.firstRepErrors.Clear();
			this.Execute(this.first, this.firstOps, this.firstRepErrors);
		}

		public void UpdateSecond()
		{
			this.done = 0;
			this.secondRepErrors.Clear();
			this.Execute(this.second, this.secondOps, this.secondRepErrors);
		}

		/// <summary>
		/// Stops the changes under way: the next change raises a SyncException.
		/// </summary>
		public void Abort()
		{
			this.aborted = true;
		}

		/// <summary>
		/// Saves both sides once the synchronization went through.
		/// </summary>
		public void Complete()
		{
			this.first.Complete();
			this.second.Complete();
		}

		/// <summary>
		/// Called after each change carried out; raises Progress, or stops the changes once the
		/// synchronization was aborted.
		/// </summary>
		protected void OnChangeDone(int iMax)
		{
			if (this.aborted)
			{
				throw new global::l.SyncException();
			}
			this.done++;
			if (this.Progress != null)
			{
				this.Progress(this.done, iMax);
			}
		}

		private static void Order(List<Change> iChanges, List<Change> oOps)
		{
			oOps.Clear();
			foreach (Change change in iChanges)
			{
				if (change.Action == ChangeAction.Delete)
				{
					oOps.Add(change);
				}
			}
			foreach (Change change in iChanges)
			{
				if (change.Action != ChangeAction.Delete)
				{
					oOps.Add(change);
				}
			}
		}

		private static int Count(List<Change> iChanges, ChangeAction iAction)
		{
			int count = 0;
			foreach (Change change in iChanges)
			{
				if (change.Action == iAction)
				{
					count++;
				}
			}
			return count;
		}

		#region What each kind of entry defines
		/// <summary>
		/// The entries of a side.
		/// </summary>
		protected abstract TItem[] ItemsOf(SyncSource iSource);

		/// <summary>
		/// False for an entry that takes no part in the synchronization.
		/// </summary>
		protected abstract bool IsSelected(TItem iItem, bool iOnFirst);

		/// <summary>
		/// True when the two entries stand for the same contact or event.
		/// </summary>
		protected abstract bool Matches(TItem iFirst, TItem iSecond);

		/// <summary>
		/// True when iItem already holds every value of iOther.
		/// </summary>
		protected abstract bool Includes(TItem iItem, TItem iOther);

		/// <summary>
		/// True when merging iSource into iTarget adds a value iTarget lacks.
		/// </summary>
		protected abstract bool Gains(TItem iTarget, TItem iSource);

		/// <summary>
		/// Carries out oOps on iTarget (creating the copies, overwriting or completing the entries,
		/// deleting) and lists the failed ones in oErrors.
		/// </summary>
		protected abstract void Execute(SyncSource iTarget, List<Change> iOps, List<Change> oErrors);
		#endregion
	}
}
