/*
 * Adapts a contact, task and calendar interface to a Notes wrapper object by overriding the
 * members of MapiModule.IMapi. Almost every member forwards to m_NotesWrapper and returns false,
 * or null for properties, while that field is null. UpdateContents and ReadContactFromMessage
 * return false in all cases. Status and log notifications reach listeners by being handed straight
 * to the base class's raise methods. Both Initialize overloads run the same Init routine.
 */
using MapiLibrary;
using static MapiLibrary.Folders;

namespace NotesWrapper
{
	public delegate void StatusEventHandler(MapiEvent mevent);
	
	public partial class CNotesLayer : MapiModule.IMapi
	{
		/// <summary>
		/// Value reported by IsInitialized; starts false.
		/// </summary>
		private bool m_bComponentInitialized = false;
		private bool m_bDisposed = false;
		private string m_categoryID;
		// Lotus API Wrapper.
		private CNotesWrapper m_NotesWrapper = null;
		private bool m_bLogged = false;
		// MAPI Logger
		private MapiLibrary.Log m_Logger;

		/// <summary>
		/// profileName is not passed on, so this overload behaves exactly like the parameterless
		/// one.
		/// </summary>
		public override long Initialize(string profileName)
		{
			return Init();
		}
		public override long Initialize()
		{
			return Init();
		}

		public override  bool IsInitialized
		{
			get
			{
				return m_bComponentInitialized;
			}
		}

		/// <summary>
		/// With no wrapper, every folder counts as unsupported.
		/// </summary>
		public override bool IsSupported(FolderItem folder)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.IsSupported(folder);
		}

		public override  string DefaultProfile
		{
			get
			{ 
				if (m_NotesWrapper != null)
					return m_NotesWrapper.GetDefaultProfile(); 
				return null;
			}
		}

		public override Profiles Profiles
		{
			get
			{ 
				if (m_NotesWrapper != null) 
					return m_NotesWrapper.GetProfiles(); 
				return null;
			}
		}

		public override bool EnumerateFolders(int folderRestrict)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.EnumerateFolders(folderRestrict);
		}

		// Raise "Status" event.
		protected void mapiWrapper_Status(MapiEvent mevent) 
		{ 
			// Simply regurgitates the event.
			base.RaiseStatus(mevent); 
		}
		/// <summary>
		/// Hands category, severity and text unchanged to the base class's RaiseLog, as the Status
		/// handler does with its event.
		/// </summary>
		protected void mapiWrapper_Log(string category, Log.ESeverity severity, string text) 
		{ 
			// Simply regurgitates the log.
			base.RaiseLog(category, severity, text); 
		}

		public override System.Collections.ArrayList GetFolderCollection
		{
			get 
			{ 
				if (m_NotesWrapper != null) 
					return m_NotesWrapper.GetFolderCollection(); 
				return null;
			}
		}

		/// <summary>
		/// Listing is delegated to the wrapper's ListContact with the same component, so contents
		/// come from the contact listing.
		/// </summary>
		public override bool GetContents(Component icomponent)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.ListContact(icomponent);
		}

		/// <summary>
		/// Returns false whatever eventType and fileName hold, and does not reach the wrapper.
		/// </summary>
		public override bool UpdateContents(int eventType, string fileName)
		{
			return false;
		}

		public override bool ReadContact(ContactItem contact)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.ReadContact(contact);
		}

		public override bool WriteContact(ContactItem contact)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.WriteContact(contact);
		}

		public override bool DeleteContact(ContactItem contact, Component icomponent)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.DeleteContact(contact, icomponent);
		}

		public override bool CreateContact(ContactItem contact, Component icomponent)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.CreateContact(contact, icomponent);
		}

		/// <summary>
		/// Returns false without opening filename or changing contact.
		/// </summary>
		public override bool ReadContactFromMessage(string filename, ContactItem contact)
		{
			return false;
		}
		
		public override bool ReadTask(TaskItem task)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.ReadTask(task);
		}

		public override bool WriteTask(TaskItem task)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.WriteTask(task);
		}

		public override bool DeleteTask(TaskItem task, Component icomponent)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.DeleteTask(task, icomponent);
		}

		public override bool CreateTask(TaskItem task, Component icomponent)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.CreateTask(task, icomponent);
		}

		public override bool ReadCalendar(CalendarItem calendar)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.ReadCalendar(calendar);
		}

		public override bool WriteCalendar(CalendarItem calendar)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.WriteCalendar(calendar);
		}

		public override bool DeleteCalendar(CalendarItem calendar, Component icomponent)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.DeleteCalendar(calendar, icomponent);
		}

		public override bool CreateCalendar(CalendarItem calendar, Component icomponent)
		{
			if (m_NotesWrapper == null)
				return false;
			return m_NotesWrapper.CreateCalendar(calendar, icomponent);
		}
	}
}
