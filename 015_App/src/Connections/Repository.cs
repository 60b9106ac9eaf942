using System;
using System.Collections.Generic;
using System.Drawing;

using Configuration;
using App.Sims;

namespace Connections
{
	/// <summary>
	/// Base node of the repository tree. Every member has a neutral default (empty arrays, false,
	/// null, int.MaxValue), so a subclass overrides only what its store supports.
	/// </summary>
	public class Repository
	{
		// Progress info.
		public delegate void ProgressHandler(int iPos, int iMax, int target, int unit);
		/// <summary>
		/// Called once with iVal 0 before an operation and once with iVal 100 after it, even when
		/// the operation failed.
		/// </summary>
		public delegate void OperationProgressHandler(Operation iOperation, int iVal, int iMax);
		public delegate void EventAction(RepositoryEvent iEvent);

		/// <summary>
		/// Each operation carries one event and records the exception raised while applying it.
		/// Error stays null on success.
		/// </summary>
		public abstract class Operation
		{
			public enum OperationType { Update, Delete }

			// Constructor should not be visible, but cannot in a virtual class...
			protected Operation()
			{
			}

			protected Operation.OperationType operationType;
			public Operation.OperationType Type { get { return operationType; } }

			protected RepositoryEvent operationEvent;
			public RepositoryEvent Event { get { return operationEvent; } }

			protected Exception operationError;
			public Exception Error { get { return operationError; } set { operationError = value; } }
		}

		public class UpdateOperation : Operation
		{
			public UpdateOperation(RepositoryEvent iEvent)
			{
				operationType = Operation.OperationType.Update;
				operationEvent = iEvent;
			}
		}

		public class DeleteOperation : Operation
		{
			public DeleteOperation(RepositoryEvent iEvent)
			{
				operationType = Operation.OperationType.Delete;
				operationEvent = iEvent;
			}
		}

		// Info 
		protected Image image = null;
		/// <summary>
		/// Placeholder name. Subclasses are expected to override it. The name passed to the
		/// constructor is not stored.
		/// </summary>
		public virtual string Name { get { return "cucou"; } }

		protected Repository parent = null;
		public virtual RepositoryEvent[] Events { get { return new RepositoryEvent[0]; } }
		public virtual bool CanWriteEvent { get { return false; } }
		public virtual bool  IsTrash { get { return false; } }

		public virtual ICapabilities Caps { get { return null; } }
		public virtual int MaxEvents { get { return int.MaxValue; } }
		/// <summary>
		/// Only a leaf folder that has a parent can be deleted, so the root is never deletable.
		/// </summary>
		public virtual bool CanDelete { get { return (parent != null && SubRepositories.Length == 0); } }
		public virtual bool CanCreateRepository { get { return false; } }
		public virtual Repository Parent { get { return parent; } }
		public virtual Repository[] SubRepositories { get { return new Repository[0]; } }

		protected ProgressHandler progressCallback;
		protected string className;
		protected string kind;
		protected int eventLockDepth;
		protected bool isFlagged;

		// Id is valid in the CURRENT context (not necessary long lived)
		public virtual string Id { get { return ""; } }

		public virtual int MaxEntries { get { return int.MaxValue; } }
		public virtual bool IsSyncSource { get { return false; } }

		public ProgressHandler ProgressProc { get { return progressCallback; } set { progressCallback = value; } }

		// Constructor
		protected Repository(Repository iParent, string iClassName, string iName, string iKind)
		{
			parent = iParent;
			className = iClassName;
			kind = iKind;
		}

		// Repository synchronization
		public virtual void ApplyOperations(Operation[] iOperations, OperationProgressHandler iProgress)
		{
			// Errors are generally due to a TimeOut (quasato suspend the com port login) that
			// closes the connection: once an error encountered, don't try to update any more item.
			Exception error = null;
			// Walk through the repository
			foreach (Operation op in iOperations)
			{
				// Propagate error to all coming items (since connection has already been closed...)
				if (error != null)
				{
					// After a SyncException every remaining operation gets the same exception and
					// is skipped. Its progress callback is not invoked either.
					op.Error = error;
					continue;
				}

				// Report operation start
				if (iProgress != null)
					iProgress(op, 0, 100);
				// Update event
				try
				{
					// Reset error
					op.Error = null;

					// ProgressDlg will report any exception in order to display it in its result list view...
					if (op.Type == Operation.OperationType.Delete)
						DeleteEvent(op.Event);
					else
						AddEvent(op.Event);
				}
				catch (l.SyncException e)
				{
					// Stop operations but doesn't report error (errors will be delt with by ProgressDlg class)
					error = e;
					// Only a SyncException stops the batch. Other exceptions are recorded on their
					// own operation and the loop moves on to the next one.
					op.Error = e;
				}
				catch (Exception e)
				{
					// Stop operations but doesn't report error (errors will be delt with by ProgressDlg class)
                    op.Error = e;
				}
				// Report operation end (in all cases)
				if (iProgress != null)
					iProgress(op, 100, 100);
			}
		}
		
		/// <summary>
		/// No-op by default. Subclasses that write should throw on failure, because ApplyOperations
		/// relies on exceptions to report errors.
		/// </summary>
		public virtual void AddEvent(RepositoryEvent iEvent)
		{
		}
		public virtual void DeleteEvent(RepositoryEvent iEvent)
		{
		}

