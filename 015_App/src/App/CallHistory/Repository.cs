/*
 * Defines the base for a tree of contact stores, where each store keeps a parent link, a kind
 * string and optional sub-stores, and subclasses supply the contact list, saving, deleting and
 * copying. ExecuteOperations runs queued update or delete operations through SaveContact and
 * DeleteContact. CopyTo merges one tree into another, first contact by contact and then sub-store
 * by sub-store, and brackets each destination's writes with BeginBatch and EndBatch. Progress goes
 * out through the ProgressHandler event, and a SyncException seen during a run is kept in
 * lastError until BeginBatch clears it.
 */
using System;
using System.Collections;

using Configuration;
using k;
using l;

namespace App.CallHistory
{
	#region Repository abstract class
	public abstract class Repository
	{
		#region Members
		protected ChannelHandle channel;
		/// <summary>
		/// Holds the SyncException caught by ExecuteOperations; while it is set, each later
		/// operation is given this error instead of being run.
		/// </summary>
		protected Exception lastError;
		#endregion

		public event ProgressCallback ProgressHandler;
		
		#region Constructor
		protected Repository(Repository iParent, string iKind)
		{
			parent = iParent;
			kind = iKind;
			columnField = null;
		}
		#endregion

		#region Virtual methods
		/// <summary>
		/// Runs the operations in order, sending Delete to DeleteContact and any other type to
		/// SaveContact, and stores the outcome in the operation's Error, which is null on success.
		/// Each operation that runs gets a 0-of-100 progress call before and a 100-of-100 call
		/// after; skipped ones get none. A SyncException stops real work for the rest of the array,
		/// while any other exception marks only its own operation. Example: with three operations
		/// where the second throws a SyncException, the third is not run and carries that same
		/// exception.
		/// </summary>
		public virtual void ExecuteOperations(RepositoryOperation[] iOperations, OperationProgressHandler iProgress)
		{
			foreach (RepositoryOperation i in iOperations)
			{
				// Also true on entry if an earlier run left lastError set with no BeginBatch
				// since, so then no operation runs at all.
				if (lastError != null)
				{
					i.Error = lastError;
					continue;
				}
				if (iProgress != null)
				{
					iProgress(i, 0, 100);
				}
				try
				{
					i.Error = null;

					if (i.Type == RepositoryOperation.OperationType.Delete)
					{
						DeleteContact(i.Contact);
					}
					else
					{
						SaveContact(i.Contact);
					}
				}
				catch (SyncException ex)
				{
					lastError = ex;
					i.Error = ex;
				}
				catch (Exception ex)
				{
					i.Error = ex;
				}

				if (iProgress != null)
				{
					iProgress(i, 100, 100);
				}
			}
		}
		public virtual void SaveContact(Contact iContact) { }
		public virtual void DeleteContact(Contact iContact) { }

		public virtual Contact CreateContact() { return null; }
		public virtual Contact CopyContact(Contact iCopyOf) { return null; }
		public virtual Contact CopyContactLimited(Contact iCopyOf, bool iCheckMax) { return CopyContact(iCopyOf); }
		public virtual Repository CreateSubRepository(string iName) { return null; }

		public virtual void AddSubRepository(Repository iRep) { }

		public abstract bool HasPendingChanges();
		public virtual void RegisterWithParent()
		{
			if (Parent != null)
			{
				Parent.AddSubRepository(this);
			}
		}

		public virtual void Flush() { }
		public abstract void Refresh();
		public abstract bool Purge(bool iEraseAlea);
		/// <summary>
		/// Flushes the tree below this store depth first, so each child is flushed before its own
		/// children. This store itself is not flushed, and with the base's empty SubRepositories
		/// the call does nothing.
		/// </summary>
		public virtual void FlushSubRepositories()
		{
			foreach (Repository i in SubRepositories)
			{
				i.Flush();
				i.FlushSubRepositories();
			}
		}

		public virtual void BeginBatch()
		{
			lastError = null;
		}
		public virtual void EndBatch() { }
		#endregion

		#region Properties and public methods
		public ChannelHandle Channel { get { return channel; } }
		public virtual string Name { get { return "coucou"; } }
		public virtual Contact[] Contacts { get { return new Contact[0]; } }
		public virtual bool CanWriteContact { get { return false; } }
		public virtual bool IsTrash { get { return false; } }
		public virtual k.Capabilities Caps { get { return null; } }
		public virtual int MaxContacts { get { return Int32.MaxValue; } }
		/// <summary>
		/// Deletion needs a parent and no sub-stores, so a root store never qualifies.
		/// </summary>
		public virtual bool CanDelete { get { return (parent != null) && SubRepositories.Length == 0; } }
		public virtual bool CanCreateRepository { get { return false; } }
		public abstract bool IsAvailable();
		#endregion

		#region Repositories struct
		public virtual Repository Parent { get { return parent; } }
		public virtual Repository[] SubRepositories { get { return new Repository[0]; } }
		#endregion

		#region Progress handling
		protected bool CanTriggerProgress { get { return ProgressHandler != null; } }
		protected void ReportProgress(int iPos, int iMax, int target, int unit)
		{
			if (ProgressHandler != null)
			{
				ProgressHandler(iPos, iMax, target, unit);
			}
		}
		#endregion

		#region Synchronized methods and properties
		public virtual bool Synchronized { get { return true; } set { } }
		public virtual bool CanBeSynchronized { get { return false; } }
		public virtual bool IsSyncSource { get { return false; } }
		#endregion

