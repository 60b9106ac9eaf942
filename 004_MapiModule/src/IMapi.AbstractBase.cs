using System;
using System.Collections;
using System.Runtime.CompilerServices;
using MapiLibrary;
using static MapiLibrary.Folders;
using static MapiLibrary.Log;

namespace MapiModule
{
	/// <summary>
	/// IMapi defines extended functionality of the IMapiAccess class that consists
	/// the MapiSession object.
	/// </summary>
	public abstract class IMapi : IDisposable
	{
		#region Event delegates

		/// <summary>
		/// Outlook status event handler.
		/// </summary>
		public delegate void StatusEventHandler(MapiEvent mEvent);

		#endregion // Event delegates

		#region Events

		/// <summary>
		/// The status event.
		/// </summary>
		private StatusEventHandler onStatus;
		public event StatusEventHandler Status
		{
			// Synchronized locks on this instance, so concurrent adds and removes cannot overwrite
			// each other's combined delegate. Without it, one thread's subscription could be lost.
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				// Combine returns a new delegate instead of changing the old one. Combining with a
				// null value leaves the list as it was.
				onStatus = (StatusEventHandler) MulticastDelegate.Combine( onStatus, value );
			}

			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				// Remove drops the last matching entry and leaves the list unchanged if the
				// handler was never added. Removing the only handler sets the field to null.
				onStatus = (StatusEventHandler) MulticastDelegate.Remove( onStatus, value );
			}
		}

		/// <summary>
		/// Raise the status event.
		/// </summary>
		protected void RaiseStatus( MapiEvent mEvent )
		{
			// With no listeners the event is dropped silently. Handlers run on the calling thread,
			// and an exception from one stops the rest and reaches the caller.
			if( onStatus != null )
				onStatus( mEvent );
		}

		/// <summary>
		/// The log event.
		/// </summary>
		private LogHandler onStatus2;
		public event LogHandler LogStatus
		{
			// Same locking as Status, so LogStatus subscriptions stay consistent under concurrent
			// access.
			[MethodImpl( MethodImplOptions.Synchronized )]
			add
			{
				onStatus2 = (LogHandler) MulticastDelegate.Combine( onStatus2, value );
			}

			[MethodImpl( MethodImplOptions.Synchronized )]
			remove
			{
				onStatus2 = (LogHandler) MulticastDelegate.Remove( onStatus2, value );
			}
		}

		/// <summary>
		/// Raise the log event.
		/// </summary>
		protected void RaiseLog( string iCategory, ESeverity iSeverity, string iText )
		{
			// A null check is needed because the field is null until the first handler is added
			// and again after the last is removed.
			if( onStatus2 != null )
				onStatus2( iCategory, iSeverity, iText );
		}
		#endregion // Events

		#region IMAPIAccess
		/// <summary>
		/// Initialization method. Needs too be called before any other methods.
		/// </summary>
		/// <returns>0 if successful, HRESULT otherwise</returns>
		public abstract long Initialize();

		/// <summary>
		/// Initialization method. 
		/// </summary>
		/// <param name="profileName">Name of the profile to use when opening the session</param>
		/// <returns>0 if successful</returns>
		public abstract long Initialize(string profileName);

		/// <summary>
		/// Uninitialization method.
		/// </summary>
		/// <returns>uninitializaton succeeds</returns>
		public abstract long Uninitialize();

		/// <summary>
		/// Boolean value indicating whether or not the session is initialized.
		/// </summary>
		public abstract bool IsInitialized
		{
			get;
		}

		/// <summary>
		/// Determines if the specified folder type is supported.
		/// </summary>
		/// <param name="folder">The folder type</param>
		/// <returns>True if the folder type is supported</returns>
		public abstract bool IsSupported(FolderItem folder);

		/// <summary>
		/// Gets the profile name of the default profile.
		/// </summary>
		/// <returns>Profile name</returns>
		public abstract string DefaultProfile
		{
			get;
		}

		/// <summary>
		/// Gets the collection of names of profiles on the system.
		/// </summary>
		/// <returns>Collection of profile names</returns>
		public abstract Profiles Profiles
		{
			get;
		}

		/// <summary>
		/// Gets the Outlook client version.
		/// </summary>
		/// <returns>Outlook client version</returns>
		public abstract Pim ClientVersion
		{
			get;
		}
		#endregion // IMAPIAccess

		#region IMAPIFolder
		/// <summary>
		/// Enumerates all folders accessible by the current MAPI session.
		/// </summary>
		public abstract bool EnumerateFolders(int folderRestrict);

		/// <summary>
		/// Returns collection of all available folders.
		/// </summary>
		/// <returns>Collection of Folder objects</returns>
		public abstract ArrayList GetFolderCollection
		{
			get;
		}

		/// <summary>
		/// Gets the contact objects from a specified folder.
		/// </summary>
		public abstract bool GetContents( Component icomponent );

		/// <summary>
		/// Updates all contents of the related MAPIFolder object.
		/// </summary>
		/// <param name="eventType">Message tag</param>
		/// <returns>True for success, false otherwise</returns>
		public abstract bool UpdateContents( int eventType, string fileName );
		#endregion // IMAPIFolder

		#region IMAPIProp
		public abstract bool ReadContact( ContactItem ci );
		public abstract bool WriteContact( ContactItem ci );
		public abstract bool DeleteContact( ContactItem ci, Component icomponent );
		public abstract bool CreateContact( ContactItem ci, Component icomponent );
		public abstract bool ReadContactFromMessage( string filename, ContactItem ci );
		#endregion // IMAPIProp

		#region ITask
		public abstract bool ReadTask( TaskItem ci );
		public abstract bool WriteTask( TaskItem ci );
		public abstract bool DeleteTask( TaskItem ci, Component icomponent );
		public abstract bool CreateTask( TaskItem ci, Component icomponent );
		#endregion // ITask

		#region ICalendar
		public abstract bool ReadCalendar( CalendarItem ci );
		public abstract bool WriteCalendar( CalendarItem ci );
		public abstract bool DeleteCalendar( CalendarItem ci, Component icomponent );
		public abstract bool CreateCalendar( CalendarItem ci, Component icomponent );
		#endregion // ICalendar

		#region Dispose
		/// <summary>
		/// Disposes all the resources used by the COM MAPI wrapper.
		/// </summary>
		public void Dispose()
		{
			// Resources are released before finalization is suppressed, so a failure in
			// Dispose(true) leaves any finalizer a derived class declares still able to run.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes all resources used by the COM MAPI wrapper.
		/// </summary>
		/// <param name="calledByUser">True if called by the user</param>
		protected abstract void Dispose(bool calledByUser);
		#endregion // Dispose
	}
}