		public virtual RepositoryEvent NewEvent()
		{
			return null;
		}

		public virtual RepositoryEvent CloneEvent(RepositoryEvent iCopyOf)
		{
			return null;
		}

		/// <summary>
		/// iCheckMax is ignored here. It only matters to subclasses that enforce MaxEvents.
		/// </summary>
		public virtual RepositoryEvent CloneEventChecked(RepositoryEvent iCopyOf, bool iCheckMax)
		{
			return CloneEvent(iCopyOf);
		}
		
		public virtual Repository GetSubRepository(string iName)
		{
			return null;
		}

		public virtual void AddChild(Repository iRep)
		{
		}

		/// <summary>
		/// Attaches this repository to its parent through the parent's AddChild. Nothing happens
		/// for the root.
		/// </summary>
		public virtual void Register()
		{
			if (Parent != null)
				Parent.AddChild(this);
		}

		// Refresh sub folders
		public virtual void RefreshChildren()
		{
			foreach (Repository rep in SubRepositories)
				rep.RefreshChildren();
		}

		public virtual void BeginBatch()
		{
		}

		public virtual void EndBatch()
		{
		}

		public virtual void Flush()
		{
		}

		public void OnLoaded()
		{
		}

		public virtual void Commit()
		{
		}

		public virtual bool Synchronized { get { return true; } set { } }

		public virtual bool Refresh()
		{
			return false;
		}

		public virtual bool Reload(bool iEraseData)
		{
			return false;
		}

		public virtual bool Rebuild()
		{
			return false;
		}

		public virtual bool CanBeSynchronized { get { return false; } }
		public virtual bool IsTask { get { return (this.className == "VTODO"); } }
		/// <summary>
		/// The root has depth 1. For example, a folder two levels below the root has depth 3.
		/// </summary>
		public int Depth { get { return (parent != null ? parent.Depth + 1 : 1); } }
		public Image Image { get { return image; } set { image = value; } }
		public string ClassName { get { return className; } }
		public string Kind { get { return kind; } }

		protected void ReportProgress(int iPos, int iMax)
		{
			if (progressCallback != null)
				progressCallback(iPos, iMax, 0, 0);
		}

		// Synchronizes content from a given source, the content that is common to the source and the destination 
		// will be reset to the destination content. No mapping is done (just compare by name).
		public bool CopyTo(Repository destination, bool bOverride)
		{
			RepositoryEvent[] events = this.Events;
			// Snapshot taken before copying. Events added during this loop are not searched, so
			// two source events with the same title can both be added.
			RepositoryEvent[] destEvents = destination.Events;
			RepositoryEvent evSearch = null;

			// This method copies all events from one repository to another.
			// Events with given names that exist in the target folders are overwritten when bOverride is set.
			destination.BeginBatch();

			int imax = events.Length;
			int ipos = 0;

			ReportProgress(ipos, imax);
			
			foreach (RepositoryEvent ev in events)
			{
				// Reads destination.Events fresh on each pass so the count includes what was just
				// added. Reaching MaxEvents ends the batch and returns false, and subfolders are
				// then not copied.
				if (destination.Events.Length >= destination.MaxEvents)
				{
					destination.EndBatch();
					return false;
				}

				evSearch = null;
				foreach (RepositoryEvent devt in destEvents)
				{
					if (ev.Title == devt.Title)
					{
						evSearch = devt;
						break;
					}
				}

				// Progress is reported before the skip check, so skipped events also advance the
				// counter.
				ReportProgress(ipos++, imax);

				if (evSearch != null && bOverride == false)
					continue;

				// Override means delete and then re-add a clone. The destination never updates an
				// existing item in place.
				if (evSearch != null)
					destination.DeleteEvent(evSearch);

				evSearch = destination.CloneEvent(ev);
				destination.AddEvent(evSearch);
			}

			// Recursively treats subdirs
			Repository[] sources = this.SubRepositories;
			Repository[] destinations = destination.SubRepositories;
			Repository destrep = null;
			bool result = true;
			foreach (Repository subsource in sources)
			{
				destrep = null;
				foreach (Repository subdest in destinations)
				{
					if (subsource.Name == subdest.Name)
					{
						destrep = subdest;
						break;
					}
				}
				if (destrep == null)
				{
					// A subfolder missing from the destination is requested by name. If the
					// subclass returns null, the subfolder is not copied.
					destrep = destination.GetSubRepository(subsource.Name);
				}

				// Results are combined with AND, so one subfolder that hits its limit makes the
				// whole copy return false. The remaining subfolders are still processed.
				if (destrep != null)
					result &= subsource.CopyTo(destrep, bOverride);
			}

			// Forces destination to flush
			destination.EndBatch();

			return result;
		}
		
		/// <summary>
		/// eventLockDepth is never changed in this class. The value stays false unless a subclass
		/// changes it.
		/// </summary>
		public virtual bool ModificationEventsLocked { get { return (eventLockDepth > 0); } }

		// Disable notification of modification (important since resource may be modified when retrieveing event list)
		public virtual void SuspendEvents()
		{
		}

		// Enable notification
		public virtual void ResumeEvents()
		{
		}

		protected void ValidateEvent(RepositoryEvent iEvent)
		{
		}
	}
}
