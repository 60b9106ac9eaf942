using System;
using App.Sims;
using Configuration;

namespace B
{
	/// <summary>
	/// One side of a SmartSync item: a contact or calendar store of the phone or of a PIM folder,
	/// read again before it is compared (Reload) and written through its store's own operations.
	/// </summary>
	public abstract class SyncSource
	{
		public delegate void ProgressHandler(int iPos, int iMax);

		/// <summary>
		/// Raised while the store is read again.
		/// </summary>
		public event ProgressHandler Progress;

		public abstract string GetName();

		public abstract object[] GetItems();

		public abstract int GetMaxCount();

		/// <summary>
		/// Reads the store again (from scratch when iEraseAlea is set); false when it could not be
		/// read.
		/// </summary>
		public abstract bool Reload(bool iEraseAlea);

		/// <summary>
		/// Saves what the synchronization changed.
		/// </summary>
		public abstract void Complete();

		protected void ReportProgress(int iPos, int iMax)
		{
			if (this.Progress != null)
			{
				this.Progress(iPos, iMax);
			}
		}
	}

	/// <summary>
	/// The contacts of a store: the phone's memory (a ContactsStore, read from the phone) or a PIM
	/// folder.
	/// </summary>
	public class ContactSource : SyncSource
	{
		private App.CallHistory.Repository repository;

		public ContactSource(App.CallHistory.Repository iRepository)
		{
			this.repository = iRepository;
		}

		public App.CallHistory.Repository Repository
		{
			get
			{
				return this.repository;
			}
		}

		public Contact[] Contacts
		{
			get
			{
				return this.repository.Contacts ?? new Contact[0];
			}
		}

		public override string GetName()
		{
			return this.repository.Name;
		}

		public override object[] GetItems()
		{
			return this.Contacts;
		}

		public override int GetMaxCount()
		{
			return this.repository.MaxContacts;
		}

		public override bool Reload(bool iEraseAlea)
		{
			App.CallHistory.Repository.ProgressCallback callback = new App.CallHistory.Repository.ProgressCallback(this.OnProgress);
			this.repository.ProgressHandler += callback;
			try
			{
				ContactsStore store = this.repository as ContactsStore;
				if (store != null)
				{
					return store.SynchronizeWithOptions(iEraseAlea);
				}
				return this.repository.Purge(iEraseAlea);
			}
			finally
			{
				this.repository.ProgressHandler -= callback;
			}
		}

		/// <summary>
		/// Runs iOperations on the store, in one session of the phone when the store is one.
		/// </summary>
		public void Execute(App.CallHistory.Repository.RepositoryOperation[] iOperations, App.CallHistory.Repository.OperationProgressHandler iProgress)
		{
			ContactsStore store = this.repository as ContactsStore;
			if (store != null)
			{
				store.BeginSession();
			}
			this.repository.BeginBatch();
			try
			{
				this.repository.ExecuteOperations(iOperations, iProgress);
			}
			finally
			{
				this.repository.EndBatch();
				if (store != null)
				{
					store.EndSession();
				}
			}
		}

		public override void Complete()
		{
			this.repository.Flush();
		}

		private void OnProgress(int iPos, int iMax, int iTarget, int iUnit)
		{
			this.ReportProgress(iPos, iMax);
		}
	}

	/// <summary>
	/// The events or the to-dos of a store: the phone's calendar or a PIM folder.
	/// </summary>
	public class EventSource : SyncSource
	{
		private Connections.Repository repository;

		public EventSource(Connections.Repository iRepository)
		{
			this.repository = iRepository;
		}

		public Connections.Repository Repository
		{
			get
			{
				return this.repository;
			}
		}

		public RepositoryEvent[] Events
		{
			get
			{
				return this.repository.Events ?? new RepositoryEvent[0];
			}
		}

		public override string GetName()
		{
			return this.repository.Name;
		}

		public override object[] GetItems()
		{
			return this.Events;
		}

		public override int GetMaxCount()
		{
			return Math.Min(this.repository.MaxEvents, this.repository.MaxEntries);
		}

		public override bool Reload(bool iEraseAlea)
		{
			Connections.Repository.ProgressHandler previous = this.repository.ProgressProc;
			this.repository.ProgressProc = new Connections.Repository.ProgressHandler(this.OnProgress);
			try
			{
				return this.repository.Reload(iEraseAlea);
			}
			finally
			{
				this.repository.ProgressProc = previous;
			}
		}

		public void Execute(Connections.Repository.Operation[] iOperations, Connections.Repository.OperationProgressHandler iProgress)
		{
			this.repository.BeginBatch();
			try
			{
				this.repository.ApplyOperations(iOperations, iProgress);
			}
			finally
			{
				this.repository.EndBatch();
			}
		}

		public override void Complete()
		{
			this.repository.Commit();
			this.repository.Flush();
		}

		private void OnProgress(int iPos, int iMax, int iTarget, int iUnit)
		{
			this.ReportProgress(iPos, iMax);
		}
	}
}