		/// <summary>
		/// Calls ReleasePicture on each contact that Contacts returns, and does nothing when
		/// Contacts is null.
		/// </summary>
		public void ReleaseContacts()
		{
			Contact[] contacts = Contacts;
			if (contacts != null)
			{
				foreach (Contact contact in contacts)
				{
					contact.ReleasePicture();
				}
			}
		}
		/// <summary>
		/// Counts levels from the root by walking the parent chain on each read: a store with no
		/// parent is 1, its child is 2.
		/// </summary>
		public int Depth { get { return (parent != null) ? parent.Depth + 1 : 1; } }
		#region Helper members
		protected Repository parent;
		protected string kind;
		#endregion

		#region Helper virtual methods
		public virtual string Id { get { return ""; } }
		public virtual string Kind { get { return kind; } }
		public virtual bool IsValid { get { return true; } }
		#endregion

		#region ColumnField Helper members
		protected ArrayList columnField;
		public ArrayList ColumnField { get { return columnField; } set { columnField = value; } }
		#endregion

		/// <summary>
		/// Returns false if any level hit the destination's MaxContacts. Contacts are matched with
		/// D. A match is overwritten and saved only when bOverride is true, and an unmatched
		/// contact is copied with CopyContact and then saved. Sub-stores are then paired by Name,
		/// created in the destination when missing, and copied recursively.
		/// </summary>
		public bool CopyTo(Repository destination, bool bOverride)
		{
			Contact[] sourceContacts = Contacts;

			// Taken once before the loop, so contacts added by this call are not matched against
			// later source contacts.
			Contact[] destinationContacts = destination.Contacts;

			destination.BeginBatch();

			bool matchFlag = false;
			Contact foundContact = null;

			int contactsCount = sourceContacts.Length;
			int progressCount = 0;

			ReportProgress(progressCount, contactsCount, 0, 0);

			foreach (Contact nextContact in sourceContacts)
			{
				// Read fresh on each pass, so copies made earlier in this loop count toward the
				// limit. On reaching it the batch is closed and false is returned without copying
				// any sub-stores.
				if (destination.Contacts.Length >= destination.MaxContacts)
				{
					destination.EndBatch();
					return false;
				}

				foundContact = null;

				foreach (Contact found in destinationContacts)
				{
					if (nextContact.D(found, out matchFlag))
					{
						foundContact = found;
						break;
					}	
				}

				// Post-increment reports the count before the step. For three contacts, the
				// opening call and the loop report 0, 0, 1 and 2 out of 3.
				ReportProgress(progressCount++, contactsCount, 0, 0);

				if (foundContact != null)
				{
					if (bOverride)
					{
						foundContact.OverwriteWith(nextContact);
						destination.SaveContact(foundContact);
					}
				}
				else
				{
					foundContact = destination.CopyContact(nextContact);
					destination.SaveContact(foundContact);
				}
			}

			Repository[] sourceRepository = SubRepositories;

			Repository[] destinationRepository = destination.SubRepositories;

			Repository matchingRepository = null;

			bool allCopied = true;

			foreach (Repository nextRepository in sourceRepository) 
			{
				matchingRepository = null;

				foreach (Repository candidate in destinationRepository)
				{
					if (nextRepository.Name == candidate.Name)
					{
						matchingRepository = candidate;
						break;
					}
				}

				if (matchingRepository == null)
				{
					// The base returns null here, so a sub-store with no name match is skipped and
					// does not make the result false.
					matchingRepository = destination.CreateSubRepository(nextRepository.Name);
				}

				if (matchingRepository != null)
				{
					// allCopied only ever moves from true to false, so one failed nested copy
					// makes the whole result false while the remaining sub-stores are still
					// copied.
					allCopied = !nextRepository.CopyTo(matchingRepository, bOverride) ? false : allCopied;
				}
			}

			destination.EndBatch();

			return allCopied;
		}

		#region Helper members
		protected int modificationLocks;
		protected bool isSyncing;
		#endregion

		#region Modification events locking
		/// <summary>
		/// This class never changes modificationLocks itself, so the count is kept by subclasses.
		/// </summary>
		public virtual bool ModificationEventsLocked { get { return modificationLocks > 0; } }
		#endregion

		public virtual void Initialize() { }
		public virtual void Reset() { }
		public delegate void ProgressCallback(int iPos, int iMax, int target, int unit);
		#region Operations
		/// <summary>
		/// Pairs a contact with the action ExecuteOperations takes on it. The subclasses below fix
		/// Type in their constructors, and ExecuteOperations writes Error back.
		/// </summary>
		public abstract class RepositoryOperation
		{
			#region Members
			protected OperationType operationType;
			protected Contact contact;
			protected Exception error;
			#endregion

			#region Public properties
			public OperationType Type { get { return operationType; } }
			public Contact Contact { get { return contact; } }

			public Exception Error { get { return error; } set { error = value; } }
			#endregion

			public enum OperationType{
				Update,
				Delete
			}
		}
		#region Class
		public class UpdateOperation : RepositoryOperation
		{
			public UpdateOperation(Contact iContact)
			{
				operationType = RepositoryOperation.OperationType.Update;
				contact = iContact;
			}
		}

		public class DeleteOperation : RepositoryOperation
		{
			public DeleteOperation(Contact iContact)
			{
				operationType = RepositoryOperation.OperationType.Delete;
				contact = iContact;
			}
		}
		#endregion

		#region Delegate
		public delegate void OperationProgressHandler(RepositoryOperation iOperation, int iVal, int iMax);
		public delegate void ContactHandler(Contact iContact);
		#endregion
		#endregion
	}
	#endregion
}
